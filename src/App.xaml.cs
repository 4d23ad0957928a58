using System.Windows;

namespace wp8skinswitcher
{
    /// <summary>
    /// The program's start: App.xaml opens the main window and holds the view model locator.
    /// </summary>
    public partial class App : Application
    {
    }
}
