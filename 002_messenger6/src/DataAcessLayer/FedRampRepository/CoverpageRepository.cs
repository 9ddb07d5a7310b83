/*
 * Fetches a coverpage image from the enterprise API. GetCoverpage posts the request model as JSON
 * with a bearer token, blocks until the reply arrives and returns the body bytes. A 401 reply
 * broadcasts a TokenExpiredMessage before the call fails. Every failure is logged and then
 * rethrown as a plain Exception that carries only the message.
 */
using System;
using System.Net.Http.Headers;
using messenger_6.Model;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Net.Http;
using messenger_6.Common;
using CommunityToolkit.Mvvm.Messaging;

namespace messenger_6.DataAcessLayer.FedRampRepository
{
    public class CoverpageRepository : ICoverpageRepository
    {
        private System.Net.Http.HttpClient client;

        public CoverpageRepository()
        {
            client = new HttpClient();
        }

        /// <summary>  
        /// Get Coverpage image byte array.  
        /// </summary>  
        /// <param name="request">Object holding all parameter values to display coverpage.</param>  
        /// <returns>Coverpage image byte array.</returns>
        public byte[] GetCoverpage(Model.CoverpageRequestModel request)
        {
            try
            {
                // The client is reused across calls, so its headers are cleared first to leave
                // exactly one Authorization header and one Accept header per request.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Common.Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));

                // The URL is built by plain string concatenation, so the configured base must end
                // with a separator for "coverpages" to become its own path segment.
                var response = client.PostAsJsonAsync(Helper.GetEntApiURL() + "coverpages", request).Result;
                if (response.IsSuccessStatusCode)
                {
                    return response.Content.ReadAsByteArrayAsync().Result;
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {                        
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        throw new Exception("Token Expired.");
                    }
                    else
                    {
                        throw new Exception($"{response.StatusCode}");
                    }                    
                }
            }
            catch(Exception e)
            {
                App.Current.LogHelper.WriteException(e);
                throw new Exception(e.Message);
            }
        }
    }
}
