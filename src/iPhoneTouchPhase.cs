/// <summary>
/// Three touch phases, with Moved as 0, Ended as 1 and Began as 2.
/// </summary>
public enum iPhoneTouchPhase
{
    Moved,
    Ended,
    Began
}
