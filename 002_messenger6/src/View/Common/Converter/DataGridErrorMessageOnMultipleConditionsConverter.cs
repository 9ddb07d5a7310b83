using messenger_6.ViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace messenger_6.View.Common.Converter
{
    /// <summary>
    /// Returns a resource key or message name string for the data grid; an empty string means no
    /// message is shown.
    /// </summary>
    public class DataGridErrorMessageOnMultipleConditionsConverter : IMultiValueConverter
    {
        /// <summary>
        /// This is multi value convertor using for show conditional dataGrid error message or not
        /// 3 condition that can cause showing data grif error message
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string dataGridErrorMessage = "";
            if (values != null)
            {
                // This condition check when we don't have any contact in data grid because of filter contact lust , passed values with length = 5
                if (values.Length == 5)
                {

                    
                    // Index 3 must be a UIElement and index 0 a bool, or these casts throw;
                    // keyboard focus inside it counts as hovering.
                    bool backIconIsOnHover = (bool)((UIElement)values[3]).IsKeyboardFocusWithin;

                    // If data grid has no Contact because of filter text
                    if ((!(bool)values[0] && (string)values[1] == string.Empty) && (values[2] != DependencyProperty.UnsetValue))
                    {
                        // A null or empty filter shows the message, and so does a non-empty one
                        // when index 4 is true.
                        if (((string)values[2] == string.Empty || (string)values[2] == null) || (((string)values[2] != string.Empty) && (bool)values[4]))
                        {
                            if (!backIconIsOnHover) {

                            return "NoDataExist";
                            }
                        }
                    }

                    // If data grid has no Contact because of filter text
                    if (((!(bool)values[0] && (string)values[1] == string.Empty) && (values[2] != DependencyProperty.UnsetValue) && ((string)values[2] != string.Empty)))
                    {
                        // Reached when index 4 is false, or when the back icon has focus, so a
                        // non-empty filter hides the message.
                        return "HideDataGridMSG";
                    }



                }
                // This condition check when we don't have any contact in data grid because of filter contact lust , passed values with length = 4
                if (values.Length == 4)
                {
                    // In the four-value form index 2 is an AddressBookViewModel rather than filter
                    // text.
                    bool backIconIsOnHover = (bool)((UIElement)values[3]).IsKeyboardFocusWithin;

                    // If data grid has no Contact and also we have text in text box (This condition should be check after !is recent contact)
                    // For example after searching something on dataGrid
                    if (!(bool)values[0] && (string)values[1] != string.Empty)
                    {
                        // Checked before the focus case, so a search with no results always
                        // reports NoSearchResult.
                        return "NoSearchResult";
                    }
                    else if (((!(bool)values[0] && (string)values[1] == string.Empty) && (values[2] != null)) && backIconIsOnHover)
                    {

                            (values[2] as AddressBookViewModel).SearchContactText = "";
                       // Clears the view model's search text from inside a conversion, which
                       // changes bound state as a side effect.
                       return "";
                        }

                }
            }
 
            return dataGridErrorMessage;
         }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
