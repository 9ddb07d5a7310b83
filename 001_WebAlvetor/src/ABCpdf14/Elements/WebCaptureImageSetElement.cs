/*
 * Narrows the content-set element to a single EntryS name and adds EntryR, an integer array read
 * with AtomicTypes.Numbers and cached in a field. Required entries, versions, validation and cache
 * clearing all run the content-set logic first and then add this class's part. As a result, an
 * image set is checked against both rule sets. Binding is inherited unchanged, so only DictAtom
 * values are accepted.
 */
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements {
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
	public class WebCaptureImageSetElement : WebCaptureContentSetElement {
		#region Public Constructors
		public WebCaptureImageSetElement() {}
		public WebCaptureImageSetElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public WebCaptureImageSetElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()  {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion Public Constructors
		#region Public Overridden Methods
		public override Object Clone() {
			return Clone<WebCaptureImageSetElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
		// Appends after the four keys the content-set base adds, so EntryR becomes required
		// alongside them.
		entries.AddRange(new String[] {am.bkj(1512988249),am.bkj(1512987189)}); }
		/// <summary>
		/// A key the content-set base already versions returns from the first check, so only
		/// EntryR's key actually reaches the branches below.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.None)
				return version;
			if (entry == am.bkj(1512988249)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512987189)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) )
					return;
				// The base call runs every content-set check and then clears ValidationContext in
				// its finally block, so the context is assigned only after it returns.
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249));
				var entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// Only one of the two names the base accepts is allowed here; the base check on
				// the same entry has already run.
				if (entryS != am.bkj(1513009204) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512987189));
				var entryR = EntryR;
				if (entryR == null)
					validation.ReportMissingRequiredEntry();
				// The array's context is set for the loop and cleared in finally, even if reading
				// an item throws.
				if (entryR != null) {
						var count = entryR.Count;
						try {
							mEntryR.ValidationContext = ValidationContext;
							for (var i=0;i<count;++i) {
								var elEntryR = entryR[i];
							}
						}
						finally {
							mEntryR.ValidationContext = null;
						}
				}
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public Overridden Methods
		#region Public Properties
		public IList<int> EntryR {
			get {
				if (mEntryR == null)
					mEntryR = GetAtomicArrayElement<int>(am.bkj(1512987189), true, AtomicTypes.Numbers);
				return mEntryR;
			}
			set {
				mEntryR = SetAtomicArrayElement<int>(am.bkj(1512987189), AtomicTypes.Numbers, mEntryR, value);
			}
		}
		#endregion Public Properties
		#region Public Override Methods
		/// <summary>
		/// The base call also drops EntryO and EntrySI, so all three cached arrays are re-fetched
		/// on their next read.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryR = null;
		}
		#endregion Public Override Methods
		#region Protected Internal Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryR;
		#endregion Protected Internal Fields
		#region Internal Properties
		#endregion
	}
}
