/*
 * Forgot-password reply: the body holds base status fields and an emailSent flag.
 */
using System.Text.Json.Serialization;

namespace messenger_6.Model.API
{
    public class PasswordForgotResponse
    {
        public PasswordForgot? passwordForgot { get; set; }
    }

    public class PasswordForgot:BaseResponseModel
    {
        public bool emailSent { get; set; }
    }
}
