/*
 * Forwards clamp open and close sound requests to AudioManager, and skips them when no
 * AudioManager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClampAnimationAudioLinkerScript : MonoBehaviour
{
    public void playClampOpenAudio()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.playClampOpenAudio();
        }
    }

    public void playClampCloseAudio()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.playClampCloseAudio();
        }
    }
}
