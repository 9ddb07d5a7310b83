/*
 * Fetches a cover page as raw bytes by posting the request model as JSON, with a bearer token, to
 * the URL in the "CoverServiceUrl" app setting, blocking on each async call. A 401 broadcasts a
 * token-expired message before failing, and every failure is logged, then rethrown as a new
 * Exception carrying only the message.
 */
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.Model;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace messenger_6.DataAcessLayer.FaxClientRepository
{
    public class CoverpageRepository : ICoverpageRepository
    {
        /// <summary>
        /// One client serves every call, so its default headers are rebuilt per request.
        /// </summary>
        HttpClient client;
        public CoverpageRepository()
        {
            client = new HttpClient();

        }
        public byte[] GetCoverpage(CoverpageRequestModel request)
        {
            try
            {
                // Clearing first stops a second Authorization or Accept value from stacking on
                // repeat calls.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Credentials.GetToken()}");
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));
                
                var response =  client.PostAsJsonAsync(System.Configuration.ConfigurationManager.AppSettings["CoverServiceUrl"], request).Result;
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsByteArrayAsync().Result;
                    return content;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // Registered recipients are notified before the exception propagates.
                    WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                    throw new Exception("Token Expired.");
                }
                else
                {
                    throw new Exception(response.StatusCode.ToString());
                }
            }
            catch (Exception e)
            {
                App.Current.LogHelper.WriteException(e);
                // The new exception keeps the message but not the original type or stack trace.
                throw new Exception(e.Message);
            }
        }
        public void Dispose()
        {
        }
    }
}
