using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper over a dictionary holding signature validation data: arrays of certificate,
	/// CRL and OCSP streams, plus an optional legacy timestamp generator string and a timestamp
	/// stream.
	/// </summary>
	public class SignatureValidationRelatedInformationElement:Element
	{
#region dotnet
		/// <summary>
		/// Create a new PDF signature validation related information.
		/// </summary>
		public SignatureValidationRelatedInformationElement()
		{
		}
		/// <summary>
		/// Create a new PDF signature validation related information element from an atom.
		/// </summary>
		/// <param name="atom">An atom from which to create the element.</param>
		/// <param name="host">An indirect object from which the atom was obtained, or null.</param>
		public SignatureValidationRelatedInformationElement(Atom atom,IndirectObject host):this()
		{
			// Assign fails unless the atom is a dictionary, so any other atom type is turned into
			// an ArgumentException here rather than failing on a later entry access.
			if(!Assign(atom,host))
				throw new ArgumentException(am._("CtorBadAtom"));
		}
		/// <summary>
		/// Create a new PDF signature validation related information element from an indirect object.
		/// </summary>
		/// <param name="obj">An existing indirect object from which to obtain the element content.</param>
		public SignatureValidationRelatedInformationElement(IndirectObject obj):this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("CtorBadIndirectObject"));
		}
		/// <summary>
		/// Create a new PDF signature validation related information element as a child of an existing element.
		/// </summary>
		/// <param name="relation">The stream that will act as the parent.</param>
		/// <param name="options">How the stream will be associated with its parent.</param>
		public SignatureValidationRelatedInformationElement(Element relation,CreationOptions options=CreationOptions.Default):this()
		{
			// Default leaves Indirect at its existing value; only the two explicit options
			// override it before Create runs.
			if(options==CreationOptions.Indirect)
				Indirect=true;
			if(options==CreationOptions.Direct)
				Indirect=false;
			// Create must come after Indirect is set, because it uses the relation's host to place
			// the new dictionary directly or as an indirect object.
			Create(relation.Host);
		}
#endregion
		/// <summary>
		/// Both checks must pass; if the atom is not a dictionary this returns false even though
		/// the base assignment has already happened.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host)
		{return(base.Assign(atom,host) && this.Atom is DictAtom);}
		public override object Clone()
		{return Clone<SignatureValidationRelatedInformationElement>(this,Indirect);}
#region PDF11
		// required entries (13.1)
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// CRL and OCSP are optional, so nothing is added to what the base class requires.
		}
