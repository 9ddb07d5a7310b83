#region Using
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
#endregion  

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// DestinationElement represents the Destination element defined in the PDF specification.
	/// </summary>
	public class DestinationElement : Element
	{
		#region Protected fields
        /// <summary>
        /// Cached wrapper for array slot 0, filled on first read of EntryTarget and dropped by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTarget;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DestinationElement class.
		/// </summary>
		public DestinationElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DestinationElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the destination.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DestinationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not an array, so a non-array destination fails
			// here with an ArgumentException.
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DestinationElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The indirect object containing the destination.</param>
		public DestinationElement(IndirectObject obj) : this()
		{
			// Fails unless the object's atom is an array.
			if(!Assign(obj))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DestinationElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The &lt;see cref="CreationOptions"/&gt; the element is to be created with.</param>
		public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default matches neither branch, so Indirect keeps whatever the base
            // constructor set.
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // The new element shares the relation's host, so both belong to the same document.
            Create(relation.Host);
        }
        #endregion
		
		#region Protected Methods
		/// <summary>
		/// Called to create and attach the element to the specified &lt;see cref="IndirectObject"/&gt;, usually a
        /// &lt;see cref="Doc"/&gt;.
		/// </summary>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; the element is to be associated with.</param>
        protected override void Create(IndirectObject host)
		{
			// A new destination starts as an empty array; entries are added later, for example by
			// SetTarget.
			Assign(new ArrayAtom(), host);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Associates an &lt;see cref="Atom"/&gt; and an &lt;see cref="IndirectObject"/&gt; with this element.
		/// </summary>
		/// <param name="atom">The atom containing the destination.</param>
        /// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>
		/// <remarks>
		/// Increases the reference count for the atom. When the host object is disposed it calls Dispose on all its 
		/// atoms, consequently you should not try and cache atoms used by the IndirectObject inside elements, instead
		/// you should get them through the Object property.
		/// </remarks>
        /// <returns>true if the assignment was successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first and the type test reads the resulting Atom, so the
			// association is already made even when the result is false.
			return base.Assign(atom, host) && Atom is ArrayAtom;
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

				// When Start declines, the return still passes through the finally block, so
				// Finish is called.
				if(!validation.Start(this))
				{
					return;
				}
	
                base.Validate(validation);
				#endregion 

                #region Validate Required Entry : Target
                validation.Start("EntryTarget");
			    Element entryPageTarget = EntryTarget;
			    if (entryPageTarget == null) {
				    // A missing target is reported but validation carries on with the remaining
				    // checks.
				    validation.ReportMissingRequiredEntry();
				}
			    if (entryPageTarget != null) {
				    // A page-object target is reported as a PDF 1.0 feature; any other target,
				    // such as a page tree, is reported as PDF 1.2.
				    validation.ReportEntryVersion("EntryTarget", entryPageTarget is PageObjectElement ? PDFVersion.PDF10 : PDFVersion.PDF12);
				    entryPageTarget.Validate(validation);
                }
                #endregion 
                ValidationContext = validation;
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
		
		#region Public Destination Methods
		/// <summary>
		/// Sets the destination of an element.
		/// </summary>
        /// <param name="page">The &lt;see cref="PageObjectElement"/&gt; to go to, or null to just set a destination type.</param>
        /// <param name="type">The &lt;see cref="DestinationType"/&gt; to set.</param>
		public void SetTarget(PageObjectElement page, DestinationType type) 
		{
			// Clearing first means the array only ever holds the new destination; with
			// DestinationType.None it stays empty.
			ArrayAtom.Clear();
			mEntryTarget = null;
			if(type == DestinationType.None) 
			{
				return;
			}

			// With a null page the reference keeps its default ID, so only the type and parameters
			// are meaningful.
			RefAtom rAtom = new RefAtom();
			if(page != null) 
			{
				rAtom.ID = page.Object.ID;
			}
			ArrayAtom.Add(rAtom);
			// The enum member name becomes the PDF name, which is the same spelling
			// GetDestinationType accepts when reading it back.
			ArrayAtom.Add(new NameAtom(type.ToString()));
			
			switch(type) 
			{
				// Three zero parameters follow, e.g. XYZ gives [ref /XYZ 0 0 0], five items in
				// all; FitR gets a fourth, one for each of its parameters.
				case DestinationType.XYZ:
				case DestinationType.FitR:
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					if(type == DestinationType.FitR) ArrayAtom.Add(new NumAtom(0));
					break;
				// One zero parameter follows, e.g. FitH gives [ref /FitH 0]; Fit and FitB get no
				// parameters.
				case DestinationType.FitH:
				case DestinationType.FitV:
				case DestinationType.FitBH:
				case DestinationType.FitBV:
					ArrayAtom.Add(new NumAtom(0));
					break;
			}
		}	
		#endregion

		#region Entries
		/// <summary>
		/// The target of the destination. Either a &lt;see cref="PageObjectElement" /&gt; or &lt;see cref="PageTreeElement" /&gt;.
		/// </summary>
		public Element EntryTarget
		{
			get
			{
                if(mEntryTarget == null)
                {
                    // The target is the first array item and is built through the destination
                    // target factory.
                    mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
                }

                return mEntryTarget;
			}
			set
			{
				// The setter's result replaces the cache so a later read returns the element that
				// was stored.
				mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value);
			}
		}

		/// <summary>
		/// The type of destination.
		/// </summary>
		/// <remarks>May be set to a null string.</remarks>
		public string EntryType
		{
			get
			{
				// The type name is the second array item, index 1.
				return GetName(ArrayAtom, 1);
			}
			set
			{
				SetName(ArrayAtom, 1, value);
			}
		}

		/// <summary>
		/// First parameter of the type. May be 0.
		/// </summary>
		/// <remarks>May be null.</remarks>
		public double? EntryParameter1
		{
			get
			{
				// Parameters occupy indexes 2 to 5; a missing item gives null.
				return GetReal(ArrayAtom, 2);
			}
			set
			{
				SetReal(ArrayAtom, 2, value);
			}
		}

		/// <summary>
		/// Second parameter of the type. May be 0.
		/// </summary>
		/// <remarks>May be null.</remarks>
		public double? EntryParameter2
		{
			get
			{
				return GetReal(ArrayAtom, 3);
			}
			set
			{
				SetReal(ArrayAtom, 3, value);
			}
		}

		/// <summary>
		/// Third parameter of the type. May be 0.
		/// </summary>
		/// <remarks>May be null.</remarks>
		public double? EntryParameter3
		{
			get
			{
				return GetReal(ArrayAtom, 4);
			}
			set
			{
				SetReal(ArrayAtom, 4, value);
			}
		}

		/// <summary>
		/// Fourth parameter of the type. May be 0.
		/// </summary>
		/// <remarks>May be null.</remarks>
		public double? EntryParameter4
		{
			get
			{
				return GetReal(ArrayAtom, 5);
			}
			set
			{
				SetReal(ArrayAtom, 5, value);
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
            // Dropping the cache makes the next EntryTarget read rebuild it from the current
            // array.
            mEntryTarget = null;
        }
        #endregion

        #region Public Static
        internal static DestinationType GetDestinationType(Atom atom, IndirectObject host)
        {
            // Any atom other than an array, including null, yields DestinationType.None.
            if(atom is ArrayAtom)
            {
                return GetDestinationType((atom as ArrayAtom), host);
            }

            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host)
        {
            // At least two items are needed because the type name sits at index 1.
            if(array != null && array.Count >= 2)
            {
                // The type item may be a reference, so it is resolved through the host before the
                // name test.
                Atom atom = host.Resolve(array[1]);
                if(atom is NameAtom)
                {
                    return GetDestinationType(atom as NameAtom, host);
                }
            }

            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host)
        {
            string name = Atom.GetName(atom);
            if(name != null)
            {
                return GetDestinationType(name);
            }

            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(string name)
        {
            // Matching is exact and case-sensitive; null, empty or unknown names give
            // DestinationType.None.
            if(!string.IsNullOrEmpty(name))
            {
                switch(name)
                {
                    case "XYZ" : return DestinationType.XYZ;
                    case "Fit" : return DestinationType.Fit;
                    case "FitH" : return DestinationType.FitH;
                    case "FitV" : return DestinationType.FitV;
                    case "FitR" : return DestinationType.FitR;
                    case "FitB" : return DestinationType.FitB;
                    case "FitBH" : return DestinationType.FitBH;
                    case "FitBV" : return DestinationType.FitBV;
                }
            }

            return DestinationType.None;
        }
        #endregion
    }
}
