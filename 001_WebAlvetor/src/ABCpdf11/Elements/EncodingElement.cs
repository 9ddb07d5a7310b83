/*
 * Wraps a dictionary atom as a typed element with two name entries and one array entry, whose
 * wrapper is cached in mEntryDifferences. The constructors either bind an existing atom or object,
 * throwing ArgumentException when Assign rejects it, or create a new object in a related element's
 * host. Validate checks the entries in a fixed order. GetEntryVersion gives each local key PDF10
 * when the base has no answer.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	public class EncodingElement: Element {

		#region Constructors

		public EncodingElement(): base() {}
		/// <summary>
		/// Assign returns false, and so this throws, when the base rejects the atom or the atom is
		/// not a DictAtom.
		/// </summary>
		public EncodingElement(Atom atom, IndirectObject host): 
			this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public EncodingElement(IndirectObject obj):
			this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Default leaves Indirect as the base constructor set it; only Indirect and Direct
		/// override it, and they are applied before Create builds the object in relation.Host.
		/// </summary>
		public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default):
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
			return Clone<EncodingElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-None answer from the base wins; only keys the base leaves as None are matched
			// here, and any other key stays None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011194)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011145)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// When Start declines, the early return still runs the finally block, so Finish is
				// called and ValidationContext is cleared.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					string type = EntryType;
					// A missing value (null) passes; only a present name other than the allowed
					// one is reported. For EntryBaseEncoding below, three names are allowed.
					if (type != am.bkj(1512964595) && type != null) {
						validation.ReportIncorrectEntryValue(type);
					}
				}
		
				validation.Start(am.bkj(1513011194));
				{
					string value = EntryBaseEncoding;
					if (value != am.bkj(1512976918) && value != am.bkj(1512977401) && value != am.bkj(1512979726) && value != null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
		
				validation.Start(am.bkj(1513011145));
				{
					ArrayElement<Element> array = EntryDifferences;
					if (array != null) {
						int count = array.Count;
						try {
							// The array borrows this element's validation context only while its
							// items are checked. The inner finally resets it even if an item
							// throws, before the outer catch reports the exception. Null items are
							// skipped.
							mEntryDifferences.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								Element item = array[i];
								if (item != null) {
									item.Validate(validation);
								}
							}
						} finally {
							mEntryDifferences.ValidationContext = null;
						}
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
	
		public string EntryBaseEncoding {
			get {
				return GetName(am.bkj(1513011194));
			}
			set {
				SetName(am.bkj(1513011194), value);
			}
		}
	
		public ArrayElement<Element> EntryDifferences {
			get {
				if (mEntryDifferences == null) {
					// Built on first read and cached; a null result is not kept, so reads keep
					// retrying while the entry is absent.
					mEntryDifferences = GetArrayElement<Element>(am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryDifferences;
			}
			set {
				mEntryDifferences = SetArrayElement<Element>(am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion Entries

		#region Cache

		public override void ClearCache() {
			base.ClearCache();
			// Without this reset, EntryDifferences would keep returning the wrapper built before
			// the dictionary changed.
			mEntryDifferences = null;
		}

		#endregion Cache

		#region (Members)

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDifferences;

		#endregion
	}
}
