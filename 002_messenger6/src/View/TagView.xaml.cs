using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// The tags of a fax (TagViewModel): add and delete.
    /// </summary>
    public partial class TagView : Window
    {
        public TagView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
