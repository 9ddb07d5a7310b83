/*
 * Wraps a sound annotation and adds its Subtype, Sound and Name entries to the markup-annotation
 * behaviour it inherits. Validate runs the base checks first and then requires Subtype to be
 * Sound. It also requires a Sound stream, which it validates recursively; Name is only read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SoundAnnotationElement : MarkupAnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;

		/// <summary>
		/// Every constructor chains here, so a new sound annotation is indirect unless
		/// CreationOptions.Direct is passed explicitly.
		/// </summary>
		public SoundAnnotationElement() { Indirect = true; }
		public SoundAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom not compatible with host"); }
		public SoundAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj not compatible"); }
		public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		public override object Clone() { return Element.Clone(this, Indirect); }

		/// <summary>
		/// Appends Subtype and Sound after the base class's required entries, so the list holds
		/// both sets.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { "Subtype", "Sound" }); }
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion version = base.GetEntryVersion(entry); if (version != PDFVersion.None) return version; switch (entry) { case "Subtype": return PDFVersion.PDF10; case "Sound": return PDFVersion.PDF10; case "Name": return PDFVersion.PDF10; default: return PDFVersion.None; } }
		public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				validation.Start("Subtype");
				string ST = EntrySubtype;
				if (ST == null) validation.ReportMissingRequiredEntry();
				// A missing Subtype and a wrong one are separate reports. A Subtype of Text, for
				// example, is reported as "Text".
				if (ST != "Sound" && ST != null) validation.ReportIncorrectEntryValue(ST);
				validation.Start("Sound");
				SoundObjectStreamElement EntrySoundV = EntrySound;
				if (EntrySoundV == null) validation.ReportMissingRequiredEntry();
				// A Sound stream embedded directly is reported as not indirect, yet it is still
				// validated.
				if (EntrySoundV != null) { if (EntrySoundV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); EntrySoundV.Validate(validation); }
				validation.Start("Name");
				// Name has no allowed-value list, so reading it here only lets getter exceptions
				// reach the catch below.
				string EntryNameV = EntryName;
				return; } catch (Exception ex) { validation.ReportException(this, ex); return; } finally { ValidationContext = null; validation.Finish(this); } }

		public SoundObjectStreamElement EntrySound { get { if (mEntrySound == null) mEntrySound = GetElement<SoundObjectStreamElement>("Sound", true); return mEntrySound; } set { mEntrySound = SetElement<SoundObjectStreamElement>("Sound", true, null, value); } }
		public string EntryName { get { return GetName("Name"); } set { SetName("Name", value); } }
		public override void ClearCache() { base.ClearCache(); mEntrySound = null; }
	}
}
