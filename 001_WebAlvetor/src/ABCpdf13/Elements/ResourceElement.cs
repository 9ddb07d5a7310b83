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
	/// Contains Resource dictionary
	/// </summary>
	public class ResourceElement : Element
    {
		#region Construction

		/// <summary>
		/// The default constructor.
		/// </summary>
		public ResourceElement() : base() 
		{
		}
		/// <summary>
		/// Constructs from an Atom and indirect host.
		/// </summary>
		/// <param name="atom">An Atom of the object.</param>
		/// <param name="host">The IndirectObject that will host the new object.</param>
		public ResourceElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails both when the base class rejects the atom and, through the override
			// below, when the atom is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs from an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing an Atom of the object.</param>
		public ResourceElement(IndirectObject obj) : this()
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
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			// Only the explicit Indirect and Direct options override the Indirect flag; any other
			// option keeps the default.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create runs after Indirect is settled.
			Create(relation.Host);
		}
		#endregion

		#region Properties

        /// <summary>
        /// A dictionary mapping resource names to graphics state parameter dictionaries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<GraphicsStateParameterElement>? mEntryExtGState;
        /// <summary>
        /// A dictionary mapping resource names to graphics state parameter dictionaries.
        /// </summary>
        public DictElement<GraphicsStateParameterElement>? EntryExtGState
	    {
	        get
	        {
	            // The lookup runs only while the cache is empty, and no factory is passed here,
	            // unlike the other dictionary entries.
	            if (mEntryExtGState == null)
	                mEntryExtGState = GetDictElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (Factory?)null);
	            return mEntryExtGState;
	        }
	        // The setter refreshes the cache, so a later get returns the value that was just set.
	        set { mEntryExtGState = SetDictElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (Factory?)null, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to color space.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement>? mEntryColorSpace;
        /// <summary>
        /// A dictionary mapping resource names to color space.
        /// </summary>
        public DictElement<ColorSpaceElement>? EntryColorSpace
	    {
	        // Values in this dictionary are built with the colour space factory; the cached field
	        // is passed in so an existing wrapper can be reused.
	        get { return mEntryColorSpace = GetDictElement(mEntryColorSpace, am.bkj(1512977562), false, (Factory)ElementFactories.ColorSpaceFactory); }
	        set { mEntryColorSpace = SetDictElement(mEntryColorSpace, am.bkj(1512977562), false, (Factory)ElementFactories.ColorSpaceFactory, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to pattern objects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<PatternElement>? mEntryPattern;
        /// <summary>
        /// A dictionary mapping resource names to pattern objects.
        /// </summary>
        public DictElement<PatternElement>? EntryPattern
	    {
	        // The autodetect factory chooses the concrete element type for each value.
	        get { return mEntryPattern = GetDictElement(mEntryPattern, am.bkj(1512979390), false, (Factory)ElementFactories.AutodetectFactory); }
	        set { mEntryPattern = SetDictElement(mEntryPattern, am.bkj(1512979390), false, (Factory)ElementFactories.AutodetectFactory, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to shading.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ShadingElement>? mEntryShading;
        /// <summary>
        /// A dictionary mapping resource names to shading.
        /// </summary>
        public DictElement<ShadingElement>? EntryShading
	    {
	        // Values are built with the autodetect factory, the same as for patterns, XObjects and
	        // fonts.
	        get { return mEntryShading = GetDictElement(mEntryShading, am.bkj(1512977515), false, (Factory)ElementFactories.AutodetectFactory); }
	        set { mEntryShading = SetDictElement(mEntryShading, am.bkj(1512977515), false, (Factory)ElementFactories.AutodetectFactory, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to XObjects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<XObjectElement>? mEntryXObject;
        /// <summary>
        /// A dictionary mapping resource names to XObjects.
        /// </summary>
        public DictElement<XObjectElement>? EntryXObject
	    {
	        // The autodetect factory chooses the concrete element type for each XObject value.
	        get { return mEntryXObject = GetDictElement(mEntryXObject, am.bkj(1512967730), false, (Factory)ElementFactories.AutodetectFactory); }
	        set { mEntryXObject = SetDictElement(mEntryXObject, am.bkj(1512967730), false, (Factory)ElementFactories.AutodetectFactory, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to font dictionaries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<FontElement>? mEntryFont;
        /// <summary>
        /// A dictionary mapping resource names to font dictionaries.
        /// </summary>
        public DictElement<FontElement>? EntryFont
	    {
	        // The autodetect factory chooses the concrete element type for each font value.
	        get { return mEntryFont = GetDictElement(mEntryFont, am.bkj(1512967825), false, (Factory)ElementFactories.AutodetectFactory); }
	        set { mEntryFont = SetDictElement(mEntryFont, am.bkj(1512967825), false, (Factory)ElementFactories.AutodetectFactory, value); }
	    } 

        /// <summary>
        /// An array of predefined procedure set names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string>? mEntryProcSet;
        /// <summary>
        /// An array of predefined procedure set names.
        /// </summary>
        public IList<string>? EntryProcSet
	    {
	        get
	        {
	            // The array is read as names and cached on first access.
	            if (mEntryProcSet == null)
	                mEntryProcSet = GetAtomicArrayElement<string>(am.bkj(1513021315), false, AtomicTypes.Names);
	            return mEntryProcSet;
	        }
	        // The setter is given the current cached wrapper along with the new list.
	        set { mEntryProcSet = SetAtomicArrayElement<string>(am.bkj(1513021315), AtomicTypes.Names, mEntryProcSet, value); }
	    } 

        /// <summary>
        /// A dictionary mapping resource names to property list dictionaries for marked content.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<Element>? mEntryProperties;
        /// <summary>
        /// A dictionary mapping resource names to property list dictionaries for marked content.
        /// </summary>
        public DictElement<Element>? EntryProperties
	    {
	        // Property lists are built with the private object factory, so their values stay as
	        // general elements.
	        get { return mEntryProperties = GetDictElement(mEntryProperties, am.bkj(1513021362), false, (Factory)ElementFactories.PrivateObjectFactory); }
	        set { mEntryProperties = SetDictElement(mEntryProperties, am.bkj(1513021362), false, (Factory)ElementFactories.PrivateObjectFactory, value); }
	    } 
        #endregion

		#region Methods

        /// <inheritdoc/>
        public override bool Assign(Atom atom, IndirectObject host)
	    {
	        // A resource entry is only accepted when it is a dictionary; any other atom makes
	        // Assign, and so the constructors, fail.
	        return base.Assign(atom, host) && Atom is DictAtom;
	    }

        /// <inheritdoc/>
        public override object? Clone()
        {
	        // The Indirect flag is passed on, so the copy keeps the same direct or indirect form.
	        return Clone<ResourceElement>(this, Indirect);
        }


	    /// <inheritdoc/>
	    public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes priority over anything listed here.
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != PDFVersion.Unknown)
				return pdfVersion;
			if (entry == am.bkj(1512977546))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1512977562))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1512979390))
				return PDFVersion.PDF10;
			// Shading is the only entry here marked as PDF 1.3.
			if (entry == am.bkj(1512977515))
				return PDFVersion.PDF13;
			if (entry == am.bkj(1512967730))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1512967825))
				return PDFVersion.PDF10;
			// The flags are combined: the entry was introduced in PDF 1.0 and is marked deprecated
			// in PDF 2.0.
			if (entry == am.bkj(1513021315))
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			// This entry is marked as PDF 1.2.
			if (entry == am.bkj(1513021362))
				return PDFVersion.PDF12;
			// Unknown is returned for any key that neither this class nor the base class
			// recognises.
			return pdfVersion;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			// Any exception is reported against this resource dictionary, and the finally block
			// always finishes it.
			try
			{
				// Start returns false when this element should not be checked again; resource
				// dictionaries shared between pages are then validated only once.
				if (validation.Start(this))
				{
					base.Validate(validation);
    
					// The context is set before the entries are read, so getters can report
					// problems to this validation.
					ValidationContext = validation;
					validation.Start(am.bkj(1512977546));
					{
						var dict = EntryExtGState;
						if (dict != null)
							foreach (var pair in dict)
							{
								// Entries with null values are skipped, and every non-null value
								// is validated with the same validation object.
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1512977562));
					{
						var dict = EntryColorSpace;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1512979390));
					{
						var dict = EntryPattern;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1512977515));
					{
						var dict = EntryShading;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1512967730));
					{
						var dict = EntryXObject;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1512967825));
					{
						var dict = EntryFont;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
					}
					validation.Start(am.bkj(1513021315));
					{
						var array = EntryProcSet;
						if (array != null)
						{
							int count = array.Count;
							try
							{
								// The array wrapper gets the context only while it is being read,
								// and the finally block clears it.
								mEntryProcSet.ValidationContext = ValidationContext;
								for (int i = 0; i < count; i++)
								{
									var text = array[i];
								}
							}
							finally
							{
								mEntryProcSet.ValidationContext = null;
							}
						}
						
					}
					validation.Start(am.bkj(1513021362));
					{
						var dict = EntryProperties;
						if (dict != null)
							foreach (var pair in dict)
							{
								if (pair.Value != null)
								{
									pair.Value.Validate(validation);
								}
							}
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
			// All eight caches are cleared so every entry is rebuilt from the atom on its next
			// read.
			mEntryExtGState = null;
			mEntryColorSpace = null;
			mEntryPattern = null;
			mEntryShading = null;
			mEntryXObject = null;
			mEntryFont = null;
			mEntryProcSet = null;
			mEntryProperties = null;
		}

        #endregion

	}
}
