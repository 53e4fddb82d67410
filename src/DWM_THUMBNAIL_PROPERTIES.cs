namespace ThumbnailGadget
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The native DWM_THUMBNAIL_PROPERTIES passed to DwmUpdateThumbnailProperties; every field
    /// stays for the layout, and bool is marshalled as the 4-byte BOOL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DWM_THUMBNAIL_PROPERTIES
    {
        public int dwFlags;
        public Rect rcDestination;
        public Rect rcSource;
        public byte opacity;
        public bool fVisible;
        public bool fSourceClientAreaOnly;
    }
}
