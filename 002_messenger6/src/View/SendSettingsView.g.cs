#pragma warning disable 1591

namespace messenger_6.View {
    /// <summary>
    /// SendSettingsView
    /// </summary>
    public partial class SendSettingsView: System.Windows.Window {
        public SendSettingsView()  {
            InitializeComponent();
            this.Owner = App.Current.MainWindow;
        }
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

#pragma warning restore 1591
