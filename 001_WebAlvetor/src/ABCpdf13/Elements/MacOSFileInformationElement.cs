/*
 * Wraps a dictionary of Mac OS file information. It accepts only dictionary atoms and exposes
 * Subtype and Creator as integers and ResFork as a stream. Every entry version, including those
 * the base class reports, is combined with PDF20Deprecated. Validate reads Subtype and Creator
 * without range checks, and for ResFork it reports a stream that is not an indirect object before
 * validating that stream. Only the ResFork wrapper is cached, and ClearCache drops it.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	#region Public Classes

	/// <include file='XmlReference.xml' path='references/class[@name="MacOSFileInformationElement"]/*'/>
	public class MacOSFileInformationElement : Element
	{
		#region Public Methods

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_None"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_None"]/example'/>
		public MacOSFileInformationElement()
		{
		}

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_Atom_IndirectObject"]/example'/>
        public MacOSFileInformationElement(Atom atom, IndirectObject host) : this()
		{
			// A failed Assign, including the dictionary check in the override below, becomes an
			// ArgumentException.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_IndirectObject"]/example'/>
        public MacOSFileInformationElement(IndirectObject obj) : this()
		{
			// The same rule applies to an existing indirect object.
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_Element_CreationOptions"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_MacOSFileInformationElement_Element_CreationOptions"]/example'/>
		public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host, so relation must not be null.
			Create(relation.Host);
		}

		/// <include file='XmlReference.xml' path='references/method[@name="AcroFieldElement_Assign_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="AcroFieldElement_Assign_Atom_IndirectObject"]/example'/>
		public override bool Assign(Atom atom, IndirectObject? host)
		{
			// The dictionary test runs only after base.Assign succeeds, and either failure returns
			// false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_Clone"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_Clone"]/example'/>
		public override object Clone()
		{
			// The current Indirect flag is passed so the copy is created as indirect or direct in
			// the same way.
			return Element.Clone<MacOSFileInformationElement>(this, Indirect);
		}
		#endregion

		#region Protected Methods

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version | PDFVersion.PDF20Deprecated;
			// Each of the three keys used by the properties maps to PDF10 plus the deprecation
			// flag; any other entry unknown to the base stays None.
			if(entry == am.bkj(1512964490)) version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if(entry == am.bkj(1513011538)) version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if(entry == am.bkj(1513008394)) version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			return version;
		}

		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_Validate"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="MacOSFileInformationElementMeta_Validate"]/example'/>
		public override void Validate(Validation validation)
		{
			try 
			{
				// The early return still runs the finally block, which calls Finish and clears
				// ValidationContext.
				if(!validation.Start(this)) return;
				
				base.Validate(validation);

				// This is set after base.Validate so the check on ResFork below can report through
				// it.
				ValidationContext = validation;

				// Subtype 
				validation.Start(am.bkj(1512964490));
				int? eSubtype = EntrySubtype;

				// Creator A four-character file creator 
				validation.Start(am.bkj(1513011538));
				// Subtype and Creator are only read here, so a non-numeric value shows up only if
				// reading it throws.
				int? eCreator = EntryCreator;

				// ResFork The file’s resource fork, if any. 
				validation.Start(am.bkj(1513008394));
				StreamElement? eResFork = EntryResFork;
				if(eResFork != null)
				{
					// A resource fork embedded directly, with no Ref, is reported as not being an
					// indirect object but is still validated afterwards. ValidationContext was set
					// above, so the null test only guards the call.
					if(eResFork.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					eResFork.Validate(validation);
				}
			}
			catch(Exception e)
			{
				// Any exception is reported against this element and is not rethrown.
				validation.ReportException(this, e);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Public Properties

		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntrySubtype"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntrySubtype"]/example'/>
		public int? EntrySubtype
		{
			get {return GetNum(am.bkj(1512964490));}
			set {SetNum(am.bkj(1512964490), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntryCreator"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntryCreator"]/example'/>
		public int? EntryCreator
		{
			get {return GetNum(am.bkj(1513011538));}
			set {SetNum(am.bkj(1513011538), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntryResFork"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="MacOSFileInformationElementMeta_EntryResFork"]/example'/>
		public StreamElement? EntryResFork
		{
			get 
			{
				if(mEntryResFork == null)
				{
					// The stream is fetched with required set to true, unlike the optional entries
					// of the other elements here, and is cached once the result is non-null.
					mEntryResFork = GetElement<StreamElement>(am.bkj(1513008394), required:true);
				}
				return mEntryResFork;
			}
			// The setter uses the same required flag, and the cache holds SetElement's return
			// value.
			set {mEntryResFork = SetElement<StreamElement>(am.bkj(1513008394), required:true, factory:null, obj:value);}
		}
		#endregion

		#region Private Fields

		/// <include file='XmlReference.xml' path='references/variable[@name="MacOSFileInformationElementMeta_mEntryResFork"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="MacOSFileInformationElementMeta_mEntryResFork"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StreamElement? mEntryResFork;
        #endregion

        #region Internal Methods

        /// <exclude/>
        public override void ClearCache()
		{
			// Base caches are cleared first, then the ResFork wrapper is dropped so the next read
			// goes back to the dictionary.
			base.ClearCache();

			mEntryResFork = null;
		}
		#endregion
	}
	#endregion
}
