using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Elements.SignatureEntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	using AM = WebAlvetor.ABCpdf14.Util.AppMessages;
	/// <summary><para>Specifies signature field locking.</para></summary>
	public class SignatureReferenceElement : Element
	{
		//
		// Constructors
		//
		public SignatureReferenceElement() //don't document this, it's just for the width matching the pattern
		{ }
		/// <summary>
		/// Initializes a new instance using an <see cref="DictAtom"/> and its associated host.
		/// </summary>
		/// <param name="atom">The <see cref="DictAtom"/> for a new instance.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that hosts the <c>Atom</c>.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureReferenceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> for a new instance. The <c>Atom</c> and Host properties will be copied.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureReferenceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="relation">The relating object.</param>
		/// <param name="options">Whether to create a direct or indirect object.</param>
		public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		//
		// Base Overrides
		//
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
					kTransformMethod,
					kData,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion current = base.GetEntryVersion(entry);
			if (current != PDFVersion.None) return current;

			switch (entry)
			{
				case kType:
					current = PDFVersion.PDF10;
					break;
				case kTransformMethod:
					current = PDFVersion.PDF10;
					// A UR transform method additionally flags the entry as deprecated in PDF 2.0.
					if (EntryTransformMethod == kUR) current |= PDFVersion.PDF20Deprecated;
					break;
				case kTransformParams:
					current = PDFVersion.PDF10;
					break;
				case kData:
					current = PDFVersion.PDF10;
					break;
				case kDigestMethod:
					current = PDFVersion.PDF15;
					string DigestMethod = EntryDigestMethod;
					// Null, MD5 or SHA1 marks the entry as deprecated in 2.0; the next statement
					// then overwrites the result for the named digests.
					if (DigestMethod == null || DigestMethod == kMD5 || DigestMethod == kSHA1) current |= PDFVersion.PDF20Deprecated;
					// MD5 or SHA1 gives 1.5 deprecated in 2.0; the SHA-2 family and RIPEMD160 give
					// 2.0. A null digest keeps 1.5 with the deprecation flag from above, and any
					// other name stays at 1.5.
					if (DigestMethod == kMD5 || DigestMethod == kSHA1 ) current = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
					else if (DigestMethod == kSHA256 || DigestMethod == kSHA384 || DigestMethod == kSHA512 || DigestMethod == kRIPEMD160) current = PDFVersion.PDF20;
					break;
			}
			return current;
		}
		/// <summary>
		/// Validates the current Element.
		/// </summary>
		/// <param name="validation">Context for the validation routine.</param>
		/// <exception cref="ValidationReportException"><paramref name="validation"/> entry exceeds maximum report size.</exception>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return; //returns false if object was seen
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kType);
				string SIR_type = EntryType;
				if (SIR_type != kSigRef && SIR_type != null) validation.ReportIncorrectEntryValue(SIR_type);

				validation.Start(kTransformMethod);
				string SIR_transformMethod = EntryTransformMethod;
				// TransformMethod is required; null is reported once as missing and skipped by the
				// value check that follows.
				if (SIR_transformMethod == null) validation.ReportMissingRequiredEntry();
				if (SIR_transformMethod != kDocMDP && SIR_transformMethod != kUR && SIR_transformMethod != kFieldMDP && SIR_transformMethod != null) validation.ReportIncorrectEntryValue(SIR_transformMethod);

				validation.Start(kTransformParams);
				Element SIR_TransformParams = EntryTransformParams;
				if (SIR_TransformParams != null) SIR_TransformParams.Validate(validation);

				validation.Start(kData);
				Element SIR_data = EntryData;
				// Data is only marked seen so later validation skips the object it references; it
				// is not validated from here.
				if (SIR_data != null && ValidationContext != null) ValidationContext.Seen(SIR_data.Ref); //do not validate anything here

				validation.Start(kDigestMethod);
				string SIR_digestMethod = EntryDigestMethod;
				if (SIR_digestMethod != kMD5 && SIR_digestMethod != kSHA1 && SIR_digestMethod != kSHA256 && SIR_digestMethod != kSHA384 && SIR_digestMethod != kSHA512 && SIR_digestMethod != kRIPEMD160 && SIR_digestMethod != null) validation.ReportIncorrectEntryValue(SIR_digestMethod);
			}
			catch (System.Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Shortcuts
		//
		private TransformParametersElement TransformParamsFactory(Atom atom, IndirectObject obj, object unused)
		{
			// Only a dictionary gets a subclass chosen by TransformMethod; UR and UR3 share one
			// type, and anything else, including a non-dictionary, falls back to the base element.
			if (obj.Resolve(atom) is DictAtom)
				switch (EntryTransformMethod)
				{
					case kDocMDP:
						return new DocMDPTransformParametersElement(atom, obj);
					case kUR:
					case kUR3:
						return new UrTransformParametersElement(atom, obj);
					case kFieldMDP:
						return new FieldMDPTransformParametersElement(atom, obj);
				}
			return new TransformParametersElement(atom, obj);
		}
		//
		// Properties
		//
		/// <summary><para>Shall be <c>SigRef</c> if the SigRef dictionary is a type element.</para><para>Type: <c>Name</c>.Version: <c>1.0.</c> <c>Optional</c>.</para><para>Validation: MUST be <c>SigRef</c>.</para></summary>
		/// <remarks>Default: <c><see cref="NameOps.SigRef"/></c></remarks>
		public string EntryType
		{ get { return GetName(kType); } set { SetName(kType, value); } }
		/// <summary><para>Shall be <c>DocMDP</c> when the signature is used for document modification detection,<c>UR</c> for usage rights or <c>FieldMDP</c> for field modification detection.</para><para>Type: <c>Name</c>.Version: <c>1.5.</c> <c>Required</c>.</para><para>Validation: MUST be <c>DocMDP</c>, <c>UR</c> or <c>FieldMDP</c>.</para></summary>
		public string EntryTransformMethod
		{ get { return GetName(kTransformMethod); } set { SetName(kTransformMethod, value); } }
		/// <summary><para>A dictionary that shall contain additional information specific to the signature's transform method according to the specification below.</para><para>Type: <c>Dictionary</c>.Version: <c>1.5.</c> <c>Optional</c>.</para></summary>
		// obj is a dictionary. determine the correct subclass
		public Element EntryTransformParams
		{ get { if (mEntryTransformParams == null) mEntryTransformParams = GetElement<Element>(kTransformParams, false, TransformParamsFactory); return mEntryTransformParams; } set { mEntryTransformParams = SetElement<Element>(kTransformParams, false, null, value); } }
		/// <summary><para>A name specifying the DigestMethod used during a signing operation.</para><para>Type: <c>Name</c>.Version: <c>1.5.</c> <c>Optional</c>.</para><para>Validation: MUST be <c>MD5</c>, <c>SHA1</c>, <c>SHA256</c>, <c>SHA384</c>, <c>SHA512</c> or <c>RIPEMD160</c>.</para></summary>
		public string EntryDigestMethod
		{ get { return GetName(kDigestMethod); } set { SetName(kDigestMethod, value); } }
		/// <summary><para>When the reference is of type DocMDP or FieldMDP, this shall be a reference (see 7.3.10, "Indirect Objects") to the document to which the signature object applies, that is, the root of the document. For other reference types, it may be present and shall be a reference to the document to which the signature object applies, that is, the root of the document. If this value is null, the signature dictionary is invalid. If this is not the root of the document, the behavior is undefined.</para><para>Type: <c>Any</c> (other than <c>Null</c>).Version: <c>1.5.</c> <c>Optional</c>.</para></summary>
		// Don't validate. Just mark seen
		public Element EntryData
		{ get { if (mEntryData == null) mEntryData = GetElement<Element>(kData, false, null); return mEntryData; } set { mEntryData = SetElement<Element>(kData, false, null, value); } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTransformParams;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		//
		// Clear Cache
		//
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cached TransformParams also lets a changed TransformMethod pick a
			// different subclass on the next read.
			mEntryTransformParams = null;
			mEntryData = null;
		}
	}
}
