/*
 * Moves the audio mixer to the paused snapshot over 0.05 seconds whenever the game state leaves
 * RUNNING, and back to the unpaused one when it returns.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PauseAudioManager : MonoBehaviour
{
    /// <summary>
    /// Remembers the last snapshot chosen, so each transition starts once per state change rather
    /// than every frame.
    /// </summary>
    private bool isPaused = false;
    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot un_paused;

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            if (isPaused == false)
            {
                paused.TransitionTo(0.05f);
                isPaused = true;
                Debug.Log("Pause audio Snapshot Playing");
            }
        }
        else
        {
            if (GameManager.instance.mCurrentGameState == GameManager.STATE.RUNNING && isPaused == true)
            {
                un_paused.TransitionTo(0.05f);
                isPaused = false;
                Debug.Log("UnPause audio Snapshot Playing");
            }
        }
    }
}
