/*
 * Wraps a dictionary atom whose four known entries are typed properties read and written straight
 * through the dictionary, with no cached children. GetRequiredEntries adds two of those keys to
 * the base list. GetEntryVersion maps each known key to a minimum PDF version once the base has
 * had first say. Validate checks one entry's value and the presence of the two required ones.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DeveloperExtensionsElement : Element {
		public DeveloperExtensionsElement() { }
		/// <summary>
		/// Assign accepts only dictionary atoms, so any other atom makes this constructor throw.
		/// </summary>
		public DeveloperExtensionsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DeveloperExtensionsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
		/// <summary>
		/// Clone passes the current Indirect flag, so the copy is stored the same way as the
		/// original.
		/// </summary>
		public override object Clone() { return Element.Clone(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513012129), am.bkj(1513012151) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			// A version from the base wins. A key that neither the base nor this list knows
			// returns None.
			if (v != PDFVersion.None) return v;
			if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1513012129)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1513012151)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1512992625)) v = PDFVersion.PDF20;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// A missing type entry passes, and only a present value other than the expected
				// name is reported.
				if (type != am.bkj(1513012120) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkj(1513012129));
				if (EntryBaseVersion == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513012151));
				// A null extension level counts as a missing required entry.
				if (null == EntryExtensionLevel) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512992625));
				string url = EntryURL;
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
		public string EntryBaseVersion { get { return GetName(am.bkj(1513012129)); } set { SetName(am.bkj(1513012129), value); } }
		public int? EntryExtensionLevel { get { return GetNum(am.bkj(1513012151)); } set { SetNum(am.bkj(1513012151), value); } }
		public string EntryURL { get { return GetString(am.bkj(1512992625)); } set { SetString(am.bkj(1512992625), value); } }
		public override void ClearCache() { base.ClearCache(); }
	}
}
