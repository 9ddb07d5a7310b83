/*
 * Collects one outgoing fax (recipients, document paths, an optional cover page with subject and
 * message, and the cost recovery client, matter and description) and sends it through IFaxService.
 * Recipients and documents come from the entry fields and the file dialog, or from other screens
 * through the WeakReferenceMessenger handlers registered in the constructor. The Recipients and
 * Documents collections hold the state that validation and both request builders read. Send
 * validates the input, shows the progress bar, then chooses by AppSettingsService.Brand between
 * BuildFedrampRequest and PrepareSendFolder, which writes files to a temporary Send folder before
 * the call. On success the cost recovery entry is saved and recipients, documents, subject and
 * message are cleared.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.View;
using messenger_6.ViewModel.Common;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using ContactResponseModel = messenger_6.Model.API.ContactResponseModel;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// The compose screen: recipients (typed, or taken from the address books), documents, a
    /// cover page with subject and message, cost recovery values and the send settings. Send
    /// hands the fax to the fax service of the brand: for the fax service the documents, the
    /// filled cover page and a fax.json description (SendFaxJsonModel) go into the Send folder
    /// that the repository uploads; for the FedRAMP web API the documents travel in the request.
    /// </summary>
    public class ComposeFaxViewModel : BaseViewModel
    {
        /// <summary>
        /// AddRecipient checks this limit before each insert. Once 50 entries are listed, any
        /// further add, whether typed or taken from contacts, only sets MaximumRecipientsMessage.
        /// </summary>
        public const int MaximumRecipients = 50;
        private readonly IFaxService _faxService;
        private readonly UserSetting _userSetting;
        private string recipientName;
        private string recipientFaxNumber;
        private string recipientCompany;
        private string subject;
        private string message;
        private string selectedCoverPage;
        private string errorMessage;
        private string client;
        private string matter;
        private string description;
        /// <summary>
        /// LoadCoverPages puts the localized "None" item first, and HasCoverPage relies on that
        /// position to tell "no cover page" apart from a real file name.
        /// </summary>
        private List<string> coverPages;

        public ComposeFaxViewModel(IFaxService faxService, UserSetting userSetting)
        {
            _faxService = faxService;
            _userSetting = userSetting;
            AddRecipientCommand = new RelayCommand(AddRecipient);
            RemoveRecipientCommand = new RelayCommand<Recipient>(recipient => Recipients.Remove(recipient));
            AddDocumentCommand = new RelayCommand(AddDocument);
            RemoveDocumentCommand = new RelayCommand<string>(document => Documents.Remove(document));
            PreviewCoverPageCommand = new RelayCommand(PreviewCoverPage);
            SendSettingsCommand = new RelayCommand(OpenSendSettings);
            ContactsCommand = new RelayCommand(OpenContacts);
            CostRecoveryHistoryCommand = new RelayCommand(OpenCostRecoveryHistory);
            SendCommand = new RelayCommand(Send);
            // SelectedCoverPage starts at the configured default cover page, or at the "None" item
            // when that default is not listed.
            LoadCoverPages();

            // WeakReferenceMessenger keeps this instance only weakly, so these handlers work only
            // while something else keeps the view model alive. The home screen requests it from
            // the service provider before it registers its own handlers.
            IMessenger messenger = WeakReferenceMessenger.Default;
            messenger.Register<NavigateToComposeFax>(this, (r, m) => AddReceiptsFromContacts(m.Value));
            messenger.Register<NavigateToComposeFaxFromContacts>(this, (r, m) => AddReceiptsFromContacts(m.Value));
            // Only string items of the message value are taken as document paths; OfType drops
            // every other item.
            messenger.Register<NavigateToComposeFaxMessage>(this, (r, m) => AddDocuments(m.Value.OfType<string>()));
            // A null message value clears all three cost recovery fields, because each ?. then
            // yields null.
            messenger.Register<CostRecoveryDataNavigateToComposeFax>(this, (r, m) => { Client = m.Value?.Client; Matter = m.Value?.Matter; Description = m.Value?.Description; });
            messenger.Register<ChangeCoverPageMessage>(this, (r, m) => SelectedCoverPage = m.Value);
            // Reloading also resets SelectedCoverPage to the configured default or to "None", so a
            // cover page the user chose earlier is replaced.
            messenger.Register<CoverPageUpdateMessage>(this, (r, m) => LoadCoverPages());
            messenger.Register<RemoveComposeFaxValidationErrorMessage>(this, (r, m) => ErrorMessage = string.Empty);
            // Shows the value of the first entry that the message carries.
            messenger.Register<ComposeFaxUpdateUiMessage>(this, (r, m) => ErrorMessage = m.Value.FirstOrDefault().Value);
            // IsCostRecoveryVisible is computed from the user settings, so bindings learn of a
            // change only through this explicit notification.
            messenger.Register<UpdatedComposeFaxUiCostRecoveryBasedOnLogin>(this, (r, m) => OnPropertyChanged(nameof(IsCostRecoveryVisible)));
        }

        public ObservableCollection<Recipient> Recipients { get; } = new ObservableCollection<Recipient>();
        public ObservableCollection<string> Documents { get; } = new ObservableCollection<string>();
        public ICommand AddRecipientCommand { get; }
        public ICommand RemoveRecipientCommand { get; }
        public ICommand AddDocumentCommand { get; }
        public ICommand RemoveDocumentCommand { get; }
        public ICommand PreviewCoverPageCommand { get; }
        public ICommand SendSettingsCommand { get; }
        public ICommand ContactsCommand { get; }
        public ICommand CostRecoveryHistoryCommand { get; }
        public ICommand SendCommand { get; }

        public string RecipientName { get => recipientName; set => SetProperty(ref recipientName, value); }
        public string RecipientFaxNumber { get => recipientFaxNumber; set => SetProperty(ref recipientFaxNumber, value); }
        public string RecipientCompany { get => recipientCompany; set => SetProperty(ref recipientCompany, value); }
        public string Subject { get => subject; set => SetProperty(ref subject, value); }
        public string Message { get => message; set => SetProperty(ref message, value); }
        public string ErrorMessage { get => errorMessage; set => SetProperty(ref errorMessage, value); }
        public string Client { get => client; set => SetProperty(ref client, value); }
        public string Matter { get => matter; set => SetProperty(ref matter, value); }
        public string Description { get => description; set => SetProperty(ref description, value); }
        public List<string> CoverPages { get => coverPages; set => SetProperty(ref coverPages, value); }
        public string SelectedCoverPage { get => selectedCoverPage; set => SetProperty(ref selectedCoverPage, value); }
        public bool IsCostRecoveryVisible => _userSetting.UserSettings_IsCostRecoveryPanelEnable;
        public bool IsSendEnabled => User.IsSendFaxEnabled;

        public int GetRecipientsCount()
        {
            return Recipients.Count;
        }

        public void AddReceiptsFromContacts(List<ContactResponseModel> contacts)
        {
            foreach (ContactResponseModel contact in contacts)
            {
                // Joins the non-empty name parts with one space. First "Ann" with a null last name
                // gives "Ann"; two empty parts give an empty name.
                AddRecipient(string.Join(" ", new[] { contact.firstName, contact.lastName }.Where(part => !string.IsNullOrEmpty(part))), contact.fax, contact.company);
            }
        }

        /// <summary>
        /// Works like the overload above, but for the address book's ContactViewModel items, which
        /// carry FaxNumber and Company.
        /// </summary>
        public void AddReceiptsFromContacts(List<ContactViewModel> contacts)
        {
            foreach (ContactViewModel contact in contacts)
            {
                AddRecipient(string.Join(" ", new[] { contact.FirstName, contact.LastName }.Where(part => !string.IsNullOrEmpty(part))), contact.FaxNumber, contact.Company);
            }
        }

        private void AddRecipient()
        {
            // Only the fax number is required; name and company may stay empty.
            if (string.IsNullOrWhiteSpace(RecipientFaxNumber))
            {
                ErrorMessage = Helper.GetLocalizeString("RequiredFaxNumberField");
                return;
            }
            AddRecipient(RecipientName, RecipientFaxNumber, RecipientCompany);
            // The entry fields are emptied after every attempt that passed the number check,
            // including when the limit was reached or the number was already listed.
            RecipientName = RecipientFaxNumber = RecipientCompany = string.Empty;
        }

        private void AddRecipient(string name, string faxNumber, string company)
        {
            // The limit is tested before the duplicate check, so at 50 recipients even a number
            // that is already listed reports MaximumRecipientsMessage.
            if (Recipients.Count >= MaximumRecipients)
            {
                ErrorMessage = Helper.GetLocalizeString("MaximumRecipientsMessage");
                return;
            }
            // Duplicates are found by exact string equality of the fax number, so "555-0100" and
            // "5550100" count as two recipients. A duplicate is dropped silently, and the listed
            // entry keeps its name and company.
            if (!Recipients.Any(recipient => recipient.fax_number == faxNumber))
            {
                Recipients.Add(new Recipient { name = name, fax_number = faxNumber, company = company });
            }
        }

        private void AddDocument()
        {
            // Several files can be picked at once, and the second filter item lets any file type
            // through.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true, Filter = "Documents|*.pdf;*.tif;*.tiff;*.png;*.jpg;*.jpeg;*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx;*.txt;*.rtf;*.htm;*.html;*.ps|All files|*.*" };
            if (dialog.ShowDialog() == true)
            {
                AddDocuments(dialog.FileNames);
            }
        }

        private void AddDocuments(IEnumerable<string> paths)
        {
            // Skips empty paths and paths already listed, using exact, case-sensitive comparison.
            // The order of Documents is the order in which PrepareSendFolder numbers the files.
            foreach (string path in paths.Where(path => !string.IsNullOrEmpty(path) && !Documents.Contains(path)))
            {
                Documents.Add(path);
            }
        }

        private void LoadCoverPages()
        {
            // The localized "None" item goes first, followed by the cover page file names from
            // Helper.GetCoverPages.
            CoverPages = new List<string> { Helper.GetLocalizeString("None") }.Concat(Helper.GetCoverPages()).ToList();
            string defaultCoverPage = Helper.GetSettings()?.DefaultCoverPage;
            // A configured default that is not among the listed files falls back to "None". This
            // covers a deleted file, and also a null default when there are no settings.
            SelectedCoverPage = CoverPages.Contains(defaultCoverPage) ? defaultCoverPage : CoverPages.First();
        }

        /// <summary>
        /// True only for a real cover page file; a null selection or the first ("None") entry means
        /// no cover page.
        /// </summary>
        private bool HasCoverPage => SelectedCoverPage != null && SelectedCoverPage != CoverPages.First();

        private void PreviewCoverPage()
        {
            if (HasCoverPage)
            {
                // With "None" chosen, nothing opens; otherwise ShowDialog blocks until the preview
                // is closed.
                new PreviewCoverPageView { DataContext = new PreviewCoverPageViewModel(SelectedCoverPage) }.ShowDialog();
            }
        }

        private void OpenContacts()
        {
            // The dialog's view model comes from the service provider. Its OnClose event is wired
            // to close the view, and ShowDialog blocks until that happens.
            MessageBoxContactsViewModel viewModel = (MessageBoxContactsViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(MessageBoxContactsViewModel));
            MessageBoxContactsView view = new MessageBoxContactsView { DataContext = viewModel };
            viewModel.OnClose += (sender, e) => view.Close();
            view.ShowDialog();
        }

        private void OpenCostRecoveryHistory()
        {
            // Uses the same pattern as OpenContacts, here for the cost recovery history dialog.
            MessageBoxCostRecoveryHistoryViewModel viewModel = (MessageBoxCostRecoveryHistoryViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(MessageBoxCostRecoveryHistoryViewModel));
            MessageBoxCostRecoveryHistoryView view = new MessageBoxCostRecoveryHistoryView { DataContext = viewModel };
            viewModel.OnClose += (sender, e) => view.Close();
            view.ShowDialog();
        }

        private void OpenSendSettings()
        {
            // The view is stored on App.Current before ShowDialog, so code outside this method can
            // reach the open dialog.
            App.Current.SendSettingsView = new SendSettingsView { DataContext = App.Current.Locator.ServiceProvider.GetService(typeof(SendSettingsViewModel)) };
            App.Current.SendSettingsView.ShowDialog();
        }

        /// <summary>
        /// This is async void because it is the command handler. The try block catches failures
        /// both while building the request and during the service call, and turns them into
        /// FaxSendFailedMessage.
        /// </summary>
        private async void Send()
        {
            // Clears an earlier error, so a message left from a former attempt does not stay after
            // a successful send.
            ErrorMessage = string.Empty;
            if (Recipients.Count == 0)
            {
                ErrorMessage = Helper.GetLocalizeString("RequiredRecipientMessage");
                return;
            }
            // A fax may consist of a cover page alone: zero documents pass when a real cover page
            // is chosen.
            if (Documents.Count == 0 && !HasCoverPage)
            {
                ErrorMessage = Helper.GetLocalizeString("RequiredDocumentMessage");
                return;
            }
            // When the settings require cost recovery, only Client is checked; Matter and
            // Description may stay empty.
            if (_userSetting.UserSettings_RequireCostRecoveryToSend && string.IsNullOrWhiteSpace(Client))
            {
                ErrorMessage = Helper.GetLocalizeString("RequiredCostRecoveryMessage");
                return;
            }
            // The progress bar shown here is hidden again in the finally block, whatever the
            // outcome.
            WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("SendingFax") }));
            try
            {
                // Brand.ecfax sends the FedRAMP request with base64 documents; every other brand
                // sends the request from PrepareSendFolder, which writes the Send folder first.
                // Both calls pass the outbound service key, or null when the user has none.
                BaseResponseModel response = AppSettingsService.Brand == Brand.ecfax
                    ? await _faxService.SendFax(BuildFedrampRequest(), User.OutboundServiceKey?.Key)
                    : await _faxService.SendFax(PrepareSendFolder(), User.OutboundServiceKey?.Key);
                // A null response counts as a failure too.
                if (response != null && response.IsSuccess)
                {
                    // Cost recovery is saved before anything is cleared. Client, Matter,
                    // Description and the cover page choice are not reset, so they stay for the
                    // next fax.
                    SaveCostRecovery();
                    Recipients.Clear();
                    Documents.Clear();
                    Subject = Message = string.Empty;
                    MessageBoxService.Show("FaxSentMessage");
                }
                else
                {
                    // The service's own message is shown when present; otherwise the generic
                    // localized failure text is used.
                    ErrorMessage = string.IsNullOrEmpty(response?.Message) ? Helper.GetLocalizeString("FaxSendFailedMessage") : response.Message;
                }
            }
            catch (Exception ex)
            {
                // Exceptions such as a missing document file in File.Copy or File.ReadAllBytes end
                // up here.
                LogHelper.WriteException(ex);
                ErrorMessage = Helper.GetLocalizeString("FaxSendFailedMessage");
            }
            finally
            {
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = string.Empty }));
            }
        }

        /// <summary>
        /// Fills the Send folder (uploaded by the fax repository) with the documents, the cover
        /// page with its macros replaced and fax.json, and returns the request of the fax.
        /// </summary>
        private FaxRequestModel PrepareSendFolder()
        {
            // The Send folder sits under Constants.TempFolderName. It is deleted with all its
            // contents and recreated, so it holds only this fax's files.
            string folder = Path.Combine(Constants.TempFolderName, "Send");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);

            List<Model.API.Document> documents = new List<Model.API.Document>();
            if (HasCoverPage)
            {
                // Cover page macros use the name and company of the first recipient only, even
                // when the fax goes to several recipients.
                Recipient first = Recipients.First();
                // These assignments write into the dictionary held by Helper, so they overwrite
                // the values of the previous send.
                Helper.CoverPageReplacements["$COVER_SENDER_NAME"] = User.Name;
                Helper.CoverPageReplacements["$COVER_RECIPIENT_NAME"] = first.name;
                Helper.CoverPageReplacements["$COVER_RECIPIENT_COMPANY"] = first.company;
                Helper.CoverPageReplacements["$COVER_SUBJECT"] = Subject;
                Helper.CoverPageReplacements["$COVER_MESSAGE"] = Message;
                Helper.CoverPageReplacements["$COVER_DATE"] = DateTime.Now.ToShortDateString();
                // The chosen file is read as text from the configured cover page folder, or from
                // Constants.CoverPageFolderPath when the settings give none.
                string coverPage = File.ReadAllText(Path.Combine(Helper.GetSettings()?.CoverPageDirectory ?? Constants.CoverPageFolderPath, SelectedCoverPage));
                // Every entry of the dictionary is replaced, including keys beyond the six set
                // above. A null value becomes an empty string, so an empty company leaves no macro
                // text behind.
                foreach (KeyValuePair<string, string> replacement in Helper.CoverPageReplacements)
                {
                    coverPage = coverPage.Replace(replacement.Key, replacement.Value ?? string.Empty);
                }
                // The 0_ prefix places the cover page ahead of the documents, which are numbered
                // from 1.
                File.WriteAllText(Path.Combine(folder, "0_cover.rtf"), coverPage);
                documents.Add(new Model.API.Document { filename = "0_cover.rtf" });
            }
            for (int i = 0; i < Documents.Count; i++)
            {
                // The index prefixes keep the order and separate equal file names: C:\a\report.pdf
                // and D:\b\report.pdf become 1_report.pdf and 2_report.pdf. Without the prefixes,
                // File.Copy would throw on the second file because the target already exists.
                string name = (i + 1) + "_" + Path.GetFileName(Documents[i]);
                File.Copy(Documents[i], Path.Combine(folder, name));
                documents.Add(new Model.API.Document { filename = name });
            }

            SendFaxJsonModel description = new SendFaxJsonModel
            {
                serviceKey = User.OutboundServiceKey?.Key,
                originator = new Originator { email_address = User.Email },
                recipients = Recipients.ToList(),
                documents = documents,
                cover_page = HasCoverPage ? new CoverPage { subject = Subject, message = Message, from = User.Name } : null,
                ds_data = new DsData { isDS = User.IsDS, sovereignRegion = User.SovereignRegion, proxyUrl = User.ProxyUrl },
                fax_resolution = User.FaxQuality,
                client_tracking = new ClientTracking { reference_id = User.ReferenceId, client_code = Client, client_matter = Matter, client_name = Description },
                internal_Tracking = new Internal_tracking { message_source = "zenbeRex Messenger " + Assembly.GetExecutingAssembly().GetName().Version }
            };
            // fax.json lists the same file names as the files written above, so the two must stay
            // in step.
            File.WriteAllText(Path.Combine(folder, "fax.json"), JsonConvert.SerializeObject(description));

            // The returned request describes only the first recipient; the full recipient list
            // travels in fax.json.
            Recipient recipient = Recipients.First();
            return new FaxRequestModel
            {
                resolution = User.FaxQuality,
                toName = recipient.name,
                toCompany = recipient.company,
                subject = Subject,
                clientCode = Client,
                clientMatter = Matter,
                clientName = Description,
                clientReferenceId = User.ReferenceId
            };
        }

        /// <summary>
        /// The FedRAMP request: the destinations, the cover page options and the documents as
        /// base64 content.
        /// </summary>
        private SendFaxRequestModel BuildFedrampRequest()
        {
            // Each document type is the lower-case extension without its dot: "Scan.PDF" gives
            // "pdf", and no extension gives "". Each whole file is read into memory as base64.
            // include_cover_page follows HasCoverPage, and only subject and message are sent as
            // cover variables.
            return new SendFaxRequestModel
            {
                destinations = Recipients.Select(recipient => new Destination { to_name = recipient.name, to_company = recipient.company, fax_number = recipient.fax_number }).ToList(),
                fax_options = new FaxOptions
                {
                    cover_page_options = new CoverPageOptions
                    {
                        include_cover_page = HasCoverPage,
                        custom_variables = new Custom_variables { subject = Subject, message = Message }
                    }
                },
                documents = Documents.Select(path => new Model.Document
                {
                    FilePath = path,
                    document_type = Path.GetExtension(path).TrimStart('.').ToLowerInvariant(),
                    document_content = Convert.ToBase64String(File.ReadAllBytes(path))
                }).ToList()
            };
        }

        /// <summary>
        /// Keeps the cost recovery values of a sent fax in the history when new entries are
        /// allowed (the settings screen keeps "allow" in UserSettings_CostRecoveryNoNewEntries).
        /// </summary>
        private void SaveCostRecovery()
        {
            // Nothing is saved when Client is blank or when UserSettings_CostRecoveryNoNewEntries
            // is false.
            if (string.IsNullOrWhiteSpace(Client) || !_userSetting.UserSettings_CostRecoveryNoNewEntries)
            {
                return;
            }
            JsonSettingsHelper settings = (JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper));
            // Adds one new entry, with a fresh GUID id and the user's id as account id, through
            // the bulk add call as a one-item list.
            settings.AddBulkCostRecoveryData(new List<CostRecoveryHistory> { new CostRecoveryHistory { Id = Guid.NewGuid().ToString(), AccountId = User.Id.ToString(), Client = Client, Matter = Matter, Description = Description } });
        }
    }
}
