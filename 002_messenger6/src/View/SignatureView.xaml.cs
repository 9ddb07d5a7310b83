using System.Windows;

namespace messenger_6.View
{
    /// <summary>
    /// The signature picker (SignatureViewModel): insert, delete, create a new signature.
    /// </summary>
    public partial class SignatureView : Window
    {
        public SignatureView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }
    }
}
