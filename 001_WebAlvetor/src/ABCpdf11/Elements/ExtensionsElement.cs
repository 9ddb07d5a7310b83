/*
 * Wraps a dictionary atom that may hold entries beyond the declared ones, since the default
 * constructor sets AnyEntryOK. It exposes a type name and one nested DeveloperExtensionsElement,
 * cached in mEntryADBE. Validate checks the type name and recurses into the nested element.
 * GetEntryVersion gives PDF10 to the type key and PDF17Extension3 to the nested key.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	public class ExtensionsElement: Element {

		#region Constructors

		public ExtensionsElement(): base() {
			// Set here so that every other constructor, each of which chains through this(), has
			// it in place before Assign or Create runs.
			AnyEntryOK = true;
		}
		public ExtensionsElement(Atom atom, IndirectObject host): 
			this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public ExtensionsElement(IndirectObject obj):
			this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default):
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
			return Clone<ExtensionsElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011055)) {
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
					// Null passes; a present name other than the allowed one is reported.
					if (type != am.bkj(1512991526) && type != null) {
						validation.ReportIncorrectEntryValue(type);
					}
				}
		
				validation.Start(am.bkj(1513011055));
				{
					DeveloperExtensionsElement e = EntryADBE;
					// An absent nested entry is not reported; it is validated only when present.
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
	
		public DeveloperExtensionsElement EntryADBE {
			get {
				if (mEntryADBE == null) {
					// Built on first read with a null factory argument and cached; a null result
					// is not kept, so later reads retry.
					mEntryADBE = GetElement<DeveloperExtensionsElement>(am.bkj(1513011055), false, null);
				}
				return mEntryADBE;
			}
			set {
				mEntryADBE = SetElement<DeveloperExtensionsElement>(am.bkj(1513011055), false, null, value);
			}
		}

		#endregion Entries

		#region Cache

		public override void ClearCache() {
			base.ClearCache();
			// Reset so the next EntryADBE read wraps the current dictionary again.
			mEntryADBE = null;
		}

		#endregion Cache

		#region (Members)

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeveloperExtensionsElement mEntryADBE;

		#endregion
	}
}
