using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element object that wraps a CertificateSeedValue atom.
	/// </summary>
	public class CertificateSeedValueElement : Element
	{
		/// <summary>
		/// Creates an element object that wraps a <b>CertificateSeedValue</b> atom.
		/// </summary>
		public CertificateSeedValueElement() {}

		/// <summary>
		///	Creates an element object that references an atom and a host object.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	 
		public CertificateSeedValueElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));}

		/// <summary>
		///	Creates an element object that references the root atom of an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>	 
		public CertificateSeedValueElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));}
        
		/// <summary>
		///	Creates an element object configured by the passed options, derived from a parent relation.
		/// </summary>
		/// <param name="relation">A parent element.</param>	 
		/// <param name="options">An enumeration of configuration options.</param>
		public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host);}

		/// <summary>
		///	Configures this element to wrap the passed atom and host.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	
		/// <returns>True if passed atom was recognized, false otherwise.</returns> 
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom;}

		/// <summary>
		/// Creates a copy of this element and contents.
		/// </summary>
		/// <returns>A copy of this element</returns>
		public override object Clone() { return Clone<CertificateSeedValueElement>(this, Indirect);}

		/// <summary>
		/// These fields cache the list wrappers created by the getters. ClearCache resets them to
		/// null, and Validate uses them as the targets for ValidationContext.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntrySubjectDN;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryKeyUsage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIssuer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;

		/// <summary>
		/// Gets the required entries of this element in the Output List.
		/// </summary>
		/// <param name="entries">The list to contain the entries being output.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{ 
			base.GetRequiredEntries(entries);
			// The signature policy entries (EntrySignaturePolicyOID, EntrySignaturePolicyHashValue,
			// EntrySignaturePolicyHashAlgorithm and EntrySignaturePolicyCommitmentType) are
			// optional, so nothing is added here.
		}

		/// <summary>
		/// Gets the earliest version of PDF that supports document entry specified.
		/// <para>Use as indication of need during validation - does not guarantee presence of an entry in document</para>
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>PDFVersion</returns>
		public override Atoms.PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0) return result;

			// These entries are reported as PDF 1.0. The keys of EntrySubjectDN, EntryKeyUsage and
			// EntryURLType are reported as PDF 1.7. Any other name stays 0.
			if(entry == am.bkj(1512978064)
				|| entry == am.bkj(1512992682)
				|| entry == am.bkj(1512992675)
				|| entry == am.bkj(1512992622)
				|| entry == am.bkj(1512992635)
				|| entry == am.bkj(1512992625)
				|| entry == am.bkj(1512992299)
				|| entry == am.bkj(1512992304)
				|| entry == am.bkj(1512992275)
				|| entry == am.bkj(1512992758))
				result = PDFVersion.PDF10;
			else if(entry == am.bkj(1512992655)
				|| entry == am.bkj(1512992671)
				|| entry == am.bkj(1512992701))
				result = PDFVersion.PDF17;
			return result;
		}
		
		/// <summary>
		/// Validates the element. Any problems are reported to the Validation object passed.
		/// </summary>
		/// <param name="validation">A validation results object</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;	 
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType; 
				// A missing type is accepted. Any other present value is reported as incorrect.
				if(entryType != am.bkj(1512992591) && entryType != null){validation.ReportIncorrectEntryValue(entryType);}
				validation.Start(am.bkj(1512992682));
