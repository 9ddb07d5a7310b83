#pragma warning disable 1591

namespace messenger_6.View {
    /// <summary>
    /// FolderView
    /// </summary>
    public partial class FolderView: System.Windows.Window {
        public FolderView()  {
            InitializeComponent();
            this.Owner = App.Current.MainWindow;
        }
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

#pragma warning restore 1591
