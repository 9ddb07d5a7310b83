using messenger_6.View;
using messenger_6.ViewModel;
using messenger_6.ViewModel.Common;
using System.Windows;

namespace messenger_6.Common
{
    /// <summary>
    /// Shows the client's dialogs: a message with Ok, Yes/No or Ok/Cancel buttons (the message is
    /// a string key or a text), and the password recovery and password change windows.
    /// </summary>
    public static class MessageBoxService
    {
        /// <summary>
        /// onYes runs on Yes or Ok, onNo on No or Cancel; every button closes the dialog.
        /// </summary>
        public static void Show(string message, MessageBoxType type = MessageBoxType.Ok, RoutedEventHandler onYes = null, RoutedEventHandler onNo = null)
        {
            App.Current.Dispatcher.Invoke(() =>
            {
                MessageBoxView view = new MessageBoxView(onYes, onNo)
                {
                    DataContext = new MessageBoxViewModel(Helper.GetLocalizeString(message), type)
                };
                view.ShowDialog();
            });
        }

        /// <summary>
        /// The password recovery window, with the fax number filled in when it is known.
        /// </summary>
        public static void ShowRecoveryPassword(string faxNumber = null)
        {
            RecoveryPasswordViewModel viewModel = new RecoveryPasswordViewModel { FaxNumber = faxNumber };
            RecoveryPasswordView view = new RecoveryPasswordView { DataContext = viewModel };
            viewModel.OnClose += (sender, e) => view.Close();
            view.ShowDialog();
        }

        /// <summary>
        /// The password change window: from the settings screen (current and new password) or
        /// after a recovery (security code and new password).
        /// </summary>
        public static void ShowChangePassword(bool isCalledFromSettings = false)
        {
            ChangePasswordViewModel viewModel = new ChangePasswordViewModel { IsCalledFromSettings = isCalledFromSettings };
            ChangePasswordView view = new ChangePasswordView { DataContext = viewModel };
            viewModel.OnClose += (sender, e) => view.Close();
            view.ShowDialog();
        }
    }
}
