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
	/// DeviceNColorSpaceElement represents the DeviceN color space element defined in the PDF specification.
	/// </summary>
	public class DeviceNColorSpaceElement : ColorSpaceElement
	{
		#region Private fields
        /// <summary>
        /// Cached names wrapper over array slot 1; unlike other caches here it is never cleared by
        /// this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        AtomicArrayElement<string> mEntryNames;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceElement class.
		/// </summary>
		public DeviceNColorSpaceElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the values for the array.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DeviceNColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNColorSpaceElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The indirect object containing the array.</param>
		public DeviceNColorSpaceElement(IndirectObject obj) : this()
		{
			// Thrown when Assign rejects the object's atom.
			if(!Assign(obj))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DeviceNColorSpaceElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The &lt;see cref="CreationOptions"/&gt; the element is to be created with.</param>
		public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// Returns the introduction version of an entry in the dictionary.
		/// </summary>
		/// <param name="entry">The key of the entry in dictionary.</param>
		/// <returns>A &lt;see cref="PDFVersion"/&gt; value indicating the version of the entry or &lt;see cref="PDFVersion.None"/&gt; if this was not
		/// possible; to determine the version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; every other entry is reported as PDF 1.3.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.None)
			{
				return result;
			}
			return PDFVersion.PDF13;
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

                // Entry getters below run with this context; finally clears it.
                ValidationContext = validation;
                #endregion 

                #region Validate Required Entry : Names
                validation.Start("EntryNames");
			    IList<string> entryNames = EntryNames;
			    if (entryNames == null) {
				    validation.ReportMissingRequiredEntry();
				}
			    if (entryNames != null) {
				    int entryNamesCount = entryNames.Count;
				    // Each name is read and the value discarded, so every item is fetched while
				    // the context is set.
				    for (int i = 0; i < entryNamesCount; i++) {
					    string entryNamesItem = entryNames[i];
				    }
				}
                #endregion 

                #region Validate Required Entry : AlternateColorSpace
                // AlternateColorSpace and TintTransform are each reported when missing and
                // validated when present.
                validation.Start("EntryAlternateColorSpace");
			    ColorSpaceElement entryAlternateColorSpace = EntryAlternateColorSpace;
			    if (entryAlternateColorSpace == null) {
				    validation.ReportMissingRequiredEntry();
				}
			    if (entryAlternateColorSpace != null) {
				    entryAlternateColorSpace.Validate(validation);
				}
                #endregion 

                #region Validate Required Entry : TintTransform
                validation.Start("EntryTintTransform");
			    FunctionElement entryTintTransform = EntryTintTransform;
			    if (entryTintTransform == null) {
				    validation.ReportMissingRequiredEntry();
				}
			    if (entryTintTransform != null) {
				    entryTintTransform.Validate(validation);
				}
                #endregion 

                #region Validate Entry : Attributes
                validation.Start("EntryAttributes");
			    DeviceNColorSpaceAttributesElement entryAttributes = EntryAttributes;
			    if (entryAttributes != null) {
				    entryAttributes.Validate(validation);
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
        /// An array of names, one for each colorant in the <see cref="ColorSpaceElement"/>. The number of names shall
        /// match the number of components in the <see cref="ColorSpaceElement"/>.
        /// </summary>
        /// <remarks>May be set to a null.</remarks>
        public IList<string> EntryNames
        {
            get
            {
                if(mEntryNames == null)
                {
                    // Names live at array index 1 and are wrapped as an array of names.
                    mEntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
                    if(mEntryNames != null)
                    {
                        mEntryNames.AtomicTypes = AtomicTypes.Names;
                    }
                }
                
                return mEntryNames;
            }
            set
            {
                // Ensures slot 1 holds an array before the new names are copied in.
                if(mEntryNames == null && EntryNames == null)
                {
                    ArrayAtom[1] = new ArrayAtom();
                }
                
                if(EntryNames != null)
                {
                    // Existing names are cleared before copying, so a null value leaves an empty
                    // names array rather than removing the entry.
                    mEntryNames.Clear();
                    if(value != null)
                    {
                        foreach(string name in value)
                        {
                            mEntryNames.Add(name);
                        }
                    }
                }
            }
        }
      
        /// <summary>
        /// An arrary or dictionary specifying the alternate color space in terms of which the sample colors of the
        /// special color space is defined. The number of components in the alternate space shall
        /// match the number of values in the arrary (<see cref="EntryNames"/>).
        /// </summary>
        public ColorSpaceElement EntryAlternateColorSpace
        {
            get
            {
                // The alternate space is array index 2, built via the colour space factory.
                return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
            }
            set
            {
                SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        /// <summary>
        /// A function mapping from the individual special colour space's tints onto the alternate colour space.
        /// </summary>
        public FunctionElement EntryTintTransform
        {
            get
            {
                // The tint transform is array index 3; the autodetect factory picks the function
                // type.
                return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
            }
            set
            {
                SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional dictionary specifying additional color space attributes (must be indirect if written).
        /// </summary>
        public DeviceNColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Attributes exist only as a fifth item, index 4; a shorter array gives null.
                if(ArrayAtom.Count > 4)
                {
                    return GetElement<DeviceNColorSpaceAttributesElement>(4, false);
                }
                
                return null;
            }
            set
			{
                if(value == null)
                {
                    // Setting null trims the array to its first four items, dropping the
                    // attributes slot.
                    while(ArrayAtom.Count > 4)
                    {
                        ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
                    }
                }
                else
                {
                    // Pads with nulls so index 4 can be written, e.g. a three-item array gets one
                    // null before the attributes are set.
                    while(ArrayAtom.Count < 4)
                    {
                        ArrayAtom.Add(new NullAtom());
                    }
                    
                    SetElement<DeviceNColorSpaceAttributesElement>(4, false, value);
                }
            }
        }
        #endregion
    }
}
