/*
 * Button hook that opens the PlayBucks panel through the singleton.
 */
using UnityEngine;

public class OpenPlaybucksPanel : MonoBehaviour
{
    public void OpenPlayBucks()
    {
        PlayBucksUIController.instance.OpenPlayBucksPanel();
    }
}
