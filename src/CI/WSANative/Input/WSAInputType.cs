/*
 * Kind of pointer device behind an input: touch, pen or mouse.
 */
namespace CI.WSANative.Input
{
    public enum WSAInputType
    {
        Touch,
        Pen,
        Mouse
    }
}
