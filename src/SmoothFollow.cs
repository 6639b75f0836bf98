/*
 * Each frame after Update, eases the camera toward a point behind and above its target and turns
 * to face it; without a target it stays put.
 */
using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// On the follow camera: moves toward distance behind and height above its target, facing it.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10.0f;
        public float height = 5.0f;
        public float rotationDamping = 3.0f;
        public float heightDamping = 3.0f;

        void LateUpdate() {
            if (!target) {
                return;
            }
            Vector3 _behind = target.position - target.forward * distance;
            // Covers rotationDamping × deltaTime of the remaining gap each frame: 3 × 0.02 s
            // closes 6%.
            Vector3 _position = Vector3.Lerp(transform.position, _behind, rotationDamping * Time.deltaTime);
            // Height eases separately, replacing the y from the line above.
            _position.y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
            transform.position = _position;
            transform.LookAt(target);
        }
    }
}
