/*
 * Plays the car-flip sound and the button sound on demand, from the two sources that
 * Scenes.BuildGame wires in.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource mCarFlipAudioSource;
    public AudioSource mButtonAudioSource;

    public void playCarFlipAudio()
    {
        mCarFlipAudioSource.Play();
    }

    public void playButtonAudioSource()
    {
        mButtonAudioSource.Play();
    }
}
