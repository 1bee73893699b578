/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Red_Ring_Of_Death
{
    public delegate void AfterStopDelegate();
}
