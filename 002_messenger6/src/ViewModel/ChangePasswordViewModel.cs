/*
 * Drives a password change form with two flows chosen by IsCalledFromSettings: a signed-in change
 * that checks the current password against the stored credential, or a token-based reset keyed on
 * the recovery fax number. The command runs ChangePassword, which validates the bound fields in a
 * fixed order, stops at the first failure and writes a localized message to ErrorMessage. Valid
 * input goes to the login service, and a failed reset is tried once more with a second account
 * type. Success updates UserCredentials, raises OnClose and broadcasts a success message through
 * WeakReferenceMessenger.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model.API;
using messenger_6.ViewModel.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolves the login service from the app's service provider once; ChangePassword calls it
        /// for both flows.
        /// </summary>
        public ChangePasswordViewModel()
        {
            ErrorMessage = string.Empty;
            _loginService = (ILoginService)App.Current.Locator.ServiceProvider.GetService(typeof(ILoginService));
            ChangePasswordCommand = new RelayCommand(ChangePassword);              
        }

        private string _errorMessage;
        private string _currentPassword;
        private string _token;
        private string _newPassword;
        private string _confirmPassword;
        private ILoginService _loginService;
        /// <summary>
        /// Raised with empty event args after a successful change and by OnCancelExceute.
        /// </summary>
        public event EventHandler? OnClose;

        #region PROPERTIES
        public ICommand ChangePasswordCommand { get; set; }
        /// <summary>
        /// Defaults to false, which selects the token-based reset flow; true selects the flow that
        /// requires CurrentPassword instead of Token.
        /// </summary>
        public bool IsCalledFromSettings { get; set; }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);               
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }
        public string CurrentPassword
        {
            get
            {
                return _currentPassword;
            }
            set
            {
                SetProperty(ref _currentPassword, value);
                OnPropertyChanged(nameof(CurrentPassword));
            }
        }
        /// <summary>
        /// Only read by the reset flow, where it is required and passed to the service together
        /// with the recovery fax number.
        /// </summary>
        public string Token
        {
            get
            {
                return _token;
            }
            set
            {
                SetProperty(ref _token, value);
                OnPropertyChanged(nameof(Token));
            }
        }
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                SetProperty(ref _newPassword, value);
                OnPropertyChanged(nameof(NewPassword));
            }
        }
        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                SetProperty(ref _confirmPassword, value);
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }
        #endregion

        /// <summary>
        /// Runs as async void from the command, so any exception must be caught here; the catch
        /// logs it and replaces ErrorMessage with a failure message.
        /// </summary>
        private async void ChangePassword()
        {                            
            try
            {
                // Cleared first so a message left from an earlier attempt does not linger once
                // this attempt passes validation.
                ErrorMessage = string.Empty;

                if(IsCalledFromSettings)
                {
                    // The second test covers the first: null, empty and whitespace-only input all
                    // fail. The comparison is with the stored password locally, so a wrong value
                    // never reaches the service.
                    if (string.IsNullOrEmpty(CurrentPassword) || string.IsNullOrWhiteSpace(CurrentPassword))
                    {
                        ErrorMessage = Helper.GetLocalizeString("RequiredCurrentPasswordErrorMSG");
                        return;
                    }
                    else if (!CurrentPassword.Equals(UserCredentials.Password))
                    {
                        ErrorMessage = Helper.GetLocalizeString("InvalidCurrentPasswordErrorMSG");
                        return;
                    }
                }
                else if(string.IsNullOrEmpty(Token) || string.IsNullOrWhiteSpace(Token))
                {
                    ErrorMessage = Helper.GetLocalizeString("RequiredTokenErrorMSG");
                    return;
                }
                
                // New password rules are checked in order: present, at least 8 characters, then
                // ValidateInputPassowrd; only the first failing rule is reported.
                if (string.IsNullOrEmpty(NewPassword) || string.IsNullOrWhiteSpace(NewPassword))
                {
                    ErrorMessage = Helper.GetLocalizeString("RequiredNewPasswordErrorMSG");
                    return;
                }
                else if (NewPassword.Length < 8)
                {
                    ErrorMessage = Helper.GetLocalizeStringWithParameter("MinimumCharactorsRequiredErrorMSG", "8", "new password", "");
                    return;
                }
                else if(!ValidateInputPassowrd(NewPassword))
                {
                    ErrorMessage = Helper.GetLocalizeString("RequiredValidPasswordErrorMSG");
                    return;
                }

                // Once the new password has passed, the length test here only decides which
                // message shows, since a shorter value could not match NewPassword anyway.
                if (string.IsNullOrEmpty(ConfirmPassword) || string.IsNullOrWhiteSpace(ConfirmPassword))
                {
                    ErrorMessage = Helper.GetLocalizeString("RequiredConfirmPasswordErrorMSG");
                    return;
                }
                else if (ConfirmPassword.Length < 8)
                {
                    ErrorMessage = Helper.GetLocalizeStringWithParameter("MinimumCharactorsRequiredErrorMSG", "8", "confirm password", "");
                    return;
                }
                else if (!NewPassword.Equals(ConfirmPassword))
                {
                    ErrorMessage = Helper.GetLocalizeString("PasswordDoesNotMatchErrorMSG");
                    return;
                }                
                
                // Only one of these is filled, matching the flow, and the checks after the call
                // tell the flows apart by which one is non-null.
                PasswordUpdateResponse? passwordUpdateResponse = null;
                ChangePasswordResponse? response = null;


                // The service call runs inside Task.Run; the lambda assigns the captured locals,
                // which are read once the await resumes.
                await Task.Run(async () =>
                {
                    ErrorMessage = Helper.GetLocalizeString("PleaseWait_text");

                    if (IsCalledFromSettings)
                    {
                        passwordUpdateResponse = await _loginService.ChangePasswordfromSettings(NewPassword, CurrentPassword);
                    }
                    else
                    {
                        // The reset flow sends "CORPORATE" as the account type first; a failed
                        // status leads to one retry below with the other account type.
                        response = await _loginService.ChangePassword(User.RecoveryFaxNumber, Token, NewPassword, ConfirmPassword, "CORPORATE");
                    }
                });

                ErrorMessage = string.Empty;
                // A null response skips this retry and the success branch alike, leaving
                // ErrorMessage empty. A token mismatch ends the attempt here without any retry.
                if (response != null && !response.passwordVerify.status)
                {
                    if (response.passwordVerify.messageCode != null && response.passwordVerify.messageCode == "ma_token_mismatch")
                    {
                        App.Current.LogHelper.WriteError(String.Format("Failed to reset as corporate account due to token mismatch"), messenger_6_logging.ErrorSeverity.Error);
                        ErrorMessage = Helper.GetLocalizeString("InvalidTokenErrorMSG");
                        return;
                    }
                    else
                    {
                        App.Current.LogHelper.WriteError(String.Format("Failed to reset as corporate account Error:get response status {0} Retrying zenbeRex consumer", response.passwordVerify.status), messenger_6_logging.ErrorSeverity.Error);                        
                    }

                    // Cleared so that a null result from the retry is not mistaken for the first
                    // failed response.
                    response = null;

                    await Task.Run(async () =>
                    {
                        ErrorMessage = Helper.GetLocalizeString("PleaseWait_text");
                        response = await _loginService.ChangePassword(User.RecoveryFaxNumber, Token, NewPassword, ConfirmPassword, "ZENBEREX");

                    });

                    ErrorMessage = string.Empty;
                    // If the retry also fails for a reason other than token mismatch, the status
                    // text set below can still be replaced by the Code and Message check further
                    // down.
                    if (response != null && !response.passwordVerify.status)
                    {
                        if (response.passwordVerify.messageCode != null && response.passwordVerify.messageCode == "ma_token_mismatch")
                        {
                            App.Current.LogHelper.WriteError(String.Format("Failed to reset as corporate account due to token mismatch"), messenger_6_logging.ErrorSeverity.Error);
                            ErrorMessage = Helper.GetLocalizeString("InvalidTokenErrorMSG");
                            return;
                        }
                        else
                        {
                            ErrorMessage = String.Format("Failed to reset as consumer account Error:get response status {0}", response.passwordVerify.status);
                            App.Current.LogHelper.WriteError(ErrorMessage, messenger_6_logging.ErrorSeverity.Error);
                        }
                    }
                }
                
                // Either flow counts as success only on a true status from its own response
                // object.
                if ((response != null && response.passwordVerify.status) || (passwordUpdateResponse != null && passwordUpdateResponse.passwordUpdate.status))
                {
                    // Stored so that a later change from settings compares CurrentPassword against
                    // the new value.
                    UserCredentials.Password = NewPassword;                    
                    OnClose?.Invoke(this, EventArgs.Empty);
                    
                    // The success text goes out as a settings view message or a login view
                    // message, depending on which flow ran.
                    if (IsCalledFromSettings)
                    {
                        WeakReferenceMessenger.Default.Send(new SettingsViewUiMessage(Helper.GetLocalizeString("SuccessfulChangedPasswordMSG")));
                    }
                    else
                    {
                        WeakReferenceMessenger.Default.Send(new LoginViewUpdateUiMessage(Helper.GetLocalizeString("SuccessfulChangedPasswordMSG")));
                    }
                        
                        
                }
                
                // These three checks run after the success branch as well, and each later match
                // overwrites ErrorMessage; when both Code and Message are set, the formatted text
                // carrying them is what remains.
                if (passwordUpdateResponse != null && !passwordUpdateResponse.passwordUpdate.status)
                {
                    ErrorMessage = Helper.GetLocalizeString("CouldNotChangePasswordErrorMSG");
                    App.Current.LogHelper.WriteError(ErrorMessage, messenger_6_logging.ErrorSeverity.Error);
                }

                if (response != null && response.passwordVerify.Code != null && response.passwordVerify.Message != null)
                {
                    ErrorMessage = string.Format("{0} Message: {1} Code: {2}", Helper.GetLocalizeString("ErrorOccuredChangingPasswordMsg"), response.passwordVerify.Message, response.passwordVerify.Code);
                    App.Current.LogHelper.WriteError(ErrorMessage, messenger_6_logging.ErrorSeverity.Error);
                }

                if (passwordUpdateResponse != null && passwordUpdateResponse.passwordUpdate.Code != null && passwordUpdateResponse.passwordUpdate.Message != null)
                {
                    ErrorMessage = string.Format("{0} Message: {1} Code: {2}", Helper.GetLocalizeString("ErrorOccuredChangingPasswordMsg"), passwordUpdateResponse.passwordUpdate.Message, passwordUpdateResponse.passwordUpdate.Code);
                    App.Current.LogHelper.WriteError(ErrorMessage, messenger_6_logging.ErrorSeverity.Error);
                }
            }
            catch (Exception ex)
            {
                // Whatever step threw, the user sees only the generic failure text while the
                // exception details go to the log.
                App.Current.LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = Helper.GetLocalizeString("CouldNotChangePasswordErrorMSG");
            }
        }

        /// <summary>
        /// Returns true only when the password has at least two digit characters, at least one
        /// uppercase letter and at least one character from the special set below. For example,
        /// "Abcdef12!" passes, while "Abcdefg1!" fails with a single digit. Length is not checked
        /// here; the caller checks it first.
        /// </summary>
        private bool ValidateInputPassowrd(string newPassword)
        {
            bool isValidPassword = false;

            bool isValidInteger = false;
            bool isvalidUpperCase = false;
            bool isValidSpecialCharacter = false;

            // Char.IsDigit counts any Unicode decimal digit, not only ASCII 0 to 9.
            if (newPassword.Count(c => Char.IsDigit(c)) >= 2)
            {
                isValidInteger = true;
            }
            else
            {
                isValidInteger = false;
            }


            if (newPassword.Any(char.IsUpper))
            {
                isvalidUpperCase = true;
            }
            else
            {
                isvalidUpperCase = false;
            }


            // Characters outside this set, such as a period or an underscore, do not satisfy the
            // special-character rule.
            String specialCharacters = @"!@#$%^&*()<>{}[];:?-";
            for (int i = 0; i < specialCharacters.Length; i++)
            {
                char c = specialCharacters[i];
                if (newPassword.Contains(c))
                {
                    isValidSpecialCharacter = true;
                    break;
                }
            }

            if (isValidInteger && isvalidUpperCase && isValidSpecialCharacter)
            {
                isValidPassword = true;
            }
            else
            {
                isValidPassword = false;
            }

            return isValidPassword;
        }

        /// <summary>
        /// Raises OnClose with no change attempted and no message sent.
        /// </summary>
        private void OnCancelExceute()
        {                        
            OnClose?.Invoke(this, EventArgs.Empty);
        }

        
    }
}
