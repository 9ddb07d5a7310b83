/*
 * Backs the screen that adds a contact. The constructor picks a form model by the configured
 * brand, loads the country list, preselects a country from saved settings and subscribes to
 * country-change messages. The save command builds a brand-specific request, runs the blocking
 * service call on a worker thread between show and hide progress-bar messages, and then either
 * navigates to the address book with a success text or sets ErrorMessage. For the ecfax brand it
 * first downloads the whole address book page by page and checks for a contact with the same name
 * and fax digits. The cancel command only sends the navigation message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.ViewModel.Common;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// Country-picker validation goes through IDataErrorInfo: the indexer stores its result in
    /// Error, and the zenberex save path reads that value later.
    /// </summary>
    public class AddContactViewModel : ValidationBase, IDataErrorInfo
    {
        private AddUpdateContactViewModel? _contact;
        private RelayCommand? _saveCommand;
        private RelayCommand? _cancelCommand;
        private string? _errorMessage;
        private readonly IContactService? _contactService;
        /// <summary>
        /// Backs SelectedCountryCode, and its Code goes into the zenberex request; a Key of 0 is
        /// treated as no country chosen by both the setter and the indexer.
        /// </summary>
        private messenger_6.Common.Country selectedCountryCode;
        private List<messenger_6.Common.Country> countryCodeList;

        /// <summary>
        /// If the brand is neither zenberex nor ecfax, Contact stays null and SelectedBrand keeps
        /// its default value.
        /// </summary>
        public AddContactViewModel(IContactService contactService)
        {
            LogHelper.WriteDebug("AddContactViewModel constructor called");
            _contactService = contactService;
            if (messenger_6.Common.AppSettingsService.Brand == messenger_6.Common.Brand.zenberex)
            {
                Contact = new AddUpdateContactViewModel();
                SelectedBrand = messenger_6.Common.Brand.zenberex;
            }
            else if (messenger_6.Common.AppSettingsService.Brand == messenger_6.Common.Brand.ecfax)
            {
                // The ecfax form is the subclass, and the ecfax save path casts Contact to it to
                // read Location, PhoneNumber and Title.
                Contact = new AddUpdateContactFedrampViewModel();
                SelectedBrand = messenger_6.Common.Brand.ecfax;
            }
            _saveCommand = new RelayCommand(SaveNewContactExecute);
            _cancelCommand = new RelayCommand(CancelCommandExecute);
            ErrorMessage = string.Empty;
            // Ties this instance to the default messenger, so a ChangeCountryCodeMessage reselects
            // the country through the SelectedCountryCode setter, which also resets the fax
            // number.
            WeakReferenceMessenger.Default.Register<messenger_6.Common.ChangeCountryCodeMessage>(this, (r, m) => OnChangeCountryCode(m.Value));
            CountryCodeList = messenger_6.Common.Helper.GetCountryCodeList();
            Model.Setting? settings = messenger_6.Common.Helper.GetSettings();
            // The preselection writes the backing field directly, so the setter's fax prefill and
            // change notification do not run here. If the saved code is not in the list,
            // FirstOrDefault yields the default Country value.
            if (settings != null && settings.CountryCode != null)
            {
                selectedCountryCode = CountryCodeList.FirstOrDefault(i => i.Code == settings.CountryCode);
            }
            else
            {
                selectedCountryCode = CountryCodeList.FirstOrDefault();
            }
        }
        public messenger_6.Common.Country SelectedCountryCode
        {
            get { return selectedCountryCode; }
            // A country with a nonzero Key overwrites FaxNumber with that country's
            // CountryCodeNumber, discarding what was typed. Key 0 clears the fax number instead.
            set
            {
                selectedCountryCode = value;
                OnPropertyChanged(nameof(SelectedCountryCode));
                if (selectedCountryCode.Key != 0)
                {
                    Contact!.FaxNumber = selectedCountryCode.CountryCodeNumber;
                }
                if (selectedCountryCode.Key == 0)
                {
                    Contact!.FaxNumber = string.Empty;
                }
            }
        }
        public List<messenger_6.Common.Country> CountryCodeList
        {
            get { return countryCodeList; }
            set
            {
                SetProperty(ref countryCodeList, value);
            }
        }
        public AddUpdateContactViewModel? Contact
        {
            get { return _contact; }
            set
            {
                SetProperty(ref _contact, value);
            }
        }
        public RelayCommand? SaveCommand { get => _saveCommand; set => _saveCommand = value; }
        public RelayCommand? CancelCommand { get => _cancelCommand; set => _cancelCommand = value; }
        public string? ErrorMessage
        {
            // SetProperty already raises the change notification when the value differs, and the
            // explicit call raises it again, including when the value is unchanged.
            get => _errorMessage; set
            {
                SetProperty(ref _errorMessage, value);
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public messenger_6.Common.Brand SelectedBrand { get; set; }
        /// <summary>
        /// Overwritten by every indexer read, so it holds the result for the last column asked
        /// about.
        /// </summary>
        public string? Error { get; private set; } = null;

        /// <summary>
        /// Only SelectedCountryCode is checked; any other column name clears Error and returns
        /// null.
        /// </summary>
        public string? this[string columnName]
        {
            get
            {
                Error = null;
                if (columnName == nameof(SelectedCountryCode))
                {
                    if (selectedCountryCode.Key == 0)
                    {
                        Error = messenger_6.Common.Helper.GetLocalizeString("SelectCountryCodeErrorMsg");
                    }
                }
                return Error;
            }
        }
        /// <summary>
        /// Null or empty codes are ignored, and an unknown code selects FirstOrDefault's default.
        /// Exceptions are logged and kept inside this messenger callback.
        /// </summary>
        private void OnChangeCountryCode(string code)
        {
            try
            {
                if (!string.IsNullOrEmpty(code))
                {
                    SelectedCountryCode = CountryCodeList.FirstOrDefault(i => i.Code == code);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Declared async void to fit RelayCommand's Action. Exceptions thrown after an await are
        /// still caught below, where the progress bar is hidden and a generic error is shown.
        /// </summary>
        private async void SaveNewContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method called");
                // Clears any message left from an earlier attempt before this save runs.
                ErrorMessage = string.Empty;
                if (Contact != null)
                {
                    // Refreshes IsValid on the form before the brand-specific branch reads it.
                    Contact.Validate();
                    if (!Contact.IsValid)
                    {
                        if (messenger_6.Common.AppSettingsService.Brand == messenger_6.Common.Brand.zenberex)
                        {
                            // Error holds the country-picker result from the last indexer read; a
                            // non-empty value ends the save with no request sent.
                            if (!string.IsNullOrEmpty(Error))
                            {
                                return;
                            }
                            LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method zenberex brand type selected");
                            Model.IAddContactResponseModel? response = null;
                            // The bar is shown before the blocking call and hidden right after it.
                            // The outer catch also hides it if the call throws.
                            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("AddNewContactBusyIndicator_Msg") }));
                            await Task.Run(() =>
                            {
                                LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method create new contact being called");
                                // Names are trimmed, and empty names are sent as null. Company,
                                // email and fax go as entered, and the country code comes from the
                                // picker.
                                sollarel.Model.API.ContactRequestModel contactRequestModel = new()
                                {
                                    firstName = string.IsNullOrEmpty(Contact.FirstName) ? null : Contact.FirstName.Trim(),
                                    lastName = string.IsNullOrEmpty(Contact.LastName) ? null : Contact.LastName.Trim(),
                                    company = Contact.Company,
                                    email = Contact.EmailAddress,
                                    countryCode = selectedCountryCode.Code,
                                    fax = Contact.FaxNumber
                                };
                                response = _contactService!.CreateContact(contactRequestModel);
                            });
                            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = string.Empty }));
                            LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method create new contact executed");
                            // A Code of "400" with the message DUPLICATE_CONTACT (matched after
                            // ToUpper, so in any case) shows the duplicate text. When Code and
                            // Message are both null the save succeeded and the app navigates. When
                            // both are set the save failed. If only one of them is null, no branch
                            // runs and the screen stays as it is.
                            if (response != null)
                            {
                                var res = (Model.API.ContactAddResponseModel)response;
                                if (res.contactAdd.Code == "400" && res.contactAdd.Message.ToUpper() == "DUPLICATE_CONTACT")
                                {
                                    ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("Contact_DuplicateRecordMsgError");
                                    return;
                                }
                                if (res.contactAdd.Code == null && res.contactAdd.Message == null)
                                {
                                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToAddressBook(messenger_6.Common.Helper.GetLocalizeString("SuccessfulAddContact_Msg")));
                                }
                                if (res.contactAdd.Code != null && res.contactAdd.Message != null)
                                {
                                    ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToAddContact_Msg");
                                    return;
                                }
                            }

                        }
                        else if (messenger_6.Common.AppSettingsService.Brand == messenger_6.Common.Brand.ecfax)
                        {
                            LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method ecfax brand type selected");
                            // The duplicate check shows its own progress message before the
                            // contact is created. It rethrows on failure, so the outer catch
                            // reports the error.
                            bool isDuplicateRecordFound = await ValidateDuplicateContact(Contact!.FirstName!, Contact.LastName!, Contact.FaxNumber!);
                            if (isDuplicateRecordFound)
                            {
                                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("Contact_DuplicateRecordMsg_Text");
                                return;
                            }
                            Model.IAddContactResponseModel? response = null;
                            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("AddNewContactBusyIndicator_Msg") }));
                            await Task.Run(() =>
                            {
                                LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method create new contact being called");
                                // Sends @override false with a one-item contacts list, trimming
                                // names and nulling empty ones as in the zenberex branch. The
                                // casts rely on the constructor having created the Fedramp form
                                // for this brand.
                                Model.CreateContactRequestModel contactRequestModel = new()
                                {
                                    @override = false,
                                    contacts = new List<Model.ContactRequestModel>
                                    {
                                        new()
                                        {
                                            first_name = string.IsNullOrEmpty(Contact.FirstName) ? null : Contact.FirstName.Trim(),
                                            last_name = string.IsNullOrEmpty(Contact.LastName) ? null : Contact.LastName.Trim(),
                                            company = Contact.Company,
                                            email_address = Contact.EmailAddress,
                                            fax_number = Contact.FaxNumber,
                                            location = ((AddUpdateContactFedrampViewModel)Contact).Location,
                                            phone_number = ((AddUpdateContactFedrampViewModel)Contact).PhoneNumber,
                                            title = ((AddUpdateContactFedrampViewModel)Contact).Title
                                        }
                                    }
                                };
                                response = _contactService!.CreateContact(contactRequestModel);
                            });
                            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = string.Empty }));
                            LogHelper.WriteDebug("AddContactViewModel SaveNewContactExecute method create new contact call executed");
                            // The decision comes from results_summary. A created count of at least
                            // 1 navigates with the success text, while a null response or a failed
                            // count of at least 1 shows a message box. When both counts are
                            // nonzero, both actions run.
                            if (response != null && ((Model.CreateContactRsponseModel)response).results_summary.created >= 1)
                            {
                                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToAddressBook(messenger_6.Common.Helper.GetLocalizeString("SuccessfulAddContact_Msg")));
                            }
                            if (response == null || ((Model.CreateContactRsponseModel)response).results_summary.failed >= 1)
                            {
                                messenger_6.Common.MessageBoxService.Show("FailedToAddContact_Msg");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ExceptionOccurOnAddContact_Msg");
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = string.Empty }));
            }
        }

        /// <summary>
        /// A match needs case-insensitive equal first and last names plus equal fax digits. For
        /// example, "+1 (23) 4-5" and "12345" both reduce to "12345" and count as the same number.
        /// </summary>
        private async Task<bool> ValidateDuplicateContact(string firstName, string lastName, string faxNumber)
        {
            try
            {
                LogHelper.WriteDebug("AddContactViewModel ValidateDuplicateContact method called");
                bool isDuplicateContactData = false;
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("ValidatingDuplicateContactsBusyIndicator_Msg") }));
                var contacts = new List<ContactViewModel>();
                // GetContacts runs on a worker thread and can set ErrorMessage from there when a
                // fetch fails.
                await Task.Run(() => contacts = GetContacts());
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = string.Empty }));
                // An empty list, including one returned after a failed fetch, leaves the result
                // false, so creation then goes ahead.
                if (contacts.Any())
                {
                    isDuplicateContactData = contacts.Where(c => c.FirstName?.ToLower() == firstName?.ToLower()
                    && c.LastName?.ToLower() == lastName?.ToLower()
                    && GetFaxNumberWithoutFormatting(c.FaxNumber!.ToLower()) == GetFaxNumberWithoutFormatting(faxNumber.ToLower())).Any();
                }
                return isDuplicateContactData;
            }
            catch (Exception ex)
            {
                // Logs through App.Current's LogHelper and hides the progress bar. It then
                // rethrows so SaveNewContactExecute's catch sets the error text.
                App.Current.LogHelper.WriteException(ex);
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = string.Empty }));
                throw;
            }
        }
        /// <summary>
        /// Keeps only characters that char.IsDigit accepts, dropping spaces, plus signs, brackets
        /// and dashes before the comparison.
        /// </summary>
        private string GetFaxNumberWithoutFormatting(string faxNumber)
        {
            return new string(faxNumber.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Reads the contact count first. Paging starts only when the count response has no error
        /// flag and carries an addressbook_id.
        /// </summary>
        private List<ContactViewModel> GetContacts()
        {
            LogHelper.WriteDebug("AddContactViewModel GetContacts method called");
            ErrorMessage = string.Empty;
            var response = _contactService!.GetFedrampContactsCount();
            if (!response.error_flag && response.addressbook_id != null)
            {
                var contactsResult = new List<ContactViewModel>();
                var contactCount = response.contacts_count;
                // Uses 100 records per page and rounds up. For example, a count of 250 gives 2
                // full pages plus 1 for the remainder, so pages 1 to 3 are requested. A count of
                // 200 gives 2 pages, and a count of 0 gives no calls and an empty list.
                var parsedRecordsTimes = contactCount / 100;
                var remainingRecords = contactCount % 100 != 0 ? 1 : 0;
                var result = parsedRecordsTimes + remainingRecords;
                for (int i = 0; i < result; i++)
                {
                    // Page numbers passed to the service start at 1, which is why the loop index
                    // is shifted.
                    var contactResponse = _contactService.GetFedrampContactsData(i + 1);
                    // A null or flagged page discards everything read so far and returns an empty
                    // list with a fetch-failure message.
                    if ((contactResponse != null) && !contactResponse.error_flag)
                    {
                        contactResponse.contacts.ForEach(c =>
                        {
                            contactsResult.Add(c);
                        });
                    }
                    else
                    {
                        ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToFetchContact_Msg");
                        return [];
                    }
                }
                LogHelper.WriteDebug("AddContactViewModel GetContacts method found contacts");
                // Returns a new list sorted by FirstName.
                return [.. contactsResult.OrderBy(x => x.FirstName)];
            }
            else if (response.error_flag)
            {
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToFetchContactCount_Msg");
            }
            return [];
        }

        /// <summary>
        /// Cancel sends the navigation message with no text. A failure is logged and shown through
        /// ErrorMessage.
        /// </summary>
        private void CancelCommandExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddContactViewModel CancelCommandExecute method called");
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToAddressBook());
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToNavigateContactView_Msg");
            }
        }
    }
}
