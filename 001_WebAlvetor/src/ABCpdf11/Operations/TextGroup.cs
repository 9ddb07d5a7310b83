using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Operations
{
  /// <summary>
  /// A group of text fragments that belong together.
  /// </summary>
  [Category("Component")]
  [Description("A group of text fragments that belong together.")]
  [DebuggerDisplay("Text = {Text}")]
  public sealed class TextGroup
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<TextFragment> _fragments = new List<TextFragment>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _text = String.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XRect _rect = new XRect();

    internal TextGroup()
    {
    }

    /// <summary>
    /// Gets the Id of the page this belongs to.
    /// </summary>
    public int PageID
    {
      get
      {
        // An empty group reports page 0.
        if (TextFragments.Count <= 0)
          return 0;

        return TextFragments[0].PageID;
      }
    }

    /// <summary>
    /// Gets the rectangle covered by this group.
    /// </summary>
    public XRect Rect
    {
      get { return _rect; }
    }

    /// <summary>
    /// Gets the text this group represents.
    /// </summary>
    public string Text
    {
      get { return _text; }
    }

    /// <summary>
    /// Gets the collection of TextFragments that make up this group.
    /// </summary>
    public IList<TextFragment> TextFragments
    {
      get { return _fragments; }
    }

    /// <summary>
    /// The join string goes before the fragment's text, so the first fragment should be added with
    /// JoinType.None to avoid a leading separator.
    /// </summary>
    internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar)
    {
      TextFragments.Add(fragment);
      _text += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
      // Rect is mutated in place, so it grows with every fragment added.
      Rect.Union(fragment.Rect);
    }
  }
}
