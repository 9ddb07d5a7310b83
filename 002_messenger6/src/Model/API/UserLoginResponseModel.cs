/*
 * Login reply: the body carries base status fields, the session token and an integer
 * suspendedFlag.
 */
using System.Text.Json.Serialization;

namespace messenger_6.Model.API
{
    public class LoginReponseModel
    {
        public Login? login { get; set; }
    }

    public class Login: BaseResponseModel
    {
        public string? token { get; set; }
        public int suspendedFlag { get; set; }
    }
}
