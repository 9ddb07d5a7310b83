/*
 * Wraps a square annotation and layers BS, IC, BE, RD and IT on top of the inherited
 * markup-annotation entries. The four dictionary or array entries are cached in fields on first
 * read and reset by ClearCache, while IT is read straight from the dictionary. Validate requires
 * Subtype to be Square and recurses into the border style, border effect and rectangle when they
 * are present. It also range-checks each IC colour component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SquareAnnotationElement : MarkupAnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;

		/// <summary>
		/// Defaults to indirect; only CreationOptions.Direct in the relation constructor turns it
		/// off.
		/// </summary>
		public SquareAnnotationElement() { Indirect = true; }
		public SquareAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom not compatible with host"); }
		public SquareAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj not compatible"); }
		public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		public override object Clone() { return Element.Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { "Subtype" }); }
		/// <summary>
		/// Versions climb per key: BS is PDF10, IC PDF14, BE and RD PDF15, and IT PDF16. They apply
		/// only when the base class returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion version = base.GetEntryVersion(entry); if (version != PDFVersion.None) return version; switch (entry) { case "Subtype": return PDFVersion.PDF10; case "BS": return PDFVersion.PDF10; case "IC": return PDFVersion.PDF14; case "BE": return PDFVersion.PDF15; case "RD": return PDFVersion.PDF15; case "IT": return PDFVersion.PDF16; default: return PDFVersion.None; } }
		public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				validation.Start("Subtype");
				string ST = EntrySubtype;
				if (ST == null) validation.ReportMissingRequiredEntry();
				if (ST != "Square" && ST != null) validation.ReportIncorrectEntryValue(ST);
				validation.Start("BS");
				BorderStyleElement EntryBSV = EntryBS;
				if (EntryBSV != null) EntryBSV.Validate(validation);
				validation.Start("IC");
				IList<double> EntryICV = EntryIC;
				// EntryICV is the list the getter has just cached in mEntryIC, so mEntryIC is
				// non-null whenever this block runs. Each component must lie in 0 to 1: for an IC
				// of 0.2, 1.3, 0, only "1.3" is reported. The inner finally clears the array's
				// ValidationContext even if a read throws.
				if (EntryICV != null) { int I, C  = EntryICV.Count; try { mEntryIC.ValidationContext = ValidationContext; for (I = 0; I < C; I++) { double D = EntryICV[I]; if (D < 0) validation.ReportIncorrectEntryValue((D).ToString()); if (D > 1) validation.ReportIncorrectEntryValue((D).ToString()); } } finally { mEntryIC.ValidationContext = null; } }
				validation.Start("BE");
				BorderEffectElement EntryBEV = EntryBE;
				if (EntryBEV != null) EntryBEV.Validate(validation);
				validation.Start("RD");
				RectangleElement EntryRDV = EntryRD;
				if (EntryRDV != null) EntryRDV.Validate(validation);
				validation.Start("IT");
				// IT is read without a value check, so only a getter exception can surface from
				// it.
				string EntryITV = EntryIT;
				return; } catch (Exception ex) { validation.ReportException(this, ex); return; } finally { ValidationContext = null; validation.Finish(this); } }

		public BorderStyleElement EntryBS { get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>("BS", false); return mEntryBS; } set { mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value); } }
		/// <summary>
		/// The getter reads IC as a double list using AtomicTypes.Numbers. The setter passes the
		/// current mEntryIC to SetAtomicArrayElement and caches what it returns.
		/// </summary>
		public IList<double> EntryIC { get { if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers); return mEntryIC; } set { mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value); } }
		public BorderEffectElement EntryBE { get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>("BE", false); return mEntryBE; } set { mEntryBE = SetElement<BorderEffectElement>("BE", false, null, value); } }
		public RectangleElement EntryRD { get { if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>("RD", false); return mEntryRD; } set { mEntryRD = SetElement<RectangleElement>("RD", false, null, value); } }
		public string EntryIT { get { return GetName("IT"); } set { SetName("IT", value); } }
		/// <summary>
		/// Clears all four cached wrappers; IT needs none because its getter reads the dictionary
		/// each time.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryBS = null; mEntryIC = null; mEntryBE = null; mEntryRD = null; }
	}
}
