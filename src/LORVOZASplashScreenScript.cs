/*
 * Loads the scene named in sceneName when the VideoPlayer on the same object reaches its end
 * point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class LORVOZASplashScreenScript : MonoBehaviour
{
    [SerializeField] private string sceneName;
    private VideoPlayer LORVOZASplashScreenVideo;
    private void OnEnable()
    {
        LORVOZASplashScreenVideo = GetComponent<VideoPlayer>();
        // Removed again in OnDisable, so re-enabling never stacks handlers.
        LORVOZASplashScreenVideo.loopPointReached += EndReached;
    }

    private void OnDisable()
    {
        LORVOZASplashScreenVideo.loopPointReached -= EndReached;
    }

    private void EndReached(VideoPlayer source)
    {
        SceneManager.LoadScene(sceneName);
    }
}
