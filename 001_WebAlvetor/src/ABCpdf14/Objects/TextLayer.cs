using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// <para>
	/// A TextLayer is an annotation that is added to a page by the <see cref="Doc.AddText(String)"/>
	/// and <see cref="Doc.AddHtml(String)"/> routines.  It encapsulates all the text placed onto the
	/// corresponding page by a single call to <c>AddText(String)</c> and <c>AddHtml(String)</c>.
	/// </para>
	/// <para>
	/// TextLayers can have their annotation flags set if required.  In particular the Printable flag 
	/// should usually be set, unless the annotation is supposed to be for screen display only.
	/// </para>
	/// </summary>
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer, IEquatable<TextLayer>
	{
		/// <summary>
		/// <para>Test whether the two TextLayers are the same.</para>
		/// </summary>
		/// <param name="other">The other TextLayer.</param>
		/// <returns>True whether the two TextLayers are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two TextLayers are the same.")]
		public bool Equals(TextLayer other)
		{
			return base.Equals(other);
		}

		#region Property Fields

		/// <summary>
		/// The nullable fields cache values read once from the native object; null means not yet
		/// fetched.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mCharacters = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal string mFullText = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mTextStart = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mTextNext = null;

		#endregion

		/// <summary>
		/// <para>The number of characters appearing on the page.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The number of characters appearing on the page.")]
		public int Characters
		{ get { if (!mCharacters.HasValue) { mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0); GC.KeepAlive(this); } return mCharacters.Value; } }
		/// <summary>
		/// <para>The number of lines appearing on the page.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The number of lines appearing on the page.")]
		public int Lines
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0)); } }
		/// <summary>
		/// <para>Whether the text had to be truncated.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public bool Truncated
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }
		/// <summary>
		/// <para>The previous text object in the text chain.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The previous text object in the text chain.")]
		public TextLayer Previous
		{ get { ObjectSoup objects = mObjects; return objects == null ? null : objects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer; } }
		/// <summary>
		/// <para>The position at the end of the text.</para>
		/// <para>Please note that if the text has been converted to HTML vector mode or if the text has been deserialized from a serialized PDF then the value returned by this property will not be valid.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public XPoint EndPos
		{ get { return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0))); } }
		/// <summary>
		/// <para>The full text provided in the initial call to AddHtml or AddText.  This text is 
		/// shared between all the items in a chain.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
		public string FullText
		{ get { if (mFullText == null) { mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0); GC.KeepAlive(this); } return mFullText; } }
		/// <summary>
		/// <para>The offset to the first character (in the full text) to be drawn onto 
		/// this layer.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
		public int TextStart
		{ get { if (!mTextStart.HasValue) { mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0); GC.KeepAlive(this); } return mTextStart.Value; } }
		/// <summary>
		/// <para>The offset to the last character (in the full text) to be drawn onto 
		/// this layer plus one.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
		public int TextEnd
		{ get { return this.TextStart + this.Characters; } }
		/// <summary>
		/// <para>The offset to the character (in the full text) which will be 
		/// drawn at the start of the next item in the chain.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
		public int TextNext
		{
			// Fetched lazily and cached; after the first read, later changes made natively are not
			// seen here.
			get { if (!mTextNext.HasValue) { mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0); GC.KeepAlive(this); } return mTextNext.Value; }
			// Writes through only when the value differs from the cached one, then updates the
			// cache so the getter agrees with the native object.
			set { if (!mTextNext.HasValue || mTextNext.Value != value) { mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, (value)); GC.KeepAlive(this); mTextNext = value; } }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<string, TextInfo> mIDs;
		internal Dictionary<string, TextInfo> IDs
		{
			get
			{
				if (mIDs != null)
					return mIDs;

				// The Mcids string is a semicolon-escaped list read in groups of four: id, MCID,
				// tag, position.
				string text = mIndirectObject.get_PropString(ObjectMethod.Mcids, 0);
				GC.KeepAlive(this);
				string[] parts = Utilities.UnescapeStringToStringArray(text, ";");

				int index;
				Dictionary<string, TextInfo> res = new Dictionary<string, TextInfo>();
				// Integer division drops a trailing incomplete group, so three leftover parts are
				// ignored rather than read past the end.
				for (int n = 0; n < parts.Length / 4; n++)
				{
					index = n * 4;
					string id = parts[index++];
					string mcid = parts[index++];
					string tag = parts[index++];
					string pos = parts[index++];
					int c = 0;
					// An unparsable MCID becomes -1 and is stored as null, so callers can tell "no
					// MCID" from MCID 0.
					if (!int.TryParse(mcid, out c))
						c = -1;
					long l = 0;
					// An unparsable position is stored as -1.
					if (!long.TryParse(pos, out l))
						l = -1;
					// A repeated id overwrites the earlier entry, so the last group for an id
					// wins.
					res[id] = new TextInfo(c < 0 ? (int?)null : c, tag, l);
				}
				// Cached for the lifetime of this layer; ClearTextOperation does not reset it.
				mIDs = res;
				return mIDs;
			}
		}

		/// <summary>
		/// An immutable record of one entry in the Mcids list; MCID is null when the stored value
		/// was not a valid integer.
		/// </summary>
		internal class TextInfo
		{
			public readonly int? MCID;
			public readonly string Tag;
			public readonly long Pos;
			private TextInfo() { }
			internal TextInfo(int? mcid, string tag, long pos)
			{
				MCID = mcid;
				Tag = tag;
				Pos = pos;
			}
		}

		/// <summary>
		/// Generate a TextOperation that can be used to explore the glyphs and words in this TextLayer.
		/// </summary>
		/// <returns>A TextOperation that can be used to explore the glyphs and words in this TextLayer.</returns>
		[Category("Settings")]
		[Description("A TextOperation describing the precise layout of this text layer.")]
		public TextOperation TextOperation
		{
			get
			{
				if (mTextOp == null)
				{
					// Built from this layer alone on its page, so the text and fragments cover
					// only what this layer drew.
					TextOperation t = new TextOperation(Doc);
					t.PageContents.AddLayers(Page, new Layer[] { this });
					// An infinite affinity makes word grouping as permissive as possible across
					// the layer.
					t.WordAffinity = Double.PositiveInfinity;
					mTextOp = t;
				}
				return mTextOp;
			}
		}

		/// <summary>
		/// Generate a TextFragments that can be used to explore the glyphs in this TextLayer.
		/// </summary>
		/// <returns>A TextFragment that can be used to explore the glyphs and words in this TextLayer.</returns>
		[Category("Settings")]
		[Description("The TextFragments describing the precise layout of this text layer.")]
		public IList<TextFragment> TextFragments
		{
			get
			{
				if (mTextFragments == null)
				{
					TextOperation to = this.TextOperation;
					if (to == null)
						return null;
					// Selecting from 0 to the full text length returns fragments for every glyph
					// in the operation.
					string text = to.GetText();
					mTextFragments = to.Select(0, text.Length);
				}
				return mTextFragments;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal TextOperation mTextOp = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IList<TextFragment> mTextFragments = null;

		/// <summary>
		/// Remove any text operation from this TextLayer.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
		public void ClearTextOperation()
		{
			// Both caches must be cleared together because the fragments are derived from the
			// operation.
			mTextOp = null;
			mTextFragments = null;
		}

		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<TextLayer>(inIDs, inObjects);
		}

		internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
	}
}
