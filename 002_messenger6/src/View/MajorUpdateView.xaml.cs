/*
 * Required update dialog; its button runs the update and ends the application once the update
 * starts.
 */
using System.Windows;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// A required update: the client starts the updater and closes.
    /// </summary>
    public partial class MajorUpdateView : Window
    {
        public MajorUpdateView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            // Falls back to a view model from the service provider when the DataContext is not an
            // UpdateViewModel.
            UpdateViewModel viewModel = DataContext as UpdateViewModel ?? (UpdateViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(UpdateViewModel));
            // When Update returns false, the application keeps running and the dialog stays open.
            if (viewModel.Update())
            {
                App.Current.Shutdown();
            }
        }
    }
}
