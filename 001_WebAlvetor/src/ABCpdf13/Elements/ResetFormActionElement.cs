using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Perform an action that resets form fields to their default values.
	/// </summary>
	public class ResetFormActionElement : ActionElement
	{
		#region Construction

		/// <summary>
		/// The default constructor.
		/// </summary>
		public ResetFormActionElement() : base() 
		{
		}
		/// <summary>
		/// Constructs from an Atom and indirect host.
		/// </summary>
		/// <param name="atom">An Atom of the object.</param>
		/// <param name="host">The IndirectObject that will host the new object.</param>
		public ResetFormActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element, so construction fails
			// here rather than leaving a half-bound wrapper.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs from an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing an Atom of the object.</param>
		public ResetFormActionElement(IndirectObject obj) : this()
		{
			// Same rule as the atom constructor, with the atom taken from the indirect object.
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Construct a new element.
		/// </summary>
		/// <param name="relation">An element to connect with. This is required for building the object. Typically this will be the container document object.</param>
		/// <param name="options">How the object will be created, either as part of the host element or as a reference.</param>
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			// Only the explicit Indirect and Direct options override the Indirect flag; any other
			// option keeps the value the default constructor set.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create runs after Indirect is settled, so the new object is built either inside the
			// host or as a reference.
			Create(relation.Host);
		}
		#endregion

		#region Properties

        /// <summary>
        /// Lists the fields to be included in or excluded from the reset action. As described in the PDF specification, each 
        /// element in the array identifies a single (possibly non-terminal) field; conceptually, the action includes 
        /// not only the named field but also all of its descendants in the hierarchy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;
        /// <summary>
        /// Lists the fields to be included in or excluded from the reset action. As described in the PDF specification, each 
        /// element in the array identifies a single (possibly non-terminal) field; conceptually, the action includes 
        /// not only the named field but also all of its descendants in the hierarchy.
        /// </summary>
        public ArrayElement<FieldElement> EntryFields
	    {
	        // The result is written back to the field, so later reads reuse the same wrapper until
	        // ClearCache resets it.
	        get { return mEntryFields = GetArrayElement(mEntryFields, am.bkj(1513011008), true, false, (Factory)ElementFactories.FieldElementFromAtom, AtomicTypes.None); }
	        // The setter also refreshes the cached wrapper, so a later get returns what was just
	        // set.
	        set { mEntryFields = SetArrayElement(mEntryFields, am.bkj(1513011008), true, false, (Factory)ElementFactories.FieldElementFromAtom, AtomicTypes.None, value); }
	    } 

        /// <summary>
        /// Flags.
        /// </summary>
        public int? EntryFlags
	    {
	        get { return GetNum(am.bkj(1513010558)); }
	        set { SetNum(am.bkj(1513010558), value); }
	    } 
        #endregion

		#region Methods

        /// <inheritdoc/>
        public override object? Clone()
        {
	        // The Indirect flag is passed on, so the copy keeps the same direct or indirect form
	        // as this element.
	        return Clone<ResetFormActionElement>(this, Indirect);
        }

        /// <inheritdoc/>
        internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first, and this class appends only its own required key.
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {am.bkj(1512988249)});
		}


	    /// <inheritdoc/>
	    public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes priority over anything listed here.
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != PDFVersion.Unknown)
				return pdfVersion;
			if (entry == am.bkj(1512988249))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1513011008))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1513010558))
				return PDFVersion.PDF10;
			// Unknown is returned for any key that neither this class nor the base class
			// recognises.
			return pdfVersion;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			// Any exception during validation is reported against this element instead of escaping
			// to the caller.
			try
			{
				// Start returns false when this element should not be checked again, so nested or
				// shared objects are not validated twice.
				if (validation.Start(this))
				{
					base.Validate(validation);
    
					// The context is set before the entries are read, so getters can report
					// problems to this validation; the finally block clears it.
					ValidationContext = validation;
					string entryS;
					validation.Start(am.bkj(1512988249));
					{
						entryS = EntryS;
						// A missing required key is reported, and the value checks below then see
						// null and add no second report.
						if (entryS == null)
							validation.ReportMissingRequiredEntry();
						// Only this one value is accepted; any other non-null value is reported as
						// incorrect.
						if (entryS == am.bkj(1512994536))
						{

						}
						else if (entryS != null)
							validation.ReportIncorrectEntryValue(entryS);
					}
					validation.Start(am.bkj(1513011008));
					{
						var array = EntryFields;
						if (array != null)
						{
							int count = array.Count;
							try
							{
								// The array wrapper gets the same context while its items are
								// read, and the finally block clears it even if an item throws.
								mEntryFields.ValidationContext = ValidationContext;
								for (int j = 0; j < count; j++)
								{
									var elem = array[j];
									// Null items are skipped, so a single unreadable item does not
									// stop the rest of the array from being checked.
									if (elem != null)
									{
										elem.Validate(validation);
									}
								}
							}
							finally
							{
								mEntryFields.ValidationContext = null;
							}
						}
						
					}
					validation.Start(am.bkj(1513010558));
					{
						var entryFlags = EntryFlags;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context here stops the element from reporting into a validation
				// that has already finished.
				ValidationContext = null;
				validation.Finish(this);
			}
		} 

	    /// <inheritdoc/>
	    public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper makes the next read rebuild it from the underlying atom.
			mEntryFields = null;
		}

        #endregion

	}
}
