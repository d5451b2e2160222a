/*
 * How a file picker shows its items: as a list or as thumbnails.
 */
namespace CI.WSANative.FilePickers
{
    public enum WSAPickerViewMode
    {
        List,
        Thumbnail
    }
}
