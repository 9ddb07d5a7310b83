using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// The main window: it shows the login screen, and the home view after sign-in.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        /// <summary>
        /// Shows the login screen or the home view.
        /// </summary>
        public void ShowContent(FrameworkElement view)
        {
            content.Content = view;
        }
    }
}
