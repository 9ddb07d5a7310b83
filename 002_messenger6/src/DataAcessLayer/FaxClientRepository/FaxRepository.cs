using CommunityToolkit.Mvvm.Messaging;
using GraphQL;
using GraphQL.Client.Abstractions;
using GraphQL.Client.Http;
using messenger_6.Common;
using messenger_6.DataAcessLayer.FaxClientRepository;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6_logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace messenger_6.DataAcessLayer.FaxClientRepository
{
    /// <summary>
    /// Class help to define all the functions for the fax related API.
    /// </summary>
    internal class FaxRepository : IFaxRepository
    {
        /// <summary>
        /// GraphQL Client.
        /// </summary>
        private readonly IGraphQLClient _client;
        /// <summary>
        /// Handling the loggers
        /// </summary>
        private LogHelper _logHelper;
        /// <summary>
        /// Login Repository.
        /// </summary>
        private ILoginRepository _loginRepository;

        /// <summary>
        /// Class Dependency Injection.
        /// </summary>
        /// <param name="client"> Used to set the client.</param>
        /// <param name="loginRepository">Used to renew the login.</param>
        public FaxRepository(IGraphQLClient client, ILoginRepository loginRepository)
        {
            _client = client;
            // The logger is captured once from App.Current at construction and used for exception
            // and some debug logging, while most methods also log straight through
            // App.Current.LogHelper; both go to the same App.Current instance as long as it does
            // not replace its LogHelper.
            _logHelper = App.Current.LogHelper;
            _loginRepository = loginRepository;
        }

        /// <summary>
        /// Function help to get folder list.
        /// </summary>
        /// <param name="serviceKey">Require to get the folder list.</param>
        /// <returns>Folder list</returns> 
        public async Task<FolderListResponseModel> GetFolderList(string serviceKey)
        {
            // A new GUID per call prefixes every log line of this call, so one request's lines can
            // be grouped; a retry after re-authentication is a new call and logs under its own
            // GUID.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The query returns every folder with, at most, its first 50 faxes (limit 50,
                // offset 0) sorted by date ascending; the ApiError fragment lets the server answer
                // with an error object in place of FolderList, which is why the result is checked
                // by object_type and Message rather than by an exception.
                var request = new GraphQLRequest
                {
                    Query = @"
                            query folderListQuery($servicekey: String!){
                                  folderList(serviceKey: $servicekey) {
                                    __typename... on FolderList {
                                                        object_type
                                      folder {
                                        id
                                        faxCountRead
                                        faxCountUnread
                                        name
                                        faxTotalCount
                                                  faxes(limit:50 offset:0 sort:{sortBy:DATE sortDirection:ASC}){
                                                          object_type
                                                    serviceKey
                                                    faxId    
                                                    originatingFaxMachine
                                                    recipientName
                                                    direction
                                                    folderId
                                                    folderName                                                    
                                                    originatingFaxNumber
                                                    destinationFaxNumber
                                                    pages
                                                    isRead
                                                    purgeDate
                                                    completedTimestamp
                                                    outboundData {
                                                        faxId
                                                        toName
                                                        toCompany
                                                        subject                                                        
                                                      }
                                                   }
        
                                      }
                                    }
                                    ... on ApiError
                                        {
                                            object_type
                                            code
                                            message
                                        }
                                    }
                                }",
                    Variables = new
                    {
                        servicekey = serviceKey
                    }
                };

                // The cast serves only the endpoint log line; if the injected IGraphQLClient is
                // not a GraphQLHttpClient it throws InvalidCastException before any request is
                // sent, and the catch below turns that into an API_ERROR result.
                var httpClient = (GraphQLHttpClient)_client;
                App.Current.LogHelper.WriteDebug(traceGUID + " API call started with " + httpClient.Options.EndPoint?.ToString(), null, null, null);

                // Errors reported by the GraphQL layer come back in response.Errors, usually with
                // Data null; an exception thrown during the send skips all of the checks below and
                // lands in the catch.
                var response = await _client.SendQueryAsync<FolderListResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is only logged here; execution continues to the token check and
                    // then returns Data unchanged, so the caller still sees object_type
                    // "API_ERROR" and the server's Message.
                    if (response.Data.folderList.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.folderList.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // Token expiry is detected by the Message text "ACCESS_TOKEN_EXPIRED"; any
                    // other API_ERROR message skips re-authentication and is returned to the
                    // caller as-is.
                    if (response.Data.folderList.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        // SSO and password sessions re-authenticate differently: SSO cannot reuse
                        // a stored password, so it either refreshes the token or hands off to the
                        // application's SSO expiry handling.
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtokenExpired.", null, null, null);
                            // The session age is measured from UserCredentials.LogInTime in local
                            // time; for example, a login 7.5 hours ago gives 7.5 and tries a
                            // refresh, while one 8.2 hours ago gives 8.2 and goes straight to
                            // OnSSOTokenExpired.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                // After the application is told the SSO token expired, no retry
                                // happens; control falls through to return the original response
                                // carrying the expired-token message.
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                // A refresh only counts as successful when a response comes back
                                // with object_type "Authenticate"; null or any other type is
                                // treated as failure.
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The whole query is re-run from scratch with the renewed
                                    // token, and whatever that second call returns, including its
                                    // own error model, is passed straight back to the caller.
                                    return await GetFolderList(serviceKey);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // A failed refresh ends the same way as an overlong session: the
                                // application is notified and the original expired-token response
                                // is returned below.
                                App.Current.OnSSOTokenExpired();
                            }
                            
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                            // Password sessions re-login with the credentials kept in
                            // UserCredentials; the login result is judged by the same
                            // "Authenticate" object_type rule as a refresh.
                            var loginReponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginReponse != null && loginReponse.object_type == "Authenticate")
                            {
                                // On a successful re-login the folder query is repeated, so the
                                // caller receives fresh data without seeing the expiry.
                                return await GetFolderList(serviceKey);
                            }
                            else
                            {
                                // When re-login fails, TokenExpiredMessage is broadcast through
                                // the default WeakReferenceMessenger for any registered recipient;
                                // the method then still returns the original expired-token data.
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            }
                        }
                    }

                    App.Current.LogHelper.WriteDebug(traceGUID + " Completed successfully.", null, null, null);
                    // Reached for a normal result, for an API error other than token expiry, and
                    // for expiry cases that could not be retried, so callers must check
                    // folderList.object_type before using the folders.
                    return response.Data;
                }
                // Data is null here, which in this method means failure; each GraphQL error is
                // logged under the trace GUID before the method gives up.
                App.Current.LogHelper.WriteDebug(traceGUID + " Failed.", null, null, null);
                if (response.Errors != null && response.Errors.Count() > 0)
                {
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                }
                // Throwing routes this failure through the catch, so the caller gets the same
                // API_ERROR shape with Message "Failed to get folders." instead of a null result.
                throw new Exception("Failed to get folders.");
            }
            catch (Exception ex)
            {
                // Every exception, whether from the cast, the send, a null member or the throw
                // above, is logged and converted rather than propagated.
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // The error result mirrors a real response, with folderList holding object_type
                // "API_ERROR" and the exception text, so callers handle server and client failures
                // through one check.
                return new FolderListResponseModel()
                {
                    folderList = new FolderList()
                    {
                        object_type = "API_ERROR",
                        Message = ex.Message
                    }
                };
            }
        }

        /// <summary>
        /// Method to get the fax's based on the limit, offset.
        /// This is for pagination purpose.
        /// </summary>
        /// <param name="serviceKey">Account Id</param>
        /// <param name="limit">No of faxes to fetch</param>
        /// <param name="offset">Data page Count - Initialy 0</param>
        /// <returns>Fax List with pagination</returns>
        public async Task<FaxListResponse> GetFaxesBySearchText(string serviceKey, int limit, int offset,
            FaxSortInput sortInput, string searchtext)
        {
            // Fresh trace GUID for this call's log lines; a retried call gets its own.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                App.Current.LogHelper.WriteDebug(traceGUID + "Started", null, null, null);
                // Searches fax metadata only (searchType is fixed to METADATA) and pages with
                // limit and offset, so a caller fetching the third page of 20 would pass limit 20
                // and offset 40; sortInput is serialized as the FaxSortInput variable as given.
                var request = new GraphQLRequest
                {
                    Query = @"query faxListQuery($serviceKey: String, $limit: Int, $offset: Int, $searchtext: String, $sort:FaxSortInput ){
                                        faxList(serviceKey:$serviceKey, limit: $limit, offset: $offset, filter: { searchText: $searchtext, searchType: METADATA }, sort:$sort) {
                                   __typename... on FaxList {
                                            object_type
                                            limit
                                            offset
                                                faxes {
                                                    object_type
                                                    serviceKey
                                                    faxId
                                                    originatingFaxNumber
                                                    recipientName
                                                    tags
                                                    transmissionStatus
                                                    folderId
                                                    folderName
                                                    completedTimestamp
                                                    pages
                                                    isRead
                                                    outboundData {
                                                      subject                                                      
                                                    }
                                                }
                                    }
                                    ... on ApiError {
                                        object_type
                                        code
                                      message
                                    }     
                            }
                         }",
                    Variables = new
                    {
                        serviceKey = serviceKey,
                        limit = limit,
                        offset = offset,
                        searchtext = searchtext,
                        sort = sortInput
                    },
                };

                // Same cast as in the other methods; a non-HTTP client throws here and the catch
                // returns an API_ERROR FaxListResponse.
                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The result type FaxListResponse must expose faxList with object_type, Message
                // and Code for the checks below to bind.
                var response = await _client.SendQueryAsync<FaxListResponse>(request);
                if (response.Data != null)
                {
                    // API errors are logged and then returned unchanged after the token check, so
                    // the caller sees the server's Message.
                    if (response.Data.faxList.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.faxList.Message,
                            ErrorSeverity.LOW, null, null, null);
                    }
                    // This method detects expiry by the error Code "401", whereas the other
                    // methods compare Message with "ACCESS_TOKEN_EXPIRED"; an expired token
                    // reported only through Message is not retried here.
                    if (response.Data.faxList.Code == "401")
                    {
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // As elsewhere, an SSO login eight or more hours old is sent to
                            // OnSSOTokenExpired, and a younger one attempts a token refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry passes every original argument, including
                                    // sortInput and searchtext, so the repeated search returns the
                                    // same page.
                                    return await GetFaxesBySearchText(serviceKey, limit, offset, sortInput, searchtext);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the method falls through and returns the
                                // original 401 response.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                            // Password sessions log in again with the stored credentials before
                            // retrying the search.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await GetFaxesBySearchText(serviceKey, limit, offset, sortInput, searchtext);
                            }
                            else
                            {
                                // When re-login fails, the expiry is broadcast and the 401
                                // response is returned at once rather than falling through to the
                                // success log.
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                                return response.Data;
                            }
                        }
                    }
                    App.Current.LogHelper.WriteDebug(traceGUID + " Completed successfully.", null, null, null);
                }
                // Data is returned whether or not it is null; unlike GetFolderList, a null Data
                // does not throw, so a caller can receive null and response.Errors is not logged
                // in this method.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions become an API_ERROR FaxListResponse carrying the exception message.
                return new FaxListResponse()
                {
                    faxList = new FaxList()
                    {
                        object_type = "API_ERROR",
                        Message = ex.Message
                    }
                };
            }
        }

        /// <summary>
        /// Get list of faxes based on the folderId.
        /// </summary>
        /// <param name="serviceKey">Account Id</param>
        /// <param name="limit">Limit to retrive</param>
        /// <param name="offset">offset for pagination</param>
        /// <param name="filterInput">Filter input for extra filter</param>
        /// <param name="sortInput">To sort the faxes</param>
        /// <returns>List of faxes</returns>
        public async Task<FolderSingle> GetFaxList(string serviceKey, int limit, int offset, FaxFilterInputModel filterInput, FaxSortInput sortInput)
        {
            // Fresh trace GUID for this call.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The folder is chosen by name, taken from filterInput.folder, and only that field
                // of the filter is sent; limit, offset and sort page the faxes inside that one
                // folder, and a null filterInput throws here and is returned as an API_ERROR
                // FolderSingle.
                var request = new GraphQLRequest
                {
                    Query = @"query folderSingleQuery($servicekey:String! ,$name:String!, $limit:Int, $offset:Int, $sort:FaxSortInput ){                                
                               folderSingle(serviceKey:$servicekey, name:$name){
                                    __typename
                                                  ... on FolderSingle {
                                                  
                                                    object_type
                                                    folder{
                                                      id
                                                      faxCountRead
                                                      faxCountUnread
                                                      name
                                                      faxTotalCount
                                                   faxes(limit:$limit offset:$offset sort:$sort){
                                                        object_type
                                                        serviceKey
                                                        faxId
                                                        recipientName 
                                                        tags
                                                        direction
                                                        folderId
                                                        folderName
                                                        originatingFaxNumber
                                                        originatingFaxMachine
                                                        destinationFaxNumber
                                                        pages                                                        
                                                        isRead
                                                        completedTimestamp
                                                        transmissionStatus
                                                        outboundData {
                                                            faxId
                                                            toName
                                                            toCompany
                                                            subject
                                                         }  
                                                       }        
                                                    }   
                                                    }
                                                    ... on ApiError {
                                                      object_type
                                                      code
                                                      message
                                                    }
                                                  }
                                                }                   ",
                    Variables = new
                    {
                        servicekey = serviceKey,
                        name = filterInput.folder,
                        limit = limit,
                        offset = offset,
                        sort = sortInput
                    }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The response deserializes into FaxListResponseModel, but only its folderSingle
                // member is used and returned.
                var response = await _client.SendQueryAsync<FaxListResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned as-is
                    // below.
                    if (response.Data.folderSingle.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.folderSingle.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // Token expiry is recognized by the Message text, as in GetFolderList.
                    if (response.Data.folderSingle.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                                // In this method the SSO expiry branches return immediately with
                                // the expired-token result instead of falling through.
                                return response.Data.folderSingle;
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                            var refreshResponse = await _loginRepository.RefreshToken();
                            if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                // A successful refresh re-runs the folder query with the same
                                // paging and sort arguments.
                                return await GetFaxList(serviceKey, limit, offset, filterInput, sortInput);
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                                // A failed refresh notifies the application and returns the
                                // original expired-token result.
                                return response.Data.folderSingle;
                            }
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " token expired.", null, null, null);
                            // Password sessions re-login with the stored credentials; success
                            // repeats the query.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await GetFaxList(serviceKey, limit, offset, filterInput, sortInput);
                            }
                            else
                            {
                                // On failed re-login the expiry message is broadcast, and the
                                // method falls through to return the expired-token result.
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            }
                        }
                    }
                    App.Current.LogHelper.WriteDebug(traceGUID + " complerted successfully.", null, null, null);
                    // Reached for success and for non-expiry API errors; callers check object_type
                    // on the returned FolderSingle.
                    return response.Data.folderSingle;
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " Failed.", null, null, null);
                if (response.Errors != null && response.Errors.Count() > 0)
                {
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                }
                // A null Data becomes an exception so the catch produces a uniform error result
                // with Message "Failed to get faxes.".
                throw new Exception("Failed to get faxes.");
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // The error result is a FolderSingle itself, with object_type "API_ERROR",
                // matching what the success path returns.
                return new FolderSingle()
                {
                    object_type = "API_ERROR",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Method to send a fax and upload its document.
        /// </summary>
        /// <param name="request">Fax details</param>
        /// <param name="serviceKey">Account Id</param>
        /// <returns>Status of the operation</returns>
        public async Task<BaseResponseModel> SendFax(ISendFaxRequestModel request, string serviceKey)
        {
            // Fresh trace GUID for this send.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                _logHelper.WriteDebug(traceGUID + " Send Fax Call.", null, null, null);
                // Sending has two steps: faxPrepareSend registers the fax and returns an s3Url for
                // the document, then UploadFile puts the zipped documents at that URL; the fax is
                // only reported as sent when both steps succeed.
                var graphQLrequest = new GraphQLRequest
                {
                    Query = @"
                            mutation($servicekey: String!, $input: CreateFax!)
                           {
                               faxPrepareSend (serviceKey: $servicekey,input: $input )
                               {
                                                 __typename...on FaxCreate
                                                   {
                                                          object_type
                                                          fax
                                                             {
                                                                faxId
                                                              }
                                                          s3Url
                                                    }
                                                    ... on ApiError
                                                            {
                                                                 code 
                                                                 message
                                                             }
                                 }
                             }",
                    Variables = new { input = request, servicekey = serviceKey }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // Sent as a mutation; the request object is serialized as the CreateFax input
                // variable.
                var response = await _client.SendMutationAsync<FaxResponseModel>(graphQLrequest);
                // A null faxPrepareSend skips all result checks and falls through to the GraphQL
                // error check.
                if (response.Data != null && response.Data.faxPrepareSend != null)
                {
                    // An API error is logged; with no s3Url it then reaches the token check, and
                    // any other message ends in the generic failure at the bottom.
                    if (response.Data.faxPrepareSend.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.faxPrepareSend.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // A non-empty s3Url is what marks the prepare step as successful; the upload
                    // needs both it and the new faxId.
                    if (!string.IsNullOrEmpty(response.Data.faxPrepareSend.s3Url))
                    {
                        // The faxId names the temporary zip file; a null fax here throws and is
                        // returned through the catch.
                        var uploadResult = await UploadFile(response.Data.faxPrepareSend.s3Url, response.Data.faxPrepareSend.fax.faxId);
                        if (uploadResult)
                        {
                            _logHelper.WriteDebug(traceGUID + " Completed successfully.", null, null, null);
                            return new BaseResponseModel() { IsSuccess = true };
                        }
                        // Upload failure is reported with a fixed message; nothing here undoes the
                        // prepare step.
                        return new BaseResponseModel() { IsSuccess = false, Message = "Error in uploading document." };
                    }
                    else
                    {
                        // Only an expired token is retried; other prepare failures fall through to
                        // the error check and the final IsSuccess false result.
                        if (response.Data.faxPrepareSend.Message == "ACCESS_TOKEN_EXPIRED")
                        {
                            _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                            if (UserCredentials.IsSSOLogin)
                            {
                                // For SSO sessions the application is notified and no refresh is
                                // attempted; the method then falls through and returns IsSuccess
                                // false.
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                                if (loginResponse != null && loginResponse.object_type == "Authenticate")
                                {
                                    // A successful re-login repeats the whole send, so a new
                                    // prepare call and a new upload follow.
                                    return await SendFax(request, serviceKey);
                                }
                                else
                                {
                                    // A failed re-login returns an Unauthorized result carrying
                                    // the server's expiry message.
                                    return new BaseResponseModel(System.Net.HttpStatusCode.Unauthorized)
                                    { IsSuccess = false, Message = response.Data.faxPrepareSend.Message };
                                }
                            }
                            
                        }
                    }
                }
                // GraphQL errors are logged one by one, and the first message is what the caller
                // sees.
                if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    return new BaseResponseModel(){ IsSuccess = false, Message = response.Errors[0].Message};
                }
                // Reached when the prepare step produced no URL and no GraphQL errors, such as a
                // non-expiry API error; no message is attached.
                return new BaseResponseModel() { IsSuccess = false };
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Only Message is set on the exception result.
                return new BaseResponseModel() { Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to forward faxes.
        /// </summary>
        /// <param name="serviceKey">Service Key</param>
        /// <param name="faxIds">List of fax's to forward</param>
        /// <param name="recipients">Recipients for the fax</param>
        /// <param name="outboundServiceKey">From Fax number</param>
        /// <param name="fromEmail">Senders Email</param>
        /// <param name="message">Message Body</param>
        /// <param name="subject">Subject</param>
        /// <returns>Base Response form field</returns>
        public async Task<ForwardFaxMultipleFaxResponseModel> ForwardFaxes(string serviceKey, List<string> faxIds, List<Recipient> recipients, string outboundServiceKey,
            string fromEmail, string message, string subject)
        {
            // Fresh trace GUID for this forward.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                _logHelper.WriteDebug(traceGUID + " Forward Faxes Call.", null, null, null);
                // The caller's message parameter is sent as the mutation's note argument; the
                // result lists which fax ids were forwarded and which failed.
                var graphQLrequest = new GraphQLRequest
                {
                    Query = @"
                            mutation($servicekey: String!, $faxIds: [String]!, $recipients:[Recipient]!, $outboundServiceKey:String!, $fromEmail:String!, $message:String!, $subject:String!)
                           {
                                forwardFaxMultipleFax(serviceKey:$servicekey,faxIds:$faxIds, recipients:$recipients, outboundServiceKey:$outboundServiceKey, fromEmail:$fromEmail, subject:$subject, note:$message )
                               {
                                     __typename
                                            ... on ForwardFaxMultipleFax{
                                              object_type
                                              faxIdFail
                                              faxIdSuccess
                                            }
                                             ... on ApiError{
                                              code
                                              message
                                            }                                 }
                             }",
                    Variables = new { servicekey = serviceKey, faxIds = faxIds, recipients = recipients, outboundServiceKey = outboundServiceKey, fromEmail = fromEmail, message = message, subject = subject }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // Sent as a mutation; the recipients list is serialized as the [Recipient]
                // variable.
                var response = await _client.SendMutationAsync<ForwardFaxMultipleFaxResponseModel>(graphQLrequest);
                if (response.Data != null && response.Data.forwardFaxMultipleFax != null)
                {
                    // The error and token checks read object_type and Message on the
                    // forwardFaxMultipleFax result.
                    if (response.Data.forwardFaxMultipleFax.object_type == "API_ERROR")
                    {
                        // An API error is logged, then either handled as expiry or reflected in
                        // IsSuccess below.
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.forwardFaxMultipleFax.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.forwardFaxMultipleFax.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old are handed to
                            // OnSSOTokenExpired; younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry forwards the same fax ids to the same recipients
                                    // with the same texts.
                                    return await ForwardFaxes(serviceKey, faxIds, recipients, outboundServiceKey,
            fromEmail, message, subject);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the method falls through; the result's
                                // Message is still "ACCESS_TOKEN_EXPIRED", so IsSuccess is
                                // computed as false below.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await ForwardFaxes(serviceKey, faxIds, recipients, outboundServiceKey,
            fromEmail, message, subject);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login returns null after broadcasting the expiry, so
                            // callers of ForwardFaxes must handle a null result.
                            return null;
                        }
                    }
                }
                if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // When GraphQL errors are present the forward is reported as failed with the
                    // first error's message, and any partial data is not returned.
                    return new ForwardFaxMultipleFaxResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                // Success is set when no GraphQL errors came back and the forward result carries
                // no message. Per-fax results are in faxIdSuccess and faxIdFail, so a partial
                // forward still reports IsSuccess true.
                // If Data is null at this point, this line throws and the catch returns the
                // exception message.
                response.Data.IsSuccess = String.IsNullOrEmpty(response.Data.forwardFaxMultipleFax?.Message);
                // The returned model carries the per-fax success and failure lists together with
                // the computed IsSuccess.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return a fresh model with only Message set.
                return new ForwardFaxMultipleFaxResponseModel() { Message = ex.Message };
            }
        }

        /// <summary>
        /// Method help to upload document to s3
        /// </summary>
        /// <param name="s3Url"></param>
        /// <param name="faxId"></param>
        /// <returns></returns>
        public async Task<bool> UploadFile(string s3Url, string faxId)
        {
            try
            {
                // Fresh trace GUID for this upload.
                string traceGUID = Guid.NewGuid().ToString();
                _logHelper.WriteDebug(traceGUID + " Upload document using s3Url FaxId:" + faxId, null, null, null);
                // Every file under the Send folder inside TempFolderName is archived, so the
                // documents to send must be placed there before SendFax is called.
                var folderName = Path.Combine(Constants.TempFolderName, "Send");
                // The zip is written beside the Send folder rather than inside it, so the archive
                // is not part of its own contents; ZipFile.CreateFromDirectory throws if a file
                // with this name already exists, which the catch reports as false.
                var zipPath = Path.Combine(Constants.TempFolderName, faxId + ".zip");
                ZipFile.CreateFromDirectory(folderName, zipPath);

                HttpResponseMessage response;
                // The stream is disposed before the delete below, so the zip file is no longer
                // held open when it is removed.
                using (var fileStream = File.OpenRead(zipPath))
                {
                    // The zip bytes go in the body of a PUT to the presigned s3Url; no extra
                    // headers are added to the content.
                    response = await new HttpClient().PutAsync(s3Url, new StreamContent(fileStream));
                }
                // The temporary zip is removed once the upload finished, whatever the response
                // status was.
                File.Delete(zipPath);
                // Only status 200 counts as success; any other status returns false to SendFax,
                // which then reports an upload error.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    _logHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                    return true;
                }
                _logHelper.WriteDebug(traceGUID + " Failed.", null, null, null);
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from zipping, file access or the HTTP call are logged and reported as
                // false.
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                return false;
            }
        }
        /// <summary>
        /// Fetch fax's based on the faxId.
        /// </summary>
        /// <param name="serviceKey">Accound Id</param>
        /// <param name="faxId">Fax Id</param>
        /// <returns>Fax Details</returns>
        public async Task<FaxSingle> GetFax(string serviceKey, string faxId)
        {
            try
            {
                // Fresh trace GUID for this fetch.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The image URL is requested in the format passed as faxFormate, fixed here to
                // "TIFF", which matches the .tif file name used when saving.
                var request = new GraphQLRequest
                {
                    Query = @"query faxSingleQuery($serviceKey:String! ,$faxId:String!, $faxFormate:String!){                                
                              faxSingle(serviceKey:$serviceKey, faxId:$faxId){
                                                    __typename... on FaxSingle {
                                                        object_type
                                                        fax{
                                                          object_type
                                                          serviceKey
                                                          faxId
                                                          imageUrl(desiredFormat:$faxFormate)                                                          

                                                          originatingFaxNumber
                                                          recipientName
                                                          tags
                                                          folderId
                                                          folderName
                                                          completedTimestamp
                                                          originatingFaxMachine
                                                          destinationFaxNumber
                                                          pages
                                                          isRead
                                                        }
                                                    }
                                                    ... on ApiError {
                                                              object_type
                                                              code
                                                              message
                                                           }
                                                    }
                        }                   ",
                    Variables = new
                    {
                        serviceKey = serviceKey,
                        faxId = faxId,
                        faxFormate = "TIFF"
                    },

                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The result must expose faxSingle with object_type, Message and fax for the
                // checks below.
                var response = await _client.SendQueryAsync<FaxSingleResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged before the expiry check.
                    if (response.Data.faxSingle.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.faxSingle.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // Only an expired token triggers re-authentication; every other result goes to
                    // the download branch.
                    if (response.Data.faxSingle.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                                // An SSO session eight or more hours old is handed to
                                // OnSSOTokenExpired, and the expired-token result is returned at
                                // once.
                                return response.Data.faxSingle;
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                            var refreshResponse = await _loginRepository.RefreshToken();
                            if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                // A successful refresh repeats the fetch, which also repeats the
                                // download and the mark-as-read call.
                                return await GetFax(serviceKey, faxId);
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                                // A failed refresh returns the expired-token result after
                                // notifying the application.
                                return response.Data.faxSingle;
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials and retry on
                            // success.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await GetFax(serviceKey, faxId);
                            }
                            else
                            {
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                                // A failed re-login broadcasts the expiry and returns null, so
                                // callers of GetFax must handle null.
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // The image is fetched from imageUrl with a separate HttpClient, not
                        // through the GraphQL client.
                        using (var client = new HttpClient())
                        {
                            // The response body is read as a stream and copied to disk without
                            // buffering the whole image in memory.
                            using (var s = await (await client.GetAsync(response.Data.faxSingle.fax.imageUrl)).Content.ReadAsStreamAsync())
                            {
                                // The download folder is created on first use.
                                if (!Directory.Exists(Constants.DownloadFaxFolderName))
                                {
                                    Directory.CreateDirectory(Constants.DownloadFaxFolderName);
                                }
                                // The file is named faxId.tif, and File.Create replaces an earlier
                                // download of the same fax.
                                using (var fs = File.Create(Path.Join(Constants.DownloadFaxFolderName, $"{faxId}.tif")))
                                {
                                    s.CopyTo(fs);
                                }
                            }
                        }
                        App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                        // The fax is marked read on the server only after its image was saved; the
                        // update result is not checked, so a failed update does not change what
                        // GetFax returns.
                        await UpdateFax(serviceKey, faxId);
                    }

                    // Returns the fax details for the success, API error and failed-SSO paths
                    // alike; callers check object_type.
                    return response.Data.faxSingle;
                }
                if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                }
                // A null Data becomes an exception so the catch returns an API_ERROR FaxSingle
                // with Message "Failed to get faxe.".
                throw new Exception("Failed to get faxe.");
            }
            catch (Exception e)
            {
                _logHelper.WriteException(e, ErrorSeverity.LOW, null, null, null);
                // Errors from the request, the image download or the file write all come back in
                // the same API_ERROR shape.
                return new FaxSingle()
                {
                    object_type = "API_ERROR",
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// Method help to update fax status.
        /// </summary>
        /// <param name="serviceKey">Account Id</param>
        /// <param name="faxId">Fax Id</param>
        /// <param name="isRead">Read</param>
        /// <returns>Status of the operation</returns>
        public async Task<BaseResponseModel> UpdateFax(string serviceKey, string faxId, bool isRead = true)
        {
            try
            {
                // Fresh trace GUID for this update.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The input object is serialized as the FaxUpdateParams variable; statusReason is
                // a fixed literal sent with every update, and isRead defaults to true when the
                // caller omits it, as GetFax does.
                var inputParam = new { isRead = isRead, statusReason = "123.123.123.123" };
                // The mutation text decides the operation; the request is passed through
                // SendQueryAsync like the other calls.
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $faxId: String!, $inputParam : FaxUpdateParams){
                            faxSingleUpdate(serviceKey: $serviceKey, faxId : $faxId, input : $inputParam){
                    ... on FaxUpdate {                                            
                                            object_type
                                                fax{
                                                isRead
                                                }
                                      }
                    ... on ApiError {
                                       code
                                       message
                                       object_type
                                    }             
                       }
                    }",
                    Variables = new { serviceKey = serviceKey, faxId = faxId, inputParam = inputParam },
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The result must expose faxSingleUpdate, which is also the model returned on
                // success.
                var response = await _client.SendQueryAsync<FaxSingleUpdateResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged, then either handled as expiry or returned with
                    // IsSuccess left unset below.
                    if (response.Data.faxSingleUpdate.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + response.Data.faxSingleUpdate.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // Token expiry is detected by Message, as in most methods.
                    if (response.Data.faxSingleUpdate.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry passes the same isRead value, so a mark-unread
                                    // request stays a mark-unread request.
                                    return await UpdateFax(serviceKey, faxId, isRead);
                                }
                                else
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                    // After a failed refresh control falls through and returns the
                                    // expired-token result with IsSuccess not set.
                                    App.Current.OnSSOTokenExpired();
                                }
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await UpdateFax(serviceKey, faxId, isRead);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // GraphQL errors are only examined when Data is null; the first message
                    // becomes the result's Message.
                    return new BaseResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                // Reached for success, for API errors and for expiry cases that fell through.
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Success is decided by the absence of a Message: an update with Message empty or
                // null is flagged IsSuccess true, while any error text leaves IsSuccess as it came
                // from deserialization.
                if (String.IsNullOrEmpty(response.Data.faxSingleUpdate.Message))
                    response.Data.faxSingleUpdate.IsSuccess = true;
                // The update model itself is returned, typed as BaseResponseModel.
                return response.Data.faxSingleUpdate;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return a new API_ERROR BaseResponseModel with the exception text.
                return new BaseResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }


        /// <summary>
        /// Method to delete faxes. 
        /// </summary>
        /// <param name="faxIds">Fax ids</param>
        /// <param name="folderId">Folder id</param>
        /// <param name="serviceKey">Account id</param>
        /// <returns>Status of the delete operation</returns>
        public async Task<BaseResponseModel> DeleteFaxes(List<string> faxIds, string folderId, string serviceKey)
        {
            try
            {
                // Fresh trace GUID for this delete.
                string traceGUID = Guid.NewGuid().ToString();
                
                _logHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // Deleting from the folder whose id is exactly "TRASH" asks the server to purge
                // immediately; any other id, including "trash" in another case, sends false.
                bool purgeImmediately = folderId == "TRASH";

                // All ids go in one faxListDelete mutation; the fax ids travel in the variable
                // named faxId even though it holds a list.
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $faxId: [String]!, $purgeImmediately : Boolean)
                            {faxListDelete(serviceKey: $serviceKey, faxIds : $faxId, purgeImmediately : $purgeImmediately)
                         {
                        ... on FaxListDelete{
                                     object_type
                                     faxIds
                                     
                              }
                            ... on ApiError{
                                      object_type
                                      code
                                      message
                            }
                         }
                    }",
                    Variables = new { serviceKey = serviceKey, faxId = faxIds, purgeImmediately = purgeImmediately }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The faxListDelete result is read into BaseResponseModel, so only its shared fields
                // such as object_type and Message are used here. Deleted fax ids are not checked
                // against the request.
                var response = await _client.SendQueryAsync<FaxListDeleteResponseModel>(request);
                // Unlike the fetch methods, a null Data here does not throw; it leads to the
                // GraphQL error branch or, without errors, to a null result.
                if (response.Data != null)
                {
                    // The null-conditional access lets a Data without faxListDelete pass through
                    // to the success log and a null result.
                    if (response.Data.faxListDelete?.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + response.Data.faxListDelete.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.faxListDelete?.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry deletes the same ids with the same purge decision,
                                    // since folderId is passed again.
                                    return await DeleteFaxes(faxIds, folderId, serviceKey);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through below.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await DeleteFaxes(faxIds, folderId, serviceKey);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // The first GraphQL error message is returned with IsSuccess false.
                    return new BaseResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Returns the delete result as received, which can be null when Data or
                // faxListDelete is missing; IsSuccess is not set on this path.
                return response.Data?.faxListDelete;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR BaseResponseModel.
                return new BaseResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to move fax to a folder.
        /// </summary>
        /// <param name="faxIds">Array of fax ids</param>
        /// <param name="folderId">Folder id</param>
        /// <param name="serviceKey">Account id</param>
        /// <returns>Status of the operation</returns>
        public async Task<BaseResponseModel> MoveFaxToFolder(List<string> faxIds, string folderId, string serviceKey)
        {
            try
            {
                // Fresh trace GUID for this move.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // All ids move in one faxMultipleMove mutation; allowCustomFolderToInbox is always
                // sent as true, and the ids travel in the variable named faxId.
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $faxId: [String]!, $folderId: String!)
                            {faxMultipleMove(serviceKey: $serviceKey, faxIds : $faxId, folderId : $folderId, allowCustomFolderToInbox : true)
                         {
                        ... on FaxMultipleMove{
                                     object_type
                                     faxIds
                                     folderId
                              }
                            ... on ApiError{
                                      code
                                      message
                            }
                         }
                    }",
                    Variables = new { serviceKey = serviceKey, faxId = faxIds, folderId = folderId }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // The result must expose faxMultipleMove with folderId and faxIds, which the
                // success check below compares against the request.
                var response = await _client.SendQueryAsync<FaxMultipleMoveResponse>(request);
                if(response.Data != null)
                {
                    // The null-conditional checks let a missing faxMultipleMove fall through to
                    // the success test, which then fails and returns null.
                    if (response.Data.faxMultipleMove?.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.faxMultipleMove.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.faxMultipleMove?.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry moves the same ids to the same folder.
                                    return await MoveFaxToFolder(faxIds, folderId, serviceKey);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh control falls through; the expired-token
                                // result fails the success test and the method returns null.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await MoveFaxToFolder(faxIds, folderId, serviceKey);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // GraphQL errors are only examined when Data is null; the first message is
                    // returned.
                    return new BaseResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                // The move counts as successful only when the server echoes the requested folderId
                // and as many ids as were sent; for example, moving three faxes and getting two
                // ids back fails, though only the counts are compared, not the ids themselves.
                if (response != null && response.Data != null && response.Data.faxMultipleMove != null && response.Data.faxMultipleMove.folderId == folderId
                                && response.Data.faxMultipleMove.faxIds.Count() == faxIds.Count())
                {
                    // IsSuccess is set on the top-level response, which is returned as the
                    // BaseResponseModel.
                    response.Data.IsSuccess = true;
                    App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                    return response.Data;
                }
                // Any other outcome, including API errors, yields null rather than an error model,
                // so callers must treat null as failure.
                return null;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR FaxMultipleMoveResponse.
                return new FaxMultipleMoveResponse() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to create a folder.
        /// </summary>
        /// <param name="serviceKey">Account id</param>
        /// <param name="folderName">Folder name</param>
        /// <returns>New folder details</returns>
        public async Task<FolderCreateResponseModel> CreateFolder(string serviceKey, string folderName)
        {
            try
            {
                // Fresh trace GUID for this create.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The folder name is wrapped as the CreateFolder input object.
                var inputParam = new { name = folderName };
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $inputParam: CreateFolder!){
                            folderCreate(serviceKey: $serviceKey, input : $inputParam){
                    ... on FolderCreate{
                                          object_type
                                          folder{
                                            id
                                            name
                                            }
                                        }
                                         ... on ApiError{
                                          code
                                          message
                                        }
                                      }
                                    }",
                    Variables = new { serviceKey = serviceKey, inputParam = inputParam },
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // Here object_type and Message are read from response.Data itself, so
                // FolderCreateResponseModel must carry them at its top level for errors and expiry
                // to be detected.
                var response = await _client.SendQueryAsync<FolderCreateResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned
                    // unchanged.
                    if (response.Data.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry creates a folder with the same name.
                                    return await CreateFolder(serviceKey, folderName);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through.
                                App.Current.OnSSOTokenExpired();
                            }

                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await CreateFolder(serviceKey, folderName);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // The first GraphQL error message is returned with IsSuccess false.
                    return new FolderCreateResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Returns the create result as received; IsSuccess is not set on this path, so
                // callers go by object_type and Message.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR FolderCreateResponseModel.
                return new FolderCreateResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to update a folder.
        /// </summary>
        /// <param name="serviceKey">Account id</param>
        /// <param name="folderId">Folder id</param>
        /// <param name="folderName">Folder name</param>
        /// <returns>Updated folder details</returns>
        public async Task<FolderUpdateResponseModel> UpdateFolder(string serviceKey, string folderId, string folderName)
        {
            try
            {
                // Fresh trace GUID for this update.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // Only the name is sent, as the UpdateFolder input; folderId picks the folder to
                // rename.
                var inputParam = new { name = folderName };
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $folderId: String!, $inputParam: UpdateFolder!){
                              folderUpdate(serviceKey: $serviceKey, folderId : $folderId, input : $inputParam){
                    ... on FolderUpdate{
                                          object_type
                                          folder{
                                            id
                                            name
                                            }
                                        }
                                         ... on ApiError{
                                          code
                                          message
                                        }
                                      }
                                    }",
                    Variables = new { serviceKey = serviceKey, inputParam = inputParam, folderId = folderId },
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // As in CreateFolder, error and expiry checks read object_type and Message
                // directly on the response model.
                var response = await _client.SendQueryAsync<FolderUpdateResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned
                    // unchanged.
                    if (response.Data.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry renames the same folder to the same name.
                                    return await UpdateFolder(serviceKey, folderId, folderName);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await UpdateFolder(serviceKey, folderId, folderName);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // The first GraphQL error message is returned with IsSuccess false.
                    return new FolderUpdateResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Returns the update result as received, with IsSuccess not set here.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR FolderUpdateResponseModel.
                return new FolderUpdateResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to delete a folder.
        /// </summary>
        /// <param name="serviceKey">Account id</param>
        /// <param name="folderId">Folder id</param>
        /// <returns>Deleted folder details</returns>
        public async Task<FolderDeleteResponseModel> DeleteFolder(string serviceKey, string folderId)
        {
            try
            {
                // Fresh trace GUID for this delete.
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // Deletes a single folder by id and asks for the deleted folder's id and name
                // back.
                var request = new GraphQLRequest
                {
                    Query = @"mutation($serviceKey: String!, $folderId: String!){
                            folderDelete(serviceKey: $serviceKey, folderId : $folderId){
                    ... on FolderDelete{
                                          object_type
                                          folder{
                                            id
                                            name
                                            }
                                        }
                                         ... on ApiError{
                                          code
                                          message
                                        }
                                      }
                                    }",
                    Variables = new { serviceKey = serviceKey, folderId = folderId },
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString(), null, null, null);
                // Error and expiry checks read object_type and Message on the top-level response
                // model.
                var response = await _client.SendQueryAsync<FolderDeleteResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned
                    // unchanged.
                    if (response.Data.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry deletes the same folder.
                                    return await DeleteFolder(serviceKey, folderId);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await DeleteFolder(serviceKey, folderId);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // The first GraphQL error message is returned with IsSuccess false.
                    return new FolderDeleteResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Returns the delete result as received, with IsSuccess not set here.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR FolderDeleteResponseModel.
                return new FolderDeleteResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to download faxes based on the ids.
        /// </summary>
        /// <param name="serviceKey">Account id</param>
        /// <param name="Ids">Fax ids</param>
        /// <returns></returns>
        public async Task<MultipleFaxDownloadResponseModel> DownloadFaxesAsync(string serviceKey, string[] Ids)
        {
            // Fresh trace GUID for this download request.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // Asks the server for one downloadUrl covering the requested ids, along with the
                // lists of ids that succeeded and failed; this method returns the URL and does not
                // fetch the file itself.
                var request = new GraphQLRequest
                {
                    Query = @"query multipleFaxDownloadQuery($servicekey: String!, $faxIds: [String]!){
                                        multipleFaxDownload(serviceKey: $servicekey, faxIds: $faxIds) {
                                           __typename... on MultipleFaxDownload {
                                                faxIdFail
                                                faxIdSuccess
                                                downloadUrl
                                            }
                                          ... on ApiError
                                            {
                                                object_type
                                                code
                                                message
                                            }
                                    }
                                }",
                    Variables = new
                    {
                        servicekey = serviceKey,
                        faxIds = Ids
                    }
                };

                // The cast serves only the log line; a non-HTTP client throws here and the catch
                // returns an API_ERROR model.
                var httpClient = (GraphQLHttpClient)_client;
                App.Current.LogHelper.WriteDebug(traceGUID + " API call started with " + httpClient.Options.EndPoint?.ToString(), null, null, null);

                // Error and expiry checks read object_type and Message on the top-level
                // MultipleFaxDownloadResponseModel.
                var response = await _client.SendQueryAsync<MultipleFaxDownloadResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned
                    // unchanged.
                    if (response.Data.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The retry requests the same set of ids.
                                    return await DownloadFaxesAsync(serviceKey, Ids);
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await DownloadFaxesAsync(serviceKey, Ids);
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    // The first GraphQL error message is returned with IsSuccess false.
                    return new MultipleFaxDownloadResponseModel() { IsSuccess = false, Message = response.Errors[0].Message };
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Returns the URL and per-id lists as received; a caller has to check faxIdFail as
                // well, since some ids can fail while others succeed.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // Exceptions return an API_ERROR MultipleFaxDownloadResponseModel.
                return new MultipleFaxDownloadResponseModel() { object_type = "API_ERROR", Message = ex.Message };
            }
        }

        /// <summary>
        /// Method to get time zones.
        /// </summary>
        /// <returns>Time zone list</returns>
        public async Task<TimeZoneResponseModel?> GetTimeZones()
        {
            // Fresh trace GUID for this lookup.
            string traceGUID = Guid.NewGuid().ToString();
            try
            {
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.", null, null, null);
                // The query takes no variables; the result is a list of time zones with code and
                // name, or an ApiError.
                var request = new GraphQLRequest
                {
                    Query = @"query timeZonesQuery{
                                        timeZones {
                                            ... on TimeZoneList{
                                              object_type
                                              timeZone{
                                                code
                                                name
                                                }
                                            }
                                            ... on ApiError{
                                              code
                                              message
                                            }
                                    }
                                }"
                };

                // The cast serves only the log line; here a non-HTTP client leads to a null result
                // through the catch.
                var httpClient = (GraphQLHttpClient)_client;
                App.Current.LogHelper.WriteDebug(traceGUID + " API call started with " + httpClient.Options.EndPoint?.ToString(), null, null, null);

                // Error and expiry checks read object_type and Message on the top-level
                // TimeZoneResponseModel.
                var response = await _client.SendQueryAsync<TimeZoneResponseModel>(request);
                if (response.Data != null)
                {
                    // An API error is logged and then either handled as expiry or returned
                    // unchanged.
                    if (response.Data.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.Message, ErrorSeverity.LOW, null, null, null);
                    }
                    if (response.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.", null, null, null);
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.", null, null, null);
                            // SSO sessions eight or more hours old go to OnSSOTokenExpired;
                            // younger ones try a refresh.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.", null, null, null);
                                App.Current.OnSSOTokenExpired();
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.", null, null, null);
                                var refreshResponse = await _loginRepository.RefreshToken();
                                if (refreshResponse != null && refreshResponse.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.", null, null, null);
                                    // The lookup is simply repeated after a successful refresh, as
                                    // it has no arguments.
                                    return await GetTimeZones();
                                }
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.", null, null, null);
                                // After a failed refresh the expired-token result is returned
                                // through the fall-through.
                                App.Current.OnSSOTokenExpired();
                            }
                        }
                        else
                        {
                            // Password sessions re-login with the stored credentials.
                            var loginResponse = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password);
                            if (loginResponse != null && loginResponse.object_type == "Authenticate")
                            {
                                return await GetTimeZones();
                            }
                            WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                            // A failed re-login broadcasts the expiry and returns null.
                            return null;
                        }
                    }
                }
                else if (response.Errors != null && response.Errors.Count() > 0)
                {
                    // GraphQL errors are logged, but no error model is built; control continues to
                    // return Data, which is null on this path.
                    _logHelper.WriteDebug(traceGUID + " API Error.", null, null, null);
                    foreach (var err in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(err.Message, ErrorSeverity.LOW, null, null, null);
                    }
                }
                App.Current.LogHelper.WriteDebug(traceGUID + " completed successfully.", null, null, null);
                // Can be null when the server returned only GraphQL errors, which the nullable
                // return type reflects.
                return response.Data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.LOW, null, null, null);
                // This method returns null on exceptions, unlike the others that return an
                // API_ERROR model, so callers detect every failure of GetTimeZones by a null
                // result or by object_type.
                return null;
            }
        }
    }
}
