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
	/// DeviceNMixingHintsElement represents the DeviceNMixingHints element defined in the PDF specification.
	/// </summary>
	public class DeviceNMixingHintsElement : Element
	{
		#region Protected fields
        /// <summary>
        /// Cached wrappers for Solidities, PrintingOrder and DotGain; ClearCache drops all three.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntrySolidities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryPrintingOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDotGain;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DeviceNMixingHintsElement class.
		/// </summary>
		public DeviceNMixingHintsElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNMixingHintsElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the dictionary.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DeviceNMixingHintsElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DeviceNMixingHintsElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The &lt;see cref="IndirectObject"/&gt; containing the dictionary.</param>
		public DeviceNMixingHintsElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				// Thrown when the object's atom is not a dictionary.
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DeviceNMixingHintsElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The &lt;see cref="CreationOptions"/&gt; the element is to be created with.</param>
		public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Attaches to the relation's host so both elements share a document.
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
            return Clone<DeviceNMixingHintsElement>(this, Indirect);
		}

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only PrintingOrder is listed as required, and Validate below reports it as missing.
            entries.AddRange(new string[]
            { 
                "EntryPrintingOrder",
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
			// A version known to the base class wins; the three entries below are reported as PDF
			// 1.0.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.None)
			{
				return result;
			}
            if(entry == "EntrySolidities")
            {
                return PDFVersion.PDF10;
            }

            if(entry == "EntryPrintingOrder")
            {
                return PDFVersion.PDF10;
            }

            if(entry == "EntryDotGain")
            {
                return PDFVersion.PDF10;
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

                // Entry getters below run with this context; finally clears it.
                ValidationContext = validation;
                #endregion 

                #region Validate Entry : Solidities
                validation.Start("EntrySolidities");
			    Element entrySolidities = EntrySolidities;
			    if (entrySolidities != null) {
				    entrySolidities.Validate(validation);
				}
                #endregion 

                #region Validate Entry : PrintingOrder
                validation.Start("EntryPrintingOrder");
			    IList<string> entryPrintingOrder = EntryPrintingOrder;
			    if (entryPrintingOrder == null) {
				    validation.ReportMissingRequiredEntry();
				}
			    if (entryPrintingOrder != null) {
				    int entryPrintingOrderCount = entryPrintingOrder.Count;
                    // The try/finally ensures the array's own context is reset even if reading an
                    // item throws.
                    try
                    {
                        // The getter has just filled mEntryPrintingOrder, so the cached array is
                        // the one being read.
                        mEntryPrintingOrder.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryPrintingOrderCount; i++) 
                        {
                            // Each item is read and discarded so every name is fetched while the
                            // array carries the context.
                            string entryPrintingOrderItem = entryPrintingOrder[i];
                        }
                    }
                    finally
                    {
                        mEntryPrintingOrder.ValidationContext = null;
                    }
				}
                #endregion 

                #region Validate Entry : DotGain
                validation.Start("EntryDotGain");
			    Element entryDotGain = EntryDotGain;
			    if (entryDotGain != null) {
				    entryDotGain.Validate(validation);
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
		/// Dictionary that contains entries for one or more of the components of a DeviceN or NChannel colour space. The
        /// entry name shall be the name of the component (colorant), as listed in the names array of the colour specification
        /// dictionary. The entry value shall be an array of 3, 4, or 5 numbers that approximates the
        /// light absorption of the corresponding ink. The numbers in the arrays shall be defined as follows:
        /// (Required) [Cyan, Magenta, Yellow] or [Cyan, Magenta, Yellow, Black]. The sum of the Cyan,
        /// Magenta, and Yellow values shall not exceed 300%. Entries containing these four values
        /// shall not appear in a NChannel colour space.
        /// </summary>
		public Element EntrySolidities
		{
			get
			{
                if(mEntrySolidities == null)
                {
                    // Read as a plain direct element; no factory narrows the type.
                    mEntrySolidities = GetElement<Element>("EntrySolidities", false);
                }

                return mEntrySolidities;
			}
			set
			{
				mEntrySolidities = SetElement<Element>("EntrySolidities", false, value);
			}
		}
 
		/// <summary>
		/// An array of colorant names defining the preferred order in which the individual colorant components of a
        /// DeviceN or NChannel colour space are printed.
		/// </summary>
        /// <remarks>May be set to null.</remarks>
		public IList<string> EntryPrintingOrder
		{
			get
			{
                if(mEntryPrintingOrder == null)
                {
                    // Wrapped as an array of names, read directly.
                    mEntryPrintingOrder = GetAtomicArrayElement<string>("EntryPrintingOrder", false, AtomicTypes.Names);
                }

                return mEntryPrintingOrder;
			}
			set
			{
				// The current cache is passed in and the returned wrapper replaces it.
				mEntryPrintingOrder = SetAtomicArrayElement<string>("EntryPrintingOrder", AtomicTypes.Names, mEntryPrintingOrder, value);
			}
		}

		/// <summary>
		/// Dictionary that contains entries for one or more of the components of a DeviceN or NChannel colour space. Each entry name
        /// shall be the name of the component (colorant), as listed in the names array of the colour space. The entry value shall
        /// be a function object that describes the dot-gain (defined as dot_gain(t) = area_after(t) - t) of the corresponding ink, where
        /// t is the tint of the colorant.
		/// </summary>
		public Element EntryDotGain
		{
			get
			{
                if(mEntryDotGain == null)
                {
                    // Read as a plain direct element; no factory narrows the type.
                    mEntryDotGain = GetElement<Element>("EntryDotGain", false);
                }

                return mEntryDotGain;
			}
			set
			{
				mEntryDotGain = SetElement<Element>("EntryDotGain", false, value);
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
            // Dropping the caches makes later reads rebuild them from the current dictionary.
            mEntrySolidities = null;
            mEntryPrintingOrder = null;
            mEntryDotGain = null;
        }
        #endregion
    }
}
