using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// A drop-down form field read from a Word document: its name, font size and entries (export value and
	/// display text).
	/// </summary>
	sealed class DropDownList
	{
		public string Name;
		public float FontSize;
		public List<KeyValuePair<string, string>> Entries = new List<KeyValuePair<string, string>>();
	}

	/// <summary>
	/// A comment to be made a PDF text annotation.
	/// </summary>
	sealed class Comment
	{
		public string Author;
		public string Text;
		public DateTime Date;
	}
}
