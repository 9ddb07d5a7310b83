using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper for a signature dictionary. It is always created as an indirect object unless
	/// CreationOptions.Direct is given.
	/// </summary>
	public class SignatureElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCert = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryByteRange = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<SignatureReferenceElement> mEntryReference = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryChanges = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryProp_Build = null;

		/// <summary>
		/// The base constructor runs first, then Indirect is forced to true. The other constructors
		/// chain here, so they start indirect too.
		/// </summary>
		public SignatureElement()
			: base()
		{
			// Signatures must be indirect objects
			Indirect = true;
		}

		/// <summary>
		/// Throws ArgumentException unless the atom is accepted and is a dictionary.
		/// </summary>
		public SignatureElement(Atom atom, IndirectObject host)
			: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the indirect object.
		/// </summary>
		public SignatureElement(IndirectObject obj)
			: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// CreationOptions.Direct is the only way to turn off the indirect default set by the
		/// parameterless constructor.
		/// </summary>
		public SignatureElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// A signature has to be a dictionary. The base Assign runs first, so Atom is populated
		/// before the type test.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Copy an element and optionally all of its children (recursive).
		/// </summary>
		/// <returns>
		/// A cloned copy of this element.
		/// </returns>
		public override object Clone()
		{
			// The current Indirect flag is passed to the clone, so a signature made direct stays
			// direct when copied.
			return Clone<SignatureElement>(this, Indirect);		
		}

		/// <summary>
		/// Populate the list with required entries.
		/// </summary>
		/// <param name="entries">A list</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Four required entries are added after those of the base class.
			entries.AddRange(new string[] {am.bkj(1513010856), am.bkj(1512994790), am.bkj(1513010317), am.bkj(1513020710)});
		}
		
		/// <summary>
		/// Lookup the static minimum version associated with an entry. This may return "any" depending on circumstance (eg inline images).
		/// A value of zero means there is no special version requirement.
		/// </summary>
		/// <param name="entry">The entry name</param>
		/// <returns>The minimum version of PDF to use</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class's answer wins whenever it reports a version.
			var v = base.GetEntryVersion(entry);
			if(v != PDFVersion.None)
				return v;
			if(entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513010856)) return PDFVersion.PDF10;
			// The result is a flag combination. It always contains PDF13, and it adds the PDF20
			// deprecation flag only when the current SubFilter equals one of the two compared
			// names. The answer therefore depends on this instance's data, not only on the entry
			// name.
			if(entry == am.bkj(1513011110)) return PDFVersion.PDF13 | (EntrySubFilter==am.bkj(1512969786) || EntrySubFilter==am.bkj(1512969808)?PDFVersion.PDF20Deprecated:PDFVersion.None);
			if(entry == am.bkj(1512994790)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513010317)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020710)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020675)) return PDFVersion.PDF15;
			if(entry == am.bkj(1513018082)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512998614)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512994750)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020691)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020726)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513018108)) return PDFVersion.PDF10;
			// Reports the base version together with a deprecation marker, both combined into one
			// value.
			if(entry == am.bkj(1512987189)) return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			if(entry == am.bkj(1512991402)) return PDFVersion.PDF15;
			if(entry == am.bkj(1513018050)) return PDFVersion.PDF15;
			if(entry == am.bkj(1513018067)) return PDFVersion.PDF15;
			if(entry == am.bkj(1513018023)) return PDFVersion.PDF15;
			// These two entries carry the PDF15 version plus an errata deprecation flag.
			if(entry == am.bkj(1513024244)) return PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
			if(entry == am.bkj(1513024218)) return PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
			return PDFVersion.None;
		}

		/// <summary>
		/// Test validity of element.
		/// </summary>
		/// <param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try {
				// When Start returns false, nothing is checked, but Finish still runs in the
				// finally block.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region PDF11
				validation.Start(am.bkj(1512978064));	// Type
				var oEntryType = EntryType;
				// An absent Type is accepted. Only a present value that differs from the single
				// expected name is reported.
				if(oEntryType != am.bkj(1513009901) && oEntryType != null)
					validation.ReportIncorrectEntryValue(oEntryType);
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513010856));	// Filter
				var oEntryFilter = EntryFilter;
				// Only presence is checked. Any name is accepted as the value.
				if(oEntryFilter == null)
					validation.ReportMissingRequiredEntry();
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513011110));	// SubFilter
				var oEntrySubFilter = EntrySubFilter;
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512994790));	// Contents
				var oEntryContents = EntryContents;
				// Only presence is checked, not length or padding.
				if(oEntryContents == null)
					validation.ReportMissingRequiredEntry();
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513010317));	// Cert
				var oEntryCert = EntryCert;
				if(oEntryCert != null)
				{
					int oEntryCert_length = oEntryCert.Count;
					try {
						// EntryCert has just populated mEntryCert, so the field is non-null inside
						// this block.
						mEntryCert.ValidationContext = ValidationContext;
						for(int oEntryCert_i = 0; oEntryCert_i < oEntryCert_length; ++oEntryCert_i)
						{
							string oEntryCert_u = oEntryCert[oEntryCert_i];
						}
					}
					finally {
						mEntryCert.ValidationContext = null;
					}
				}
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513020710));	// ByteRange
				var oEntryByteRange = EntryByteRange;
				if(oEntryByteRange != null)
				{
					int oEntryByteRange_length = oEntryByteRange.Count;
					try {
						// The array is only walked. Neither the pair structure nor the offsets are
						// checked here.
						mEntryByteRange.ValidationContext = ValidationContext;
						for(int oEntryByteRange_i = 0; oEntryByteRange_i < oEntryByteRange_length; ++oEntryByteRange_i)
						{
							int oEntryByteRange_u = oEntryByteRange[oEntryByteRange_i];
						}
					}
					finally {
						mEntryByteRange.ValidationContext = null;
					}
				}
				#endregion

				#region PDF15
				validation.Start(am.bkj(1513020675));	// Reference
				var oEntryReference = EntryReference;
				if(oEntryReference != null)
				{
					int oEntryReference_length = oEntryReference.Count;
					try {
						mEntryReference.ValidationContext = ValidationContext;
						for(int oEntryReference_i = 0; oEntryReference_i < oEntryReference_length; ++oEntryReference_i)
						{
							SignatureReferenceElement oEntryReference_u = oEntryReference[oEntryReference_i];
							// Null members are skipped. Non-null members are validated under the
							// same context.
							if(oEntryReference_u != null)
								oEntryReference_u.Validate(validation);
						}
					}
					finally {
						mEntryReference.ValidationContext = null;
					}
				}
				#endregion

				#region PDF15
				validation.Start(am.bkj(1513018082));	// Changes
				var oEntryChanges = EntryChanges;
				if(oEntryChanges != null)
				{
					var oEntryChanges_length = oEntryChanges.Count;
					// The Changes array must have exactly three numbers, for example [1 0 0]. A
					// different count is reported, and the members are still read.
					if(oEntryChanges_length != 3)
						validation.ReportIncorrectNumberOfEntries(3, oEntryChanges_length);
					try {
						mEntryChanges.ValidationContext = ValidationContext;
						for(int oEntryChanges_i = 0; oEntryChanges_i < oEntryChanges_length; ++oEntryChanges_i)
						{
							int oEntryChanges_u = oEntryChanges[oEntryChanges_i];
						}
					}
					finally {
						mEntryChanges.ValidationContext = null;
					}
				}
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512998614));	// Name
				var oEntryName = EntryName;
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512994750));	// M
				var oEntryM = EntryM;
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513020691));	// Location
				var oEntryLocation = EntryLocation;
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513020726));	// Reason
				var oEntryReason = EntryReason;
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513018108));	// ContactInfo
				var oEntryContactInfo = EntryContactInfo;
				#endregion

				#region PDF13
				validation.Start(am.bkj(1512987189));	// R
				var oEntryR = EntryR;
				#endregion

				#region PDF13
				validation.Start(am.bkj(1512991402));	// V
				var oEntryV = EntryV;
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513018050));	// Prop_Build
				var oEntryProp_Build = EntryProp_Build;
				// Prop_Build is only marked as seen and is not validated. This keeps the
				// validation pass from treating it as unvisited.
				if(oEntryProp_Build != null && ValidationContext != null) ValidationContext.Seen(oEntryProp_Build.Ref);
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513018067));	// Prop_AuthTime
				var oEntryProp_AuthTime = EntryProp_AuthTime;
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513018023));	// Prop_AuthType
				var oEntryProp_AuthType = EntryProp_AuthType;
				// Three names are accepted. An absent value is allowed.
				if(oEntryProp_AuthType != am.bkj(1513017995) && oEntryProp_AuthType != am.bkj(1513017985) && oEntryProp_AuthType != am.bkj(1513018000) && oEntryProp_AuthType != null)
					validation.ReportIncorrectEntryValue(oEntryProp_AuthType);
				#endregion
			}
			catch(Exception exception) {
				// Any exception is reported against this signature so that validation continues
				// elsewhere.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Type: (Required; inheritable) The type of PDF object that this dictionary describes; if present, shall be <c>Sig</c> for a signature dictionary.
		/// </summary>
		public string EntryType {
			get {return 
				GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>
		/// Filter: (Required; inheritable) The name of the preferred signature handler to use when validating this signature. Handlers shall be located using the value of this entry as the basis for the name of the file to load. For example: if the handler in the conforming reader called "Acrobat.PPKLite" shall be invoked, the value of the "Filter" shall be the name "Adobe.PPKLite" and this shall be mapped to the file PKNT.api. A PDF processor may have its own mechanism for mapping signature handler names to files. If it doesn't recognize the name, this shall be interpreted as an unknown signature handler, and signature validation shall fail.
		/// </summary>
		public string EntryFilter {
			get {return 
				GetName(am.bkj(1513010856));
			}
			set {
				SetName(am.bkj(1513010856), value);
			}
		}

		/// <summary>
		/// SubFilter: (Required; not inheritable; PDF 1.3 and later) A name that describes the encoding of the signature value and key information in the signature field. The PDF processor uses the signature handler to process the signature object, which is mapped to a file using a mechanism similar to that for mapping the "Filter" to a file. The processor's signature handler shall conform to the key management and signature formats identified by the value of "SubFilter". PDF Processors can use the following value. Other developer-defined values are also possible. If a PDF Processor encounters a signature dictionary that has a "SubFilter" value it does not recognize, it shall act as if the signature dictionary was not present.
		/// </summary>
		public string EntrySubFilter {
			get {return 
				GetName(am.bkj(1513011110));
			}
			set {
				SetName(am.bkj(1513011110), value);
			}
		}

		/// <summary>
		/// Contents: (Required) The signature value. If the "ByteRange" array doesn't cover the entire file, the Contents value shall be padded with trailing zeros. This must be stored as a Atoms.StringAtom.
		/// </summary>
		public string EntryContents {
			get {return 
				GetString(am.bkj(1512994790));
			}
			set {
				SetString(am.bkj(1512994790), value);
			}
		}

		/// <summary>
		/// Cert: (Required when SubFilter is adbe.x509.rsa_sha1 and adbe.pkcs7.distinguished; PDF 1.3; array required for encryption certificates) The number of signed bytes shall not exceed 8192, the lower limit of RSA encryption used in SSL-enabled servers. This restriction may be changed in subsequent versions of this standard for signature schemes with more secure encryption methods. Cert is an array of one or more of the following:
		/// •	One X.509 encryption certificate used for encrypting data to be sent to this recipient. This certificate shall contain an exchange public key.
		/// •	A sequence of X.509 certificates, in the order in which they shall be processed, starting with the signer’s certificate. No particular signer’s certificate shall appear more than once in this array.
		/// This array may also be used for additional X.509 encryption certificates to be used to encrypt data sent to this signatory. In this usage, the array may have more than one encryption certificate, but may not have more than one chain of signing certificates.
		/// </summary>
		public IList<string> EntryCert {
			get {
				if(mEntryCert == null)
					mEntryCert = GetAtomicArrayElement<string>(am.bkj(1513010317), true, AtomicTypes.Strings);
				return mEntryCert;
			}
			set {
				mEntryCert = SetAtomicArrayElement<string>(am.bkj(1513010317), AtomicTypes.Strings, mEntryCert, value);
			}
		}

		/// <summary>
		/// ByteRange: (Required; inheritable) An array of pairs of integers (starting byte offset, length in bytes) that shall describe the exact byte range for the digest calculation. Multiple discontiguous byte ranges may be used to describe a digest that does not include the signature value itself.
		/// </summary>
		public IList<int> EntryByteRange {
			get {
				if(mEntryByteRange == null)
					mEntryByteRange = GetAtomicArrayElement<int>(am.bkj(1513020710), false, AtomicTypes.Numbers);
				return mEntryByteRange;
			}
			set {
				mEntryByteRange = SetAtomicArrayElement<int>(am.bkj(1513020710), AtomicTypes.Numbers, mEntryByteRange, value);
			}
		}

		/// <summary>
		/// Reference: (Optional; PDF 1.5) An array of <see cref="WebAlvetor.ABCpdf14.Elements.SignatureReferenceElement">SignatureReferenceElement</see> objects. Indirect objects shall not be used as the individual SignatureReferenceElement objects in the array.
		/// </summary>
		public ArrayElement<SignatureReferenceElement> EntryReference {
			get {
				if(mEntryReference == null)
					mEntryReference = GetArrayElement<SignatureReferenceElement>(am.bkj(1513020675), false, false, false, null);
				return mEntryReference;
			}
			set {
				mEntryReference = SetArrayElement<SignatureReferenceElement>(am.bkj(1513020675), false, false, false, null, value);
			}
		}

		/// <summary>
		/// Changes: (Optional; not inheritable; DocMDP signatures only; PDF 1.5) Information that can be used in visually presenting the signed document and any changes to the document that do not invalidate the signature, such as form field filling and additional signatures.
		/// </summary>
		public IList<int> EntryChanges {
			get {
				if(mEntryChanges == null)
					mEntryChanges = GetAtomicArrayElement<int>(am.bkj(1513018082), false, AtomicTypes.Numbers);
				return mEntryChanges;
			}
			set {
				mEntryChanges = SetAtomicArrayElement<int>(am.bkj(1513018082), AtomicTypes.Numbers, mEntryChanges, value);
			}
		}

		/// <summary>
		/// Name: (Optional) The name of the person or authority signing the document. This value should be used only when it is not possible to extract the name from the signature. This must be stored as a Atoms.TextAtom.
		/// </summary>
		public string EntryName {
			get {return 
				GetString(am.bkj(1512998614));
			}
			set {
				SetString(am.bkj(1512998614), value);
			}
		}

		/// <summary>
		/// M: (Optional; PDF 1.1) The time of signing. Depending on the signature handler, this may be a normal unverified computer time or a time generated in a verifiable way from a secure time server. This value should be used only when the time of signing is not available in the signature. This must be stored as a Atoms.StringAtom.
		/// </summary>
		public string EntryM {
			get {return 
				GetString(am.bkj(1512994750));
			}
			set {
				SetString(am.bkj(1512994750), value);
			}
		}

		/// <summary>
		/// Location: (Optional) The CPU host name or physical location of the signing. This must be stored as a Atoms.TextAtom.
		/// </summary>
		public string EntryLocation {
			get {return 
				GetString(am.bkj(1513020691));
			}
			set {
				SetString(am.bkj(1513020691), value);
			}
		}

		/// <summary>
		/// Reason: (Optional) The reason for the signing, such as (I agree...). This must be stored as a Atoms.TextAtom.
		/// </summary>
		public string EntryReason {
			get {return 
				GetString(am.bkj(1513020726));
			}
			set {
				SetString(am.bkj(1513020726), value);
			}
		}

		/// <summary>
		/// ContactInfo: (Optional) Information provided by the signer to enable a recipient to contact the signer to verify the signature. For example, a phone number. This must be stored as a Atoms.TextAtom.
		/// </summary>
		public string EntryContactInfo {
			get {return 
				GetString(am.bkj(1513018108));
			}
			set {
				SetString(am.bkj(1513018108), value);
			}
		}

		/// <summary>
		/// R: (Optional) The version of the signature handler that was used to create the signature.
		/// </summary>
		public int? EntryR {
			get {return 
				GetNum(am.bkj(1512987189));
			}
			set {
				SetNum(am.bkj(1512987189), value);
			}
		}

		/// <summary>
		/// V: (Optional; required in version 1; keys Prop_Build and Prop_AuthTime are required in version 2) The version of the signature dictionary format. Default value: 0 .
		/// </summary>
		public int? EntryV {
			get {return 
				GetNum(am.bkj(1512991402));
			}
			set {
				SetNum(am.bkj(1512991402), value);
			}
		}

		/// <summary>
		/// Prop_Build: (Optional; PDF 1.5) A dictionary that contains additional information about the signing environment at the time of signing. The Prop_Build dictionary allows signatories to supply information about the software that was used to create and sign a document. The processing software can use this information in its decision about whether or not to sign the document. If the processing software is required to sign documents only with prior knowledge of the level of security afforded by the signing implementation, the Prop_Build dictionary can provide information about the software that was used to sign the document.
		/// </summary>
		public Element EntryProp_Build {
			get {
				if(mEntryProp_Build == null)
					mEntryProp_Build = GetElement<Element>(am.bkj(1513018050), false, null);
				return mEntryProp_Build;
			}
			set {
				mEntryProp_Build = SetElement<Element>(am.bkj(1513018050), false, null, value);
			}
		}

		/// <summary>
		/// Prop_AuthTime: (Optional; highly recommended; PDF 1.5) An integer that represents the number of seconds between midnight, January 1, 1970 UTC (the standard UNIX epoch) and the time when the signer was authenticated. If a user is signing a document that requires authentication, the processing software should record the time that a user was authenticated. This time should be recorded in a way that will not allow it to be modified later. For example, the number of seconds between midnight, January 1, 1970 UTC and the authentication time. Do not use the M value because it can be easily changed. This value shall not be changed once the signature is performed. The reason is that a user could change the system time to a time immediately before his or her certificate expires, digitally sign the document, and then reset the clock to the correct time.
		/// </summary>
		public int? EntryProp_AuthTime {
			get {return 
				GetNum(am.bkj(1513018067));
			}
			set {
				SetNum(am.bkj(1513018067), value);
			}
		}

		/// <summary>
		/// Prop_AuthType: (Optional; recommended; PDF 1.5). If a user is required to authenticate before signing a document, this entry should reflect which authentication method was used. The /Prop_AuthType key shall have a value of either /PIN, /Password, or /Fingerprint. If the signing application cannot control which authentication method is used, /Unknown shall be used. If the signing application requires different types of authentication (forcing the user to enter both a password and a PIN, for example), /MultiFactor shall be used. MultiFactor authentication is considered stronger than any of the other authentication methods. Finally, /Null shall be used if no authentication is required for signing.
		/// </summary>
		public string EntryProp_AuthType {
			get {return 
				GetName(am.bkj(1513018023));
			}
			set {
				SetName(am.bkj(1513018023), value);
			}
		}
		
		/// <summary>
		/// Drops all cached array and element wrappers. The string, name and number properties are
		/// never cached.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryCert = null;
			this.mEntryByteRange = null;
			this.mEntryReference = null;
			this.mEntryChanges = null;
			this.mEntryProp_Build = null;
		}
	}
}
