using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// The edit contact form (EditContactViewModel).
    /// </summary>
    public partial class EditContactView : UserControl
    {
        public EditContactView()
        {
            InitializeComponent();
        }
    }
}
