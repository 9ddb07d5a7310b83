/*
 * Talks to a GraphQL backend for sign-in, token refresh and password flows, and copies the
 * signed-in user's profile into static application state. Login sends a username/password or
 * SSO-code mutation. On success it stores the token, installs it as a bearer header on the shared
 * HTTP client, and then calls GetUser. GetUser fills the static User settings and may move the
 * client's endpoint to a regional proxy, so all later requests go there. RefreshToken repeats
 * Login's token-and-header step without reloading the user. The password methods send a single
 * mutation each and turn any exception into a response object carrying the error message.
 */
using CommunityToolkit.Mvvm.Messaging;
using GraphQL;
using GraphQL.Client.Abstractions;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using System.Net.Http.Headers;
using System.Reflection;
using System.Windows;

namespace messenger_6.DataAcessLayer
{
    internal class LoginRepository : ILoginRepository
    {
        /// <summary>
        /// The single client shared by every method. Login and RefreshToken replace its default
        /// request headers, and GetUser can rewrite its endpoint, so these changes persist for all
        /// later calls through the same instance. The casts to GraphQLHttpClient below assume this
        /// concrete type. With any other type the cast yields null, the member access throws, and
        /// each method's catch block turns that into its failure result.
        /// </summary>
        IGraphQLClient _client;

