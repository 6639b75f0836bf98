using UnityEngine;

namespace GallaDex.UIFramework
{
    /// <summary>
    /// On a palette item that can be dragged; a copy dropped on a slot stops renewing its image.
    /// </summary>
    public class BBDragHandler : MonoBehaviour
    {
        public bool renewImage = true;
    }
}
