/*
 * Turns a DateTime into display text: month without a leading zero, two-digit day, four-digit year
 * and the short time. When the parameter is null or true, a date that falls on today shows only
 * its time. As a markup extension it returns itself, so XAML can use it inline.
 */
using messenger_6.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace messenger_6.View.Common.Converter
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateToFormattedDateConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        object IValueConverter.Convert(object value, Type typetarget, object parameter, CultureInfo culture)
        {
            // A null or non-DateTime value yields an empty string.
            if (!(value is DateTime))
            {
                return string.Empty;
            }

            DateTime date = (DateTime)value;


            // Two-digit-year form is used only to compare against today's date.
            string formattedDateString = date.ToString("MM/dd/yy");

            int month = System.Convert.ToInt32(date.ToString("MM"));
            string day = date.ToString("dd");


            // A null parameter counts as true; otherwise Convert.ToBoolean decides, so "False"
            // turns off the today check and a value it cannot convert throws.
            if (parameter == null ? true : System.Convert.ToBoolean(parameter))
            {
                // A date that falls on today shows only its short time.
                if (formattedDateString.Equals(DateTime.Now.ToString("MM/dd/yy")))
                    return date.ToShortTimeString();
                // Other dates show with their own year; for example, 03/07/21
                // 14:05 shows as 3/07/2021 plus the short time.
                return month + "/" + day + "/" + date.Year.ToString() + " " + date.ToShortTimeString();
            }
            else
            {
                // Shows the full date even when the date is today.
                return month + "/" + day + "/" + date.Year.ToString() + " " + date.ToShortTimeString();
            }
        }

        /// <summary>
        /// Hands the value back unchanged.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type typetarget, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
