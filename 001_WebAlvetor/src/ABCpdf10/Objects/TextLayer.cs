using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// A multistyled text object appearing on a page.
	/// </summary>
	/// <seealso cref="Doc.AddText(String,Double,Double,Double,Double,Font,Double,ULong)">Doc.AddText(sText, dWidthPt, dHeightPt, dLeftPt, dBottomPt, font, dLinePt, lFormat)</seealso>
	/// <seealso cref="Doc.AddHtml(String,Double,Double,Double,Double)">Doc.AddHtml(sHtml, dWidthPt, dHeightPt, dLeftPt, dBottomPt)</seealso>
	/// <seealso cref="Doc.Rendering_HtmlOverflow">Doc.Rendering_HtmlOverflow</seealso>
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer, IEquatable<TextLayer>
	{
		/// <summary>
		/// Character count, start and next offsets are cached after the first native read; null
		/// means not yet fetched.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mCharacters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal String mFullText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextStart;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextNext;
		/// <summary>
		/// Built lazily by TextOperation and dropped only by ClearTextOperation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextOperation mTextOp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IList<TextFragment> mTextFragments;

		internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two TextLayers are the same.
		/// </summary>
		/// <param name="other">The TextLayer to compare against.</param>
		[Category("Settings")]
		[Description("Test whether the two TextLayers are the same.")]
		public bool Equals(TextLayer other)
		{
			return base.Equals(other);
		}
	
		/// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of characters appearing on the page.")]
		public int Characters
		{
			get
			{
				if(!mCharacters.HasValue)
				{
					mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
					// Keeps this wrapper reachable until the native call returns, so a finalizer
					// cannot release the underlying object mid-call.
					GC.KeepAlive(this);
				}

				return mCharacters.Value;
			}
		}
		
		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of lines appearing on the page.")]
		public int Lines
		{
			get
			{
				// Lines is read from the native object on every access and is not cached, unlike
				// Characters.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
			}
		}

		/// <summary>
		/// Whether the text had to be truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public bool Truncated
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
			}
		}

		/// <summary>
		/// The previous text object in the text chain.
		/// </summary>
		[Category("Settings")]
		[Description("The previous text object in the text chain.")]
		public TextLayer Previous
		{
			get
			{
				// The native Previous value is an object ID looked up in the soup; a null soup, or
				// an ID that is not a TextLayer, gives null.
				return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer : null;
			}
		}

		/// <summary>
		/// The position at the end of the text.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public XPoint EndPos
		{
			get
			{
				return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
			}
		}

		/// <summary>
		/// The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.
		/// </summary>
		[Category("Settings")]
		[Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
		public String FullText
		{
			get
			{
				if(mFullText == null)
				{
					mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
					GC.KeepAlive(this);
				}

				return mFullText;
			}
		}

		/// <summary>
		/// The offset to the first character (in the full text) to be drawn onto this layer.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
		public int TextStart
		{
			get
			{
				if(!mTextStart.HasValue)
				{
					// Cached once read, so a later change to the native start offset is not seen
					// by this wrapper.
					mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
					GC.KeepAlive(this);
				}

				return mTextStart.Value;
			}
		}

		/// <summary>
		/// The offset to the last character (in the full text) to be drawn onto this layer.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
		public int TextEnd
		{
			get
			{
				// Derived rather than stored: a layer starting at 120 with 45 characters gives
				// 165, the offset just past the last drawn character.
				return TextStart + Characters;
			}
		}

		/// <summary>
		/// The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
		public int TextNext
		{
			get
			{
				if(!mTextNext.HasValue)
				{
					mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
					GC.KeepAlive(this);
				}

				return mTextNext.Value;
            }
			set
			{
				// The native write is skipped when the cached value already matches; an unread
				// cache always writes.
				if(!mTextNext.HasValue || mTextNext.Value != value)
				{
					mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
					GC.KeepAlive(this);
					// The cache is updated only after the native write, so a failing write leaves
					// the old cached value.
					mTextNext = value;
				}
			}
		}

		/// <summary>
		/// A TextOperation describing the precise layout of this text layer.
		/// </summary>
		[Category("Settings")]
		[Description("A TextOperation describing the precise layout of this text layer.")]
		public TextOperation TextOperation
		{
			get
			{
				if(mTextOp == null)
				{
					// The operation covers only this layer on its page, so its text and fragments
					// are limited to what this layer drew.
					TextOperation o = new TextOperation(Doc);
					o.PageContents.AddLayers(Page, new Layer[] { this });
					// An infinite word affinity makes the operation join glyphs into words as far
					// as it can.
					o.WordAffinity = Double.PositiveInfinity;
					mTextOp = o;
				}

				return mTextOp;
			}
		}

		/// <summary>
		/// The TextFragments describing the precise layout of this text layer.
		/// </summary>
		[Category("Settings")]
		[Description("The TextFragments describing the precise layout of this text layer.")]
		public IList<TextFragment> TextFragments
		{
			get
			{
				if(mTextFragments == null)
				{
					TextOperation to = TextOperation;
					if(to != null)
					{
						// Selecting from 0 to the full length of the extracted text returns
						// fragments for the whole layer; an empty text gives a zero-length
						// selection.
						String s = to.GetText();
						mTextFragments = to.Select(0, s.Length);
					}
				}

				return mTextFragments;
			}
		}

		/// <summary>
		/// Removes any cached TextOperation and TextFragments associated with this fragment.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
		public void ClearTextOperation()
		{
			// Both are cleared together because the fragments are derived from the operation; the
			// native counts and offsets stay cached.
			mTextOp = null;
			mTextFragments = null;
		}

		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
		}
    }
}
