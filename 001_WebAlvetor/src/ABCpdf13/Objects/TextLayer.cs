/*
 * Exposes a page's text layer as properties, most of them read from the native mIndirectObject.
 * Character count, full text, start offset and next offset are fetched once and kept in nullable
 * fields. Line count, truncation, end position and the previous link are read again on every
 * access. The layout is built on demand as a TextOperation covering this layer, and the fragment
 * list is selected from it. Both stay cached until ClearTextOperation is called.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;

  using Operations;
  using WebAlvetor.ABCpdf14.Internal;

  [Category("Component"), Description("A multistyled text object appearing on a page.")]
  public class TextLayer : Layer, IEquatable<TextLayer>
  {
    /// <summary>
    /// This field and the three below are filled on first read by their properties and then reused;
    /// ClearTextOperation does not reset them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mCharacters;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string mFullText;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mTextStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mTextNext;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TextOperation mTextOp;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IList<TextFragment> mTextFragments;

    internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects)
    {
    }

    [Category("Settings"), Description("Test whether the two TextLayers are the same.")]
    public bool Equals(TextLayer other)
    {
      // Defers entirely to the base class comparison; none of the cached text fields take part.
      return base.Equals(other);
    }

    [Category("Settings"), Description("The number of characters appearing on the page.")]
    public int Characters
    {
      get
      {
        if (mCharacters == null)
        {
          mCharacters = mIndirectObject.PropInt32(ObjectMethod.Characters);
          // GC.KeepAlive keeps this layer reachable until the native read above has returned.
          GC.KeepAlive(this);
        }
        return mCharacters.Value;
      }
    }

    [Category("Settings"), Description("The number of lines appearing on the page.")]
    public int Lines { get { return mIndirectObject.PropInt32(ObjectMethod.Lines).KeepAlive(this); } }

    [Category("Settings"), Description("Whether the text had to be truncated.")]
    public bool Truncated { get { return mIndirectObject.PropBool(ObjectMethod.Truncated).KeepAlive(this); } }

    [Category("Settings"), Description("The previous text object in the text chain.")]
    public TextLayer Previous
    {
      get
      {
        // Looks up the object whose ID the native Previous property gives; the result is null when
        // there is no object soup or the object found is not a TextLayer.
        return mObjects != null ?
          mObjects[mIndirectObject.PropInt32(ObjectMethod.Previous).KeepAlive(this)] as TextLayer :
          null;
      }
    }

    [Category("Settings"), Description("Whether the text had to be truncated.")]
    public XPoint EndPos { get { return new XPoint(mIndirectObject.PropString(ObjectMethod.EndPos).KeepAlive(this)); } }

    [Category("Settings"), Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
    public string FullText
    {
      get
      {
        if (mFullText == null)
        {
          mFullText = mIndirectObject.PropString(ObjectMethod.FullText);
          GC.KeepAlive(this);
        }
        return mFullText;
      }
    }

    [Category("Settings"), Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
    public int TextStart
    {
      get
      {
        if (mTextStart == null)
        {
          mTextStart = mIndirectObject.PropInt32(ObjectMethod.TextStart);
          GC.KeepAlive(this);
        }
        return mTextStart.Value;
      }
    }

    /// <summary>
    /// Computed as TextStart plus Characters, so a layer starting at 10 with 5 characters gives 15,
    /// the offset just past its last drawn character.
    /// </summary>
    [Category("Settings"), Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
    public int TextEnd { get { return TextStart + Characters; } }

    [Category("Settings"), Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
    public int TextNext
    {
      get
      {
        if (mTextNext == null)
        {
          mTextNext = mIndirectObject.PropInt32(ObjectMethod.TextNext);
          GC.KeepAlive(this);
        }
        return mTextNext.Value;
      }
      set
      {
        // Writes to the native object only when no value is cached or the value differs, then
        // updates the cache; setting 7 twice in a row writes once.
        if (mTextNext == null || mTextNext.Value != value)
        {
          mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
          GC.KeepAlive(this);
          mTextNext = value;
        }
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, TextInfo> mIDs;
    internal Dictionary<string, TextInfo> IDs
    {
      get
      {
        if (mIDs != null)
          return mIDs;
        var propString = mIndirectObject.PropString(ObjectMethod.Mcids);
        GC.KeepAlive(this);

        int i, offset;
        // The string unescapes to a flat array read in groups of four: key, MCID, name, position.
        // For example "P","3","E1","120" gives key P with MCID 3, Tag E1 and Pos 120. Items after
        // the last full group are ignored, and a repeated key keeps the last group.
        var mcids = propString.UnescapeStringToStringArray();
        var ret = new Dictionary<string, TextInfo>();
        for (i = 0; i < mcids.Length / 4; i++)
        {
          offset = i * 4;
          int num;
          long num2;
          var tag = mcids[offset++];
          var mcid = mcids[offset++];
          var eid = mcids[offset++];
          var pos = mcids[offset++];
          num = 0;
          // An MCID that does not parse becomes -1 and, like any negative value, is stored as
          // null; a position that does not parse is stored as -1.
          if (!int.TryParse(mcid, out num))
            num = -1;
          num2 = 0;
          if (!long.TryParse(pos, out num2))
            num2 = -1;
          ret[tag] = new TextInfo(num >= 0 ? (int?)num : default, eid, num2);
        }
        mIDs = ret;
        return mIDs;
      }
    }

    [Category("Settings"), Description("A TextOperation describing the precise layout of this text layer.")]
    public TextOperation TextOperation
    {
      get
      {
        if (mTextOp == null)
        {
          // The operation covers only this layer on its page; it is built once and reused until
          // ClearTextOperation.
          var ret = new TextOperation(Doc);
          ret.PageContents.AddLayers(Page, this);
          ret.WordAffinity = double.PositiveInfinity;
          mTextOp = ret;
        }
        return mTextOp;
      }
    }

    [Category("Settings"), Description("The TextFragments describing the precise layout of this text layer.")]
    public IList<TextFragment> TextFragments
    {
      get
      {
        if (mTextFragments == null)
        {
          var textOp = TextOperation;
          if (textOp == null)
            return null;
          var text = textOp.GetText();
          // Selects from offset 0 over the whole extracted text length, so the list holds every
          // fragment the operation found on this layer.
          mTextFragments = textOp.Select(0, text.Length);
        }
        return mTextFragments;
      }
    }

    [Category("Settings"), Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
    public void ClearTextOperation()
    {
      // The next read of TextOperation or TextFragments rebuilds both.
      mTextOp = null;
      mTextFragments = null;
    }

    internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
    {
      return MakeArray<TextLayer>(inIDs, inObjects);
    }

    internal class TextInfo
    {
      public readonly int? MCID;
      public readonly string Tag;
      public readonly long Pos;

      TextInfo() { }
      internal TextInfo(int? mcid, string tag, long pos)
      {
        MCID = mcid;
        Tag = tag;
        Pos = pos;
      }
    }
  }
}
