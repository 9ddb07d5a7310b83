using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public partial class FreeTextAnnotationElement : MarkupAnnotationElement {
		#region Interface
		/// <summary>
		/// Free text annotations default to indirect objects; the other constructors chain here
		/// before binding or creating.
		/// </summary>
		public FreeTextAnnotationElement() { Indirect = true; }
		public FreeTextAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(kInvalidObjectErrPrefix + kInvalidObjectErrNoAssign_); }
		public FreeTextAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(kInvalidObjectErrPrefix + kInvalidObjectErrNoAssign); }
		/// <summary>
		/// Default keeps the indirect setting; only an explicit option changes it before the
		/// dictionary is created in the relation's document.
		/// </summary>
		public FreeTextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<FreeTextAnnotationElement>(this, Indirect);
		}
		/// <summary>
		/// Only Subtype and DA are added on top of the markup annotation's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List <string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Subtype",
				"DA"
			});
		}
		/// <summary>
		/// Versions from the base class are checked first, and 0 means the entry is unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;

			switch (entry) {
				case "Subtype":
					return PDFVersion.PDF10;
				case "DA":
					return PDFVersion.PDF10;
				case "Q":
					return PDFVersion.PDF14;
				case "DS":
					return PDFVersion.PDF15;
				case "CL":
					return PDFVersion.PDF16;
				case "IT":
					return PDFVersion.PDF16;
				case "BE":
					return PDFVersion.PDF16;
				case "RD":
					return PDFVersion.PDF16;
				case "BS":
					return PDFVersion.PDF16;
				default:
					// The LE version depends on the stored line ending value, starting from 1.6,
					// because some ending names were added later than the entry itself.
					return entry == EntryLEName ? GetLineEndingVersion(EntryLE, PDFVersion.PDF16) : 0;
			}
		}
		/// <summary>
		/// Reports problems to the validation object instead of throwing; the context is cleared
		/// and Finish called in every case.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				
				ValidationContext = validation;

				validation.Start("Subtype"); {
					string subtype = EntrySubtype; 
					if (subtype == null) validation.ReportMissingRequiredEntry();
					else if (subtype != "FreeText") validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start("DA"); {
					string da = EntryDA; if (da == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start("Q"); {
					// A null Q is lifted, so both comparisons are false and an absent entry
					// passes; only values outside 0 to 2 are reported.
					int? q = EntryQ; if (q < 0) validation.ReportIncorrectEntryValue(q.ToString());
					if (q > 2) validation.ReportIncorrectEntryValue(q.ToString());
				}
				validation.Start("DS"); {
					string ds = EntryDS;
				}
				validation.Start("CL"); {
					IList<double> e = EntryCL;
					// Counts other than four or six are not checked here; each item is read with
					// the context set so that a non-numeric item is reported.
					if (e != null) { var c = e.Count; try { mEntryCL.ValidationContext = ValidationContext; for (var i = 0; i < c; ++i) { double number = e[i]; } } finally { mEntryCL.ValidationContext = null; } }
				}
				validation.Start("IT"); {
					// Null passes. The comparison is case sensitive, so FreeTextTypeWriter is the
					// only spelling accepted here.
					string it = EntryIT; if (it != "FreeText" && it != "FreeTextCallout" && it != "FreeTextTypeWriter" && it != null) { validation.ReportIncorrectEntryValue(it); }
				}
				validation.Start("BE"); {
					BorderEffectElement e = EntryBE;
					if (e != null) e.Validate(validation);
				}
				validation.Start("RD"); {
					RectangleElement e = EntryRD;
					if (e != null) e.Validate(validation);
				}
				validation.Start("BS"); {
					BorderStyleElement e = EntryBS;
					if (e != null) e.Validate(validation);
				}
				validation.Start("LE"); {
					// LE is read as a single name. Any name outside the listed set is reported,
					// and an absent entry is not.
					string le = EntryLE;
					if (le != null) {
						switch (le) {
							case "Square":
							case "Circle":
							case "None":
							case "Butt":
							case "ROpenArrow":
							case "RClosedArrow":
							case "Diamond":
							case "OpenArrow":
							case "ClosedArrow":
							case "Slash":
								break;
							default:
								validation.ReportIncorrectEntryValue(le);
								break;
						}
					}
				}

			} catch (Exception e) { validation.ReportException(this, e); } finally { ValidationContext = null; validation.Finish(this); }
		}

		// Entries

		/// <summary>
		/// A default appearance string defining the formatting of the text in the annotation’s appearance stream (see 12.7.3.3 "Variable Text").
		/// </summary>
		public string EntryDA { get { return GetString(EntryDAName); } set { SetString(EntryDAName, value); } }
		/// <summary>
		/// A code specifying the form of quadding (justification) that shall be used in displaying the annotation's text:
		/// 0 Left-justified
		/// 1 Centered
		/// 2 Right-justified
		/// Default value: 0 (left-justified).
		/// </summary>
		public int? EntryQ { get { return GetNum(EntryQName); } set { SetNum(EntryQName, value); } }
		/// <summary>
		/// A default style string, as described in 12.7.3.4, "Rich Text Strings".
		/// </summary>
		public string EntryDS { get { return GetString(EntryDSName); } set { SetString(EntryDSName, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCL;
		/// <summary>
		/// An array of four or six numbers specifying a callout line attached to the free text annotation.
		/// Six numbers [x1 y1 x2 y2 x3 y3] represent the starting, knee point, and ending coordinates of the line in default user space, Four numbers [x1 y1 x2 y2] represent the starting and ending coordinates of the line in default user space.
		/// Note: See the figure in 12.5.6.6, "Free Text Annotations" for an example of a callout line.
		/// <para>This entry shall be ignored if IT is FreeText.</para>
		/// </summary>
		public IList<double> EntryCL { get { if (mEntryCL == null) mEntryCL = GetAtomicArrayElement<double>(EntryCLName, false, AtomicTypes.Numbers); return mEntryCL; } set { mEntryCL = SetAtomicArrayElement<double>(EntryCLName, AtomicTypes.Numbers, mEntryCL, value); } }
		/// <summary>
		/// The intent of the free text annotation. Valid values are:
		/// FreeText
		/// Indicates that this free text annotation is a plain text annotation. It may be as simple as a caption to a specific portion of the page, or it may be used in combination with the FreeTextCallout or FreeTextTypewriter intents.
		/// FreeTextCallout _(PDF1.6)Indicates that this free text annotation is a callout used to add comments to a specific area of the document.
		/// FreeTextTypewriter _(PDF1.6)_ Indicates that this free text annotation is used as a freeform place for editing text.
		/// </summary>
		public override string EntryIT { get { return GetName(EntryITName); } set { SetName(EntryITName, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		/// <summary>
		/// A border effect dictionary providing information about the effect to be applied to the border of the free text annotation.
		/// </summary>
		public BorderEffectElement EntryBE { get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(EntryBEName, false, null); return mEntryBE; } set { mEntryBE = SetElement<BorderEffectElement>(EntryBEName, false, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;
		/// <summary>
		/// A rectangle differences element, representing the numeric differences between the Rect entry and the border box (see Table 167 in PDF spect) to account for space consumed by graphic elements such as a border.
		/// </summary>
		public RectangleElement EntryRD { get { if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(EntryRDName, false, null); return mEntryRD; } set { mEntryRD = SetElement<RectangleElement>(EntryRDName, false, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		/// <summary>
		/// A border style element specifying the line width and dash pattern that shall be used in drawing the border.
		/// </summary>
		public BorderStyleElement EntryBS { get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(EntryBSName, false, null); return mEntryBS; } set { mEntryBS = SetElement<BorderStyleElement>(EntryBSName, false, null, value); } }
		/// <summary>
		/// An array of two names specifying the line ending styles that shall be used in drawing the callout line, defined only if IT is FreeTextCallout:
		/// The first name effectively replaces the projecting lengths for Line annotation - see 12.5.6.7, “Line Annotations”. For some line end types, there is also a line cap affecting the entire line.
		/// Arrow The second name shall replace the L entry in the line dictionary for Line annotations, and shall draw a type of line ending.
		/// Currently defined line ending style names are: see Table 176 in PDF spec - Ignored for FreeText
		/// </summary>
		public string EntryLE { get { return GetName(EntryLEName); } set { SetName(EntryLEName, value); } }
		/// <summary>
		/// To improve performance, rather than iterate through the keys everytime, the entries are cached as they are requested.
		/// As no mechanism has been provided to detect changes to the underlying element, this function exists to clear the cache, in anticipation of changes.
		/// </summary>
		public override void ClearCache() {
			// Base cache is cleared first; DA, Q, DS, IT and LE are uncached and are always read
			// from the dictionary.
			base.ClearCache();

			mEntryCL = null;
			mEntryBE = null;
			mEntryRD = null;
			mEntryBS = null;
		}
		#endregion
		#region Developer
		#endregion
		#region Internal
		#endregion
		#region Private
		#endregion
	}
}
