/*
 * Backs the address book screen with two separate contact lists. The first is a server-held
 * personal list that is paged, sorted and searched through the contact service. The second is a
 * shared list read from a CSV file named in the settings, then paged, sorted and searched entirely
 * in memory. Personal selections are kept by id in an injected selection-state store, so ticks
 * survive page loads, and the command CanExecute checks read that store; this is why
 * RefreshUiElements follows each selection or list change. The active personal sort is not stored
 * directly: it is encoded in ten Is…SortUp/DownEnable flags, where false marks the applied column
 * and direction, and paging reads it back through GetAppliedSortBy and GetAppliedSortDir.
 * InitializeAsync builds an instance through Getobject, loads the first page and re-ticks stored
 * selections, and every screen change is requested by sending a message through the weak-reference
 * messenger.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GraphQL;
using messenger_6.Model.API;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using sollarel.ViewModel;
using static messenger_6.BusinessLogicLayer.IContactService;
using System.IO;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// LogHelper, OnPropertyChanged and SetProperty used throughout come from the base view model;
    /// properties here mostly raise change notifications by hand-written name strings, so renaming
    /// a property means renaming its string too.
    /// </summary>
    public class AddressBookViewModel : Common.BaseViewModel
    {
        /// <summary>
        /// Command fields are created once in the constructor and exposed through the matching
        /// public properties. Commands built with a CanExecute method are only re-evaluated when
        /// NotifyCanExecuteChanged is called, which happens mostly through RefreshUiElements and
        /// the SharedAddressBookContacts setter.
        /// </summary>
        private RelayCommand _newCommand;
        private RelayCommand _editCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _addToFaxCommand;
        private RelayCommand _importCommand;
        private RelayCommand _exportCommand;
        private RelayCommand<object> _sortUpCommand;
        private RelayCommand<object> _sortDownCommand;
        private RelayCommand<object> _toggleContactCommand;
        private RelayCommand<object> _checkAllContactsCommand;
        private RelayCommand<object> _checkAllSharedContactsCommand;
        private RelayCommand<object> _nextCommand;
        private RelayCommand<object> _previousCommand;
        private RelayCommand<object> _searchContactUpdatedCommand;
        private RelayCommand? __addToFaxFromSharedContactsCommand;

        private RelayCommand? _selectUnselectSharedContactCommand;

        private RelayCommand<string>? _sharedSortDownCommand;
        private RelayCommand<string>? _sharedSortUpCommand;

        /// <summary>
        /// Sort flags for the personal list. A false value means that column and direction is the
        /// sort currently applied, so its button is disabled. ResetSortingFlags sets all ten to
        /// true, and GetAppliedSortBy and GetAppliedSortDir scan them to rebuild the server sort
        /// for paging requests.
        /// </summary>
        private bool _isFirstNameSortUpEnable;
        private bool _isFirstNameSortDownEnable;
        private bool _isLastNameSortUpEnable;
        private bool _isLastNameSortDownEnable;
        private bool _isFaxNumberSortUpEnable;
        private bool _isFaxNumberSortDownEnable;
        private bool _isCompanySortUpEnable;
        private bool _isCompanySortDownEnable;
        private bool _isEmailAddressSortUpEnable;
        private bool _isEmailAddressSortDownEnable;
        private string _errorMessage;

        /// <summary>
        /// Holds every contact fetched for a personal search before the text filter runs; the
        /// matching subset is what ends up in Contacts.
        /// </summary>
        private ObservableCollection<ContactResponseModel> _filteredContacts;

        /// <summary>
        /// Resolved from the application's service provider in the constructor; every server read
        /// of the personal list goes through its GetContacts and GetSingleContact calls.
        /// </summary>
        public messenger_6.BusinessLogicLayer.IContactService contactService;

        private ComposeFaxViewModel _composeFaxViewModel;

        /// <summary>
        /// Shared store of selected contact ids and the IsCheckedAll flag. Paging replaces Contacts
        /// with new row objects, so tick marks survive only because each load re-applies IsSelected
        /// from the ids kept here. InitializeAsync also reads it to re-tick rows on a freshly built
        /// instance.
        /// </summary>
        public IStoreContactsSelectionState storeContactsSelectionState;

        /// <summary>
        /// Zero-based index of the first contact on the current server page. Next adds
        /// numberOfRecPerPage and Previous subtracts it; for example, with 10 per page two Next
        /// clicks give offset 20 and one Previous gives 10. Short searches and page-size changes
        /// set it back to 0.
        /// </summary>
        private int pageOffset = 0;
        /// <summary>
        /// Rows requested per server page. The constructor sets it from the saved settings, with a
        /// fallback of 15, and the per-page combo box replaces it.
        /// </summary>
        private int numberOfRecPerPage = 0;

        /// <summary>
        /// Batch size that RetrieveAllContactData uses when walking the whole server list. It is
        /// independent of the displayed page size, so select-all and search fetch in chunks of this
        /// many whatever the grid shows.
        /// </summary>
        private int QuantityOfContactsPerPage = 100;
        private ICollectionView _contactsView;
        private string _sharedContactsErrorMessage;
        private bool sharedAddressBookEnable;
        /// <summary>
        /// Shared page size kept as text and parsed with Convert.ToInt32 wherever it is used. It
        /// starts at 15 and is replaced by the combo box item's content.
        /// </summary>
        private string selectedSharedAddressBookCount;
        private string _selectedContactsCount;
        /// <summary>
        /// Server-side total of the personal list as last reported by GetContacts.
        /// RetrieveAllContactData uses it to decide how many batches to request.
        /// </summary>
        private int _totalRecords = 0;
        private int searchResultCount = 0;
        private int _totalPages;
        private int _totalSharedPages;
        private bool _isPreviousPageButtonEnable;
        private bool _isNextPageButtonEnable;
        private bool _isNextSharedPageButtonEnable;
        private int _currentPage;
        /// <summary>
        /// One-based page number of the shared list. Zero is treated as "no page": the skip
        /// calculation starts at the beginning and both paging buttons report disabled.
        /// </summary>
        private int _currentSharedPage;
        private ObservableCollection<ContactViewModel> _sharedAddressBookContacts;
        private ObservableCollection<ContactResponseModel> _contacts;
        private RelayCommand<object> _sharedAddressBookPreviousCommand;
        private RelayCommand<object> _sharedAddressBookNextCommand;
        private ICommand _selectionChangedCommand;
        private ICommand _sharedAddressBookSelectionChangedCommand;
        private ICommand _contactDoubleClickToEditCommand;
        private RelayCommand<object> _searchSharedAddressBookUpdatedCommand;
        private bool _selectAllShared;
        private bool _selectAll;
        /// <summary>
        /// One-based positions of the first and last contact shown, for example 21 and 30 for the
        /// third page of 10. The Previous and Next CanExecute checks compare them with 1 and
        /// TotalRecords.
        /// </summary>
        private int _displayFirstCount;
        private int _displayLastCount;
        private bool _isCheckAllApplied;
        /// <summary>
        /// True while Contacts holds local search matches instead of a server page. Both paging
        /// directions report disabled while it is set.
        /// </summary>
        private bool _isSearchResultsDisplayed = false;
        private string _searchContactText;
        private string _searchSharedAddressBookText;
        private bool _isSearchSharedResultsDisplayed = false;

        /// <summary>
        /// Builds the view model, loads the first server page sorted by first name ascending with
        /// the saved page size while a progress bar is shown, then marks rows whose ids are already
        /// in the selection store. The optional value goes to the constructor, which shows it as a
        /// timed notification message.
        /// </summary>
        public static async Task<AddressBookViewModel> InitializeAsync(object value = null)
        {
            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ComposeFaxUpdateUiMessage(new Dictionary<bool, string> { { false, string.Empty } }));

            var instance = AddressBookViewModel.Getobject(value);

            instance.LogHelper.WriteDebug("AddressBookViewModel InitializeAsync method called");

            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("GettingContactBusyIndicator_Msg") }));

            // The load runs inside Task.Run and is awaited, so Contacts and TotalRecords are set
            // before the selection restore below reads them. LoadContactsData catches its own
            // exceptions and reports them in ErrorMessage, so the progress bar below is hidden
            // even when the load fails.
            await Task.Run(async () =>
            {
                await instance.LoadContactsData(instance.numberOfRecPerPage, 0, messenger_6.Common.contactSortBy.first_name, messenger_6.Common.SortDirection.ASC);
            });

            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));

            //refresh the selected contacts
            if (instance.Contacts != null)
            {
                // Each stored id is looked up in the current page only. Ids belonging to other
                // pages find no row and are skipped, so only visible rows get IsSelected set.
                instance.storeContactsSelectionState.GetSelectedConatcts().ForEach((x) =>
                {
                    var matchedData = instance.Contacts.FirstOrDefault(r => r.contactId == x);
                    if (matchedData != null)
                    {
                        instance.Contacts.Where(a => a.contactId == matchedData.contactId).ToList().ForEach(c =>
                        {
                            c.IsSelected = true;
                        });
                    }
                });

                //if all the contacts are selected then select all checkbox should be true
                if (instance.TotalRecords == instance.storeContactsSelectionState.GetSelectedConatcts().Count)
                {
                    instance.SelectAll = true;
                }
            }

            // All flags are reset and then first-name ascending is marked applied, matching the
            // sort used for the initial load. This lets GetAppliedSortBy and GetAppliedSortDir
            // report first_name ASC to later Next and Previous requests.
            instance.ResetSortingFlags();
            instance.IsFirstNameSortUpEnable = false;

            return instance;
        }

        /// <summary>
        /// Wraps the private constructor. Unlike InitializeAsync it loads no personal contacts, so
        /// Contacts stays null until a load runs.
        /// </summary>
        public static AddressBookViewModel Getobject(object value = null)
        {
            return new AddressBookViewModel(value);
        }

        /// <summary>
        /// Resolves services, creates every command, reads the saved page size and loads the shared
        /// CSV list. Any exception is logged and turned into a localized failure message instead of
        /// escaping, and the steps after the failing one are skipped.
        /// </summary>
        private AddressBookViewModel(object value = null)
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel constructor called");

                // GetService on an IServiceProvider returns null for an unregistered type, and the
                // casts keep that null, so a missing registration shows up later as a null
                // dereference rather than here.
                this.contactService = (messenger_6.BusinessLogicLayer.IContactService)App.Current.Locator.ServiceProvider.GetService(typeof(messenger_6.BusinessLogicLayer.IContactService));
                _composeFaxViewModel = (ComposeFaxViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(ComposeFaxViewModel));
                this.storeContactsSelectionState = (IStoreContactsSelectionState)App.Current.Locator.ServiceProvider.GetService(typeof(IStoreContactsSelectionState));

                _newCommand = new RelayCommand(AddNewConatctExecute);
                _editCommand = new RelayCommand(EditContactExecute, CanExecuteEditConatct);
                _deleteCommand = new RelayCommand(DeleteContactExecute, CanExecuteDeleteConatct);
                _addToFaxCommand = new RelayCommand(AddToFaxContactExecute, CanExecuteAddToFaxContact);
                __addToFaxFromSharedContactsCommand = new RelayCommand(AddToFaxSharedContactExecute, CanExecuteAddToFaxSharedContact);

                _importCommand = new RelayCommand(ImportContactExecute);
                _exportCommand = new RelayCommand(ExportContactExecute);
                _sortUpCommand = new RelayCommand<object>(SortConatctDataExecute);
                _sortDownCommand = new RelayCommand<object>(SortDownConatctDataExecute);
                _nextCommand = new RelayCommand<object>(NextSetOfRecordsExecute, CanExecuteNextCommand);
                _previousCommand = new RelayCommand<object>(PreviousSetOfRecordsExecute, CanExecutePreviousCommand);
                _checkAllContactsCommand = new RelayCommand<object>(CheckAllContactsExecute);
                _checkAllSharedContactsCommand = new RelayCommand<object>(CheckAllSharedContactsExecute);
                // The lambda forwards the command parameter, which the view passes as the clicked
                // CheckBox, to the toggle handler.
                _toggleContactCommand = new RelayCommand<object>((c) => { CheckUnCheckContactExecute(c); });
                _selectionChangedCommand = new RelayCommand<object>(OnSelectionCommandChangedExecuted);
                _searchContactUpdatedCommand = new RelayCommand<object>(OnSearchContactUpdated);
                _contactDoubleClickToEditCommand = new RelayCommand<object>(OnContactDoubleClickedCommandExecuted);
                _sharedAddressBookPreviousCommand = new RelayCommand<object>(PreviousSharedAddressBookExecute, CanExecutePreviousSharedAddressBookCommand);
                _sharedAddressBookNextCommand = new RelayCommand<object>(NextSharedAddressBookExecute, CanExecuteNextSharedAddressBookCommand);
                _sharedAddressBookSelectionChangedCommand = new RelayCommand<object>(OnSharedAddressBookSelectionCommandChangedExecuted);
                _searchSharedAddressBookUpdatedCommand = new RelayCommand<object>(OnSearchSharedAddressbookUpdated);
                _selectUnselectSharedContactCommand = new RelayCommand(OnSelectUnselectSharedContactCommandExecuted);
                _sharedSortUpCommand = new RelayCommand<string>(SharedSortUpExecuted);
                _sharedSortDownCommand = new RelayCommand<string>(SharedSortDownExecuted);
                this.SelectAll = false;
                this.IsCheckAllApplied = false;
                // Cleared before the message handling below, which may switch it back on when a
                // message was passed in.
                IsNotificationMessageDisplay = false;
                // The timer is started only when a notification message is passed in. Each tick,
                // every 20 seconds, sets ErrorMessage to null, and the ErrorMessage setter also
                // clears IsNotificationMessageDisplay.
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(OnDispatcherTimerTick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 20);

                // The first key decides the page size. False, including an empty dictionary where
                // FirstOrDefault yields false, falls back to 15 rows. True parses the first value
                // as an integer, so a non-numeric saved value throws and lands in the catch below.
                Dictionary<bool, string> conatctDisplayedData = messenger_6.Common.Helper.GetContactBookPerPageContactsCount();
                if (!conatctDisplayedData.Keys.FirstOrDefault())
                {
                    numberOfRecPerPage = 15;
                }
                else
                {
                    numberOfRecPerPage = Convert.ToInt32(conatctDisplayedData.Values.FirstOrDefault().ToString());
                }
                // Mirrors numberOfRecPerPage as text; OnSelectionCommandChangedExecuted later
                // updates both together.
                SelectedContactsCount = numberOfRecPerPage.ToString();

                // ErrorMessage has to be assigned before IsNotificationMessageDisplay is set to
                // true, because the ErrorMessage setter resets that flag to false.
                if (value != null)
                {
                    ErrorMessage = (string)value;
                    IsNotificationMessageDisplay = true;
                    dispatcherTimer.Start();
                }
                else
                {
                    ErrorMessage = null;
                }
                // The shared page size always starts at 15 rows, independent of the personal page
                // size read from the settings above. The personal page counters start at 0.
                SelectedSharedAddressBookCount = 15.ToString();
                TotalPages = 0;
                CurrentPage = 0;
                // Called last so that the shared page size set above exists before GetPagesCount
                // and SortSharedContacts parse it, and so that the shared paging commands exist
                // before SharedAddressBookContacts' setter notifies them.
                LoadCSVData();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }

        /// <summary>
        /// The parameter is a SharedContactSortBy member name supplied by the view, for example
        /// "Company". Enum.Parse throws on any other text; that exception is logged and the
        /// previous sort stays in place, because nothing is assigned before the parse.
        /// </summary>
        private void SharedSortDownExecuted(string obj)
        {
            try
            {
                if (obj != null)
                {
                    SharedContactSortBy = (messenger_6.Common.SharedContactSortBy)Enum.Parse(typeof(messenger_6.Common.SharedContactSortBy), obj);
                    SharedContactSortDirection = messenger_6.Common.SortDirection.DESC;
                    SortSharedContacts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Same as the descending handler but with ascending direction and no null check. A null
        /// parameter makes Enum.Parse throw ArgumentNullException, which is caught and logged like
        /// any other parse failure.
        /// </summary>
        private void SharedSortUpExecuted(string obj)
        {
            try
            {
                SharedContactSortBy = (messenger_6.Common.SharedContactSortBy)Enum.Parse(typeof(messenger_6.Common.SharedContactSortBy), obj);
                SharedContactSortDirection = messenger_6.Common.SortDirection.ASC;
                SortSharedContacts();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Ticking a shared row only changes that row's IsSelected, so the commands must be
        /// re-queried for Add to Fax from shared contacts to notice the new selection.
        /// </summary>
        private void OnSelectUnselectSharedContactCommandExecuted()
        {
            RefreshUiElements();
        }

        /// <summary>
        /// Passes the text box value to SearchSharedAddressBookText, whose setter does the trimming
        /// and filtering.
        /// </summary>
        private void OnSearchSharedAddressbookUpdated(object obj)
        {
            SearchSharedAddressBookText = obj.ToString();
        }

        /// <summary>
        /// The parameter is a ComboBoxItem whose Content is the new page size as text. Changing the
        /// size returns to page 1 and recounts the pages before the visible slice is rebuilt.
        /// </summary>
        private void OnSharedAddressBookSelectionCommandChangedExecuted(object obj)
        {
            if (obj != null && obj != "")
            {
                SelectedSharedAddressBookCount = (string)(obj as ComboBoxItem).Content;
                CurrentSharedPage = 1;
                GetPagesCount();
                DisplayCSVData(CurrentPage, AllSharedContacts);
            }
        }

        /// <summary>
        /// Reads the computed IsNextSharedPageButtonEnable, so the result depends on the current
        /// page, the page count and whether search results are shown.
        /// </summary>
        private bool CanExecuteNextSharedAddressBookCommand(object obj)
        {
            return IsNextSharedPageButtonEnable == true;
        }

        /// <summary>
        /// Moves one page forward and rebuilds the slice. The CanExecute check keeps this from
        /// passing TotalSharedPages, and the SharedAddressBookContacts setter re-queries both
        /// shared paging commands afterwards.
        /// </summary>
        private void NextSharedAddressBookExecute(object obj)
        {
            CurrentSharedPage = CurrentSharedPage + 1;
            DisplayCSVData(CurrentSharedPage, AllSharedContacts);
        }

        /// <summary>
        /// Replaces the visible shared rows with one page of the sorted in-memory list. The slice
        /// is computed from CurrentSharedPage and the page size: page 3 at 15 rows skips 3 × 15 −
        /// 15 = 30 and takes 15, showing items 31 to 45, while page 0 skips nothing. A null list
        /// leaves the current rows unchanged.
        /// </summary>
        private void DisplayCSVData(int currentPage, List<ContactViewModel> sharedAddressbookdata)
        {
            if (sharedAddressbookdata != null)
            {
                var skip = CurrentSharedPage == 0 ? 0 : (CurrentSharedPage * Convert.ToInt32(SelectedSharedAddressBookCount)) - Convert.ToInt32(SelectedSharedAddressBookCount);
                var take = OrderSharedContacts(sharedAddressbookdata).Skip(skip).Take(Convert.ToInt32(SelectedSharedAddressBookCount)).ToList();
                SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(take);
            }
        }

        /// <summary>
        /// Chooses the key for the current SharedContactSortBy and returns a lazy ordered sequence.
        /// FirstName and any value not listed fall back to first name. LINQ's OrderBy is stable, so
        /// contacts with equal keys keep their CSV order, and strings compare with the default
        /// culture-aware comparer.
        /// </summary>
        private IEnumerable<ContactViewModel> OrderSharedContacts(List<ContactViewModel> contacts)
        {
            Func<ContactViewModel, string> key;
            switch (SharedContactSortBy)
            {
                case messenger_6.Common.SharedContactSortBy.FaxNumber: key = i => i.FaxNumber; break;
                case messenger_6.Common.SharedContactSortBy.LastName: key = i => i.LastName; break;
                case messenger_6.Common.SharedContactSortBy.VoiceNumber: key = i => i.VoiceNumber; break;
                case messenger_6.Common.SharedContactSortBy.Address1: key = i => i.Address1; break;
                case messenger_6.Common.SharedContactSortBy.Address2: key = i => i.Address2; break;
                case messenger_6.Common.SharedContactSortBy.Address3: key = i => i.Address3; break;
                case messenger_6.Common.SharedContactSortBy.Company: key = i => i.Company; break;
                case messenger_6.Common.SharedContactSortBy.GroupName: key = i => i.GroupName; break;
                default: key = i => i.FirstName; break;
            }
            return SharedContactSortDirection == messenger_6.Common.SortDirection.ASC ? contacts.OrderBy(key) : contacts.OrderByDescending(key);
        }

        private bool CanExecutePreviousSharedAddressBookCommand(object obj)
        {
            return IsPreviousSharedPageButtonEnable == true;
        }

        /// <summary>
        /// Moves one page back and rebuilds the slice. The CanExecute check keeps this from going
        /// below page 1.
        /// </summary>
        private void PreviousSharedAddressBookExecute(object obj)
        {
            CurrentSharedPage = CurrentSharedPage - 1;
            DisplayCSVData(CurrentSharedPage, AllSharedContacts);
        }

        public ICollectionView ContactsView
        {
            get { return _contactsView; }
        }


        /// <summary>
        /// Set by ReadCSVFromSharedLocation when the shared file is missing or reading it throws.
        /// </summary>
        public string SharedContactsErrorMessage
        {
            get { return _sharedContactsErrorMessage; }
            set
            {
                SetProperty(ref _sharedContactsErrorMessage, value);
                OnPropertyChanged("SharedContactsErrorMessage");
            }
        }
        /// <summary>
        /// The whole parsed CSV list. It stays null when the shared path, folder or file is
        /// missing. Paging, sorting, searching and the column-availability checks all read from it,
        /// while SharedAddressBookContacts holds only the visible slice.
        /// </summary>
        public List<ContactViewModel>? AllSharedContacts { get; set; }
        /// <summary>
        /// Taken from the settings in LoadCSVData and forced to false by ReadCSVFromSharedLocation
        /// when no shared path is configured.
        /// </summary>
        public bool SharedAddressBookEnable
        {
            get { return sharedAddressBookEnable; }
            set
            {
                sharedAddressBookEnable = value;
                OnPropertyChanged("SharedAddressBookEnable");
            }
        }

        public bool IsSearchResultsDisplayed
        {
            get { return _isSearchResultsDisplayed; }
            set { _isSearchResultsDisplayed = value; OnPropertyChanged("IsSearchResultsDisplayed"); }
        }

        public bool IsSearchSharedResultsDisplayed
        {
            get { return _isSearchSharedResultsDisplayed; }
            set { _isSearchSharedResultsDisplayed = value; OnPropertyChanged("IsSearchSharedResultsDisplayed"); }
        }

        /// <summary>
        /// Raises no change notification, so the view is not told when code assigns it.
        /// </summary>
        public string SelectedSharedAddressBookCount { get => selectedSharedAddressBookCount; set => selectedSharedAddressBookCount = value; }

        #region Properties
        /// <summary>
        /// Equal text is ignored, so re-selecting the same page size raises no notification.
        /// </summary>
        public string SelectedContactsCount
        {
            get
            {
                return _selectedContactsCount;
            }
            set
            {
                if (_selectedContactsCount == value)
                    return;
                _selectedContactsCount = value;
                OnPropertyChanged("SelectedContactsCount");
            }
        }

        public bool IsFirstNameSortUpEnable
        {
            get { return _isFirstNameSortUpEnable; }
            set { _isFirstNameSortUpEnable = value; OnPropertyChanged("IsFirstNameSortUpEnable"); }
        }

        public bool IsFirstNameSortDownEnable
        {
            get { return _isFirstNameSortDownEnable; }
            set { _isFirstNameSortDownEnable = value; OnPropertyChanged("IsFirstNameSortDownEnable"); }
        }

        public bool IsLastNameSortUpEnable
        {
            get { return _isLastNameSortUpEnable; }
            set { _isLastNameSortUpEnable = value; OnPropertyChanged("IsLastNameSortUpEnable"); }
        }

        public bool IsLastNameSortDownEnable
        {
            get { return _isLastNameSortDownEnable; }
            set { _isLastNameSortDownEnable = value; OnPropertyChanged("IsLastNameSortDownEnable"); }
        }

        public bool IsFaxNumberSortUpEnable
        {
            get { return _isFaxNumberSortUpEnable; }
            set { _isFaxNumberSortUpEnable = value; OnPropertyChanged("IsFaxNumberSortUpEnable"); }
        }

        public bool IsFaxNumberSortDownEnable
        {
            get { return _isFaxNumberSortDownEnable; }
            set { _isFaxNumberSortDownEnable = value; OnPropertyChanged("IsFaxNumberSortDownEnable"); }
        }

        public bool IsCompanySortUpEnable
        {
            get { return _isCompanySortUpEnable; }
            set { _isCompanySortUpEnable = value; OnPropertyChanged("IsCompanySortUpEnable"); }
        }

        public bool IsCompanySortDownEnable
        {
            get { return _isCompanySortDownEnable; }
            set { _isCompanySortDownEnable = value; OnPropertyChanged("IsCompanySortDownEnable"); }
        }

        public bool IsEmailAddressSortUpEnable
        {
            get { return _isEmailAddressSortUpEnable; }
            set { _isEmailAddressSortUpEnable = value; OnPropertyChanged("IsEmailAddressSortUpEnable"); }
        }

        public bool IsEmailAddressSortDownEnable
        {
            get { return _isEmailAddressSortDownEnable; }
            set { _isEmailAddressSortDownEnable = value; OnPropertyChanged("IsEmailAddressSortDownEnable"); }
        }

        /// <summary>
        /// Setting the total also resets SearchResultCount to the same number, so the count shows
        /// the full total until FilterContactListData overwrites it with the match count.
        /// </summary>
        public int TotalRecords
        {
            get { return _totalRecords; }
            set
            {
                _totalRecords = value;
                SearchResultCount = _totalRecords;
                OnPropertyChanged("TotalRecords");
            }
        }

        public int SearchResultCount
        {
            get { return searchResultCount; }
            set { searchResultCount = value; OnPropertyChanged("SearchResultCount"); }
        }

        public bool ShredAddressBookTabVisibility { get; set; }

        /// <summary>
        /// Filled with the shared CSV file's name once its folder is found.
        /// </summary>
        public string SharedAddressBookTabHeader { get; set; }

        /// <summary>
        /// Ceiling division of the shared list size by the page size. For example, 31 contacts at
        /// 15 per page give (31 + 15 − 1) / 15 = 45 / 15 = 3 pages, and exactly 30 give 44 / 15 =
        /// 2. An empty or missing list gives 0 pages.
        /// </summary>
        private void GetPagesCount()
        {
            if (AllSharedContacts != null && AllSharedContacts.Any())
            {
                TotalSharedPages = ((AllSharedContacts.Count + Convert.ToInt32(selectedSharedAddressBookCount) - 1) / Convert.ToInt32(selectedSharedAddressBookCount));
            }
            else
            {
                TotalSharedPages = 0;
            }

        }

        public int TotalPages
        {
            get { return _totalPages; }
            set
            {
                _totalPages = value;
                OnPropertyChanged("TotalPages");
            }
        }

        public int TotalSharedPages
        {
            get { return _totalSharedPages; }
            set
            {
                _totalSharedPages = value;
                OnPropertyChanged("TotalSharedPages");
            }
        }

        /// <summary>
        /// The getter is derived from the page state rather than the stored field. It is false
        /// while search results are shown and on page 0 or 1. CurrentPage's setter raises its
        /// change notification.
        /// </summary>
        public bool IsPreviousPageButtonEnable
        {
            get
            {
                if (IsSearchResultsDisplayed == true)
                {
                    return false;
                }
                if (CurrentPage == 0 || CurrentPage == 1)
                {
                    return false;
                }
                return true;
            }
            set
            {
                _isPreviousPageButtonEnable = value;
                OnPropertyChanged("IsPreviousPageButtonEnable");
            }
        }

        /// <summary>
        /// Same rule as the personal Previous button, applied to the shared page number and the
        /// shared search state.
        /// </summary>
        public bool IsPreviousSharedPageButtonEnable
        {
            get
            {
                if (IsSearchSharedResultsDisplayed == true)
                {
                    return false;
                }
                if (CurrentSharedPage == 0 || CurrentSharedPage == 1)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsNextPageButtonEnable
        {
            get
            {
                if (IsSearchResultsDisplayed == true)
                {
                    return false;
                }
                if (CurrentPage == 0 || CurrentPage == TotalPages)
                {
                    return false;
                }

                return true;
            }
            set
            {
                _isNextPageButtonEnable = value;
                OnPropertyChanged("IsNextPageButtonEnable");
            }
        }

        /// <summary>
        /// True only on a real page before the last one. With 3 pages, pages 1 and 2 report true,
        /// while page 3 and page 0 report false.
        /// </summary>
        public bool IsNextSharedPageButtonEnable
        {
            get
            {
                if (IsSearchSharedResultsDisplayed == true)
                {
                    return false;
                }
                if (CurrentSharedPage == 0 || CurrentSharedPage == TotalSharedPages)
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Also raises notifications for the personal paging button properties, because their
        /// getters are derived from this value.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
                OnPropertyChanged("IsNextPageButtonEnable");
                OnPropertyChanged("IsPreviousPageButtonEnable");
            }
        }

        /// <summary>
        /// The shared paging commands are re-queried by SharedAddressBookContacts' setter, which
        /// each shared page change also assigns right after setting this value.
        /// </summary>
        public int CurrentSharedPage
        {
            get { return _currentSharedPage; }
            set
            {
                _currentSharedPage = value;
                OnPropertyChanged("CurrentSharedPage");
                OnPropertyChanged("IsNextPageButtonEnable");
                OnPropertyChanged("IsPreviousPageButtonEnable");
            }
        }

        /// <summary>
        /// The current shared sort column and direction. LoadCSVData sets them to FirstName
        /// descending, and the IsShared…Enable getters below are derived from this pair.
        /// </summary>
        public messenger_6.Common.SharedContactSortBy SharedContactSortBy { get; set; }
        public messenger_6.Common.SortDirection SharedContactSortDirection { get; set; }

        /// <summary>
        /// Each shared sort button reports false only for the exact column and direction now
        /// applied. The opposite-direction button of the same column stays usable, and every other
        /// column's buttons stay true.
        /// </summary>
        public bool IsSharedFirstNameSortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.FirstName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedLastNameSortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.LastName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedFaxNumberSortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.FaxNumber && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedVoiceNumberSortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.VoiceNumber && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress1SortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address1 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress2SortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address2 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress3SortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address3 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedCompanySortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Company && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedGroupNameSortUpEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.GroupName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Descending counterparts of the ascending shared sort-button getters above, with the same
        /// rule.
        /// </summary>
        public bool IsSharedFirstNameSortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.FirstName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedLastNameSortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.LastName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedFaxNumberSortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.FaxNumber && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedVoiceNumberSortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.VoiceNumber && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress1SortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address1 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress2SortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address2 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedAddress3SortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Address3 && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedCompanySortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.Company && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSharedGroupNameSortDownEnable
        {
            get
            {
                if (this.SharedContactSortBy == messenger_6.Common.SharedContactSortBy.GroupName && this.SharedContactSortDirection == messenger_6.Common.SortDirection.DESC)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Assigning a new collection is where the shared paging commands get re-queried, so every
        /// new slice re-evaluates Next and Previous without a separate call. This relies on those
        /// commands already existing, which the constructor ensures by creating them before
        /// LoadCSVData runs.
        /// </summary>
        public ObservableCollection<ContactViewModel> SharedAddressBookContacts
        {
            get { return _sharedAddressBookContacts; }
            set
            {
                _sharedAddressBookContacts = value;
                OnPropertyChanged("SharedAddressBookContacts");
                //Update button visibility
                SharedAddressBookNextCommand.NotifyCanExecuteChanged();
                SharedAddressBookPreviousCommand.NotifyCanExecuteChanged();
            }
        }
        /// <summary>
        /// The rows currently shown: either a server page or the local search matches. The
        /// collection is replaced wholesale on each load, so IsSelected has to be re-applied from
        /// the selection store after every replacement, as the paging handlers do.
        /// </summary>
        public ObservableCollection<ContactResponseModel> Contacts
        {
            get { return _contacts; }
            set
            {
                _contacts = value;
                OnPropertyChanged("Contacts");
            }
        }
        public ObservableCollection<ContactResponseModel> FilteredContacts
        {
            get { return _filteredContacts; }
            set
            {
                _filteredContacts = value;
                OnPropertyChanged("FilteredContacts");
            }
        }
        public RelayCommand NewCommand
        {
            get { return _newCommand; }
            set { _newCommand = value; }
        }
        public RelayCommand EditCommand
        {
            get { return _editCommand; }
            set { _editCommand = value; }
        }
        public RelayCommand DeleteCommand
        {
            get { return _deleteCommand; }
            set { _deleteCommand = value; }
        }

        public RelayCommand AddToFaxCommand
        {
            get { return _addToFaxCommand; }
            set { _addToFaxCommand = value; }
        }
        /// <summary>
        /// This is used to ADD a shared contact to a fax.
        /// </summary>
        public RelayCommand AddToFaxFromSharedContactsCommand
        {
            get { return __addToFaxFromSharedContactsCommand; }
            set { __addToFaxFromSharedContactsCommand = value; }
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

        public RelayCommand SelectUnselectSharedContactCommand
        {
            get { return _selectUnselectSharedContactCommand; }
            set { _selectUnselectSharedContactCommand = value; }
        }
        public RelayCommand ImportCommand
        {
            get { return _importCommand; }
            set { _importCommand = value; }
        }
        public RelayCommand<object> CheckAllSharedContactsCommand
        {
            get { return _checkAllSharedContactsCommand; }
            set { _checkAllSharedContactsCommand = value; }
        }
        public RelayCommand ExportCommand
        {
            get { return _exportCommand; }
            set { _exportCommand = value; }
        }
        public RelayCommand<object> CheckAllContactsCommand
        {
            get { return _checkAllContactsCommand; }
            set { _checkAllContactsCommand = value; }
        }
        public RelayCommand<object> ToggleContactCommand
        {
            get { return _toggleContactCommand; }
            set { _toggleContactCommand = value; }
        }
        public RelayCommand<object> SortUpCommand
        {
            get { return _sortUpCommand; }
            set { _sortUpCommand = value; }
        }
        public RelayCommand<object> SortDownCommand
        {
            get { return _sortDownCommand; }
            set { _sortDownCommand = value; }
        }
        public RelayCommand<object> NextCommand
        {
            get { return _nextCommand; }
            set { _nextCommand = value; }
        }
        public RelayCommand<object> PreviousCommand
        {
            get { return _previousCommand; }
            set { _previousCommand = value; }
        }

        public RelayCommand<object> SharedAddressBookPreviousCommand
        {
            get { return _sharedAddressBookPreviousCommand; }
            set { _sharedAddressBookPreviousCommand = value; }
        }
        public RelayCommand<object> SharedAddressBookNextCommand
        {
            get { return _sharedAddressBookNextCommand; }
            set { _sharedAddressBookNextCommand = value; }
        }
        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand; }
            set
            {
                _selectionChangedCommand = value;
                OnPropertyChanged("SelectionChangedCommand");
            }
        }
        public ICommand SharedAddressBookSelectionChangedCommand
        {
            get { return _sharedAddressBookSelectionChangedCommand; }
            set
            {
                _sharedAddressBookSelectionChangedCommand = value;
                OnPropertyChanged("SharedAddressBookSelectionChangedCommand");
            }
        }
        public ICommand ContactDoubleClickToEditCommand
        {
            get { return _contactDoubleClickToEditCommand; }
            set { _contactDoubleClickToEditCommand = value; }
        }
        public RelayCommand<object> SearchContactUpdatedCommand
        {
            get { return this._searchContactUpdatedCommand; }
            set { this._searchContactUpdatedCommand = value; }
        }

        public RelayCommand<object> SearchSharedAddressBookUpdatedCommand
        {
            get { return _searchSharedAddressBookUpdatedCommand; }
            set
            {
                _searchSharedAddressBookUpdatedCommand = value;
            }
        }

        public bool SelectAllShared
        {
            get { return _selectAllShared; }
            set
            {
                _selectAllShared = value;
                OnPropertyChanged("SelectAllShared");
            }
        }
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                OnPropertyChanged("SelectAll");
            }
        }

        public int DisplayFirstCount
        {
            get { return _displayFirstCount; }
            set { _displayFirstCount = value; OnPropertyChanged("DisplayFirstCount"); }
        }

        public int DisplayLastCount
        {
            get { return _displayLastCount; }
            set { _displayLastCount = value; OnPropertyChanged("DisplayLastCount"); }
        }
        /// <summary>
        /// Raises no change notification. The handlers that set it copy the value into the store's
        /// IsCheckedAll.
        /// </summary>
        public bool IsCheckAllApplied
        {
            get { return _isCheckAllApplied; }
            set { _isCheckAllApplied = value; }
        }
        /// <summary>
        /// True when at least one shared contact has a non-blank last name after trimming; an empty
        /// or missing list gives false. The sibling …Available properties below apply the same test
        /// to their own column.
        /// </summary>
        public bool IsAllSharedAddressBookLastNameAvailable
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.LastName.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookVoiceNumberAvailable
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.VoiceNumber.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookCompanyAvailable
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.Company.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookAddress1Available
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.Address1.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookAddress2Available
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.Address2.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookAddress3Available
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.Address3.Trim()));
                }

                return false;
            }
        }

        public bool IsAllSharedAddressBookGroupNameAvailable
        {
            get
            {
                if (this.AllSharedContacts != null && this.AllSharedContacts.Any())
                {
                    return !this.AllSharedContacts.All(x => string.IsNullOrEmpty(x.GroupName.Trim()));
                }

                return false;
            }
        }

        /// <summary>
        /// Every assignment, even of the same text, also clears the notification flag. Code that
        /// wants a notification shown has to set IsNotificationMessageDisplay after assigning this,
        /// as the constructor does.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
                OnPropertyChanged("ErrorMessage");
                IsNotificationMessageDisplay = false;
            }
        }

        /// <summary>
        /// Plain property without change notification; it is read as it stands when the view asks
        /// for it.
        /// </summary>
        public bool IsNotificationMessageDisplay { get; set; }


        /// <summary>
        /// Recovers the applied direction from the flags. The first flag found false decides,
        /// checked in this order: first name up and down, last name, fax, company, email. After a
        /// descending last-name sort only IsLastNameSortDownEnable is false, so DESC is returned.
        /// With all flags true (after a failed sort) or all false (while search results are shown),
        /// the result is ASC.
        /// </summary>
        public messenger_6.Common.SortDirection GetAppliedSortDir
        {
            get
            {

                if (!this.IsFirstNameSortUpEnable)
                {
                    return messenger_6.Common.SortDirection.ASC;
                }

                if (!this.IsFirstNameSortDownEnable)
                {
                    return messenger_6.Common.SortDirection.DESC;
                }

                if (!this.IsLastNameSortUpEnable)
                {
                    return messenger_6.Common.SortDirection.ASC;
                }

                if (!this.IsLastNameSortDownEnable)
                {
                    return messenger_6.Common.SortDirection.DESC;
                }

                if (!this.IsFaxNumberSortUpEnable)
                {
                    return messenger_6.Common.SortDirection.ASC;
                }

                if (!this.IsFaxNumberSortDownEnable)
                {
                    return messenger_6.Common.SortDirection.DESC;
                }

                if (!this.IsCompanySortUpEnable)
                {
                    return messenger_6.Common.SortDirection.ASC;
                }

                if (!this.IsCompanySortDownEnable)
                {
                    return messenger_6.Common.SortDirection.DESC;
                }

                if (!this.IsEmailAddressSortUpEnable)
                {
                    return messenger_6.Common.SortDirection.ASC;
                }

                if (!this.IsEmailAddressSortDownEnable)
                {
                    return messenger_6.Common.SortDirection.DESC;
                }

                return messenger_6.Common.SortDirection.ASC;
            }
        }

        /// <summary>
        /// Same scan and order as GetAppliedSortDir, but it returns the column instead. Keeping the
        /// two in step is what makes a paging request reproduce the current order. All-true and
        /// all-false flag sets both map to first_name.
        /// </summary>
        public messenger_6.Common.contactSortBy GetAppliedSortBy
        {
            get
            {

                if (!this.IsFirstNameSortUpEnable)
                {
                    return messenger_6.Common.contactSortBy.first_name;
                }

                if (!this.IsFirstNameSortDownEnable)
                {
                    return messenger_6.Common.contactSortBy.first_name;
                }

                if (!this.IsLastNameSortUpEnable)
                {
                    return messenger_6.Common.contactSortBy.last_name;
                }

                if (!this.IsLastNameSortDownEnable)
                {
                    return messenger_6.Common.contactSortBy.last_name;
                }

                if (!this.IsFaxNumberSortUpEnable)
                {
                    return messenger_6.Common.contactSortBy.fax;
                }

                if (!this.IsFaxNumberSortDownEnable)
                {
                    return messenger_6.Common.contactSortBy.fax;
                }

                if (!this.IsCompanySortUpEnable)
                {
                    return messenger_6.Common.contactSortBy.company;
                }

                if (!this.IsCompanySortDownEnable)
                {
                    return messenger_6.Common.contactSortBy.company;
                }

                if (!this.IsEmailAddressSortUpEnable)
                {
                    return messenger_6.Common.contactSortBy.email;
                }

                if (!this.IsEmailAddressSortDownEnable)
                {
                    return messenger_6.Common.contactSortBy.email;
                }

                return messenger_6.Common.contactSortBy.first_name;
            }
        }

        public string SearchContactText
        {
            get
            {
                return this._searchContactText;
            }
            set
            {
                // The text is trimmed before the length checks, so "  ab " counts as 2 characters
                // and takes the short-text branch.
                this._searchContactText = value.Trim();
                OnPropertyChanged("SearchContactText");

                // Under 3 characters, the normal first-name-ascending server page is reloaded from
                // offset 0 and all selection is dropped. From 3 characters on, the whole list is
                // fetched and filtered locally.
                if (SearchContactText == string.Empty || SearchContactText.Length < 3)
                {
                    LogHelper.WriteDebug("AddressBookViewModel search contact text with empty or less than 3 charactors entered");
                    ErrorMessage = string.Empty;
                    IsSearchResultsDisplayed = false;
                    // Reset before the load, because LoadContactsData recalculates
                    // DisplayFirstCount and DisplayLastCount only when pageOffset is 0.
                    pageOffset = 0;
                    // The load is started but not awaited, so the selection reset and sort flags
                    // below are applied while it is still running. When it completes at offset 0
                    // it sets the display range and refreshes the commands itself.
                    var task = LoadContactsData(numberOfRecPerPage, 0, messenger_6.Common.contactSortBy.first_name, messenger_6.Common.SortDirection.ASC);
                    SelectAll = false;
                    this.IsCheckAllApplied = false;
                    this.storeContactsSelectionState.IsCheckedAll = false;
                    storeContactsSelectionState.ClearSelectedConatcts();
                    ResetSortingFlags();
                    IsFirstNameSortUpEnable = false;
                }

                if (SearchContactText != string.Empty && SearchContactText.Length >= 3)
                {
                    LogHelper.WriteDebug("AddressBookViewModel search contact text with more than 3 charactors entered");
                    ErrorMessage = string.Empty;
                    // FilterContactListData is async void and returns at its first await, so the
                    // flag reset below runs before filtering finishes. When the filter finds
                    // matches, it then sets every sort flag to false.
                    FilterContactListData(SearchContactText);
                    ResetSortingFlags();
                    IsFirstNameSortUpEnable = false;
                }

                // Re-queries the commands so that Delete, Edit, Add to Fax and paging reflect the
                // cleared selection and the search state.
                RefreshUiElements();
            }
        }

        public string SearchSharedAddressBookText
        {
            get
            {
                return _searchSharedAddressBookText;
            }
            set
            {
                _searchSharedAddressBookText = value.Trim();

                // Short or empty text restores the unfiltered shared list at page 1 in the chosen
                // sort order.
                if (SearchSharedAddressBookText == string.Empty || SearchSharedAddressBookText.Length < 3)
                {
                    IsSearchSharedResultsDisplayed = false;
                    CurrentSharedPage = 1;
                    DisplayCSVData(CurrentSharedPage, AllSharedContacts);
                }

                if (SearchSharedAddressBookText != string.Empty && SearchSharedAddressBookText.Length >= 3)
                {
                    // Matching is a case-insensitive substring test over nine fields, and the
                    // first field that matches accepts the contact. Fax numbers are compared with
                    // their non-digit characters removed, so "5551" matches a fax stored as "(555)
                    // 1234".
                    var result = new List<ContactViewModel>();
                    AllSharedContacts?.Where(x =>
                    {
                        if (!string.IsNullOrEmpty(x.FirstName) && x.FirstName.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.LastName) && x.LastName.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.FaxNumber) && new string(x.FaxNumber.Where(char.IsDigit).ToArray()).ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.VoiceNumber) && x.VoiceNumber.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.Company) && x.Company.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.Address1) && x.Address1.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.Address2) && x.Address2.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.Address3) && x.Address3.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(x.GroupName) && x.GroupName.ToLower().Contains(_searchSharedAddressBookText.ToLower()))
                        {
                            return true;
                        }
                        return false;
                    }).ToList().ForEach(c =>
                    {
                        result.Add(c);
                    });
                    // Matches are shown all at once rather than paged, and setting
                    // IsSearchSharedResultsDisplayed turns both shared paging directions off while
                    // they are shown.
                    if (result.Any())
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(result);
                        IsSearchSharedResultsDisplayed = true;
                        SharedAddressBookNextCommand.NotifyCanExecuteChanged();
                        SharedAddressBookPreviousCommand.NotifyCanExecuteChanged();
                    }
                    else
                    {
                        // With no match the grid is emptied, and IsSearchSharedResultsDisplayed
                        // keeps whatever value it had before.
                        SharedAddressBookContacts = new();
                    }
                }
            }
        }
        /// <summary>
        /// Counts stored ids across all pages, not just the ticked rows that are visible.
        /// </summary>
        public bool IsMultipleContactSelected
        {
            get { return storeContactsSelectionState.GetSelectedConatcts().Count > 1; }
        }
        #endregion
        /// <summary>
        /// Loads the shared list only when the settings enable it. It reads the CSV, counts pages
        /// with the current shared page size, then shows page 1 sorted by first name descending.
        /// Exceptions from any of these steps are logged and go no further.
        /// </summary>
        public void LoadCSVData()
        {
            try
            {
                SharedAddressBookEnable = messenger_6.Common.Helper.GetSettings().IsSharedAddressBookEnable;
                if (SharedAddressBookEnable)
                {
                    ReadCSVFromSharedLocation();
                    GetPagesCount();
                    SharedContactSortBy = messenger_6.Common.SharedContactSortBy.FirstName;
                    SharedContactSortDirection = messenger_6.Common.SortDirection.DESC;
                    SortSharedContacts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Returns to page 1 and raises change notifications for the sort-button properties listed
        /// below, whose getters are derived from the sort column and direction. The switch then
        /// shows the first page by ordering the whole list by the chosen column and taking one
        /// page, for example the first 15 of 40. A column value not listed in the switch leaves the
        /// rows unchanged.
        /// </summary>
        private void SortSharedContacts()
        {
            CurrentSharedPage = 1;
            OnPropertyChanged("IsSharedAddress1SortDownEnable");
            OnPropertyChanged("IsSharedAddress1SortUpEnable");
            OnPropertyChanged("IsSharedAddress2SortDownEnable");
            OnPropertyChanged("IsSharedAddress2SortUpEnable");
            OnPropertyChanged("IsSharedAddress3SortDownEnable");
            OnPropertyChanged("IsSharedAddress3SortUpEnable");
            OnPropertyChanged("IsSharedFaxNumberSortDownEnable");
            OnPropertyChanged("IsSharedFaxNumberSortUpEnable");
            OnPropertyChanged("IsSharedFirstNameSortDownEnable");
            OnPropertyChanged("IsSharedFirstNameSortUpEnable");
            OnPropertyChanged("IsSharedLastNameSortDownEnable");
            OnPropertyChanged("IsSharedLastNameSortUpEnable");
            OnPropertyChanged("IsSharedCompanySortDownEnable");
            OnPropertyChanged("IsSharedCompanySortUpEnable");
            OnPropertyChanged("IsSharedGroupNameSortDownEnable");
            OnPropertyChanged("IsSharedGroupNameSortUpEnable");

            switch (SharedContactSortBy)
            {
                case messenger_6.Common.SharedContactSortBy.FaxNumber:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.FaxNumber).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.FaxNumber).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.FirstName:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.FirstName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.FirstName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.LastName:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.LastName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.LastName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.VoiceNumber:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.VoiceNumber).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.VoiceNumber).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.Address1:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.Address1).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.Address1).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.Address2:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.Address2).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.Address2).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.Address3:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.Address3).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.Address3).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.Company:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.Company).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.Company).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
                case messenger_6.Common.SharedContactSortBy.GroupName:
                    if (SharedContactSortDirection == messenger_6.Common.SortDirection.ASC)
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderBy(i => i.GroupName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    else
                    {
                        SharedAddressBookContacts = new ObservableCollection<ContactViewModel>(AllSharedContacts.OrderByDescending(i => i.GroupName).Take(Convert.ToInt32(selectedSharedAddressBookCount)).ToList());
                    }
                    break;
            }
        }

        /// <summary>
        /// Fetches one server page and replaces Contacts with it. A response counts as success only
        /// when both Code and Message are null, and as an error only when both are set; a null
        /// response, or one with only one of the two set, changes nothing. Exceptions become a
        /// generic failure message and are not rethrown.
        /// </summary>
        private async Task LoadContactsData(int recPerPage = 10, int offset = 0, messenger_6.Common.contactSortBy sortby = messenger_6.Common.contactSortBy.first_name, messenger_6.Common.SortDirection sortDir = messenger_6.Common.SortDirection.ASC)
        {
            try
            {
                LogHelper.WriteDebug("Addressbookviewmodel LoadContactsData method called");
                ContactListResponseModel response = await this.contactService.GetContacts(recPerPage, offset, sortby, sortDir);
                if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                {
                    LogHelper.WriteDebug("Addressbookviewmodel LoadContactsData method Contacts fetched");
                    TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                    Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                    // Only a first-page load sets the display range here, for example 1 to 15 for
                    // a 15-row page. The paging handlers compute the range for other offsets from
                    // the server's pageStartIndex.
                    if (pageOffset == 0)
                    {
                        DisplayLastCount = Contacts.Count();
                        DisplayFirstCount = 1;
                        RefreshUiElements();
                    }
                }

                if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                {
                    ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }

        /// <summary>
        /// Marks every sort direction as not applied. Callers then set one flag back to false to
        /// record the sort actually used.
        /// </summary>
        private void ResetSortingFlags()
        {
            IsFirstNameSortUpEnable = true;
            IsFirstNameSortDownEnable = true;
            IsLastNameSortUpEnable = true;
            IsLastNameSortDownEnable = true;
            IsFaxNumberSortUpEnable = true;
            IsFaxNumberSortDownEnable = true;
            IsCompanySortUpEnable = true;
            IsCompanySortDownEnable = true;
            IsEmailAddressSortUpEnable = true;
            IsEmailAddressSortDownEnable = true;
        }

        /// <summary>
        /// Re-queries CanExecute for the commands whose availability depends on the selection, the
        /// paging state or the visible lists. Any exception is logged and then rethrown, so it
        /// reaches the caller's own catch.
        /// </summary>
        private void RefreshUiElements()
        {
            try
            {
                this.DeleteCommand.NotifyCanExecuteChanged();
                this.EditCommand.NotifyCanExecuteChanged();
                this.AddToFaxCommand.NotifyCanExecuteChanged();
                this.NextCommand.NotifyCanExecuteChanged();
                this.PreviousCommand.NotifyCanExecuteChanged();
                this.SharedAddressBookNextCommand.NotifyCanExecuteChanged();
                this.SharedAddressBookPreviousCommand.NotifyCanExecuteChanged();
                this.AddToFaxFromSharedContactsCommand.NotifyCanExecuteChanged();
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Error);
                throw;
            }
        }

        /// <summary>
        /// This functions navigates to Add Contact Page
        /// </summary>
        private void AddNewConatctExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel AddNewConatctExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                // The payload is an empty object, so the add-contact screen receives no contact
                // data from here.
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToAddContact(new object()));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToAddContact_Msg");
            }
        }

        /// <summary>
        /// This functions navigates to import Contact Page
        /// </summary>
        private void ImportContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel ImportContactExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToImportContact(new object()));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToImportContact_Msg");
            }
        }


        /// <summary>
        /// This functions navigates to export Contact Page
        /// </summary>
        private void ExportContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel ExportContactExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToExportContact(new object()));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToImportContact_Msg");
            }
        }
        private bool CanExecuteAddToFaxContact()
        {
            // Requires visible rows, the user's fax-sending flag, and either select-all or at
            // least one stored id. Stored ids may belong to pages other than the one shown.
            if (this.Contacts?.Count > 0 && messenger_6.Common.User.IsSendFaxEnabled == true && (this.storeContactsSelectionState.IsCheckedAll == true || this.storeContactsSelectionState.GetSelectedConatcts().Count > 0))
            {
                return true;
            }
            return false;
        }

        private bool CanExecuteAddToFaxSharedContact()
        {
            // Only ticked rows in the current shared slice count, because shared selection lives
            // on the row objects rather than in the selection store.
            if (this.SharedAddressBookContacts?.Count > 0 && messenger_6.Common.User.IsSendFaxEnabled == true && this.SharedAddressBookContacts.Where(x => x.IsSelected == true).ToList().Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This functions navigates to Add Selected to Fax Page
        /// </summary>
        private async void AddToFaxContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel AddToFaxContactExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                // Both the selection on its own and the selection added to the recipients already
                // on the compose-fax screen have to stay within MaximumRecipients. With a limit of
                // 50 and 45 recipients present, 6 selected makes 51 and is refused before any
                // contact is fetched.
                if (storeContactsSelectionState.GetSelectedConatcts().Count > ComposeFaxViewModel.MaximumRecipients || (_composeFaxViewModel.GetRecipientsCount() + storeContactsSelectionState.GetSelectedConatcts().Count) > ComposeFaxViewModel.MaximumRecipients)
                {
                    ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("RecipientMessage");
                    return;
                }

                // Full contact details are fetched one id at a time before navigating. Nothing is
                // sent when none of the fetches succeeds.
                var selectedContactsData = await GetSelectedContactData(storeContactsSelectionState.GetSelectedConatcts());
                if (selectedContactsData.Any())
                {
                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToComposeFax(selectedContactsData));
                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.RemoveComposeFaxValidationErrorMessage(new object()));
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToAddToFaxContact_Msg");
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
            }
        }

        private void AddToFaxSharedContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel AddToFaxSharedContactExecute method called");

                // Shared contacts are taken from the ticked rows of the visible page and passed as
                // they are, without any server lookup.
                var selectedSharedContacts = SharedAddressBookContacts.Where(i => i.IsSelected).ToList();

                ErrorMessage = string.Empty; // Clearing all error messages
                if (selectedSharedContacts != null)
                {
                    // Same recipient limit as for personal contacts, counted over the ticked
                    // shared rows.
                    if (selectedSharedContacts.Count > ComposeFaxViewModel.MaximumRecipients || (_composeFaxViewModel.GetRecipientsCount() + selectedSharedContacts.Count) > ComposeFaxViewModel.MaximumRecipients)
                    {
                        ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("RecipientMessage");
                        return;
                    }

                    if (selectedSharedContacts.Any())
                    {
                        WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToComposeFaxFromContacts(selectedSharedContacts));
                        WeakReferenceMessenger.Default.Send(new messenger_6.Common.RemoveComposeFaxValidationErrorMessage(new object()));
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToAddToFaxContact_Msg");
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
            }
        }

        /// <summary>
        /// This method retrieves the single contact data from the selected list
        /// </summary>
        public async Task<List<ContactResponseModel>> GetSelectedContactData(List<string> selectedIds)
        {
            try
            {
                ErrorMessage = string.Empty;
                LogHelper.WriteDebug("AddressBookViewModel GetSelectedContactData method called");

                List<ContactResponseModel> SelectedContacts = new List<ContactResponseModel>();
                // Ids are fetched one after another, with the progress bar shown before each
                // request and hidden after it.
                foreach (var id in selectedIds)
                {
                    ContactSingleResponseModel response = null;
                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("AddingContactsToFaxBusyIndicator_Msg") }));

                    await Task.Run(() =>
                    {
                        // The result is cast with as, so any other result type becomes null and
                        // that id adds nothing.
                        response = this.contactService.GetSingleContact(id) as ContactSingleResponseModel;
                    });

                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));

                    if (response != null && response.contactSingle.Code == null && response.contactSingle.Message == null)
                    {
                        SelectedContacts.Add(response.contactSingle.contact);
                    }

                    // An error response clears the contacts gathered so far and records the error
                    // in ErrorMessage.
                    if (response != null && response.contactSingle.Code != null && response.contactSingle.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.contactSingle.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.contactSingle.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                        SelectedContacts.Clear();
                    }
                }

                LogHelper.WriteDebug("AddressBookViewModel GetSelectedContactData method executed entire");
                return SelectedContacts;
            }
            catch (Exception ex)
            {
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
                // On an exception the caller receives null rather than an empty list.
                return null;
            }
        }


        private bool CanExecuteDeleteConatct()
        {
            // Delete is available with visible rows and either select-all or at least one stored
            // id, wherever those ids sit in the list.
            if (this.Contacts?.Count > 0 && (this.storeContactsSelectionState.IsCheckedAll == true || this.storeContactsSelectionState.GetSelectedConatcts().Count > 0))
            {
                return true;
            }
            return false;
        }

        private void DeleteContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel DeleteContactExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                List<string> selectedContactIds = null;
                selectedContactIds = storeContactsSelectionState.GetSelectedConatcts();

                // The stored ids from every page are sent to the delete screen; when none are
                // stored, nothing is sent.
                if (selectedContactIds.Any())
                {
                    WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToDeleteContact(selectedContactIds));
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToDeleteContact_Msg");
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
            }
        }


        private bool CanExecuteEditConatct()
        {
            // Requires exactly one stored id: at least one, and not more than one.
            if (this.Contacts?.Count > 0 && this.storeContactsSelectionState.GetSelectedConatcts().Count > 0 && !IsMultipleContactSelected)
            {
                return true;
            }
            return false;
        }

        private void EditContactExecute()
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel EditContactExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                //Only one contact will be selected by default

                var contactId = this.storeContactsSelectionState.GetSelectedConatcts().FirstOrDefault();

                // CanExecuteEditConatct ensures a single stored id, so FirstOrDefault returns that
                // id.
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToEditContact(contactId));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNavigatingToEditContact_Msg");
            }
        }

        /// <summary>
        /// CheckBox - Clicked event Handler
        /// </summary>
        private void CheckUnCheckContactExecute(object sender)
        {
            try
            {
                ErrorMessage = string.Empty;
                if (sender != null && sender is CheckBox)
                {
                    LogHelper.WriteDebug("AddressBookViewModel CheckUnCheckContactExecute method called");
                    CheckBox currentcheckBox = sender as CheckBox;
                    // The checkbox Tag carries the contact id as a string, and the row flag and
                    // the selection store are updated together from it.
                    object selectedContactId = currentcheckBox.Tag;
                    if (currentcheckBox.IsChecked is bool value && value)
                    {
                        Contacts.Where(x => x.contactId == (string)selectedContactId).ToList().ForEach(x =>
                        {
                            x.IsSelected = true;
                        });
                        storeContactsSelectionState.SaveSelectedConatct((string)selectedContactId);
                    }
                    else
                    {
                        Contacts.Where(x => x.contactId == (string)selectedContactId).ToList().ForEach(x =>
                        {
                            x.IsSelected = false;
                        });
                        storeContactsSelectionState.RemoveSelectedConatct((string)selectedContactId);
                    }
                    //If the related total records count is not equals to selected all contacts count then select all check flag is false
                    if (TotalRecords > storeContactsSelectionState.GetSelectedConatcts().Count)
                    {
                        this.SelectAll = this.storeContactsSelectionState.IsCheckedAll = false;
                    }
                    //If the total records count equals selected all contacts count then select all check flag is set true
                    if (TotalRecords == storeContactsSelectionState.GetSelectedConatcts().Count)
                    {
                        this.SelectAll = this.storeContactsSelectionState.IsCheckedAll = true;
                    }
                    RefreshUiElements();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorSelectUnselectContact_Msg");
            }
        }
        /// <summary>
        /// This method handles the select or unselect all checkbox , once this is done then we need to update the Contacts Model 
        /// and also the store selected contacts state, need to detect whether the current state where the search is applied or not
        /// </summary>
        private async void CheckAllContactsExecute(object selectedData)
        {
            try
            {
                if (selectedData != null)
                {
                    LogHelper.WriteDebug("AddressBookViewModel CheckAllContactsExecute method called");
                    ErrorMessage = string.Empty;
                    List<ContactResponseModel> datum = Contacts.ToList();
                    datum.ToList().ForEach(x =>
                    {
                        x.IsSelected = (bool)selectedData;
                    });
                    // Clearing and re-adding the same items raises collection notifications, so
                    // the grid redraws the visible rows with their new IsSelected values.
                    Contacts.Clear();
                    datum.ForEach(c =>
                    {
                        Contacts.Add(c);
                    });

                    IsCheckAllApplied = (bool)selectedData;
                    this.storeContactsSelectionState.IsCheckedAll = this.IsCheckAllApplied;
                    // Select-all has to cover contacts on every page, so every id is fetched from
                    // the server in batches and stored. Unticking only empties the store.
                    if (IsCheckAllApplied)
                    {
                        ObservableCollection<ContactResponseModel> _contacts = new ObservableCollection<ContactResponseModel>();
                        WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("FetchingDetailsBusyIndicator_Msg") }));
                        await Task.Run(async () =>
                        {
                            // The fetch runs off the UI thread. An error response inside it yields
                            // an empty collection, so no ids are stored in that case.
                            _contacts = await RetrieveAllContactData();
                        });
                        WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
                        storeContactsSelectionState.ClearSelectedConatcts();

                        _contacts.ToList().ForEach(x =>
                        {
                            storeContactsSelectionState.SaveSelectedConatct(x.contactId);
                        });
                    }
                    else
                    {
                        storeContactsSelectionState.ClearSelectedConatcts();
                    }
                    RefreshUiElements();
                }
            }
            catch (Exception exc)
            {
                LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorSelectUnselectContact_Msg");
            }
        }

        private void CheckAllSharedContactsExecute(object selectedData)
        {
            try
            {
                if (selectedData != null)
                {
                    LogHelper.WriteDebug("AddressBookViewModel CheckAllSharedContactsExecute method called");
                    ErrorMessage = string.Empty;
                    // Only rows of the current shared slice are ticked or unticked; no shared ids
                    // go into the selection store.
                    SharedAddressBookContacts.ToList().ForEach(x =>
                    {
                        x.IsSelected = (bool)selectedData;
                    });

                    IsCheckAllApplied = (bool)selectedData;
                    this.storeContactsSelectionState.IsCheckedAll = this.IsCheckAllApplied;
                    // Unticking also empties the store, which holds personal-list ids.
                    if (IsCheckAllApplied == false)
                    {
                        storeContactsSelectionState.ClearSelectedConatcts();
                    }
                    RefreshUiElements();
                }
            }
            catch (Exception exc)
            {
                LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorSelectUnselectContact_Msg");
            }
        }

        private bool CanExecutePreviousCommand(object obj)
        {
            // False while search results are shown, and when the range shown starts at contact 1.
            if (IsSearchResultsDisplayed == true || DisplayFirstCount == 1)
            {
                return false;
            }
            return true;
        }

        async void PreviousSetOfRecordsExecute(object obj)
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel PreviousSetOfRecordsExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                // The offset moves back one page before the request, for example from 30 to 20
                // with 10 per page. The request reuses the sort recovered from the flags, so the
                // new page follows the current order.
                pageOffset = pageOffset - numberOfRecPerPage;
                ContactListResponseModel response = null;
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("PleaseWait_text") }));

                await Task.Run(async () =>
                {
                    response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, GetAppliedSortBy, GetAppliedSortDir);
                });

                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));


                if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                {
                    Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);
                    //Update the flags for all selected data
                    storeContactsSelectionState.GetSelectedConatcts().ForEach((x) =>
                    {
                        var matchedData = Contacts.FirstOrDefault(r => r.contactId == x);
                        if (matchedData != null)
                        {
                            Contacts.Where(a => a.contactId == matchedData.contactId).ToList().ForEach(c =>
                            {
                                c.IsSelected = true;
                            });
                        }
                    });

                    // The range is derived from the server's pageStartIndex. A start of 20 with 10
                    // per page gives a last position of 30 and a first of 21. With TotalRecords 25
                    // the last is capped at 25, and the first is taken as pageStartIndex + 1 = 21;
                    // the general formula would give 25 − 10 + 1 = 16.
                    var DisplayedLastCount = Convert.ToInt32(response.ContactList.pageStartIndex) + numberOfRecPerPage;
                    DisplayLastCount = (DisplayedLastCount > TotalRecords) ? TotalRecords : (DisplayedLastCount);
                    DisplayFirstCount = (DisplayLastCount == TotalRecords) ? Convert.ToInt32(response.ContactList.pageStartIndex) + 1 : (DisplayLastCount - numberOfRecPerPage) + 1;

                    RefreshUiElements();
                }

                if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                {
                    ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorPreviousDataContactLoad_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                }
            }
            catch (Exception ex)
            {
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorPreviousDataContactLoad_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }

        private bool CanExecuteNextCommand(object obj)
        {
            // False when the last contact shown is the final one, for example 25 of 25, or while
            // search results are shown.
            if (IsSearchResultsDisplayed == true || DisplayLastCount == TotalRecords)
            {
                return false;
            }
            return true;
        }


        async void NextSetOfRecordsExecute(object obj)
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel NextSetOfRecordsExecute method called");
                ErrorMessage = string.Empty; // Clearing all error messages
                // The offset moves forward one page before the request, for example from 20 to 30
                // with 10 per page.
                pageOffset = pageOffset + numberOfRecPerPage;
                ContactListResponseModel response = null;
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("PleaseWait_text") }));

                await Task.Run(async () =>
                {
                    response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, GetAppliedSortBy, GetAppliedSortDir);
                });

                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));

                if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                {
                    Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);
                    //Update the flags for all selected data
                    storeContactsSelectionState.GetSelectedConatcts().ForEach((x) =>
                    {
                        var matchedData = Contacts.FirstOrDefault(r => r.contactId == x);
                        if (matchedData != null)
                        {
                            Contacts.Where(a => a.contactId == matchedData.contactId).ToList().ForEach(c =>
                            {
                                c.IsSelected = true;
                            });
                        }
                    });

                    var DisplayedLastCount = Convert.ToInt32(response.ContactList.pageStartIndex) + numberOfRecPerPage;
                    DisplayLastCount = (DisplayedLastCount > TotalRecords) ? TotalRecords : (DisplayedLastCount);
                    DisplayFirstCount = (DisplayLastCount == TotalRecords) ? Convert.ToInt32(response.ContactList.pageStartIndex) + 1 : (DisplayLastCount - numberOfRecPerPage) + 1;

                    RefreshUiElements();
                }

                if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                {
                    ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorNextDataContactLoad_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                }
            }
            catch (Exception ex)
            {
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorNextDataContactLoad_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }
        /// <summary>
        /// Applies a descending server sort to the column named by the parameter: FirstName,
        /// LastName, FaxNumber, Company or EmailAddress. Selection and select-all are cleared first
        /// and every flag is reset. Only on success is the column's down flag set to false to
        /// record the sort. The request keeps the current pageOffset, so the page position stays
        /// while the order changes, and any other parameter text fetches nothing and leaves every
        /// flag true.
        /// </summary>
        private async void SortDownConatctDataExecute(object parameter)
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel SortDownConatctDataExecute method called for " + parameter.ToString());
                ErrorMessage = string.Empty;
                SelectAll = false;
                this.IsCheckAllApplied = false;
                this.storeContactsSelectionState.IsCheckedAll = false;
                storeContactsSelectionState.ClearSelectedConatcts();
                ResetSortingFlags();
                RefreshUiElements();
                var sortDirection = messenger_6.Common.SortDirection.DESC;
                if (parameter.ToString() == "FirstName") // First Name
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.first_name, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        // A false down flag records descending as applied. The up flag is derived
                        // from it and becomes true, so ascending stays clickable for the same
                        // column.
                        IsFirstNameSortDownEnable = false;
                        IsFirstNameSortUpEnable = !IsFirstNameSortDownEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "LastName") // Last Name
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.last_name, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsLastNameSortDownEnable = false;
                        IsLastNameSortUpEnable = !IsLastNameSortDownEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "FaxNumber") // Fax Number
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.fax, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsFaxNumberSortDownEnable = false;
                        IsFaxNumberSortUpEnable = !IsFaxNumberSortDownEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "Company") // Company
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.company, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsCompanySortDownEnable = false;
                        IsCompanySortUpEnable = !IsCompanySortDownEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "EmailAddress") // Email Address
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.email, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsEmailAddressSortDownEnable = false;
                        IsEmailAddressSortUpEnable = !IsEmailAddressSortDownEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorSortingDownContact_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }
        /// <summary>
        /// Same as SortDownConatctDataExecute but ascending. Here the up flag set to false is what
        /// GetAppliedSortDir later reads back as ASC.
        /// </summary>
        private async void SortConatctDataExecute(object parameter)
        {
            try
            {
                LogHelper.WriteDebug("AddressBookViewModel SortConatctDataExecute method called for " + parameter.ToString());
                ErrorMessage = string.Empty;
                SelectAll = false;
                this.IsCheckAllApplied = false;
                this.storeContactsSelectionState.IsCheckedAll = false;
                storeContactsSelectionState.ClearSelectedConatcts();
                ResetSortingFlags();
                RefreshUiElements();
                var sortDirection = messenger_6.Common.SortDirection.ASC;
                if (parameter.ToString() == "FirstName") // First Name
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.first_name, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        // A false up flag records ascending as applied. The down flag is derived
                        // from it and becomes true.
                        IsFirstNameSortUpEnable = false;
                        IsFirstNameSortDownEnable = !IsFirstNameSortUpEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "LastName") // Last Name
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.last_name, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsLastNameSortUpEnable = false;
                        IsLastNameSortDownEnable = !IsLastNameSortUpEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "FaxNumber") // Fax Number
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.fax, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsFaxNumberSortUpEnable = false;
                        IsFaxNumberSortDownEnable = !IsFaxNumberSortUpEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "Company") // Company
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.company, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsCompanySortUpEnable = false;
                        IsCompanySortDownEnable = !IsCompanySortUpEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }

                if (parameter.ToString() == "EmailAddress") // Email Address
                {
                    ContactListResponseModel response = await this.contactService.GetContacts(numberOfRecPerPage, pageOffset, messenger_6.Common.contactSortBy.email, sortDirection);
                    if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                    {
                        TotalRecords = Convert.ToInt32(response.ContactList.totalRecords);
                        Contacts = new ObservableCollection<ContactResponseModel>(response.ContactList.contacts);

                        IsEmailAddressSortUpEnable = false;
                        IsEmailAddressSortDownEnable = !IsEmailAddressSortUpEnable;
                    }

                    if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                    {
                        ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("ErrorSortingUpContact_Msg") + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
            }
        }

        /// <summary>
        /// Walks the whole server list in batches of QuantityOfContactsPerPage, always sorted by
        /// first name ascending whatever sort is on screen. TotalRecords of 250 gives 250 / 100 = 2
        /// with remainder 50, so 3 requests at offsets 0, 100 and 200; a total of 100 or less,
        /// including 0, gives a single request. The batch count depends on TotalRecords from the
        /// last successful load.
        /// </summary>
        private async Task<ObservableCollection<ContactResponseModel>> RetrieveAllContactData()
        {
            LogHelper.WriteDebug("AddressBookViewModel RetrieveAllContactData method called");
            ObservableCollection<ContactResponseModel> collectedData = new ObservableCollection<ContactResponseModel>();
            var _dividend = TotalRecords / QuantityOfContactsPerPage;
            var _remainder = TotalRecords % QuantityOfContactsPerPage;
            int totalLoop = 1;
            if (TotalRecords > QuantityOfContactsPerPage)
                totalLoop = _dividend + (_remainder == 0 ? 0 : 1);

            int offset = 0;
            for (var i = 0; i < totalLoop; i++)
            {
                var response = await this.contactService.GetContacts(QuantityOfContactsPerPage, offset, messenger_6.Common.contactSortBy.first_name, messenger_6.Common.SortDirection.ASC);
                // A null response adds nothing and the loop moves on to the next offset.
                if (response != null && response.ContactList.Code == null && response.ContactList.Message == null)
                {
                    response.ContactList.contacts.ForEach(x =>
                    {
                        collectedData.Add(x);
                    });
                }
                // An error response discards everything collected so far and returns the empty
                // collection immediately, so callers get either all batches or nothing from a
                // failed run.
                if (response != null && response.ContactList.Code != null && response.ContactList.Message != null)
                {
                    ErrorMessage = $"{messenger_6.Common.Helper.GetLocalizeString("ErrorOccuredRetrieveData_Msg")} {messenger_6.Common.Helper.GetLocalizeString("ErrorCode_Msg")} {response.ContactList.Code} {messenger_6.Common.Helper.GetLocalizeString("ErrorMessage_Msg")} {response.ContactList.Message} {messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg")}";
                    collectedData.Clear();
                    return collectedData;
                }
                offset = offset + QuantityOfContactsPerPage;
            }
            LogHelper.WriteDebug("AddressBookViewModel RetrieveAllContactData method exceuted entire");
            return collectedData;
        }
        /// <summary>
        /// This method handles the combo box item change, which will result in data reload in list
        /// also we need to update the information in the flags SearchBox and SortBy
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelectionCommandChangedExecuted(object obj)
        {
            if (obj != null)
            {
                LogHelper.WriteDebug("AddressBookViewModel OnSelectionCommandChangedExecuted method called");
                ErrorMessage = string.Empty;
                // The ComboBoxItem content is parsed as the new page size and saved to the
                // settings, so the constructor of the next instance reads it back.
                numberOfRecPerPage = Convert.ToInt32((obj as ComboBoxItem).Content);
                SelectedContactsCount = numberOfRecPerPage.ToString();
                messenger_6.Common.Helper.UpdateContactDisplayCountToSettingsFile(numberOfRecPerPage);
                IsSearchResultsDisplayed = false;
                // Reset before the load so that LoadContactsData recalculates the display range
                // for the first page. As in the search setter, the load is not awaited.
                pageOffset = 0;
                var task = LoadContactsData(numberOfRecPerPage, 0, messenger_6.Common.contactSortBy.first_name, messenger_6.Common.SortDirection.ASC);
                SelectAll = false;
                this.IsCheckAllApplied = false;
                this.storeContactsSelectionState.IsCheckedAll = false;
                storeContactsSelectionState.ClearSelectedConatcts();
                ResetSortingFlags();
                IsFirstNameSortUpEnable = false;
            }
        }

        /// <summary>
        /// Fetches the whole contact list off the UI thread, then filters it locally with a
        /// case-insensitive substring test over first name, last name, digits-only fax, company and
        /// email. For example, "555" matches a fax stored as "(555) 123". On an exception the
        /// progress bar is hidden and the method returns before Contacts is touched.
        /// </summary>
        private async void FilterContactListData(string searchText)
        {
            LogHelper.WriteDebug("AddressBookViewModel FilterContactListData method called");
            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = true, Message = messenger_6.Common.Helper.GetLocalizeString("FetchingDetailsBusyIndicator_Msg") }));
            try
            {
                await Task.Run(async () =>
                {
                    FilteredContacts = await RetrieveAllContactData();
                });
            }
            catch (Exception ex)
            {
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
                ErrorMessage = messenger_6.Common.Helper.GetLocalizeString("FailedToLoadContact_Msg") + " " + messenger_6.Common.Helper.GetLocalizeString("ReviewLogs_Msg");
                return;
            }
            WeakReferenceMessenger.Default.Send(new messenger_6.Common.ChangeVisibilityOfProgressbar(new messenger_6.Common.ProgressBarInfo { IsVisible = false, Message = "" }));

            // Contacts is replaced by an empty collection before the matches are added. A search
            // with no match therefore shows an empty grid, with IsSearchResultsDisplayed left
            // false.
            Contacts = new ObservableCollection<ContactResponseModel>();
            IsSearchResultsDisplayed = false;

            FilteredContacts.Where(x =>
            {
                if (!string.IsNullOrEmpty(x.firstName) && x.firstName.ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
                if (!string.IsNullOrEmpty(x.lastName) && x.lastName.ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
                if (!string.IsNullOrEmpty(x.fax) && new string(x.fax.Where(char.IsDigit).ToArray()).ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
                if (!string.IsNullOrEmpty(x.company) && x.company.ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
                if (!string.IsNullOrEmpty(x.email) && x.email.ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
                return false;
            }).ToList().ForEach(c =>
            {
                Contacts.Add(c);
            });

            if (Contacts.Any())
            {
                LogHelper.WriteDebug("FilterContactListData method found some matched data");
                // When there are matches: paging is off, the range is 1 to the match count, the
                // selection is cleared, and every sort flag is set to false so all sort buttons
                // are disabled while results are shown.
                IsSearchResultsDisplayed = true;
                SearchResultCount = Contacts.Count;
                DisplayFirstCount = 1;
                DisplayLastCount = Contacts.Count;
                SelectAll = false;
                this.IsCheckAllApplied = false;
                this.storeContactsSelectionState.IsCheckedAll = false;
                storeContactsSelectionState.ClearSelectedConatcts();
                IsFirstNameSortUpEnable = IsFirstNameSortDownEnable = false;
                IsLastNameSortUpEnable = IsLastNameSortDownEnable = false;
                IsFaxNumberSortUpEnable = IsFaxNumberSortDownEnable = false;
                IsCompanySortUpEnable = IsCompanySortDownEnable = false;
                IsEmailAddressSortUpEnable = IsEmailAddressSortDownEnable = false;
            }
            RefreshUiElements();
        }

        private void OnContactDoubleClickedCommandExecuted(object obj)
        {
            if (obj != null)
            {
                // The parameter is the clicked row's ContactResponseModel, and its id opens the
                // edit screen directly without consulting the selection store.
                WeakReferenceMessenger.Default.Send(new messenger_6.Common.NavigateToEditContact((obj as ContactResponseModel).contactId));
            }
        }

        private void OnSearchContactUpdated(object obj)
        {
            SearchContactText = obj.ToString();
        }

        private void OnDispatcherTimerTick(object sender, EventArgs e)
        {
            // Clears the notification text; the ErrorMessage setter also clears
            // IsNotificationMessageDisplay.
            ErrorMessage = null;
        }

        /// <summary>
        /// Checks the configured path, then its folder, then the file, before parsing. An empty
        /// path turns the shared book off. A missing folder or file is logged and leaves
        /// AllSharedContacts as it was, and a missing file also sets SharedContactsErrorMessage.
        /// Exceptions end up in SharedContactsErrorMessage and the log.
        /// </summary>
        private void ReadCSVFromSharedLocation()
        {
            try
            {
                var settings = messenger_6.Common.Helper.GetSettings();
                if (!string.IsNullOrEmpty(settings.SharedAddressBookPath))
                {
                    var dir = Path.GetDirectoryName(settings.SharedAddressBookPath);
                    var sharedDir = new DirectoryInfo(dir);
                    if (sharedDir.Exists)
                    {
                        SharedAddressBookTabHeader = Path.GetFileName(settings.SharedAddressBookPath);
                        FileInfo sharedFile = new FileInfo(settings.SharedAddressBookPath);
                        if (sharedFile.Exists)
                        {
                            var allContacts = messenger_6.Common.Helper.ReadAndParseCSVFile(sharedFile.FullName);
                            // A null parse result leaves AllSharedContacts as it was.
                            if (allContacts != null)
                            {
                                AllSharedContacts = new List<ContactViewModel>(allContacts);
                            }
                        }
                        else
                        {
                            SharedContactsErrorMessage = string.Format("{0} doesn't exist.", sharedFile);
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
                    SharedAddressBookEnable = false;
                }
            }
            catch (Exception ex)
            {
                SharedContactsErrorMessage = ex.Message;
                LogHelper.WriteException(ex, messenger_6_logging.ErrorSeverity.Error);
            }
        }
    }
}
