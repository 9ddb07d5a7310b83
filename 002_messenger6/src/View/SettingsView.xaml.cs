using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// The settings screen (SettingsViewModel).
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
