using UnityEngine;

/// <summary>
/// Interaction states for the table UI; only Wait and Ready are set or checked in the code shown.
/// </summary>
public enum UIState
{
    Wait = 0,
    Ready,
    TextErase,
    TextType,
    Hit
}
