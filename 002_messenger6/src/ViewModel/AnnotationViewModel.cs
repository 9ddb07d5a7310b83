/*
 * Plain data holder for one annotation: an identifier, a type code, its height and width, and the
 * image to show.
 */
using messenger_6.ViewModel.Common;
using System.Windows.Media.Imaging;

namespace messenger_6.ViewModel
{
    public class AnnotationViewModel: BaseViewModel
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public BitmapImage Image { get; set; }
    }
}
