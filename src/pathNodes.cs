using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// A node of a part's path: the sibling nodes under one object are walked in order.
    /// </summary>
    public class pathNodes : MonoBehaviour
    {
        /* the height given with the track */
        public float yValue;

        public void setYValue() {
            Vector3 _position = transform.position;
            _position.y = yValue;
            transform.position = _position;
        }
    }
}
