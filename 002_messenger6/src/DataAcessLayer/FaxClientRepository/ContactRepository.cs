/*
 * Wraps contact listing, lookup, create, edit and delete calls to a GraphQL API. Each
 * GraphQL-backed method builds a query or mutation string with variables, sends it through the
 * injected IGraphQLClient, and then checks the Code and Message fields that the ApiError branch of
 * the result union fills. When Message is ACCESS_TOKEN_EXPIRED, the method signs in again through
 * ILoginRepository and, if that succeeds, calls itself with the same arguments. SSO sessions under
 * 8 hours old use a token refresh, older ones raise App.Current.OnSSOTokenExpired(true), and other
 * sessions use a password login built from the static UserCredentials. The two list methods await
 * the client, while the single-item methods block on the task's Result.
 */
using sollarel.Model.API;
using GraphQL;
using GraphQL.Client.Abstractions;
using GraphQL.Client.Http;
using messenger_6.Model.API;
using messenger_6_logging;
using System;
using System.Net;
using System.Threading.Tasks;
using messenger_6.Common;
using messenger_6.Model;
using ContactResponseModel = messenger_6.Model.ContactResponseModel;
using ContactSingleResponseModel = messenger_6.Model.API.ContactSingleResponseModel;

namespace messenger_6.DataAcessLayer.FaxClientRepository;

public class ContactRepository : IContactRepository
{
    /// <summary>
    /// The client and login repository are injected, and all methods share them. The log helper is
    /// read once from App.Current at construction, yet many lines still call App.Current.LogHelper
    /// directly, so both routes end in whatever helper each read returns.
    /// </summary>
    private IGraphQLClient _client;
    private LogHelper _logHelper;
    private ILoginRepository _loginRepository;
    public ContactRepository(IGraphQLClient client, ILoginRepository loginRepository)
    {
        _client = client;
        _loginRepository = loginRepository;
        // App.Current must already be set up with a LogHelper before this repository is built,
        // because this line dereferences it at construction time.
        _logHelper = App.Current.LogHelper;
    }

