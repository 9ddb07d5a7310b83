using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// The faxes of a folder (FolderViewModel); a double click opens one.
    /// </summary>
    public partial class FaxListView : UserControl
    {
        public FaxListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A double click opens the fax in the viewer.
        /// </summary>
        private void Faxes_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (faxes.SelectedItem is FaxDocumentViewModel fax)
            {
                WeakReferenceMessenger.Default.Send(new NavigateToDisplayFaxMessage(fax));
            }
        }
    }
}
