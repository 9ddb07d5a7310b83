using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// A TextGroup represents a collection of TextFragments that belong together. 
    /// 
    /// Use TextGroup to identify words which are made up of multiple characters, each appearing in a 
    /// separate TextFragment. A TextGroup is an element of the collection returned by Doc.TextGroups.
    /// </summary>
    /// <seealso cref="TextFragment"/>
    /// <seealso cref="TextGroup"/>
    /// <seealso cref="Doc.TextFragments"/>
    /// <seealso cref="Doc.TextGroups"/>
    [Category("Component")]
    [Description("A group of text fragments that belong together.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextGroup
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextFragment> m_TextFragments = new List<TextFragment>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_Text = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XRect m_Rect = new XRect();
        #endregion
        #region Constructors etc.

        internal TextGroup()
        {
        }
        #endregion
        #region Public Interface

        /// <summary>
        /// Gets the page ID for the page that this text group appears on.
        /// </summary>
        public int PageID
        {
            // An empty group reports page 0.
            get { return m_TextFragments.Count > 0 ? m_TextFragments[0].PageID : 0 ; }
        }

        /// <summary>
        /// Gets the rectangle that bounds this TextGroup.
        /// </summary>
        public XRect Rect
        {
            get { return m_Rect; }
        }

        /// <summary>
        /// Gets the text represented by the TextFragments in this TextGroup.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
        }

        /// <summary>
        /// Gets the collection of TextFragments in this TextGroup.
        /// </summary>
        public IList<TextFragment> TextFragments
        {
            get { return m_TextFragments; }
        }

		#endregion

		#region Private details...
		#region Internal Interface

        internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar)
        {
            TextFragments.Add(fragment);
            // The join string goes before the fragment text, so the first fragment should be added
            // with None.
            m_Text += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
            // The fragment rect is merged into the group rect in place.
            Rect.Union(fragment.Rect);
        }

		#endregion
		#endregion
	}
}
