/*
 * Starts or stops the train's background AudioSource on request. SplineWalker's Start turns it on
 * when the speed is above 5.
 */
using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// The train's background sound.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        public AudioSource backgroundSound;

        public void setBackgroundSound(bool play) {
            if (play) {
                backgroundSound.Play();
            }
            else {
                backgroundSound.Stop();
            }
        }
    }
}
