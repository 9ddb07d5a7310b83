/*
 * Wraps two PDF dictionaries as typed elements. FontDescriptorElement exposes its entries as
 * nullable name, string, integer, real and sub-element properties, and FontElement exposes only a
 * type entry. Scalar properties read and write the dictionary on every access. Sub-element
 * properties keep the wrapper they fetch in a protected field until ClearCache resets it. Validate
 * walks the entries in a fixed order, opens a validation scope for each key, reports missing
 * required entries or wrong values, and recurses into nested elements. GetRequiredEntries and
 * GetEntryVersion add per-entry requirement and version data on top of the base class results.
 */
namespace WebAlvetor.ABCpdf13.Elements {

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Atoms;

/// <summary>
/// The atom and object constructors throw ArgumentException unless the wrapped atom is a DictAtom,
/// so an instance built from existing data always sits on a dictionary.
/// </summary>
public class FontDescriptorElement : Element {

	/// <summary>
	/// Read as a name. Validate requires this entry and accepts exactly one value for it.
	/// </summary>
	public string EntryType {
		get { return GetName(am.bkj(1512978064)); }
		set { SetName(am.bkj(1512978064), value); }
	}

	/// <summary>
	/// Required: Validate reports a missing entry when this returns null, but does not check the
	/// name itself.
	/// </summary>
	public string EntryFontName {
		get { return GetName(am.bkj(1513010543)); }
		set { SetName(am.bkj(1513010543), value); }
	}

	/// <summary>
	/// Read through GetString rather than GetName, unlike most text entries here. Validate only
	/// reads it, so any present value passes unless the read throws.
	/// </summary>
	public string EntryFontFamily {
		get { return GetString(am.bkj(1513010449)); }
		set { SetString(am.bkj(1513010449), value); }
	}

	public string EntryFontStretch {
		get { return GetName(am.bkj(1513007863)); }
		set { SetName(am.bkj(1513007863), value); }
	}

	/// <summary>
	/// Returns null when the entry is absent. Validate only reads it and checks no range.
	/// </summary>
	public int? EntryFontWeight {
		get { return GetNum(am.bkj(1513007846)); }
		set { SetNum(am.bkj(1513007846), value); }
	}

	/// <summary>
	/// Validate reports a missing entry when this has no value, but does not check individual bits.
	/// </summary>
	public int? EntryFlags {
		get { return GetNum(am.bkj(1513010558)); }
		set { SetNum(am.bkj(1513010558), value); }
	}

	/// <summary>
	/// Cache for EntryFontBBox. The getter fills it, the setter replaces it with SetElement's
	/// return value, and ClearCache empties it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryFontBBox;
	/// <summary>
	/// Passes false to GetElement and SetElement, while the font file and CIDSet entries pass true.
	/// A null result is not cached, so an absent entry is looked up again on every get.
	/// </summary>
	public RectangleElement EntryFontBBox {
		get {
			if (mEntryFontBBox == null)
				mEntryFontBBox = GetElement<RectangleElement>(am.bkj(1512979633), false, null);
			return mEntryFontBBox;
		}
		set { mEntryFontBBox = SetElement<RectangleElement>(am.bkj(1512979633), false, null, value); }
	}

	/// <summary>
	/// Returns null when the entry is absent. Validate always requires ItalicAngle, and requires
	/// Ascent, Descent and StemV only when ValidateAsType3Font is false.
	/// </summary>
	public double? EntryItalicAngle {
		get { return GetReal(am.bkj(1513010506)); }
		set { SetReal(am.bkj(1513010506), value); }
	}

	public double? EntryAscent {
		get { return GetReal(am.bkj(1512979552)); }
		set { SetReal(am.bkj(1512979552), value); }
	}

	public double? EntryDescent {
		get { return GetReal(am.bkj(1512979581)); }
		set { SetReal(am.bkj(1512979581), value); }
	}

	public double? EntryLeading {
		get { return GetReal(am.bkj(1513007778)); }
		set { SetReal(am.bkj(1513007778), value); }
	}

	public double? EntryCapHeight {
		get { return GetReal(am.bkj(1513010520)); }
		set { SetReal(am.bkj(1513010520), value); }
	}

	public double? EntryXHeight {
		get { return GetReal(am.bkj(1513007804)); }
		set { SetReal(am.bkj(1513007804), value); }
	}

	public double? EntryStemV {
		get { return GetReal(am.bkj(1513010472)); }
		set { SetReal(am.bkj(1513010472), value); }
	}