#endregion
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence; the switch below only covers
			// entries the base leaves as Unknown.
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)
				return version;
			switch(entry)
			{
				// The goto chain makes every listed entry fall through to TS, so all six report
				// PDF 2.0. Names not listed keep Unknown.
				case "Type": goto case "Cert";
				case "Cert": goto case "TU";
				case "CRL": goto case "TU";
				case "OCSP": goto case "TU";
				case "TU": goto case "TS";
				case "TS": version=PDFVersion.PDF20;break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the finally block still runs, so Finish is always
				// paired with the Start call.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// The entry accessors and the array wrappers report through ValidationContext. It
				// is set here and cleared in the finally block so a later validation run does not
				// inherit it.
				ValidationContext=validation;
				validation.Start("Type");
				{
					string type=EntryType;
					// An absent Type is accepted; only a value present and other than VRI is
					// reported.
					if(type!=null && type!="VRI")
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start("Cert");
				{
					ArrayElement<StreamElement> cert=EntryCert;
					if(cert!=null)
					{
						int count=cert.Count;
						try
						{
							// This reads the cached field directly. That works only because the
							// EntryCert getter on the line above has just filled the cache
							// whenever it returned non-null.
							mEntryCert.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								StreamElement item=cert[i];
								// Null array items are skipped without a report, so a missing
								// stream in the array is never flagged here.
								if(item!=null)
									item.Validate(validation);
							}
						}
						finally
						{
							// Clearing in finally detaches the shared array from this validation
							// run, even if validating an item throws.
							mEntryCert.ValidationContext=null;
						}
					}
				}
				validation.Start("CRL");
				{
					ArrayElement<StreamElement> value=EntryCRL;
					if(value!=null)
					{
						int count=value.Count;
						try
						{
							mEntryCRL.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								StreamElement item=value[i];
								if(item!=null)
									item.Validate(validation);
							}
						}
						finally
						{
							mEntryCRL.ValidationContext=null;
						}
					}
				}
				validation.Start("OCSP");
				{
					ArrayElement<StreamElement> value=EntryOCSP;
					if(value!=null)
					{
						int count=value.Count;
						try
						{
							mEntryOCSP.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								StreamElement item=value[i];
								if(item!=null)
									item.Validate(validation);
							}
						}
						finally
						{
							mEntryOCSP.ValidationContext=null;
						}
					}
				}
				validation.Start("TU");
				{
					// TU is read so that any access errors surface under the TU context. Its
					// content is not checked.
					string TU=EntryTU;
				}
				validation.Start("TS");
				{
					StreamElement ts=EntryTS;
					if(ts!=null)
					{
						// TS is expected to be an indirect reference. A direct stream is reported,
						// but it is still validated afterwards.
						if(ts.Ref==null && this.ValidationContext!=null)
							this.ValidationContext.ReportNotIndirectObject();
						ts.Validate(validation);
					}
				}
			}
			catch(Exception e)
			{
				// Any exception is reported against this element instead of aborting the
				// validation of the containing document.
				validation.ReportException(this,e);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///  (Optional) The name Type, which shall identify this dictionary as a VRI.
		///</summary>
		public string EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type",value);}
		}
		/// <summary>
		/// (Optional) An "ArrayElement" of stream objects that shall contain DER-encoded X.509 certificates.
		///</summary>
		public ArrayElement<StreamElement> EntryCert
		{
			get
			{
				if(mEntryCert==null)
					mEntryCert=base.GetArrayElement<StreamElement>("Cert");
				return mEntryCert;
			}
			// Assigning a value replaces the cached wrapper with the one returned by the base
			// setter, so the getter and the dictionary stay consistent.
			set{mEntryCert=base.SetArrayElement<StreamElement>("Cert",false,false,false,null,value);}
		}
		/// <summary>
		/// An "ArrayElement" of stream objects that shall contain CRLs.
		///</summary>
		public ArrayElement<StreamElement> EntryCRL
		{
			get
			{
				if(mEntryCRL==null)
					mEntryCRL=base.GetArrayElement<StreamElement>("CRL",true);
				return mEntryCRL;
			}
			set{mEntryCRL=base.SetArrayElement<StreamElement>("CRL",true,false,false,null,value);}
		}
		/// <summary>
		/// An "ArrayElement" of stream objects that shall contain OCSP responses.
		///</summary>
		public ArrayElement<StreamElement> EntryOCSP
		{
			get
			{
				if(mEntryOCSP==null)
					mEntryOCSP=base.GetArrayElement<StreamElement>("OCSP",true);
				return mEntryOCSP;
			}
			set{mEntryOCSP=base.SetArrayElement<StreamElement>("OCSP",true,false,false,null,value);}
		}

		/// <summary>
		/// (Optional; PDF 2.0) A byte string identifying a legacy timestamp generator, with any format.
		/// </summary>
		public string EntryTU
		{
			get{return GetString("TU");}
			set{SetString("TU",value);}
		}

		/// <summary>
		/// (Optional; PDF 2.0) A timestamp relevant for all the entries of the SVRI. 
		/// </summary>
		public StreamElement EntryTS
		{
			get
			{
				if(mEntryTS==null)
					mEntryTS=base.GetElement<StreamElement>("TS",true);
				return mEntryTS;
			}
			set{mEntryTS=base.SetElement<StreamElement>("TS",true,null,value);}
		}

#region protected
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCert;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryTS;

		/// <summary>
		/// Every lazily cached entry wrapper must be dropped here; a field left out would keep
		/// serving stale data after the dictionary changes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryCert=null;
			mEntryCRL=null;
			mEntryOCSP=null;
			mEntryTS=null;
		}
#endregion
	}

}
