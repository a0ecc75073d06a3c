/*
 * Callback raised when an audio clip stops, with a flag for whether the stop was manual.
 */
using UnityEngine;

namespace SoundComm
{
    public interface ISoundListener
    {
        void OnPlayStop(AudioClip clip, bool bStopManually);
    }
}