	public double? EntryStemH {
		get { return GetReal(am.bkj(1513007813)); }
		set { SetReal(am.bkj(1513007813), value); }
	}

	public double? EntryAvgWidth {
		get { return GetReal(am.bkj(1513010468)); }
		set { SetReal(am.bkj(1513010468), value); }
	}

	public double? EntryMaxWidth {
		get { return GetReal(am.bkj(1513010487)); }
		set { SetReal(am.bkj(1513010487), value); }
	}

	public double? EntryMissingWidth {
		get { return GetReal(am.bkj(1513007774)); }
		set { SetReal(am.bkj(1513007774), value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected EmbeddedFontStreamElement mEntryFontFile;
	/// <summary>
	/// The three font file entries, like EntryCIDSet, pass true to GetElement and SetElement.
	/// Validate also reports each of them when it has no Ref.
	/// </summary>
	public EmbeddedFontStreamElement EntryFontFile {
		get {
			if (mEntryFontFile == null)
				mEntryFontFile = GetElement<EmbeddedFontStreamElement>(am.bkj(1513010438), true, null);
			return mEntryFontFile;
		}
		set { mEntryFontFile = SetElement<EmbeddedFontStreamElement>(am.bkj(1513010438), true, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected EmbeddedFontStreamElement mEntryFontFile2;
	/// <summary>
	/// GetEntryVersion gives this entry PDF11 and EntryFontFile3 PDF12, while EntryFontFile gets
	/// PDF10.
	/// </summary>
	public EmbeddedFontStreamElement EntryFontFile2 {
		get {
			if (mEntryFontFile2 == null)
				mEntryFontFile2 = GetElement<EmbeddedFontStreamElement>(am.bkj(1513007758), true, null);
			return mEntryFontFile2;
		}
		set { mEntryFontFile2 = SetElement<EmbeddedFontStreamElement>(am.bkj(1513007758), true, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected EmbeddedFontStreamElement mEntryFontFile3;
	public EmbeddedFontStreamElement EntryFontFile3 {
		get {
			if (mEntryFontFile3 == null)
				mEntryFontFile3 = GetElement<EmbeddedFontStreamElement>(am.bkj(1512964471), true, null);
			return mEntryFontFile3;
		}
		set { mEntryFontFile3 = SetElement<EmbeddedFontStreamElement>(am.bkj(1512964471), true, null, value); }
	}

	/// <summary>
	/// GetEntryVersion flags this entry with PDF20Deprecated alongside its starting version of
	/// PDF11.
	/// </summary>
	public string EntryCharSet {
		get { return GetString(am.bkj(1512965834)); }
		set { SetString(am.bkj(1512965834), value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryStyle;
	/// <summary>
	/// Held as the base Element type. Validate calls Validate on it when present and reports
	/// nothing when absent; EntryFD is handled the same way.
	/// </summary>
	public Element EntryStyle {
		get {
			if (mEntryStyle == null)
				mEntryStyle = GetElement<Element>(am.bkj(1512998443), false, null);
			return mEntryStyle;
		}
		set { mEntryStyle = SetElement<Element>(am.bkj(1512998443), false, null, value); }
	}

	public string EntryLang {
		get { return GetName(am.bkj(1512994795)); }
		set { SetName(am.bkj(1512994795), value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryFD;
	public Element EntryFD {
		get {
			if (mEntryFD == null)
				mEntryFD = GetElement<Element>(am.bkj(1513007725), false, null);
			return mEntryFD;
		}
		set { mEntryFD = SetElement<Element>(am.bkj(1513007725), false, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StreamElement mEntryCIDSet;
	/// <summary>
	/// A plain StreamElement. GetEntryVersion flags it with PDF20Deprecated, and Validate reports
	/// it when it has no Ref.
	/// </summary>
	public StreamElement EntryCIDSet {
		get {
			if (mEntryCIDSet == null)
				mEntryCIDSet = GetElement<StreamElement>(am.bkj(1513007825), true, null);
			return mEntryCIDSet;
		}
		set { mEntryCIDSet = SetElement<StreamElement>(am.bkj(1513007825), true, null, value); }
	}

	/// <summary>
	/// Read only by Validate in this class. When true, a missing FontBBox, Ascent, Descent or StemV
	/// is not reported. Validate does not reset it and ClearCache leaves it as is.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool mValidateAsType3Font;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal bool ValidateAsType3Font { get => mValidateAsType3Font; set => mValidateAsType3Font = value; }

    /// <summary>
    /// Defaults to an indirect object. The relation constructor may override this before calling
    /// Create.
    /// </summary>
    public FontDescriptorElement() {
		Indirect = true;
	}

    /// <summary>
    /// Throws when Assign fails, including when the atom is not a dictionary.
    /// </summary>
    public FontDescriptorElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) {
            throw new ArgumentException(am.bkj(1512992882));
        }
    }

    public FontDescriptorElement(IndirectObject obj) : this() {
        if (!Assign(obj)) {
            throw new ArgumentException(am.bkj(1512992830));
        }
    }

    /// <summary>
    /// With Default, Indirect stays true as set by this(). Indirect and Direct force the flag. The
    /// object is created in relation.Host, so a null relation throws on that access.
    /// </summary>
    public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) {
            Indirect = true;
        }
        if (options == CreationOptions.Direct) {
            Indirect = false;
        }
        Create(relation.Host);
    }

    /// <summary>
    /// The type test reads Atom after base.Assign has run, so it checks what the base stored. The
    /// &amp;&amp; makes both conditions required.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <summary>
    /// The clone keeps this instance's current Indirect setting.
    /// </summary>
    public override object Clone() {
		return Element.Clone<FontDescriptorElement>(this, Indirect);
	}

	/// <summary>
	/// Appends nine keys after the base list: those of EntryType, EntryFontName, EntryFlags,
	/// EntryFontBBox, EntryItalicAngle, EntryAscent, EntryDescent, EntryCapHeight and EntryStemV.
	/// The list does not depend on ValidateAsType3Font.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkj(1512978064), am.bkj(1513010543), am.bkj(1513010558), am.bkj(1512979633), am.bkj(1513010506), am.bkj(1512979552), am.bkj(1512979581), am.bkj(1513010520), am.bkj(1513010472) });
	}

	/// <summary>
	/// A nonzero base result wins. Otherwise each known key maps to its starting version, sometimes
	/// combined with the PDF20Deprecated flag, and an unknown key leaves the base result of 0. For
	/// example, EntryFontStretch's key yields PDF15.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		// A null entry returns here, so the comparisons below never see null.
		if (result != 0 || entry == null) return result;
		if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010543)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010449)) result = PDFVersion.PDF15;
		else if (entry == am.bkj(1513007863)) result = PDFVersion.PDF15;
		else if (entry == am.bkj(1513007846)) result = PDFVersion.PDF15;
		else if (entry == am.bkj(1513010558)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1512979633)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010506)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1512979552)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1512979581)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007778)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010520)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007804)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010472)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007813)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010468)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010487)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007774)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513010438)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007758)) result = PDFVersion.PDF11;
		else if (entry == am.bkj(1512964471)) result = PDFVersion.PDF12;
		else if (entry == am.bkj(1512965834)) result = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
		else if (entry == am.bkj(1512998443)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1512994795)) result = PDFVersion.PDF15;
		else if (entry == am.bkj(1513007725)) result = PDFVersion.PDF10;
		else if (entry == am.bkj(1513007825)) result = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
		return result;
	}

	/// <summary>
	/// Each entry gets its own validation.Start before it is read, so reports fall under that key.
	/// Optional scalars are still read, so a getter that throws is caught. Any exception ends the
	/// remaining checks and is reported once for this element.
	/// </summary>
	public override void Validate(Validation validation) {
		try {
			// Even when Start(this) returns false and nothing is checked, the finally block still
			// runs Finish(this).
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set after base.Validate and cleared in finally. The Ref checks below report through
			// it.
			ValidationContext = validation;

			validation.Start(am.bkj(1512978064));
			string value = EntryType;
			// A null type counts as missing. Any value other than the single accepted one is
			// reported as incorrect.
			if (value == null) validation.ReportMissingRequiredEntry();
			else if (value != am.bkj(1512964450)) validation.ReportIncorrectEntryValue(value);

			validation.Start(am.bkj(1513010543));
			if (EntryFontName == null) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1513010449));
			_ = EntryFontFamily;

			validation.Start(am.bkj(1513007863));
			value = EntryFontStretch;
			// An absent stretch is allowed. A present value must equal one of nine accepted names,
			// or it is reported as incorrect.
			if (value != null
				&& value != am.bkj(1513007684) && value != am.bkj(1513007657)
				&& value != am.bkj(1513007618) && value != am.bkj(1513007638)
				&& value != am.bkj(1513008122) && value != am.bkj(1513007666)
				&& value != am.bkj(1512994702) && value != am.bkj(1513008078)
				&& value != am.bkj(1513007733))
				validation.ReportIncorrectEntryValue(value);

			validation.Start(am.bkj(1513007846));
			_ = EntryFontWeight;

			validation.Start(am.bkj(1513010558));
			if (!EntryFlags.HasValue) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1512979633));
			RectangleElement bbox = EntryFontBBox;
			// Type 3 validation allows a missing bounding box, but a present one is still
			// validated recursively.
			if (bbox == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
			if (bbox != null) bbox.Validate(validation);

			validation.Start(am.bkj(1513010506));
			if (!EntryItalicAngle.HasValue) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1512979552));
			if (!EntryAscent.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1512979581));
			if (!EntryDescent.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1513007778));
			_ = EntryLeading;

			validation.Start(am.bkj(1513010520));
			_ = EntryCapHeight;

			validation.Start(am.bkj(1513007804));
			_ = EntryXHeight;

			validation.Start(am.bkj(1513010472));
			if (!EntryStemV.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1513007813));
			_ = EntryStemH;

			validation.Start(am.bkj(1513010468));
			_ = EntryAvgWidth;

			validation.Start(am.bkj(1513010487));
			_ = EntryMaxWidth;

			validation.Start(am.bkj(1513007774));
			_ = EntryMissingWidth;

			validation.Start(am.bkj(1513010438));
			EmbeddedFontStreamElement fontFile = EntryFontFile;
			if (fontFile != null) {
				// A stream without a Ref is reported as not indirect and is then validated anyway.
				if (fontFile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				fontFile.Validate(validation);
			}

			validation.Start(am.bkj(1513007758));
			EmbeddedFontStreamElement fontFile2 = EntryFontFile2;
			if (fontFile2 != null) {
				if (fontFile2.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				fontFile2.Validate(validation);
			}

			validation.Start(am.bkj(1512964471));
			EmbeddedFontStreamElement fontFile3 = EntryFontFile3;
			if (fontFile3 != null) {
				if (fontFile3.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				fontFile3.Validate(validation);
			}

			validation.Start(am.bkj(1512965834));
			_ = EntryCharSet;

			validation.Start(am.bkj(1512998443));
			Element style = EntryStyle;
			if (style != null) style.Validate(validation);
			
			validation.Start(am.bkj(1512994795));
			_ = EntryLang;
			
			validation.Start(am.bkj(1513007725));
			Element fd = EntryFD;
			if (fd != null) fd.Validate(validation);
			
			validation.Start(am.bkj(1513007825));
			StreamElement cidSet = EntryCIDSet;
			if (cidSet != null) {
				if (cidSet.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				cidSet.Validate(validation);
			}
			// Returning from try still runs finally, so Finish pairs with the opening Start on
			// every path.
			return;
		}
		catch (Exception ex) {
			validation.ReportException(this, ex);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Drops every cached sub-element so the next get reads the dictionary again. Scalar properties
	/// keep no cache, and ValidateAsType3Font is left unchanged.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		mEntryFontBBox = null;
		mEntryFontFile = null;
		mEntryFontFile2 = null;
		mEntryFontFile3 = null;
		mEntryStyle = null;
		mEntryFD = null;
		mEntryCIDSet = null;
	}
}

/// <summary>
/// Minimal font dictionary wrapper. Only its type entry is typed, required and checked against one
/// accepted value. Its constructors follow the same rules as FontDescriptorElement.
/// </summary>
public class FontElement : Element {

	public string EntryType {
		get { return GetName(am.bkj(1512978064)); }
		set { SetName(am.bkj(1512978064), value); }
	}

	public FontElement() {
		Indirect = true;
	}

    public FontElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) {
            throw new ArgumentException(am.bkj(1512992882));
        }
    }

    public FontElement(IndirectObject obj) : this() {
        if (!Assign(obj)) {
            throw new ArgumentException(am.bkj(1512992830));
        }
    }

    public FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) {
            Indirect = true;
        }
        if (options == CreationOptions.Direct) {
            Indirect = false;
        }
        Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() {
		return Element.Clone<FontElement>(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkj(1512978064) });
	}

	/// <summary>
	/// There is no null guard here. A null entry compares unequal to the key, so the base result is
	/// returned.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if (result != 0) return result;
		if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
		return result;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512978064));
			string value = EntryType;
			// A missing type is reported as missing, and any value other than the single accepted
			// one as incorrect.
			if (value == null) validation.ReportMissingRequiredEntry();
			else if (value != am.bkj(1512967825)) validation.ReportIncorrectEntryValue(value);
			return;
		}
		catch (Exception ex) {
			validation.ReportException(this, ex);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// No sub-elements are cached here, so only the base cache is cleared.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
	}
}
}
