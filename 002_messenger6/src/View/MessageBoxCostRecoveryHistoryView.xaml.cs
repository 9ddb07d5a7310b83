using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// The cost recovery history: a double click uses an entry for the fax being composed.
    /// </summary>
    public partial class MessageBoxCostRecoveryHistoryView : Window
    {
        public MessageBoxCostRecoveryHistoryView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
