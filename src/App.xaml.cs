namespace ThumbnailGadget
{
    using System.Windows;
    using System.Windows.Navigation;

    /// <summary>
    /// Starts the program: a navigation window, created before Page1 so that the application
    /// lives while Page1 replaces its preview window, then navigated to Page1.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var window = new NavigationWindow();
            window.Show();
            window.Navigate(new Page1());
        }
    }
}
