namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Represents a PDF Signature element, and implements the properties and methods of the associated PDF dictionary.
	/// </summary>
	public class SignatureElement : Element
	{
		#region Protected Internal Fields

		/// <summary>
		/// Cert.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCert;

		/// <summary>
		/// ByteRange.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryByteRange;

		/// <summary>
		/// Reference.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SignatureReferenceElement> mEntryReference;

		/// <summary>
		/// Changes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryChanges;

		/// <summary>
		/// Prop_Build.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryProp_Build;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates a new SignatureElement.
		/// </summary>
		public SignatureElement() : base()
		{
			// Signature dictionaries are created as indirect objects by default. Only the
			// CreationOptions.Direct constructor path overrides this.
			Indirect=true;
		}

		/// <summary>
		/// Assigns a new SignatureElement to atom and host.
		/// </summary>
		/// <param name="atom">The dictionary atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <exception cref="System.ArgumentException"><para><paramref name="atom "/> cannot be null.</para><para>-or-</para><para><paramref name="host "/> cannot be null.</para></exception>
		public SignatureElement(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host) : this()
		{
			// Assign fails on a non-dictionary atom as well as on null input, and both cases throw
			// here.
			if(!Assign(atom,host)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992882));}
		}

		/// <summary>
		/// Adopts the element implementing the IIndirectObjectSource interface.
		/// </summary>
		/// <param name="obj">The element to use.</param>
		/// <exception cref="System.ArgumentException"><paramref name="obj "/> cannot be null.</exception>
		public SignatureElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992830));}
		}

		/// <summary>
		/// Creates related or new Element.
		/// </summary>
		/// <param name="relation">The element that will be related to this one.</param>
		/// <param name="options">The options used to create this element.</param>
		public SignatureElement(Element relation,CreationOptions options = CreationOptions.Default) : this()
		{
			if(options==CreationOptions.Indirect) {Indirect=true;}
			if(options==CreationOptions.Direct) {Indirect=false;}
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Assigns an Atom to this IMultiTypeElement.
		/// </summary>
		/// <param name="atom">The atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <returns>True if the Atom is a valid type for this element.</returns>
		/// <exception cref="System.ArgumentException"><paramref name="atom "/> cannot be null.</exception>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host)
		{
			// Only dictionary atoms are accepted, so an atom of any other type makes Assign return
			// false.
			return(base.Assign(atom,host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom);
		}

		/// <summary>
		/// Creates a copy of this element that refers to the same underlying atoms.
		/// </summary>
		/// <returns>A shallow copy of this element created using MemberwiseClone.</returns>
		public override object Clone()
		{
			return(Element.Clone<SignatureElement>(this,Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These four keys match the four entries Validate reports as missing: EntryFilter,
			// EntryContents, EntryCert and EntryByteRange. Validate itself only checks the first
			// two for absence.
			entries.AddRange(new string[]{ObfuscatedLoader.Deobf(1513010856),ObfuscatedLoader.Deobf(1512994790),ObfuscatedLoader.Deobf(1513010317),ObfuscatedLoader.Deobf(1513020710)});
		}

		/// <summary>
		/// Gets minimum version of entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>Minimum version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			// A version from the base class takes precedence over this table.
			if(version!=0) {return(version);}
			if(entry==ObfuscatedLoader.Deobf(1512978064)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513010856)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513011110))
			{
				// The base requirement for this key is 1.3. Two particular EntrySubFilter values
				// also add the PDF 2.0 deprecation flag, so the answer depends on the current
				// content as well as on the key.
				version=PDFVersion.PDF13;
				string subFilter=EntrySubFilter;
				// PDFVersion is combined as flags here, so the result carries both the minimum
				// version and the deprecation marker.
				if(subFilter!=null && (subFilter==ObfuscatedLoader.Deobf(1512969786) || subFilter==ObfuscatedLoader.Deobf(1512969808))) {version|=PDFVersion.PDF20Deprecated;}
			}
			else if(entry==ObfuscatedLoader.Deobf(1512994790)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513010317)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020710)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020675)) {version=PDFVersion.PDF15;}
			else if(entry==ObfuscatedLoader.Deobf(1513018082)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512998614)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512994750)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020691)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020726)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513018108)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512987189)) {version=PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;}
			else if(entry==ObfuscatedLoader.Deobf(1512991402)) {version=PDFVersion.PDF15;}
			else if(entry==ObfuscatedLoader.Deobf(1513018050)) {version=PDFVersion.PDF15;}
			else if(entry==ObfuscatedLoader.Deobf(1513018067)) {version=PDFVersion.PDF15;}
			else if(entry==ObfuscatedLoader.Deobf(1513018023)) {version=PDFVersion.PDF15;}
			return(version);
		}

		/// <summary>
		/// Validates this element.
		/// </summary>
		/// <param name="validation">The validation context to use.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Skipped elements return early, but Finish is still called by the finally block.
				if(!validation.Start(this)) {return;}
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(ObfuscatedLoader.Deobf(1512978064));
				string stringVal=EntryType;
				// EntryType is optional, so only a present value other than the single accepted
				// one is reported.
				if(stringVal!=ObfuscatedLoader.Deobf(1513009901) && stringVal!=null) {validation.ReportIncorrectEntryValue(stringVal);}
				validation.Start(ObfuscatedLoader.Deobf(1513010856));
				if(EntryFilter==null) {validation.ReportMissingRequiredEntry();}
				// EntrySubFilter is read but its value is not checked, so only a read failure is
				// reported.
				validation.Start(ObfuscatedLoader.Deobf(1513011110));
				stringVal=EntrySubFilter;
				validation.Start(ObfuscatedLoader.Deobf(1512994790));
				if(EntryContents==null) {validation.ReportMissingRequiredEntry();}
				validation.Start(ObfuscatedLoader.Deobf(1513010317));
				IList<string> sarray=EntryCert;
				if(sarray!=null)
				{
					int count=sarray.Count;
					try
					{
						// The cert array holds the context only while its strings are read.
						mEntryCert.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							string val=sarray[n];
						}
					}
					finally
					{
						mEntryCert.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1513020710));
				IList<int> iarray=EntryByteRange;
				if(iarray!=null)
				{
					int count=iarray.Count;
					try
					{
						// The byte range items are read as integers, so a non-integer item throws
						// and is caught below. The count is not checked.
						mEntryByteRange.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							int val=iarray[n];
						}
					}
					finally
					{
						mEntryByteRange.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1513020675));
				ArrayElement<SignatureReferenceElement> aptr=EntryReference;
				if(aptr!=null)
				{
					int count=aptr.Count;
					try
					{
						// Each reference dictionary is validated in turn, and null items are
						// skipped.
						mEntryReference.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							WebAlvetor.ABCpdf11.Elements.SignatureReferenceElement eptr=aptr[n];
							if(eptr!=null) {eptr.Validate(validation);}
						}
					}
					finally
					{
						mEntryReference.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1513018082));
				IList<int> iarray2=EntryChanges;
				if(iarray2!=null)
				{
					int count=iarray2.Count;
					// Changes must hold exactly three integers. For example, a two-item array is
					// reported as 3 expected and 2 found, and the items are still read.
					if(count!=3) {validation.ReportIncorrectNumberOfEntries(3,count);}
					try
					{
						mEntryChanges.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							int val=iarray2[n];
						}
					}
					finally
					{
						mEntryChanges.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1512998614));
				stringVal=EntryName;
				validation.Start(ObfuscatedLoader.Deobf(1512994750));
				stringVal=EntryM;
				validation.Start(ObfuscatedLoader.Deobf(1513020691));
				stringVal=EntryLocation;
				validation.Start(ObfuscatedLoader.Deobf(1513020726));
				stringVal=EntryReason;
				validation.Start(ObfuscatedLoader.Deobf(1513018108));
				stringVal=EntryContactInfo;
				validation.Start(ObfuscatedLoader.Deobf(1512987189));
				int? integer=EntryR;
				validation.Start(ObfuscatedLoader.Deobf(1512991402));
				integer=EntryV;
				validation.Start(ObfuscatedLoader.Deobf(1513018050));
				WebAlvetor.ABCpdf11.Elements.Element eptr2=EntryProp_Build;
				// The build dictionary is only marked as seen, not validated, so its content is
				// not checked here.
				if(eptr2!=null && ValidationContext!=null) {ValidationContext.Seen(eptr2.Ref);}
				validation.Start(ObfuscatedLoader.Deobf(1513018067));
				integer=EntryProp_AuthTime;
				validation.Start(ObfuscatedLoader.Deobf(1513018023));
				stringVal=EntryProp_AuthType;
				// Three auth types are accepted and absence is allowed. Any other present name is
				// reported.
				if(stringVal!=ObfuscatedLoader.Deobf(1513017995) && stringVal!=ObfuscatedLoader.Deobf(1513017985) && stringVal!=ObfuscatedLoader.Deobf(1513018000) && stringVal!=null) {validation.ReportIncorrectEntryValue(stringVal);}
			}
			catch(System.Exception ex)
			{
				// A thrown read is recorded against this element and validation carries on.
				validation.ReportException(this,ex);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Properties

		#region /Type

		/// <summary>
		/// <para>Gets or sets entry Type of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryType
		{
			get
			{
				return(GetName(ObfuscatedLoader.Deobf(1512978064)));
			}
			set
			{
				SetName(ObfuscatedLoader.Deobf(1512978064),value);
			}
		}

		#endregion

		#region /Filter

		/// <summary>
		/// <para>Gets or sets entry Filter of PDF dictionary.</para>
		/// <para>(Required)</para>
		/// </summary>
		public string EntryFilter
		{
			get
			{
				return(GetName(ObfuscatedLoader.Deobf(1513010856)));
			}
			set
			{
				SetName(ObfuscatedLoader.Deobf(1513010856),value);
			}
		}

		#endregion

		#region /SubFilter

		/// <summary>
		/// <para>Gets or sets entry SubFilter of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntrySubFilter
		{
			get
			{
				return(GetName(ObfuscatedLoader.Deobf(1513011110)));
			}
			set
			{
				SetName(ObfuscatedLoader.Deobf(1513011110),value);
			}
		}

		#endregion

		#region /Contents

		/// <summary>
		/// <para>Gets or sets entry Contents of PDF dictionary.</para>
		/// <para>(Required)</para>
		/// </summary>
		public string EntryContents
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1512994790)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1512994790),value);
			}
		}

		#endregion

		#region /Cert

		/// <summary>
		/// <para>Gets or sets entry Cert of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public IList<string> EntryCert
		{
			get
			{
				if(mEntryCert==null)
				{
					// This array is read with the second flag set to true, unlike the other arrays
					// in this class, which pass false.
					mEntryCert=GetAtomicArrayElement<string>(ObfuscatedLoader.Deobf(1513010317),true,AtomicTypes.Strings);
				}
				return(mEntryCert);
			}
			set
			{
				mEntryCert=SetAtomicArrayElement<string>(ObfuscatedLoader.Deobf(1513010317),AtomicTypes.Strings,mEntryCert,value);
			}
		}

		#endregion

		#region /ByteRange

		/// <summary>
		/// <para>Gets or sets entry ByteRange of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public IList<int> EntryByteRange
		{
			get
			{
				if(mEntryByteRange==null)
				{
					mEntryByteRange=GetAtomicArrayElement<int>(ObfuscatedLoader.Deobf(1513020710),false,AtomicTypes.Numbers);
				}
				return(mEntryByteRange);
			}
			set
			{
				mEntryByteRange=SetAtomicArrayElement<int>(ObfuscatedLoader.Deobf(1513020710),AtomicTypes.Numbers,mEntryByteRange,value);
			}
		}

		#endregion

		#region /Reference

		/// <summary>
		/// <para>Gets or sets entry Reference of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public ArrayElement<SignatureReferenceElement> EntryReference
		{
			get
			{
				if(mEntryReference==null)
				{
					// A null factory means items are wrapped as SignatureReferenceElement
					// directly.
					mEntryReference=GetArrayElement<SignatureReferenceElement>(ObfuscatedLoader.Deobf(1513020675),false,false,false,null);
				}
				return(mEntryReference);
			}
			set
			{
				mEntryReference=SetArrayElement<SignatureReferenceElement>(ObfuscatedLoader.Deobf(1513020675),false,false,false,null,value);
			}
		}

		#endregion

		#region /Changes

		/// <summary>
		/// <para>Gets or sets entry Changes of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public IList<int> EntryChanges
		{
			get
			{
				if(mEntryChanges==null)
				{
					mEntryChanges=GetAtomicArrayElement<int>(ObfuscatedLoader.Deobf(1513018082),false,AtomicTypes.Numbers);
				}
				return(mEntryChanges);
			}
			set
			{
				mEntryChanges=SetAtomicArrayElement<int>(ObfuscatedLoader.Deobf(1513018082),AtomicTypes.Numbers,mEntryChanges,value);
			}
		}

		#endregion

		#region /Name

		/// <summary>
		/// <para>Gets or sets entry Name of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryName
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1512998614)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1512998614),value);
			}
		}

		#endregion

		#region /M

		/// <summary>
		/// <para>Gets or sets entry M of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryM
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1512994750)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1512994750),value);
			}
		}

		#endregion

		#region /Location

		/// <summary>
		/// <para>Gets or sets entry Location of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryLocation
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1513020691)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1513020691),value);
			}
		}

		#endregion

		#region /Reason

		/// <summary>
		/// <para>Gets or sets entry Reason of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryReason
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1513020726)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1513020726),value);
			}
		}

		#endregion

		#region /ContactInfo

		/// <summary>
		/// <para>Gets or sets entry ContactInfo of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryContactInfo
		{
			get
			{
				return(GetString(ObfuscatedLoader.Deobf(1513018108)));
			}
			set
			{
				SetString(ObfuscatedLoader.Deobf(1513018108),value);
			}
		}

		#endregion

		#region /R

		/// <summary>
		/// <para>Gets or sets entry R of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public int? EntryR
		{
			get
			{
				return(GetNum(ObfuscatedLoader.Deobf(1512987189)));
			}
			set
			{
				SetNum(ObfuscatedLoader.Deobf(1512987189),value);
			}
		}

		#endregion

		#region /V

		/// <summary>
		/// <para>Gets or sets entry V of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public int? EntryV
		{
			get
			{
				return(GetNum(ObfuscatedLoader.Deobf(1512991402)));
			}
			set
			{
				SetNum(ObfuscatedLoader.Deobf(1512991402),value);
			}
		}

		#endregion

		#region /Prop_Build

		/// <summary>
		/// <para>Gets or sets entry Prop_Build of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public Element EntryProp_Build
		{
			get
			{
				if(mEntryProp_Build==null)
				{
					// The build entry is wrapped as a plain Element, since no specific type is
					// declared for it here.
					mEntryProp_Build=GetElement<Element>(ObfuscatedLoader.Deobf(1513018050),false,null);
				}
				return(mEntryProp_Build);
			}
			set
			{
				mEntryProp_Build=SetElement<Element>(ObfuscatedLoader.Deobf(1513018050),false,null,value);
			}
		}

		#endregion

		#region /Prop_AuthTime

		/// <summary>
		/// <para>Gets or sets entry Prop_AuthTime of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public int? EntryProp_AuthTime
		{
			get
			{
				return(GetNum(ObfuscatedLoader.Deobf(1513018067)));
			}
			set
			{
				SetNum(ObfuscatedLoader.Deobf(1513018067),value);
			}
		}

		#endregion

		#region /Prop_AuthType

		/// <summary>
		/// <para>Gets or sets entry Prop_AuthType of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public string EntryProp_AuthType
		{
			get
			{
				return(GetName(ObfuscatedLoader.Deobf(1513018023)));
			}
			set
			{
				SetName(ObfuscatedLoader.Deobf(1513018023),value);
			}
		}

		#endregion

		#endregion

		#region Internal Methods

		/// <summary>
		/// Clears optimisation caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the array and element wrappers are cached. Scalar entries are read fresh each
			// time.
			mEntryCert=null;
			mEntryByteRange=null;
			mEntryReference=null;
			mEntryChanges=null;
			mEntryProp_Build=null;
		}

		#endregion
	}
}
