/*
 * Empty MonoBehaviour; its enable, start and per-frame hooks do nothing.
 */
using UnityEngine;

public class ButtonGameStateEventListener : MonoBehaviour
{
    void OnEnable()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
