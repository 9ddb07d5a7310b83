using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// Holds a group of text fragments that belong together (on a common horizontal line).
	/// </summary>
	[Category("Component"), Description("A group of text fragments that belong together."), DebuggerDisplay("Text = {Text}")]
	public sealed class TextGroup {
		#region member variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]List<TextFragment> fTextFragments = new List<TextFragment>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]string fText = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]XRect fRect = new XRect();
		#endregion
		#region private
		internal TextGroup() {
		}
		#endregion
		#region public
		/// <summary>
		/// PageID identifies the physical page on which the text group resides.
		/// </summary>
		public int PageID {
			get {
				return TextFragments.Count > 0 ? this.TextFragments[0].PageID : 0;
			}
		}

		/// <summary>
		/// Holds the location of the text group (in view coordinates).
		/// </summary>
		public XRect Rect {
			get {
				return this.fRect;
			}
		}

		/// <summary>
		/// Retrieves the text of the text group.
		/// </summary>
		public string Text {
			get {
				return fText;
			}
		}

		/// <summary>
		/// Retrieves a list of the text fragments that make up the text group.
		/// </summary>
		public IList<TextFragment> TextFragments {
			get {
				return fTextFragments;
			}
		}
		#endregion
		#region internal
		/// <summary>
		/// The join string goes before the fragment, so the first fragment should be given None to
		/// avoid a leading separator.
		/// </summary>
		internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar) {
			TextFragments.Add(fragment);
			fText += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
			// The group rect only grows. Each fragment's Rect is computed on first use and cached.
			this.fRect.Union(fragment.Rect);
		}
		#endregion
	}
}
