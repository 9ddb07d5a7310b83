#pragma warning disable 1591

namespace messenger_6.View {
    /// <summary>
    /// HomeView
    /// </summary>
    public partial class HomeView: System.Windows.Controls.UserControl {
        public HomeView()  {
            InitializeComponent();
            base.DataContext = (messenger_6.ViewModel.HomeViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(messenger_6.ViewModel.HomeViewModel));
            if(this.DataContext != null)
            {
                (this.DataContext as messenger_6.ViewModel.HomeViewModel).RegisterAllServices();
            }
        }
        
        private void ListViewItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.Tg_Btn.IsChecked == true)
            {
            }
        }
        private void tbSearchText_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
    }
}

#pragma warning restore 1591
