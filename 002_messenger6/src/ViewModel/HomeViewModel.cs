/*
 * Drives the main window after sign-in: the menu items, the folders of the current fax line, and
 * CurrentContent, which is the view model the content area shows. Navigation goes through
 * Navigate, called from RegisterAllServices and from WeakReferenceMessenger handlers that other
 * screens trigger. On the Faxes path, LoadFolders sets SelectedFolder, whose setter starts
 * LoadFaxes, which puts that folder into CurrentContent. The serviceKey field is set at sign-in
 * and by ChangeServiceMessage, and picks the line for the folder list, the search and new folders.
 * Folder create and rename, fax moves, contact import and contact deletion call IFaxService or
 * IContactService and then reload the affected screen.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.View;
using messenger_6.ViewModel.Common;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// The home screen after sign-in: the menu, the fax folders of the user's fax line, and the
    /// content area, which shows the screen that the menu or a navigation message asks for
    /// (compose, a folder's faxes, a fax, the address book and its forms, the settings).
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the first page is requested (offset 0), so a folder or a search shows at most the
        /// 50 newest faxes by date.
        /// </summary>
        private const int FaxesPerPage = 50;
        private readonly IFaxService _faxService;
        private readonly IContactService _contactService;
        private readonly IServiceProvider _services;
        private object currentContent;
        private FolderViewModel selectedFolder;
        private bool isProgressVisible;
        private string progressMessage;
        private string searchText;
        private string newFolderName;
        private string serviceKey;
        private bool registered;
        private FolderViewModel folderToRename;
        private FaxDocumentViewModel selectedFax;
        private FolderViewModel moveTargetFolder;
        private messenger_6.Model.Service selectedFaxLine;

        public HomeViewModel(IFaxService faxService, IContactService contactService, IServiceProvider services)
        {
            _faxService = faxService;
            _contactService = contactService;
            _services = services;
            // Menu items are built in this order. Each Id is the enum's numeric value, and Name,
            // UnselectedDescription and Description all start as the display name.
            foreach (Menu menu in new[] { Menu.Compose, Menu.Faxes, Menu.AddressBook, Menu.Settings, Menu.Logout, Menu.Exit })
            {
                string name = (string)menu.GetDisplayName();
                Menus.Add(new MenuViewModel { Id = (int)menu, Menu = menu, Name = name, UnselectedDescription = name, Description = name });
            }
            OpenFaxCommand = new RelayCommand<FaxDocumentViewModel>(OpenFax);
            SearchCommand = new RelayCommand(Search);
            CreateFolderCommand = new RelayCommand(CreateFolder);
            MoveFaxCommand = new RelayCommand(MoveFax);
            // Clearing folderToRename makes the shared FolderView dialog create a folder;
            // RenameFolder sets it so the same dialog renames instead.
            OpenCreateFolderCommand = new RelayCommand(() => { folderToRename = null; NewFolderName = string.Empty; new FolderView { DataContext = this }.ShowDialog(); });
        }

        public ObservableCollection<MenuViewModel> Menus { get; } = new ObservableCollection<MenuViewModel>();
        public ObservableCollection<FolderViewModel> Folders { get; } = new ObservableCollection<FolderViewModel>();
        public ICommand OpenFaxCommand { get; }
        public ICommand SearchCommand { get; }
        public ICommand CreateFolderCommand { get; }
        public ICommand OpenCreateFolderCommand { get; }
        public ICommand MoveFaxCommand { get; }

        /// <summary>
        /// The fax chosen in the fax list, and the folder it is to be moved to.
        /// </summary>
        public FaxDocumentViewModel SelectedFax
        {
            get { return selectedFax; }
            set { SetProperty(ref selectedFax, value); }
        }

        public FolderViewModel MoveTargetFolder
        {
            get { return moveTargetFolder; }
            set { SetProperty(ref moveTargetFolder, value); }
        }

        public object CurrentContent
        {
            get { return currentContent; }
            set { SetProperty(ref currentContent, value); }
        }

        public FolderViewModel SelectedFolder
        {
            get { return selectedFolder; }
            set
            {
                SetProperty(ref selectedFolder, value);
                // The load starts without being awaited. It runs for any non-null value, even when
                // SetProperty saw no change; null, as with an empty folder list, loads nothing.
                if (value != null)
                {
                    _ = LoadFaxes(value);
                }
            }
        }

        public bool IsProgressVisible
        {
            get { return isProgressVisible; }
            set { SetProperty(ref isProgressVisible, value); }
        }

        public string ProgressMessage
        {
            get { return progressMessage; }
            set { SetProperty(ref progressMessage, value); }
        }

        public string SearchText
        {
            get { return searchText; }
            set { SetProperty(ref searchText, value); }
        }

        public string NewFolderName
        {
            get { return newFolderName; }
            set { SetProperty(ref newFolderName, value); }
        }

        public string UserName => User.Name;

        /// <summary>
        /// The user's fax lines; choosing one sends ChangeServiceMessage, which opens its folders.
        /// </summary>
        public List<messenger_6.Model.Service> FaxLines => User.InboundServiceKeys;

        public messenger_6.Model.Service SelectedFaxLine
        {
            get { return selectedFaxLine; }
            set
            {
                // The message is sent only when the value really changed. Its handler switches
                // serviceKey and reloads the folders.
                if (SetProperty(ref selectedFaxLine, value) && value != null)
                {
                    WeakReferenceMessenger.Default.Send(new ChangeServiceMessage(value.Key));
                }
            }
        }

        /// <summary>
        /// Called by the home view when it is shown after a sign-in: subscribes the home screen
        /// to the navigation messages the screens send (once) and opens the fax folders of the
        /// signed-in user's line.
        /// </summary>
        public void RegisterAllServices()
        {
            // Uses the first inbound line, or the outbound key when the user has no inbound line;
            // the folder calls use this key.
            serviceKey = User.InboundServiceKeys?.FirstOrDefault()?.Key ?? User.OutboundServiceKey?.Key;
            // The field is set directly, bypassing the setter, so sign-in sends no
            // ChangeServiceMessage. The three notifications below update the bindings instead.
            selectedFaxLine = User.InboundServiceKeys?.FirstOrDefault();
            OnPropertyChanged(nameof(UserName));
            OnPropertyChanged(nameof(FaxLines));
            OnPropertyChanged(nameof(SelectedFaxLine));
            // WeakReferenceMessenger throws when the same recipient registers twice for one
            // message type, so the handlers are added only on this instance's first sign-in.
            if (!registered)
            {
                registered = true;
                RegisterMessages();
            }
            // Each sign-in ends on the fax folders of the selected line.
            Navigate(Menu.Faxes);
        }

        private void RegisterMessages()
        {
            // The compose screen is made first, so that it already listens when a screen sends it
            // recipients or documents.
            _services.GetRequiredService<ComposeFaxViewModel>();
            IMessenger messenger = WeakReferenceMessenger.Default;
            messenger.Register<ChangeContentMessage>(this, (r, m) => Navigate(m.Value));
            messenger.Register<ChangeServiceMessage>(this, (r, m) => { serviceKey = m.Value; Navigate(Menu.Faxes); });
            // ComposeFaxViewModel handles several of these compose messages too, filling in
            // recipients, documents or cost recovery values. This side only switches the content
            // to the compose screen.
            messenger.Register<NavigateToComposeMessage>(this, (r, m) => Navigate(Menu.Compose));
            messenger.Register<NavigateToComposeFax>(this, (r, m) => Navigate(Menu.Compose));
            messenger.Register<NavigateToComposeFaxFromContacts>(this, (r, m) => Navigate(Menu.Compose));
            messenger.Register<NavigateToComposeFaxMessage>(this, (r, m) => Navigate(Menu.Compose));
            messenger.Register<CostRecoveryDataNavigateToComposeFax>(this, (r, m) => Navigate(Menu.Compose));
            // Hides any progress bar that is still visible before returning to the folder list.
            messenger.Register<NavigateToFaxListMessage>(this, (r, m) => { IsProgressVisible = false; Navigate(Menu.Faxes); });
            messenger.Register<NavigateToDisplayFaxMessage>(this, (r, m) => OpenFax(m.Value as FaxDocumentViewModel));
            // The message value is passed to the address book's initialization. Navigate sends
            // null, while the import and delete paths send their localized result text.
            messenger.Register<NavigateToAddressBook>(this, async (r, m) => CurrentContent = await AddressBookViewModel.InitializeAsync(m.Value));
            messenger.Register<NavigateToAddContact>(this, (r, m) => CurrentContent = _services.GetRequiredService<AddContactViewModel>());
            messenger.Register<NavigateToEditContact>(this, (r, m) =>
            {
                // The contact data is loaded into the edit form before the form becomes the
                // content, so it opens already filled.
                EditContactViewModel editContact = _services.GetRequiredService<EditContactViewModel>();
                editContact.LoadContactData(m.Value);
                CurrentContent = editContact;
            });
            messenger.Register<NavigateToExportContact>(this, (r, m) => CurrentContent = _services.GetRequiredService<ExportContactViewModel>());
            messenger.Register<NavigateToImportContact>(this, (r, m) => ImportContacts());
            messenger.Register<NavigateToDeleteContact>(this, (r, m) => DeleteContacts(m.Value));
            // After a folder is deleted, the list reloads and the selection falls back to INBOX.
            messenger.Register<DeleteFolderMessage>(this, async (r, m) => { IsProgressVisible = false; await LoadFolders(); });
            messenger.Register<ChangeVisibilityOfProgressbar>(this, (r, m) =>
            {
                IsProgressVisible = m.Value.IsVisible;
                ProgressMessage = m.Value.Message;
            });
            messenger.Register<TokenExpiredMessage>(this, (r, m) => App.Current.OnSSOTokenExpired());
            messenger.Register<ChangeLanguageMessage>(this, (r, m) =>
            {
                // Menu texts are recomputed from the display names, which follow the current
                // language.
                foreach (MenuViewModel item in Menus)
                {
                    item.Name = item.UnselectedDescription = (string)item.Menu.GetDisplayName();
                    item.Description = item.Name;
                }
            });
        }

        private void Navigate(Menu menu)
        {
            foreach (MenuViewModel item in Menus)
            {
                // Selection flags are set on every menu item before the switch, including Logout
                // and Exit, which change no content.
                item.IsSelected = item.Menu == menu;
            }
            switch (menu)
            {
                case Menu.Compose:
                    CurrentContent = _services.GetRequiredService<ComposeFaxViewModel>();
                    break;
                case Menu.Faxes:
                    // The folder view appears only once LoadFolders has picked a folder; with no
                    // serviceKey, the current content stays.
                    _ = LoadFolders();
                    break;
                case Menu.Contacts:
                case Menu.AddressBook:
                    // Contacts and AddressBook share one path through NavigateToAddressBook, so
                    // the registered handler builds the address book.
                    WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(null));
                    break;
                case Menu.Settings:
                    CurrentContent = _services.GetRequiredService<SettingsViewModel>();
                    break;
                case Menu.Logout:
                    App.Current.OnLogout();
                    break;
                case Menu.Exit:
                    App.Current.Shutdown();
                    break;
            }
        }

        private async Task LoadFolders(string folderName = null)
        {
            // folderName names the folder to select after the reload; null means INBOX.
            if (string.IsNullOrEmpty(serviceKey))
            {
                return;
            }
            FolderListResponseModel response = await _faxService.GetFolderList(serviceKey);
            // The list is cleared after the await, so the old folders stay visible while the
            // request runs. A null response leaves the list empty.
            Folders.Clear();
            foreach (Folder folder in response?.folderList?.folder ?? new List<Folder>())
            {
                // Each folder gets a fresh FolderViewModel from the service provider, filled from
                // the response.
                FolderViewModel folderViewModel = _services.GetRequiredService<FolderViewModel>();
                folderViewModel.Id = folder.id;
                folderViewModel.Name = folder.name;
                folderViewModel.ServiceKey = serviceKey;
                folderViewModel.FaxCount = folder.faxTotalCount;
                folderViewModel.FaxCountUnread = folder.faxCountUnread;
                Folders.Add(folderViewModel);
            }
            // Picks the named folder, then the first folder, then null. If folderName is "Archive"
            // and no such folder is returned, the first listed folder is selected, not INBOX.
            SelectedFolder = Folders.FirstOrDefault(folder => folder.Name == (folderName ?? "INBOX")) ?? Folders.FirstOrDefault();
        }

        private async Task LoadFaxes(FolderViewModel folder)
        {
            // The folder becomes the content before the request, so its view appears at once and
            // the faxes fill in when the call returns.
            CurrentContent = folder;
            // A folder flagged as a search folder is only shown; its faxes are not fetched again.
            if (folder.IsSearchFolderSelected)
            {
                return;
            }
            FolderSingle response = await _faxService.GetFaxList(folder.ServiceKey, FaxesPerPage, 0, new FaxFilterInputModel { folder = folder.Name }, new FaxSortInput { sortBy = FaxSortBy.DATE, sortDirection = SortDirection.DESC });
            ShowFaxes(folder, response?.folder?.faxes);
        }

        private void ShowFaxes(FolderViewModel folder, List<Model.API.Fax> faxes)
        {
            // The folder's list is replaced, not merged; a null list leaves it empty.
            folder.Faxes.Clear();
            foreach (Model.API.Fax fax in faxes ?? new List<Model.API.Fax>())
            {
                // A fax without its own service key takes the folder's key, which OpenFax and
                // MoveFax use later.
                folder.Faxes.Add(new FaxDocumentViewModel
                {
                    FaxId = fax.faxId,
                    RecipientName = fax.recipientName,
                    FolderName = fax.folderName,
                    OriginatingFaxNumber = fax.originatingFaxMachine,
                    TransmissionStatus = fax.transmissionStatus,
                    Subject = fax.outboundData?.subject,
                    ServiceKey = fax.serviceKey ?? folder.ServiceKey,
                    Tags = fax.tags,
                    IsRead = fax.isRead,
                    PageCount = fax.pages,
                    Date = fax.completedTimestamp
                });
            }
        }

        private async void Search()
        {
            try
            {
                // Blank search text, or no current line, does nothing.
                if (string.IsNullOrWhiteSpace(SearchText) || string.IsNullOrEmpty(serviceKey))
                {
                    return;
                }
                FaxListResponse response = await _faxService.GetFaxesBySearchText(serviceKey, FaxesPerPage, 0, new FaxSortInput { sortBy = FaxSortBy.DATE, sortDirection = SortDirection.DESC }, SearchText);
                // Results go into a separate FolderViewModel that is never added to Folders, so it
                // is shown as content but does not appear in the folder list.
                FolderViewModel results = _services.GetRequiredService<FolderViewModel>();
                results.Id = "SearchRes";
                results.Name = "Search Result";
                results.ServiceKey = serviceKey;
                ShowFaxes(results, response?.faxList?.faxes);
                CurrentContent = results;
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the screen stays as it was.
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// The folder dialog renames the given folder (instead of creating one).
        /// </summary>
        public void RenameFolder(FolderViewModel folder)
        {
            // The dialog opens with the current name filled in; because folderToRename is set,
            // CreateFolder renames instead of creating.
            folderToRename = folder;
            NewFolderName = folder.Name;
            new FolderView { DataContext = this }.ShowDialog();
        }

        private async void CreateFolder()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(NewFolderName) || string.IsNullOrEmpty(serviceKey))
                {
                    return;
                }
                // A rename uses the folder's own service key; creating a folder uses the current
                // line's key.
                if (folderToRename != null)
                {
                    // Trim removes surrounding spaces, so "  Invoices " is sent as "Invoices".
                    // Success is judged by a returned folder id.
                    FolderUpdateResponseModel updated = await _faxService.UpdateFolder(folderToRename.ServiceKey, folderToRename.Id, NewFolderName.Trim());
                    if (updated?.folderUpdate?.folder?.id == null)
                    {
                        // On failure, folderToRename and NewFolderName are kept as they are.
                        MessageBoxService.Show(updated?.Message ?? "RenameFolderFailedMessage");
                        return;
                    }
                }
                else
                {
                    FolderCreateResponseModel response = await _faxService.CreateFolder(serviceKey, NewFolderName.Trim());
                    if (response?.folderCreate?.folder?.id == null)
                    {
                        MessageBoxService.Show(response?.Message ?? "CreateFolderFailedMessage");
                        return;
                    }
                }
                // These are reset only after success; the folder list then reloads and INBOX is
                // selected again.
                folderToRename = null;
                NewFolderName = string.Empty;
                await LoadFolders();
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Moves the chosen fax into the chosen folder (one that takes faxes), then shows the
        /// current folder again.
        /// </summary>
        private async void MoveFax()
        {
            try
            {
                // Needs a chosen fax and a target folder that accepts faxes; otherwise the command
                // does nothing.
                if (SelectedFax == null || MoveTargetFolder == null || !MoveTargetFolder.Droppable)
                {
                    return;
                }
                BaseResponseModel response = await _faxService.MoveFaxToFolder(new List<string> { SelectedFax.FaxId }, MoveTargetFolder.Id, SelectedFax.ServiceKey);
                if (response == null || !response.IsSuccess)
                {
                    MessageBoxService.Show(response?.Message ?? "MoveFaxFailedMessage");
                    return;
                }
                // Reloading with the current folder's name selects it again, so its list and
                // counts refresh. With no folder selected, INBOX is chosen.
                await LoadFolders(SelectedFolder?.Name);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        private void OpenFax(FaxDocumentViewModel fax)
        {
            if (fax == null)
            {
                return;
            }
            DisplayFaxViewModel displayFax = _services.GetRequiredService<DisplayFaxViewModel>();
            // The display view model is initialized with the fax id and its service key before it
            // becomes the content.
            displayFax.Initialize(fax.FaxId, fax.ServiceKey);
            // The fax is marked read locally at once. The server update starts without being
            // awaited, and its result is not checked here.
            if (!fax.IsRead)
            {
                fax.IsRead = true;
                _ = _faxService.UpdateFax(fax.ServiceKey, fax.FaxId, true);
            }
            CurrentContent = displayFax;
        }

        /// <summary>
        /// Imports the contacts of a CSV file (CSVFileHeaders columns) into the address book of
        /// the brand, then shows the address book again.
        /// </summary>
        private async void ImportContacts()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "CSV files (*.csv)|*.csv" };
                // Cancelling the file dialog returns before any progress bar is shown.
                if (dialog.ShowDialog() != true)
                {
                    return;
                }
                List<ContactViewModel> contacts = Helper.ReadAndParseCSVFile(dialog.FileName);
                // A file that yields no contacts shows the failure message and sends nothing.
                if (contacts == null || contacts.Count == 0)
                {
                    MessageBoxService.Show("ImportContactsFailedMessage");
                    return;
                }
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("Loading") }));
                int failed = 0;
                // The service calls run off the UI thread. failed is written inside the task and
                // read after the await.
                await Task.Run(() =>
                {
                    if (AppSettingsService.Brand == Brand.ecfax)
                    {
                        // For this brand, all contacts go in one bulk request. The outcome counts
                        // as all contacts failed when the response is null, and as none failed
                        // otherwise.
                        IAddContactResponseModel response = _contactService.CreateContact(new CreateContactRequestModel
                        {
                            @override = false,
                            contacts = contacts.Select(contact => new Model.ContactRequestModel
                            {
                                first_name = contact.FirstName,
                                last_name = contact.LastName,
                                company = contact.Company,
                                email_address = contact.EmailAddress,
                                fax_number = contact.FaxNumber,
                                phone_number = contact.PhoneNumber,
                                location = contact.Location,
                                title = contact.Title
                            }).ToList()
                        });
                        failed = response == null ? contacts.Count : 0;
                        return;
                    }
                    // Other brands add contacts one at a time. A contact counts as failed unless
                    // the response is a ContactAddResponseModel whose contactAdd carries no Code.
                    foreach (ContactViewModel contact in contacts)
                    {
                        IAddContactResponseModel response = _contactService.CreateContact(new sollarel.Model.API.ContactRequestModel
                        {
                            firstName = contact.FirstName,
                            lastName = contact.LastName,
                            company = contact.Company,
                            email = contact.EmailAddress,
                            fax = contact.FaxNumber
                        });
                        if (response is not ContactAddResponseModel added || added.contactAdd?.Code != null)
                        {
                            failed++;
                        }
                    }
                });
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = string.Empty }));
                // For example, 10 contacts with 2 failures open the address book with the
                // partial-failure text carrying "2"; zero failures give the success text.
                WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(failed == 0 ? Helper.GetLocalizeString("ImportContactsSuccessMessage") : Helper.GetLocalizeStringWithParameter("ImportContactsPartlyFailedMessage", failed.ToString())));
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Deletes the ticked contacts after the user confirms, then shows the address book again.
        /// </summary>
        private void DeleteContacts(List<string> contactIds)
        {
            MessageBoxService.Show("DeleteContactConfirmMessage", MessageBoxType.YesNo, async (sender, e) =>
            {
                int failed = 0;
                // Each id for which DeleteContact returns false counts as one failure. Three ids
                // with one false give failed = 1 and the failure text.
                await Task.Run(() => failed = contactIds.Count(contactId => !_contactService.DeleteContact(contactId)));
                // The stored address book selection is cleared whether or not any deletion failed.
                _services.GetRequiredService<sollarel.ViewModel.IStoreContactsSelectionState>().ClearSelectedConatcts();
                WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(Helper.GetLocalizeString(failed == 0 ? "DeleteContactSuccessMessage" : "DeleteContactFailedMessage")));
            });
        }
    }
}
