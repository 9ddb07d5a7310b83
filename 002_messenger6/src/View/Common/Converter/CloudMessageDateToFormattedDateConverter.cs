/*
 * Reformats message date text from two bound values: values[0] holds a date followed by
 * space-separated parts such as a time, and values[1] holds the exact format for the date part.
 * Slash-separated date components are padded to two digits and parsed, then rebuilt as month
 * without a leading zero, two-digit day and four-digit year, with the remaining parts appended.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;


namespace messenger_6.View.Common.Converter
{ 
[ValueConversion(typeof(String), typeof(string))]
     public class CloudMessageDateToFormattedDateConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values, or a null in either slot, yields an empty string.
            if (values == null || values.Length < 2 || values[0] == null || values[1] == null)
            {
                return string.Empty;
            }
            string DateFormate = values[1].ToString();
            String[] messageDateString = values[0].ToString().Split(" ");
            // For "3/7/2021 10:15 AM" with format "MM/dd/yyyy", the pieces 3, 7 and 2021 become
            // 03, 07 and 2021.
            String[] datetemp = messageDateString[0].Split("/");

            for (int i = 0; i < datetemp.Length; i++)
            {
                if (datetemp[i].Length == 1)
                {
                    datetemp[i] = "0" + datetemp[i];
                }
            }

            messageDateString[0] = string.Join("/", datetemp);
                // ParseExact throws a FormatException when the padded date does not match the
                // given format.
                DateTime parsedMessageDate = DateTime.ParseExact(messageDateString[0], DateFormate, CultureInfo.InvariantCulture);
            // Converting through int drops the leading zero, so 03 becomes 3, while the day keeps
            // 07, giving "3/07/2021 10:15 AM".
            int month = System.Convert.ToInt32(parsedMessageDate.ToString("MM"));
            string day = parsedMessageDate.ToString("dd");

            string NewDisplayString = month + "/" + day + "/" + parsedMessageDate.Year.ToString() + " ";
            // Tokens after the date are rejoined with single spaces; the trailing space is trimmed
            // on return.
            for (int i = 1; i < messageDateString.Length; i++)
            {
                NewDisplayString = NewDisplayString + messageDateString[i] + " ";
            }
            
            return NewDisplayString.TrimEnd();

        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
       
    

}
