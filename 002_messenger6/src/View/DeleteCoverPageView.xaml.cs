/*
 * Cover page deletion dialog, owned by the main window only when that window is visible, because
 * WPF rejects an owner that has never been shown.
 */
using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// Deletes cover pages (DeleteCoverpageViewModel).
    /// </summary>
    public partial class DeleteCoverPageView : Window
    {
        public DeleteCoverPageView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
