/// <summary>
/// Two UI states: waiting, or ready.
/// </summary>
public enum UIState
{
    Wait,
    Ready  
}
