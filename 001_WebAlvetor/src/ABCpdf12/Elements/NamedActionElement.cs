/*
 * Wraps a named action whose S and N entries are both required: GetRequiredEntries adds them to
 * the base list, GetEntryVersion maps both to PDF 1.0, and Validate checks that each is present
 * and holds one of a fixed set of accepted names.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class NamedActionElement : ActionElement {
		public NamedActionElement() { }
		public NamedActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882)); }
		public NamedActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830)); }
		/// <summary>
		/// The parameterless constructor does not set Indirect, so with Default the base class's
		/// own setting is kept.
		/// </summary>
		public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <summary>
		/// Passes this element's Indirect flag through to the base clone helper.
		/// </summary>
		public override object Clone() { return base.Clone<NamedActionElement>(this, this.Indirect); }

		/// <summary>
		/// The S and N keys are appended after the base class's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1512993842) }); } // Required if Doc The value of the option - _12.6.4.11_ - v1.2
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.None) return ver;
			if (entry == StringTable.Get(1512988249)) return PDFVersion.PDF10; // mEntryS
			if (entry == StringTable.Get(1512993842)) return PDFVersion.PDF10; // mEntryN
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(StringTable.Get(1512988249));
				{ // Required if Doc The value of the option - _12.6.4.11_ - v1.2
					string name = this.EntryS;
					// A missing value is reported once; the null test on the next line keeps it
					// from also being reported as a wrong value.
					if (name == null) validation.ReportMissingRequiredEntry();
					if (name != StringTable.Get(1512993183) && name != null) validation.ReportIncorrectEntryValue(name);
				}
				validation.Start(StringTable.Get(1512993842));
				{ // Required, NAME - _12.6.4.11_ - v1.2
					string name = this.EntryN;
					if (name == null) validation.ReportMissingRequiredEntry();
					// N must equal one of four fixed names; any other present value is reported as
					// it stands.
					if (name != StringTable.Get(1513006598) && name != StringTable.Get(1513006609) && name != StringTable.Get(1513007072) && name != StringTable.Get(1513007088) && name != null) validation.ReportIncorrectEntryValue(name);
				}
			} catch (Exception ex) { validation.ReportException(this, ex);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryN { get { return GetName(StringTable.Get(1512993842)); } set { SetName(StringTable.Get(1512993842), value); } } // Required, NAME - _12.6.4.11_ - v1.2

		/// <summary>
		/// Only the base cache is cleared, as this class adds no cached fields of its own.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); }
	}
}
