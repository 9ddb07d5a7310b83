/*
 * Token refresh reply: the body carries base status fields and the new token string.
 */
using System.Text.Json.Serialization;

namespace messenger_6.Model.API
{
    public class RefreshTokenResponseModel
    {
        public RefreshToken? refreshToken { get; set; }
    }

    public class RefreshToken:BaseResponseModel
    {
        public string? token { get; set; }
    }
}
