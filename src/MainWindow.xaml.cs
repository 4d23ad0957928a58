using System.Windows;
using wp8skinswitcher.ViewModel;

namespace wp8skinswitcher
{
    /// <summary>
    /// The main window: one list of skins for each emulator resolution.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the MainWindow class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Closing += (sender, e) => ViewModelLocator.Cleanup();
        }
    }
}
