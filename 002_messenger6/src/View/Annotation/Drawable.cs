/*
 * Shows annotations as WPF controls on a page canvas and keeps each one's place and size tied to
 * its annotation. Drawable holds the shared state: the annotation, the start point of a mouse
 * drawing, and a binding setup that runs once at the first Loaded event. After that setup,
 * Canvas.Left, Canvas.Top, Width and Height follow the annotation both ways. Drawing with the
 * mouse calls DrawStart, then DrawPoint for each move, then DrawEnd, and MoveBy shifts a placed
 * drawable. Subclasses choose what is shown, load and drop their content in LoadUnloadDrawable,
 * and paint themselves into export images in RenderToDrawingContext.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace messenger_6.View.Annotation
{
    /// <summary>
    /// The shown form of one annotation on a page's DrawingCanvas. Its place and size are bound
    /// two way to the annotation (Canvas.Left/Top to XPosition/YPosition, Width/Height), so moving
    /// or drawing it changes the annotation. DrawnShape is what it shows.
    /// </summary>
    public abstract class Drawable : ContentControl, IDisposable
    {
        /// <summary>
        /// Defaults to false; SignatureDrawable sets it to true when it is created for a new
        /// signature.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(Drawable), new PropertyMetadata(false));
        public static readonly DependencyProperty IsPrintingProperty = DependencyProperty.Register(nameof(IsPrinting), typeof(bool), typeof(Drawable), new PropertyMetadata(false));
        public static readonly DependencyProperty CanResizeProperty = DependencyProperty.Register(nameof(CanResize), typeof(bool), typeof(Drawable), new PropertyMetadata(true));

        /// <summary>
        /// The model object that the bindings read from and write to; it is set once in the
        /// constructor.
        /// </summary>
        protected readonly Model.Annotation annotation;
        protected double xscaleToApply;
        protected double yscaleToApply;
        /// <summary>
        /// Corner where the current mouse drawing began; DrawPoint measures the rectangle from this
        /// point.
        /// </summary>
        private Point drawStartPoint;
        /// <summary>
        /// Guards the Loaded handler: Loaded can fire again each time the control re-enters the
        /// visual tree, but the bindings must be set only once.
        /// </summary>
        private bool bindingsInitialized;

        protected Drawable(Model.Annotation annotation)
        {
            this.annotation = annotation;
            // Bindings wait for Loaded instead of being set here. That way a subclass constructor
            // has already set its own fields, such as isThumbnail in EditableStampDrawable, before
            // its InitializeBindings override runs.
            Loaded += (sender, e) =>
            {
                if (!bindingsInitialized)
                {
                    bindingsInitialized = true;
                    InitializeBindings();
                }
            };
        }

        public Model.Annotation Annotation => annotation;

        public UIElement DrawnShape
        {
            get { return Content as UIElement; }
            set { Content = value; }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsPrinting
        {
            get { return (bool)GetValue(IsPrintingProperty); }
            set { SetValue(IsPrintingProperty, value); }
        }

        public bool CanResize
        {
            get { return (bool)GetValue(CanResizeProperty); }
            set { SetValue(CanResizeProperty, value); }
        }

        public double Left
        {
            // Canvas.GetLeft returns NaN while no left is set; that reads as 0, so the arithmetic
            // in DrawPoint and MoveBy stays finite.
            get { double left = Canvas.GetLeft(this); return double.IsNaN(left) ? 0 : left; }
            set { Canvas.SetLeft(this, value); }
        }

        public double Top
        {
            get { double top = Canvas.GetTop(this); return double.IsNaN(top) ? 0 : top; }
            set { Canvas.SetTop(this, value); }
        }

        public virtual bool Contains(Point point)
        {
            // Hit test against the control's box; a point on the edge counts as inside.
            return new Rect(Left, Top, Width, Height).Contains(point);
        }

        /// <summary>
        /// Places the drawable for the page's current zoom.
        /// </summary>
        public abstract void ArrangeDrawable(double xScale, double yScale);

        /// <summary>
        /// Loads what the drawable shows when its page is loaded and lets go of it when not.
        /// </summary>
        public virtual void LoadUnloadDrawable(bool isLoaded)
        {
        }

        /// <summary>
        /// Draws the annotation into a page image (export and print).
        /// </summary>
        public virtual void RenderToDrawingContext(DrawingContext drawingContext)
        {
        }

        /// <summary>
        /// Lets go of what the drawable loaded (image streams) once it has left the canvas.
        /// </summary>
        public void Dispose()
        {
            // Unloading is the only cleanup, so a subclass that loads nothing needs no override.
            LoadUnloadDrawable(false);
        }

        public void DrawStart(Point point)
        {
            drawStartPoint = point;
            // Only the corner is placed here; the first DrawPoint sets the size.
            Left = point.X;
            Top = point.Y;
        }

        public void DrawPoint(Point point)
        {
            // The rectangle always spans from the start point to the pointer, whichever way the
            // mouse goes. For example, start (50, 80) and pointer (20, 100) give Left 20, Top 80,
            // Width 30 and Height 20.
            Left = Math.Min(drawStartPoint.X, point.X);
            Top = Math.Min(drawStartPoint.Y, point.Y);
            Width = Math.Abs(point.X - drawStartPoint.X);
            Height = Math.Abs(point.Y - drawStartPoint.Y);
        }

        public void DrawEnd(Point point)
        {
            // The last point sizes the shape like any move, so a release at the start point leaves
            // Width and Height at 0.
            DrawPoint(point);
        }

        /// <summary>
        /// Moves by the given deltas, which are start minus current pointer position.
        /// </summary>
        public void MoveBy(double deltaX, double deltaY)
        {
            // Subtracting start minus current moves the shape with the pointer: a drag from x 100
            // to x 110 gives deltaX -10, so Left grows by 10. Once bound, the new Left and Top
            // reach XPosition and YPosition.
            Left -= deltaX;
            Top -= deltaY;
        }

        public Size GetActualSize()
        {
            // ActualWidth and ActualHeight are 0 until layout has run, so the set Width and Height
            // are used until then.
            return new Size(ActualWidth > 0 ? ActualWidth : Width, ActualHeight > 0 ? ActualHeight : Height);
        }

        protected virtual void InitializeBindings()
        {
            // With TwoWay, each change to Left, Top, Width or Height from drawing or moving
            // reaches the annotation, and changes on the annotation move the control. Setting a
            // binding replaces any local value, so positions set before Loaded give way to the
            // annotation's values.
            SetBinding(Canvas.LeftProperty, new Binding(nameof(Model.Annotation.XPosition)) { Source = annotation, Mode = BindingMode.TwoWay });
            SetBinding(Canvas.TopProperty, new Binding(nameof(Model.Annotation.YPosition)) { Source = annotation, Mode = BindingMode.TwoWay });
            SetBinding(WidthProperty, new Binding(nameof(Model.Annotation.Width)) { Source = annotation, Mode = BindingMode.TwoWay });
            SetBinding(HeightProperty, new Binding(nameof(Model.Annotation.Height)) { Source = annotation, Mode = BindingMode.TwoWay });
        }

        protected FormattedText GetFormattedText()
        {
            // Missing text draws as empty and a missing font family falls back to Calibri Light. A
            // font size of 0 or less uses the control's own FontSize, and PixelsPerDip matches the
            // text to this element's display DPI.
            return new FormattedText(
                annotation.Text ?? string.Empty,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(new FontFamily(annotation.FontFamily ?? "Calibri Light"), annotation.IsItalic ? FontStyles.Italic : FontStyles.Normal, annotation.IsBold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal),
                annotation.FontSize > 0 ? annotation.FontSize : FontSize,
                Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }

    /// <summary>
    /// A drawable drawn as a rectangle (the crop frame).
    /// </summary>
    public abstract class RectangleBaseDrawable : Drawable
    {
        protected RectangleBaseDrawable(Model.Annotation annotation) : base(annotation)
        {
            // A 1-pixel blue frame with a faint fill (alpha 0x20 of 0xFF), so the page under the
            // frame stays visible.
            DrawnShape = new Border { BorderBrush = Brushes.DodgerBlue, BorderThickness = new Thickness(1), Background = new SolidColorBrush(Color.FromArgb(0x20, 0x1E, 0x90, 0xFF)) };
        }
    }

    /// <summary>
    /// A signature image placed on the page.
    /// </summary>
    public class SignatureDrawable : Drawable
    {
        /// <summary>
        /// Stretch.Fill makes the image fill the drawable's whole box, so resizing can change the
        /// signature's proportions.
        /// </summary>
        private readonly Image image = new Image { Stretch = Stretch.Fill };

        public SignatureDrawable(Model.Annotation annotation, bool isNew) : base(annotation)
        {
            DrawnShape = image;
            // When isNew is false, the signature starts unselected.
            IsSelected = isNew;
        }

        /// <summary>
        /// Nothing to do here: place and size come from the bindings to the annotation.
        /// </summary>
        public override void ArrangeDrawable(double xScale, double yScale)
        {
        }

        public override void LoadUnloadDrawable(bool isLoaded)
        {
            if (!isLoaded)
            {
                // Dropping the source lets go of the image while the page is not loaded.
                image.Source = null;
                return;
            }
            // The image is read again on each load, so the file must still be at FilePath.
            image.Source = App.Current.FileUtility.ImageFromFile(annotation.FilePath, false);
            // a new signature takes the size of its image
            if (annotation.Width == 0 && image.Source is BitmapSource source)
            {
                // BitmapSource Width and Height are in device-independent units, so a signature
                // saved by CreateSignatureView at 96 DPI keeps its pixel size, for example 121 by
                // 41.
                annotation.Width = source.Width;
                annotation.Height = source.Height;
            }
        }

        public override void RenderToDrawingContext(DrawingContext drawingContext)
        {
            // Source is null while the drawable is unloaded, and then nothing is drawn.
            if (image.Source != null)
            {
                // Draws in the same box the control covers on the canvas, in canvas coordinates.
                drawingContext.DrawImage(image.Source, new Rect(new Point(Left, Top), new Size(Width, Height)));
            }
        }
    }

    /// <summary>
    /// A text stamp whose text can be typed in place; on a thumbnail it is shown only.
    /// </summary>
    public class EditableStampDrawable : StampDrawable
    {
        /// <summary>
        /// Read in InitializeBindings, which runs only after Loaded, so the constructor has set it
        /// by then.
        /// </summary>
        private readonly bool isThumbnail;

        public EditableStampDrawable(Model.Annotation annotation, bool isThumbnail) : base(annotation)
        {
            this.isThumbnail = isThumbnail;
        }

        protected override void InitializeBindings()
        {
            // A thumbnail keeps DrawnShape as it is and takes no typing.
            if (!isThumbnail)
            {
                TextBox textBox = new TextBox { TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, Background = Brushes.Transparent };
                // PropertyChanged pushes each keystroke into Text at once, instead of waiting
                // until the box loses focus.
                textBox.SetBinding(TextBox.TextProperty, new Binding(nameof(Model.Annotation.Text)) { Source = annotation, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                // One way only: the box follows the annotation's font size but never writes it.
                textBox.SetBinding(TextBox.FontSizeProperty, new Binding(nameof(Model.Annotation.FontSize)) { Source = annotation });
                DrawnShape = textBox;
            }
            // The position and size bindings apply in both cases.
            base.InitializeBindings();
        }
    }
}
