/*
 * Wraps a dictionary atom with five name entries, two integer entries and one nested element
 * cached in mEntryCF. GetRequiredEntries lists the EntryFilter and EntryV keys. GetEntryVersion
 * returns fixed versions for most keys, but it computes the EntryV key's version from the value
 * currently stored there, so the answer follows the dictionary's contents. Validate visits the
 * entries in a fixed order, reading plain values and recursing only into EntryCF.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	public class EncryptionElement: Element {

		#region Constructors

		public EncryptionElement(): base() {}
		public EncryptionElement(Atom atom, IndirectObject host): 
			this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public EncryptionElement(IndirectObject obj):
			this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default):
			this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion Constructors

		#region Element Interface

		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<EncryptionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513010856), am.bkj(1512991402)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			if (entry == am.bkj(1513010856)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011110)) {
				version = PDFVersion.PDF13;
			} else if (entry == am.bkj(1512991402)) {
				// Read live through EntryV: a stored 4 gives PDF15 | PDF20Deprecated, and an
				// absent entry counts as 0, giving PDF10 | PDF17Obsolescent | PDF20Deprecated.
				version = GetAlgorithmVersion(EntryV);
			} else if (entry == am.bkj(1512997131)) {
				// Version flags combine with |; here an introducing version is joined with a
				// PDF20Deprecated marker.
				version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
			} else if (entry == am.bkj(1513011126)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513011087)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513011098)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513011089)) {
				version = PDFVersion.PDF16;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513010856));
				// Only EntryFilter's absence is reported during validation.
				if (EntryFilter == null) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1513011110));
				// These reads discard their values and check no ranges. A read that throws is
				// caught below and reported against this element, which ends the remaining checks.
				_ = EntrySubFilter;

				validation.Start(am.bkj(1512991402));
				_ = EntryV;

				validation.Start(am.bkj(1512997131));
				_ = EntryLength;

				validation.Start(am.bkj(1513011126));
				{
					// Validated recursively with the same Validation object while this key's Start
					// is the current one.
					Element e = EntryCF;
					if (e != null) {
						e.Validate(validation);
					}
				}

				validation.Start(am.bkj(1513011087));
				_ = EntryStmF;

				validation.Start(am.bkj(1513011098));
				_ = EntryStrF;

				validation.Start(am.bkj(1513011089));
				_=EntryEFF;
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Null is treated as 0. Numbers 0 through 5 map to fixed flag sets, and anything else,
		/// including negatives or 6, returns None. For example, 5 gives PDF17Extension3 | PDF20.
		/// </summary>
		private static PDFVersion GetAlgorithmVersion(Nullable<int> value) {
			switch (value ?? 0) {
				case 0:
				return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 1:
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case 2:
				return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
				case 3:
				return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 4:
				return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				case 5:
				return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
			}
			return PDFVersion.None;
		}

		#endregion Element Interface

		#region Entries

		public string EntryFilter {
			get {
				return GetName(am.bkj(1513010856));
			}
			set {
				SetName(am.bkj(1513010856), value);
			}
		}
	
		public string EntrySubFilter {
			get {
				return GetName(am.bkj(1513011110));
			}
			set {
				SetName(am.bkj(1513011110), value);
			}
		}
	
		public Nullable<int> EntryV {
			get {
				return GetNum(am.bkj(1512991402));
			}
			set {
				SetNum(am.bkj(1512991402), value);
			}
		}
	
		public Nullable<int> EntryLength {
			get {
				return GetNum(am.bkj(1512997131));
			}
			set {
				SetNum(am.bkj(1512997131), value);
			}
		}
	
		public Element EntryCF {
			get {
				if (mEntryCF == null) {
					// Built on first read with a null factory argument and cached; a null result
					// is not kept, so reads retry while the entry is absent.
					mEntryCF = GetElement<Element>(am.bkj(1513011126), false, null);
				}
				return mEntryCF;
			}
			set {
				// The cache holds whatever SetElement returns.
				mEntryCF = SetElement<Element>(am.bkj(1513011126), false, null, value);
			}
		}
	
		public string EntryStmF {
			get {
				return GetName(am.bkj(1513011087));
			}
			set {
				SetName(am.bkj(1513011087), value);
			}
		}
	
		public string EntryStrF {
			get {
				return GetName(am.bkj(1513011098));
			}
			set {
				SetName(am.bkj(1513011098), value);
			}
		}
	
		public string EntryEFF {
			get {
				return GetName(am.bkj(1513011089));
			}
			set {
				SetName(am.bkj(1513011089), value);
			}
		}

		#endregion Entries

		#region Cache

		public override void ClearCache() {
			base.ClearCache();
			// Clearing mEntryCF makes the next EntryCF read rebuild it from the current
			// dictionary.
			mEntryCF = null;
		}
		#endregion Cache
		#region (Members)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCF;
		#endregion
	}
}
