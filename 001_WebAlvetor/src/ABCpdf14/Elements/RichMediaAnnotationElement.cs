/*
 * Wraps a rich-media annotation dictionary with cached, typed access to its settings and content
 * children, and a validation pass over them. Getters fetch each child on first use and keep it
 * until ClearCache. Validate walks Subtype, RichMediaSettings and RichMediaContent in that order,
 * recursing into each child that is present with the same Validation object. GetRequiredEntries
 * and GetEntryVersion report which entries are mandatory and which PDF version each needs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaAnnotationElement : AnnotationElement {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    RichMediaSettingsElement mEntryRichMediaSettings;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    RichMediaContentElement mEntryRichMediaContent;

    /// <remarks/>
    public RichMediaAnnotationElement() {
		// Elements of this type start out indirect; only the relation constructor with
		// CreationOptions.Direct turns this off.
		Indirect = true;
    }

    /// <remarks/>
	public RichMediaAnnotationElement(Atom atom, IndirectObject host) : this() {
        // This class does not override Assign, so the inherited check decides; a rejected atom
        // surfaces as ArgumentException instead of a half-built element.
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaAnnotationElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaAnnotationElement>(this, Indirect);
	}

	/// <remarks/>
    internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Adds the two keys that Validate checks as Subtype and RichMediaContent, making both
		// mandatory; RichMediaSettings stays optional.
		entries.AddRange(new[] {am.bkj(1512964490), am.bkj(1513009905)});
    }

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		// A version the base class knows wins; an entry listed below gets PDF17Extension3 only
		// when the base returns None.
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512964490)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513012615)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513009905)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			// When Start declines, the finally block still clears the context and calls Finish, so
			// Start and Finish stay paired.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512964490)); //Subtype
			string Subtype = EntrySubtype;
            if (Subtype == null) validation.ReportMissingRequiredEntry();
			// The null test keeps a missing Subtype, already reported above, from also being
			// reported as an incorrect value.
			if (Subtype != am.bkj(1513009926) && Subtype != null) validation.ReportIncorrectEntryValue(Subtype);

			validation.Start(am.bkj(1513012615)); //RichMediaSettings
			RichMediaSettingsElement RichMediaSettings = EntryRichMediaSettings;
			if (RichMediaSettings != null) RichMediaSettings.Validate(validation);

			validation.Start(am.bkj(1513009905)); //RichMediaContent
			RichMediaContentElement RichMediaContent = EntryRichMediaContent;
            if (RichMediaContent == null) validation.ReportMissingRequiredEntry();
			if (RichMediaContent != null) RichMediaContent.Validate(validation);
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	//Properties
	public RichMediaSettingsElement EntryRichMediaSettings {
		get {
			// Only a non-null result is cached, so while the entry is absent every get repeats the
			// lookup.
			if (mEntryRichMediaSettings == null) mEntryRichMediaSettings = GetElement<RichMediaSettingsElement>(am.bkj(1513012615), false, null);
			return mEntryRichMediaSettings;
		}
		set {
			mEntryRichMediaSettings = SetElement<RichMediaSettingsElement>(am.bkj(1513012615), false, null, value);
		}
	}

	public RichMediaContentElement EntryRichMediaContent {
		get {
			if (mEntryRichMediaContent == null) mEntryRichMediaContent = GetElement<RichMediaContentElement>(am.bkj(1513009905), false, null);
			return mEntryRichMediaContent;
		}
		set {
			mEntryRichMediaContent = SetElement<RichMediaContentElement>(am.bkj(1513009905), false, null, value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		base.ClearCache();
		mEntryRichMediaSettings = null;
		mEntryRichMediaContent = null;
	}
} //ae
} //ns
