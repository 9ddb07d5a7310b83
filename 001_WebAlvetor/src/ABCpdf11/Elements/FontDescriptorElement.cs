/*
 * Wraps a PDF dictionary as a typed element and exposes each dictionary entry through a property
 * pair that reads or writes the underlying dictionary by key. Scalar entries (names, strings,
 * integers, reals) go to the dictionary on every access. Child elements (the bounding box, the
 * three font file streams, Style, FD and CIDSet) are looked up once and cached in protected
 * fields, which ClearCache resets. GetRequiredEntries and GetEntryVersion add this class's key
 * lists and per-key version data on top of the base class. Validate walks the entries in a fixed
 * order, reporting to a Validation object and recursing into child elements. Constructors either
 * bind existing content, throwing if it is not a dictionary, or create new content in a relation's
 * host.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	///<summary>Element representing a PDF font descriptor.</summary>
	public class FontDescriptorElement : Element
	{

		#region protected

		#region entries

		///<summary>Field to support <see cref="EntryFontBBox"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;

		///<summary>Field to support <see cref="EntryFontFile"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile;

		///<summary>Field to support <see cref="EntryFontFile2"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile2;

		///<summary>Field to support <see cref="EntryFontFile3"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile3;

		///<summary>Field to support <see cref="EntryStyle"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStyle;

		///<summary>Field to support <see cref="EntryFD"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFD;

		///<summary>Field to support <see cref="EntryCIDSet"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryCIDSet;

		#endregion

		#endregion

		///<summary>Constructs a new <see cref="FontDescriptorElement"/>.</summary>
		public FontDescriptorElement()
		{
			// Every other constructor chains here first, so the element starts out indirect and
			// only an explicit CreationOptions value in the relation overload can change that.
			Indirect = true;
		}

		/// <summary>Constructs a new <see cref="FontDescriptorElement"/> from an atom and host.</summary>
		/// <param name="atom">The atom container.</param>
		/// <param name="host">The host of the PDF document where this element will be created.</param>
		public FontDescriptorElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign, overridden below, succeeds only when the base binding works and the bound
			// atom is a dictionary. A false result aborts construction with an ArgumentException
			// instead of returning an unbound element.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
		}

		/// <summary>Constructs a new <see cref="FontDescriptorElement"/> from an indirect object.</summary>
		/// <param name="obj">The indirect PDF object.</param>
		public FontDescriptorElement(IndirectObject obj)
			: this()
		{
			// Binding to an indirect object goes through the base Assign overload, and a false
			// result throws here in the same way.
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
		}

		/// <summary>Constructs a new <see cref="FontDescriptorElement"/> from a close relation.</summary>
		/// <param name="relation">The close relation.</param>
		/// <param name="options"><see cref="CreationOptions.Direct"/> if the element is to be stored directly rather than in its own indirect object. <see cref="CreationOptions.Indirect"/> if stored indirectly.</param>
		public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default matches neither test, so it keeps the indirect flag set by this(). The flag
			// is settled before Create is called with the relation's host.
			if (options == Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == Elements.CreationOptions.Direct)
				Indirect = false;
			// New content is created in the same host as relation. Because relation.Host is read
			// here, a null relation throws a NullReferenceException.
			Create(relation.Host);
		}

		#region async

		#endregion

		#region public

		///<inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test runs only after the base assignment has
			// succeeded. It checks Atom as that call left it, so non-dictionary content returns
			// false even though the base assignment already ran.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<inheritdoc/>
		public override object Clone()
		{
			// Passes the current Indirect flag to the shared clone helper, so the copy is stored
			// the same way as the source.
			return Element.Clone(this, Indirect);
		}


		/// <summary>
		/// Appends nine keys after whatever the base class adds: the ones behind EntryType,
		/// EntryFontName, EntryFlags, EntryFontBBox, EntryItalicAngle, EntryAscent, EntryDescent,
		/// EntryCapHeight and EntryStemV. AddRange does no duplicate check.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { StringTable.Get(1512978064), StringTable.Get(1513010543), StringTable.Get(1513010558), StringTable.Get(1512979633), StringTable.Get(1513010506), StringTable.Get(1512979552), StringTable.Get(1512979581), StringTable.Get(1513010520), StringTable.Get(1513010472) });
		}

		///<inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins whenever it is not None, so the local chain is consulted only
			// for keys the base class does not know.
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.None) return res;
			// String == is an ordinal, case-sensitive match. A key that matches no branch keeps
			// None. Two results combine flags with a bitwise OR: the key behind EntryCharSet
			// yields PDF11 | PDF20Deprecated, and the key behind EntryCIDSet yields PDF10 |
			// PDF20Deprecated.
			if (entry == StringTable.Get(1512978064))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010543))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010449))
				res = PDFVersion.PDF15;
			else if (entry == StringTable.Get(1513007863))
				res = PDFVersion.PDF15;
			else if (entry == StringTable.Get(1513007846))
				res = PDFVersion.PDF15;
			else if (entry == StringTable.Get(1513010558))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512979633))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010506))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512979552))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512979581))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007778))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010520))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007804))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010472))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007813))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010468))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010487))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007774))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513010438))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007758))
				res = PDFVersion.PDF11;
			else if (entry == StringTable.Get(1512964471))
				res = PDFVersion.PDF12;
			else if (entry == StringTable.Get(1512965834))
				res = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
			else if (entry == StringTable.Get(1512998443))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512994795))
				res = PDFVersion.PDF15;
			else if (entry == StringTable.Get(1513007725))
				res = PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007825))
				res = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			return res;
		}

		///<inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start(this) ends validation early. The return still passes through the
				// finally block, so Finish(this) is called after every Start(this), including one
				// that returned false.
				if (!validation.Start(this))
				{
					return;
				}
				// Base checks run before ValidationContext is set here. The finally block clears
				// it again, so it is non-null only while this method's own entry checks run.
				base.Validate(validation);
				ValidationContext = validation;
				// The Report calls below take no key argument, so each one applies to the key
				// passed to the most recent validation.Start. Keeping each Start directly before
				// its key's checks is what attributes a report to the right entry.
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				// The two tests exclude each other. A null type gives one missing-entry report,
				// and a non-null value different from the single expected string gives one
				// incorrect-value report carrying that value.
				if (entryType == null) validation.ReportMissingRequiredEntry();
				if (entryType != StringTable.Get(1512964450) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(StringTable.Get(1513010543));
				// FontName, Flags and ItalicAngle are reported only when absent. Their values are
				// not checked here.
				if (EntryFontName == null) validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(1513010449));
				string entryFontFamily = EntryFontFamily;
				validation.Start(StringTable.Get(1513007863));
				string entryFontStretch = EntryFontStretch;
				// The stretch entry is optional, so null passes. A non-null value must equal one
				// of ten accepted names, and anything else is reported with the offending value.
				if (entryFontStretch != null
					&& entryFontStretch != StringTable.Get(1513007733)
					&& entryFontStretch != StringTable.Get(1513007738)
					&& entryFontStretch != StringTable.Get(1513007666)
					&& entryFontStretch != StringTable.Get(1513008078)
					&& entryFontStretch != StringTable.Get(1513007657)
					&& entryFontStretch != StringTable.Get(1513007684)
					&& entryFontStretch != StringTable.Get(1513007618)
					&& entryFontStretch != StringTable.Get(1513007638)
					&& entryFontStretch != StringTable.Get(1513008122)
					&& entryFontStretch != StringTable.Get(1512994702))
					validation.ReportIncorrectEntryValue(entryFontStretch);
				validation.Start(StringTable.Get(1513007846));
				int? entryFontWeight = EntryFontWeight;
				validation.Start(StringTable.Get(1513010558));
				if (EntryFlags == null) validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(1512979633));
				// The bounding box is validated only when present, through its own Validate call.
				// No missing-entry report is made for it here.
				EntryFontBBox?.Validate(validation);
				validation.Start(StringTable.Get(1513010506));
				if (EntryItalicAngle == null) validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(1512979552));
				double? entryAscent = EntryAscent;
				validation.Start(StringTable.Get(1512979581));
				double? entryDescent = EntryDescent;
				validation.Start(StringTable.Get(1513007778));
				double? entryLeading = EntryLeading;
				validation.Start(StringTable.Get(1513010520));
				double? entryCapHeight = EntryCapHeight;
				validation.Start(StringTable.Get(1513007804));
				double? entryXHeight = EntryXHeight;
				validation.Start(StringTable.Get(1513010472));
				double? entryStemV = EntryStemV;
				validation.Start(StringTable.Get(1513007813));
				double? entryStemH = EntryStemH;
				validation.Start(StringTable.Get(1513010468));
				double? entryAvgWidth = EntryAvgWidth;
				validation.Start(StringTable.Get(1513010487));
				double? entryMaxWidth = EntryMaxWidth;
				validation.Start(StringTable.Get(1513007774));
				double? entryMissingWidth = EntryMissingWidth;
				validation.Start(StringTable.Get(1513010438));
				EmbeddedFontStreamElement entryFontFile = EntryFontFile;
				if (entryFontFile != null)
				{
					// A font file stream with a null Ref is reported as not indirect, and its own
					// validation still runs afterwards. FontFile2, FontFile3 and CIDSet below
					// follow the same two steps.
					if (entryFontFile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryFontFile.Validate(validation);
				}
				validation.Start(StringTable.Get(1513007758));
				EmbeddedFontStreamElement entryFontFile2 = EntryFontFile2;
				if (entryFontFile2 != null)
				{
					if (entryFontFile2.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryFontFile2.Validate(validation);
				}
				validation.Start(StringTable.Get(1512964471));
				EmbeddedFontStreamElement entryFontFile3 = EntryFontFile3;
				if (entryFontFile3 != null)
				{
					if (entryFontFile3.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryFontFile3.Validate(validation);
				}
				validation.Start(StringTable.Get(1512965834));
				string entryCharSet = EntryCharSet;
				validation.Start(StringTable.Get(1512998443));
				Element entryStyle = EntryStyle;
				// Style and FD are checked only by their own Validate when present. They get no
				// indirectness check.
				entryStyle?.Validate(validation);
				validation.Start(StringTable.Get(1512994795));
				string entryLang = EntryLang;
				validation.Start(StringTable.Get(1513007725));
				Element entryFD = EntryFD;
				entryFD?.Validate(validation);
				validation.Start(StringTable.Get(1513007825));
				StreamElement entryCIDSet = EntryCIDSet;
				if (entryCIDSet != null)
				{
					if (entryCIDSet.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryCIDSet.Validate(validation);
				}
			}
			catch (System.Exception e)
			{
				// Any exception in the body is reported against this element rather than
				// propagated. Checks after the failing entry are skipped, but the caller
				// continues.
				validation.ReportException(this, e);
			}
			finally
			{
				// Clearing the context and calling Finish in finally keeps both steps paired with
				// the Start above on every path: normal completion, early return or exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entries

		///<summary><c>/Type</c>.</summary>
		public string EntryType
		{
			// Scalar entries are not cached. Each get reads the dictionary and each set writes it
			// directly, so the value reflects the dictionary's current content.
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064), value); }
		}

		///<summary><c>/FontName</c>.</summary>
		public string EntryFontName
		{
			get { return GetName(StringTable.Get(1513010543)); }
			set { SetName(StringTable.Get(1513010543), value); }
		}

		///<summary><c>/FontFamily</c>.</summary>
		public string EntryFontFamily
		{
			get { return GetString(StringTable.Get(1513010449)); }
			set { SetString(StringTable.Get(1513010449), value); }
		}

		///<summary><c>/FontStretch</c>.</summary>
		public string EntryFontStretch
		{
			get { return GetName(StringTable.Get(1513007863)); }
			set { SetName(StringTable.Get(1513007863), value); }
		}

		///<summary><c>/FontWeight</c>.</summary>
		public int? EntryFontWeight
		{
			// An integer entry comes back as int?, with null standing for an absent entry. That
			// null is what the Flags check in Validate relies on.
			get { return GetNum(StringTable.Get(1513007846)); }
			set { SetNum(StringTable.Get(1513007846), value); }
		}

		///<summary><c>/Flags</c>.</summary>
		public int? EntryFlags
		{
			get { return GetNum(StringTable.Get(1513010558)); }
			set { SetNum(StringTable.Get(1513010558), value); }
		}

		///<summary><c>/FontBBox</c>.</summary>
		public RectangleElement EntryFontBBox
		{
			// The ??= caches only a non-null lookup. While the entry is absent, each access
			// repeats the lookup, and once found, the same instance is returned until ClearCache.
			get { return this.mEntryFontBBox ??= GetElement<RectangleElement>(StringTable.Get(1512979633), false); }
			// The setter writes the dictionary and stores SetElement's return value in the cache,
			// so the next get returns that value without a lookup.
			set { this.mEntryFontBBox = SetElement(StringTable.Get(1512979633), false, null, value); }
		}

		///<summary><c>/ItalicAngle</c>.</summary>
		public double? EntryItalicAngle
		{
			// A real entry comes back as double?, with null meaning absent. Validate treats a null
			// ItalicAngle as a missing required entry.
			get { return GetReal(StringTable.Get(1513010506)); }
			set { SetReal(StringTable.Get(1513010506), value); }
		}

		///<summary><c>/Ascent</c>.</summary>
		public double? EntryAscent
		{
			get { return GetReal(StringTable.Get(1512979552)); }
			set { SetReal(StringTable.Get(1512979552), value); }
		}

		///<summary><c>/Descent</c>.</summary>
		public double? EntryDescent
		{
			get { return GetReal(StringTable.Get(1512979581)); }
			set { SetReal(StringTable.Get(1512979581), value); }
		}

		///<summary><c>/Leading</c>.</summary>
		public double? EntryLeading
		{
			get { return GetReal(StringTable.Get(1513007778)); }
			set { SetReal(StringTable.Get(1513007778), value); }
		}

		///<summary><c>/CapHeight</c>.</summary>
		public double? EntryCapHeight
		{
			get { return GetReal(StringTable.Get(1513010520)); }
			set { SetReal(StringTable.Get(1513010520), value); }
		}

		///<summary><c>/XHeight</c>.</summary>
		public double? EntryXHeight
		{
			get { return GetReal(StringTable.Get(1513007804)); }
			set { SetReal(StringTable.Get(1513007804), value); }
		}

		///<summary><c>/StemV</c>.</summary>
		public double? EntryStemV
		{
			get { return GetReal(StringTable.Get(1513010472)); }
			set { SetReal(StringTable.Get(1513010472), value); }
		}

		///<summary><c>/StemH</c>.</summary>
		public double? EntryStemH
		{
			get { return GetReal(StringTable.Get(1513007813)); }
			set { SetReal(StringTable.Get(1513007813), value); }
		}

		///<summary><c>/AvgWidth</c>.</summary>
		public double? EntryAvgWidth
		{
			get { return GetReal(StringTable.Get(1513010468)); }
			set { SetReal(StringTable.Get(1513010468), value); }
		}

		///<summary><c>/MaxWidth</c>.</summary>
		public double? EntryMaxWidth
		{
			get { return GetReal(StringTable.Get(1513010487)); }
			set { SetReal(StringTable.Get(1513010487), value); }
		}

		///<summary><c>/MissingWidth</c>.</summary>
		public double? EntryMissingWidth
		{
			get { return GetReal(StringTable.Get(1513007774)); }
			set { SetReal(StringTable.Get(1513007774), value); }
		}

		///<summary><c>/FontFile</c>.</summary>
		public EmbeddedFontStreamElement EntryFontFile
		{
			// The font file streams use the same cache pattern, but pass true where the box, Style
			// and FD pass false as the second argument.
			get { return this.mEntryFontFile ??= GetElement<EmbeddedFontStreamElement>(StringTable.Get(1513010438), true); }
			set { this.mEntryFontFile = SetElement(StringTable.Get(1513010438), true, null, value); }
		}

		///<summary><c>/FontFile2</c>.</summary>
		public EmbeddedFontStreamElement EntryFontFile2
		{
			get { return this.mEntryFontFile2 ??= GetElement<EmbeddedFontStreamElement>(StringTable.Get(1513007758), true); }
			set { this.mEntryFontFile2 = SetElement(StringTable.Get(1513007758), true, null, value); }
		}

		///<summary><c>/FontFile3</c>.</summary>
		public EmbeddedFontStreamElement EntryFontFile3
		{
			get { return this.mEntryFontFile3 ??= GetElement<EmbeddedFontStreamElement>(StringTable.Get(1512964471), true); }
			set { this.mEntryFontFile3 = SetElement(StringTable.Get(1512964471), true, null, value); }
		}

		///<summary><c>/CharSet</c>.</summary>
		public string EntryCharSet
		{
			// CharSet is read and written as a string, while Lang just below goes through the name
			// accessors.
			get { return GetString(StringTable.Get(1512965834)); }
			set { SetString(StringTable.Get(1512965834), value); }
		}

		///<summary><c>/Style</c>.</summary>
		public Element EntryStyle
		{
			get { return this.mEntryStyle ??= GetElement<Element>(StringTable.Get(1512998443), false); }
			set { this.mEntryStyle = SetElement<Element>(StringTable.Get(1512998443), false, null, value); }
		}

		///<summary><c>/Lang</c>.</summary>
		public string EntryLang
		{
			get { return GetName(StringTable.Get(1512994795)); }
			set { SetName(StringTable.Get(1512994795), value); }
		}

		///<summary><c>/FD</c>.</summary>
		public Element EntryFD
		{
			get { return this.mEntryFD ??= GetElement<Element>(StringTable.Get(1513007725), false); }
			set { this.mEntryFD = SetElement<Element>(StringTable.Get(1513007725), false, null, value); }
		}

		///<summary><c>/CIDSet</c>.</summary>
		public StreamElement EntryCIDSet
		{
			// CIDSet is cached as a plain StreamElement, not an embedded font stream, using the
			// same lazy pattern as the font files.
			get { return this.mEntryCIDSet ??= GetElement<StreamElement>(StringTable.Get(1513007825), true); }
			set { this.mEntryCIDSet = SetElement(StringTable.Get(1513007825), true, null, value); }
		}

		#endregion

		#endregion

		#region ICloneable

		#endregion

		///<inheritdoc/>
		public override void ClearCache()
		{
			// Resets all seven cached child fields after the base cache is cleared, so the next
			// get of each one looks up the dictionary again. Without this, changes made to the
			// dictionary other than through these setters would leave stale child elements in the
			// cache.
			base.ClearCache();
			this.mEntryFontBBox = null;
			this.mEntryFontFile = null;
			this.mEntryFontFile2 = null;
			this.mEntryFontFile3 = null;
			this.mEntryStyle = null;
			this.mEntryFD = null;
			this.mEntryCIDSet = null;
		}

	}

}
