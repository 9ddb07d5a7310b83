using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// The stamp picker (StampViewModel); the chosen stamp goes onto the fax page.
    /// </summary>
    public partial class StampView : Window
    {
        public StampView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
