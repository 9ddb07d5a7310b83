using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// Forgotten password: asks the service to send a security code for the fax number.
    /// </summary>
    public partial class RecoveryPasswordView : Window
    {
        public RecoveryPasswordView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
