/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLayoutGroupFollow : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
