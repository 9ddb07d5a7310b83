using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Operations
{
    [Category("Component")]
    [Description("A group of text fragments that belong together.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextGroup
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextFragment> textFragments = new List<TextFragment>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect rect = new XRect();

        internal TextGroup() { }

        /// <summary>
        /// Gets an identifier for the page the text group belongs to. 
        /// </summary>
        public int PageID
        {
            get
            {
                return (this.textFragments.Count > 0) ? this.textFragments[0].PageID : 0;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding rectangle of the text fragments in the point coordinate system.
        /// </summary>
        public XRect Rect
        {
            get
            {
                return this.rect;
            }
        }

        /// <summary>
        /// Gets the text string encapsulated by the text group.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="TextFragment"/> objects that belong to the text group.
        /// </summary>
        public IList<TextFragment> TextFragments
        {
            get
            {
                return this.textFragments;
            }
        }

        /// <summary>
        /// Text and bounding rect are built up as fragments are added, so fragments must be added
        /// in reading order.
        /// </summary>
        internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar)
        {
            TextFragments.Add(fragment);
            this.text += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
            this.rect.Union(fragment.Rect);
        }
    }
}
