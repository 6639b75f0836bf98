/*
 * Holds inspector-assigned GameObject references to a track prefab's props, lamps and traffic
 * light.
 */
using UnityEngine;
namespace GallaDex.TrackAndTrainFramework
{
    public class DataOnTrackPrefab : MonoBehaviour
    {
        [Header("** HQDTrack Data **")]
        public GameObject HQDTrackProps;
        public GameObject HQDTrackLamps;
        public GameObject HQDTrackTrafficLight;
    }
}
