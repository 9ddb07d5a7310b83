/*
 * Exports the user's whole contact list to a CSV file the user picks in a save dialog. The export
 * command shows a progress bar through the weak-reference messenger, fetches every contact page by
 * page on a background task, hides the bar, then asks for a path and writes the rows. The
 * retrieval step sets the shared fields TotalRecords and IsContactsExist, and the export command
 * reads them afterwards to choose between the success, empty-list and error outcomes. On success,
 * and on Cancel, it sends a message that navigates to the address book.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model.API;
using messenger_6.ViewModel.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// The view binds to ExportCommand, CancelCommand and ErrorMessage. All contact data comes from
    /// the IContactService passed to the constructor.
    /// </summary>
    public class ExportContactViewModel : BaseViewModel
    {
        #region ================================================================== GLOBAL VARIABLES ==================================================================
        private RelayCommand _cancelCommand;
        private string _errorMessage;
        private IContactService _contactService;
        private RelayCommand _exportCommand;
        /// <summary>
        /// Holds the count reported by the 10-item probe call in RetrieveAllContactData. It is kept
        /// between exports and is overwritten only when that probe succeeds.
        /// </summary>
        private int TotalRecords;
        /// <summary>
        /// Set by RetrieveAllContactData. It becomes true once the probe reports contacts, and
        /// false when there are zero contacts or when any page returns an API error.
        /// </summary>
        private bool IsContactsExist;
        /// <summary>
        /// Page size for the paged fetch. It is also the step added to the offset after each page.
        /// </summary>
        int QuantityOfContactsPerPage = 100;

        #endregion

        #region ================================================================== CONSTRUCTOR =============================================================
        public ExportContactViewModel(IContactService contactService)
        {
            LogHelper.WriteDebug("ExportContactViewModel constructor called");
            _contactService = contactService;
            _exportCommand = new RelayCommand(ExportCommandExecute);
            _cancelCommand = new RelayCommand(CancelCommandExecute);
            ErrorMessage = string.Empty;
            IsContactsExist = false;
        }

        #endregion

        #region ================================================================== COMMANDS ==================================================================

        public RelayCommand ExportCommand
        {
            get { return _exportCommand; }
            set { _exportCommand = value; }
        }

        public RelayCommand CancelCommand
        {
            get { return _cancelCommand; }
            set { _cancelCommand = value; }
        }

        #endregion

        #region ================================================================== PROPERTIES ==================================================================

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
                OnPropertyChanged("ErrorMessage");
            }
        }

        #endregion

        #region ================================================================== METHODS ==================================================================

        /// <summary>
        /// Export command to export all contact from user contact list
        /// </summary>
        private async void ExportCommandExecute()
        {
            // Any exception, including the one RetrieveAllContactData rethrows, lands in the catch
            // below. The catch hides the progress bar again because the normal hide step is
            // skipped.
            try
            {
                //Create blank observable collection
                ObservableCollection<ContactResponseModel> data = new ObservableCollection<ContactResponseModel>();

                //Show busy icon untill all contact get phetch
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("FetchingDetailsBusyIndicator_Msg") }));

                //Get all contact from API and perform operation as per requirement
                await Task.Run(async () =>
                {
                    // Runs the paged fetch off the UI thread. Awaiting it means the code after
                    // this only runs once every page has been collected.
                    data = await RetrieveAllContactData();
                });

                //Hide busy icon
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = "" }));

                // Read only after the fetch has finished, so it reflects this run's retrieval.
                if (IsContactsExist)
                {
                    //Prompt to user for path and file name to save contact
                    FileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "Only Comma Separated Values(CSV)| *.csv";
                    // ShowDialog returns false or null when the user cancels. In that case nothing
                    // is written and ErrorMessage is left as it was.
                    bool? result = saveFileDialog.ShowDialog();
                    if (result == true)
                    {
                        string path = saveFileDialog.FileName;
                        // SaveToCsv reports failure by returning false rather than by throwing.
                        if (SaveToCsv(data, path))
                        {
                            ErrorMessage = Helper.GetLocalizeString("ExportContactSuccessMessage");

                            //Navigate to contact list
                            WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(Helper.GetLocalizeString("ExportContactSuccessMessage")));
                        }
                        else
                        {
                            ErrorMessage = Helper.GetLocalizeString("ExceptionOccurOnExport_Msg");
                        }
                    }
                }
                else if (TotalRecords == 0)
                {
                    // Reached only when no contacts exist. When IsContactsExist is false because
                    // of an API error, TotalRecords is nonzero, so the error text set during
                    // retrieval stays visible.
                    ErrorMessage = Helper.GetLocalizeString("NoContactExistMsg");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                ErrorMessage = Helper.GetLocalizeString("ExceptionOccurOnExport_Msg");
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = "" }));
            }
        }

        /// <summary>
        /// To get all contact 
        /// </summary>
        private async Task<ObservableCollection<ContactResponseModel>> RetrieveAllContactData()
        {
            try
            {
                LogHelper.WriteDebug("RetrieveAllContactData method called");

                //Blank observable collection
                ObservableCollection<ContactResponseModel> collectedData = new ObservableCollection<ContactResponseModel>();

                //get total data available 
                var result = await _contactService.GetContacts(10, 0, contactSortBy.first_name, SortDirection.ASC);
                // The probe asks for only 10 items because it is used just for totalRecords. A
                // response counts as successful only when Code and Message are both null.
                if (result != null && result.ContactList.Code == null && result.ContactList.Message == null)
                {
                    TotalRecords = Convert.ToInt32(result.ContactList.totalRecords);
                }

                //check if contact exist in user contact list
                if (TotalRecords == 0)
                {
                    IsContactsExist = false;
                    return collectedData;
                }

                //if contact is exist
                IsContactsExist = true;

                //quntity of data exist and needs to fetch per page
                int totalLoop = 1;
                // Ceiling division of the count by the page size. For example, 250 contacts give 2
                // + 1 = 3 pages, at offsets 0, 100 and 200. 200 contacts give 2 + 0 = 2 pages, and
                // 100 or fewer stay at 1 page.
                if (TotalRecords > QuantityOfContactsPerPage)
                {
                    int mod = TotalRecords / QuantityOfContactsPerPage;
                    int reminder = TotalRecords % QuantityOfContactsPerPage != 0 ? 1 : 0;

                    totalLoop = mod + reminder;
                }
                
                // The offset advances by one page size per loop, so each page starts right after
                // the previous one.
                int offset = 0;//set offset to zero
                for (int i = 0; i < totalLoop; i++)
                {
                    //get all contact and store them
                    var result2 = await _contactService.GetContacts(QuantityOfContactsPerPage, offset, contactSortBy.first_name, SortDirection.ASC);
                    // Success needs Code and Message both null, while the error branch below needs
                    // both set. A page with only one of them set is neither added nor treated as
                    // an error.
                    if (result2 != null && result2.ContactList.Code == null && result2.ContactList.Message == null)
                    {
                        // Appends the page in request order, and every page is requested sorted by
                        // first_name ascending.
                        result2.ContactList.contacts.ForEach(x => { collectedData.Add(x); });
                    }

                    //handling error from API
                    if (result2 != null && result2.ContactList.Code != null && result2.ContactList.Message != null)
                    {
                        // The error text is assembled from localized pieces plus the API's own
                        // code and message.
                        ErrorMessage = $"{Helper.GetLocalizeString("ErrorOccuredRetrieveData_Msg")} {Helper.GetLocalizeString("ErrorCode_Msg")} {result2.ContactList.Code} {Helper.GetLocalizeString("ErrorMessage_Msg")} {result2.ContactList.Message} {Helper.GetLocalizeString("ReviewLogs_Msg")}";

                        IsContactsExist = false;
                        // Clearing drops the pages already fetched, so a failure on any page
                        // exports nothing. The caller then sees IsContactsExist false.
                        collectedData.Clear();
                        return collectedData;
                    }

                    offset += QuantityOfContactsPerPage;
                }

                LogHelper.WriteDebug("RetrieveAllContactData method exceuted entire");
                return collectedData;
            }
            catch (Exception ex)
            {
                LogHelper.WriteDebug("RetrieveAllContactData method got exception. " + ex);
                // Rethrows so that ExportCommandExecute's catch can log the failure, show the
                // export error and hide the progress bar.
                throw;
            }
        }

        /// <summary>
        /// To Save csv in user machin
        /// </summary>
        private bool SaveToCsv(ObservableCollection<ContactResponseModel> data, string path)
        {
            // Any failure, such as a path that cannot be written, is logged and turned into false.
            // File.WriteAllLines replaces an existing file at that path.
            try
            {
                LogHelper.WriteDebug("SaveToCsv method called");

                //Blank string list to store all string 
                List<string> lsContact = new List<string>();

                //Add Header for file
                string header = Helper.GetLocalizeString("CsvHeader_FirstName") + ", " + Helper.GetLocalizeString("CsvHeader_LastName")
                    + ", " + Helper.GetLocalizeString("CsvHeader_FaxNumber") + ", " + Helper.GetLocalizeString("CsvHeader_Company")
                    + ", " + Helper.GetLocalizeString("CsvHeader_EmailAddress");
                // The header holds the localized column names in the same order as the five fields
                // of each row.
                lsContact.Add(header);

                //Iterate and collect all string of contact and comma seperated values
                foreach (var item in data)
                {
                    // Writes one line per contact: first name, last name, fax, company, email.
                    // Each value passes through CsvField, so embedded commas do not shift the
                    // columns.
                    var cont = $"{CsvField(item.firstName)},{CsvField(item.lastName)},{CsvField(item.fax)},{CsvField(item.company)},{CsvField(item.email)}";
                    lsContact.Add(cont);
                }

                //Save file at given path
                File.WriteAllLines(path, lsContact.ToArray());

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        /// Formats one CSV field, quoting it when it holds a comma, quote or line break
        /// </summary>
        private static string CsvField(string value)
        {
            // A null or empty value becomes an empty field between commas.
            if (string.IsNullOrEmpty(value)) return string.Empty;
            // A value with no comma, quote or line break is written as is, for example Smith.
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            // Doubles inner quotes and wraps the value in quotes. For example, Acme, Inc becomes
            // "Acme, Inc", and say "hi" becomes "say ""hi""".
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Cancel command to sent you contact list page
        /// </summary>
        private void CancelCommandExecute()
        {
            // Sends a null message text, unlike the success path, which passes the localized
            // success text.
            try
            {
                //Navigate to address book
                WeakReferenceMessenger.Default.Send(new NavigateToAddressBook(null));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                ErrorMessage = Helper.GetLocalizeString("FailedToNavigateContactView_Msg");
            }
        }
        #endregion
    }
}
