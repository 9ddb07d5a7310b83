/*
 * Drives the login screen: holds user name, password and auto-login choice, checks them through
 * the ValidationBase attributes, and sends them to ILoginService. The constructor wires the
 * commands and subscribes to LoginViewUpdateUiMessage so other code can push a text into Error. It
 * then runs Initialize, which may start a login at once from saved settings. LoginAsync maps the
 * service's reply message to localized errors or a password recovery dialog; on an empty message
 * it records credentials in UserCredentials and User and calls App.Current.OnLogin. SSOLogin
 * reuses the same path, and OnLogOut writes the credential fields back to saved settings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.ComponentModel.DataAnnotations;
using static System.Net.WebRequestMethods;
using messenger_6.ViewModel.Common;

namespace messenger_6.ViewModel
{
    public class LoginViewModel : ValidationBase
    {
        /// <summary>
        /// Login back end passed to the constructor; LoginAsync calls its Login with the user name,
        /// the password and the SSO flag.
        /// </summary>
        private ILoginService _loginService;
        private bool isSSOLogin;
        private string userName;
        private string password;
        private bool autoLoginEnable;
        private string error;
        private bool isLoggingIn;
        private bool isSSOLoginError;
        /// <summary>
        /// When true, the UserName and Password setters store the value without calling
        /// ValidateProperty, so values set during a logout callback produce no validation errors.
        /// </summary>
        public bool IsCallbackLogout;

        /// <summary>
        /// Initializes a new instance of the LoginViewModel class
        /// </summary>
        /// <param name="loginService">The login service representing the business logic layer services</param>
        public LoginViewModel(ILoginService loginService)
        {
            this._loginService = loginService;
            // Both commands wrap void methods; LoginCommand goes to Login, which awaits
            // LoginAsync.
            this.LoginCommand = new RelayCommand(this.Login);
            this.OnErrorCommand = new RelayCommand(this.OnError);
            // WeakReferenceMessenger holds this recipient weakly, so the subscription alone does
            // not keep the view model alive; each message's Value is handed to
            // OnTriggerLoginViewUiMessageUpdate.
            WeakReferenceMessenger.Default.Register<LoginViewUpdateUiMessage>(this, (r, m) => {

                this.OnTriggerLoginViewUiMessageUpdate(m.Value);    
               
            });
            // Runs last, after both commands exist, because it may call Login straight away when
            // saved auto-login credentials are present.
            this.Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets the Login command
        /// </summary>
        public ICommand LoginCommand { get; }

        /// <summary>
        /// Gets the on error command
        /// </summary>
        public ICommand OnErrorCommand { get; }


        /// <summary>
        /// Gets or sets the  settings
        /// </summary>
        public Setting Settings { get; set; }

        /// <summary>
        /// Gets or sets the boolean value value indicating whether the login was successful
        /// </summary>
        public bool IsLoginSuccess { get; set; }

        /// <summary>
        /// Gets the consensus affiliates text
        /// </summary>
        public string ConsensusAffiliatesText
        {
            get
            {
        
                // Fills the localized template with the current year as a string, read again on
                // every get.
                return String.Format(Helper.GetLocalizeString("ConsensusAffiliatesText"), DateTime.Now.Year.ToString());
            }

        }

  
            
        

        /// <summary>
        /// Set by SSOLogin; it is passed to the login service, keeps credentials from being saved
        /// for auto-login, and routes errors into IsSSOLoginError.
        /// </summary>
        public bool IsSSOLogin
        {
            get { return this.isSSOLogin; }
            set { this.SetProperty(ref this.isSSOLogin, value); }
        }
       

        /// <summary>
        /// Gets or sets the UserName value
        /// </summary>
        [Display(Name = "Email or Fax number")]
        [RequiredAttributeEx(ErrorMessage = "RequiredUserNameField")]
        [Required]
        public string UserName
        {
            get { return this.userName; }
            set
            {
                if (!this.IsCallbackLogout)
                {

                    // Runs the attribute checks against the incoming value before it is stored.
                    ValidateProperty(value);
                }
                this.SetProperty(ref this.userName, value);
            }
        }

        

        /// <summary>
        /// Gets or sets the Password value
        /// </summary>
        [Display(Name = "Password")]
        [RequiredAttributeEx(ErrorMessage = "RequiredPasswordField")]
        [Required]
        public string Password
        {
            get { return this.password; }
            set {
                if (!this.IsCallbackLogout)
                {
                    // Same check as UserName, also skipped while IsCallbackLogout is true.
                    ValidateProperty(value);

                }
                this.SetProperty(ref this.password, value);
            }
        }

     
        /// <summary>
        /// Gets or sets the boolean value indicating whether the remember password check is checked
        /// </summary>
        public bool AutoLoginEnable 
        {
            get { return this.autoLoginEnable; }
            set { this.SetProperty(ref this.autoLoginEnable, value); }
        }

        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        public string Error
        {
            get { return this.error; }
            set { this.SetProperty(ref this.error, value); }
        }

        /// <summary>
        /// Gets or sets the boolean value indicating whether the login in progress 
        /// </summary>
        public bool IsLoggingIn
        {
            get { return this.isLoggingIn; }
            set { this.SetProperty(ref this.isLoggingIn, value); }
        }

        /// <summary>
        /// Set only when an SSO login ends with a non-empty Error, so the view can show the SSO
        /// failure state.
        /// </summary>
        public bool IsSSOLoginError
        {
            get { return this.isSSOLoginError; }
            set { this.SetProperty(ref this.isSSOLoginError, value); }
        }
        /// <summary>
        /// SSO Login
        /// </summary>
        /// <param name="code"></param>
        public void SSOLogin(string code)
        {
            

            try
            {
                // Both this view model and the static User record SSO mode before the login
                // starts, since LoginAsync reads IsSSOLogin.
                IsSSOLogin = true;
                User.IsSSOLogin = true;
                // The SSO code travels in the password slot; writing the field directly skips the
                // Password setter, so no validation or change notification happens for it.
                this.password = code;
                // A new GUID fills the user name, giving the required-field check on UserName a
                // non-empty value.
                this.UserName = Guid.NewGuid().ToString();
                // Login returns without waiting for the request to finish.
                Login();

            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// On Logout 
        /// </summary>
        public void OnLogOut()
        {
            try
            {
               
                // Reloads settings from storage instead of reusing the instance read by
                // Initialize.
                this.Settings = Helper.GetSettings();
                if (this.Settings != null)
                {
                    // With auto-login on, the stored credentials are cleared so the next start
                    // does not log in again; with it off, the current user name and password are
                    // written instead, e.g. AutoLoginEnable false and userName "a" gives
                    // Settings.Username "a".
                    if (this.Settings.AutoLoginEnable)
                    {
                        this.Settings.Username = string.Empty;
                        this.Settings.Password = string.Empty;

                    }
                    // The API address is reset to the constant each time settings are saved here.
                    this.Settings.EntApi = Constants.EntAPIURl;
                    if (!this.Settings.AutoLoginEnable)
                    {
                        this.Settings.Username = this.userName;
                        this.Settings.Password = this.password;
                    }

                    Helper.SaveSettings(this.Settings);
                }
            }
        catch (Exception ex)
                {
                LogHelper.WriteException(ex);
            }
}

/// <summary>
/// Initialize method
/// </summary>
public void Initialize()
        {
            try
            {

                //get settings
                this.Settings = Helper.GetSettings();
                if (this.Settings != null)
                {
                    if (this.Settings.AutoLoginEnable)
                    {

                        // Auto-login needs both saved values; if either is null or empty, the
                        // fields stay empty and no login starts.
                        if (!string.IsNullOrEmpty(this.Settings.Username) && !string.IsNullOrEmpty(this.Settings.Password))
                        {
                            this.UserName = this.Settings.Username;
                            this.Password = this.Settings.Password;
                            // Copying the flag makes a later successful login save the credentials
                            // again.
                            this.AutoLoginEnable = this.Settings.AutoLoginEnable;

                            this.Login();
                        }
                    }

                }
            }

            catch (Exception ex)
            {

                LogHelper.WriteException(ex);
            }

        }

        /// <summary>
        /// Asynchronously request login to the API gateway
        /// </summary>
        /// <returns>Task instance</returns>
        public async Task LoginAsync()
        {
            try
            {
                // Error is cleared first, so the SSO check near the end only reacts to an error
                // from this attempt.
                this.Error = string.Empty;
                this.IsLoggingIn = true;
                this.Validate();
                if (!IsValid)
                {
                    var result = await _loginService.Login(this.UserName, this.Password, IsSSOLogin);
                    // A null result is treated as a failure and ends with "Authorization failed.".
                    if (result != null)
                    {
                        if (!string.IsNullOrEmpty(result.Message))
                        {
                            // Matching is by substring on the upper-cased message, so the checks
                            // ignore case, and the order of the branches decides which one wins
                            // when a message holds several codes.
                            var ResponseMessage = result.Message.ToUpper();
                            if (ResponseMessage.Contains("ACCOUNT_NOT_FOUND"))
                            {
                                Error = Helper.GetLocalizeString("AccountNotFound");
                                App.Current.LogHelper.WriteError(Error);
                            }
                            else if (ResponseMessage.Contains("WRONG_PIN_OR_PASSWORD"))
                            {
                                Error = Helper.GetLocalizeString("WrongPassword");
                                App.Current.LogHelper.WriteError(Error);
                            }
                            else if (ResponseMessage.Contains("ADMIN_HAS_REQUESTED_TO_UPDATE_THE_PASSWORD") || ResponseMessage.Contains("CORP_ADMIN_FORCING_MUST_RESET_PASSWORD") || ResponseMessage.Contains("PASSWORD_EXPIRED") || ResponseMessage.Contains("PASSWORD_HAS_BEEN_EXPIRED"))
                            {
                                App.Current.LogHelper.WriteDebug("called recovery password view");
                                // A user name containing '@' opens the recovery dialog with no
                                // argument; otherwise the user name is passed to it. No Error is
                                // set in this branch.
                                if (userName.ToLower().IndexOf('@') != -1)
                                {
                                    MessageBoxService.ShowRecoveryPassword();
                                }
                                else
                                {
                                    MessageBoxService.ShowRecoveryPassword(this.userName);
                                }

                            }
                            else
                            {
                                // Any other message is shown as the service returned it.
                                Error = result.Message;
                                App.Current.LogHelper.WriteError(Error);
                            }
                        }
                        else
                        {
                           

                            // An empty message means success. Credentials are saved only for
                            // non-SSO logins with auto-login chosen, so the generated GUID and SSO
                            // code are never stored; Settings is created when Initialize found
                            // none.
                            if (AutoLoginEnable && !IsSSOLogin)
                            {
                                if (Settings == null)
                                {
                                    Settings = new Setting();
                                }

                          

                                Settings.Username = this.userName;
                                Settings.Password = this.password;
                                Settings.AutoLoginEnable = true;
                                Settings.EntApi = Constants.EntAPIURl;
                                Helper.SaveSettings(Settings);
                            }
                            // The static credential store is filled on every successful login, SSO
                            // or not.
                            UserCredentials.IsSSOLogin = IsSSOLogin;
                            UserCredentials.UserName = this.userName;
                            UserCredentials.Password = this.password;
                            if (!string.IsNullOrEmpty(Settings?.SendMail))
                            {
                                User.Email = Settings.SendMail;

                            }
                            // Fax quality falls back to FINE when settings are missing or hold no
                            // value; SendMail has no fallback, so User.Email keeps its earlier
                            // value.
                            if (!string.IsNullOrEmpty(Settings?.FaxQuality))
                            {
                                User.FaxQuality = Settings.FaxQuality;

                            }
                            else
                            {
                                User.FaxQuality = FaxQuality.FINE.ToString();
                            }
                            // OnLogin runs before IsLoginSuccess is set to true.
                            App.Current.OnLogin();
                            

                   
                            this.IsLoginSuccess = true;
                        }
                    }
                    else
                    {

                        this.Error = "Authorization failed.";
                    }

                    // For SSO logins, any error also sets IsSSOLoginError and ends the busy state.
                    if(!String.IsNullOrEmpty(Error) && IsSSOLogin == true)
                    {
                        IsLoggingIn = false;
                        IsSSOLoginError = true;
                    }
                }
                // Reached on every path that does not throw, so the busy flag ends false.
                IsLoggingIn = false;
            }
            catch (Exception)
            {
                // Any exception, including one from the service call, becomes the generic message.
                this.Error = "Authorization failed.";
                this.IsLoggingIn = false;
            }
        }
        /// <summary>
        /// On Error 
        /// </summary>
        private void OnError()
        {
            try
            {
                // Hands control to the app's SSO token-expiry handling, passing false.
                App.Current.OnSSOTokenExpired(false);
            }
            catch (Exception)
            {
                this.Error = "Authorization failed.";
                this.isLoggingIn = false;
                
            }
        }
        /// <summary>
        /// Trigger when the update ui message is triggered
        /// </summary>
        /// <param name="value"></param>
        private void OnTriggerLoginViewUiMessageUpdate(object? value)
        {
                if (value != null)
                {
                    // Value is cast to string; a value of another type throws InvalidCastException
                    // here.
                    this.Error = (string)value;

                }
        }
        
        /// <summary>
        /// Initiate login request to the API gateway
        /// </summary>
        /// <returns>Task instance</returns>
        public async void Login()
        {
            // Lets the command and the other methods start a login without handling a task;
            // LoginAsync catches its own exceptions.
            await this.LoginAsync();
            
        }

        #endregion
    }
}
