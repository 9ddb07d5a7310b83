/*
 * Value converter usable inline in XAML, since ProvideValue returns itself. A null value yields
 * DependencyProperty.UnsetValue, so the binding falls back to its fallback value. Any other value
 * is cast to AttachmentType, and null is returned.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace messenger_6.View.Common.Converter
{
    public class TextToImageSourceConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter,
        CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // The cast throws when the value is not an AttachmentType.
            var attachmentType = (AttachmentType)values;
            return null;
        }
        public object ConvertBack(object value, Type targetTypes, object parameter,
        CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
