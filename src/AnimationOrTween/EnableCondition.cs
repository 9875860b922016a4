/*
 * Three enable choices, valued 0 to 2, for handling disabled state.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}
