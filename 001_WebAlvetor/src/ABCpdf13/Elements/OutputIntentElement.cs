#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// <para><see href="https://opensource.adobe.com/dc-acrobat-sdk-docs/standards/pdfstandards/pdf/PDF32000_2008.pdf#page=354"/> </para>
    /// <para><em>Search for <strong>Output Intents</strong> within <strong>Section 14.11.5</strong> for further information</em></para>
    /// </summary>
	public class OutputIntentElement : Element
	{
		public OutputIntentElement()
			:
			base()
		{
		}

		public OutputIntentElement(Atom atom, IndirectObject host)
			:
			this()
		{
			// Assign succeeds only when the atom is a dictionary, so any other atom kind makes
			// this constructor throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(@"Assignment failed");
			}
		}

		public OutputIntentElement(IndirectObject obj)
			:
			this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(@"Assignment failed");
			}
		}

		public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default)
			:
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the relation's host document, so relation must not
			// be null.
			Create(relation.Host);
		}

		/// <summary>
		/// The base assignment runs first, so Atom is already set when the dictionary check reads
		/// it.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone()
		{
			// The clone keeps this element's direct or indirect form.
			return base.Clone<OutputIntentElement>(this, Indirect);
		}

		/// <summary>
		/// Intended for internal use only
	    /// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This list also names optional keys such as Info, DestOutputProfile, MixingHints and
			// SpectralData.
			entries.AddRange(new string[] { "S", "OutputConditionIdentifier", "Info", "DestOutputProfile", "MixingHints", "SpectralData" });
		}
				
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A version known to the base class for a shared key takes precedence over the table
			// below.
			if(ver != PDFVersion.Unknown)
			{
				return ver;
			}
			switch(entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "S": return PDFVersion.PDF10;
				case "OutputCondition": return PDFVersion.PDF10;
				case "OutputConditionIdentifier": return PDFVersion.PDF10;
				case "RegistryName": return PDFVersion.PDF10;
				case "Info": return PDFVersion.PDF10;
				case "DestOutputProfile": return PDFVersion.PDF10;
				// This is the only entry here that raises the minimum version to 2.0, so setting
				// it forces PDF 2.0 output.
				case "DestOutputProfileRef": return PDFVersion.PDF20;
				case "MixingHints": return PDFVersion.PDF10;
				case "SpectralData": return PDFVersion.PDF10;
			}
			// Keys not listed fall through and return Unknown.
			return ver;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start rejects this element, the finally block still runs, so Finish pairs
				// with every Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only for the duration of this call and is cleared in finally.
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = EntryType;
				// A missing Type is allowed. Only a present value other than OutputIntent is
				// reported.
				if(entryType != "OutputIntent" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("S");
				// A missing S or OutputConditionIdentifier is reported as a missing required
				// entry, and validation continues.
				if (EntryS == null) validation.ReportMissingRequiredEntry();
				validation.Start("OutputCondition");
				// Optional strings are read only so that malformed values raise inside the try and
				// get reported.
				var entryOutputCondition = EntryOutputCondition;
				validation.Start("OutputConditionIdentifier");
				if (EntryOutputConditionIdentifier == null) validation.ReportMissingRequiredEntry();
				validation.Start("RegistryName");
				var entryRegistryName = EntryRegistryName;
				validation.Start("Info");
				var entryInfo = EntryInfo;
				validation.Start("DestOutputProfile");
				if (EntryDestOutputProfile is ICCProfileStreamElement entryDestOutputProfile)
				{
					// The destination profile is a stream and must be indirect, so a direct stream
					// is reported.
					if (entryDestOutputProfile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryDestOutputProfile.Validate(validation);
				}
				validation.Start("DestOutputProfileRef");
				OutputProfilesElement entryDestOutputProfileRef = EntryDestOutputProfileRef;
				if (entryDestOutputProfileRef != null) entryDestOutputProfileRef.Validate(validation);
				validation.Start("MixingHints");
				DeviceNMixingHintsElement entryMixingHints = EntryMixingHints;
				if (entryMixingHints != null) entryMixingHints.Validate(validation);
				validation.Start("SpectralData");
				Element entrySpectralData = EntrySpectralData;
				if (entrySpectralData != null) entrySpectralData.Validate(validation);
			}
			catch (Exception e)
			{
				// Any exception while reading entries is recorded against this element instead of
				// escaping, so validation of the rest of the document goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared even after an exception, so a later validation never
				// reports into a stale context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// 
		///   Entry: Type
		///   Type: string
		///   Required: False
		///   Notes: If present, shall be OutputIntent for an output intent dictionary.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryType /* Entry: Type:Optional:1.0 */
		{
			get
			{
				return GetName(@"Type");
			}
			set
			{
				SetName(@"Type", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: S
		///   Type: string
		///   Required: True
		///   Notes: The output intent subtype.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryS /* Entry: S:Required:1.0 */
		{
			get
			{
				return GetName(@"S");
			}
			set
			{
				SetName(@"S", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: OutputCondition
		///   Type: string
		///   Required: False
		///   Notes: A human-readable description of the intended output device or production call.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryOutputCondition /* Entry: OutputCondition:Optional:1.0 */
		{
			get
			{
				return GetString(@"OutputCondition");
			}
			set
			{
				SetString(@"OutputCondition", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: OutputConditionIdentifier
		///   Type: string
		///   Required: True
		///   Notes: The identity of a characterized production condition or standard intended for the intent to be applied.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryOutputConditionIdentifier /* Entry: OutputConditionIdentifier:Required:1.0 */
		{
			get
			{
				return GetString(@"OutputConditionIdentifier");
			}
			set
			{
				SetString(@"OutputConditionIdentifier", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: RegistryName
		///   Type: string
		///   Required: False
		///   Notes: A URL for the organization providing the well-defined reference for the output condition. 
		///   This URL address might be used to receive additional information about the condition or a copy of the standard on whose definition the condition is based.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryRegistryName /* Entry: RegistryName:Optional:1.0 */
		{
			get
			{
				return GetString(@"RegistryName");
			}
			set
			{
				SetString(@"RegistryName", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: Info
		///   Type: string
		///   Required: False
		///   Notes: Human-readable text giving further information about the intent. 
		///   If the S entry denotes GTS_PDFA1, the Info entry only needs to be present if the comment held in DestOutputProfile does not supply the necessary additional text information, as described by ISO 19005-1. 
		///   In this case, the first 27 bytes of the string must be GTS_PDFA1:
		///   intent:, followed immediately (without any intervening white-space characters) by the additional text information. 
		///   Otherwise, the Info entry is optional. 
		///   It may use the text extraction convention or may be just ASCII text.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryInfo /* Entry: Info:Optional:1.0 */
		{
			get
			{
				return GetString(@"Info");
			}
			set
			{
				SetString(@"Info", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: DestOutputProfile
		///   Type: ICCProfileStreamElement
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: An optional stream defining the actual output intent destination color characterization, in terms of an ICC profile (see 14.11.3, "ICC profiles," and ICC.1:2004-10). 
		///   In PDF 1.4 and higher versions, this stream may contain an ICC version 4 profile defining a DeviceLink transformation from the DeviceCMYK color space to another color space. 
		///   This stream is allowed to have an Alternate entry for a PDF/X-4 file to define the alternate color space, since there is no OutputProfile entry in the OutputIntent dictionary.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public ICCProfileStreamElement EntryDestOutputProfile /* Entry: DestOutputProfile : Optional : 1.0 */
		{
			get
			{
				if (mEntryDestOutputProfile == null)
				{
					// The profile is fetched as an indirect element. Only a non-null result is
					// cached, so an absent entry is looked up again on every read.
					mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(@"DestOutputProfile", true, null);
				}
				return mEntryDestOutputProfile;
			}
			set
			{
				mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(@"DestOutputProfile", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ICCProfileStreamElement mEntryDestOutputProfile;
		
		/// <summary>
		/// 
		///   Entry: DestOutputProfileRef
		///   Type: OutputProfilesElement
		///   Array: False
		///   Required: False
		///   Macro: GetObject
		///   Main: True
		///   Self: False
		///   Notes: A collection of intended output profile structures. This collection is intended to replace the discouraged use of DestOutputProfile to convey OutputProfile dictionary information. It supports both OutputProfile streams and direct OutputProfile dictionaries. See 14.11.3.4, "Output profiles."
		///   Min PDF Version: 2.0
		///   
		/// </summary>
		public OutputProfilesElement EntryDestOutputProfileRef /* Entry: DestOutputProfileRef:Optional:2.0 */
		{
			get
			{
				if (mEntryDestOutputProfileRef == null)
				{
					// This entry and the two that follow are read as direct elements, unlike
					// DestOutputProfile.
					mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(@"DestOutputProfileRef", false, null);
				}
				return mEntryDestOutputProfileRef;
			}
			set
			{
				mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(@"DestOutputProfileRef", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutputProfilesElement mEntryDestOutputProfileRef;
		
		/// <summary>
		/// 
		///   Entry: MixingHints
		///   Type: DeviceNMixingHintsElement
		///   Array: False
		///   Required: False
		///   Macro: GetObject
		///   Main: True
		///   Self: False
		///   Notes: A set of advisory preferences for the mixing of spot colorant separations in an H-P "Hi-Fi DeviceN" color space. See HP-Indigo color space.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public DeviceNMixingHintsElement EntryMixingHints /* Entry: MixingHints : Optional : 1.0 */
		{
			get
			{
				if (mEntryMixingHints == null)
				{
					mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(@"MixingHints", false, null);
				}
				return mEntryMixingHints;
			}
			set
			{
				mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(@"MixingHints", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;
		
		/// <summary>
		/// 
		///   Entry: SpectralData
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetObject
		///   Main: True
		///   Self: False
		///   Notes: Spectral data. See "Spectral Data," Table 551.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public Element EntrySpectralData /* Entry: SpectralData : Optional : 1.0 */
		{
			get
			{
				if (mEntrySpectralData == null)
				{
					// Without a factory, SpectralData is exposed as a plain Element with no
					// type-specific entries.
					mEntrySpectralData = GetElement<Element>(@"SpectralData", false, null);
				}
				return mEntrySpectralData;
			}
			set
			{
				mEntrySpectralData = SetElement<Element>(@"SpectralData", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySpectralData;
		
		/// <summary>
		/// 
		/// Clears all cached elements, ensuring they are recreated if required
		///
		/// When many operations are performed on the same element, object identity is usually preserved
		/// (so the same object is returned every time for a given entry).  No two objects of the same
		/// element type are ever created that reference the same underlying object.  This is a very
		/// important assumption, especially when saving.  However when objects are "Unpresented" they
		/// can have their identity reset, which will cause a problem.  To avoid this, an internal parent
		/// is maintained when creating new Element instances.  This parent will always be valid 
		/// (since any updates to an Unpresented parent will reset their alternate child sets).
		/// Note however that even "fixing identity by association" in this manner is no substitute
		/// for holding on to object references if it is important to have them.  In particular, object
		/// references are never held for indirect objects, so if an Unpresented object is then added
		/// to its file the new and old references will never be the same.
		/// Broadly speaking you should design your code such that a single reference to the object
		/// is held and used throughout its; then calls to ClearCache and other "Unpresent" calls
		/// will be of no consequence.  You will then avoid the high memory costs holding on to a strong
		/// reference of lazily acquired objects for their lifetime (possibly preventing them from
		/// being freed)
		/// </summary>
		public override void ClearCache()
		{
			// Only cached child elements are dropped. The string and name entries are read from
			// the dictionary every time and have no cache.
			base.ClearCache();
			mEntryDestOutputProfile = null;
			mEntryDestOutputProfileRef = null;
			mEntryMixingHints = null;
			mEntrySpectralData = null;
		}
	}
}
