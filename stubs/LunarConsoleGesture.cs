/*
 * Stand-in for LunarConsole's Gesture enum (LunarConsolePlugin.Gesture), the gesture that opens the
 * in-game log console.
 */
namespace LunarConsolePlugin
{
    public enum Gesture
    {
        None,
        SwipeDown
    }
}
