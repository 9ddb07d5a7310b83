/*
 * Contract for sign-in and password flows: login with optional SSO, forgot-password and
 * token-based change keyed by fax number and brand, and a change from settings.
 */
using messenger_6.Model;
using messenger_6.Model.API;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    public interface ILoginService
    {
        Task<BaseResponseModel> Login(string userName, string password, bool ssoLogin  = false);

        Task<PasswordForgotResponse> ForgotPassword(string faxNumber, string brand);

        Task<ChangePasswordResponse> ChangePassword(string faxNumber, string token, string newPassword, string confirmPassword, string brand);

        Task<PasswordUpdateResponse> ChangePasswordfromSettings(string newPassword, string currentPassword);
    }
}
