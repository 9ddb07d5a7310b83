/*
 * Lists the cover page files from Helper.GetCoverPages once, when the view model is created, each
 * with a selection flag. Delete removes the selected files from the cover page folder. It then
 * sends CoverPageUpdateMessage so the compose screen reloads its list, and closes the dialog held
 * by App.Current.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.ViewModel.Common;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// The delete cover pages dialog of the settings: the cover page files with a tick each;
    /// Delete removes the ticked files and tells the other screens that the list changed.
    /// </summary>
    public class DeleteCoverpageViewModel : BaseViewModel
    {
        public DeleteCoverpageViewModel()
        {
            foreach (string coverPage in Helper.GetCoverPages())
            {
                CoverPages.Add(new SelectableCoverPage { Name = coverPage });
            }
            DeleteCommand = new RelayCommand(Delete);
            CancelCommand = new RelayCommand(() => App.Current.DeleteCoverPageView.Close());
        }

        public ObservableCollection<SelectableCoverPage> CoverPages { get; } = new ObservableCollection<SelectableCoverPage>();
        public ICommand DeleteCommand { get; }
        public ICommand CancelCommand { get; }

        private void Delete()
        {
            try
            {
                // Uses the same folder lookup as the compose screen when it reads a cover page:
                // the configured directory, or the default path.
                string folder = Helper.GetSettings()?.CoverPageDirectory ?? Constants.CoverPageFolderPath;
                // ToList takes a snapshot, so entries can be removed from CoverPages while the
                // loop runs.
                foreach (SelectableCoverPage coverPage in CoverPages.Where(page => page.IsSelected).ToList())
                {
                    File.Delete(Path.Combine(folder, coverPage.Name));
                    CoverPages.Remove(coverPage);
                }
                // The payload is an empty object; the compose screen's handler only reloads its
                // list.
                WeakReferenceMessenger.Default.Send(new CoverPageUpdateMessage(new object()));
                App.Current.DeleteCoverPageView.Close();
            }
            catch (IOException ex)
            {
                // An IOException stops the loop. Files already deleted stay deleted and are gone
                // from the list, but no update message is sent and the dialog stays open.
                LogHelper.WriteException(ex);
                MessageBoxService.Show("DeleteCoverPageFailedMessage");
            }
        }
    }

    /// <summary>
    /// One cover page of the delete dialog.
    /// </summary>
    public class SelectableCoverPage : ObservableObject
    {
        private bool isSelected;

        public string Name { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
    }
}
