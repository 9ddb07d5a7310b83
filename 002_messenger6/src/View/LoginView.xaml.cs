using System.Windows;
using System.Windows.Controls;
using messenger_6.Common;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// The sign-in screen: user name (email or fax number), password, remembered sign-in and the forgotten password window.
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            InitializeComponent();
            Loaded += (sender, e) => passwordBox.Password = (DataContext as LoginViewModel)?.Password ?? string.Empty;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginViewModel viewModel)
            {
                viewModel.Password = passwordBox.Password;
            }
        }

        private void ForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxService.ShowRecoveryPassword();
        }
    }
}
