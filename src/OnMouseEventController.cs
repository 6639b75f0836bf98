using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// Delivers a click: sends its message, with its own game object, to the object tagged GameController.
    /// </summary>
    public class OnMouseEventController : MonoBehaviour
    {
        /* gotClickOnTrackPartContainer on panel tiles; gotButtonClick, gotClickOnTrainSpeed or gotLoadAssetButtonClick on buttons */
        public string message;

        void OnMouseDown() {
            GameObject.FindWithTag("GameController").SendMessage(message, gameObject);
        }
    }
}
