namespace ThumbnailGadget
{
    /// <summary>
    /// The preview window that Page1 draws the chosen window's thumbnail into; Page1 finds it
    /// by its title.
    /// </summary>
    public partial class ThumbnailWindow : System.Windows.Window
    {
        public ThumbnailWindow()
        {
            this.InitializeComponent();
        }
    }
}
