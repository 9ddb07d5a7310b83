using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Encryption dictionary for public-key security; Recipients is cached and must be reset in
	/// ClearCache.
	/// </summary>
	public class PublicKeyEncryptionElement	: EncryptionElement {
		#region Constructors
		public PublicKeyEncryptionElement():base(){}
		public PublicKeyEncryptionElement(Atom atom, Objects.IndirectObject host):this(){
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public PublicKeyEncryptionElement(Objects.IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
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
			// Recipients and P are both listed as required, but Validate reports only a missing P.
			entries.AddRange(new string[]{am.bkj(1513019773),am.bkj(1512964928)});/* Recipients, P */
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)return version;
			if(entry == am.bkj(1513019773))	/* Recipients */
			  return PDFVersion.PDF13;
			if(entry == am.bkj(1512964928))	/* P */
			  return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				ValidationContext = validation;
				//Recipients
				validation.Start(am.bkj(1513019773)); {	/* Recipients */
// Must be resolved in the public-key encryption dictionary's Recipients entry.
					IList<string> array = EntryRecipients;
					// Items are read only so that conversion problems are reported under this
					// entry; the finally block always detaches the context.
					if(array!=null) { int count = array.Count; try { mEntryRecipients.ValidationContext = ValidationContext; for(int n=0;n<count;++n){string value = array[n];} } finally { mEntryRecipients.ValidationContext = null; } }
				}
				//P
				validation.Start(am.bkj(1512964928)); {	/* P */
// Permission bits for the security handler. The set of bits are defined in Table 3.15
// on page 123.
// This value may be stored in the document's public key-encryption dictionary or in a
// set of lockbox bytes passed to the security handler.
					int?	value = this.EntryP;
					// P is read as an integer; a missing value is reported, but no bit pattern is
					// checked.
					if(!value.HasValue)validation.ReportMissingRequiredEntry();
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		#endregion
		#region Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryRecipients;
		public IList<string> /*of string*/ EntryRecipients { 	// required 
			get { if(mEntryRecipients==null) mEntryRecipients = GetAtomicArrayElement<string>(am.bkj(1513019773)/* Recipients */,false,AtomicTypes.Strings); return mEntryRecipients; }
			set { mEntryRecipients = SetAtomicArrayElement<string>(am.bkj(1513019773)/* Recipients */,AtomicTypes.Strings,mEntryRecipients,value); }
		}
		public int? EntryP { 	// required integer 
			get { return GetNum(am.bkj(1512964928)); /* P */ }
			set { SetNum(am.bkj(1512964928) /* P */,value); /* P */ }
		}
		#endregion
		public override void ClearCache() {
			base.ClearCache();
			mEntryRecipients = null;
		}
	}
}
