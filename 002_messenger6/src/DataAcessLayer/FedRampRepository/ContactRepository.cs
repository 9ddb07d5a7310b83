/*
 * Talks to the contacts REST service's address book over one HttpClient, to add, list, count,
 * read, edit and delete contacts. Each request method first resets the client's default headers
 * with a fresh bearer token from Credentials. It then blocks on the async HTTP call with .Result,
 * so the work is synchronous even where a Task is returned. Replies are read as JSON, and the
 * request methods catch their own exceptions, log them through the shared LogHelper, and return
 * null, false or a model with error_flag set. A 401 or 403 also broadcasts a TokenExpiredMessage
 * through WeakReferenceMessenger before that fallback. GetContactList builds screen pages from the
 * fixed 100-contact service pages that GetFedrampContacts fetches, and adds a total from
 * GetFedrampContactsCount.
 */
using messenger_6.Common;
using messenger_6.DataAcessLayer.FaxClientRepository;
using messenger_6.Model;
using messenger_6.Model.API;
using System;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6_logging;
using ContactResponseModel = messenger_6.Model.ContactResponseModel;
using ContactSingleResponseModel = messenger_6.Model.ContactSingleResponseModel;

namespace messenger_6.DataAcessLayer.FedRampRepository
{
    /// <summary>
    /// One instance owns one HttpClient and reuses it for every request, so headers set by one
    /// method stay on the client until the next method clears them.
    /// </summary>
    public class ContactRepository : IContactRepository
    {
        /// <summary>
        /// Sent to the service as page_size and also used by GetContactList to turn an offset into
        /// a page number and a skip within that page; both uses rely on the same value.
        /// </summary>
        const int contactListPageLength = 100;
        HttpClient client;
        LogHelper _logHelper;
        public ContactRepository()
        {
            this.client = new HttpClient();
            // The log helper is captured once from the running App, so App.Current must already be
            // set up when the repository is constructed.
            _logHelper = App.Current.LogHelper;
            // Every request path below is relative, so it resolves against this BaseAddress taken
            // from Helper.GetEntApiURL.
            client.BaseAddress = new Uri(messenger_6.Common.Helper.GetEntApiURL());
        }
        /// <summary>
        /// Posts a new contact and returns the service's parsed reply. It returns null on a
        /// non-success status, an empty reply body, a network or JSON error, or an expired token.
        /// </summary>
        public IAddContactResponseModel AddContact(IContactRequestModel request)
        {
            string Component = "ContactRepository.AddContact";
            try
            {
                // Headers are cleared first because the client is shared by all methods; without
                // this, each call would add another Authorization and Accept value. The token is
                // read fresh on each call, so a renewed login takes effect at once.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The request is sent as CreateContactRequestModel, and .Result blocks the calling
                // thread until the reply arrives; a failure surfaces as an AggregateException that
                // the outer catch handles.
                var response = client.PostAsJsonAsync("addressbook/contacts/", request as CreateContactRequestModel).Result;
                if (response.IsSuccessStatusCode)
                {
                    CreateContactRsponseModel result = response.Content
                   .ReadFromJsonAsync<CreateContactRsponseModel>().Result;

                    // A success whose body parses to null falls through to the final return null.
                    if (result != null)
                    {
                        return result;
                    }
                }
                else
                {
                    // 401 and 403 are handled alike, as an expired or rejected token.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        // The error body may be missing or not JSON; if reading or serializing it
                        // fails, the exception message and the status code are logged instead.
                        try
                        {
                            CreateContactRsponseModel result = response.Content.ReadFromJsonAsync<CreateContactRsponseModel>().Result;
                            string ErrorsString = JsonSerializer.Serialize(result.errors);
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        // This exception is raised inside the outer try, so the catch at the end
                        // logs it and the method still returns null; the messenger send above is
                        // the only outward signal of the expiry.
                        throw new Exception("Token Expired.");
                    }

                    // For any other failure, the service's errors list is logged if the body
                    // parses; otherwise only the status code is logged.
                    try
                    {
                        CreateContactRsponseModel result = response.Content.ReadFromJsonAsync<CreateContactRsponseModel>().Result;
                        string ErrorsString = JsonSerializer.Serialize(result.errors);
                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    return null;

                }

                return null;
            }
            catch (Exception ex)
            {
                // Also reached by the "Token Expired." exception and by failures inside .Result,
                // which arrive wrapped in AggregateException.
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// One page of the address book in the fax service's list form. The service pages by
        /// 100 contacts: pages are read from the one holding offset until the requested part is
        /// gathered or a page comes back short, so a screen page may span two service pages.
        /// </summary>
        public Task<ContactListResponseModel> GetContactList(int recPerPage, int offset, contactSortBy sortBy, SortDirection sortingDirection)
        {
            List<ContactRequestModel> read = new List<ContactRequestModel>();
            // pageIndex counts from 1, so offset 0 starts at page 1 and offset 250 at page 3. The
            // loop needs offset % 100 + recPerPage items, because the first page read also holds
            // the contacts before offset. For example, offset 190 with recPerPage 20 starts at
            // page 2 and needs 110 items, so page 2 (100 items) and then page 3 are read.
            for (int pageIndex = offset / contactListPageLength + 1; read.Count < offset % contactListPageLength + recPerPage; pageIndex++)
            {
                ContactResponseModel page = GetFedrampContacts(pageIndex);
                // Any failed page aborts the whole list with code 500 and the service's error
                // message, or a fixed key when there is none; pages already read are dropped.
                if (page == null || page.error_flag || page.contacts == null)
                {
                    return Task.FromResult(new ContactListResponseModel { ContactList = new ContactList { Code = "500", Message = page?.error_message ?? "FAILED_TO_FETCH_CONTACTS" } });
                }
                read.AddRange(page.contacts);
                // A page shorter than 100 is the last one, so reading stops. If page 3 in the
                // example held only 5 contacts, read would have 105, and skipping 90 and taking 20
                // would leave 15 contacts for the screen.
                if (page.contacts.Count < contactListPageLength)
                {
                    break;
                }
            }
            // Skipping offset % 100 drops the contacts that come before offset on the first page
            // read (90 for offset 190). The service's field names are then mapped to the API
            // model's names.
            var contacts = read.Skip(offset % contactListPageLength).Take(recPerPage).Select(contact => new messenger_6.Model.API.ContactResponseModel
            {
                contactId = contact.contact_id,
                firstName = contact.first_name,
                lastName = contact.last_name,
                company = contact.company,
                fax = contact.fax_number,
                email = contact.email_address
            }).ToList();
            // The total comes from a separate count request made after the pages are read, and
            // that response's error_flag is not consulted. pageStartIndex and pageSize repeat the
            // arguments as strings, and Task.FromResult wraps work that is already finished.
            return Task.FromResult(new ContactListResponseModel { ContactList = new ContactList { contacts = contacts, totalRecords = GetFedrampContactsCount().contacts_count.ToString(), pageStartIndex = offset.ToString(), pageSize = recPerPage.ToString() } });
        }

        /// <summary>
        /// Asks the service for the number of contacts. Returns the parsed count with error_flag
        /// cleared, or an empty response with error_flag set on any failure.
        /// </summary>
        public ContactCountResponse GetFedrampContactsCount()
        {
            string Component = "ContactRepository.GetFedrampContactsCount";
            try
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                HttpResponseMessage response = client.GetAsync(
                    "addressbook/contacts/count"
                ).Result;
                if (response.IsSuccessStatusCode)
                {
                    ContactCountResponse result = response.Content
                        .ReadFromJsonAsync<ContactCountResponse>().Result;

                    // Overrides whatever the body held, so callers can rely on error_flag alone;
                    // an empty body makes this line throw, which ends in the outer catch.
                    result.error_flag = false;
                    return result;
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        try
                        {
                            ContactCountResponse result = response.Content.ReadFromJsonAsync<ContactCountResponse>().Result;

                            string ErrorsString = JsonSerializer.Serialize(result.errors);
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        // Caught by the outer catch, which returns an error-flagged response; the
                        // messenger send is the only outward sign of the expiry.
                        throw new Exception("Token Expired.");
                    }

                    // The error response is built before logging, so the result is the same
                    // whether or not the error body can be read.
                    var response2 = new ContactCountResponse();
                    response2.error_flag = true;
                    try
                    {
                        ContactCountResponse result = response.Content
                        .ReadFromJsonAsync<ContactCountResponse>().Result;

                        string ErrorsString = JsonSerializer.Serialize(result.errors);
                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }

                    return response2;
                }

            }
            catch (Exception ex)
            {
                // Network failures, unreadable success bodies and the token exception all end here
                // with error_flag set.
                var response2 = new ContactCountResponse();
                response2.error_flag = true;
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return response2;
            }
        }
        /// <summary>
        /// Reads one service page of contacts, sorted by first_name on the service side, with
        /// pageIndex counted from 1 as GetContactList supplies it. Returns the parsed page with
        /// error_flag cleared, or a model with only error_flag set when the request, the status or
        /// the body fails.
        /// </summary>
        public ContactResponseModel GetFedrampContacts(int pageIndex)
        {
            string Component = "ContactRepository.GetFedrampContacts";
            try
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // page_size uses the same constant as GetContactList's offset arithmetic, so a
                // page of fewer than that many contacts marks the end of the list.
                HttpResponseMessage response = client.GetAsync(
                  "addressbook/contacts?page_number=" + pageIndex.ToString() + "&page_size=" + contactListPageLength.ToString() + "&sort_criteria=first_name" 
                ).Result;
                if (response.IsSuccessStatusCode)
                {
                    ContactResponseModel result = response.Content
                        .ReadFromJsonAsync<ContactResponseModel>().Result;
                    // Overrides any flag value in the body so that a successful page reads as
                    // success; an empty body throws here and is turned into an error-flagged model
                    // below.
                    result.error_flag = false;

                    return result;
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        try
                        {
                            ContactResponseModel result = response.Content.ReadFromJsonAsync<ContactResponseModel>().Result;

                            string ErrorsString = JsonSerializer.Serialize(result.errors);
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        throw new Exception("Token Expired.");
                    }

                    var response2 = new ContactResponseModel();
                    response2.error_flag = true;
                    try
                    {
                        ContactResponseModel result = response.Content.ReadFromJsonAsync<ContactResponseModel>().Result;

                        string ErrorsString = JsonSerializer.Serialize(result.errors);
                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    return response2;
                }

            }
            catch (Exception ex)
            {
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Returning a model rather than null lets GetContactList read error_flag without a
                // separate null case.
                return new ContactResponseModel() { error_flag = true };
            }
        }
        /// <summary>
        /// Deletes a contact by id and returns true only for a success status. Any other status, a
        /// network error or an expired token gives false.
        /// </summary>
        public bool DeleteContact(string contactId)
        {
            string Component = "ContactRepository.DeleteContact";
            try
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // contactId is appended to the path as given.
                HttpResponseMessage response = client.DeleteAsync(
                    "addressbook/contacts/" + contactId
                ).Result;
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        try
                        {
                            // The error body is read with the create-contact reply model, which is
                            // used here only for its errors list.
                            var result = response.Content.ReadFromJsonAsync<CreateContactRsponseModel>().Result;
                            string ErrorsString = JsonSerializer.Serialize(result.errors);
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        // Caught by the outer catch below, so the caller receives false.
                        throw new Exception("Token Expired.");
                    }

                    try
                    {
                        CreateContactRsponseModel result = response.Content.ReadFromJsonAsync<CreateContactRsponseModel>().Result;
                        string ErrorsString = JsonSerializer.Serialize(result.errors);
                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    // Every non-success status other than 401 and 403 yields false after logging.
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
        /// <summary>
        /// Sends the whole contact with PUT and returns the service's reply as a
        /// ContactResponseModel with error_flag cleared, or an error-flagged model on failure.
        /// </summary>
        public IEditContactResponseModel EditContact(IEditContactRequestModel request, string contactId)
        {
            string Component = "ContactRepository.EditContact";
            try
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The request must be a ContactRequestModel, because its contact_id forms the path
                // and the object itself is the body. Any other type makes the cast null, so
                // reading contact_id throws and the catch returns an error-flagged result.
                HttpResponseMessage response = client.PutAsJsonAsync(
                    "addressbook/contacts/" + (request as ContactRequestModel).contact_id, (request as ContactRequestModel)
                ).Result;
                if (response.IsSuccessStatusCode)
                {
                    ContactResponseModel result = response.Content
                        .ReadFromJsonAsync<ContactResponseModel>().Result;

                    // An empty success body throws here and ends in the outer catch with
                    // error_flag set.
                    result.error_flag = false;

                    return result;
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        //cannot edit the contact
                        try
                        {
                            ContactResponseModel result = response.Content.ReadFromJsonAsync<ContactResponseModel>().Result;
                            string ErrorsString = JsonSerializer.Serialize(result.errors);
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        throw new Exception("Token Expired.");
                    }

                    // Built before the error body is read, so a failed read still returns the
                    // flagged model.
                    var response2 = new ContactResponseModel();
                    response2.error_flag = true;
                    try
                    {
                        ContactResponseModel result = response.Content.ReadFromJsonAsync<ContactResponseModel>().Result;

                        string ErrorsString = JsonSerializer.Serialize(result.errors);
                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {ErrorsString}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    return response2;
                }

            }
            catch (Exception ex)
            {
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return new ContactResponseModel() { error_flag = true };
            }
        }

        /// <summary>
        /// Fetches one contact by id. The reply model carries error_flag, cleared on success and
        /// set on every failure path.
        /// </summary>
        public IContactResponseModel GetSingleContact(string contactId)
        {
            string Component = "ContactRepository.GetSingleContact";
            try
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Credentials.GetToken());
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                HttpResponseMessage response = client.GetAsync(
                    "addressbook/contacts/" + contactId
                ).Result;
                if (response.IsSuccessStatusCode)
                {
                    ContactSingleResponseModel result = response.Content
                        .ReadFromJsonAsync<ContactSingleResponseModel>().Result;


                    // An empty success body makes this line throw, and the catch turns that into
                    // an error-flagged result.
                    result.error_flag = false;
                    return result;
                }
                else
                {

                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        try
                        {
                            ContactSingleResponseModel result = response.Content.ReadFromJsonAsync<ContactSingleResponseModel>().Result;

                            // The whole reply object is interpolated here, so the log shows its
                            // ToString text rather than a serialized errors list.
                            _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {result}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            _logHelper.WriteError("Component:" + Component + ", Error :" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                        //token expired. Navigate to login screen
                        WeakReferenceMessenger.Default.Send(new TokenExpiredMessage(new object()));
                        throw new Exception("Token Expired.");
                    }

                    // Built before logging, so the caller gets error_flag set whether or not the
                    // body below can be read.
                    var response2 = new ContactSingleResponseModel();
                    response2.error_flag = true;
                    try
                    {
                        ContactSingleResponseModel result = response.Content.ReadFromJsonAsync<ContactSingleResponseModel>().Result;

                        _logHelper.WriteError($"Component:{Component}, Status Code: {response.StatusCode.ToString()}, Error: {result}", ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    catch
                    {
                        _logHelper.WriteError("Component:" + Component + ", Status Code " + response.StatusCode.ToString(), ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }

                    return response2;
                }

            }
            catch (Exception ex)
            {
                _logHelper.WriteError("Component:" + Component + ", Message:" + ex.Message, ErrorSeverity.Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Also reached by the "Token Expired." exception thrown above, so an expired token
                // returns the same flagged model as a network error.
                return new ContactSingleResponseModel() { error_flag = true };
            }
        }
    }
}
