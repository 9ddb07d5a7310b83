#region Using
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
#endregion 

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// DeveloperExtensionsElement represents the DeveloperExtensions element defined in the PDF specification.
	/// </summary>
	public class DeveloperExtensionsElement : Element
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DeveloperExtensionsElement class.
		/// </summary>
		public DeveloperExtensionsElement() : base()
		{

		}

		/// <summary>
		/// Initializes a new instance of the DeveloperExtensionsElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the values for the dictionary.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DeveloperExtensionsElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DeveloperExtensionsElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The indirect object containing the dictionary.</param>
		public DeveloperExtensionsElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DeveloperExtensionsElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The &lt;see cref="CreationOptions"/&gt; the element is to be created with.</param>
		public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            Create(relation.Host);
        }
        #endregion
		
		#region Public Methods
		/// <summary>
		/// Associates an &lt;see cref="Atom"/&gt; and an &lt;see cref="IndirectObject"/&gt; with this element.
		/// </summary>
		/// <param name="atom">The atom containing the values for the dictionary.</param>
        /// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>
		/// <remarks>
		/// Increases the reference count for the atom. When the host object is disposed it calls Dispose on all its 
		/// atoms, consequently you should not try and cache atoms used by the IndirectObject inside elements, instead
		/// you should get them through the Object property.
		/// </remarks>
        /// <returns>true if the assignment was successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; base.Assign still runs first.
			return base.Assign (atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Genereates a clone of this &lt;see cref="Element"/&gt; associated with the same host as the original element This method 
		/// can generate direct and indirect clones.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{           
            return Clone<DeveloperExtensionsElement>(this, Indirect);
		}

        /// <summary>
        /// These entries are the ones the validator treats as required for this dictionary.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            { 
                "EntryBaseVersion",
                "EntryExtensionLevel",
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
			// A version known to the base class takes precedence over the entries listed here.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.None)
			{
				return result;
			}

            switch(entry)
            {
                case "EntryType" : return PDFVersion.PDF10;
                case "EntryBaseVersion" : return PDFVersion.PDF10;
                case "EntryExtensionLevel" : return PDFVersion.PDF10;
                // The URL entry is reported as a PDF 2.0 feature; the other entries as PDF 1.0.
                case "EntryURL" : return PDFVersion.PDF20;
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
	
				// When Start declines, the finally block still clears the context and calls
				// Finish.
				if(!validation.Start(this))
				{
					return;
				}
	
                base.Validate(validation);

                // Entry getters read after this point run with the validation context set; it is
                // cleared in finally.
                ValidationContext = validation;
                #endregion 

                #region Entry Check : Type
                validation.Start("EntryType");

                string entryType = EntryType;
			    switch(entryType)
                {
				    // Only the name "DeveloperExtensions" passes; any other value is reported, while an
				    // absent type is not.
				    case "DeveloperExtensions" : break;
				    default : 
				    if(entryType != null) 
				    {
					    validation.ReportIncorrectEntryValue(entryType);
				    }
				    break;
                }
                #endregion 

                #region Validate Required Entry : BaseVersion
                validation.Start("EntryBaseVersion");
			    if (EntryBaseVersion == null) {
				    // Both BaseVersion and ExtensionLevel are reported when absent, matching
				    // GetRequiredEntries.
				    validation.ReportMissingRequiredEntry();
				}
                #endregion 

                #region Validate Required Entry : ExtensionLevel
                validation.Start("EntryExtensionLevel");
			    if (EntryExtensionLevel == null) {
				    validation.ReportMissingRequiredEntry();
				}
                #endregion 

                #region Entry Check : URL
                validation.Start("EntryURL");

                // The value is discarded; the read exists so any problem in getting the URL
                // happens under this entry, and an exception is reported by the catch.
                _ = EntryURL;                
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
		/// A name object specifying the type of this dictionary. This shall be Extensions for a developer extensions
        /// dictionary.
		/// </summary>
		/// <remarks>May be set to a null string.</remarks>
		public string EntryType
		{
			get
			{
				return GetName("EntryType");
			}
			set
			{
				SetName("EntryType", value);
			}
		}

		/// <summary>
		/// The prefix of the PDF 2.0 version with which the extension is associated (e.g. “1.7” for PDF 2.0, etc). This shall be defined initially upon creation of the extension and shall not subsequently change. 
		/// </summary>
		/// <remarks>May be set to a null string.</remarks>
		public string EntryBaseVersion
		{
			get
			{
				return GetName("EntryBaseVersion");
			}
			set
			{
				SetName("EntryBaseVersion", value);
			}
		}

		/// <summary>
		/// An integer specifying the number of the extension version for the specified base version, which is defined in Extension. This shall be defined initially upon creation of the extension and shall not subsequently change.
		/// </summary>
		/// <remarks>May be set to a null.</remarks>
		public int? EntryExtensionLevel
		{
			get
			{
				return GetNum("EntryExtensionLevel");
			}
			set
			{
				SetNum("EntryExtensionLevel", value);
			}
		}

		/// <summary>
		/// A string specifying the URL for the current extension.
		/// </summary>
		/// <remarks>May be set to a null string.</remarks>
		public string EntryURL
		{
			get
			{
				return GetString("EntryURL");
			}
			set
			{
				SetString("EntryURL", value);
			}
		}
		#endregion

        #region Public Overrides
        /// <summary>
        /// Clears any cached references to child elements.
        /// </summary>
        public override void ClearCache()
        {
            // This element keeps no cached children, so only the base cache is cleared.
            base.ClearCache();
        }
        #endregion
    }
}
