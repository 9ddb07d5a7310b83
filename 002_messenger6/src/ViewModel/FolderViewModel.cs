/*
 * Backs one folder in the folder list: its name, Id, the faxes it holds and its counts of all and
 * unread faxes. Built-in folders are recognized by Name and the search folder by Id. Deleting asks
 * for confirmation, calls the fax service, then broadcasts a DeleteFolderMessage through the
 * weak-reference messenger so other view models can drop the folder. Renaming is handed to the
 * HomeViewModel taken from the service provider.
 */
using messenger_6.BusinessLogicLayer;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using messenger_6.ViewModel.Common;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;

namespace messenger_6.ViewModel
{
    public class FolderViewModel: BaseViewModel
    {
        public string Name { get; set; }

        public ObservableCollection<FaxDocumentViewModel> Faxes { get; set; } = new ObservableCollection<FaxDocumentViewModel>();

        public ICommand DeleteFolderCommand { get; set; }

        public ICommand RenameCommand { get; set; }

        public bool Droppable
        {
            get
            {
                // Drops are refused for SENT, TRASH, SIGNED_DOCS and the Search Result folder;
                // every other name, INBOX and custom folders included, accepts them.
                if (this.Name == "SENT" || this.Name == "TRASH" || this.Name == "SIGNED_DOCS" || this.Name == "Search Result") return false;
                return true;
            }
        }

        public bool IsCustomFolder
        {
            // Only the four built-in names count as non-custom; a folder named Search Result
            // passes this test as custom.
            get { return this.Name != "INBOX" && this.Name != "SENT" && this.Name != "TRASH" && this.Name != "SIGNED_DOCS"; }
        }

        private int faxCountUnread;
        public int FaxCountUnread
        {
            get { return faxCountUnread; }
            set { SetProperty(ref this.faxCountUnread, value); }
        }

        private int faxCount;
        public int FaxCount
        {
            get { return faxCount; }
            set { SetProperty(ref this.faxCount, value); }
        }

        private bool isSearchFolderSelected;
        public bool IsSearchFolderSelected
        {
            get
            {
                // Decided by Id, not Name, and computed on each read, so it raises no change
                // notification of its own.
                return Id == "SearchRes" ? true : false;
            }
        }

        public string Id { get; set; }

        public string ServiceKey { get; set; }

        private IFaxService _faxService;
        public FolderViewModel(IFaxService faxService)
        {
            _faxService = faxService;
            DeleteFolderCommand = new RelayCommand(DeleteFolder);
            RenameCommand = new RelayCommand(RenameFolder);
        }

        private void DeleteFolder()
        {
            try
            {
                // onOkDelete is passed as the callback, so deletion only starts from the
                // confirmation box.
                MessageBoxService.Show(Helper.GetLocalizeStringWithParameter("DeleteFolderMessage", Name), MessageBoxType.YesNo, onOkDelete, null);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Resolves the HomeViewModel from the service provider on each call and lets it rename
        /// this folder.
        /// </summary>
        private void RenameFolder()
        {
            ((HomeViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(HomeViewModel))).RenameFolder(this);
        }

        /// <summary>
        /// async void, so every exception must be handled here; a failure is logged, the progress
        /// bar hidden and the exception message shown.
        /// </summary>
        private async void onOkDelete(object sender, RoutedEventArgs e)
        {
            try
            {
                // The progress bar is shown before the service call. It is not hidden here
                // when the call succeeds; a failed call hides it below.
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = true, Message = Helper.GetLocalizeString("Deleting") }));
                await _faxService.DeleteFolder(ServiceKey, Id);
                // Sent only after the service call completes, carrying the folder Id so listeners
                // can remove it.
                WeakReferenceMessenger.Default.Send(new DeleteFolderMessage(Id));
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo() { IsVisible = false }));
                MessageBoxService.Show(ex.Message);
            }
        }


    }
}
