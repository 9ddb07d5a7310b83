using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// The address book (AddressBookViewModel) and the shared address book.
    /// </summary>
    public partial class AddressBookView : UserControl
    {
        public AddressBookView()
        {
            InitializeComponent();
        }
    }
}
