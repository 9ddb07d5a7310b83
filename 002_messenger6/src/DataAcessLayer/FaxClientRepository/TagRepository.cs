/*
 * Adds, deletes and lists the tags on a fax for a service key by sending GraphQL mutations and a
 * query through the injected IGraphQLClient. Each call logs under a fresh trace GUID and then
 * checks the reply for the ACCESS_TOKEN_EXPIRED message. On that message, an SSO session either
 * forces a re-login or refreshes its token, while a non-SSO session logs in again with the stored
 * credentials through ILoginRepository. After a successful re-authentication the method calls
 * itself to repeat the request. AddTag and DeleteTag report a bool, and GetTagsForFax returns the
 * parsed model or a synthetic API_ERROR model; session state is read from the static
 * UserCredentials.
 */
using CommunityToolkit.Mvvm.Messaging;
using GraphQL;
using GraphQL.Client.Abstractions;
using messenger_6.Common;
using messenger_6.Model.API;
using messenger_6_logging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace messenger_6.DataAcessLayer.FaxClientRepository
{
    public class TagRepository : ITagRepository
    {
        /// <summary>
        /// Shared by all three methods; the endpoint logging below also requires it to be a
        /// GraphQLHttpClient.
        /// </summary>
        private readonly IGraphQLClient _client;
        /// <summary>
        /// Holds the App.Current.LogHelper instance taken at construction, and the methods use it
        /// interchangeably with App.Current.LogHelper.
        /// </summary>
        private LogHelper _logHelper;
        /// <summary>
        /// Supplies Login and RefreshToken, which the methods use to recover from an expired access
        /// token before retrying.
        /// </summary>
        private ILoginRepository _loginRepository;
        public TagRepository(IGraphQLClient client, ILoginRepository loginRepository)
        {
            _client = client;
            // App.Current must already exist when the repository is constructed, or this line
            // throws.
            _logHelper = App.Current.LogHelper;
            _loginRepository = loginRepository;
        }
        /// <summary>
        /// Returns true whenever the server sends data, even an ApiError that is only logged. It
        /// returns false when Data is null, when expiry cannot be recovered, or on any exception.
        /// </summary>
        public async Task<bool> AddTag(string tag, string serviceKey, string faxId)
        {
            try
            {
                // Prefixes this call's log lines so they can be grouped; every retry through
                // recursion creates its own GUID.
                var traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started."); var request = new GraphQLRequest
                {
                    Query =
                                   @"mutation($serviceKey: String!, $faxId: String!, $tag : String!){
                            faxTagAdd(serviceKey: $serviceKey, faxId : $faxId, tag : $tag){
                            ... on FaxTagAdd {
                                            
                                            object_type
                                                tags

                                        }
                            ... on ApiError {
                                       code
                                       message
                                       object_type
                                    }             
                       }
                    }",
                    Variables = new
                    {
                        serviceKey = serviceKey,
                        faxId = faxId,
                        tag = tag
                    }
                };

                // The as-cast yields null for any client that is not a GraphQLHttpClient, so this
                // line would throw, and the catch below turns that into false.
                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                var res = await _client.SendQueryAsync<BaseResponseModel>(request);
                if (res.Data != null)
                {
                    // Expiry is detected by exact comparison of the message text, so any other
                    // wording is treated as an ordinary reply.
                    if (res.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.");
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                            // A session logged in at 09:00 and failing at 17:30 (8.5 hours) takes
                            // the re-login path, while one failing at 16:00 (7 hours) tries
                            // RefreshToken instead.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                                // After this branch the method returns false, so the caller can
                                // tell that the tag was not added.
                                App.Current.OnSSOTokenExpired(true);
                                return false;
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                                var response = await _loginRepository.RefreshToken();
                                // Only an object_type of Authenticate counts as success; a null
                                // response or any other type goes to the failure branch.
                                if (response != null && response.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                    // Repeats the whole request with the new token, building a new
                                    // request and trace GUID, and the repeat can pass through this
                                    // expiry handling again.
                                    return await AddTag(tag, serviceKey, faxId);
                                }
                                else
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                                    App.Current.OnSSOTokenExpired(true);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // Non-SSO sessions re-authenticate with the user name and password
                            // kept in UserCredentials.
                            var response = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false);
                            if (response != null && response.object_type == "Authenticate")
                            {
                                return await AddTag(tag, serviceKey, faxId);
                            }
                            else
                            {
                                // Broadcasts TokenExpiredMessage through the weak-reference
                                // messenger so registered recipients can react to the failed
                                // re-login; the payload is a bare object.
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                                return false;
                            }
                        }
                    }
                    else if (res.Data.Code != null)
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + res.Data.Message, ErrorSeverity.Medium);
                    }
                    return true;
                }
                else
                {
                    // Each GraphQL error is logged at Medium severity, and when Errors is null or
                    // empty the method returns false without logging.
                    if (res.Errors != null && res.Errors.Count() > 0)
                    {
                        _logHelper.WriteDebug(traceGUID + " API Error.");
                        foreach (var error in res.Errors)
                        {
                            App.Current.LogHelper.WriteError(error.Message, ErrorSeverity.Medium);
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including failures inside SendQueryAsync, are logged and reported as
                // false rather than rethrown to the caller.
                _logHelper.WriteException(ex, ErrorSeverity.Medium);
                return false;
            }
        }
        /// <summary>
        /// Sends the faxTagDelete mutation with the same expiry, retry and logging flow as AddTag,
        /// and returns false only on null Data, an unrecovered expiry or an exception.
        /// </summary>
        public async Task<bool> DeleteTag(string tag, string serviceKey, string faxId)
        {
            try
            {
                var traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
                var request = new GraphQLRequest
                {
                    Query =
                           @"mutation($serviceKey: String!, $faxId: String!, $tag : String!){
                            faxTagDelete(serviceKey: $serviceKey, faxId : $faxId, tag : $tag){
                            ... on FaxTagDelete {
                                            
                                            object_type
                                                tags

                                        }
                            ... on ApiError {
                                       code
                                       message
                                       object_type
                                    }             
                       }
                    }",
                    Variables = new
                    {
                        serviceKey = serviceKey,
                        faxId = faxId,
                        tag = tag
                    }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                var res = await _client.SendQueryAsync<BaseResponseModel>(request);
                if (res.Data != null)
                {
                    // The expired-token text is checked before the general message branch, so it
                    // triggers re-authentication instead of being logged as an error.
                    if (res.Data.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.");
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                            // SSO sessions 8 or more hours past LogInTime are sent to re-login,
                            // and younger ones try RefreshToken first.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                                App.Current.OnSSOTokenExpired(true);
                                return false;
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                                var response = await _loginRepository.RefreshToken();
                                if (response != null && response.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                    // Calls itself again after a successful refresh, so the caller
                                    // gets the result of the repeated delete.
                                    return await DeleteTag(tag, serviceKey, faxId);
                                }
                                else
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                                    App.Current.OnSSOTokenExpired(true);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            var response = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false);
                            if (response != null && response.object_type == "Authenticate")
                            {
                                return await DeleteTag(tag, serviceKey, faxId);
                            }
                            else
                            {
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                                return false;
                            }
                        }
                    }
                    else if (res.Data.Message != null)
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + res.Data.Message, ErrorSeverity.Medium);
                    }
                    return true;
                }
                else
                {
                    if (res.Errors != null && res.Errors.Count() > 0)
                    {
                        _logHelper.WriteDebug(traceGUID + " API Error.");
                        foreach (var error in res.Errors)
                        {
                            App.Current.LogHelper.WriteError(error.Message, ErrorSeverity.Medium);
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.Medium);
                return false;
            }
        }
        /// <summary>
        /// Returns the server's model for any data reply, including ApiError payloads. It returns
        /// null when a non-SSO re-login fails, even inside a retry, and a synthetic API_ERROR model
        /// when Data is null or an exception is thrown, so callers need to check both null and
        /// object_type.
        /// </summary>
        public async Task<FaxTagListResultModel> GetTagsForFax(string faxId, string serviceKey)
        {
            try
            {
                var traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
                var request = new GraphQLRequest
                {
                    Query =
                           @"query($serviceKey: String!, $faxId: String!){
                            faxTagList(serviceKey: $serviceKey, faxId : $faxId){
                            ... on FaxTagList {
                                            
                                            object_type
                                                tags

                                        }
                            ... on ApiError {
                                       code
                                       message
                                       object_type
                                    }             
                       }
                    }",
                    Variables = new
                    {
                        serviceKey = serviceKey,
                        faxId = faxId,
                    }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                var response = await _client.SendQueryAsync<FaxTagListResultModel>(request);
                if (response.Data != null)
                {
                    // ApiError replies are logged first, and processing continues so that the
                    // expiry check below still applies to the same reply.
                    if (response.Data.faxTagList.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + response.Data.faxTagList.Message, ErrorSeverity.Medium);
                    }

                    if (response.Data.faxTagList.Message == "ACCESS_TOKEN_EXPIRED")
                    {
                        _logHelper.WriteDebug(traceGUID + " Token expired.");
                        if (UserCredentials.IsSSOLogin)
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                            // The SSO re-login and failed-refresh paths here do not return early;
                            // they fall through to return response.Data, which still holds the
                            // expired-token error.
                            if ((DateTime.Now - UserCredentials.LogInTime).TotalHours >= 8)
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                                App.Current.OnSSOTokenExpired(true);
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                                var res = await _loginRepository.RefreshToken();
                                if (res != null && res.object_type == "Authenticate")
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                    // A successful refresh repeats the query, and the caller
                                    // receives the repeated query's result instead of this reply.
                                    return await GetTagsForFax(faxId, serviceKey);
                                }
                                else
                                {
                                    App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                                    App.Current.OnSSOTokenExpired(true);
                                }
                            }
                        }
                        else
                        {
                            var res = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false);
                            if (res != null && res.object_type == "Authenticate")
                            {
                                return await GetTagsForFax(faxId, serviceKey);
                            }
                            else
                            {
                                WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                                // Only this path returns null, so callers that dereference the
                                // result must handle it.
                                return null;
                            }
                        }
                    }
                    // The server's reply is passed on unchanged, so an ApiError arrives as
                    // object_type API_ERROR with its message.
                    return response.Data;
                }
                else
                {
                    if (response.Errors != null && response.Errors.Count() > 0)
                    {
                        _logHelper.WriteDebug(traceGUID + " API Error.");
                        foreach (var error in response.Errors)
                        {
                            App.Current.LogHelper.WriteError(error.Message, ErrorSeverity.Medium);
                        }
                    }
                    // Builds an error in the same object_type shape as a server ApiError, so
                    // callers can handle transport failures and API errors alike.
                    return new FaxTagListResultModel { faxTagList = new FaxTagList() { object_type = "API_ERROR", Message = "Error ib getting tags." } };
                }
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex, ErrorSeverity.Medium);
                // The exception message is carried to the caller inside the synthetic error model
                // instead of being rethrown.
                return new FaxTagListResultModel { faxTagList = new FaxTagList() { object_type = "API_ERROR", Message = ex.Message } };
            }
        }
    }
}
