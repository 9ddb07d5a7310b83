using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Wraps text placed on one page, which can be part of a chain of layers that carries a longer
	/// text across pages. Several values are read from native code once and then cached in fields.
	/// They are not refreshed, so later changes made only in native code are not seen here.
	/// </summary>
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer, IEquatable<TextLayer>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mCharacters = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string mFullText = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextStart = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextNext = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextOperation mTextOp = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IList<WebAlvetor.ABCpdf12.Operations.TextFragment> mTextFragments = null;

		internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two TextLayers are the same.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>True if this object and the specified object are complete aliases (i.e. this == other); otherwise, false.</returns>
		[Category("Settings")]
		[Description("Test whether the two TextLayers are the same.")]
		public bool Equals(TextLayer other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		/// <remarks>
		/// If text doesn't fit on a page then the Lines and Characters properties can be used to ascertain how much could be fitted. The methods AddHtml and AddText will return a holder for the remaining text on the page, but the Lines and Characters properties are useful for some utility operations.
		/// </remarks>
		[Category("Settings")]
		[Description("The number of characters appearing on the page.")]
		public int Characters
		{
			get 
			{
				// The value is cached on the first read, and later native changes are not
				// reflected.
				if (!this.mCharacters.HasValue)
				{
					this.mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
					GC.KeepAlive(this);
				}
				return this.mCharacters.Value;
			}
		}

		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		/// <remarks>
		/// If text doesn't fit on a page then the Lines and Characters properties can be used to ascertain how much could be fitted. The methods AddHtml and AddText will return a holder for the remaining text on the page, but the Lines and Characters properties are useful for some utility operations.
		/// </remarks>
		[Category("Settings")]
		[Description("The number of lines appearing on the page.")]
		public int Lines
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0)); }
		}

		/// <summary>
		/// Whether the text had to be truncated.
		/// </summary>
		/// <remarks>
		/// Usually the AddHtml and AddText methods have to truncate text because not all the given text will fit on a page.
		/// </remarks>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public bool Truncated
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); }
		}

		/// <summary>
		/// The previous text object in the text chain.
		/// </summary>
		/// <remarks>
		/// When multiple TextLayers are chained in sequence to make up a document, the Previous and TextNext properties contain a reference to the previous text layer in the document. The first TextLayer in a chain has a null Previous value.
		/// </remarks>
		[Category("Settings")]
		[Description("The previous text object in the text chain.")]
		public TextLayer Previous
		{
			get
			{
				// Without an object soup the link cannot be resolved, so this returns null. It
				// also returns null when the ID does not belong to a TextLayer.
				if (mObjects != null)
				{
					int tmpPrevious = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0));
					return mObjects[tmpPrevious] as TextLayer;
				}
				return null;
			}
		}

		/// <summary>
		/// The position at which the text ends.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public XPoint EndPos
		{
			get { return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0))); }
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
				if (mFullText == null)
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
		/// <remarks>
		/// Where text requires multiple pages its display is deferred between a chain of TextLayers using the TextStart, TextEnd and TextNext properties. The TextStart property indicates the offset into the full text where the drawing of text on this layer begins. The TextEnd property indicates the offset where drawing ended.
		/// </remarks>
		[Category("Settings")]
		[Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
		public int TextStart
		{
			get
			{
				if (!this.mTextStart.HasValue)
				{
					this.mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
					GC.KeepAlive(this);
				}
				return this.mTextStart.Value;
			}
		}

		/// <summary>
		/// The offset to the last character (in the full text) to be drawn onto this layer.
		/// </summary>
		/// <remarks>
		/// Where text requires multiple pages its display is deferred between a chain of TextLayers using the TextStart, TextEnd and TextNext properties.The TextStart property indicates the offset into the full text where the drawing of text on this layer begins. The TextEnd property indicates the offset where drawing ended. This property is actually calculated by adding TextStart to the number of characters appearing on the page as indicated in the Characters property.
		/// </remarks>
		[Category("Settings")]
		[Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
		public int TextEnd
		{
			get
			{
				// This is one past the last character drawn. For example, a TextStart of 100 with
				// 40 Characters gives a TextEnd of 140.
				return this.TextStart + this.Characters;				
			}
		}

		/// <summary>
		/// The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.
		/// </summary>
		/// <remarks>
		/// Setting TextNext can be used to deliberately truncate a multipage text layout. Text can also be rearranged when displayed onto a page in a page template, and the TextNext property can be used to truncate text and remove extra characters.
		/// </remarks>
		[Category("Settings")]
		[Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
		public int TextNext
		{
			get
			{
				if (!this.mTextNext.HasValue)
				{
					this.mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
					GC.KeepAlive(this);
				}
				return this.mTextNext.Value;
			}
			set 
			{
				// The native write is skipped when the cached value already matches. The cache is
				// updated only after the write succeeds.
				if (!this.mTextNext.HasValue || this.mTextNext.Value != value)
				{
					mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
					GC.KeepAlive(this);
					this.mTextNext = value;
				}
			}
		}

		/// <summary>
		/// A TextOperation describing the precise layout of this text layer.
		/// </summary>
		/// <remarks>
		/// By default, TextLayer's do not find out information about the text that they contains because it is not necessary for most operations that deal with text (such as Doc.AddText(), which is handled entirely in native code and does no layout post-analysis). However, it is possible to obtain layout information about text by retrieving the statistics from the Doc.AddText() call (all the TextLayers it creates will contain a TextOperation that describes what was drawn) or by invoking PageContents.AddLayers with a TextLayer as a parameter. While it would be possible for TextLayer to keep track of its layout at all times, there is considerable overhead involved in doing this (since it would have to be updated with every change to the text) and hardly any value, so ABCpdf implements TextOperation's (and TextFragment's in general) as a method to access layout information post-generation, rather than maintain it throughout the life of a layer.
		/// </remarks>
		[Category("Settings")]
		[Description("A TextOperation describing the precise layout of this text layer.")]
		public TextOperation TextOperation
		{
			get
			{
				if (mTextOp == null)
				{
					// Building the layout is costly, so it is done once and cached until
					// ClearTextOperation is called.
					TextOperation tmpOp = new TextOperation(Doc);
					tmpOp.PageContents.AddLayers(Page, this);
					// An infinite word affinity is set after the layers are added and before the
					// operation is first used.
					tmpOp.WordAffinity = Double.PositiveInfinity;
					mTextOp = tmpOp;
				}
				return mTextOp;
			}
		}

		/// <summary>
		/// The TextFragments describing the precise layout of this text layer.
		/// </summary>
		/// <remarks>
		/// By default, TextLayer's do not find out information about the text that they contains because it is not necessary for most operations that deal with text (such as Doc.AddText(), which is handled entirely in native code and does no layout post-analysis). However, it is possible to obtain layout information about text by retrieving the statistics from the Doc.AddText() call (all the TextLayers it creates will contain a TextOperation that describes what was drawn) or by invoking PageContents.AddLayers with a TextLayer as a parameter. While it would be possible for TextLayer to keep track of its layout at all times, there is considerable overhead involved in doing this (since it would have to be updated with every change to the text) and hardly any value, so ABCpdf implements TextOperation's (and TextFragment's in general) as a method to access layout information post-generation, rather than maintain it throughout the life of a layer.
		/// </remarks>
		[Category("Settings")]
		[Description("The TextFragments describing the precise layout of this text layer.")]
		public IList<WebAlvetor.ABCpdf12.Operations.TextFragment> TextFragments
		{
			get
			{
				if (this.mTextFragments == null)
				{
					TextOperation tmpOperation = this.TextOperation;
					if (tmpOperation == null)
						return null;
					string tmpText = tmpOperation.GetText();
					// This selects the whole text of the operation, so the fragments cover the
					// entire layer.
					mTextFragments = tmpOperation.Select(0, tmpText.Length);
				}
				return this.mTextFragments;
			}
		}

		/// <summary>
		/// Removes any cached TextOperation and TextFragments associated with this fragment.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
		public void ClearTextOperation()
		{
			// Only the layout caches are cleared. The cached counts, offsets and full text are
			// kept.
			this.mTextOp = null;
			this.mTextFragments = null;
		}

		//---------------------------------------------------------------------
		/// <exclude/>
		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
		}

		//---------------------------------------------------------------------
	}
}
