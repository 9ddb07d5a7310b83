/*
 * Wraps a PDF sound action dictionary and exposes its S, Sound, Volume, Synchronous, Repeat and
 * Mix entries as typed properties over the underlying dictionary. Validate works through the
 * entries in a fixed order. It calls validation.Start with each key before checking it, so each
 * report is attributed to that key, and it recurses into the sound stream. The Sound wrapper is
 * cached in mEntrySound, which ClearCache and the Sound setter reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SoundActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;

		public SoundActionElement() { }
     	public SoundActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom not compatible with host"); }
		public SoundActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj not compatible"); }
		public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		public override object Clone() { return Element.Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { "S", "Sound" }); }
		/// <summary>
		/// The base class wins: this table applies only when the base returns None. Every key it
		/// knows maps to PDF10, and any other key yields None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion version = base.GetEntryVersion(entry); if (version != PDFVersion.None) return version; switch (entry) { case "S": return PDFVersion.PDF10; case "Sound": return PDFVersion.PDF10; case "Volume": return PDFVersion.PDF10; case "Synchronous": return PDFVersion.PDF10; case "Repeat": return PDFVersion.PDF10; case "Mix": return PDFVersion.PDF10; default: return PDFVersion.None; } }
		/// <summary>
		/// The early return sits inside try, so the finally still clears ValidationContext and
		/// calls Finish even when Start declines this element.
		/// </summary>
		public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				validation.Start("S");
				string ST = EntryS;
				if (ST == null) validation.ReportMissingRequiredEntry();
				if (ST != "Sound" && ST != null) validation.ReportIncorrectEntryValue(ST);
				validation.Start("Sound");
				SoundObjectStreamElement EntrySoundV = EntrySound;
				if (EntrySoundV == null) validation.ReportMissingRequiredEntry();
				// A Sound value with no Ref is reported as not indirect, but it is still validated
				// recursively.
				if (EntrySoundV != null) { if (EntrySoundV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); EntrySoundV.Validate(validation); }
				validation.Start("Volume");
				// Comparisons with a null double? are false, so an absent Volume raises nothing. A
				// Volume of 1.5 fails only the upper check and is reported as "1.5".
				double? EntryVolumeV = EntryVolume; if (EntryVolumeV < 0) validation.ReportIncorrectEntryValue((EntryVolumeV).ToString()); if (EntryVolumeV > 1) validation.ReportIncorrectEntryValue((EntryVolumeV).ToString());
				validation.Start("Synchronous");
				bool? EntrySynchronousV = EntrySynchronous;
				validation.Start("Repeat");
				bool? EntryRepeatV = EntryRepeat;
				validation.Start("Mix");
				bool? EntryMixV = EntryMix;
				return; } catch (Exception ex) { validation.ReportException(this, ex); return; } finally { ValidationContext = null; validation.Finish(this); } }

		/// <summary>
		/// The getter caches only a non-null result, so an absent Sound entry is looked up again on
		/// every read. The setter caches whatever SetElement returns.
		/// </summary>
		public SoundObjectStreamElement EntrySound { get { if (mEntrySound == null) mEntrySound = GetElement<SoundObjectStreamElement>("Sound", true); return mEntrySound; } set { mEntrySound = SetElement<SoundObjectStreamElement>("Sound", true, null, value); } }
		public double? EntryVolume { get { return GetReal("Volume"); } set { SetReal("Volume", value); } }
		public bool? EntrySynchronous { get { return GetBool("Synchronous"); } set { SetBool("Synchronous", value); } }
		public bool? EntryRepeat { get { return GetBool("Repeat"); } set { SetBool("Repeat", value); } }
		public bool? EntryMix { get { return GetBool("Mix"); } set { SetBool("Mix", value); } }
		public override void ClearCache() { base.ClearCache(); mEntrySound = null; }
	}
}
