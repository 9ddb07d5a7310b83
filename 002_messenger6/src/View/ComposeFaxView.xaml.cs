using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View
{
    /// <summary>
    /// The compose screen (ComposeFaxViewModel).
    /// </summary>
    public partial class ComposeFaxView : UserControl
    {
        public ComposeFaxView()
        {
            InitializeComponent();
        }
    }
}