    /// <summary>
    /// Fetches one page of contacts, sorted by the given field and direction. The result is the
    /// deserialized ContactListResponseModel, whose ContactList carries either the page data or the
    /// ApiError code and message. A retry after re-authentication is awaited and its result is
    /// returned in place of the first response.
    /// </summary>
    public async Task<ContactListResponseModel> GetContactList(int numberOfRecordsPerPage, int pageIndexNumber, contactSortBy sortByData, SortDirection sortDirectionData)
    {
        string MethodName = "ContactRepository.GetContactList";
        // A fresh GUID is made for every call, and it prefixes this call's debug lines so that
        // they can be grouped in the log. A retry is a new call, so it logs under a new GUID.
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // pageIndexNumber is sent unchanged as the GraphQL offset, with no multiplication by
            // the page size. For example, a limit of 20 with pageIndexNumber 40 asks for records
            // starting at offset 40. sortBy is sent as the enum member's name through ToString(),
            // while sortDirection is handed to the client serializer as the enum value itself.
            var request = new GraphQLRequest
            {
                Query = "query GetContactData($limit: Int!, $offset: Int!, $sortDirection: SortDirection!, $sortBy: contactSortBy!)  {\r\n                                contactList(limit:$limit offset:$offset sortBy:$sortBy sortDirection:$sortDirection){\r\n                                    __typename\r\n                                    ... on ContactList{\r\n                                        object_type\r\n                                        totalRecords\r\n                                        pageStartIndex\r\n                                        sortDirection\r\n                                        nextPageStartIndex\r\n                                        pageSize\r\n                                        sort\r\n                                            contacts{\r\n                                                    contactId\r\n                                                    firstName\r\n                                                    lastName\r\n                                                    company\r\n                                                    fax\r\n                                                    countryCode\r\n                                                    email\r\n                                            }\r\n                                        }\r\n                                            ... on ApiError{\r\n                                            code\r\n                                            message\r\n                                        }\r\n                                }\r\n                            }",
                Variables = new
                {
                    limit = numberOfRecordsPerPage,
                    offset = pageIndexNumber,
                    sortBy = sortByData.ToString(),
                    sortDirection = sortDirectionData
                },
            };
            // The client is cast to GraphQLHttpClient only to log its endpoint. If a different
            // IGraphQLClient is injected, the cast throws InvalidCastException, which the catch
            // below logs and rethrows.
            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The query selects __typename, and the ContactList and ApiError fragments fill one
            // shared model. An error therefore shows up as non-null Code and Message on the same
            // object rather than as an exception.
            var response = await _client.SendQueryAsync<ContactListResponseModel>(request);

            // Both Code and Message must be non-null for the response to count as an error. If
            // only one is set, the data falls through to the plain return at the end.
            if (response.Data.ContactList.Code != null && response.Data.ContactList.Message != null)
            {
                // This is an exact, case-sensitive string comparison, so only this message
                // triggers re-authentication. Every other error is logged and returned.
                if (response.Data.ContactList.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    // The SSO flag is read from the static UserCredentials, so the branch depends
                    // on how the user last signed in, not on anything in this request.
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        // The age is measured from UserCredentials.LogInTime with local
                        // DateTime.Now. Signed in 7.5 hours ago gives a difference under 8 hours,
                        // so a refresh is tried. At 8.5 hours no refresh is tried, and a fresh SSO
                        // sign-in is requested instead.
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            // The refresh is awaited here, so the UI thread is not blocked while
                            // it runs.
                            var result = await _loginRepository.RefreshToken();
                            // Success is recognised only by a non-null result whose object_type is
                            // the string Authenticate. Any other type, such as an error shape,
                            // counts as a failure.
                            if (result != null && result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                // The retry runs the whole method again, including its own expiry
                                // check. A second ACCESS_TOKEN_EXPIRED would start a further
                                // refresh round.
                                return await GetContactList(numberOfRecordsPerPage, pageIndexNumber, sortByData, sortDirectionData);
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                            // After signalling the app, the code does not return here. Control
                            // leaves the if block and reaches the final return, so the caller gets
                            // the expired-token payload.
                            App.Current.OnSSOTokenExpired(true);
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }

                    }
                    else
                    {
                        // A non-SSO session signs in again with the stored user name and password.
                        // The third argument is passed as false on every re-login in this class.
                        var result = await _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false);
                        if (result != null && result.object_type == "Authenticate")
                        {
                            // A successful password login repeats the same page request with
                            // unchanged paging and sorting.
                            return await GetContactList(numberOfRecordsPerPage, pageIndexNumber, sortByData, sortDirectionData);
                        }
                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Data.ContactList.Message;
                            // When the login fails, the original response data is returned, so the
                            // caller still sees ACCESS_TOKEN_EXPIRED in ContactList.Message.
                            return response.Data;
                        }
                    }
                }
                else
                {
                    // Any ApiError other than token expiry is logged with its code and message and
                    // handed back without a retry.
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Data.ContactList.Code}, Error Message: {response.Data.ContactList.Message}");
                    return response.Data;
                }
            }
            // This path covers both a successful page and an SSO branch that has already raised
            // OnSSOTokenExpired.
            return response.Data;
        }
        catch (Exception ex)
        {
            // The full exception text is logged and then rethrown with throw;, which keeps the
            // original stack trace. Because each retry is a nested call with its own catch, a
            // failure deep in a retry is logged once for each level it passes through.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }


    /// <summary>
    /// Creates a contact from the request model and returns the deserialized mutation data. This
    /// data holds either the created contact with its server contactId or the ApiError fields. The
    /// method is synchronous: it blocks the calling thread until the mutation and any re-login
    /// finish.
    /// </summary>
    public IAddContactResponseModel AddContact(IContactRequestModel request)
    {
        string MethodName = "ContactRepository.AddContact";
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // The whole request object is passed as the ContactParams input variable. Its property
            // names therefore have to serialize to the field names the server schema expects.
            var data = new GraphQLRequest
            {
                Query = @"mutation($contactParameter: ContactParams!) {
                              contactAdd(input:$contactParameter){
                                ... on ContactAdd{
                                            object_type
                                            contact{
                                                    contactId
                                                    firstName
                                                    lastName
                                                    company
                                                    fax
                                                    countryCode
                                                    email
                                                    }
                                }... on ApiError{
                                        object_type
                                        code
                                        message
                                    }
                            }
                    }",
                Variables = new
                {
                    contactParameter = request
                }
            };

            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The mutation task is not awaited. Each later response.Result blocks until it
            // completes, and a failure then surfaces as an AggregateException that the catch below
            // logs and rethrows.
            var response = _client.SendMutationAsync<ContactAddResponseModel>(data);

            // The same both-non-null rule decides whether contactAdd holds an ApiError.
            if (response.Result.Data.contactAdd.Code != null && response.Result.Data.contactAdd.Message != null)
            {
                if (response.Result.Data.contactAdd.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            // RefreshToken returns a task here. The null check on the next line
                            // tests the task itself, and .Result then blocks until the refresh
                            // completes.
                            var result = _loginRepository.RefreshToken();
                            // As in the async methods, only an object_type of Authenticate counts
                            // as a successful refresh.
                            if (result != null && result.Result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                // A successful refresh repeats the add with the same request
                                // object, so the contact is submitted a second time after the
                                // first attempt was rejected for token expiry.
                                return AddContact(request);
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                    }
                    else
                    {
                        // Task.Run moves the async login onto the thread pool, and .Result then
                        // waits for it, which keeps the login's continuations off the caller's
                        // context.
                        var result = Task.Run(() => _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false)).Result;
                        if (result != null && result.object_type == "Authenticate")
                        {
                            return AddContact(request);
                        }
                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Result.Data.contactAdd.Message;
                            _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactAdd.Code}, Error Message: {response.Result.Data.contactAdd.Message}");
                            // A failed password login logs the server error and returns the
                            // original contactAdd error data to the caller.
                            return response.Result.Data;
                        }
                    }
                }
                else
                {
                    // Non-expiry errors, such as validation failures from the server, are logged
                    // and returned without a retry.
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactAdd.Code}, Error Message: {response.Result.Data.contactAdd.Message}");
                    return response.Result.Data;
                }
            }
            // This path covers a successful add and an SSO branch that has already signalled the
            // app.
            return response.Result.Data;
        }
        catch (Exception ex)
        {
            // The catch logs the exception and rethrows it unchanged. Exceptions from .Result
            // arrive wrapped in AggregateException.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Updates the contact identified by contactId with the fields in request and returns the
    /// deserialized contactUpdate data. The selection set does not ask for contactId in the
    /// returned contact, and the caller already supplies it as the argument.
    /// </summary>
    public IEditContactResponseModel EditContact(IEditContactRequestModel request, string contactId)
    {
        string MethodName = "ContactRepository.EditContact";
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // The request is cast with as ContactParams. If the passed IEditContactRequestModel is
            // some other type, the variable is sent as null. The id travels separately, as the
            // contactsId variable.
            var data = new GraphQLRequest
            {
                Query = @"mutation($contactParameter: ContactParams!, $contactsId: String! ) {
                              contactUpdate(contactId: $contactsId  input:$contactParameter){    ... on ContactUpdate{
                                        object_type
                                            contact{
                                                firstName
                                                lastName
                                                company
                                                fax
                                                countryCode
                                                email
                                            }
                                }... on ApiError{
                                        object_type
                                        code
                                        message
                                    }
                            }
                    }",
                Variables = new
                {
                    contactParameter = request as ContactParams,
                    contactsId = contactId
                }
            };

            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The task is not awaited, and every response.Result access below blocks the calling
            // thread until the mutation returns.
            var response = _client.SendMutationAsync<ContactEditResponseModel>(data);

            // An ApiError is recognised only when contactUpdate carries both a code and a message.
            if (response.Result.Data.contactUpdate.Code != null && response.Result.Data.contactUpdate.Message != null)
            {
                if (response.Result.Data.contactUpdate.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            // The refresh task is checked for null and then waited on through
                            // .Result in the same condition.
                            var result = _loginRepository.RefreshToken();
                            if (result != null && result.Result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                // After a successful refresh the same edit is sent again with the
                                // original request and id.
                                return EditContact(request, contactId);
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                    }
                    else
                    {
                        // The login runs on the thread pool and the caller waits for its result
                        // synchronously.
                        var result = Task.Run(() => _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false)).Result;
                        if (result != null && result.object_type == "Authenticate")
                        {
                            return EditContact(request, contactId);
                        }
                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Result.Data.contactUpdate.Message;
                            _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactUpdate.Code}, Error Message: {response.Result.Data.contactUpdate.Message}");
                            // When re-login fails, the server's expired-token error is logged and
                            // returned as the result.
                            return response.Result.Data;
                        }
                    }
                }
                else
                {
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactUpdate.Code}, Error Message: {response.Result.Data.contactUpdate.Message}");
                    // Other server errors are logged and passed back, and the caller has to
                    // inspect Code and Message to tell them from success.
                    return response.Result.Data;
                }
            }
            return response.Result.Data;
        }
        catch (Exception ex)
        {
            // The full exception text is logged with the method name before the exception is
            // rethrown.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Deletes the contact with the given id and reduces the outcome to a bool. Error details from
    /// the server are written to the log but not returned.
    /// </summary>
    public bool DeleteContact(string contactId)
    {
        string MethodName = "ContactRepository.DeleteContact";
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // The anonymous object new { contactId } produces a variable named contactId, which
            // matches $contactId in the mutation text.
            var data = new GraphQLRequest
            {
                Query = @"mutation($contactId: String!) {
                              contactDelete(contactId:$contactId){... on ContactDelete{
                                                    object_type
                                                    contactId
                                                }
                                ... on ApiError{
                                                    object_type
                                                      code
                                                      message
                                                }
                                            }
                   }",
                Variables = new
                {
                    contactId
                }
            };
            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The task is not awaited, so the first .Result access below waits for the delete to
            // finish.
            var response = _client.SendMutationAsync<ContactDeleteResponseModel>(data);

            // If contactDelete has both a code and a message, the delete is treated as failed or
            // as needing re-authentication.
            if (response.Result.Data.contactDelete.Code != null && response.Result.Data.contactDelete.Message != null)
            {
                if (response.Result.Data.contactDelete.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            var result = _loginRepository.RefreshToken();
                            // Only a completed refresh whose object_type is Authenticate leads to
                            // a retry of the delete.
                            if (result != null && result.Result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                return DeleteContact(contactId);
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                            // After the SSO branches the method reports false, because no delete
                            // was confirmed.
                            App.Current.OnSSOTokenExpired(true);
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                        return false;
                    }
                    else
                    {
                        var result = Task.Run(() => _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false)).Result;
                        if (result != null && result.object_type == "Authenticate")
                        {
                            // A successful password login repeats the delete, and the retry's bool
                            // becomes this call's result.
                            return DeleteContact(contactId);
                        }
                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Result.Data.contactDelete.Message;
                            _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactDelete.Code}, Error Message: {response.Result.Data.contactDelete.Message}");
                            // A failed re-login logs the expired-token error and returns false.
                            return false;
                        }
                    }
                }
                else
                {
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactDelete.Code}, Error Message: {response.Result.Data.contactDelete.Message}");
                    // A server error other than token expiry, for example a contact id the server
                    // rejects, returns false after logging.
                    return false;
                }
            }
            // true means the server returned no ApiError.
            return true;
        }
        catch (Exception ex)
        {
            // Unexpected failures propagate to the caller instead of being turned into false.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Fetches one contact by id and returns the deserialized contactSingle data, which holds
    /// either the contact or the ApiError fields. The call is synchronous and blocks while the
    /// query and any re-login run.
    /// </summary>
    public IContactResponseModel GetSingleContact(string contactId)
    {
        string MethodName = "ContactRepository.GetSingleContact";
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // The C# parameter contactId is sent as the GraphQL variable contactsId. The query
            // also asks for object_type on both the wrapper and the nested contact.
            var request = new GraphQLRequest
            {
                Query = "query GetSingleContactData($contactsId: String!)  {\r\n                                contactSingle(contactId:$contactsId){\r\n                                       __typename\r\n                                    ... on ContactSingle{\r\n                                            object_type\r\n                                                contact{\r\n                                                    object_type\r\n                                                    contactId\r\n                                                    firstName\r\n                                                    lastName\r\n                                                    company\r\n                                                    fax\r\n                                                    countryCode\r\n                                                    email\r\n                                                }\r\n                                }\r\n                                 ... on ApiError{\r\n                                  code\r\n                                  message\r\n                                }\r\n                                }\r\n                            }",
                Variables = new
                {
                    contactsId = contactId,
                },
            };

            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The query task is started here and waited on by each response.Result access.
            var response = _client.SendQueryAsync<ContactSingleResponseModel>(request);

            // A returned contact leaves Code and Message null, so the final return is taken.
            if (response.Result.Data.contactSingle.Code != null && response.Result.Data.contactSingle.Message != null)
            {
                if (response.Result.Data.contactSingle.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            var result = _loginRepository.RefreshToken();
                            // The refresh task is waited on synchronously before its object_type
                            // is checked.
                            if (result != null && result.Result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                // A successful refresh repeats the lookup with the same id.
                                return GetSingleContact(contactId);
                            }
                            else
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                                App.Current.OnSSOTokenExpired(true);
                            }
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                    }
                    else
                    {
                        // The password login runs on the thread pool and is waited on through
                        // .Result.
                        var result = Task.Run(() => _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false)).Result;
                        if (result != null && result.object_type == "Authenticate")
                        {
                            return GetSingleContact(contactId);
                        }

                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Result.Data.contactSingle.Message;
                            _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactSingle.Code}, Error Message: {response.Result.Data.contactSingle.Message}");
                            // If re-login fails, the expired-token error data is returned after
                            // logging.
                            return response.Result.Data;
                        }
                    }
                }
                else
                {
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Result.Data.contactSingle.Code}, Error Message: {response.Result.Data.contactSingle.Message}");
                    // Other ApiErrors, such as an unknown id, are logged and returned as data
                    // rather than thrown.
                    return response.Result.Data;
                }
            }
            return response.Result.Data;
        }
        catch (Exception ex)
        {
            // The catch logs the exception with the method name and rethrows it, so the caller
            // handles the failure.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Requests the first page of contacts, with a limit of 100 from offset 0 and no sort
    /// arguments, and returns the same list model as GetContactList. The model includes
    /// totalRecords, which a caller can read as the count.
    /// </summary>
    public async Task<ContactListResponseModel> GetContactListCount()
    {
        string MethodName = "ContactRepository.GetContactListCount";
        string traceGUID = Guid.NewGuid().ToString();
        App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
        try
        {
            // Limit and offset are written into the query text, so this request sends no
            // variables.
            var request = new GraphQLRequest
            {
                Query = "query {\r\n                                    contactList(limit:100 offset:0){\r\n                                    __typename\r\n                                    ... on ContactList{\r\n                                                    object_type\r\n                                                    totalRecords\r\n                                                    pageStartIndex\r\n                                                    sortDirection\r\n                                                    nextPageStartIndex\r\n                                                    pageSize\r\n                                                    sort\r\n                                            contacts{\r\n                                                contactId\r\n                                                firstName\r\n                                                lastName\r\n                                                company\r\n                                                fax\r\n                                                countryCode\r\n                                                email\r\n                                            }\r\n                                    }\r\n                                    ... on ApiError{\r\n                                    code\r\n                                    message\r\n                                    }\r\n                                    }\r\n}",
            };
            App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + ((GraphQLHttpClient)_client).Options.EndPoint?.ToString());
            // The query is awaited, and the token handling below matches GetContactList.
            var response = await _client.SendQueryAsync<ContactListResponseModel>(request);

            // Both Code and Message must be non-null before the response is treated as an
            // ApiError.
            if (response.Data.ContactList.Code != null && response.Data.ContactList.Message != null)
            {
                if (response.Data.ContactList.Message == "ACCESS_TOKEN_EXPIRED")
                {
                    _logHelper.WriteDebug(traceGUID + " Token expired.");
                    if (UserCredentials.IsSSOLogin)
                    {
                        App.Current.LogHelper.WriteDebug(traceGUID + " SSOtoken Expired.");
                        if (DateTime.Now - UserCredentials.LogInTime < TimeSpan.FromHours(8))
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token call.");
                            // The refresh is awaited here, unlike in the synchronous methods.
                            var result = await _loginRepository.RefreshToken();
                            if (result != null && result.object_type == "Authenticate")
                            {
                                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token successful.");
                                // Awaits the retried count and returns it in place of the
                                // expired-token response.
                                return await GetContactListCount();
                            }
                            App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token failed.");
                            App.Current.OnSSOTokenExpired(true);
                        }
                        else
                        {
                            App.Current.LogHelper.WriteDebug(traceGUID + "SSO Relogin required.");
                            App.Current.OnSSOTokenExpired(true);
                        }

                    }
                    else
                    {
                        // This password login blocks on .Result inside an async method, so the
                        // awaiting thread waits until the login finishes.
                        var result = Task.Run(() => _loginRepository.Login(UserCredentials.UserName, UserCredentials.Password, false)).Result;
                        if (result != null && result.object_type == "Authenticate")
                        {
                            // Retries after a successful password login.
                            return await GetContactListCount();
                        }
                        else
                        {
                            var response1 = new BaseResponseModel(HttpStatusCode.Unauthorized);
                            response1.IsSuccess = false;
                            response1.Message = response.Data.ContactList.Message;
                            _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Data.ContactList.Code}, Error Message: {response.Data.ContactList.Message}");
                            // A failed re-login returns the original expired-token data after
                            // logging it.
                            return response.Data;
                        }
                    }
                }
                else
                {
                    _logHelper.WriteError($"Component:{MethodName}, Error Code: {response.Data.ContactList.Code}, Error Message: {response.Data.ContactList.Message}");
                    // Other ApiErrors are logged and returned without a retry.
                    return response.Data;
                }
            }
            // This path covers a successful response and an SSO branch that has already signalled
            // the app.
            return response.Data;
        }
        catch (Exception ex)
        {
            // The exception is logged and rethrown with its stack trace kept.
            _logHelper.WriteError("Component:" + MethodName + ", Error: " + ex.ToString());
            throw;
        }
    }

    public ContactCountResponse GetFedrampContactsCount()
    {
        var response = new ContactCountResponse
        {
            error_flag = true
        };

        return response;
    }

    public ContactResponseModel GetFedrampContacts(int pageIndex)
    {
        var response = new ContactResponseModel();
        response.error_flag = true;
        return response;
    }
}
