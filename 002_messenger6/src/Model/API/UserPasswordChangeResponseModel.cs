/*
 * Password verify and update replies; each body adds a bool status beside the base string Status,
 * and the verify body adds a messageCode.
 */
using System.Text.Json.Serialization;

namespace messenger_6.Model.API
{
    public class ChangePasswordResponse
    {
        public PasswordVerify? passwordVerify { get; set; }
    }

    public class PasswordUpdateResponse
    {
        public PasswordUpdate? passwordUpdate { get; set; }
    }

    public class PasswordUpdate:BaseResponseModel
    {
        public bool status { get; set; }
    }

    public class PasswordVerify:BaseResponseModel
    {
        public string? messageCode { get; set; }
        public bool status { get; set; }
    }
}
