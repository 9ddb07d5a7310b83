/*
 * Common base for API response bodies, carrying status, code, message, success flag and object
 * type. Constructing it with HTTP 401 Unauthorized sends a token-expired message through the
 * default weak-reference messenger, so any registered recipient can react.
 */
using System.Net;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using messenger_6.Common;

namespace messenger_6.Model.API
{
    public class BaseResponseModel
    {      
        public BaseResponseModel(HttpStatusCode statusCode)
        {
            if (statusCode == HttpStatusCode.Unauthorized)
            {
                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new()));
            }
            
        }
        
        /// <summary>
        /// Does nothing; derived types' implicit constructors chain here, so only the status-code
        /// overload can send the token-expired message.
        /// </summary>
        public BaseResponseModel() { }


        public string? Status { get; set; }
        public string? Code { get; set; }

        public string? Message { get; set; }
        public bool IsSuccess { get; set; }
        public string? object_type { get; set; }
    }
}