#pragma warning disable CS0219
                int? entryFf = EntryFf; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992675));
				{
					// Reading EntrySubject runs its getter, which fills mEntrySubject. That is why
					// mEntrySubject can be given the context below without a null check.
					IList<string> entrySubject = EntrySubject;
					if (entrySubject != null)
					{			
						int entrySubjectCount = entrySubject.Count;
						try
						{
							// The list wrapper receives the context only while its items are read,
							// and the finally block clears it again, even if an item read throws.
							mEntrySubject.ValidationContext = ValidationContext;
							for(int entrySubjectIndex = 0; entrySubjectIndex < entrySubjectCount; entrySubjectIndex++)
							{
								string entrySubjectItem =entrySubject[entrySubjectIndex];
							}
						}
						finally	{mEntrySubject.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992655));
				{			
					// Each non-null item is validated as its own element, so errors inside a
					// subject DN dictionary are reported against that item.
					ArrayElement<Element> agg = EntrySubjectDN;
					if (agg != null)
					{			
						int iCount = agg.Count;
						try
						{
							mEntrySubjectDN.ValidationContext = ValidationContext;
							for(int i = 0; i < iCount; i++)
							{
								Element entVal =agg[i];
								// Null items are skipped rather than reported.
								if (entVal != null) entVal.Validate(validation);
							}
						}
						finally	{mEntrySubjectDN.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992671));
				{
					IList<string> entryKeyUsage = EntryKeyUsage;
					if (entryKeyUsage != null)
					{			
						int entryKeyUsageCount = entryKeyUsage.Count;
						try
						{
							mEntryKeyUsage.ValidationContext = ValidationContext;
							for(int entryKeyUsageIndex = 0; entryKeyUsageIndex < entryKeyUsageCount; entryKeyUsageIndex++)
							{
								string entryKeyUsageItem =entryKeyUsage[entryKeyUsageIndex];
							}
						}
						finally	{mEntryKeyUsage.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992622));
				{
					IList<string> entryIssuer = EntryIssuer;
					if (entryIssuer != null)
					{			
						int entryIssuerCount = entryIssuer.Count;
						try
						{
							mEntryIssuer.ValidationContext = ValidationContext;
							for(int entryIssuerIndex = 0; entryIssuerIndex < entryIssuerCount; entryIssuerIndex++)
							{
								string entryIssuerItem =entryIssuer[entryIssuerIndex];
							}
						}
						finally	{mEntryIssuer.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992635));
				{
					IList<string> entryOID = EntryOID;
					if (entryOID != null)
					{			
						int entryOIDCount = entryOID.Count;
						try
						{
							mEntryOID.ValidationContext = ValidationContext;
							for(int entryOIDIndex = 0; entryOIDIndex < entryOIDCount; entryOIDIndex++)
							{
								string entryOIDItem =entryOID[entryOIDIndex];
							}
						}
						finally	{mEntryOID.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992625));
#pragma warning disable CS0219
                string entryURL = EntryURL; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992701));
#pragma warning disable CS0219
                string entryURLType = EntryURLType; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992299));
#pragma warning disable CS0219
                string entrySignaturePolicyOID = EntrySignaturePolicyOID; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992304));
#pragma warning disable CS0219
                string entrySignaturePolicyHashValue = EntrySignaturePolicyHashValue; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992275));
