/*
 * Signature drawing dialog. Save turns the ink strokes into a cropped PNG and stores it through
 * Helper.EncryptFile in a per-user folder. It then closes and opens the signature picker again.
 */
using System.Windows;
using messenger_6.Common;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace messenger_6.View
{
    /// <summary>
    /// Draws a new signature and keeps it in the signature folder of the user.
    /// </summary>
    public partial class CreateSignatureView : Window
    {
        public CreateSignatureView()
        {
            InitializeComponent();
            if (App.Current.MainWindow != null && App.Current.MainWindow.IsVisible)
            {
                Owner = App.Current.MainWindow;
            }
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            inkCanvas.Strokes.Clear();
        }

        /// <summary>
        /// Saves the drawn signature as a PNG image, protected for the current user, in the
        /// user's signature folder, and opens the signature picker again.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // With no strokes nothing is saved, and the window stays open.
            if (inkCanvas.Strokes.Count == 0)
            {
                return;
            }
            Rect bounds = inkCanvas.Strokes.GetBounds();
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                // Shifting by the stroke bounds moves the ink's top-left corner to 0,0, so the
                // image holds only the signature with no empty margin.
                drawingContext.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
                inkCanvas.Strokes.Draw(drawingContext);
            }
            // Ceiling keeps partial pixels: bounds of 120.3 by 40.6 give a 121 by 41 bitmap. At 96
            // DPI, one pixel equals one device-independent unit.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using MemoryStream png = new MemoryStream();
            encoder.Save(png);
            // The file name carries the time to the second, so each save in a new second gets its
            // own file.
            string path = Path.Combine(Constants.SignatureFolderName, User.Id.ToString(), "Signature_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
            Helper.EncryptFile(png.ToArray(), path);
            // ShowDialog blocks until the picker closes, so this window is closed first.
            Close();
            App.Current.SignatureView = new SignatureView { DataContext = App.Current.Locator.ServiceProvider.GetService(typeof(messenger_6.ViewModel.SignatureViewModel)) };
            App.Current.SignatureView.ShowDialog();
        }
    }
}
