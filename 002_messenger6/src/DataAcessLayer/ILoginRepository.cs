/*
 * Data-access contract for login and password calls, with the same signatures as the login service
 * plus a RefreshToken call that takes no arguments.
 */
using messenger_6.Model;
using messenger_6.Model.API;
using System.Threading.Tasks;

namespace messenger_6.DataAcessLayer
{
    public interface ILoginRepository
    {
        Task<BaseResponseModel> Login(string userName, string password, bool ssoLogin = false);
        Task<PasswordForgotResponse> ForgotPassword(string faxNumber,string brand);
        Task<ChangePasswordResponse> ChangePassword(string faxNumber, string token, string newPassword, string confirmPassword, string brand);
        Task<PasswordUpdateResponse> ChangePasswordfromSettings(string newPassword, string currentPassword);
        Task<BaseResponseModel> RefreshToken();
    }
}
