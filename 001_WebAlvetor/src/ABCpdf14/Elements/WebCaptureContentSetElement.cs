/*
 * Wraps a PDF dictionary for a content set with these entries: the names EntryType and EntryS, the
 * string EntryID, an array of generic elements (EntryO), an array of SourceInformationElement
 * (EntrySI) and two further strings. Only the two arrays are cached in fields; the name and string
 * entries are read from the dictionary on every access. GetRequiredEntries lists four keys as
 * required. Validate checks those same four for presence, limits EntryType and EntryS to fixed
 * names, and validates each array item in turn. The image-set and page-set elements derive from
 * this class and run its checks before their own.
 */
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements {
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
	public class WebCaptureContentSetElement : Element {
		#region Public Constructors
		public WebCaptureContentSetElement() {}
		public WebCaptureContentSetElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public WebCaptureContentSetElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()  {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion Public Constructors
		#region Public Overridden Methods
		/// <summary>
		/// Subclasses inherit this check, so they too bind only to DictAtom values.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		public override Object Clone() {
			return Clone<WebCaptureContentSetElement>(this, Indirect);
		}
		/// <summary>
		/// Appends to the list the base has already filled. The four keys added are exactly the
		/// ones Validate reports as missing: EntryS, EntryID, EntryO and EntrySI.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
		entries.AddRange(new String[] {am.bkj(1512988249),am.bkj(1512997238),am.bkj(1512994265),am.bkj(1513013877)}); }
		/// <summary>
		/// Seven keys map to PDF10 here, one for each of the seven properties below; an
		/// unrecognised key falls through and returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.None)
				return version;
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512988249)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512997238)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994265)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513013877)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513005728)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512998790)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) )
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				var entryType = EntryType;
				// A missing EntryType is accepted; only a present value other than the single
				// allowed name is reported.
				if (entryType != am.bkj(1513013826) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				var entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// Two names are allowed. A null EntryS was already reported as missing just above,
				// and the null test keeps it from also being reported as incorrect.
				if (entryS != am.bkj(1513009214) && entryS != am.bkj(1513009204) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512997238));
				var entryID = EntryID;
				if (entryID == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512994265));
				var entryO = EntryO;
				if (entryO == null)
					validation.ReportMissingRequiredEntry();
				// The array's ValidationContext is set for the loop and cleared in finally, even
				// when an item's Validate throws; null slots are skipped. mEntryO is the same
				// object as entryO because the getter has just cached it.
				if (entryO != null) {
						var count = entryO.Count;
						try {
							mEntryO.ValidationContext = ValidationContext;
							for (var i=0;i<count;++i) {
								var elEntryO = entryO[i];
								if (elEntryO != null)
									elEntryO.Validate(validation);
							}
						}
						finally {
							mEntryO.ValidationContext = null;
						}
				}
				// Same pattern as EntryO, with items typed as SourceInformationElement.
				validation.Start(am.bkj(1513013877));
				var entrySI = EntrySI;
				if (entrySI == null)
					validation.ReportMissingRequiredEntry();
				if (entrySI != null) {
						var count = entrySI.Count;
						try {
							mEntrySI.ValidationContext = ValidationContext;
							for (var i=0;i<count;++i) {
								var elEntrySI = entrySI[i];
								if (elEntrySI != null)
									elEntrySI.Validate(validation);
							}
						}
						finally {
							mEntrySI.ValidationContext = null;
						}
				}
				// EntryCT and EntryTS are not required and have no value checks. Any exception
				// thrown while reading them is caught below and reported against this element.
				validation.Start(am.bkj(1513005728));
				var entryCT = EntryCT;
				validation.Start(am.bkj(1512998790));
				var entryTS = EntryTS;
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				// Because this clears ValidationContext, a subclass must set its own context after
				// base.Validate returns, not before.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public Overridden Methods
		#region Public Properties
		public String EntryType {
			// Not cached: every get reads the dictionary again, so ClearCache has nothing to drop
			// for the name and string properties.
			get { return GetName(am.bkj(1512978064)); }
			set{ SetName(am.bkj(1512978064), value);}
		}
		public String EntryS {
			get { return GetName(am.bkj(1512988249)); }
			set{ SetName(am.bkj(1512988249), value);}
		}
		public String EntryID {
			get { return GetString(am.bkj(1512997238)); }
			set{ SetString(am.bkj(1512997238), value);}
		}
		public ArrayElement<Element> EntryO {
			get {
				if (mEntryO == null)
					mEntryO = GetArrayElement<Element>(am.bkj(1512994265), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryO;
			}
			set {
				mEntryO = SetArrayElement(am.bkj(1512994265), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public ArrayElement<SourceInformationElement> EntrySI {
			get {
				if (mEntrySI == null)
					mEntrySI = GetArrayElement<SourceInformationElement>(am.bkj(1513013877), false, true, false, null);
				return mEntrySI;
			}
			set {
				mEntrySI = SetArrayElement(am.bkj(1513013877), false, true, false, null, value);
			}
		}
		public String EntryCT {
			get { return GetString(am.bkj(1513005728)); }
			set{ SetString(am.bkj(1513005728), value);}
		}
		public String EntryTS {
			get { return GetString(am.bkj(1512998790)); }
			set{ SetString(am.bkj(1512998790), value);}
		}
		#endregion Public Properties
		#region Public Override Methods
		/// <summary>
		/// Drops only the two cached arrays, so the next read of EntryO or EntrySI fetches it from
		/// the dictionary again.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryO = null;
			mEntrySI = null;
		}
		#endregion Public Override Methods
		#region Protected Internal Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SourceInformationElement> mEntrySI;
		#endregion Protected Internal Fields
		#region Internal Properties
		#endregion
	}
}
