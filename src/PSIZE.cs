namespace ThumbnailGadget
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The native SIZE that DwmQueryThumbnailSourceSize writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PSIZE
    {
        public int x;
        public int y;
    }
}
