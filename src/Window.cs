namespace ThumbnailGadget
{
    using System;

    /// <summary>
    /// A top-level window listed by Page1.Callback: its handle and its title.
    /// </summary>
    public class Window
    {
        public IntPtr Handle { get; set; }

        public string Title { get; set; }
    }
}
