/*
 * A modal contact picker for fax composition that offers two lists: contacts paged in from the
 * contact service and a shared address book read from a CSV file named in the settings. The
 * constructor resolves the services, wires the commands and starts both loads; the service load
 * runs asynchronously while the CSV is read and sorted synchronously. Checkbox, select-all and
 * sort commands change item selection and order and raise change notifications. The add commands
 * enforce the compose view model's recipient limit, pass the selected contacts to it, broadcast a
 * message and raise OnClose. Cancel only raises OnClose.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.ViewModel.Common;
using messenger_6_logging;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ContactResponseModel = messenger_6.Model.API.ContactResponseModel;

namespace messenger_6.ViewModel.Common
{
    class MessageBoxContactsViewModel : BaseViewModel
    {
        #region Variable & Property Declaration

        /// <summary>
        /// Resolved from the application's service provider in the constructor before Loaddata
        /// runs; RetrieveAllContactData pages through it.
        /// </summary>
        public IContactService contactService;
        /// <summary>
        /// Receives the chosen recipients, and its current recipient count is part of the limit
        /// check in both add commands.
        /// </summary>
        public ComposeFaxViewModel composeFaxViewModel;

        private RelayCommand<string> _sharedSortDownCommand;
        private RelayCommand<string> _sharedSortUpCommand;

        public ObservableCollection<ContactResponseModel> Contacts { get; set; }
        public ICommand CancelCommand { get; set; }
        public RelayCommand AddCommand { get; set; }

        public RelayCommand AddSharedContactsCommand { get; set; }

        public ICommand UnCheckContactsCommand { get; set; }
        public ICommand CheckSharedContactsCommand { get; set; }

        /// <summary>
        /// True when at least one shared contact has a non-blank last name, e.g. last names "", " "
        /// and "Lee" give true; a null or empty list gives false.
        /// </summary>
        public bool IsAllSharedAddressBookLastNameAvailable
        {
            get
            {
                if (AllSharedContacts != null && AllSharedContacts.Any())
                {
                    var allSharedContactLastName = AllSharedContacts.All(x => string.IsNullOrEmpty(x.LastName.Trim()));
                    return !allSharedContactLastName;
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule as the last-name flag, applied to Company.
        /// </summary>
        public bool IsAllSharedAddressBookCompanyAvailable
        {
            get
            {
                if (AllSharedContacts != null && AllSharedContacts.Any())
                {
                    var allSharedContactCompanyName = AllSharedContacts.All(x => string.IsNullOrEmpty(x.Company.Trim()));
                    return !allSharedContactCompanyName;
                }
                return false;
            }
        }

        public RelayCommand<string> SharedSortDownCommand
        {
            get { return _sharedSortDownCommand; }
            set { _sharedSortDownCommand = value; }
        }

        public RelayCommand<string> SharedSortUpCommand
        {
            get { return _sharedSortUpCommand; }
            set { _sharedSortUpCommand = value; }
        }

        private bool _selectAll = false;
        /// <summary>
        /// The setter raises no change notification, so OnUnCheckContactsExecute raises it after
        /// assigning; SelectAllShared follows the same pattern in CheckSharedContactsExecute.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set { _selectAll = value; }
        }

        // Select All in shared subject
        private ICommand _selectAllSharedCommand = null;
        public ICommand SelectAllSharedCommand
        {
            get { return _selectAllSharedCommand; }
            set { _selectAllSharedCommand = value; }
        }

        private bool _selectAllShared = false;
        public bool SelectAllShared
        {
            get { return _selectAllShared; }
            set { _selectAllShared = value; }
        }

        private ICommand _selectAllCommand = null;
        public ICommand SelectAllCommand
        {
            get { return _selectAllCommand; }
            set { _selectAllCommand = value; }
        }

        int _totalRecords = 0;
        /// <summary>
        /// Set from the number of contacts actually collected in Loaddata, not from the
        /// totalRecords reported by the service.
        /// </summary>
        public int TotalRecords { get { return _totalRecords; } set { _totalRecords = value; OnPropertyChanged("TotalRecords"); } }

        /// <summary>
        /// Used both as the page size requested from the service and as the offset step between
        /// pages.
        /// </summary>
        private int QuantityOfContactsPerPage = 100; // Quantity of contacts per page

        private string _errorMessage = default;
        private bool isProgressbarVisible;
        private string progressbarMessage;
        private string _sharedContactsErrorMessage = default;

        /// <summary>
        /// Raised after a successful add and on cancel; the owner of the dialog is expected to
        /// close it.
        /// </summary>
        public event EventHandler OnClose;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value, nameof(ErrorMessage));
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public string SharedContactsErrorMessage
        {
            get { return _sharedContactsErrorMessage; }
            set
            {
                SetProperty(ref _sharedContactsErrorMessage, value, nameof(SharedContactsErrorMessage));
                OnPropertyChanged(nameof(SharedContactsErrorMessage));
            }
        }

        public bool IsProgressbarVisible
        {
            get => isProgressbarVisible;
            set => SetProperty(ref isProgressbarVisible, value, nameof(IsProgressbarVisible));
        }

        public string ProgressbarMessage
        {
            get => progressbarMessage;
            private set => SetProperty(ref progressbarMessage, value, nameof(ProgressbarMessage));
        }

        bool sharedAddressBookEnable;
        /// <summary>
        /// Set whenever the CSV's directory exists, even when the file itself is missing, and
        /// raises no change notification.
        /// </summary>
        public string SharedAddressBookTabHeader { get; set; }

        public bool SharedAddressBookEnable
        {
            get { return sharedAddressBookEnable; }
            set
            {
                sharedAddressBookEnable = value;
                OnPropertyChanged("SharedAddressBookEnable");
            }
        }

        public SharedContactSortBy SharedContactSortBy { get; set; }
        public SortDirection SharedContactSortDirection { get; set; }
        /// <summary>
        /// Each sort flag is false only for its own column in the active direction. After
        /// LoadCSVData sorts by FirstName DESC, IsSharedFirstNameSortDownEnable is false and the
        /// other seven are true. These are raised only from SortSharedContacts.
        /// </summary>
        public bool IsSharedFirstNameSortUpEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.FirstName && SharedContactSortDirection == SortDirection.ASC) ? false : true; }
        }

        public bool IsSharedLastNameSortUpEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.LastName && SharedContactSortDirection == SortDirection.ASC) ? false : true; }
        }

        public bool IsSharedFaxNumberSortUpEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.FaxNumber && SharedContactSortDirection == SortDirection.ASC) ? false : true; }
        }
        public bool IsSharedCompanySortUpEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.Company && SharedContactSortDirection == SortDirection.ASC) ? false : true; }
        }

        public bool IsSharedFirstNameSortDownEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.FirstName && SharedContactSortDirection == SortDirection.DESC) ? false : true; }
        }

        public bool IsSharedLastNameSortDownEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.LastName && SharedContactSortDirection == SortDirection.DESC) ? false : true; }
        }

        public bool IsSharedFaxNumberSortDownEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.FaxNumber && SharedContactSortDirection == SortDirection.DESC) ? false : true; }
        }
        public bool IsSharedCompanySortDownEnable
        {
            get { return (SharedContactSortBy == SharedContactSortBy.Company && SharedContactSortDirection == SortDirection.DESC) ? false : true; }
        }

        /// <summary>
        /// Null until a CSV file is read; each sort replaces it with a new collection, so do not
        /// hold a reference to an earlier instance.
        /// </summary>
        public ObservableCollection<ContactViewModel> AllSharedContacts { get; set; }

        #endregion

        /// <summary>
        /// contactService must be assigned before Loaddata, because the paged fetch calls it.
        /// Loaddata returns at its first await, so LoadCSVData runs while the service fetch is
        /// still in progress.
        /// </summary>
        public MessageBoxContactsViewModel()
        {
            ErrorMessage = string.Empty;
            IsProgressbarVisible = false;
            ProgressbarMessage = string.Empty;
            CancelCommand = new RelayCommand(OnCancelExceute);
            AddCommand = new RelayCommand(OnAddExceute, onCanExecuteAddCommand);

            AddSharedContactsCommand = new RelayCommand(OnAddSharedContactsExceute, onCanExecuteAddSharedCommand);

            UnCheckContactsCommand = new RelayCommand(OnUnCheckContactsExecute);

            CheckSharedContactsCommand = new RelayCommand(CheckSharedContactsExecute);

            _selectAllCommand = new RelayCommand(OnSelectAllExecute);
            contactService = (IContactService)App.Current.Locator.ServiceProvider.GetService(typeof(IContactService));
            composeFaxViewModel = (ComposeFaxViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(ComposeFaxViewModel));
            SelectAllSharedCommand = new RelayCommand(OnSelectAllSharedExecute);


            _sharedSortUpCommand = new RelayCommand<string>(SharedSortUpExecuted);
            _sharedSortDownCommand = new RelayCommand<string>(SharedSortDownExecuted);
            Loaddata();
            LoadCSVData();
        }

        /// <summary>
        /// A null argument is ignored. Enum.Parse is case-sensitive, so the command parameter must
        /// match a SharedContactSortBy member exactly, e.g. "FaxNumber"; any other name throws and
        /// is only logged.
        /// </summary>
        private void SharedSortDownExecuted(string obj)
        {
            try
            {
                if (obj != null)
                {
                    SharedContactSortBy = (SharedContactSortBy)Enum.Parse(typeof(SharedContactSortBy), obj);
                    SharedContactSortDirection = SortDirection.DESC;
                    SortSharedContacts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Informational);
            }
        }

        /// <summary>
        /// Unlike the down handler there is no null check, so a null parameter throws inside
        /// Enum.Parse and is only logged.
        /// </summary>
        private void SharedSortUpExecuted(string obj)
        {
            try
            {
                SharedContactSortBy = (SharedContactSortBy)Enum.Parse(typeof(SharedContactSortBy), obj);
                SharedContactSortDirection = SortDirection.ASC;
                SortSharedContacts();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Informational);
            }
        }

        /// <summary>
        /// The button-state flags are raised before the list is reordered, so the arrow for the
        /// active column and direction becomes disabled. Each sort builds a new collection rather
        /// than reordering the existing one in place, and raises the change so the view rebinds.
        /// </summary>
        private void SortSharedContacts()
        {
            OnPropertyChanged(nameof(IsSharedFaxNumberSortDownEnable));
            OnPropertyChanged(nameof(IsSharedFaxNumberSortUpEnable));

            OnPropertyChanged(nameof(IsSharedFirstNameSortDownEnable));
            OnPropertyChanged(nameof(IsSharedFirstNameSortUpEnable));

            OnPropertyChanged(nameof(IsSharedLastNameSortDownEnable));
            OnPropertyChanged(nameof(IsSharedLastNameSortUpEnable));

            OnPropertyChanged(nameof(IsSharedCompanySortDownEnable));
            OnPropertyChanged(nameof(IsSharedCompanySortUpEnable));

            // OrderBy is stable, so rows with equal keys keep the order left by the previous sort.
            switch (SharedContactSortBy)
            {
                case SharedContactSortBy.FaxNumber:
                    if (SharedContactSortDirection == SortDirection.ASC)
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.FaxNumber).ToList());
                    }
                    else
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.FaxNumber).ToList());
                    }
                    break;
                case SharedContactSortBy.FirstName:
                    if (SharedContactSortDirection == SortDirection.ASC)
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.FirstName).ToList());
                    }
                    else
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.FirstName).ToList());
                    }
                    break;
                case SharedContactSortBy.LastName:
                    if (SharedContactSortDirection == SortDirection.ASC)
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.LastName).ToList());
                    }
                    else
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.LastName).ToList());
                    }
                    break;
                case SharedContactSortBy.Company:
                    if (SharedContactSortDirection == SortDirection.ASC)
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.Company).ToList());
                    }
                    else
                    {
                        AllSharedContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.Company).ToList());
                    }
                    break;
                default:
                    break;
            }
            OnPropertyChanged(nameof(AllSharedContacts));
        }

        /// <summary>
        /// Items are flagged through a copied list, then Contacts is replaced by a new collection
        /// holding the same items, and the change is raised so the view rebinds. Nothing happens on
        /// an empty list, and the Add button's enabled state is re-queried afterwards.
        /// </summary>
        private void OnSelectAllExecute()
        {
            if (Contacts.Any())
            {
                var account = Contacts.ToList();
                if (SelectAll)
                {
                    account.ToList().ForEach(x => { x.IsSelected = true; });
                }
                else
                {
                    account.ToList().ForEach(x => { x.IsSelected = false; });
                }
                Contacts = new ObservableCollection<ContactResponseModel>();
                account.ToList().ForEach(x => { Contacts.Add(x); });
                OnPropertyChanged(nameof(Contacts));
                AddCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Unlike the main list, the shared collection is not rebuilt here; only its change
        /// notification is raised.
        /// </summary>
        private void OnSelectAllSharedExecute()
        {
            if (AllSharedContacts != null && AllSharedContacts.Any())
            {
                var account = AllSharedContacts.ToList();
                if (SelectAllShared)
                {
                    account.ToList().ForEach(x => { x.IsSelected = true; });
                }
                else
                {
                    account.ToList().ForEach(x => { x.IsSelected = false; });
                }
                OnPropertyChanged(nameof(AllSharedContacts));
                AddSharedContactsCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Shows the busy indicator, runs the paged fetch off the UI thread, then copies the result
        /// into a new Contacts collection. Any exception hides the indicator and sets a fixed error
        /// text; an error reported by the service instead arrives as an empty result with
        /// ErrorMessage already set, which leaves TotalRecords at 0.
        /// </summary>
        private async void Loaddata()
        {
            try
            {
                var collectedData = new ObservableCollection<ContactResponseModel>();
                IsProgressbarVisible = true;
                ProgressbarMessage = Helper.GetLocalizeString("FetchingDetailsBusyIndicator_Msg");
                // The awaited task assigns collectedData, so the empty collection created above is
                // used only if the fetch ends without assigning.
                await Task.Run(async () => { collectedData = await RetrieveAllContactData(); });
                IsProgressbarVisible = false;
                ProgressbarMessage = string.Empty;
                Contacts = new ObservableCollection<ContactResponseModel>();
                collectedData.ToList().ForEach(x => { Contacts.Add(x); });
                OnPropertyChanged(nameof(Contacts));
                TotalRecords = Contacts.Count();
            }
            catch (Exception)
            {
                IsProgressbarVisible = false;
                ProgressbarMessage = string.Empty;
                ErrorMessage = "Error occured while loading contacts data.";
            }
        }

        public void LoadCSVData()
        {
            try
            {
                // The setting is read on every call, so calling this again both re-reads the flag
                // and reloads the file.
                SharedAddressBookEnable = Helper.GetSettings().IsSharedAddressBookEnable;

                if (SharedAddressBookEnable)
                {
                    ReadCSVFromSharedLocation();
                    // The initial order is first name descending, which also sets the sort-button
                    // flags to match.
                    SharedContactSortBy = SharedContactSortBy.FirstName;
                    SharedContactSortDirection = SortDirection.DESC;
                    // If reading left AllSharedContacts null, the sort throws and the catch below
                    // only logs it.
                    SortSharedContacts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Informational);
            }
        }

        /// <summary>
        /// Runs after a single shared checkbox toggles: the header box becomes checked only when
        /// every shared contact is selected, e.g. 3 of 4 selected leaves it unchecked. The add
        /// command's enabled state is re-queried even when the list is empty.
        /// </summary>
        private void CheckSharedContactsExecute()
        {
            try
            {

                if (AllSharedContacts.Any())
                {
                    if (AllSharedContacts.Where(x => x.IsSelected).Count() == AllSharedContacts.Count)
                    {
                        SelectAllShared = true;
                    }
                    else
                    {
                        SelectAllShared = false;
                    }
                    OnPropertyChanged(nameof(SelectAllShared));
                }
                AddSharedContactsCommand.NotifyCanExecuteChanged();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Informational);
            }
        }

        /// <summary>
        /// Resolves the CSV path from settings and parses the file into AllSharedContacts. An empty
        /// path disables the shared tab, a missing directory is only logged, and a missing file
        /// sets SharedContactsErrorMessage. Any exception puts its message in
        /// SharedContactsErrorMessage.
        /// </summary>
        private void ReadCSVFromSharedLocation()
        {
            try
            {
                var setting = Helper.GetSettings();
                if (!string.IsNullOrEmpty(setting.SharedAddressBookPath))
                {
                    var dirName = Path.GetDirectoryName(setting.SharedAddressBookPath);
                    DirectoryInfo directory = new DirectoryInfo(dirName);
                    if (directory.Exists)
                    {
                        SharedAddressBookTabHeader = Path.GetFileName(setting.SharedAddressBookPath);
                        FileInfo fileInfo = new FileInfo(setting.SharedAddressBookPath);
                        if (fileInfo.Exists)
                        {
                            var contacts = Helper.ReadAndParseCSVFile(fileInfo.FullName);
                            // A null parse result leaves any previously loaded shared contacts
                            // unchanged.
                            if (contacts != null)
                            {
                                AllSharedContacts = new ObservableCollection<ContactViewModel>(contacts);
                            }
                        }
                        else
                        {
                            // The file is formatted through FileInfo's string form, which shows
                            // its path.
                            SharedContactsErrorMessage = String.Format("{0} doesn't exist.", fileInfo);
                            LogHelper.WriteError("Shared Path File does not exist");
                        }
                    }
                    else
                    {
                        LogHelper.WriteError("Shared Path directory or Shared Path does not exist");
                    }

                }
                else
                {
                    // Disabling here overrides the value just read from settings in LoadCSVData.
                    SharedAddressBookEnable = false;
                }
            }
            catch (Exception ex)
            {
                SharedContactsErrorMessage = ex.Message;
                LogHelper.WriteException(ex, ErrorSeverity.Informational);
            }
        }

        /// <summary>
        /// Fetches pages of contacts sorted by first name ascending, starting at offset 0, and
        /// concatenates them. A page counts as valid only when both Code and Message are null; when
        /// both are set, the method discards everything gathered and returns empty with
        /// ErrorMessage filled. A page with only one of the two set is neither collected nor
        /// treated as an error.
        /// </summary>
        private async Task<ObservableCollection<ContactResponseModel>> RetrieveAllContactData()
        {
            ErrorMessage = string.Empty;
            var collectedData = new ObservableCollection<ContactResponseModel>();
            // One page is read until the first page tells how many records there are.
            var totalLoop = 1;

            var offset = 0;
            for (int i = 0; i < totalLoop; i++)
            {
                var contacts = await contactService.GetContacts(QuantityOfContactsPerPage, offset, contactSortBy.first_name, SortDirection.ASC);
                // A null page adds nothing, but the offset below still advances, so later pages
                // are still requested. A null first page leaves the page count at one.
                if (contacts != null)
                {

                    // COLLECT ALL CONTACT DATA
                    if (contacts.ContactList.Code == null && contacts.ContactList.Message == null)
                    {
                        // A totalRecords of 0 gives a page count of 0, so the loop ends after this
                        // first request; exactly 100 records gives one page.
                        contacts.ContactList.contacts.ForEach(x => { collectedData.Add(x); });
                        if (i == 0)
                        {
                            // The page count is a ceiling division of the first page's totalRecords.
                            // With 250 records and 100 per page, q is 2 and r is 1, so 3 pages are
                            // fetched at offsets 0, 100 and 200.
                            var totalRecords = Convert.ToInt32(contacts.ContactList.totalRecords);
                            var q = totalRecords / QuantityOfContactsPerPage; // calculate quotient
                            var r = (totalRecords % QuantityOfContactsPerPage) != 0 ? 1 : 0;  // calculate remainder
                            totalLoop = q + r;
                        }
                    }

                    // CATCH IF THERE IS AN ERROR IN THE RESULT
                    if (contacts.ContactList.Code != null && contacts.ContactList.Message != null)
                    {
                        // Runs on the thread-pool thread started by Loaddata, because this whole
                        // method executes inside Task.Run.
                        ErrorMessage = $"{Helper.GetLocalizeString("ErrorOccuredRetrieveData_Msg")} {Helper.GetLocalizeString("ErrorCode_Msg")} {contacts.ContactList.Code} {Helper.GetLocalizeString("ErrorMessage_Msg")} {contacts.ContactList.Message} {Helper.GetLocalizeString("ReviewLogs_Msg")}";
                        // Earlier pages are cleared, so a failure on a later page never yields a
                        // partial list.
                        collectedData.Clear();
                        return collectedData;
                    }
                }
                offset = offset + QuantityOfContactsPerPage; // Update offset for next iteration
            }
            return collectedData;
        }

        /// <summary>
        /// False for a null or empty list; otherwise true as soon as one contact is selected.
        /// </summary>
        private bool onCanExecuteAddCommand()
        {
            return Contacts != null && Contacts.Count > 0 ? Contacts.Any(x => x.IsSelected) : false;
        }

        /// <summary>
        /// Same rule as onCanExecuteAddCommand, applied to the shared contacts.
        /// </summary>
        private bool onCanExecuteAddSharedCommand()
        {
            return AllSharedContacts != null && AllSharedContacts.Count > 0 ? AllSharedContacts.Any(x => x.IsSelected) : false;
        }

        /// <summary>
        /// On success the selected contacts go to the compose view model, a message clears its
        /// validation error and OnClose fires; on failure the dialog stays open with ErrorMessage
        /// set.
        /// </summary>
        private void OnAddExceute()
        {
            try
            {
                ErrorMessage = string.Empty;
                // Rejects the add when the selection alone or the selection plus existing
                // recipients exceeds MaximumRecipients. If the limit were 50 and 45 recipients
                // already existed, selecting 6 would be refused.
                if (Contacts.Where(x => x.IsSelected).Count() > ComposeFaxViewModel.MaximumRecipients || (composeFaxViewModel.GetRecipientsCount() + Contacts.Where(x => x.IsSelected).Count()) > ComposeFaxViewModel.MaximumRecipients)
                {
                    ErrorMessage = Helper.GetLocalizeString("RecipientMessage");
                    return;
                }

                composeFaxViewModel.AddReceiptsFromContacts(Contacts.Where(x => x.IsSelected).ToList());

                // Sent through the weak-reference messenger, so any registered recipient can clear
                // a validation error that was shown before the add.
                WeakReferenceMessenger.Default.Send(new RemoveComposeFaxValidationErrorMessage(new object()));

                OnClose?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception)
            {
                ErrorMessage = "Error occured while adding contacts to recipients.";
            }
        }

        /// <summary>
        /// Mirrors OnAddExceute for the shared list; the limit error still goes to ErrorMessage
        /// rather than SharedContactsErrorMessage.
        /// </summary>
        private void OnAddSharedContactsExceute()
        {
            try
            {
                ErrorMessage = string.Empty;

                if (AllSharedContacts.Where(x => x.IsSelected).Count() > ComposeFaxViewModel.MaximumRecipients || (composeFaxViewModel.GetRecipientsCount() + AllSharedContacts.Where(x => x.IsSelected).Count()) > ComposeFaxViewModel.MaximumRecipients)
                {
                    ErrorMessage = Helper.GetLocalizeString("RecipientMessage");
                    return;
                }

                composeFaxViewModel.AddReceiptsFromContacts(AllSharedContacts.Where(x => x.IsSelected).ToList());

                WeakReferenceMessenger.Default.Send(new RemoveComposeFaxValidationErrorMessage(new object()));

                OnClose?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception)
            {
                ErrorMessage = "Error occured while adding contacts to recipients.";
            }
        }

        /// <summary>
        /// Runs after a single checkbox in the main list toggles: SelectAll becomes true only when
        /// every contact is selected, and the Add button's state is re-queried.
        /// </summary>
        private void OnUnCheckContactsExecute()
        {
            if (Contacts.Any())
            {
                if (Contacts.Where(x => x.IsSelected).Count() == Contacts.Count)
                {
                    SelectAll = true;
                }
                else
                {
                    SelectAll = false;
                }
                OnPropertyChanged(nameof(SelectAll));
            }
            AddCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Only raises OnClose; selections and loaded data are left as they are.
        /// </summary>
        private void OnCancelExceute()
        {
            OnClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
