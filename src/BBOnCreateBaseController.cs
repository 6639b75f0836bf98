using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// On a track slot or station panel tile: empty until a part is placed on it.
    /// </summary>
    public class BBOnCreateBaseController : MonoBehaviour
    {
        public bool isEmpty = true;
    }
}
