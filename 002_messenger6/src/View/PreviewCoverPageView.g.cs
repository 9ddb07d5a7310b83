#pragma warning disable 1591

namespace messenger_6.View {
    /// <summary>
    /// PreviewCoverPageView
    /// </summary>
    public partial class PreviewCoverPageView: System.Windows.Window {
        public PreviewCoverPageView()  {
            InitializeComponent();
            this.Owner = App.Current.MainWindow;
        }
    }
}

#pragma warning restore 1591
