using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Validation stack node.
	/// </summary>

	public class ValidationStackNode
	{
		#region Public Elements

		/// <summary>
		/// Create a new <see cref="ValidationStackNode" />.
		/// </summary>

		/// <param name="element">The element.</param>

		public ValidationStackNode(Element element)
		{
			SetElement(element);
			// An empty Entry and an Index of -1 mean no entry or index has been started yet;
			// GetStackTrace skips the entry part when Entry is empty.
			Entry = string.Empty;
			Index = -1;
		}

		#endregion

		#region Internal Features

		#endregion

		#region Public Features

		/// <summary>
		/// The element.
		/// </summary>

		public Element Element { get { return mElement; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Element mElement;
		private void SetElement(Element value) { mElement = value; }

		/// <summary>
		/// The Entry name.
		/// </summary>

		public string Entry
		{
			get { return mEntry; }
			set { mEntry = value; }
		}

		/// <summary>
		/// The Entry index.
		/// </summary>

		public int Index
		{
			get { return mIndex; }
			set { mIndex = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mEntry;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;

		#endregion
	}
}
