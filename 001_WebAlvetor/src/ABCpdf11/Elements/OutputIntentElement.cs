using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>Defines an element that represents an output intent.</summary>
	public class OutputIntentElement : Element {
		#region Constructors
		/// <summary>
		/// Unlike outline items, output intents keep the base default for indirect storage.
		/// </summary>
		public OutputIntentElement() {}
		/// <summary>Initializes a new instance of the <c>OutputIntentElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Atoms.Atom"/> and <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/>.</summary>
		/// <param name="atom">The atom to create the instance from.</param>
		/// <param name="host">The indirect object to create the instance from.</param>
		public OutputIntentElement(Atom atom, IndirectObject host) : this() {
			// Assign fails unless the atom is a dictionary; the constructor turns that failure
			// into an exception.
			if (!Assign(atom, host)) throw new ArgumentException("Init");
		}
		/// <summary>Initializes a new instance of the <c>OutputIntentElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/>.</summary>
		/// <param name="obj">The indirect object to create the instance from.</param>
		public OutputIntentElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Init");
		}
		/// <summary>Initializes a new instance of the <c>OutputIntentElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Elements.Element"/> with <see cref="WebAlvetor.ABCpdf11.Elements.CreationOptions"/>.</summary>
		/// <param name="relation">The object to create the instance from.</param>
		/// <param name="options">The creation options to use.</param>
		public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the base indirect setting unchanged.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Atomable Members
		/// <summary>Assigns an existing <see cref="WebAlvetor.ABCpdf11.Atoms.Atom"/> and <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/> instance to the element.</summary>
		/// <param name="atom">The atom to assign from.</param>
		/// <param name="host">The indirect object to assign from.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Base assignment sets Atom before the dictionary type test reads it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Returns a deep copy of this element.</summary>
		public override object Clone() {
			return Clone<OutputIntentElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// MixingHints and SpectralData are listed here even though they are optional in their
			// entry descriptions; Validate reports only S and OutputConditionIdentifier as
			// missing.
			entries.AddRange(new string[] {
				"S",
				"OutputConditionIdentifier",
				"Info",
				"DestOutputProfile",
				"MixingHints",
				"SpectralData"
			});
		}
		/// <summary>Gets the earliest PDF version that supports use of the entry.</summary>
		/// <param name="entry">The entry to check.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take priority; NA from the base means the switch below decides.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.NA) return ret;
			switch (entry) {
				case "Type": return PDFVersion.PDF10;
				case "S": return PDFVersion.PDF10;
				case "OutputCondition": return PDFVersion.PDF10;
				case "OutputConditionIdentifier": return PDFVersion.PDF10;
				case "RegistryName": return PDFVersion.PDF10;
				case "Info": return PDFVersion.PDF10;
				case "DestOutputProfile": return PDFVersion.PDF10;
				// DestOutputProfileRef is the only entry here that is dated to PDF 2.0; an unknown
				// entry stays NA.
				case "DestOutputProfileRef": return PDFVersion.PDF20;
				case "MixingHints": return PDFVersion.PDF10;
				case "SpectralData": return PDFVersion.PDF10;
			}
			return ret;
		}

		#endregion
		#region BaseElementable Members
		/// <summary>Validates the element checking required entries and value types.</summary>
		/// <param name="validation">The current document validation.</param>
		public override void Validate(Validation validation) {
			try {
				// A false result from Start means this element is not validated again, and the
				// Finish call in finally still runs.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				// type Name
				string v1 = EntryType;
				// The empty statement accepts OutputIntent; an absent Type is allowed, and any
				// other name is reported.
				if (v1 == "OutputIntent"); else { if (v1 != null) validation.ReportIncorrectEntryValue(v1); }
				

				validation.Start("S");
				// type Name
				if (EntryS == null) validation.ReportMissingRequiredEntry();
				

				// OutputCondition, RegistryName and Info are read without any checks.
				validation.Start("OutputCondition");
				// type Text
				var entryOutputCondition = EntryOutputCondition;
				
				
				validation.Start("OutputConditionIdentifier");
				// type Text
				if (EntryOutputConditionIdentifier == null) validation.ReportMissingRequiredEntry();
				

				validation.Start("RegistryName");
				// type Text
				var entryRegistryName = EntryRegistryName;
				
				
				validation.Start("Info");
				// type Text
				var entryInfo = EntryInfo;
				
				
				validation.Start("DestOutputProfile");
				var entryDestOutputProfile = EntryDestOutputProfile; 
				// The profile stream must be referenced indirectly; a direct one is reported but
				// still validated.
				if (entryDestOutputProfile != null) { if (entryDestOutputProfile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryDestOutputProfile.Validate(validation); }
				
				
				validation.Start("DestOutputProfileRef");
				var entryDestOutputProfileRef = EntryDestOutputProfileRef;
				if (entryDestOutputProfileRef != null) { entryDestOutputProfileRef.Validate(validation); }
				
				
				validation.Start("MixingHints");
				var entryMixingHints = EntryMixingHints;
				if (entryMixingHints != null) { entryMixingHints.Validate(validation); }
				
				
				validation.Start("SpectralData");
				Element mm = EntrySpectralData;
				// SpectralData has no specific type and is validated as a generic element.
				if (mm != null) mm.Validate(validation);
				
			} catch (Exception e) {
				// Exceptions become validation reports instead of propagating to the caller.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				// Clearing the context before Finish stops a later validation from reusing it.
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary><para>Entry <c>Type</c>, name, (see spec). Get/Set for direct access. GetEntryType/SetEntryType for autohosted access.</para><para>The type of PDF object that this dictionary describes; shall be OutputIntent</para></summary>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary><para>Entry <c>S</c>, required for indirect, name, (see spec). Get/Set for direct access. GetEntryS/SetEntryS for autohosted access.</para><para>The output intent subtype</para></summary>
		public string EntryS {
			get { return GetName("S"); }
			set { SetName("S", value); }
		}

		/// <summary><para>Entry <c>OutputCondition</c>, text string, (see spec). Get/Set for direct access. GetEntryOutputCondition/SetEntryOutputCondition for autohosted access.</para><para>(Optional; not recommended for PDF-X) A string identifying the intended output device or production condition in human-readable form.</para></summary>
		public string EntryOutputCondition {
			get { return GetString("OutputCondition"); }
			set { SetString("OutputCondition", value); }
		}

		/// <summary><para>Entry <c>OutputConditionIdentifier</c>, required for indirect, text string, (see spec). Get/Set for direct access. GetEntryOutputConditionIdentifier/SetEntryOutputConditionIdentifier for autohosted access.</para><para>A string identifying the intended output device or productioncondition in a standard registry</para></summary>
		public string EntryOutputConditionIdentifier {
			get { return GetString("OutputConditionIdentifier"); }
			set { SetString("OutputConditionIdentifier", value); }
		}

		/// <summary><para>Entry <c>RegistryName</c>, text string, (see spec). Get/Set for direct access. GetEntryRegistryName/SetEntryRegistryName for autohosted access.</para><para>(Optional) An uniform resource identifier giving the location of the registry in which the condition specified by OutputConditionIdentifier is defined. </para></summary>
		public string EntryRegistryName {
			get { return GetString("RegistryName"); }
			set { SetString("RegistryName", value); }
		}

		/// <summary><para>Entry <c>Info</c>, text string, (see spec). Get/Set for direct access. GetEntryInfo/SetEntryInfo for autohosted access.</para><para>(Optional; required for PDF-X) Human-readaable information about the intent, to be presented to a user</para></summary>
		public string EntryInfo {
			get { return GetString("Info"); }
			set { SetString("Info", value); }
		}

		/// <summary><para>Entry <c>DestOutputProfile</c>, indirect, (see spec). Get/Set for direct access. GetEntryDestOutputProfile/SetEntryDestOutputProfile for autohosted access.</para><para>An ICC profile stream. Should contain an OuputIntents array containing a single output intent dictionary without a DestOutputProfile key.</para></summary>
		public ICCProfileStreamElement EntryDestOutputProfile {
			get { 
				// Cached after the first read until ClearCache runs.
				if (mEntryDestOutputProfile == null) mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>("DestOutputProfile", true); 
				return mEntryDestOutputProfile; 
			}
			set { mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>("DestOutputProfile", true, null, value); }
		}

		/// <summary><para>Entry <c>DestOutputProfileRef</c>, (see spec). Get/Set for direct access. GetEntryDestOutputProfileRef/SetEntryDestOutputProfileRef for autohosted access.</para><para>An output profile dictionary</para></summary>
		public OutputProfilesElement EntryDestOutputProfileRef {
			get { 
				// The profile dictionary reference may be held directly.
				if (mEntryDestOutputProfileRef == null) mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>("DestOutputProfileRef", false); 
				return mEntryDestOutputProfileRef; 
			}
			set { 
				mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>("DestOutputProfileRef", false, null, value); 
			} // type: PDFDictionary
		}

		/// <summary><para>Entry <c>MixingHints</c>, (see spec). Get/Set for direct access. GetEntryMixingHints/SetEntryMixingHints for autohosted access.</para><para>(Optional; shall be permitted only if S is DeviceN) A dictionary that specifies additional color mixing information that some applications may need when processing DeviceN color that has no alternate color space</para></summary>
		public DeviceNMixingHintsElement EntryMixingHints {
			get { 
				if (mEntryMixingHints == null) mEntryMixingHints = GetElement<DeviceNMixingHintsElement>("MixingHints", false); 
				return mEntryMixingHints; 
			}
			set { mEntryMixingHints = SetElement<DeviceNMixingHintsElement>("MixingHints", false, null, value); } // type: PDFDictionary
		}

		/// <summary><para>Entry <c>SpectralData</c>, (see spec). Get/Set for direct access. GetEntrySpectralData/SetEntrySpectralData for autohosted access.</para><para>(Optional; shall be permitted only if S is DeviceN) A stream that specifies additional color mixing information that some applications may need when processing DeviceN color that has no alternate color space</para></summary>
		public Element EntrySpectralData {
			get { 
				if (mEntrySpectralData == null) mEntrySpectralData = GetElement<Element>("SpectralData", false); 
				return mEntrySpectralData; 
			}
			set { mEntrySpectralData = SetElement<Element>("SpectralData", false, null, value); } // type: PDFStream
		}

		#endregion
		#region Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ICCProfileStreamElement mEntryDestOutputProfile;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OutputProfilesElement mEntryDestOutputProfileRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DeviceNMixingHintsElement mEntryMixingHints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntrySpectralData;
		#endregion
		#region ClearCache

		/// <summary>
		/// Every cached child is dropped so that the next getter reads the dictionary again.
		/// </summary>
		public override void ClearCache() {
			 base.ClearCache();
			mEntryDestOutputProfile = null;
			mEntryDestOutputProfileRef = null;
			mEntryMixingHints = null;
			mEntrySpectralData = null;
		}
		#endregion
	}
}
