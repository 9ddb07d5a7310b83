/*
 * Holds one fax page as a bindable view model. A page is either a scanned image page or a
 * rich-text cover page, and the model keeps its annotations, zoom and display size. SetImageSource
 * loads the content from FullPath according to Type. An image page is decoded on the dispatcher
 * thread and frozen; a cover page has RTF loaded into the stored FlowDocument and is rendered
 * off-screen. Either way, a thumbnail a tenth of the size is built through ScaleBitmapSource and
 * GetBitmapImageFromBitmapSource, which log and return null on failure. Page Ids come from a
 * static counter shared by every instance.
 */
using CommunityToolkit.Mvvm.Input;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.ViewModel.Common;
using messenger_6_logging;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace messenger_6.ViewModel
{
    public class Fax : BaseViewModel
    {
        #region Members
        /// <summary>
        /// Shared by all instances; the constructor takes its value as the new page's Id and then
        /// increments it, so it holds the Id the next page will get.
        /// </summary>
        public static int PageNumber { get; set; }
        /// <summary>
        /// Per-page counter behind GetNextAnnotationNumber; it starts at 0, so the first number
        /// handed out is 1.
        /// </summary>
        private int annotationNumber;

        #endregion

        #region Constructors
        public Fax()
        {
            // Post-increment: with PageNumber at 5 this page gets Id 5 and PageNumber becomes 6.
            Id = PageNumber++;
        }

        #endregion

        #region public functions

        /// <summary>
        /// The utility's result is read as width at index 0 and height at index 1; both setters
        /// raise change notifications.
        /// </summary>
        public void SetSizeOfImage(BitmapImage imageToSetSize)
        {
            double[] scaleImageSize = App.Current.ImageUtilities.GetStandardSizeForImage(imageToSetSize);
            Width = scaleImageSize[0];
            Height = scaleImageSize[1];
        }

        private ICommand? _deleteCommand;

        public ICommand DeleteCommand
        {
            get
            {
                // Created on first read and reused afterwards, so bindings always get the same
                // command instance.
                _deleteCommand ??= new RelayCommand<object>(DeleteAnnotation);
                return this._deleteCommand;
            }
        }

        private void DeleteAnnotation(object obj)
        {
            // Parameters that are not an Annotation are ignored, and a null Annotations collection
            // is skipped instead of throwing.
            if (obj is Annotation annotation)
            {
                Annotations?.Remove(annotation);
            }
        }

        #endregion

        #region Properties
        public bool IsForwardFax { get; set; }

        public bool ArrangeAnnotation { get; set; } = true;

        public PageType Type { get; set; } = PageType.Page;

        public string? ServiceKey { get; set; }

        private double height;

        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                OnPropertyChanged("Height");
            }
        }

        public DrawingMode DrawingMode { get; set; }

        private double width;

        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                OnPropertyChanged("Width");
            }
        }

        private ObservableCollection<Annotation> annotations;

        public ObservableCollection<Annotation> Annotations
        {
            get { return annotations; }
            set
            {
                annotations = value;
                OnPropertyChanged("Annotations");
            }
        }

        /// <summary>
        /// Only code inside this class touches this instance directly (the cover-page load);
        /// callers of the property only ever get copies.
        /// </summary>
        private FlowDocument document;

        public FlowDocument Document
        {
            // Each read returns a fresh copy made through XAML, so changes to the returned
            // document are not kept unless it is assigned back, and each read pays for a full
            // serialization.
            get => CloneFlowDocument(document);
            set
            {
                document = CloneFlowDocument(value);
                OnPropertyChanged("Document");
            }
        }

        /// <summary>
        /// Deep-copies a document by writing it to a XAML string and parsing it back; null in gives
        /// null out, and only content XamlWriter can serialize survives the copy.
        /// </summary>
        public static FlowDocument CloneFlowDocument(FlowDocument original)
        {
            if (original is null) return null;

            string xaml = System.Windows.Markup.XamlWriter.Save(original);
            using (var reader = new StringReader(xaml))
            using (var xmlReader = XmlReader.Create(reader))
            {
                return (FlowDocument)System.Windows.Markup.XamlReader.Load(xmlReader);
            }
        }

        /// <summary>
        /// One factor for both axes keeps the page's aspect ratio; 1 is the initial, unscaled
        /// value.
        /// </summary>
        public void SetZoom(double zoomlevel)
        {
            this.XScrollTransformScale = zoomlevel;
            this.YScrollTransformScale = zoomlevel;
        }

        private string? fileName = string.Empty;
        public string? FileName
        {
            // Falls back to the last segment of FullPath when no name is set or it is empty; for
            // example, FullPath C:\fax\p1.tif with no name gives p1.tif.
            get => string.IsNullOrEmpty(fileName) ? Path.GetFileName(FullPath) : fileName;
            set
            {
                fileName = value;
            }
        }

        public string FullPath { get; set; }

        /// <summary>
        /// Public field: assigning it directly skips the change notification that the
        /// ThumbnailImage setter raises.
        /// </summary>
        public BitmapImage? thumbnailImage;
        public BitmapImage ThumbnailImage
        {
            get
            {
                return thumbnailImage;
            }

            set
            {
                thumbnailImage = value;
                OnPropertyChanged("ThumbnailImage");
            }
        }

        /// <summary>
        /// As with thumbnailImage, a direct write here bypasses the Image setter's notification.
        /// </summary>
        public BitmapImage? image;
        public BitmapImage Image
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }


        private double xScrollTransformScale = 1;
        public double XScrollTransformScale
        {
            get
            {
                return xScrollTransformScale;
            }

            set
            {
                xScrollTransformScale = value;
                OnPropertyChanged("XScrollTransformScale");
            }
        }

        private double yScrollTransformScale = 1;
        public double YScrollTransformScale
        {
            get
            {
                return yScrollTransformScale;
            }

            set
            {
                yScrollTransformScale = value;
                OnPropertyChanged("YScrollTransformScale");
            }
        }

        public string UniqueFileName { get; set; }

        public bool IsBlankPage { get; set; } = false;
        #endregion
        public int GetNextAnnotationNumber()
        {
            return ++annotationNumber;
        }

        public void SetImageSource()
        {
            try
            {
                // An image page loads only once: if Image is already set, nothing happens. The
                // cover-page branch depends only on Type and reloads on every call.
                if (Image == null && Type == PageType.Page)
                {
                    // Invoke runs the block synchronously on the UI dispatcher; exceptions inside
                    // it are logged by the inner catch and never reach the outer one.
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            Image = new BitmapImage();
                            Image.BeginInit();
                            // OnLoad decodes the whole file during EndInit, so the file is not
                            // held open after loading.
                            Image.CacheOption = BitmapCacheOption.OnLoad;
                            Image.UriSource = new Uri(FullPath, UriKind.RelativeOrAbsolute);
                            Image.CreateOptions = BitmapCreateOptions.None;
                            Image.EndInit();

                            if (Image != null)
                            {
                                // Freezing makes the bitmap read-only and usable across threads;
                                // the thumbnail is scaled to a tenth of each dimension and
                                // re-encoded as PNG into a standalone BitmapImage.
                                Image.Freeze();
                                ThumbnailImage = GetBitmapImageFromBitmapSource(ScaleBitmapSource(Image, 0.1, 0.1), new PngBitmapEncoder());
                                ThumbnailImage.Freeze();
                            }

                            // The second call overwrites the first, so Width and Height end up
                            // with the standard size computed for the thumbnail.
                            SetSizeOfImage(Image);
                            SetSizeOfImage(ThumbnailImage);
                        }
                        catch (Exception ex)
                        {
                            App.Current.LogHelper.WriteException(ex, ErrorSeverity.Error);
                        }
                    });
                }
                else if (Type == PageType.CoverPage)
                {
                    // Uses the private field, not the cloning property, so the loaded RTF replaces
                    // the stored document's content; a null document makes this throw, and the
                    // outer catch logs it.
                    TextRange range = new TextRange(document.ContentStart, document.ContentEnd);

                    using (FileStream fStream = new FileStream(FullPath, System.IO.FileMode.Open))
                    {
                        range.Load(fStream, System.Windows.DataFormats.Rtf);
                    }

                    // Rendered at 600 by 700 pixels, then scaled to a 60 by 70 thumbnail.
                    BitmapSource renderedContent = GenerateThumbnail(document, 600, 700);
                    ThumbnailImage = GetBitmapImageFromBitmapSource(ScaleBitmapSource(renderedContent, 0.1, 0.1), new PngBitmapEncoder());
                    ThumbnailImage.Freeze();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Renders a copy of the document off-screen into a bitmap of exactly width by height
        /// pixels; logs and returns null on any failure.
        /// </summary>
        private BitmapSource GenerateThumbnail(FlowDocument doc, int width, int height)
        {
            try
            {
                // The document is copied before hosting because a FlowDocument can have only one
                // parent, and the copy leaves the original free to stay hosted elsewhere.
                string content = System.Windows.Markup.XamlWriter.Save(doc);
                FlowDocument clonedContent;
                using (StringReader stringReader = new StringReader(content))
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                    clonedContent = (FlowDocument)System.Windows.Markup.XamlReader.Load(xmlReader);

                var dv = new FlowDocumentScrollViewer
                {
                    Document = clonedContent,
                    Width = width,
                    Height = height,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
                };
                // The viewer is never added to a visual tree, so Measure and Arrange must be
                // called by hand; without layout it would render blank.
                dv.Measure(new Size(width, height));
                dv.Arrange(new Rect(0, 0, width, height));

                // At 96 DPI one device-independent unit equals one pixel, so the bitmap size
                // matches the viewer size.
                var bitmap = new RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                bitmap.Render(dv);

                return bitmap;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                return null;
            }
        }

        /// <summary>
        /// Wraps the source in a TransformedBitmap; with the default 0.1 factors a 600 by 700
        /// source becomes 60 by 70. Logs and returns null if the transform cannot be set up.
        /// </summary>
        public BitmapSource ScaleBitmapSource(BitmapSource image, double xScaleFactor = 0.1, double yScaleFactor = 0.1)
        {
            try
            {
                ScaleTransform scaleTransform = new ScaleTransform(xScaleFactor, yScaleFactor);

                TransformedBitmap transformedBitmap = new TransformedBitmap();
                transformedBitmap.BeginInit();
                transformedBitmap.Source = image;
                transformedBitmap.Transform = scaleTransform;
                transformedBitmap.EndInit();

                return transformedBitmap;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                return null;
            }
        }

        /// <summary>
        /// Re-encodes a BitmapSource with the given encoder and decodes the bytes into a
        /// BitmapImage that is independent of the source object.
        /// </summary>
        public BitmapImage GetBitmapImageFromBitmapSource(BitmapSource source, BitmapEncoder encoder)
        {
            try
            {
                var image = new BitmapImage();

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    var frame = System.Windows.Media.Imaging.BitmapFrame.Create(source);
                    encoder.Frames.Add(frame);
                    encoder.Save(memoryStream);

                    // Save leaves the position at the end of the stream; without rewinding, the
                    // decoder would find no data.
                    memoryStream.Position = 0;

                    image.BeginInit();
                    image.StreamSource = memoryStream;
                    // OnLoad makes EndInit read the whole stream, which is why the stream can be
                    // closed and disposed right after.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.CreateOptions = BitmapCreateOptions.None;
                    image.EndInit();

                    memoryStream.Close();
                    memoryStream.Dispose();
                    encoder.Frames.Clear();
                }

                return image;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, ErrorSeverity.Error);
                return null;
            }
        }
    }
}
