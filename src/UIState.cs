using UnityEngine;

/// <summary>
/// Interaction states for the table UI; only Wait and Ready are set or checked.
/// </summary>
public enum UIState
{
    Wait = 0,
    Ready,
    TextErase,
    TextType,
    Hit
}
