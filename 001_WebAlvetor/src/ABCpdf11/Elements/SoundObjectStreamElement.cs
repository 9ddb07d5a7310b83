/*
 * Wraps a PDF sound object that must be backed by a stream: Create builds a new StreamObject, and
 * Assign rejects anything that is not one. Entry versions are resolved first by the base class,
 * then by the stream's own element, then by the local table. Validate checks the stream element
 * first, then Type, the required R, the E encoding list and the CP reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SoundObjectStreamElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCP;

		/// <summary>
		/// Defaults to indirect; only CreationOptions.Direct on the relation constructor clears it.
		/// </summary>
		public SoundObjectStreamElement() { Indirect = true; }
		public SoundObjectStreamElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom not compatible with host"); }
		public SoundObjectStreamElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj not compatible"); }
		public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		/// <summary>
		/// The new StreamObject is created in host.Soup, the same Soup as the element it was
		/// created from.
		/// </summary>
		protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }
		/// <summary>
		/// Succeeds only when the base assignment succeeds and the resulting Object is a
		/// StreamObject. Any other object fails, and the atom-based constructors then throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Object is StreamObject; }
		public override object Clone() { return Element.Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { "R" }); }
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion version = base.GetEntryVersion(entry); if (version != PDFVersion.None) return version; {
				// The stream element is consulted between the base class and the local table. A
				// key it knows therefore takes that version before the sound-specific cases are
				// reached.
				StreamElement sElement = StreamElement; if (sElement != null){ version = sElement.GetEntryVersion(entry); if (version != PDFVersion.None) return version; }} switch (entry) { case "Type": return PDFVersion.PDF10; case "R": return PDFVersion.PDF10; case "C": return PDFVersion.PDF10; case "B": return PDFVersion.PDF10; case "E": return PDFVersion.PDF10; case "CO": return PDFVersion.PDF10; case "CP": return PDFVersion.PDF10; default: return PDFVersion.None; } }
		public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				// A missing stream element is reported as a missing required entry before any key
				// is started.
				StreamElement EntrySElement = StreamElement; if (EntrySElement != null) EntrySElement.Validate(validation); if (EntrySElement == null) validation.ReportMissingRequiredEntry();
				validation.Start("Type");
				string T = EntryType;
				// Type is optional: null passes, and any value other than Sound is reported.
				if (T != "Sound" && T != null) validation.ReportIncorrectEntryValue(T);
				validation.Start("R");
				double? EntryRV = EntryR;
				if (EntryRV == null) validation.ReportMissingRequiredEntry();
				validation.Start("C");
				int? EntryCV = EntryC;
				validation.Start("B");
				int? EntryBV = EntryB;
				validation.Start("E");
				string E = EntryE;
				// Only the encodings Raw, Signed, muLaw and ALaw are accepted; an absent E passes.
				if (E != "Raw" && E != "Signed" && E != "muLaw" && E != "ALaw" && E != null) validation.ReportIncorrectEntryValue(E);
				validation.Start("CO");
				string EntryCOV = EntryCO;
				validation.Start("CP");
				Element EntryCPV = EntryCP;
				// CP is typed as a bare Element and is only recorded by its Ref through Seen; no
				// Validate call is made on it.
				if (EntryCPV != null && ValidationContext != null) ValidationContext.Seen(EntryCPV.Ref);
				return; } catch (Exception ex) { validation.ReportException(this, ex); return; } finally { ValidationContext = null; validation.Finish(this); } }

		public StreamElement StreamElement { get { return GetStreamElement(); } }
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public double? EntryR { get { return GetReal("R"); } set { SetReal("R", value); } }
		public int? EntryC { get { return GetNum("C"); } set { SetNum("C", value); } }
		public int? EntryB { get { return GetNum("B"); } set { SetNum("B", value); } }
		public string EntryE { get { return GetName("E"); } set { SetName("E", value); } }
		public string EntryCO { get { return GetName("CO"); } set { SetName("CO", value); } }
		public Element EntryCP { get { if (mEntryCP == null) mEntryCP = GetElement<Element>("CP", false); return mEntryCP; } set { mEntryCP = SetElement<Element>("CP", false, null, value); } }
		public override void ClearCache() { base.ClearCache(); mEntryCP = null; }
	}
}
