using System;
using System.Collections.Generic;
using System.Collections;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	#region Public Classes

	/// <include file='XmlReference.xml' path='references/class[@name="ListFieldElement"]/*'/> 
	public class ListFieldElement : FieldElement
	{
		#region Public Methods

		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_None"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_None"]/example'/>
        public ListFieldElement()
		{
			// List fields are created as indirect objects unless the creation options say
			// otherwise.
			Indirect = true;
		}

		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_Atom_IndirectObject"]/example'/>
        public ListFieldElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_IndirectObject"]/example'/>
        public ListFieldElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_Element_CreationOptions"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_ListFieldElement_Element_CreationOptions"]/example'/>
		public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_Clone"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_Clone"]/example'/>
		public override object Clone()
		{
			return Element.Clone<ListFieldElement>(this, Indirect);
		}
		#endregion

		#region Protected Methods

		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
		}

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
			if(entry == am.bkj(1512992074)) version = PDFVersion.PDF10;
			if(entry == am.bkj(1512993850)) version = PDFVersion.PDF14;
			return version;
		}
		#endregion

		#region Public Properties
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_Validate"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="ListFieldElementMeta_Validate"]/example'/>
		public override void Validate(Validation validation)
		{
			try 
			{
				if(!validation.Start(this)) return;
				
				base.Validate(validation);

				ValidationContext = validation;

				// TI If set, indicates the item that is to appear initially as selected (rather than the contents of the V entry); if greater than the number of items in the Opt array, the behavior is undefined. 
				validation.Start(am.bkj(1512992074));
				// TI is read but not compared with the length of Opt, so an out-of-range index is
				// not reported here.
				int? eTI = EntryTI;

				// I An array of n integers specifying the indices in the Opt array of the currently selected items where n is the length of the V array.
				validation.Start(am.bkj(1512993850));
				IList<int>? eI = EntryI;
				if(eI != null)
				{
					int eICount = eI.Count;
					try
					{
						mEntryI.ValidationContext = ValidationContext;
						for(int eIIndex=0; eIIndex<eICount; eIIndex++) {int dummy = eI[eIIndex];}
					}
					finally
					{
						mEntryI.ValidationContext = null;
					}
				}
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <include file='XmlReference.xml' path='references/property[@name="ListFieldElementMeta_EntryTI"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="ListFieldElementMeta_EntryTI"]/example'/>
		public int? EntryTI
		{
			get {return GetNum(am.bkj(1512992074));}
			set {SetNum(am.bkj(1512992074), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="ListFieldElementMeta_EntryI"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="ListFieldElementMeta_EntryI"]/example'/>
		public IList<int>? EntryI
		{
			get 
			{
				if(mEntryI == null)
				{
					mEntryI = GetAtomicArrayElement<int>(am.bkj(1512993850), required:false, type:AtomicTypes.Numbers);
				}
				return mEntryI;
			}
			// Passing the cached array lets the setter work with the existing array element
			// instead of reading the entry again.
			set {mEntryI = SetAtomicArrayElement<int>(am.bkj(1512993850), AtomicTypes.Numbers, mEntryI, value);}
		}
		#endregion

		#region Private Fields
		/// <include file='XmlReference.xml' path='references/variable[@name="ListFieldElementMeta_mEntryI"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="ListFieldElementMeta_mEntryI"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int>? mEntryI;
		#endregion

		#region Internal Methods

		/// <exclude/>
        public override void ClearCache()
		{
			base.ClearCache();

			mEntryI = null;
		}
		#endregion
	}
	#endregion
}
