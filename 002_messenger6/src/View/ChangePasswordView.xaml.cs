/*
 * Password change dialog that copies its password boxes into ChangePasswordViewModel; it is owned
 * by the main window when that window is visible.
 */
using System.Windows;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// Password change: from the settings (current password) or after a recovery (security code).
    /// </summary>
    public partial class ChangePasswordView : Window
    {
        public ChangePasswordView()
        {
            InitializeComponent();
            // WPF refuses an owner window that has never been shown, hence the visibility check.
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be bound, so all three boxes are copied by hand on each
            // change.
            if (DataContext is ChangePasswordViewModel viewModel)
            {
                viewModel.CurrentPassword = currentPassword.Password;
                viewModel.NewPassword = newPassword.Password;
                viewModel.ConfirmPassword = confirmPassword.Password;
            }
        }
    }
}
