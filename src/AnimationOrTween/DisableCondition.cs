/*
 * Disable rule matched to direction signs: -1 reverse, 1 forward, 0 never.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
