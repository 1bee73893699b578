/*
 * Lists a screen's states: transitioning on, active, transitioning off, and hidden.
 */
namespace Red_Ring_Of_Death
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
