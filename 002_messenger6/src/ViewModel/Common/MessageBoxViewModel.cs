/*
 * Backs a message box. It holds the message text and four Visibility flags for the Ok, Yes, No and
 * Cancel buttons. The one-argument constructor shows only Ok, while the two-argument one chooses
 * buttons from MessageBoxType. OkCommand wraps Close.
 */
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using messenger_6.Common;

namespace messenger_6.ViewModel.Common
{
    internal class MessageBoxViewModel : BaseViewModel
    {
        #region

        string message;
        /// <summary>
        /// Every button starts collapsed, and each constructor turns on only the buttons its box
        /// type needs.
        /// </summary>
        private Visibility isOkButtonVisible = Visibility.Collapsed;
        private Visibility isYesButtonVisible = Visibility.Collapsed;
        private Visibility isCancelButtonVisible = Visibility.Collapsed;
        private Visibility isNoButtonVisible = Visibility.Collapsed;

        public MessageBoxViewModel(string message)
        {
            IsOkButtonVisible = Visibility.Visible;
            Message = message;
            OkCommand = new RelayCommand(Close);
        }

        public MessageBoxViewModel(string message, MessageBoxType type)
        {
            // These are three independent checks. For example, YesNo shows Yes and No only, and a
            // type other than Ok, YesNo or OkCancel leaves all four buttons collapsed.
            if (type == MessageBoxType.Ok)
            {
                IsOkButtonVisible = Visibility.Visible;
            }
            if (type == MessageBoxType.YesNo)
            {
                IsYesButtonVisible = Visibility.Visible;
                IsNoButtonVisible = Visibility.Visible;
            }
            if (type == MessageBoxType.OkCancel)
            {
                IsOkButtonVisible = Visibility.Visible;
                IsCancelButtonVisible = Visibility.Visible;
            }
            Message = message;
            OkCommand = new RelayCommand(Close);
        }

        public string Message
        {
            get => message;
            // The text is fixed at construction. SetProperty already notifies when the value
            // changes; the extra call notifies again even when the value is unchanged.
            private set
            {
                SetProperty(ref message, value);
                OnPropertyChanged(nameof(Message));
            }
        }

        public Visibility IsOkButtonVisible
        {
            get => isOkButtonVisible;
            private set => SetProperty(ref isOkButtonVisible, value);
        }

        public Visibility IsYesButtonVisible
        {
            get => isYesButtonVisible;
            private set => SetProperty(ref isYesButtonVisible, value);
        }

        public Visibility IsCancelButtonVisible
        {
            get => isCancelButtonVisible;
            private set => SetProperty(ref isCancelButtonVisible, value);
        }

        public Visibility IsNoButtonVisible
        {
            get => isNoButtonVisible;
            private set => SetProperty(ref isNoButtonVisible, value);
        }


        /// <summary>
        /// Get-only, and assigned once in each constructor.
        /// </summary>
        public System.Windows.Input.ICommand OkCommand { get; }
        private void Close()
        {
        }
        #endregion
    }
}
