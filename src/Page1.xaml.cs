/*
 * Lets the user step through the visible, bordered top-level windows and shows a live Desktop
 * Window Manager thumbnail of the selected one inside a preview window. Each Next or Prev click
 * re-enumerates windows through EnumWindows and Callback into the shared windows list, moves the
 * crtWindow index with wraparound, and then calls selectionChanged. selectionChanged drops the
 * previous thumbnail, registers a new one from the selected window into the window whose title
 * contains "PreviewWindow", and UpdateThumb sets its size, visibility and opacity. The thumbnail
 * handle is shared state: IntPtr.Zero means no thumbnail is registered.
 */
namespace ThumbnailGadget
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    using System.Windows.Controls;

    /// <summary>
    /// This class spies thumbnails existent in system.
    /// </summary>
    public partial class Page1 : Page
    {
        private static readonly int GWL_STYLE = -16;
        private static readonly int DWM_TNP_VISIBLE = 8;
        private static readonly int DWM_TNP_OPACITY = 4;
        private static readonly int DWM_TNP_RECTDESTINATION = 1;

        private static readonly UInt64 WS_VISIBLE = 0x10000000;
        private static readonly UInt64 WS_BORDER = 0x00800000;

        private static readonly UInt64 TARGETWINDOW = WS_BORDER | WS_VISIBLE;

        [DllImport("dwmapi.dll")]
        private static extern int DwmRegisterThumbnail(IntPtr dest, IntPtr src, out IntPtr thumb);

        [DllImport("dwmapi.dll")]
        private static extern int DwmUnregisterThumbnail(IntPtr thumb);

        [DllImport("dwmapi.dll")]
        private static extern int DwmQueryThumbnailSourceSize(IntPtr thumb, out PSIZE size);

        [DllImport("dwmapi.dll")]
        private static extern int DwmUpdateThumbnailProperties(IntPtr hThumb, ref DWM_THUMBNAIL_PROPERTIES props);

        [DllImport("user32.dll")]
        private static extern UInt64 GetWindowLongA(IntPtr hWnd, int nIndex);

        private delegate bool EnumWindowsCallback(IntPtr hwnd, int lParam);

        [DllImport("user32.dll")]
        private static extern int EnumWindows(EnumWindowsCallback lpEnumFunc, int lParam);
        [DllImport("user32.dll")]
        public static extern void GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Holds the handle from DwmRegisterThumbnail and is passed to DwmUnregisterThumbnail
        /// before it is replaced.
        /// </summary>
        private IntPtr thumbnail;
        private System.Windows.Window previewWindow;
        
        /// <summary>
        /// Starts at -1 so that the first Next click selects index 0 and the first Prev click
        /// selects the last window.
        /// </summary>
        private int crtWindow = -1;
        List<Window> windows;
        public Page1()
        {
            this.InitializeComponent();
            this.CreateWindow();
            GetWindows();
            btnNext.Click += btnNext_Click;
            btnPrev.Click += btnPrev_Click;
            btnShow.Click += btnShow_Click;
            this.CreateWindow();
        }
        /// <summary>
        /// Each call closes any preview window already open, so at most one ThumbnailWindow exists
        /// at a time.
        /// </summary>
        private void CreateWindow()
        {
            if (previewWindow != null)
            {
                previewWindow.Close();
                previewWindow = null;
            }
            previewWindow = new ThumbnailWindow();
            previewWindow.Show();
        }

        private void btnShow_Click(object sender, RoutedEventArgs e)
        {
            this.CreateWindow();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            GetWindows();
            this.crtWindow++;
            // Wraps past the end, e.g. with 5 windows and crtWindow 4, Next yields 0.
            if (this.crtWindow >= this.windows.Count)
                this.crtWindow = 0;
            selectionChanged();
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            GetWindows();
            this.crtWindow--;
            // Also resets an index left past the end after the re-enumerated list shrank, e.g. 7
            // with only 5 windows becomes 4.
            if (this.crtWindow < 0 || this.crtWindow >= this.windows.Count)
                this.crtWindow = this.windows.Count - 1;
            selectionChanged();
        }
        private void selectionChanged()
        {
            var win = this.windows[this.crtWindow];

            // Unregisters the previous thumbnail before registering a new one, so only one
            // thumbnail is registered at a time.
            if (this.thumbnail != IntPtr.Zero)
            {
                DwmUnregisterThumbnail(this.thumbnail);
            }

            var handleToWindowDestination = IntPtr.Zero;
            // The loop does not stop at the first match, so the last window in enumeration order
            // whose title contains "PreviewWindow" is used as the destination.
            for (int i = 0; i < windows.Count; i++)
            {
                if (windows[i].Title.Contains("PreviewWindow"))
                    handleToWindowDestination = windows[i].Handle;
            }
            int retVal = DwmRegisterThumbnail(handleToWindowDestination, win.Handle, out this.thumbnail);
            // A return value of 0 is S_OK, so properties are applied only after a successful
            // registration.
            if (retVal == 0)
                UpdateThumb();
        }
        private void GetWindows()
        {
            this.windows = new List<Window>();
            EnumWindows(Callback, 0);
        }
        private bool Callback(IntPtr hwnd, int lParam)
        {
            // La fereastra are bordura si e vizibila?
            if ((GetWindowLongA(hwnd, GWL_STYLE) & TARGETWINDOW) == TARGETWINDOW)
            {
                // GetWindowText counts the terminating null within nMaxCount, so titles longer
                // than 99 characters are truncated.
                StringBuilder str = new StringBuilder(100);
                GetWindowText(hwnd, str, str.Capacity);
                var win = new Window();
                win.Handle = hwnd;
                win.Title = str.ToString();

                this.windows.Add(win);
                
            }
            return true; //Continua cauatrea
        }

        private void UpdateThumb()
        {
            if (this.thumbnail != IntPtr.Zero)
            {
                PSIZE size;
                DwmQueryThumbnailSourceSize(this.thumbnail, out size);
                DWM_THUMBNAIL_PROPERTIES props = new DWM_THUMBNAIL_PROPERTIES();
                props.fVisible = true;
                // Only the fields named by these flags are applied by DWM: visibility, destination
                // rectangle and opacity.
                props.dwFlags = (DWM_TNP_VISIBLE | DWM_TNP_RECTDESTINATION | DWM_TNP_OPACITY);
                props.opacity = 255;
                props.rcDestination = new Rect(25, 25, 275, 275);

                // Sources narrower than 100 pixels are drawn at their own width instead of
                // stretched, e.g. a 60-pixel-wide source gets Right = Left + 60. Wider sources are
                // scaled into the fixed rectangle.
                if (size.x < 100)
                    props.rcDestination.Right = props.rcDestination.Left + size.x;

                if (size.y < 100)
                    props.rcDestination.Bottom = props.rcDestination.Top + size.y;

                DwmUpdateThumbnailProperties(this.thumbnail, ref props);
            }
        }

        /// <summary>
        /// Reapplies the same fixed properties, since UpdateThumb reads nothing from the sender or
        /// the event arguments.
        /// </summary>
        private void opacity_Scroll(object sender, EventArgs e)
        {
            UpdateThumb();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            UpdateThumb();
        }
    }
}
