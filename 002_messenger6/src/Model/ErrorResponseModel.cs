/*
 * An error reply body: a correlation id together with its list of ErrorModel entries.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Collections.Generic;
using System.Windows.Controls;

namespace messenger_6.Model
{
    class ErrorResponseModel
    {
		public string correlation_id { get; set; }
		public List<ErrorModel> errors { get; set; }
	}
}
