using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// A message with Ok, Yes/No or Ok/Cancel buttons (MessageBoxViewModel).
    /// </summary>
    public partial class MessageBoxView : Window
    {
        public MessageBoxView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        private readonly RoutedEventHandler onYes;
        private readonly RoutedEventHandler onNo;

        /// <summary>
        /// onYes runs for Ok and Yes, onNo for No and Cancel; each button closes the dialog.
        /// </summary>
        public MessageBoxView(RoutedEventHandler onYes, RoutedEventHandler onNo) : this()
        {
            this.onYes = onYes;
            this.onNo = onNo;
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            Close();
            onYes?.Invoke(sender, e);
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            Close();
            onNo?.Invoke(sender, e);
        }
    }
}
