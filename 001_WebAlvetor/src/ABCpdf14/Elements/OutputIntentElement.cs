using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An element representing an output intent.
	/// </summary>
	public class OutputIntentElement : Element
	{
		#region Cache
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ICCProfileStreamElement mEntryDestOutputProfile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutputProfilesElement mEntryDestOutputProfileRef;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySpectralData;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructs a new OutputIntentElement element.
		/// </summary>
		public OutputIntentElement()
		{
		}
		
		/// <summary>
		/// Constructs a new OutputIntentElement element from an atom.
		/// The atom is not validated.
		/// </summary>
		/// <param name="atom"> The atom containing the OutputIntentElement element. </param>
        /// <param name="host"> The object hosting the atom. </param>
		public OutputIntentElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am._("CouldNotValidateAsType"));
			}
		}
		
		/// <summary>
		/// Constructs a new OutputIntentElement element from an indirect object.
		/// </summary>
		/// <param name="obj"> The object containing the OutputIntentElement. </param>
		public OutputIntentElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am._("CouldNotValidateAsType"));
			}
		}
		
		/// <summary>
		/// Constructs a new OutputIntentElement element as an extension of an
        /// existing element.
		/// </summary>
		/// <param name="relation"> The existing element. </param>
        /// <param name="options"> Creation options for the extended element. </param>
		public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
		    // With CreationOptions.Default the indirect flag is left at the base class's default,
		    // because this parameterless constructor sets nothing.
		    if (options == CreationOptions.Indirect) Indirect = true;
		    if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host. A null relation throws.
			Create(relation.Host);
        }
		#endregion
		
		#region Assign
		/// <summary>
		/// Assigns an atom to the OutputIntentElement element.
		/// </summary>
		/// <param name="atom"> The atom to assign. </param>
        /// <param name="host"> The object hosting the atom. </param>
		/// <returns> If the assignment could be carried out without error. </returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
            // Assignment succeeds only for dictionary atoms. The constructors throw
            // ArgumentException when it fails.
            return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Returns a copy of the OutputIntentElement, copied using the
        /// element's current indirect status.
		/// </summary>
		/// <returns> A copy of the OutputIntentElement </returns>
		public override object Clone()
		{
			// The copy keeps this element's current indirect status.
			return Clone<OutputIntentElement>(this, Indirect);
		}
		#endregion
		
		#region GetRequiredEntries
        /// <summary>
        /// Gets a list of required entries.
        /// </summary>
        /// <param name="entries">the list of required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {Singletons.S_S, Singletons.S_OutputConditionIdentifier, Singletons.S_Info, Singletons.S_DestOutputProfile, Singletons.S_MixingHints, Singletons.S_SpectralData});
        }
        #endregion

        #region GetEntryVersion
        /// <summary>
        /// Gets the PDF version an entry was introduced.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion baseVersion = base.GetEntryVersion(entry);
            // A version reported by the base class for an inherited entry takes
            // precedence over this table.
            if (baseVersion != PDFVersion.None) return baseVersion;
            switch (entry)
			{
			    case Singletons.S_Type:
			    	return PDFVersion.PDF10;
			    case Singletons.S_S:
			    	return PDFVersion.PDF10;
			    case Singletons.S_OutputCondition:
			        return PDFVersion.PDF10;
			    case Singletons.S_OutputConditionIdentifier:
			    	return PDFVersion.PDF10;
			    case Singletons.S_RegistryName:
			        return PDFVersion.PDF10;
			    case Singletons.S_Info:
			    	return PDFVersion.PDF10;
			    case Singletons.S_DestOutputProfile:
			    	return PDFVersion.PDF10;
			    case Singletons.S_DestOutputProfileRef:
			        // DestOutputProfileRef is the only entry here reported as newer than PDF 1.0.
			        // It dates from PDF 2.0.
			        return PDFVersion.PDF20;
			    case Singletons.S_MixingHints:
			        return PDFVersion.PDF10;
			    case Singletons.S_SpectralData:
			        return PDFVersion.PDF10;
            }
            return baseVersion;
        }
        #endregion

        #region Validate
		/// <summary>
		/// Validates the OutputIntentElement.
		/// </summary>
		/// <param name="validation"> The validation to use. </param>
		public override void Validate(Validation validation)
		{
			try
			{
			// When Start returns false, the finally block still resets the context and calls
			// Finish, so Start and Finish stay paired.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// The context is set after base validation and is always cleared in the finally block,
			// so it never outlives this call.
			ValidationContext = validation;
			validation.Start(Singletons.S_Type);
			String enum0 = EntryType;
			// Type is optional. When it is present, the only accepted value is the name
			// OutputIntent.
			if (enum0 != Singletons.S_OutputIntent && enum0 != null) {   //not required and not default
				validation.ReportIncorrectEntryValue(enum0);
			}
			validation.Start(Singletons.S_S);
			if (EntryS == null)
            {
                validation.ReportMissingRequiredEntry();
            }
			validation.Start(Singletons.S_OutputCondition);
			String str2 = EntryOutputCondition;
			validation.Start(Singletons.S_OutputConditionIdentifier);
			if (EntryOutputConditionIdentifier == null)
            {
                validation.ReportMissingRequiredEntry();
            }
			validation.Start(Singletons.S_RegistryName);
			String str4 = EntryRegistryName;
			validation.Start(Singletons.S_Info);
			String str5 = EntryInfo;
			validation.Start(Singletons.S_DestOutputProfile);
			ICCProfileStreamElement elem6 = EntryDestOutputProfile;
			if (elem6 != null)
            {
                // DestOutputProfile is expected to be an indirect stream reference. A direct value
                // is reported but still validated.
                if (elem6.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                elem6.Validate(validation);
            }
			validation.Start(Singletons.S_DestOutputProfileRef);
			OutputProfilesElement dict7 = EntryDestOutputProfileRef;
			if (dict7 != null) dict7.Validate(validation);
			validation.Start(Singletons.S_MixingHints);
			DeviceNMixingHintsElement dict8 = EntryMixingHints;
			if (dict8 != null) dict8.Validate(validation);
			validation.Start(Singletons.S_SpectralData);
			Element elem9 = EntrySpectralData;
			if (elem9 != null) elem9.Validate(validation);
			}
			catch (Exception ex)
			{
				// Exceptions are recorded against this element rather than thrown. Any entries
				// after the failing one go unchecked.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
        
        #region Entries
		public String EntryType
		{
			get
			{
				return GetName(Singletons.S_Type);
			}
			set
			{
				SetName(Singletons.S_Type, value);
			}
		}
		public String EntryS
		{
			get
			{
				return GetName(Singletons.S_S);
			}
			set
			{
				SetName(Singletons.S_S, value);
			}
		}
		public String EntryOutputCondition
		{
			get
			{
				return GetString(Singletons.S_OutputCondition);
			}
			set
			{
				SetString(Singletons.S_OutputCondition, value);
			}
		}
		public String EntryOutputConditionIdentifier
		{
			get
			{
				return GetString(Singletons.S_OutputConditionIdentifier);
			}
			set
			{
				SetString(Singletons.S_OutputConditionIdentifier, value);
			}
		}
		public String EntryRegistryName
		{
			get
			{
				return GetString(Singletons.S_RegistryName);
			}
			set
			{
				SetString(Singletons.S_RegistryName, value);
			}
		}
		public String EntryInfo
		{
			get
			{
				return GetString(Singletons.S_Info);
			}
			set
			{
				SetString(Singletons.S_Info, value);
			}
		}
		public ICCProfileStreamElement EntryDestOutputProfile
		{
			get
			{
				if (mEntryDestOutputProfile == null)
				{
					mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(Singletons.S_DestOutputProfile, true, null);
				}
				return mEntryDestOutputProfile;
			}
			set
			{
				mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(Singletons.S_DestOutputProfile, true, null, value);
			}
		}
		public OutputProfilesElement EntryDestOutputProfileRef
		{
			get
			{
				if (mEntryDestOutputProfileRef == null)
				{
					mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(Singletons.S_DestOutputProfileRef, false, null);
				}
				return mEntryDestOutputProfileRef;
			}
			set
			{
				mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(Singletons.S_DestOutputProfileRef, false, null, value);
			}
		}
		public DeviceNMixingHintsElement EntryMixingHints
		{
			get
			{
				if (mEntryMixingHints == null)
				{
					mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(Singletons.S_MixingHints, false, null);
				}
				return mEntryMixingHints;
			}
			set
			{
				mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(Singletons.S_MixingHints, false, null, value);
			}
		}
		public Element EntrySpectralData
		{
			get
			{
				if (mEntrySpectralData == null)
				{
					mEntrySpectralData = GetElement<Element>(Singletons.S_SpectralData, false, null);
				}
				return mEntrySpectralData;
			}
			set
			{
				mEntrySpectralData = SetElement<Element>(Singletons.S_SpectralData, false, null, value);
			}
		}
		#endregion
		#region ClearCache
		/// <summary>
		/// Only the four wrapper entries are cached. Name and string entries are always read
		/// directly, so they need no clearing. Clear the cache after the dictionary changes outside
		/// these properties.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			{
				mEntryDestOutputProfile = null;
				mEntryDestOutputProfileRef = null;
				mEntryMixingHints = null;
				mEntrySpectralData = null;
			}
		}
		#endregion
	}
}
