#region Using
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
#endregion 

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// DeviceNColorSpaceAttributesElement represents the DeviceNColorSpaceAttributes element defined in the PDF specification.
	/// </summary>
	public class DeviceNColorSpaceAttributesElement : Element
	{
		#region Protected fields
        /// <summary>
        /// Cached wrappers for the Colorants, Process and MixingHints entries; ClearCache drops all
        /// three.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DeviceNProcessElement mEntryProcess;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DeviceNMixingHintsElement mEntryMixingHints;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceAttributesElement class.
		/// </summary>
		public DeviceNColorSpaceAttributesElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceAttributesElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the dictionary.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				// Thrown when the atom is not a dictionary.
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceAttributesElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The &lt;see cref="IndirectObject"/&gt; containing the dictionary.</param>
		public DeviceNColorSpaceAttributesElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DeviceNColorSpaceAttributesElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The &lt;see cref="CreationOptions"/&gt; the element is to be created with.</param>
		public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Attaches to the relation's host so both elements are in one document.
            Create(relation.Host);
        }
        #endregion
		
		#region Public Methods
		/// <summary>
		/// Associates an &lt;see cref="Atom"/&gt; and an &lt;see cref="IndirectObject"/&gt; with this element.
		/// </summary>
		/// <param name="atom">The atom containing the dictionary.</param>
        /// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>
		/// <remarks>
		/// Increases the reference count for the atom. When the host object is disposed it calls Dispose on all its 
		/// atoms, consequently you should not try and cache atoms used by the IndirectObject inside elements, instead
		/// you should get them through the Object property.
		/// </remarks>
        /// <returns>true if the assignment was successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; base.Assign has already run when the type is
			// tested.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>
		/// Genereates a clone of this &lt;see cref="Element"/&gt; associated with the same host as the original element This method 
		/// can generate direct and indirect clones.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{           
            return Clone<DeviceNColorSpaceAttributesElement>(this, Indirect);
		}

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Colorants and Process are listed as required, even though Validate below does not
            // report either as missing.
            entries.AddRange(new string[]
            { 
                "EntryColorants",
                "EntryProcess",
            });
        }

        /// <summary>
		/// Returns the introduction version of an entry in the dictionary.
		/// </summary>
		/// <param name="entry">The key of the entry in dictionary.</param>
		/// <returns>A &lt;see cref="PDFVersion"/&gt; value indicating the version of the entry or &lt;see cref="PDFVersion.None"/&gt; if this was not
		/// possible; to determine the version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins over the table below.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.None)
			{
				return result;
			}

            switch(entry)
            {
                // Subtype, Process and MixingHints are reported as PDF 1.6; Colorants as PDF 1.0.
                case "EntrySubtype" : return PDFVersion.PDF16;
                case "EntryColorants" : return PDFVersion.PDF10;
                case "EntryProcess" : return PDFVersion.PDF16;
                case "EntryMixingHints" : return PDFVersion.PDF16;
            }
            
			return result;
		}

		/// <summary>
		/// Validates the element and reports the validation result to the specified &lt;see cref="Validation"/&gt;.
		/// </summary>
		/// <param name="validation">The &lt;see cref="Validation"/&gt; instance to report to.</param>
		public override void Validate(Validation validation) 
		{
			try
			{
				#region Validation Check
	
				if(!validation.Start(this))
				{
					return;
				}
	
                base.Validate(validation);

                // Entry getters used below run with this context; finally resets it to null.
                ValidationContext = validation;
                #endregion 

                #region Entry Check : Subtype
                validation.Start("EntrySubtype");

                string entrySubtype = EntrySubtype;
			    switch(entrySubtype)
                {
				    // DeviceN and NChannel are the only accepted subtypes; a missing subtype is
				    // not reported.
				    case "DeviceN" : break;
				    case "NChannel" : break;
				    default : 
				    if(entrySubtype != null) 
				    {
					    validation.ReportIncorrectEntryValue(entrySubtype);
				    }
				    break;
                }
                #endregion 

                #region Validate Entry : Colorants
                validation.Start("EntryColorants");
			    DictElement<ColorSpaceElement> entryColorants = EntryColorants;
			    if(entryColorants != null) 
			    {
				    // Each colorant colour space is validated in turn; null values are skipped.
				    foreach(KeyValuePair<string, ColorSpaceElement> entry in entryColorants) 
				    {
					    if(entry.Value != null)
					    {
						    entry.Value.Validate(validation);
						}
				    }
				}
                #endregion 

                #region Validate Entry : Process
                validation.Start("EntryProcess");
			    DeviceNProcessElement entryProcess = EntryProcess;
			    if(entryProcess != null) 
			    {
				    entryProcess.Validate(validation);
				}
                #endregion 

                #region Validate Entry : MixingHints
                validation.Start("EntryMixingHints");
			    DeviceNMixingHintsElement entryMixingHints = EntryMixingHints;
			    if(entryMixingHints != null) 
			    {
				    entryMixingHints.Validate(validation);
				}
                #endregion 
            }
			catch(Exception ex)
			{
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
		/// <summary>
		/// A name object specifying the subtype of the dictionary; shall be DeviceN or NChannel.
		/// </summary>
		/// <remarks>May be set to a null string.</remarks>
		public string EntrySubtype
		{
			get
			{
				return GetName("EntrySubtype");
			}
			set
			{
				SetName("EntrySubtype", value);
			}
		}

		/// <summary>
		/// A dictionary containing an entry for each colorant used in a DeviceN or NChannel color space.
		/// </summary>
		/// <remarks>May be set to null.</remarks>
		public DictElement<ColorSpaceElement> EntryColorants
		{
			get
			{
                if(mEntryColorants == null)
                {
                    // Built as a direct dictionary of colour spaces via the colour space factory.
                    mEntryColorants = GetDictElement<ColorSpaceElement>("EntryColorants", false, ElementFactories.ColorSpaceFactory);
                }

                return mEntryColorants;
			}
			set
			{
				// The setter's result replaces the cache so reads stay consistent with what was
				// stored.
				mEntryColorants = SetDictElement<ColorSpaceElement>("EntryColorants", false, ElementFactories.ColorSpaceFactory, value);
			}
		}
 
		/// <summary>
		/// An array of colorants that describes the components of the colour space. The elements shall correspond to
		/// the components as defined in the colour space.
		/// </summary>
		public DeviceNProcessElement EntryProcess
		{
			get
			{
                if(mEntryProcess == null)
                {
                    mEntryProcess = GetElement<DeviceNProcessElement>("EntryProcess", false);
                }

                return mEntryProcess;
			}
			set
			{
				mEntryProcess = SetElement<DeviceNProcessElement>("EntryProcess", false, value);
			}
		}

		/// <summary>
		/// A dictionary containing printer color-mixing information.
		/// </summary>
		public DeviceNMixingHintsElement EntryMixingHints
		{
			get
			{
                if(mEntryMixingHints == null)
                {
                    mEntryMixingHints = GetElement<DeviceNMixingHintsElement>("EntryMixingHints", false);
                }

                return mEntryMixingHints;
			}
			set
			{
				mEntryMixingHints = SetElement<DeviceNMixingHintsElement>("EntryMixingHints", false, value);
			}
		}
		#endregion

        #region Public Overrides
        /// <summary>
        /// Clears any cached references to child elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every cached wrapper is dropped so later reads rebuild them from the current
            // dictionary.
            mEntryColorants = null;
            mEntryProcess = null;
            mEntryMixingHints = null;
        }
        #endregion
    }
}
