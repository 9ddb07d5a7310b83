/*
 * Describes a crypt filter entry for public-key encryption. It adds Recipients to the required
 * entries, gives a PDF version for each entry it knows and otherwise defers to the base class, and
 * checks Type and Recipients during validation. The Recipients array is built on first read and
 * cached in mEntryRecipients until ClearCache drops it. Validate sets ValidationContext while it
 * runs and always clears it in the finally block, including the early return when Start refuses
 * the element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements {
	public class PublicKeyCryptFilterElement	: CryptFilterElement {
		#region Constructors
		public PublicKeyCryptFilterElement():base(){}
		public PublicKeyCryptFilterElement(Atom atom, Objects.IndirectObject host):this(){
			// Assign rejects the atom or host given, and the constructor turns that into an
			// ArgumentException, so a half-assigned element is never returned.
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public PublicKeyCryptFilterElement(Objects.IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public PublicKeyCryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Overrides
		public override object Clone() {
			return Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Base entries come first, then Recipients, so a subclass or caller sees the inherited
			// required list plus this one.
			entries.AddRange(new string[]{am.bkj(1513019773)});/* Recipients */
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)return version;
			if(entry == am.bkj(1512978064))	/* Type */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1513019773))	/* Recipients */ // should get PDF13, but as object is already showing 1.4 given encrypt, it is downgraded to 1.0
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1513019714))	/* EncryptMetadata */
			  return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064)); {	/* Type */
					string value = this.EntryType; // only one type
					// An absent Type passes; any Type other than CryptFilter is reported with its
					// value.
					if(value == am.bkj(1512997124) /* CryptFilter */ || value == null){}else validation.ReportIncorrectEntryValue(value);}
				//Recipients
				validation.Start(am.bkj(1513019773)); {	/* Recipients */
// Must be resolved in the public-key encryption dictionary's Recipients entry.
					IList<string> array = EntryRecipients;if(array==null)validation.ReportMissingRequiredEntry();
					// mEntryRecipients is non-null here because the EntryRecipients getter just
					// stored it; the try/finally clears the array's ValidationContext even if
					// reading an element throws.
					if(array!=null) { int count = array.Count; try { mEntryRecipients.ValidationContext = ValidationContext; for(int n=0;n<count;++n){string value = array[n];} } finally { mEntryRecipients.ValidationContext = null; } }
				}
				//EncryptMetadata
				validation.Start(am.bkj(1513019714)); {	/* EncryptMetadata */
					bool? value = this.EntryEncryptMetadata;
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		#endregion
		#region Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryRecipients;
		public IList<string> /*of string*/ EntryRecipients {
			// The first read builds the array wrapper and caches it; later reads return the same
			// object until ClearCache.
			get { if(mEntryRecipients==null) mEntryRecipients = GetAtomicArrayElement<string>(am.bkj(1513019773)/* Recipients */,true,AtomicTypes.Strings); return mEntryRecipients; }
			// The setter passes the current cached wrapper so it can be reused or replaced, and
			// the result becomes the new cache.
			set { mEntryRecipients = SetAtomicArrayElement<string>(am.bkj(1513019773)/* Recipients */,AtomicTypes.Strings,mEntryRecipients,value); }
		}
		public bool? EntryEncryptMetadata { 	// optional boolean 
			get { return GetBool(am.bkj(1513019714)); /* EncryptMetadata */ }
			set { SetBool(am.bkj(1513019714) /* EncryptMetadata */,value); /* EncryptMetadata */ }
		}
		#endregion
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cache makes the next EntryRecipients read rebuild from the dictionary,
			// so changes made to the underlying atom are picked up.
			mEntryRecipients = null;
		}
	}
}
