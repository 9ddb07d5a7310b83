/*
 * One error entry: a code, the element it concerns, separate developer and user messages, and a
 * more-info string. With no access modifier, the class is internal to its assembly.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Windows.Controls;

namespace messenger_6.Model
{
    class ErrorModel
    {
        public string error_code { get; set; }
        public string element_name { get; set; }
        public string developer_message { get; set; }
        public string user_message { get; set; }
        public string more_info { get; set; }

    }
}