#pragma warning disable CS0219
                string entrySignaturePolicyHashAlgorithm = EntrySignaturePolicyHashAlgorithm; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992758));
				{
					// The same pattern as EntrySubject applies here: the getter fills the cache
					// field before the context is set on it.
					IList<string> entrySignaturePolicyCommitmentType = EntrySignaturePolicyCommitmentType;
					if (entrySignaturePolicyCommitmentType != null)
					{			
						int entrySignaturePolicyCommitmentTypeCount = entrySignaturePolicyCommitmentType.Count;
						try
						{
							mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext;
							for(int entrySignaturePolicyCommitmentTypeIndex = 0; entrySignaturePolicyCommitmentTypeIndex < entrySignaturePolicyCommitmentTypeCount; entrySignaturePolicyCommitmentTypeIndex++)
							{
								string entrySignaturePolicyCommitmentTypeItem =entrySignaturePolicyCommitmentType[entrySignaturePolicyCommitmentTypeIndex];
							}
						}
						finally	{mEntrySignaturePolicyCommitmentType.ValidationContext = null;}
					}
				}
			}
			catch(Exception ex) {validation.ReportException(this,ex);}
			finally
			{
				// The context is cleared after the pass, even when an exception was reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Entry: Type
		/// <summary>
		/// Gets or sets a name entry.
		/// </summary>
		public string EntryType
		{
			get {return GetName(am.bkj(1512978064));}
			set {SetName(am.bkj(1512978064),value);}
		}
		
		// Entry: Ff
		/// <summary>
		/// Gets or sets a mask entry.
		/// </summary>
		public int? EntryFf
		{
			get {return GetNum(am.bkj(1512992682));}
			set {SetNum(am.bkj(1512992682),value);}
		}
		
		/// <summary>
		/// Gets or sets a list of string entries.
		/// </summary>
		public IList<string> EntrySubject
		{
			get
			{
				// The wrapper is looked up once and then cached until ClearCache runs.
				if(mEntrySubject == null) mEntrySubject = GetAtomicArrayElement<string>(am.bkj(1512992675), false, AtomicTypes.Strings);
				return mEntrySubject;
			}
			set
			{
				// The setter stores the returned wrapper so the cache matches the entry that was
				// just written.
				mEntrySubject = SetAtomicArrayElement<string>(am.bkj(1512992675), AtomicTypes.Strings, mEntrySubject, value);	
			}
		}

		/// <summary>
		/// Gets or sets a list of Element entries. Any objects returned will be of type specified by the factory provided.
		/// <para>If those objects are also of type Element then the appropriate element object type will be used.</para>
		/// <para>If that object is not of type Element, then a generic Element object will be returned.</para>
		/// <para>If no delegate is provided this is handled as autodetect.</para>
		/// </summary>
		public ArrayElement<Element> EntrySubjectDN
		{
			get 
			{
				// AutodetectFactory picks the element type for each item. Items that are not
				// recognised come back as a plain Element.
				if(mEntrySubjectDN == null) mEntrySubjectDN = GetArrayElement<Element>(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory);
				return mEntrySubjectDN;
			}
			set 
			{
				mEntrySubjectDN = SetArrayElement<Element>(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		/// <summary>
		/// Gets or sets a list of string entries.
		/// </summary>
		public IList<string> EntryKeyUsage
		{
			get
			{
				if(mEntryKeyUsage == null) mEntryKeyUsage = GetAtomicArrayElement<string>(am.bkj(1512992671), false, AtomicTypes.Strings);
				return mEntryKeyUsage;
			}
			set
			{
				mEntryKeyUsage = SetAtomicArrayElement<string>(am.bkj(1512992671), AtomicTypes.Strings, mEntryKeyUsage, value);	
			}
		}
		
		/// <summary>
		/// Gets or sets a list of string entries.
		/// </summary>
		public IList<string> EntryIssuer
		{
			get
			{
				if(mEntryIssuer == null) mEntryIssuer = GetAtomicArrayElement<string>(am.bkj(1512992622), false, AtomicTypes.Strings);
				return mEntryIssuer;
			}
			set
			{
				mEntryIssuer = SetAtomicArrayElement<string>(am.bkj(1512992622), AtomicTypes.Strings, mEntryIssuer, value);	
			}
		}
		
		/// <summary>
		/// Gets or sets a list of string entries.
		/// </summary>
		public IList<string> EntryOID
		{
			get
			{
				if(mEntryOID == null) mEntryOID = GetAtomicArrayElement<string>(am.bkj(1512992635), false, AtomicTypes.Strings);
				return mEntryOID;
			}
			set
			{
				mEntryOID = SetAtomicArrayElement<string>(am.bkj(1512992635), AtomicTypes.Strings, mEntryOID, value);	
			}
		}
		
		// Entry: URL
		/// <summary>
		/// Gets or sets a string entry.
		/// </summary>
		public string EntryURL
		{
			get {return GetString(am.bkj(1512992625));}
			set {SetString(am.bkj(1512992625),value);}
		}
		
		// Entry: URLType
		/// <summary>
		/// Gets or sets a name entry.
		/// </summary>
		public string EntryURLType
		{
			get {return GetName(am.bkj(1512992701));}
			set {SetName(am.bkj(1512992701),value);}
		}
		
		// Entry: SignaturePolicyOID
		/// <summary>
		/// Gets or sets a string entry.
		/// </summary>
		public string EntrySignaturePolicyOID
		{
			get {return GetString(am.bkj(1512992299));}
			set {SetString(am.bkj(1512992299),value);}
		}
		
		// Entry: SignaturePolicyHashValue
		/// <summary>
		/// Gets or sets a string entry.
		/// </summary>
		public string EntrySignaturePolicyHashValue
		{
			get {return GetString(am.bkj(1512992304));}
			set {SetString(am.bkj(1512992304),value);}
		}
		
		// Entry: SignaturePolicyHashAlgorithm
		/// <summary>
		/// Gets or sets a name entry.
		/// </summary>
		public string EntrySignaturePolicyHashAlgorithm
		{
			get {return GetName(am.bkj(1512992275));}
			set {SetName(am.bkj(1512992275),value);}
		}
		
		/// <summary>
		/// Gets or sets a list of string entries.
		/// </summary>
		public IList<string> EntrySignaturePolicyCommitmentType
		{
			get
			{
				if(mEntrySignaturePolicyCommitmentType == null) mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>(am.bkj(1512992758), false, AtomicTypes.Strings);
				return mEntrySignaturePolicyCommitmentType;
			}
			set
			{
				mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>(am.bkj(1512992758), AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value);	
			}
		}
		

		/// <summary>
		/// Clears cached lookup table information. Next use will recalculate.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Each cached wrapper is dropped so the next getter call reads the underlying atom
			// again instead of returning stale contents.
			mEntrySubject = null;
			mEntrySubjectDN = null;
			mEntryKeyUsage = null;
			mEntryIssuer = null;
			mEntryOID = null;
			mEntrySignaturePolicyCommitmentType = null;
		}

	}
}
