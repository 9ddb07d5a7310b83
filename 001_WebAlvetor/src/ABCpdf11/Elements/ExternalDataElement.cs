/*
 * Wraps a dictionary atom with two name entries and one nested D3DMeasurementElement, which is
 * cached in mEntryM3DREF and read through ElementFactories.AutodetectFactory. GetRequiredEntries
 * lists the subtype key and the nested key. Validate reports absence only for the nested entry and
 * just reads the subtype. GetEntryVersion defers to the base, then gives PDF10 to the two name
 * keys and PDF17Extension3 to the nested key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	public class ExternalDataElement: Element {

		#region Constructors

		public ExternalDataElement(): base() {}
		public ExternalDataElement(Atom atom, IndirectObject host): 
			this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public ExternalDataElement(IndirectObject obj):
			this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default):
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
			return Clone<ExternalDataElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Appended after the base's keys, with the subtype key first and the nested key
			// second.
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513011066)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512964490)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011066)) {
				version = PDFVersion.PDF17Extension3;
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
				validation.Start(am.bkj(1512978064));
				{
					string type = EntryType;
					// Null passes; only a present name other than the allowed one is reported.
					if (type != am.bkj(1513011063) && type != null) {
						validation.ReportIncorrectEntryValue(type);
					}
				}
		
				validation.Start(am.bkj(1512964490));
				// Read only so that a throwing read is caught and reported; its value is not
				// checked.
				_ = EntrySubtype;

				validation.Start(am.bkj(1513011066));
				{
					D3DMeasurementElement e = EntryM3DREF;
					// A null entry is reported as missing and skipped, while a present one is
					// validated, so the two branches never both run.
					if (e == null) {
						validation.ReportMissingRequiredEntry();
					}
					if (e != null) {
						e.Validate(validation);
					}
				}
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Element Interface

		#region Entries

		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}
	
		public string EntrySubtype {
			get {
				return GetName(am.bkj(1512964490));
			}
			set {
				SetName(am.bkj(1512964490), value);
			}
		}
	
		public D3DMeasurementElement EntryM3DREF {
			get {
				if (mEntryM3DREF == null) {
					// Unlike the nested entries of the other wrappers here, this lookup passes
					// ElementFactories.AutodetectFactory rather than null. The result is cached,
					// but a null result is not kept.
					mEntryM3DREF = GetElement<D3DMeasurementElement>(am.bkj(1513011066), false, ElementFactories.AutodetectFactory);
				}
				return mEntryM3DREF;
			}
			set {
				// Caches whatever SetElement returns.
				mEntryM3DREF = SetElement<D3DMeasurementElement>(am.bkj(1513011066), false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion Entries

		#region Cache

		public override void ClearCache() {
			base.ClearCache();
			// Reset so the next EntryM3DREF read rebuilds it from the current dictionary.
			mEntryM3DREF = null;
		}
		#endregion Cache
		#region (Members)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DMeasurementElement mEntryM3DREF;
		#endregion
	}
}
