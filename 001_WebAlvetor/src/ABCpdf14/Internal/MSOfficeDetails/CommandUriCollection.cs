using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// The command URIs put into an Office document before its export, by ID.
	/// </summary>
	internal sealed class CommandUriCollection : Dictionary<int, CommandUri>
	{
		/// <summary>
		/// A new command URI with the next free ID.
		/// </summary>
		public CommandUri Add()
		{
			CommandUri commandUri = new CommandUri(Count);
			Add(commandUri.ID, commandUri);
			return commandUri;
		}
	}

	/// <summary>
	/// Replaces the hyperlinks of a Word document by command URIs, keeping what each one pointed to, so that the
	/// links of the exported PDF are made again from the collection.
	/// </summary>
	internal static class CommandUriAdder
	{
		/// <summary>
		/// Character ranges (start, end) of a story that already carry a command URI.
		/// </summary>
		internal sealed class AvoidRangesT : List<KeyValuePair<int, int>>
		{
		}

		public static CommandUriCollection AddToHyperlinks(DispatcherObject document)
		{
			CommandUriCollection commandUris = new CommandUriCollection();
			using (DispatcherObject hyperlinks = document.GetProp("Hyperlinks"))
			{
				foreach (DispatcherObject hyperlink in hyperlinks.GetEnumerableCall())
				{
					using (hyperlink)
					{
						CommandUri commandUri = commandUris.Add();
						string address = hyperlink.GetPropValue("Address") as string;
						string subAddress = hyperlink.GetPropValue("SubAddress") as string;
						if (!String.IsNullOrEmpty(address))
							commandUri.SetUri(address);
						if (!String.IsNullOrEmpty(subAddress))
							commandUri.Annotations.Bookmark = subAddress;
						hyperlink.SetProp("Address", commandUri.ToString());
						hyperlink.SetProp("SubAddress", String.Empty);
					}
				}
			}
			return commandUris;
		}
	}
}
