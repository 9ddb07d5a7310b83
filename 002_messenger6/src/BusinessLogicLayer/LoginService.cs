/*
 * Passes each login and password call straight to the injected ILoginRepository and awaits it. Any
 * exception from the repository is written to the app-wide log helper and turned into a response
 * whose Message holds the exception text, so these methods report failure through their return
 * value instead of throwing. The log helper is taken from App.Current when the service is built.
 */
using sollarel;
using messenger_6.DataAcessLayer;
using messenger_6.Model.API;
using System;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    internal class LoginService : ILoginService
    {
        private ILoginRepository _loginRepository;
        private messenger_6_logging.LogHelper _logHelper;
       

        /// <summary>
        /// App.Current must already exist and expose LogHelper at this point; the helper is
        /// captured once, not looked up on each call.
        /// </summary>
        public LoginService (ILoginRepository repo)
        {
            _loginRepository = repo;
            _logHelper = App.Current.LogHelper;
        }

        public async Task<BaseResponseModel> Login(string userName, string password, bool ssoLogin = false)
        {
            try
            {
                return await _loginRepository.Login(userName, password, ssoLogin);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                // On failure the caller gets a bare BaseResponseModel with only Message set; its
                // other fields keep their defaults.
                return new BaseResponseModel { Message = ex.Message };
            }
        }

        public async Task<PasswordForgotResponse> ForgotPassword(string faxNumber, string brand)
        {
            try
            {
                return await _loginRepository.ForgotPassword(faxNumber, brand);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                // The error text is set on the nested passwordForgot object only.
                var passworforgot = new PasswordForgot { Message = ex.Message };
                return new PasswordForgotResponse { passwordForgot = passworforgot };
            }
        }

        public async Task<ChangePasswordResponse> ChangePassword(string faxNumber, string token, string newPassword, string confirmPassword, string brand)
        {
            try
            {
                return await _loginRepository.ChangePassword(faxNumber, token, newPassword,confirmPassword,brand);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                // As with forgot-password, the message lands on the nested passwordVerify object.
                var passwordVerify = new PasswordVerify { Message = ex.Message };
                return new ChangePasswordResponse { passwordVerify = passwordVerify };
            }
        }

        public async Task<PasswordUpdateResponse> ChangePasswordfromSettings(string newPassword, string currentPassword)
        {
            try
            {
                return await _loginRepository.ChangePasswordfromSettings(newPassword, currentPassword);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                var passwordUpdate = new PasswordUpdate { Message = ex.Message };
                return new PasswordUpdateResponse { passwordUpdate = passwordUpdate };
            }
        }
    }
}
