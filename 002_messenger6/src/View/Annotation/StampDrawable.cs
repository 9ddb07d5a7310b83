/*
 * Displays and renders one stamp annotation: either an image loaded from the annotation's file
 * path, or text whose content and style are bound to the annotation. Text and custom stamps show a
 * wrapping TextBlock inside a Border from construction on. Image stamps get their Image as the
 * drawn shape only when LoadUnloadDrawable(true) runs, and release their file streams on
 * LoadUnloadDrawable(false). InitializeBindings ties the TextBlock to the annotation, and a nested
 * converter turns the style flags into WPF font values. RenderToDrawingContext draws the same
 * content onto a DrawingContext, outside the visual tree.
 */
using messenger_6.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace messenger_6.View.Annotation
{
    [TemplatePart(Name = "PART_DisplayText", Type = typeof(TextBlock))]
    public class StampDrawable : Drawable
    {
        #region MaintainAspectRatioProperty

        /// <summary>
        /// Registered with a default of false; image stamps switch it to true once loaded, and
        /// other stamps keep the default unless it is set elsewhere.
        /// </summary>
        public static readonly DependencyProperty MaintainAspectRatioProperty =
            DependencyProperty.Register(
                nameof(MaintainAspectRatio),
                typeof(bool),
                typeof(StampDrawable),
                new PropertyMetadata(false)
            );

        public bool MaintainAspectRatio
        {
            get { return (bool)GetValue(MaintainAspectRatioProperty); }
            set { SetValue(MaintainAspectRatioProperty, value); }
        }

        #endregion MaintainAspectRatioProperty

        #region fields

        private readonly Image img;
        /// <summary>
        /// A second reference to the loaded bitmap, kept so that unloading can close its stream as
        /// well as the one behind img.Source.
        /// </summary>
        private BitmapImage processedImage;

        private readonly TextBlock textBlock;
        private readonly Border border;

        /// <summary>
        /// Taken from the template in OnApplyTemplate; it stays null when the template has no
        /// PART_DisplayText or that part is not a TextBlock.
        /// </summary>
        private TextBlock displayTextBlock;
        private FileUtility FileUtility;
        #endregion fields

        #region constructor

        public StampDrawable(Model.Annotation annotation) : base(annotation)
        {
            // The image starts unstretched and is switched to Fill when LoadUnloadDrawable(true)
            // loads a file.
            img = new Image() { Stretch = Stretch.None };
            textBlock = new TextBlock() { IsEnabled = true, TextWrapping = TextWrapping.Wrap };
            border = new Border();

            this.FileUtility = App.Current.FileUtility;
            FontSize = 20;

            // Only text-like stamps get a shape here; image stamps have none until
            // LoadUnloadDrawable(true) assigns the Image.
            if (annotation.Type == StampType.Text || annotation.Type == StampType.Custom)
            {
                border.Child = textBlock;
                this.DrawnShape = border;
            }

            // The minimum width follows the annotation's proportions: a 200 by 100 stamp has ratio
            // 2, so a MinHeight of 30 gives a MinWidth of 60.
            double ratio = annotation.Width / annotation.Height;

            MinHeight = 30;
            MinWidth = MinHeight * ratio;

            Loaded += StampDrawable_Loaded;
        }

        private void StampDrawable_Loaded(object sender, RoutedEventArgs e)
        {
            // Image stamps lock their proportions once they are in the visual tree; other types
            // keep the default of false.
            if (annotation.Type == StampType.Image)
            {
                MaintainAspectRatio = true;
            }
        }
        #endregion constructor

        #region overloads

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            displayTextBlock = GetTemplateChild("PART_DisplayText") as TextBlock;

            // A scale recorded before the template existed is applied once here, then both values
            // go back to zero so that a later template application does not apply it again.
            if (xscaleToApply > 0 || yscaleToApply > 0)
            {
                ArrangeDrawable(xscaleToApply, yscaleToApply);

                xscaleToApply = 0;
                yscaleToApply = 0;
            }
        }

        protected override void InitializeBindings()
        {
            // Image stamps get no text bindings; only the base bindings apply to them.
            if (Annotation.Type == StampType.Text || Annotation.Type == StampType.Custom)
            {
                // Text, font family and font size are two-way and update the source on every
                // change, so edits made in the TextBlock reach the annotation at once.
                Binding textBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.Text)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                textBlock.SetBinding(TextBlock.TextProperty, textBinding);

                Binding fontFamilyBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.FontFamily)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamilyBinding);

                Binding fontSizeBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.FontSize)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                textBlock.SetBinding(TextBlock.FontSizeProperty, fontSizeBinding);

                // Bold and italic are one-way because the converter cannot convert back; the
                // parameter chooses which kind of WPF value comes out.
                Binding fontWeightBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.IsBold)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.OneWay,
                    Converter = new StyleConverter(),
                    ConverterParameter = "Bold",
                };
                textBlock.SetBinding(TextBlock.FontWeightProperty, fontWeightBinding);

                Binding fontStyleBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.IsItalic)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.OneWay,
                    Converter = new StyleConverter(),
                    ConverterParameter = "Italic",
                };
                textBlock.SetBinding(TextBlock.FontStyleProperty, fontStyleBinding);

                Binding strikeThroughBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.IsStrikeThrough)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                Binding underlineBinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.IsUnderLine)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                // Both decoration flags feed one TextDecorations value, and the order underline,
                // strike-through is the order StyleConverter receives them in.
                MultiBinding multiBinding = new MultiBinding { Converter = new StyleConverter() };

                multiBinding.Bindings.Add(underlineBinding);
                multiBinding.Bindings.Add(strikeThroughBinding);

                textBlock.SetBinding(TextBlock.TextDecorationsProperty, multiBinding);

                Binding textAlignmentbinding = new Binding
                {
                    Source = Annotation,
                    Path = new PropertyPath(nameof(Annotation.Justification)),
                    NotifyOnSourceUpdated = true,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };

                textBlock.SetBinding(TextBlock.TextAlignmentProperty, textAlignmentbinding);
            }

            base.InitializeBindings();
        }

        /// <summary>
        /// Hit test on the drawable's bounds with the edges included: with Left 10 and Width 50, X
        /// from 10 to 60 counts as inside, provided Y also lies between Top and Top + Height.
        /// </summary>
        public override bool Contains(Point point)
        {
            return (point.X >= Left && point.X <= Left + Width && point.Y >= Top && point.Y <= Top + Height);
        }

        public override void ArrangeDrawable(double xScale, double yScale)
        {
        }

        public override void LoadUnloadDrawable(bool isLoaded)
        {
            // Only image stamps hold file streams, so text and custom stamps ignore loading and
            // unloading.
            if (annotation.Type != StampType.Image)
            {
                return;
            }

            if (!isLoaded)
            {
                // Clear up image source, possibly unlocking the image file for deletion
                if (img.Source is BitmapImage bitmapImage)
                {
                    // Closing, disposing and then clearing StreamSource releases the stream that
                    // the bitmap was read from.
                    if (bitmapImage.StreamSource != null)
                    {
                        bitmapImage.StreamSource.Close();
                        bitmapImage.StreamSource.Dispose();
                        bitmapImage.StreamSource = null;
                    }
                }

                // While processedImage is still the same object shown in img, its StreamSource was
                // already cleared above, so the null check skips it.
                if (processedImage != null)
                {
                    if (processedImage.StreamSource != null)
                    {
                        processedImage.StreamSource.Close();
                        processedImage.StreamSource.Dispose();
                        processedImage.StreamSource = null;
                    }
                }
                return;
            }

            // Loading makes the Image the drawn shape and stretches it to fill the drawable,
            // whatever the file's pixel size.
            this.img.Source = this.FileUtility.ImageFromFile(this.annotation.FilePath, false);
            this.DrawnShape = this.img;
            img.Stretch = Stretch.Fill;

            // The cast requires ImageFromFile to return a BitmapImage; any other ImageSource
            // throws InvalidCastException here.
            this.processedImage = (BitmapImage)this.img.Source;
        }

        public override void RenderToDrawingContext(DrawingContext drawingContext)
        {
            if (annotation.Type == StampType.Image)
            {
                // Image stamps draw into the drawable's current Left, Top, Width and Height box,
                // so the output matches the size shown on screen.
                Rect rect = new Rect(new Point(Left, Top), new Size(Width, Height));
                drawingContext.DrawImage(img.Source, rect);
            }
            else
            {
                // Text that is empty or only whitespace draws nothing.
                if (string.IsNullOrWhiteSpace(Annotation.Text))
                    return;
                FormattedText formattedText = GetFormattedText();
                // The text wraps within the annotation's stored size; if its measured width comes
                // out as zero, the limits are widened to a 500 by 60 box before drawing.
                formattedText.MaxTextWidth = annotation.Width;
                formattedText.MaxTextHeight = annotation.Height;
                if(formattedText.Width == 0)
                {
                    formattedText.MaxTextWidth = 500;
                    formattedText.MaxTextHeight = 60;
                }
                // Text is placed at the annotation's XPosition and YPosition, not at Left and Top
                // as image stamps are.
                drawingContext.DrawText(formattedText, new Point(annotation.XPosition, annotation.YPosition));
            }
        }
        #endregion overloads

        #region converter

        /// <summary>
        /// Turns the annotation's style flags into the text's values: IsBold (parameter "Bold")
        /// into a FontWeight, IsItalic (parameter "Italic") into a FontStyle, and underline and
        /// strike-through into one TextDecorations value.
        /// </summary>
        private sealed class StyleConverter : IValueConverter, IMultiValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Null or non-boolean input counts as false, and any parameter other than
                // "Italic", including "Bold", yields a FontWeight.
                bool on = value is bool flag && flag;
                if ("Italic".Equals(parameter))
                    return on ? FontStyles.Italic : FontStyles.Normal;
                return on ? FontWeights.Bold : FontWeights.Normal;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The single-value bindings that use this converter are OneWay, so they never call
                // this.
                throw new NotSupportedException();
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                TextDecorationCollection decorations = new TextDecorationCollection();
                // Index 0 is underline and index 1 is strike-through, in the order the bindings
                // were added; with both flags on the collection holds both, and with neither it is
                // empty.
                if (values[0] is bool underline && underline)
                    decorations.Add(TextDecorations.Underline);
                if (values[1] is bool strikeThrough && strikeThrough)
                    decorations.Add(TextDecorations.Strikethrough);
                return decorations;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        #endregion converter
    }

}
