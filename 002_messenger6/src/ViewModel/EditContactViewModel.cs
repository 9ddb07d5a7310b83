/*
 * Backs the edit-contact screen. It loads one contact from the contact service into a
 * brand-specific form model, lets the user change it, and sends the edit back. The brand read from
 * AppSettingsService decides, in the constructor and again in each load and save, which response
 * types, casts and success checks apply. Service calls run on Task.Run between progress-bar show
 * and hide messages sent through WeakReferenceMessenger, and failures surface through ErrorMessage
 * or a message box. LoadContactData must run before a save, because it fills SelectedId, which the
 * save and the ralbevo duplicate check both rely on.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using sollarel.Model.API;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.ViewModel.Common;
using messenger_6_logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo so that WPF bindings can ask for a validation message per
    /// property. Only SelectedCountryCode is checked here; the form fields are validated through
    /// Contact.Validate in the save path.
    /// </summary>
    public class EditContactViewModel : ValidationBase, IDataErrorInfo
    {
        #region Variables
        /// <summary>
        /// Id of the contact being edited, filled from the load response. The save sends it to the
        /// service, and the duplicate check uses it to skip the contact itself.
        /// </summary>
        private string _selectedId;
        private AddUpdateContactViewModel _contact;
        private RelayCommand _saveCommand;
        private RelayCommand _cancelCommand;
        private string _errorMessage;
        /// <summary>
        /// Injected through the constructor. Every load, edit, count and page fetch goes through
        /// it, and its results are cast to the brand's concrete response types.
        /// </summary>
        private IContactService _contactService;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the form model, the two commands and the country list. Filling the form is a
        /// separate call to LoadContactData.
        /// </summary>
        public EditContactViewModel(IContactService contactService)
        {
            LogHelper.WriteDebug("EditContactViewModel constructor called");
            _contactService = contactService;
            // The brand decides the concrete contact type. The ralbevo branches later cast
            // Contact to AddUpdateContactFedrampViewModel, which works only because it is created
            // here. Any other brand leaves Contact null.
            if (AppSettingsService.Brand == Brand.zenberex)
            {
                Contact = new AddUpdateContactViewModel();
                SelectedBrand = Brand.zenberex;
            }
            else if (AppSettingsService.Brand == Brand.ralbevo)
            {
                Contact = new AddUpdateContactFedrampViewModel();
                SelectedBrand = Brand.ralbevo;
            }
            _saveCommand = new RelayCommand(UpdateContactExecute);
            _cancelCommand = new(CancelCommandExecute);
            ErrorMessage = string.Empty;
            // Order matters here. SelectedCountryCode's setter writes Contact.FaxNumber, so
            // Contact must already exist when the first country is selected. That selection also
            // prefills or clears the fax field.
            CountryCodeList = Helper.GetCountryCodeList();
            SelectedCountryCode = CountryCodeList.FirstOrDefault();
        }
        #endregion

        #region methods
        private Country selectedCountryCode;
        /// <summary>
        /// Binging for SelectedCountryCode
        /// </summary>
        public Country SelectedCountryCode
        {
            get { return selectedCountryCode; }
            // Besides notifying, the setter rewrites the fax field. A country whose Key is not 0
            // puts its CountryCodeNumber into Contact.FaxNumber, while Key 0, the value the
            // indexer rejects, empties it. Any fax typed before a country change is therefore
            // replaced.
            set
            {
                selectedCountryCode = value;
                OnPropertyChanged(nameof(SelectedCountryCode));
                if (selectedCountryCode.Key != 0)
                {
                    Contact.FaxNumber = selectedCountryCode.CountryCodeNumber;
                }
                if (selectedCountryCode.Key == 0)
                {
                    Contact.FaxNumber = String.Empty;
                }
            }
        }

        private List<Country> countryCodeList;
        /// <summary>
        /// Binding for Countrycode dropdown list
        /// </summary>
        public List<Country> CountryCodeList
        {
            get { return countryCodeList; }
            set
            {
                SetProperty(ref countryCodeList, value);
            }
        }
        /// <summary>
        /// Gets or sets the selected ID.
        /// </summary>
        /// <value>The selected identifier.</value>
        public string SelectedId
        {
            get { return _selectedId; }
            set { _selectedId = value; }
        }

        /// <summary>
        /// Gets or sets the contact.
        /// </summary>
        /// <value>The contact.</value>
        public AddUpdateContactViewModel Contact
        {
            get
            {
                return _contact;
            }
            set
            {
                _contact = value;
            }
        }
        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public RelayCommand SaveCommand
        {
            get { return _saveCommand; }
            set { _saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public RelayCommand CancelCommand
        {
            get { return _cancelCommand; }
            set { _cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Set once in the constructor from the application brand. The load and save paths read
        /// AppSettingsService.Brand directly rather than this property.
        /// </summary>
        public Brand SelectedBrand { get; set; }
        #endregion

        #region Validation
        /// <summary>
        /// Gets the last validation error.
        /// </summary>
        public string Error { get; private set; }
        /// <summary>
        /// Validation for country code
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                // Reset on every query, so only a SelectedCountryCode query with Key 0 can leave a
                // message here, and a later query for another column clears it.
                Error = null;
                if (columnName == nameof(SelectedCountryCode))
                {
                    if (selectedCountryCode.Key == 0)
                    {
                        Error = Helper.GetLocalizeString("SelectCountryCodeErrorMsg");
                    }
                }
                // Null tells WPF the value is valid; a non-null string marks the bound control as
                // in error.
                return Error;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads the contact data.
        /// </summary>
        /// <param name="selectedId">The selected identifier.</param>
        public async void LoadContactData(string selectedId)
        {
            // Because the method is async void, it cannot report failure to its caller. The catch
            // below turns any exception into ErrorMessage and hides the progress bar. The service
            // fetches by the selectedId parameter, while the SelectedId property is set only from
            // the response.
            try
            {
                LogHelper.WriteDebug("EditContactViewModel LoadContactData method called");
                // Clears any message left by an earlier attempt before the fetch starts.
                ErrorMessage = string.Empty;
                if (AppSettingsService.Brand == Brand.zenberex)
                {
                    LogHelper.WriteDebug("EditContactViewModel LoadContactData method zenberex brand type selected");
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("GettingContactBusyIndicator_Msg") }));
                    messenger_6.Model.API.ContactSingleResponseModel response = null;
                    // The blocking service call runs on a thread-pool thread while the progress
                    // bar shows. Its result comes back through the captured local.
                    await Task.Run(() =>
                    {
                        LogHelper.WriteDebug("EditContactViewModel LoadContactData method being fetch GetSingleContact called");
                        // The two brands use different classes that share the name
                        // ContactSingleResponseModel, one in messenger_6.Model.API and one in
                        // messenger_6.Model. This cast picks the zenberex one, so a different
                        // returned type throws InvalidCastException into the catch.
                        response = (messenger_6.Model.API.ContactSingleResponseModel)_contactService.GetSingleContact(selectedId);
                    });
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));

                    LogHelper.WriteDebug("EditContactViewModel LoadContactData method being fetch GetSingleContact call completed");
                    // Success means Code and Message are both null. A response with only one of
                    // them set matches neither this check nor the error check below, and leaves
                    // both the form and ErrorMessage unchanged.
                    if (response != null && response.contactSingle.Code == null && response.contactSingle.Message == null)
                    {
                        Contact.FirstName = response.contactSingle.contact.firstName;
                        Contact.LastName = response.contactSingle.contact.lastName;
                        // The country is assigned before the fax because its setter overwrites
                        // Contact.FaxNumber; assigning the fax afterwards keeps the stored number.
                        // Codes are compared case-insensitively through ToLower, and a null
                        // countryCode falls back to the first list entry.
                        SelectedCountryCode = response.contactSingle.contact.countryCode != null ? CountryCodeList.Where(s => s.Code.ToLower() == response.contactSingle.contact.countryCode.ToLower()).FirstOrDefault() : CountryCodeList.FirstOrDefault();
                        // Only digits are kept, so a stored fax of "(12) 345-67" becomes
                        // "1234567".
                        Contact.FaxNumber = new string(response.contactSingle.contact.fax.Where(char.IsDigit).ToArray());
                        Contact.Company = response.contactSingle.contact.company;
                        Contact.EmailAddress = response.contactSingle.contact.email;
                        SelectedId = response.contactSingle.contact.contactId;
                    }
                    if (response != null && response.contactSingle.Code != null && response.contactSingle.Message != null)
                    {
                        // Joins the localized labels with the server's code and message, separated
                        // by single spaces.
                        ErrorMessage = $"{Helper.GetLocalizeString("FailedToLoadContact_Msg")} {Helper.GetLocalizeString("ErrorCode_Msg")} {response.contactSingle.Code} {Helper.GetLocalizeString("ErrorMessage_Msg")} {response.contactSingle.Message} {Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }
                else if (AppSettingsService.Brand == Brand.ralbevo)
                {
                    LogHelper.WriteDebug("EditContactViewModel LoadContactData method ralbevo brand type selected");
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("GettingContactBusyIndicator_Msg") }));
                    messenger_6.Model.ContactSingleResponseModel response = null;
                    await Task.Run(() =>
                    {
                        LogHelper.WriteDebug("EditContactViewModel LoadContactData method being fetch GetSingleContact called");
                        response = (messenger_6.Model.ContactSingleResponseModel)_contactService.GetSingleContact(selectedId);
                    });
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));

                    LogHelper.WriteDebug("EditContactViewModel LoadContactData method being fetch GetSingleContact call completed");
                    // A ralbevo load succeeds only when there is no error flag and a contact id
                    // is returned.
                    if (response != null && !response.error_flag && response.contact_id != null)
                    {
                        // Title, Location and PhoneNumber exist only on the ralbevo form type, so
                        // they are filled through this typed reference.
                        var contact = (AddUpdateContactFedrampViewModel)Contact;
                        contact.Title = response.title;
                        contact.FirstName = response.first_name;
                        contact.LastName = response.last_name;
                        contact.FaxNumber = new string(response.fax_number.Where(char.IsDigit).ToArray());
                        contact.Company = response.company;
                        contact.EmailAddress = response.email_address;
                        contact.Location = response.location;
                        contact.PhoneNumber = response.phone_number;
                        SelectedId = response.contact_id;
                    }
                    // An error flag gives a generic failure message with no code. A response with
                    // no error flag and a null contact_id matches neither branch and changes
                    // nothing.
                    if (response != null && response.error_flag)
                    {
                        ErrorMessage = Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + Helper.GetLocalizeString("ReviewLogs_Msg");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                ErrorMessage = Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + Helper.GetLocalizeString("ReviewLogs_Msg");
                // Hides the progress bar in case the exception arrived between the show and hide
                // messages above.
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));
            }
        }

        /// <summary>
        /// Updates the contact execute.
        /// </summary>
        private async void UpdateContactExecute()
        {
            // Runs from SaveCommand. The brand decides both the request shape and how duplicates
            // are found. Zenberex sends ContactParams and reads the server's code and message.
            // Ralbevo checks duplicates locally first and then reads an error flag.
            try
            {
                LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method called");
                ErrorMessage = string.Empty;
                // Contact is null for any brand other than the two handled, and then nothing is
                // saved.
                if (Contact != null)
                {
                    Contact.Validate();
                    if (!Contact.IsValid)
                    {
                        if (AppSettingsService.Brand == Brand.zenberex)
                        {
                            // Error holds the last indexer result. A non-empty value, such as the
                            // missing-country message, ends the save before any service call or
                            // progress bar.
                            if (!string.IsNullOrEmpty(Error))
                            {
                                return;
                            }
                            LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method zenberex brand type selected");
                            WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("UpdatingContactBusyIndicator_Msg") }));
                            IEditContactResponseModel response = null;
                            await Task.Run(() =>
                            {
                                LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method update contact being called");
                                // Empty names are sent as null and other names are trimmed;
                                // company, email and fax go as typed. The country code comes from
                                // the selected Country, and SelectedId is passed as the separate
                                // id argument.
                                response = _contactService.EditContact(new ContactParams()
                                {
                                    firstName = string.IsNullOrEmpty(Contact.FirstName) ? null : Contact.FirstName.Trim(),
                                    lastName = string.IsNullOrEmpty(Contact.LastName) ? null : Contact.LastName.Trim(),
                                    company = Contact.Company,
                                    email = Contact.EmailAddress,
                                    countryCode = selectedCountryCode.Code,
                                    fax = Contact.FaxNumber
                                }, SelectedId);
                            });
                            WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));

                            LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method update executed");
                            // Code and Message both null means success, and the address book opens
                            // with the success text. The two checks below each require a non-null
                            // Code, so they cannot also fire on a successful response.
                            if (response != null && (response as ContactEditResponseModel).contactUpdate.Code == null && (response as ContactEditResponseModel).contactUpdate.Message == null)
                            {
                                WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(Helper.GetLocalizeString("SuccessfulUpdatedContact_Msg")));
                            }
                            if (response != null)
                            {
                                // Only the exact pair of code "404" and message
                                // "DUPLICATE_CONTACT" gets the duplicate text. Any other pair with
                                // both code and message set gets the generic failure text.
                                if ((response as ContactEditResponseModel).contactUpdate.Code == "404" && (response as ContactEditResponseModel).contactUpdate.Message == "DUPLICATE_CONTACT")
                                {
                                    ErrorMessage = Helper.GetLocalizeString("Contact_DuplicateRecordMsgError");
                                }
                                else if ((response as ContactEditResponseModel).contactUpdate.Code != null && (response as ContactEditResponseModel).contactUpdate.Message != null)
                                {
                                    ErrorMessage = Helper.GetLocalizeString("FailedToUpdateContact_Msg");
                                }
                            }
                        }
                        else if (AppSettingsService.Brand == Brand.ralbevo)
                        {
                            LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method ralbevo brand type selected");
                            // For ralbevo, duplicates are detected on the client by downloading
                            // every contact before saving. For zenberex, the server reports them.
                            if (await ValidateDuplicateContact(Contact.FirstName, Contact.LastName, Contact.FaxNumber))
                            {
                                ErrorMessage = Helper.GetLocalizeString("Contact_DuplicateRecordMsg_Text");
                            }
                            else
                            {
                                IEditContactResponseModel response = null;
                                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("UpdatingContactBusyIndicator_Msg") }));
                                await Task.Run(() =>
                                {
                                    LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method method update contact being called");
                                    var contact = (AddUpdateContactFedrampViewModel)Contact;
                                    // Unlike zenberex, the ralbevo request carries the id inside
                                    // contact_id, and the second argument is string.Empty. An
                                    // empty phone number is sent as null; the other fields go as
                                    // entered, without trimming.
                                    response = _contactService.EditContact(new messenger_6.Model.ContactRequestModel()
                                    {
                                        contact_id = SelectedId,
                                        first_name = contact.FirstName,
                                        last_name = contact.LastName,
                                        company = contact.Company,
                                        location = contact.Location,
                                        fax_number = contact.FaxNumber,
                                        phone_number = string.IsNullOrEmpty(contact.PhoneNumber) ? null : contact.PhoneNumber,
                                        email_address = contact.EmailAddress,
                                        title = contact.Title
                                    }, string.Empty);
                                });
                                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));

                                LogHelper.WriteDebug("EditContactViewModel UpdateContactExecute method update executed");
                                if (response != null && !(response as messenger_6.Model.ContactResponseModel).error_flag)
                                {
                                    WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(Helper.GetLocalizeString("SuccessfulUpdatedContact_Msg")));
                                }
                                // A null response and a flagged one are both reported through
                                // MessageBoxService, not ErrorMessage, and the screen stays open.
                                if (response == null || (response as messenger_6.Model.ContactResponseModel).error_flag)
                                {
                                    MessageBoxService.Show("FailedToUpdateContact_Msg");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                ErrorMessage = Helper.GetLocalizeString("ExceptionOccurOnEditContact_Msg");
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));
            }
        }

        /// <summary>
        /// Cancels the command execute.
        /// </summary>
        private void CancelCommandExecute()
        {
            // Sends the same navigation message as a successful save, but passes null where a save
            // passes its success text. Nothing is saved.
            try
            {
                LogHelper.WriteDebug("EditContactViewModel CancelCommandExecute method called");
                WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(null));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                ErrorMessage = Helper.GetLocalizeString("FailedToNavigateContactView_Msg");
            }
        }

        /// <summary>
        /// Validates the duplicate contact.
        /// </summary>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="faxNumber">The fax number.</param>
        /// <returns>System.Boolean.</returns>
        private async Task<bool> ValidateDuplicateContact(string firstName, string lastName, string faxNumber)
        {
            // Downloads every contact through GetContacts on a worker thread. Reports whether a
            // different contact has the same first name, last name and fax digits.
            try
            {
                LogHelper.WriteDebug("EditContactViewModel ValidateDuplicateContact method called");
                bool isDuplicateContactData = false;
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("ValidatingDuplicateContactsBusyIndicator_Msg") }));
                List<ContactViewModel> contacts = new List<ContactViewModel>();
                await Task.Run(() =>
                {
                    // GetContacts returns an empty list on any fetch failure. This method then
                    // reports that as no duplicate, so the save goes ahead.
                    contacts = GetContacts();
                });
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));

                if (contacts.Any())
                {
                    // The contact being edited is excluded by id, so saving it with unchanged
                    // values does not match itself.
                    var contactsExceptSelectedContact = contacts.Where(x => x.ContactId != SelectedId);
                    // Names are compared case-insensitively through ToLower, and fax numbers by
                    // digits only. For example, "Ann" matches "ann", and "(12) 345" matches
                    // "12345". A null name or fax on either side throws NullReferenceException,
                    // which goes to the catch below.
                    isDuplicateContactData = contactsExceptSelectedContact.Where(c => c.FirstName.ToLower() == firstName.ToLower()
                        && c.LastName.ToLower() == lastName.ToLower()
                        && GetFaxNumberWithoutFormatting(c.FaxNumber.ToLower()) == GetFaxNumberWithoutFormatting(faxNumber.ToLower())).Any();
                }
                return isDuplicateContactData;
            }
            catch (Exception)
            {
                // Hides the busy indicator before rethrowing, so the caller's catch runs with the
                // bar already gone.
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false, Message = string.Empty }));
                throw;
            }
        }

        /// <summary>
        /// Gets the fax number without formatting.
        /// </summary>
        /// <param name="faxNumber">The fax number.</param>
        /// <returns>System.String.</returns>
        private string GetFaxNumberWithoutFormatting(string faxNumber)
        {
            // Keeps only the characters for which char.IsDigit is true, dropping spaces, plus
            // signs and brackets: "+12 34" gives "1234".
            return new string(faxNumber.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Gets all ralbevo contacts, ordered by first name.
        /// </summary>
        private List<ContactViewModel> GetContacts()
        {
            // Runs on a worker thread started by ValidateDuplicateContact. It asks for the total
            // count first, then fetches pages of up to MAX_RESULTS contacts and gathers them.
            LogHelper.WriteDebug("EditContactViewModel GetContacts method called");
            ErrorMessage = string.Empty;
            ContactCountResponse contactCountResponse = _contactService.GetFedrampContactsCount();
            if (!contactCountResponse.error_flag && contactCountResponse.addressbook_id != null)
            {
                const int MAX_RESULTS = 100;
                List<ContactViewModel> resultContacts = new List<ContactViewModel>();
                int contactCount = contactCountResponse.contacts_count;
                // The number of rounds is the count divided by 100, rounded up. For example, 250
                // contacts give 2 + 1 = 3 rounds, 200 give exactly 2, and 0 gives no fetch and an
                // empty list.
                int quotient = contactCount / MAX_RESULTS;
                int remainder = contactCount % MAX_RESULTS == 0 ? 0 : 1;
                int ralbevoContactsFetchRound = quotient + remainder;
                // To Get Contacts based on MAX_RESULTS which is 100
                for (int i = 0; i < ralbevoContactsFetchRound; i++)
                {
                    // Page numbers passed to the service start at 1, so the rounds ask for pages
                    // 1, 2, 3 and so on.
                    var response = _contactService.GetFedrampContactsData(i + 1);
                    if (response != null && !response.error_flag)
                    {
                        response.contacts.ForEach(c => resultContacts.Add(c));
                    }
                    else
                    {
                        // A single failed page discards every contact gathered so far and yields
                        // an empty list along with the fetch error text.
                        ErrorMessage = Helper.GetLocalizeString("FailedToFetchContact_Msg");
                        return new List<ContactViewModel>();
                    }
                }
                LogHelper.WriteDebug("EditContactViewModel GetContacts method executed entire");
                // The combined pages are sorted by first name before returning.
                return resultContacts.OrderBy(x => x.FirstName).ToList();
            }
            else if (contactCountResponse.error_flag)
            {
                // A count response with no error flag but a null addressbook_id skips both
                // branches and returns an empty list with no message.
                ErrorMessage = Helper.GetLocalizeString("FailedToFetchContactCount_Msg");
            }
            return new List<ContactViewModel>();
        }
        #endregion Methods
    }
}
