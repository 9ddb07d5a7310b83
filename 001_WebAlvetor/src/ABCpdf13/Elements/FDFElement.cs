/*
 * Wraps a PDF dictionary atom and exposes its entries as typed properties. Structured entries are
 * read lazily through the base Get/Set helpers and cached in protected fields, while plain string
 * and name entries are read fresh on each access. Validate walks every entry in a fixed order,
 * announcing each key to the Validation object before checking it. It hands its own
 * ValidationContext to child arrays only for the length of their loop. ClearCache drops all cached
 * children so later reads go back to the underlying atom.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements {
    public class FDFElement : Element{
		/// <summary>
		/// Each of these eight fields caches the object built by the matching property getter. They
		/// stay null until first read and are reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FDFFieldElement> mEntryFields = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FDFPageElement> mEntryPages = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AnnotationElement> mEntryAnnots = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryDifferences = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FDFJavaScriptElement mEntryJavaScript = null;

		public FDFElement () {}
		/// <summary>
		/// Throws when Assign fails, which includes the case where the atom is not a dictionary, so
		/// a constructed instance always wraps a DictAtom.
		/// </summary>
		public FDFElement (Atom atom, IndirectObject host) : this () {
			if (!Assign (atom, host)) throw new ArgumentException (am.bkj(1512992882));
		}
		public FDFElement (IndirectObject obj) : this () {
			if (!Assign (obj)) throw new ArgumentException (am.bkj(1512992830));
		}
		/// <summary>
		/// CreationOptions.Default leaves Indirect at whatever the base class gives; only Indirect
		/// and Direct force the flag before Create builds the object in the relation's host.
		/// </summary>
		public FDFElement (Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
			Create (relation.Host);
		}
		public override bool Assign (Atom atom, IndirectObject host) {
			// The base assignment runs first, so Atom is the newly assigned value when it is
			// checked; a non-dictionary atom fails even if the base accepted it.
			return base.Assign (atom, host) && (Atom is DictAtom);
		}
		public override Object Clone () {
			// The current Indirect flag is passed through, so a clone is direct or indirect just
			// as the original is.
			return Clone<FDFElement> (this, Indirect);
		}
		public override PDFVersion GetEntryVersion (string entry) {
			// A version known to the base class wins. Otherwise the key is matched against this
			// element's own table, and an unmatched key stays Unknown. For example, the key used
			// by EntryDifferences yields PDF14.
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkj(1512980394)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997238)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011008)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011037)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991566)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512964595)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512964983)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1513011145)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1513011724)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1513010990)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1512993034)) version = PDFVersion.PDF14;
			return version;
		}
		public override void Validate (Validation validation) {
			try {
				// The return sits inside the try, so the finally block still clears
				// ValidationContext and calls Finish even when Start declines this element.
				if (!validation.Start (this)) return;
				string strVal;
				int i;
				int n;
				base.Validate (validation);
				// Set so that child arrays and the Differences check below can report against this
				// element's context.
				ValidationContext = validation;
				#region Entries
				validation.Start (am.bkj(1512980394));
				FileSpecificationElement entryF = EntryF;
				if (entryF != null) entryF.Validate (validation);
				validation.Start (am.bkj(1512997238));
				IList<string> entryID = EntryID;
				if (entryID != null) {
					n = entryID.Count;
					// Exactly two strings are expected; three would report
					// ReportIncorrectNumberOfEntries(2, 3). The items are still read afterwards.
					if (n != 2) validation.ReportIncorrectNumberOfEntries (2, n);
					try {
						// The EntryID getter has just filled mEntryID, so the field is non-null
						// here.
						mEntryID.ValidationContext = ValidationContext;
						for (i = 0; i < n; i++) {
							string entryIDI = entryID [i];
						}
					}
					finally {
						// Clearing in finally means an exception from an item never leaves the
						// array holding this element's context.
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start (am.bkj(1513011008));
				ArrayElement<FDFFieldElement> entryFields = EntryFields;
				if (entryFields != null) {
					int nFields = entryFields.Count;
					try {
						mEntryFields.ValidationContext = ValidationContext;
						for (i = 0; i < nFields; i++) {
							FDFFieldElement entryFieldsI = entryFields [i];
							// Null array slots are skipped rather than reported. The same rule
							// holds for the Pages, Annots and EmbeddedFDFs loops below.
							if (entryFieldsI != null) entryFieldsI.Validate (validation);
						}
					}
					finally {
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start (am.bkj(1513011037));
				string entryStatus = EntryStatus;
				validation.Start (am.bkj(1512991566));
				ArrayElement<FDFPageElement> entryPages = EntryPages;
				if (entryPages != null) {
					int nPages = entryPages.Count;
					try {
						mEntryPages.ValidationContext = ValidationContext;
						for (i = 0; i < nPages; i++) {
							FDFPageElement entryPagesI = entryPages [i];
							if (entryPagesI != null) entryPagesI.Validate (validation);
						}
					}
					finally {
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start (am.bkj(1512964595));
				strVal = EntryEncoding;
				// A missing entry (null) is accepted; any other value outside the six listed names
				// is reported with the value itself.
				if (strVal != (am.bkj(1513011005)) && strVal != (am.bkj(1513010950)) && strVal != (am.bkj(1513010962)) && strVal != (am.bkj(1513010412)) && strVal != (am.bkj(1513010426)) && strVal != (am.bkj(1513010416)) && strVal != null) {
					validation.ReportIncorrectEntryValue (strVal);
				}
				validation.Start (am.bkj(1512964983));
				ArrayElement<AnnotationElement> entryAnnots = EntryAnnots;
				if (entryAnnots != null) {
					int annotsN = entryAnnots.Count;
					try {
						mEntryAnnots.ValidationContext = ValidationContext;
						for (i = 0; i < annotsN; i++) {
							AnnotationElement entryAnnotsI = entryAnnots [i];
							if (entryAnnotsI != null) entryAnnotsI.Validate (validation);
						}
					}
					finally {
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start (am.bkj(1513011145));
				StreamElement entryDifferences = EntryDifferences;
				if (entryDifferences != null) {
					// A null Ref means the stream is stored directly inside this dictionary, which
					// is reported. The stream's own validation still runs either way.
					if (entryDifferences.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
					entryDifferences.Validate (validation);
				}
				validation.Start (am.bkj(1513011724));
				string entryTarget = EntryTarget;
				validation.Start (am.bkj(1513010990));
				ArrayElement<FileSpecificationElement> entryEmbeddedFDFs = EntryEmbeddedFDFs;
				if (entryEmbeddedFDFs != null) {
					int nEmbeddedFDFs = entryEmbeddedFDFs.Count;
					try {
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (i = 0; i < nEmbeddedFDFs; i++) {
							FileSpecificationElement entryEmbeddedFDFsI = entryEmbeddedFDFs [i];
							if (entryEmbeddedFDFsI != null) entryEmbeddedFDFsI.Validate (validation);
						}
					}
					finally {
						mEntryEmbeddedFDFs.ValidationContext = null;
					}
				}
				validation.Start (am.bkj(1512993034));
				FDFJavaScriptElement entryJavaScript = EntryJavaScript;
				if (entryJavaScript != null) entryJavaScript.Validate (validation);
				#endregion
			}
			catch (Exception e) {
				// Any exception is recorded against this element instead of propagating, so
				// entries after the failing one are not checked in this pass.
				validation.ReportException (this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish (this);
			}
		}

		#region Entries
		public FileSpecificationElement EntryF {
			// The cache is filled only while it is null. A getter that returns null leaves it
			// null, so the lookup is repeated on the next read.
			get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement> (am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory); return mEntryF; }
			// The setter replaces the cache with the element returned by SetElement rather than
			// with the value passed in.
			set { mEntryF = SetElement<FileSpecificationElement> (am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); }
		}
		public IList<string> EntryID {
			get { if (mEntryID == null) mEntryID = GetAtomicArrayElement<string> (am.bkj(1512997238), false, AtomicTypes.Strings); return mEntryID; }
			set { mEntryID = SetAtomicArrayElement (am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value); }
		}
		public ArrayElement<FDFFieldElement> EntryFields {
			get { if (mEntryFields == null) mEntryFields = GetArrayElement<FDFFieldElement> (am.bkj(1513011008), false, false, false, null); return mEntryFields; }
			set { mEntryFields = SetArrayElement (am.bkj(1513011008), false, false, false, null, value); }
		}
		public string EntryStatus {
			// String and name entries are not cached, so every read and write goes straight to the
			// dictionary and ClearCache has nothing to reset for them.
			get { return GetString (am.bkj(1513011037)); }
			set { SetString (am.bkj(1513011037), value); }
		}
		public ArrayElement<FDFPageElement> EntryPages {
			get { if (mEntryPages == null) mEntryPages = GetArrayElement<FDFPageElement> (am.bkj(1512991566), false, false, false, null); return mEntryPages; }
			set { mEntryPages = SetArrayElement (am.bkj(1512991566), false, false, false, null, value); }
		}
		public string EntryEncoding {
			get { return GetName (am.bkj(1512964595)); }
			set { SetName (am.bkj(1512964595), value); }
		}
		public ArrayElement<AnnotationElement> EntryAnnots {
			// Annots use the autodetecting factory, while Fields and Pages pass a null factory to
			// GetArrayElement.
			get { if (mEntryAnnots == null) mEntryAnnots = GetArrayElement<AnnotationElement> (am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory); return mEntryAnnots; }
			set { mEntryAnnots = SetArrayElement (am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		public StreamElement EntryDifferences {
			// This is the only entry whose second Get/SetElement argument is true.
			get { if (mEntryDifferences == null) mEntryDifferences = GetElement<StreamElement> (am.bkj(1513011145), true, null); return mEntryDifferences; }
			set { mEntryDifferences = SetElement<StreamElement> (am.bkj(1513011145), true, null, value); }
		}
		public string EntryTarget {
			get { return GetString (am.bkj(1513011724)); }
			set { SetString (am.bkj(1513011724), value); }
		}
		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs {
			get { if (mEntryEmbeddedFDFs == null) mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement> (am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory); return mEntryEmbeddedFDFs; }
			set { mEntryEmbeddedFDFs = SetArrayElement<FileSpecificationElement> (am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		public FDFJavaScriptElement EntryJavaScript {
			get { if (mEntryJavaScript == null) mEntryJavaScript = GetElement<FDFJavaScriptElement> (am.bkj(1512993034), false, null); return mEntryJavaScript; }
			set { mEntryJavaScript = SetElement<FDFJavaScriptElement> (am.bkj(1512993034), false, null, value); }
		}
		#endregion
		/// <summary>
		/// Every cached field is nulled here, so a new cached entry needs a matching line or stale
		/// objects would survive a cache clear.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache ();
			mEntryF = null;
			mEntryID = null;
			mEntryFields = null;
			mEntryPages = null;
			mEntryAnnots = null;
			mEntryDifferences = null;
			mEntryEmbeddedFDFs = null;
			mEntryJavaScript = null;
		}
	}
}
