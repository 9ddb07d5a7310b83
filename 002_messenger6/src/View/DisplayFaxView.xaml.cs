using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.ViewModel;

namespace messenger_6.View
{
    /// <summary>
    /// The fax viewer (DisplayFaxViewModel): pages with their annotations, and the fax commands.
    /// </summary>
    public partial class DisplayFaxView : UserControl
    {
        public DisplayFaxView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the stamp picker; the chosen stamp is added to the current page.
        /// </summary>
        private void Stamp_Click(object sender, RoutedEventArgs e)
        {
            App.Current.StampView = new StampView { DataContext = App.Current.Locator.ServiceProvider.GetService(typeof(StampViewModel)) };
            App.Current.StampView.ShowDialog();
        }

        /// <summary>
        /// Opens the signature picker; the chosen signature is added to the current page.
        /// </summary>
        private void Signature_Click(object sender, RoutedEventArgs e)
        {
            App.Current.SignatureView = new SignatureView { DataContext = App.Current.Locator.ServiceProvider.GetService(typeof(SignatureViewModel)) };
            App.Current.SignatureView.ShowDialog();
        }

        private bool isCropMode;

        /// <summary>
        /// Puts the page canvases into crop mode: a frame drawn with the mouse crops the page.
        /// Pressed again, it returns them to drawing mode (the empty mode).
        /// </summary>
        private void Crop_Click(object sender, RoutedEventArgs e)
        {
            isCropMode = !isCropMode;
            WeakReferenceMessenger.Default.Send(new UpdatedDrawingModeMessage(null) { DrawingMode = isCropMode ? DrawingMode.Crop.ToString() : string.Empty });
        }
    }
}
