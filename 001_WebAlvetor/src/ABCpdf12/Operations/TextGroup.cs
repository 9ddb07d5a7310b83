using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Operations {

    /// <summary>
    /// A group of text fragments that belong together.
    /// </summary>
    [Category("Component")]
    [Description("A group of text fragments that belong together.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextGroup {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextFragment> fragments = new List<TextFragment>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect rect = new XRect();

        internal TextGroup() {
        }

        /// <summary>
        /// The page ID.
        /// </summary>
        public int PageID {
            get {
                if (TextFragments.Count <= 0)
                    return 0;
                return TextFragments[0].PageID;
            }
        }

        /// <summary>
        /// The bounding rectangle in the page.
        /// </summary>
        public XRect Rect {
            get { return rect; }
        }

        /// <summary>
        /// The actual text of this group.
        /// </summary>
        public string Text { get { return text; } }

        /// <summary>
        /// The text fragments in this group.
        /// </summary>
        public IList<TextFragment> TextFragments { get { return fragments; } }

        /// <summary>
        /// Join type is relative to the previously added fragment. Rect.Union grows the group rect
        /// in place.
        /// </summary>
        internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar) {
            TextFragments.Add(fragment);
            // The text is rebuilt by string concatenation on every add, so cost grows with the
            // group size.
            text += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
            Rect.Union(fragment.Rect);
        }
    }
}
