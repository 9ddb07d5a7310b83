/*
 * Backs the password recovery dialog: takes a fax number, asks ILoginService to send a reset
 * e-mail, and reports progress and errors through ErrorMessage. The request is tried first as a
 * "CORPORATE" account and, if the reply says no e-mail was sent, again as "ZENBEREX". On success
 * the fax number is stored in User.RecoveryFaxNumber, OnClose is raised and the change password
 * dialog opens.
 */
using CommunityToolkit.Mvvm.Input;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.ViewModel.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    public class RecoveryPasswordViewModel : BaseViewModel
    {
        #region Members

        private string _errorMessage;
        private ILoginService _loginService;
        public event EventHandler? OnClose;
        private string _faxNumber;

        #endregion

        #region Constructors

        public RecoveryPasswordViewModel()
        {
            ErrorMessage = string.Empty;
            // The service is resolved from the app's service provider; the cast yields null if no
            // ILoginService is registered.
            _loginService = (ILoginService)App.Current.Locator.ServiceProvider.GetService(typeof(ILoginService));
            RecoveryPasswordCommand = new RelayCommand(RecoveryPassword);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets error message
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Gets or sets Fax Number
        /// </summary>
        public string FaxNumber
        {
            get { return _faxNumber; }
            set
            {
                _faxNumber = value;
            }
        }


        public ICommand RecoveryPasswordCommand { get; set; }

        #endregion
        private async void RecoveryPassword()
        {
            try
            {
                ErrorMessage = string.Empty;
                // Null, empty or whitespace-only input stops here with the localized
                // required-field message.
                if (String.IsNullOrEmpty(FaxNumber) || String.IsNullOrWhiteSpace(FaxNumber))
                {
                    ErrorMessage = Helper.GetLocalizeString("RequiredFaxNumber");
                    return;
                }



                Model.API.PasswordForgotResponse? response = null;

                
                // The wait text is shown while the request runs on a pool thread; response is read
                // only after the await.
                await Task.Run(async () =>
                {
                    ErrorMessage = Helper.GetLocalizeString("PleaseWait_text");
                    response = await _loginService.ForgotPassword(FaxNumber, "CORPORATE");
                });
               
               
                ErrorMessage = string.Empty;
                // The retry happens only when the reply explicitly reports emailSent false; a null
                // reply or a missing passwordForgot skips both the retry and the success branch.
                if (response != null && response.passwordForgot != null && !response.passwordForgot.emailSent) {
                    App.Current.LogHelper.WriteError(String.Format("Failed to reset as corporate account Error:get response emailSent {0} Retrying zenbeRex consumer", response.passwordForgot.emailSent));
                    
                    response = null;
                    await Task.Run(async () =>
                    {
                        ErrorMessage = Helper.GetLocalizeString("PleaseWait_text");
                        response = await _loginService.ForgotPassword(FaxNumber, "ZENBEREX");
                    });

                    ErrorMessage = string.Empty;


                    if (response != null && response.passwordForgot != null && !response.passwordForgot.emailSent) { 
                        ErrorMessage = String.Format("Failed to reset as consumer account Error:get response emailSent {0}", response.passwordForgot.emailSent);
                        App.Current.LogHelper.WriteError(ErrorMessage);
                    }
                }
                    // Success is checked on whichever reply is last, e.g. corporate reply
                    // emailSent false, then retry reply true, closes the dialog and opens change
                    // password.
                    if (response != null && response.passwordForgot != null && response.passwordForgot.emailSent)
                    {
                    User.RecoveryFaxNumber = FaxNumber;
                    if (OnClose != null)
                    {
                        OnClose(this, EventArgs.Empty);
                    }
                    MessageBoxService.ShowChangePassword();
                }

                // Checked after the success branch, so a reply carrying both Code and Message puts
                // the localized text plus both values into ErrorMessage.
                if (response != null && response.passwordForgot != null && response.passwordForgot.Code != null && response.passwordForgot.Message != null)
                {
                    ErrorMessage = string.Format("{0}. Message: {1} Code: {2}", Helper.GetLocalizeString("ErrorOccuredRecoveringPasswordMsg"), response.passwordForgot.Message, response.passwordForgot.Code);
                    App.Current.LogHelper.WriteError(ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }
        /// <summary>
        /// Raises OnClose without sending any request.
        /// </summary>
        private void OnCancelExceute()
        {
            if (OnClose != null)
            {
                OnClose(this, EventArgs.Empty);
            }
        }
    }
}
