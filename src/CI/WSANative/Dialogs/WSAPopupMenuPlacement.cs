/*
 * Side of its target on which a popup menu is placed.
 */
namespace CI.WSANative.Dialogs
{
    public enum WSAPopupMenuPlacement
    {
        Above,
        Below,
        Left,
        Right
    }
}
