using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Wraps a VRI dictionary; every accessor reads or writes the underlying DictAtom, and the
	/// m-prefixed fields only cache wrappers that ClearCache drops.
	/// </summary>
	public class SignatureValidationRelatedInformationElement : Element
	{	
		public SignatureValidationRelatedInformationElement() : base()
		{
		}
				
		public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SignatureValidationRelatedInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base class set it; only the explicit options override
			// it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment fails unless the atom is a dictionary, which makes the atom and host
			// constructors throw ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}	
		
		public override object Clone()
		{
			return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			// CRL and OCSP are optional, so no entries are added here beyond those of the base
			// class, which keeps this list in step with Validate.
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins, so entries common to all elements keep
			// the base version.
			if (ver != 0) return ver;
		
			switch (entry)
			{
				case "Type":
				case "Cert":
				case "CRL":
				case "OCSP":
				case "TU":
				case "TS":
					return PDFVersion.PDF20;
				default: 
					return PDFVersion.Unknown;
			}
		}
		
		public override void Validate(Validation validation)
		{		
			try
			{
				if (!validation.Start(this)) return;		
				
				base.Validate(validation);
				
				// Set so that ReportNotIndirectObject below and the child arrays report against
				// this validation; cleared in finally so no later call reuses it.
				ValidationContext = validation;
				
				//Type
				
				validation.Start("Type");

				string type = EntryType;
				
				if (type != "VRI" && type != null) validation.ReportIncorrectEntryValue(type); //ISO32000-2:2020, 12.8.4.3, Table 361, Required if prsent, must be VRI
				
				//Cert
				
				validation.Start("Cert");

				var cert = EntryCert;
				
				if (cert != null)
				{
					var count = cert.Count;
					
					try
					{
						// The array wrapper gets the same context only for the duration of the
						// loop; the finally resets it even if an element throws.
						mEntryCert.ValidationContext = ValidationContext;
				
						for (int i = 0; i < count; ++i) 
						{				
							var elem = cert[i];
							
							// Null entries are skipped silently rather than reported.
							if (elem != null) elem.Validate(validation);
						}
					}
					finally
					{
						mEntryCert.ValidationContext = null;
					}
				}
				
				//CRL
				
				validation.Start("CRL");
				
				var crl = EntryCRL;
				
				if (crl != null)
				{
					var count = crl.Count;
					
					try
					{
						mEntryCRL.ValidationContext = ValidationContext;
				
						for (int i = 0; i < count; ++i) 
						{				
							var elem = crl[i];
							
							if (elem != null) elem.Validate(validation);
						}
					}
					finally
					{
						mEntryCRL.ValidationContext = null;
					}
				}
				
				//OCSP
				
				validation.Start("OCSP");

				var ocsp = EntryOCSP;
				
				if (ocsp != null)
				{
					var count = ocsp.Count;
					
					try
					{
						mEntryOCSP.ValidationContext = ValidationContext;
				
						for (int i = 0; i < count; ++i) 
						{				
							var elem = ocsp[i];
							
							if (elem != null) elem.Validate(validation);
						}
					}
					finally
					{
						mEntryOCSP.ValidationContext = null;
					}
				}

				//TU

				validation.Start("TU");

				// TU is read but has no value rule to check.
				var tu = EntryTU;
				
				//TS
				
				validation.Start("TS");

				var ts = EntryTS;
				
				if (ts != null) 
				{
					// TS must be an indirect reference; a direct stream is reported but still
					// validated.
					if (ts.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				
					ts.Validate(validation);
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally
			{
				// Runs even when Start returned false, so Finish is always paired with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}		
		/// <summary>
		/// (Optional; PDF 2.0) The type of PDF object that this dictionary describes; if present, must be set to VRI for a Validation-Related Information (VRI) dictionary.
		/// </summary>
		public string EntryType
		{ 
			get { return GetName("Type"); } 
			set { SetName("Type", value); } 
		}		
		/// <summary>
		/// (Optional) An array of stream objects comprising the DER-encoded X.509 certificates associated with this signature that exist in no other location in the PDF (including DSS, prior revisions, or cryptographic signature content).
		/// </summary>
		public ArrayElement<StreamElement> EntryCert
		{ 
			get
			{
				// Cert is fetched without the flag that CRL, OCSP and TS pass as true.
				if (mEntryCert == null) mEntryCert = GetArrayElement<StreamElement>("Cert");
				return mEntryCert;
			}
			set { mEntryCert = SetArrayElement<StreamElement>("Cert", false, false, false, null, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCert;
		/// <summary>
		/// (Optional) An array of stream objects comprising of the DER-encoded CRLs associated with this signature that exist in no other location in the PDF (including DSS, prior revisions, or cryptographic signature content).
		/// </summary>
		public ArrayElement<StreamElement> EntryCRL
		{ 
			get
			{
				if (mEntryCRL == null) mEntryCRL = GetArrayElement<StreamElement>("CRL", true);
				return mEntryCRL;
			}
			set { mEntryCRL = SetArrayElement<StreamElement>("CRL", true, false, false, null, value); } 
		}		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRL;
		/// <summary>
		/// (Optional) An array of stream objects comprising of the DER-encoded OCSP responses associated with this signature that exist in no other location in the PDF (including DSS, prior revisions, or cryptographic signature content).
		/// </summary>
		public ArrayElement<StreamElement> EntryOCSP
		{ 
			get
			{
				if (mEntryOCSP == null) mEntryOCSP = GetArrayElement<StreamElement>("OCSP", true);
				return mEntryOCSP;
			}
			set { mEntryOCSP = SetArrayElement<StreamElement>("OCSP", true, false, false, null, value); } 
		}	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSP;
		/// <summary>
		/// (Optional) Alternate name for user of this VRI dictionary.
		/// </summary>
		public string EntryTU
		{ 
			get { return GetString("TU"); } 
			set { SetString("TU", value); } 
		}
		/// <summary>
		/// (Optional) A stream object comprising the DER-encoded RFC 3161 timestamp.
		/// </summary>
		public StreamElement EntryTS
		{ 
			get
			{
				if (mEntryTS == null) mEntryTS = GetElement<StreamElement>("TS", true);
				return mEntryTS;
			}
			set { mEntryTS = SetElement<StreamElement>("TS", true, null, value); } 
		}	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryTS;
		
		public override void ClearCache()
		{
			base.ClearCache();
			
			mEntryCert = null;
			mEntryCRL = null;
			mEntryOCSP = null;
			mEntryTS = null;
		}
	}
}