        public LoginRepository(IGraphQLClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Returns the server's login payload when the response has data, a failed
        /// BaseResponseModel when GetUser fails or an exception is thrown, and null when there is
        /// no data (whether or not GraphQL errors were logged). With ssoLogin set, password is sent
        /// as the SSO code and userName as the correlation id instead of as credentials.
        /// </summary>
        public async Task<BaseResponseModel> Login(string userName, string password, bool ssoLogin = false)
        {
            try
            {
                // A fresh id per call prefixes the debug lines, so the start, endpoint and outcome
                // entries of one attempt can be matched in the log.
                string traceGUID = Guid.NewGuid().ToString();
                
                App.Current.LogHelper.WriteDebug(traceGUID + "Login Started.");
                // Placeholder request. Both branches below replace it, so its contents are never
                // sent.
                GraphQLRequest s = new GraphQLRequest();
                string messageSour = "zenbeRex Messenger " + Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version);
                // The SSO mutation takes a code and correlation id and does not select
                // suspendedFlag, unlike the password mutation below.
                if (ssoLogin)
                {
                    s = new GraphQLRequest
                    {
                        Query = @"
                            mutation($code: String!, $correlationId: String!, $messageSource: String!){
                            login(code: $code, correlationId : $correlationId, messageSource : $messageSource){
                    ... on Authenticate {
                                            token
                                            object_type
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
                            code = password,
                            correlationId = userName,
                            messageSource = messageSour
                        }
                    };
                }
                else
                {
                    // Password login also selects suspendedFlag, which is checked after the
                    // response arrives.
                    s = new GraphQLRequest
                    {
                        Query = @"
                            mutation($username: String!, $password: String!, $messageSource: String!){
                            login(username: $username, password : $password, messageSource : $messageSource){
                    ... on Authenticate {
                                            token
                                            object_type
                                            suspendedFlag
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
                            username = userName,
                            password = password,
                            messageSource = messageSour
                        }
                    };
                }

                // The endpoint is logged because GetUser may have redirected it to a regional
                // proxy during an earlier login.
                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                // Both mutations alias the result as login, so one response model covers either
                // union branch. object_type tells which branch came back.
                var response = await _client.SendMutationAsync<LoginReponseModel>(s);
                if (response.Data != null)
                {
                    // An ApiError payload is only logged here. It still falls through to the
                    // suspension check and is returned to the caller as the result.
                    if (response.Data.login.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(response.Data.login.Message, messenger_6_logging.ErrorSeverity.Low);
                    }
                    else if (response.Data.login.object_type == "Authenticate")
                    {
                        // The token must be stored and set as the Authorization header before
                        // GetUser runs, because the userSingle query is sent through the same
                        // client and needs the new credentials.
                        Credentials.SetToken(response.Data.login.token!);
                        // Clear() drops every default header, not just Authorization, before the
                        // bearer token is set.
                        UserCredentials.LogInTime = DateTime.Now;
                        (_client as GraphQL.Client.Http.GraphQLHttpClient).HttpClient.DefaultRequestHeaders.Clear();
                        (_client as GraphQL.Client.Http.GraphQLHttpClient).HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", Credentials.GetToken());

                        // A profile load failure turns an otherwise successful authentication into
                        // a failed result with a localized message. The token and header set above
                        // stay in place.
                        if (!await GetUser())
                        {
                            return new BaseResponseModel { Message = Helper.GetLocalizeString("LoginFaileMessage"), IsSuccess = false };
                        }
                    }

                    // Any nonzero flag replaces the server message with the localized suspension
                    // text. The same payload object is returned, so the caller receives whatever
                    // success state the server reported along with the new message.
                    if (response.Data.login.suspendedFlag != 0)
                    {
                        response.Data.login.Message = Helper.GetLocalizeString("SuspendAccountMessage");
                    }
                    
                    App.Current.LogHelper.WriteDebug(traceGUID + "Login Successful.");
                    // The returned object is the login payload itself, so callers read token,
                    // object_type and Message from it.
                    return response.Data.login;
                }
                else if (response.Errors != null && (response.Errors?.Count() ?? 0) > 0)
                {
                    // Reached only when the response has no data. Every GraphQL error is logged,
                    // then the method falls through to return null.
                    App.Current.LogHelper.WriteDebug(traceGUID + " API Error.");
                    foreach (var e in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(e.Message, messenger_6_logging.ErrorSeverity.Low);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Low);
                // Exceptions, including transport failures, become a failed result whose message
                // is the exception text rather than a localized string.
                return new BaseResponseModel { Message = ex.Message, IsSuccess = false };
            }
        }

        /// <summary>
        /// Loads the current user's profile with an already-authenticated client and writes it into
        /// the static User and Helper state. Returns true only when a UserSingle payload arrives.
        /// That includes a payload whose services list is null, in which case name, id and service
        /// flags are left as they were. Returns false for a null payload, an ApiError, GraphQL
        /// errors, a missing response or an exception.
        /// </summary>
        public async Task<bool> GetUser()
        {
            try
            {
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
                var s = new GraphQLRequest
                {
                    Query = @"
                             query userSingleQuery{
                  userSingle{
                               ... on UserSingle{
                                  object_type
                                  user{
                                    object_type
                                                            id
                                      account {
                        
                                                    brand          
                                                    resellerId
                                                    accountType
            
                                }
                                email
                                firstName
                                lastName
                                company   
  
                                timeFormat
                                timeZone
                                dateFormat
   
                                contactNumbers {
                                  isDefault
                                  phoneNumber
                                  location
                                }
                                 dataSovereignty
                                 {
                                  isDS
                                  proxyUrl
                                  sovereignRegion
                                 }
                                services {
                                  serviceKey
                                  serviceType
                                  formattedPhoneNumber
                                  phoneNumber
                                  internationalFormattedPhoneNumber
                                  mailboxCanCreateFolders
                                  emailAddresses
                                  features{
                                        isSendEnabled
                                        isSignatureEnabled
                                        isDeleteFaxEnabled
                                        isSuppressCoverPage
                                        isInboundStorageEnabled
                                        isStorageEnabled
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
                                            }"
                };

                // Logs the endpoint before the call. This call itself can change it further down
                // when the user is in a sovereign region.
                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                // The variable name does not match its content. This is the userSingle profile
                // response.
                var securityQuestionResponse = await _client.SendQueryAsync<UserResponseModel>(s);
                if (securityQuestionResponse.Data != null)
                {
                    if (securityQuestionResponse.Data.userSingle == null)
                    {
                        return false;
                    }
                    // ApiError is logged with the trace id and stops processing before any User
                    // field is changed.
                    if (securityQuestionResponse.Data.userSingle.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(traceGUID + " " + securityQuestionResponse.Data.userSingle.Message, messenger_6_logging.ErrorSeverity.Low);
                        return false;
                    }
                    else
                    {
                        // Date, time and zone formats are copied first and unconditionally, so
                        // they are updated even when the optional blocks below are skipped.
                        User.DateFormat = securityQuestionResponse.Data.userSingle.user.dateFormat;
                        User.TimeFormat = securityQuestionResponse.Data.userSingle.user.timeFormat;
                        User.TimeZone = securityQuestionResponse.Data.userSingle.user.timeZone;

                        App.Current.LogHelper.WriteDebug("DateFormat of user is : " + securityQuestionResponse.Data.userSingle.user.dateFormat);
                        App.Current.LogHelper.WriteDebug("TimeFormat of user is : " + securityQuestionResponse.Data.userSingle.user.timeFormat);
                        App.Current.LogHelper.WriteDebug("TimeZone of user is : " + securityQuestionResponse.Data.userSingle.user.timeZone);

                        // Sovereignty settings are applied only when the block is present.
                        // Otherwise IsDS, SovereignRegion and ProxyUrl keep their previous values.
                        if (securityQuestionResponse.Data.userSingle.user.dataSovereignty != null)
                        {
                            User.IsDS = securityQuestionResponse.Data.userSingle.user.dataSovereignty.isDS;
                            User.SovereignRegion = securityQuestionResponse.Data.userSingle.user.dataSovereignty.sovereignRegion;
                            User.ProxyUrl = securityQuestionResponse.Data.userSingle.user.dataSovereignty.proxyUrl;

                            // For sovereign users with a proxy URL, every later request on this
                            // client goes to proxyUrl + "/graphql". For example, a proxyUrl of P
                            // becomes the endpoint P/graphql. The header set by Login is kept, so
                            // the token travels to the new host.
                            if (securityQuestionResponse.Data.userSingle.user.dataSovereignty.isDS && !String.IsNullOrEmpty(securityQuestionResponse.Data.userSingle.user.dataSovereignty.proxyUrl))
                            {
                                (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint = new Uri(securityQuestionResponse.Data.userSingle.user.dataSovereignty.proxyUrl + "/graphql");

                            }


                        }
                        // Brand is set before the services block because both service branches
                        // compare it. When account is null, Brand keeps its earlier value.
                        if (securityQuestionResponse.Data.userSingle.user.account != null)
                        {
                            User.Brand = securityQuestionResponse.Data.userSingle.user.account.brand;
                            // Notifies weak-reference recipients that the brand is now known. The
                            // message carries no payload.
                            WeakReferenceMessenger.Default.Send(new UpdatedComposeFaxUiCostRecoveryBasedOnLogin(null));
                        }

                        if (securityQuestionResponse.Data.userSingle.user.services != null)
                        {
                            // Name and id are set only inside the services block, so a profile
                            // without services leaves them unchanged.
                            User.Name = securityQuestionResponse.Data.userSingle.user.firstName + " " + securityQuestionResponse.Data.userSingle.user.lastName;
                            User.Id = securityQuestionResponse.Data.userSingle.user.id;
                            var services = securityQuestionResponse.Data.userSingle.user.services;

                            // Send permission starts false and is raised only by an outbound
                            // service that has features. An outbound service without features
                            // therefore leaves sending disabled.
                            User.IsSendFaxEnabled = false;

                            // Inbound services are kept as a list, since a user can have several
                            // inbound numbers and each one gets its own key entry.
                            var inboundService = services.Where(i => i.serviceType == "INBOUND_FAXING").ToList();

                            if (inboundService != null)
                            {
                                // The key list is rebuilt on each call, so numbers from an earlier
                                // load do not linger.
                                User.InboundServiceKeys = new();
                                foreach (var item in inboundService)
                                {
                                    // This flag is only ever set to true here. If there are no
                                    // inbound services, it keeps whatever value it had before.
                                    User.IsInboundFaxingServiceHasEntries = true;


                                    // Each entry keeps both the raw number and the version
                                    // formatted by Helper.GetFormattedFaxNumber.
                                    User.InboundServiceKeys.Add(new() { Key = item.serviceKey, FormattedFaxNumber = Helper.GetFormattedFaxNumber(item.phoneNumber), FaxNumber = item.phoneNumber });

                                    // The enable flag is overwritten by each inbound service that
                                    // has features, so the last such service decides. For example,
                                    // with the corporate brand and two services, the first with
                                    // both storage flags true and the second with inbound storage
                                    // false, the result is false.
                                    if (item.features != null)
                                    {
                                        // Any brand other than "corporate", compared in lower
                                        // case, always enables inbound. For corporate it requires
                                        // both storage flags.
                                        if (User.Brand.ToLower() != "corporate")
                                        {
                                            User.IsInBoundServiceEnable = true;
                                        }
                                        else
                                        {
                                            User.IsInBoundServiceEnable = item.features.isStorageEnabled && item.features.isInboundStorageEnabled ? true : false;
                                        }
                                    }
                                }
                            }

                            // Only the first outbound service is used. Any others are ignored.
                            var outboundService = services.Where(i => i.serviceType == "OUTBOUND_FAXING").FirstOrDefault();

                            if (outboundService != null)
                            {
                                User.IsOutboundFaxingServiceHasEntries = true;

                                User.OutboundServiceKey = new() { Key = outboundService.serviceKey, FormattedFaxNumber = Helper.GetFormattedFaxNumber(outboundService.phoneNumber), FaxNumber = outboundService.phoneNumber };
                                // Emails change only when the list is non-empty. An empty or
                                // missing list keeps the previous Emails, Email and cover-page
                                // value.
                                if (outboundService.emailAddresses != null && outboundService.emailAddresses.Count > 0)
                                {
                                    User.Emails = outboundService.emailAddresses;
                                    User.Email = outboundService.emailAddresses.FirstOrDefault();
                                    // The first email becomes the sender address that the
                                    // $COVER_SENDER_EMAIL placeholder is replaced with on cover
                                    // pages.
                                    Helper.CoverPageReplacements["$COVER_SENDER_EMAIL"] = User.Email;
                                }

                                if (outboundService.features != null)
                                {
                                    // Non-corporate brands can always send. Corporate users follow
                                    // the server's isSendEnabled flag.
                                    if (User.Brand.ToLower() != "corporate")
                                    {
                                        User.IsSendFaxEnabled = true;
                                    }
                                    else
                                    {
                                        User.IsSendFaxEnabled = outboundService.features.isSendEnabled;

                                    }


                                    // Outbound enablement follows only the general storage flag.
                                    // Inbound under the corporate brand additionally needs inbound
                                    // storage.
                                    User.IsOutBoundServiceEnable = outboundService.features.isStorageEnabled;
                                }
                            }
                            else
                            {
                                // Without an outbound service, every outbound-related User field
                                // is reset, so a user who lost the service cannot keep sending
                                // with stale keys or addresses.
                                User.IsOutboundFaxingServiceHasEntries = false;
                                User.OutboundServiceKey = null;
                                User.Emails = new();
                                User.Email = null;
                                User.IsSendFaxEnabled = false;
                            }
                        }

                        // True means a profile was read, even if some optional sections were
                        // absent.
                        return true;
                    }
                }
                else if (securityQuestionResponse.Errors != null && (securityQuestionResponse.Errors?.Count() ?? 0) > 0)
                {
                    App.Current.LogHelper.WriteDebug(traceGUID + " API Error.");
                    foreach (var e in securityQuestionResponse.Errors)
                    {
                        App.Current.LogHelper.WriteError(e.Message, messenger_6_logging.ErrorSeverity.Low);
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ec)
            {
                App.Current.LogHelper.WriteException(ec, messenger_6_logging.ErrorSeverity.Low);
                return false;
            }
        }

        /// <summary>
        /// Requests a password-reset message for a fax number, with an optional brand. Returns the
        /// response data as is, which can be null when the server answers with GraphQL errors only.
        /// Any exception is logged and returned as a response whose message names this method.
        /// </summary>
        public async Task<PasswordForgotResponse> ForgotPassword(string faxNumber, string brand)
        {
            string MethodName = "LoginRepository.ForgotPassword";
            try
            {
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
                var s = new GraphQLRequest
                {
                    Query = @"mutation($faxNum: String!, $brandName: String ) {
                        passwordForgot(faxNumber:$faxNum, brand: $brandName) { ... on PasswordForgot {                            
                                object_type
                                emailSent                            
                         }... on ApiError {
                                object_type
                                code
                                message
                           }
                        }
                    }",
                    Variables = new
                    {
                        faxNum = faxNumber,
                        brandName = brand,
                    }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                var apiresponse = await _client.SendMutationAsync<PasswordForgotResponse>(s);
                // GraphQL-level errors are not inspected here. The caller must handle a null
                // result.
                return apiresponse.Data;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteError(String.Format($"Component:{MethodName}, Error :{ex.Message}, {ex.InnerException}"), messenger_6_logging.ErrorSeverity.Low);
                // The catch wraps the error text in the normal response shape, so callers read one
                // Message field for both server and local failures.
                var response =  new PasswordForgot
                {
                    Message = string.Format("Component:" + MethodName + ", Error: " + ex.Message)
                };

                return new PasswordForgotResponse
                {
                    passwordForgot = response
                };
            }
        }

        /// <summary>
        /// Changes the signed-in user's password. It relies on the bearer header that Login or
        /// RefreshToken installed on the client. As with the other password calls, it returns raw
        /// response data, which may be null, and converts an exception into a response carrying the
        /// error message.
        /// </summary>
        public async Task<PasswordUpdateResponse> ChangePasswordfromSettings(string newPassword, string currentPassword)
        {
            string MethodName = "LoginRepository.ChangePasswordfromSettings";
            try
            {
                var s = new GraphQLRequest
                {
                    Query = @"mutation($newPasswordVal: String!, $currentPasswordVal: String! ) {
                                  passwordUpdate(
                                    newPassword:$newPasswordVal     
                                    currentPassword: $currentPasswordVal) { ... on PasswordUpdate {
                                              object_type
                                              status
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
                        newPasswordVal = newPassword,
                        currentPasswordVal = currentPassword
                    }
                };

                // Unlike the other calls, this one logs neither a trace id nor the endpoint.
                var apiresponse = await _client.SendMutationAsync<PasswordUpdateResponse>(s);
                return apiresponse.Data;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteError(String.Format($"Component:{MethodName}, Error :{ex.Message}, {ex.InnerException}"), messenger_6_logging.ErrorSeverity.Low);
 
                var response = new PasswordUpdate
                {
                    Message = string.Format("Component:" + MethodName + ", Error: " + ex.Message)
                };

                return new PasswordUpdateResponse
                {
                    passwordUpdate = response
                };
            }
        }

        /// <summary>
        /// Completes a reset by sending the fax number, the security code received after
        /// ForgotPassword, the new password twice and an optional brand. Whether the two passwords
        /// match is left to the server.
        /// </summary>
        public async Task<ChangePasswordResponse> ChangePassword(string faxNumber, string token, string newPassword, string confirmPassword, string brand)
        {
            string MethodName = "LoginRepository.ChangePassword";
            try
            {
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + " Started.");
                var s = new GraphQLRequest
                {
                    Query = @"mutation($faxNum: String!, $tokenNumber: String!, $newPasswordVal: String!, $confirmPasswordVal: String!, $brandName: String ) {
                                  passwordVerify(
                                    faxNumber:$faxNum     
                                    securityCode: $tokenNumber
                                    password: $newPasswordVal
                                    confirmPassword: $confirmPasswordVal
                                    brand: $brandName    ) { ... on PasswordVerify {
                                                          object_type
                                                          messageCode
                                                          status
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
                        faxNum = faxNumber,
                        tokenNumber = token,
                        newPasswordVal = newPassword,
                        confirmPasswordVal = confirmPassword,
                        brandName = brand
                    }
                };

                App.Current.LogHelper.WriteDebug(traceGUID + " API call start with " + (_client as GraphQL.Client.Http.GraphQLHttpClient).Options.EndPoint);
                // The result is a PasswordVerify or ApiError payload, told apart by object_type. A
                // null Data is passed through unchanged.
                var apiresponse = await _client.SendMutationAsync<ChangePasswordResponse>(s);
                return apiresponse.Data;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteError(String.Format($"Component:{MethodName}, Error :{ex.Message}, {ex.InnerException}"), messenger_6_logging.ErrorSeverity.Low);
                // The catch path returns only a message. Status and messageCode keep whatever
                // defaults the model gives them.
                var response = new PasswordVerify
                {
                    Message = string.Format("Component:" + MethodName + ", Error: " + ex.Message)
                };

                return new ChangePasswordResponse
                {
                    passwordVerify = response
                };
            }
        }

        /// <summary>
        /// Exchanges the current bearer token for a new one through the already-authenticated
        /// client. On success it stores the token and replaces the client's headers the same way
        /// Login does, but it does not reload the user or change LogInTime. The return values
        /// follow Login: the payload, null when there is no data, or a failed model on exception.
        /// </summary>
        public async Task<BaseResponseModel> RefreshToken()
        {
            try
            {
                string traceGUID = Guid.NewGuid().ToString();
                App.Current.LogHelper.WriteDebug(traceGUID + "Refresh token called.");
                var s = new GraphQLRequest
                {
                    Query = @"
                            mutation{
                            refreshToken{
                    ... on Authenticate {
                                            token
                                            object_type
                                        }
                    ... on ApiError {
                                       code
                                       message
                                       object_type
                                    }             
                       }
                    }"
                };

                var response = await _client.SendMutationAsync<RefreshTokenResponseModel>(s);
                if (response.Data != null)
                {
                    // An ApiError is logged and still returned, so the caller must check
                    // object_type or Message. The old token and header remain in place.
                    if (response.Data.refreshToken.object_type == "API_ERROR")
                    {
                        App.Current.LogHelper.WriteError(response.Data.refreshToken.Message, messenger_6_logging.ErrorSeverity.Low);
                    }
                    else if (response.Data.refreshToken.object_type == "Authenticate")
                    {
                        // The new token is stored before the header is rebuilt, because the header
                        // value is read back through Credentials.GetToken.
                        Credentials.SetToken(response.Data.refreshToken.token!);
                        (_client as GraphQL.Client.Http.GraphQLHttpClient).HttpClient.DefaultRequestHeaders.Clear();
                        (_client as GraphQL.Client.Http.GraphQLHttpClient).HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", Credentials.GetToken());
                    }

                    App.Current.LogHelper.WriteDebug(traceGUID + "get refresh token Successful.");
                    // The success message is logged for both union branches. The payload's
                    // object_type is the only sign of which one arrived.
                    return response.Data.refreshToken;
                }
                else if (response.Errors != null && (response.Errors?.Count() ?? 0) > 0)
                {
                    App.Current.LogHelper.WriteDebug(traceGUID + " API Error.");
                    foreach (var e in response.Errors)
                    {
                        App.Current.LogHelper.WriteError(e.Message, messenger_6_logging.ErrorSeverity.Low);
                    }
                }
                // Only a response without data ends up here, after any GraphQL errors have been
                // logged.
                return null;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Low);
                return new BaseResponseModel { Message = ex.Message, IsSuccess = false };
            }
        }
    }
}
