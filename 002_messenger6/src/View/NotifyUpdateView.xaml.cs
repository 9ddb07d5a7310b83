/*
 * Optional update dialog: Update runs the updater and ends the application once it starts, and
 * Later only closes the dialog.
 */
using System.Windows;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// An available update, with the reminder interval.
    /// </summary>
    public partial class NotifyUpdateView : Window
    {
        public NotifyUpdateView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            // Uses the UpdateViewModel from the DataContext, or one from the service provider when
            // the DataContext holds none.
            UpdateViewModel viewModel = DataContext as UpdateViewModel ?? (UpdateViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(UpdateViewModel));
            if (viewModel.Update())
            {
                // Shutdown ends the whole application, not just this window; when Update returns
                // false, nothing closes.
                App.Current.Shutdown();
            }
        }

        private void Later_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
