/*
 * Sends faxes through the enterprise API and turns each HTTP outcome into a BaseResponseModel. The
 * constructor sets the base address once. SendFax then runs on a thread-pool task, resets the
 * shared client's headers, posts to the relative "faxes" path and blocks until the reply arrives.
 * A success, an empty body, an authorization failure and any other status each log through the app
 * LogHelper and map to their own result. A 401 or 403 reply also broadcasts a TokenExpiredMessage.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using messenger_6.Model;
using messenger_6.Model.API;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using messenger_6_logging;
using System.Net;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;


namespace messenger_6.DataAcessLayer.FedRampRepository
{
    internal class FaxRepository : IFaxRepository
    {
        /// <summary>
        /// The client is created once per repository and reused by every SendFax call, which
        /// rewrites its per-request headers each time.
        /// </summary>
        HttpClient client;
        private LogHelper _logHelper;
        public FaxRepository()
        {
            client = new HttpClient();
            _logHelper = App.Current.LogHelper;
            
            //get ent api url
            var clientUrl = Helper.GetEntApiURL();

            // With no configured URL the base address stays unset, so posting to the relative
            // "faxes" path throws, and the outer catch in SendFax turns that into a failed result.
            if (!string.IsNullOrEmpty(clientUrl))
                client.BaseAddress = new System.Uri(clientUrl);            
        }
               
        /// <summary> to send fax asynchronously  </summary>
        /// <param name="request">The request.</param>
        /// <param name="serviceKey">The service key.</param>
        /// <returns></returns>
        public Task<BaseResponseModel> SendFax(ISendFaxRequestModel request, string serviceKey)
        {
            // The HTTP calls inside block on .Result, so Task.Run moves that blocking off the
            // caller's thread. The task's result is the model built by whichever branch below is
            // reached.
            return Task.Run(() =>
            {
                string componentName = "FaxRepository.SendFax";
                try
                {
                    // Clear runs first because the client and its default headers persist between
                    // calls. Without it, each send would add another Authorization value and
                    // another Accept value.
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Common.Credentials.GetToken());
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The as-cast turns a request that is not a SendFaxRequestModel into null, so
                    // only that concrete type sends its fields.
                    var response = client.PostAsJsonAsync("faxes", request as SendFaxRequestModel).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            // Success depends on the body deserializing to a non-null list. A JSON
                            // null body takes the empty-response branch. A body that cannot be
                            // read as a list throws into the catch below, which still reports
                            // success.
                            if (response.Content.ReadFromJsonAsync<List<SendFaxResponseModel>>().Result != null)
                            {   
                                try
                                {
                                    // The same body is read again as a single object only for the
                                    // debug log. If that read fails, only the exception is logged
                                    // and the success result is still returned.
                                    var content = JsonSerializer.Serialize(response.Content.ReadFromJsonAsync<SendFaxResponseModel>().Result);
                                    _logHelper.WriteDebug($"Component:{componentName}, Status Code: Successfully Submitted Fax, Response {content}");
                                }
                                catch(Exception e)
                                {
                                    App.Current.LogHelper.WriteException(e);
                                }
                                return new BaseResponseModel(response.StatusCode)
                                {
                                    IsSuccess = true,
                                    Message = "Successfully sent fax.\nStatus Code:" + response.StatusCode.ToString(), 
                                    Status = response.StatusCode.ToString()
                                };
                            }
                            else
                            {
                                _logHelper.WriteError($"Component:{componentName}, Status Code: {response.StatusCode.ToString()}, Error: Received an empty response");
                                // Status is left unset here, unlike in the success result and the
                                // other-failure result.
                                return new BaseResponseModel(response.StatusCode)
                                {
                                    IsSuccess = false,
                                    Message = "Received an empty reponse For further information please review logs."
                                };
                            }
                        }
                        catch (Exception e)
                        {
                            _logHelper.WriteError($"Component:{componentName},Failed to read successful message Error :{e.Message}");
                            // The status code was already a success, so a read failure is only
                            // logged and the call is still reported as successful, without a
                            // Status value.
                            return new BaseResponseModel(response.StatusCode)
                            {
                                IsSuccess = true,
                                Message = "Successfully sent fax.\nStatus Code:" + response.StatusCode.ToString()
                            };
                        }
                    }
                    // A 401 and a 403 are handled the same way, as an expired session.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {

                        try
                        {
                            // Only the errors member of the body is serialized for the log. A null
                            // or non-JSON body throws here, and the catch falls back to logging
                            // the exception message and the status code.
                            var content = JsonSerializer.Serialize(response.Content.ReadFromJsonAsync<SendFaxResponseModel>().Result.errors);
                            _logHelper.WriteError($"Component:{componentName}, Status Code: {response.StatusCode.ToString()}, Error: {content}");

                        }
                        catch(Exception e)
                        {
                            _logHelper.WriteError($"Component:{componentName}, Error :{e.Message}");
                            _logHelper.WriteError($"Component:{componentName}, Status Code " + response.StatusCode.ToString());
                        }

                        //logout user
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        // The outer catch catches this throw, so callers get IsSuccess false and a
                        // Message of "Sending fax failed." with "Error:Token Expired." on the next
                        // line, not an exception.
                        throw new Exception("Token Expired.");
                    }
                    else
                    {
                        try
                        {
                            var content = JsonSerializer.Serialize(response.Content.ReadFromJsonAsync<SendFaxResponseModel>().Result.errors);
                            _logHelper.WriteError($"Component:{componentName}, Status Code: {response.StatusCode.ToString()}, Error: {content}");
                        }
                        catch (Exception e)
                        {

                            _logHelper.WriteError($"Component:{componentName}, Error :{e.Message}");
                            _logHelper.WriteError($"Component:{componentName}, Status Code " + response.StatusCode.ToString());
                        }

                        // For example, a 500 reply yields Status "InternalServerError" and a
                        // Message that names that status and points to the logs.
                        return new BaseResponseModel(response.StatusCode)
                        {
                            IsSuccess = false,
                            Message = "Failed Sending Fax.\nStatus Code: " + response.StatusCode.ToString() + "\nFor further information please review logs.", 
                            Status = response.StatusCode.ToString()
                        };
                    }
                }
                catch (Exception e)
                {
                    // If this write throws, the fallback logs the original exception's message and
                    // the logging error's message on separate lines.
                    try
                    {
                        _logHelper.WriteError($"Component:{componentName}, Error :{e.Message}, {e.InnerException}");

                    }
                    catch(Exception e2)
                    {
                        _logHelper.WriteError($"Component:{componentName}, Error :{e.Message}");
                        _logHelper.WriteError($"Component:{componentName}, Error :{e2.Message}");
                    }

                    // This result carries no status code, so callers see only IsSuccess false and
                    // the exception message, such as a network error raised by the blocked
                    // PostAsJsonAsync call.
                    return new BaseResponseModel()
                    {
                        IsSuccess = false,
                        Message = "Sending fax failed.\nError:" + e.Message
                    };
                }
            });
        }

        #region Not Implemented
        public Task<BaseResponseModel> DeleteFaxes(List<string> faxIds, string folderId, string serviceKey)
        {
            throw new NotImplementedException();
        }

        public Task<FolderListResponseModel> GetFolderList(string serviceKey)
        {
            throw new NotImplementedException();            
        }

        public Task<BaseResponseModel> MoveFaxToFolder(List<string> faxIds, string folderId, string serviceKey)
        {
            throw new NotImplementedException();
        }

        public Task<FolderListResponseModel> GetSentFolder()
        {
            throw new NotImplementedException();
        }
        #endregion

        Task<MultipleFaxDownloadResponseModel> IFaxRepository.DownloadFaxesAsync(string serviceKey, string[] faxIds)
        {
            throw new NotImplementedException();
        }

        Task<FaxSingle> IFaxRepository.GetFax(string serviceKey, string faxId)
        {
            throw new NotImplementedException();
        }

        public Task<FaxSingleResponseModel> GetFax(string serviceKey, string faxId)
        {
            throw new NotImplementedException();
        }

        public Task<FolderCreateResponseModel> CreateFolder(string serviceKey, string folderName)
        {
            throw new NotImplementedException();
        }

        public Task<FolderDeleteResponseModel> DeleteFolder(string serviceKey, string folderId)
        {
            throw new NotImplementedException();
        }

        Task<FolderUpdateResponseModel> IFaxRepository.UpdateFolder(string serviceKey, string folderId, string folderName)
        {
            throw new NotImplementedException();
        }

        public Task<BaseResponseModel> UpdateFax(string serviceKey, string faxId, bool isRead = true)
        {
            throw new NotImplementedException();
        }

        public Task<ForwardFaxMultipleFaxResponseModel> ForwardFaxes(string serviceKey, List<string> faxIds, List<Recipient> recipients, string outboundServiceKey, string fromEmail, string message, string subject)
        {
            throw new NotImplementedException();
        }

        public Task<TimeZoneResponseModel> GetTimeZones()
        {
            throw new NotImplementedException();
        }

        public Task<FaxListResponse> GetFaxesBySearchText(string serviceKey, int limit, int offset, FaxSortInput sortInput, string searchtext)
        {
            throw new NotImplementedException();
        }

        public Task<FolderSingle> GetFaxList(string serviceKey, int limit, int offset, FaxFilterInputModel filterInput, FaxSortInput sortInput)
        {
            throw new NotImplementedException();
        }
    }
}
