using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Dictionary that signer has to comply with when signing a signature form field
	/// </summary>
	/// <remarks>
	/// <para>Use
	/// <see cref="Validate"/>
	/// and analysis of
	/// <see cref="Doc.Markup"/><c>.ValidateList.</c>
	/// <see cref="Report.Messages"/> to observe validation reports.</para>
	/// </remarks>

	public class SignatureFieldSeedValueElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String>	mEntrySubFilter;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String>	mEntryDigestMethod;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CertificateSeedValueElement	mEntryCert;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String>	mEntryReasons;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element	mEntryMDP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureFieldTimeStampElement	mEntryTimeStamp;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String>	mEntryLegalAttestation;
		
		/// <summary>Constructs a SignatureFieldSeedValueElement.</summary>
		
		public SignatureFieldSeedValueElement()
		{
			Indirect= true;
		}

		/// <summary>Constructors a SignatureFieldSeedValueElement from an Atom.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldSeedValueElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Constructors a SignatureFieldSeedValueElement from an IndirectObject.</summary>
		/// <param name="obj">Indirect object containing the  dictionary.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldSeedValueElement(IndirectObject obj): this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Creates a SignatureFieldSeedValueElement associated with a Doc object.</summary>
		/// <remarks>
		/// <para>See
		/// <see cref="SignatureFieldLockElement.SignatureFieldLockElement(Element, CreationOptions)">SignatureFieldLockElement(Element, CreationOptions)</see>.</para>
		/// </remarks>
		/// <param name="relation">Element or doc to associate this new element with.</param>
		/// <param name="options">Configures the new element.</param>

		public SignatureFieldSeedValueElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect= true;
			if(options == CreationOptions.Direct) Indirect= false;
			Create(relation.Host);
		}

		/// <summary>Fills this element.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <returns>Success.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Clones this element.</summary>
		/// <returns>A new clone.</returns>
		
		public override object Clone()
		{
			return Element.Clone<SignatureFieldSeedValueElement>(this, Indirect);
		}

		/// <summary>Determines what PDF Version any given entry was introduced in.</summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version of entry.</returns>
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v= base.GetEntryVersion(entry);
			if(v != PDFVersion.Unknown) return v;

			switch(entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Filter": return PDFVersion.PDF10;
				case "SubFilter": return PDFVersion.PDF10;
				case "DigestMethod":
					{
						v= PDFVersion.PDF17;
						if(EntryDigestMethod != null)
						{
							foreach(String value in EntryDigestMethod)
							{
								if(value == "SHA1") {v|= PDFVersion.PDF20Deprecated; break;}
							}
						}
					} return v;
				case "Cert": return PDFVersion.PDF10;
				case "Reasons": return PDFVersion.PDF10;
				case "MDP": return PDFVersion.PDF16;
				case "TimeStamp": return PDFVersion.PDF16;
				case "Ff": return PDFVersion.PDF10;
				case "V": return PDFVersion.PDF10;
				case "LegalAttestation": return PDFVersion.PDF16;
				case "AddRevInfo": return PDFVersion.PDF17;
				case "LockDocument": return PDFVersion.PDF17Extension3;
				case "AppearanceFilter": return PDFVersion.PDF17Extension3;
			}

			return v;
		}

		/// <summary>Determines the internal consistancy of this element.</summary>
		/// <param name="validation">Centralized report manager.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext= validation;

				{//Type
				validation.Start("Type");
				String v= EntryType;
				if(v != "SV" && v != null) validation.ReportIncorrectEntryValue(v);
				}//Type

				{//Filter
				validation.Start("Filter");
				String v= EntryFilter;
				}//Filter

				{//SubFilter
				validation.Start("SubFilter");
				IList<String> v= EntrySubFilter;
				if(v != null)
				{
					Int32 length= v.Count;
					try
					{
						mEntrySubFilter.ValidationContext= ValidationContext;
						for(Int32 i= 0; i < length; i++)
						{
							String value= v[i];
						}
					}
					finally
					{
						mEntrySubFilter.ValidationContext= null;
					}
				}
				}//SubFilter

				{//DigestMethod
				validation.Start("DigestMethod");
				IList<String> v= EntryDigestMethod;
				if(v != null)
				{
					Int32 length= v.Count;
					try
					{
						mEntryDigestMethod.ValidationContext= ValidationContext;
						for(Int32 i= 0; i < length; i++)
						{
							String value= v[i];
							if(value != "SHA1" && value != "SHA256" && value != "SHA384" && value != "SHA512" && value != "RIPEMD160" && value != null) validation.ReportIncorrectEntryValue(value);
						}
					}
					finally
					{
						mEntryDigestMethod.ValidationContext= null;
					}
				}
				}//DigestMethod

				{//Cert
				validation.Start("Cert");
				CertificateSeedValueElement v= EntryCert;
				if(v != null) v.Validate(validation);
				}//Cert

				{//Reasons
				validation.Start("Reasons");
				IList<String> v= EntryReasons;
				if(v != null)
				{
					Int32 length= v.Count;
					try
					{
						mEntryReasons.ValidationContext= ValidationContext;
						for(Int32 i= 0; i < length; i++)
						{
							String value= v[i];
						}
					}
					finally
					{
						mEntryReasons.ValidationContext= null;
					}
				}
				}//Reasons

				{//MDP
				validation.Start("MDP");
				Element v= EntryMDP;
				if(v != null) v.Validate(validation);
				}//MDP

				{//TimeStamp
				validation.Start("TimeStamp");
				SignatureFieldTimeStampElement v= EntryTimeStamp;
				if(v != null) v.Validate(validation);
				}//TimeStamp

				{//LegalAttestation
				validation.Start("LegalAttestation");
				IList<String> v= EntryLegalAttestation;
				if(v != null)
				{
					Int32 length= v.Count;
					try
					{
						mEntryLegalAttestation.ValidationContext= ValidationContext;
						for(Int32 i= 0; i < length; i++)
						{
							String value= v[i];
						}
					}
					finally
					{
						mEntryLegalAttestation.ValidationContext= null;
					}
				}
				}//LegalAttestation

				{//AddRevInfo
				validation.Start("AddRevInfo");
				Boolean? v= EntryAddRevInfo;
				}//AddRevInfo

				{//LockDocument
				validation.Start("LockDocument");
				String v= EntryLockDocument;
				if(v != "false" && v != "true" && v != "auto" && v != null) validation.ReportIncorrectEntryValue(v);
				}//LockDocument

				{//AppearanceFilter
				validation.Start("AppearanceFilter");
				String v= EntryAppearanceFilter;
				}//AppearanceFilter

				{//Ff
				validation.Start("Ff");
				Int32? v= EntryFf;
				}//Ff

				{//V
				validation.Start("V");
				Double? v= EntryV;
				}//V
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext= null;
				validation.Finish(this);
			}
		}

		/// <summary>Property exposing the Type entry.</summary>
		
		public String EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type", value);}
		}

		/// <summary>Property exposing the Filter entry.</summary>
		
		public String EntryFilter
		{
			get{return GetName("Filter");}
			set{SetName("Filter", value);}
		}

		/// <summary>Property exposing the SubFilter entry.</summary>
		
		public IList<String> EntrySubFilter
		{
			get
			{
				if(mEntrySubFilter == null) mEntrySubFilter= GetAtomicArrayElement<String>("SubFilter", false, AtomicTypes.Names);
				return mEntrySubFilter;
			}
			set{mEntrySubFilter= SetAtomicArrayElement<String>("SubFilter", AtomicTypes.Names, mEntrySubFilter, value);}
		}

		/// <summary>Property exposing the DigestMethod entry.</summary>
		
		public IList<String> EntryDigestMethod
		{
			get
			{
				if(mEntryDigestMethod == null) mEntryDigestMethod= GetAtomicArrayElement<String>("DigestMethod", false, AtomicTypes.Names);
				return mEntryDigestMethod;
			}
			set{mEntryDigestMethod= SetAtomicArrayElement<String>("DigestMethod", AtomicTypes.Names, mEntryDigestMethod, value);}
		}

		/// <summary>Property exposing the Cert entry.</summary>
		
		public CertificateSeedValueElement EntryCert
		{
			get
			{
				if(mEntryCert == null) mEntryCert= GetElement<CertificateSeedValueElement>("Cert", false);
				return mEntryCert;
			}
			set{mEntryCert= SetElement<CertificateSeedValueElement>("Cert", false, null, value);}
		}

		/// <summary>Property exposing the Reasons entry.</summary>
		
		public IList<String> EntryReasons
		{
			get
			{
				if(mEntryReasons == null) mEntryReasons= GetAtomicArrayElement<String>("Reasons", false, AtomicTypes.Strings);
				return mEntryReasons;
			}
			set{mEntryReasons= SetAtomicArrayElement<String>("Reasons", AtomicTypes.Strings, mEntryReasons, value);}
		}

		/// <summary>Property exposing the MDP entry.</summary>
		
		public Element EntryMDP
		{
			get
			{
				if(mEntryMDP == null) mEntryMDP= GetElement<Element>("MDP", false);
				return mEntryMDP;
			}
			set{mEntryMDP= SetElement<Element>("MDP", false, null, value);}
		}

		/// <summary>Property exposing the TimeStamp entry.</summary>
		
		public SignatureFieldTimeStampElement EntryTimeStamp
		{
			get
			{
				if(mEntryTimeStamp == null) mEntryTimeStamp= GetElement<SignatureFieldTimeStampElement>("TimeStamp", false);
				return mEntryTimeStamp;
			}
			set{mEntryTimeStamp= SetElement<SignatureFieldTimeStampElement>("TimeStamp", false, null, value);}
		}

		/// <summary>Property exposing the LegalAttestation entry.</summary>
		
		public IList<String> EntryLegalAttestation
		{
			get
			{
				if(mEntryLegalAttestation == null) mEntryLegalAttestation= GetAtomicArrayElement<String>("LegalAttestation", false, AtomicTypes.Strings);
				return mEntryLegalAttestation;
			}
			set{mEntryLegalAttestation= SetAtomicArrayElement<String>("LegalAttestation", AtomicTypes.Strings, mEntryLegalAttestation, value);}
		}

		/// <summary>Property exposing the AddRevInfo entry.</summary>
		
		public Boolean? EntryAddRevInfo
		{
			get{return GetBool("AddRevInfo");}
			set{SetBool("AddRevInfo", value);}
		}

		/// <summary>Property exposing the LockDocument entry.</summary>
		
		public String EntryLockDocument
		{
			get{return GetName("LockDocument");}
			set{SetName("LockDocument", value);}
		}

		/// <summary>Property exposing the AppearanceFilter entry.</summary>
		
		public String EntryAppearanceFilter
		{
			get{return GetString("AppearanceFilter");}
			set{SetString("AppearanceFilter", value);}
		}

		/// <summary>Property exposing the Ff entry.</summary>
		
		public Int32? EntryFf
		{
			get{return GetNum("Ff");}
			set{SetNum("Ff", value);}
		}

		/// <summary>Property exposing the V entry.</summary>
		
		public Double? EntryV
		{
			get{return GetReal("V");}
			set{SetReal("V", value);}
		}

		/// <summary>Clears the entire structure tree of cached.</summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
			mEntrySubFilter= null;
			mEntryDigestMethod= null;
			mEntryCert= null;
			mEntryReasons= null;
			mEntryMDP= null;
			mEntryTimeStamp= null;
			mEntryLegalAttestation= null;
		}
	}
}
