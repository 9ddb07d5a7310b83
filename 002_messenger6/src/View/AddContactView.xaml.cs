using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// The new contact form (AddContactViewModel).
    /// </summary>
    public partial class AddContactView : UserControl
    {
        public AddContactView()
        {
            InitializeComponent();
        }
    }
}
