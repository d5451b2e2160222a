/*
 * How much a map reacts to the user: not at all, to gestures only, or to gestures and controls.
 */
namespace CI.WSANative.Mapping
{
    public enum WSAMapInteractionMode
    {
        Disabled,
        GestureOnly,
        GestureAndControl
    }
}
