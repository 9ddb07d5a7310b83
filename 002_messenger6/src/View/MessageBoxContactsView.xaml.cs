using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// Picks recipients for the fax being composed from the address book and the shared address book.
    /// </summary>
    public partial class MessageBoxContactsView : Window
    {
        public MessageBoxContactsView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
