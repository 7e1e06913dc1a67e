/*
 * Forwards win-animation events to GameManager and counts wins toward UnityAds' automatic-ad gate.
 */
using UnityEngine;

public class WinAnimationScript : MonoBehaviour
{
    public void WinAnimationEnd(){
        GameManager.instance.WinAnimationEnd();
    }

    public void IncreaseCounterAndShowAd(){
        UnityAds.instance.winCounter++;
    }

}
