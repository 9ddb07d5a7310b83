using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// Exports the address book to a CSV file (ExportContactViewModel).
    /// </summary>
    public partial class ExportContactView : UserControl
    {
        public ExportContactView()
        {
            InitializeComponent();
        }
    }
}
