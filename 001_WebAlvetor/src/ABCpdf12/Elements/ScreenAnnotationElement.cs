/*
 * Represents a screen annotation, exposing the T title string, the MK appearance characteristics
 * and the A and AA action entries on top of AnnotationElement. The three element-valued getters
 * fetch once and cache in protected fields, and ClearCache empties all of them. Validate runs the
 * base checks, requires Subtype to be Screen, and hands MK, A and AA to their own Validate
 * methods. Any exception is reported against this annotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ScreenAnnotationElement : AnnotationElement
	{
		// Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AppearanceCharacteristicsElement mEntryMK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationAdditionalActionsElement mEntryAA;

		// Construction
		public ScreenAnnotationElement() {
			// Screen annotations start as indirect objects; only CreationOptions.Direct in the
			// relation constructor turns that off.
			Indirect = true;
		}
		public ScreenAnnotationElement(Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
		}
		public ScreenAnnotationElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
		}
		public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// Operations
		public override object Clone() {
			return Clone<ScreenAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// T is read as a string entry, not a name, and is not cached.
		/// </summary>
		public string EntryT { get { return GetString(@"T"); } set { SetString(@"T", value); } }
		public AppearanceCharacteristicsElement EntryMK { get { if (mEntryMK == null) mEntryMK = GetElement<AppearanceCharacteristicsElement>(@"MK", false, null); return mEntryMK; } set { mEntryMK = SetElement<AppearanceCharacteristicsElement>(@"MK", false, null, value); } }
		/// <summary>
		/// Unlike MK and AA, the action is read and written through
		/// ElementFactories.AutodetectFactory instead of a null factory.
		/// </summary>
		public ActionElement EntryA { get { if (mEntryA == null) mEntryA = GetElement<ActionElement>(@"A", false, ElementFactories.AutodetectFactory); return mEntryA; } set { mEntryA = SetElement<ActionElement>(@"A", false, ElementFactories.AutodetectFactory, value); } }
		public AnnotationAdditionalActionsElement EntryAA { get { if (mEntryAA == null) mEntryAA = GetElement<AnnotationAdditionalActionsElement>(@"AA", false, null); return mEntryAA; } set { mEntryAA = SetElement<AnnotationAdditionalActionsElement>(@"AA", false, null, value); } }
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {@"Subtype"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
			// A needs PDF 1.1 and AA needs PDF 1.2, while the others need PDF 1.0; entries not
			// listed return 0 unless the base class knows them.
			if (entry== @"Subtype") ret = PDFVersion.PDF10; else
			if (entry== @"T") ret = PDFVersion.PDF10; else
			if (entry== @"MK") ret = PDFVersion.PDF10; else
			if (entry== @"A") ret = PDFVersion.PDF11; else
			if (entry== @"AA") ret = PDFVersion.PDF12;
			return ret;
		}
		public override void Validate(Validation validation) {
			try {
				//locals
				string str;
				AppearanceCharacteristicsElement entryMK;
				ActionElement entryA;
				AnnotationAdditionalActionsElement entryAA;
				//validate
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				//Subtype
				validation.Start(@"Subtype");
				str = EntrySubtype;
				// A missing Subtype and a wrong one are separate reports; a value such as Text
				// triggers only the incorrect-value report.
				if (str == null) validation.ReportMissingRequiredEntry();
				if (!(str == @"Screen") && str != null) validation.ReportIncorrectEntryValue(str);
				//T
				validation.Start(@"T");
				{string ignore__ = EntryT;}
				//MK
				validation.Start(@"MK");
				entryMK = EntryMK;
				if (entryMK != null) entryMK.Validate(validation);
				//A
				validation.Start(@"A");
				entryA = EntryA;
				if (entryA != null) entryA.Validate(validation);
				//AA
				validation.Start(@"AA");
				entryAA = EntryAA;
				if (entryAA != null) entryAA.Validate(validation);
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public override void ClearCache() {
			// Cache
			base.ClearCache();
			// Nulling all three makes the next getter call reread MK, A and AA from the
			// dictionary.
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;

		}
	}
}
