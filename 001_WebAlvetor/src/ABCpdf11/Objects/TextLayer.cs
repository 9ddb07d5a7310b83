/*
 * Exposes a laid-out text layer by reading its properties from the native indirect object.
 * Characters, FullText, TextStart and TextNext are read once and cached in fields, where null
 * means "not read yet". After that first read they don't follow later native changes, except that
 * the TextNext setter writes through and updates its cache. TextOperation and TextFragments are
 * built lazily over this single layer and kept until ClearTextOperation runs. TextEnd is worked
 * out from the two cached values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Objects
{
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer, IEquatable<TextLayer>
	{
		/// <summary>
		/// The nullable caches below stay null until the matching property is first read.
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

		internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings"), Description("Test whether the two TextLayers are the same.")]
		public bool Equals(TextLayer other)
		{
			return base.Equals(other);
		}

		[Category("Settings"), Description("The number of characters appearing on the page.")]
		public int Characters {
			get {
				if (!this.mCharacters.HasValue)
				{
					// After the first read the count is cached, and a later change to the native
					// value won't be seen here.
					this.mCharacters = new int?(this.mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0));
					GC.KeepAlive(this);
				}
				return this.mCharacters.Value;
			}
		}

		[Category("Settings"), Description("The number of lines appearing on the page.")]
		public int Lines
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
			}
		}

		[Category("Settings"), Description("Whether the text had to be truncated.")]
		public bool Truncated
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
			}
		}

		[Category("Settings"), Description("The previous text object in the text chain.")]
		public TextLayer Previous
		{
			get
			{
				if (this.mObjects != null)
				{
					// The native Previous ID is looked up in the soup. The result is null if there
					// is no soup or if the object found is not a TextLayer.
					return this.mObjects[XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer;
				}
				return null;
			}
		}

		[Category("Settings"), Description("Whether the text had to be truncated.")]
		public XPoint EndPos
		{
			get
			{
				// The position is built by parsing a string property through the XPoint
				// constructor.
				return new XPoint(XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
			}
		}

		[Category("Settings"), Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
		public string FullText
		{
			get
			{
				if (this.mFullText == null)
				{
					this.mFullText = this.mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
					GC.KeepAlive(this);
				}
				return this.mFullText;
			}
		}

		[Category("Settings"), Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
		public int TextStart
		{
			get
			{
				if (!this.mTextStart.HasValue)
				{
					this.mTextStart = new int?(this.mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0));
					GC.KeepAlive(this);
				}
				return this.mTextStart.Value;
			}
		}

		[Category("Settings"), Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
		public int TextEnd
		{
			get
			{
				// Both values are taken from the caches. For example, TextStart 10 and Characters
				// 25 give 35.
				return this.TextStart + this.Characters;
			}
		}
        
		[Category("Settings"), Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
		public int TextNext
		{
			get
			{
				if (!this.mTextNext.HasValue)
				{
					this.mTextNext = new int?(this.mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0));
					GC.KeepAlive(this);
				}
				return this.mTextNext.Value;
			}
			set
			{
				// The native object is written only when nothing is cached yet or the value has
				// changed. The cache is updated after the write, so a failing native call leaves
				// the old cached value in place.
				if (!this.mTextNext.HasValue || this.mTextNext.Value != value)
				{
					this.mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
					GC.KeepAlive(this);
					this.mTextNext = new int?(value);
				}
			}
		}

		[Category("Settings"), Description("A TextOperation describing the precise layout of this text layer.")]
		public TextOperation TextOperation
		{
			get
			{
				if (this.mTextOp == null)
				{
					// The operation covers this layer only, on its page, with WordAffinity set to
					// positive infinity. It is built once and reused until ClearTextOperation.
					TextOperation to = new TextOperation(Doc);
					to.PageContents.AddLayers(Page, new Layer[] { this });
					to.WordAffinity = double.PositiveInfinity;
					this.mTextOp = to;
				}
				return this.mTextOp;
			}
		}

		[Category("Settings"), Description("The TextFragments describing the precise layout of this text layer.")]
		public IList<TextFragment> TextFragments
		{
			get
			{
				if (this.mTextFragments == null)
				{
					TextOperation to = this.TextOperation;
					if (to == null)
					{
						return null;
					}
					string fullText = to.GetText();
					// The fragments cover the whole text of the operation, from offset 0 to its
					// length.
					this.mTextFragments = to.Select(0, fullText.Length);
				}
				return this.mTextFragments;
			}
		}

		[Category("Settings"), Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
		public void ClearTextOperation()
		{
			// Only the layout caches are reset here. Characters, FullText, TextStart and TextNext
			// keep their cached values.
			this.mTextOp = null;
			this.mTextFragments = null;
		}

		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
		}
	}
}
