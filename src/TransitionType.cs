/// <summary>
/// Two transition kinds, Move and Fade, numbered 0 and 1.
/// </summary>
public enum TransitionType
{
    Move,
    Fade
}
