using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A rich media activation dictionary.
	/// </summary>
	public class RichMediaActivationElement : Element
    {
		#region Construction

		/// <summary>
		/// The default constructor.
		/// </summary>
		public RichMediaActivationElement() : base() 
		{
		}
		/// <summary>
		/// Constructs from an Atom and indirect host.
		/// </summary>
		/// <param name="atom">An Atom of the object.</param>
		/// <param name="host">The IndirectObject that will host the new object.</param>
		public RichMediaActivationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom is not a dictionary, as required by the override below.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs from an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing an Atom of the object.</param>
		public RichMediaActivationElement(IndirectObject obj) : this()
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
		public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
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
        /// The type of object. Must be RichMediaActivation.
        /// </summary>
        public string? EntryType
	    {
	        // The value is read straight from the atom each time and is not cached.
	        get { return GetName(am.bkj(1512978064)); }
	        set { SetName(am.bkj(1512978064), value); }
	    } 

        /// <summary>
        /// Determines how to activate or display the rich media annotation
        /// </summary>
        public string? EntryCondition
	    {
	        get { return GetName(am.bkj(1513021341)); }
	        set { SetName(am.bkj(1513021341), value); }
	    } 

        /// <summary>
        /// Defines properties for animation content.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaAnimationElement? mEntryAnimation;
        /// <summary>
        /// Properties for animation of rich media annotation
        /// </summary>
        public RichMediaAnimationElement? EntryAnimation
	    {
	        get
	        {
	            if (mEntryAnimation == null)
	                mEntryAnimation = GetElement<RichMediaAnimationElement>(am.bkj(1513021293), false, (Factory?)null);
	            return mEntryAnimation;
	        }
	        set { mEntryAnimation = SetElement<RichMediaAnimationElement>(am.bkj(1513021293), false, (Factory?)null, value); }
	    } 

        /// <summary>
        /// 3D view dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DViewElement? mEntryView;
        /// <summary>
        /// 3D view dictionary that describes a 3D view configuration.
        /// </summary>
        public D3DViewElement? EntryView
	    {
	        get
	        {
	            if (mEntryView == null)
	                mEntryView = GetElement<D3DViewElement>(am.bkj(1512991901), true, (Factory?)null);
	            return mEntryView;
	        }
	        set { mEntryView = SetElement<D3DViewElement>(am.bkj(1512991901), true, (Factory?)null, value); }
	    } 

        /// <summary>
        /// Contains an NPO_Configuration dictionary whose Instances array defines the instance and asset nodes for the rich media 
        /// annotation.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaConfigElement? mEntryConfiguration;
        /// <summary>
        /// Contains an NPO_Configuration dictionary whose Instances array defines the instance and asset nodes for the rich media 
        /// annotation.
        /// </summary>
        public RichMediaConfigElement? EntryConfiguration
	    {
	        get
	        {
	            if (mEntryConfiguration == null)
	                mEntryConfiguration = GetElement<RichMediaConfigElement>(am.bkj(1513021309), true, (Factory?)null);
	            return mEntryConfiguration;
	        }
	        set { mEntryConfiguration = SetElement<RichMediaConfigElement>(am.bkj(1513021309), true, (Factory?)null, value); }
	    } 

        /// <summary>
        /// Defines presentation properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaPresentationElement? mEntryPresentation;
        /// <summary>
        /// Defines presentation properties.
        /// </summary>
        public RichMediaPresentationElement? EntryPresentation
	    {
	        get
	        {
	            if (mEntryPresentation == null)
	                mEntryPresentation = GetElement<RichMediaPresentationElement>(am.bkj(1513021249), false, (Factory?)null);
	            return mEntryPresentation;
	        }
	        set { mEntryPresentation = SetElement<RichMediaPresentationElement>(am.bkj(1513021249), false, (Factory?)null, value); }
	    } 

        /// <summary>
        /// Contains the script that should be run when the script action is activated
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement>? mEntryScripts;
        /// <summary>
        /// An array of JavaScript file specifications that will be run when the script action is activated.
        /// </summary>
        public ArrayElement<FileSpecificationElement>? EntryScripts
	    {
	        // The script array is built with the file specification factory, and the result is
	        // cached in the field.
	        get { return mEntryScripts = GetArrayElement(mEntryScripts, am.bkj(1513021268), true, false, (Factory)ElementFactories.FileSpecificationFactory, AtomicTypes.None); }
	        set { mEntryScripts = SetArrayElement(mEntryScripts, am.bkj(1513021268), true, false, (Factory)ElementFactories.FileSpecificationFactory, AtomicTypes.None, value); }
	    } 
        #endregion

		#region Methods

        /// <inheritdoc/>
        public override bool Assign(Atom atom, IndirectObject host)
	    {
	        // Only a dictionary atom is accepted.
	        return base.Assign(atom, host) && Atom is DictAtom;
	    }

        /// <inheritdoc/>
        public override object? Clone()
        {
	        // The Indirect flag is passed on, so the copy keeps the same direct or indirect form.
	        return Clone<RichMediaActivationElement>(this, Indirect);
        }


	    /// <inheritdoc/>
	    public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes priority over anything listed here.
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != PDFVersion.Unknown)
				return pdfVersion;
			// Every entry of this dictionary belongs to the PDF 1.7 extension level 3 rich media
			// feature.
			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021341))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021293))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1512991901))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021309))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021249))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021268))
				return PDFVersion.PDF17Extension3;
			// Unknown is returned for any key that neither this class nor the base class
			// recognises.
			return pdfVersion;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			// Any exception is reported against this element, and the finally block always
			// finishes it.
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
    
					// The context must be set before the checks below, because the indirect-object
					// reports go through ValidationContext.
					ValidationContext = validation;
					validation.Start(am.bkj(1512978064));
					{
						var entryType = EntryType;
						// A missing Type is allowed, and only a non-null value other than the
						// accepted one is reported.
						if (entryType == am.bkj(1513012519))
						{

						}
						else if (entryType != null)
							validation.ReportIncorrectEntryValue(entryType);
					}
					validation.Start(am.bkj(1513021341));
					{
						var entry = EntryCondition;
						// Three condition values are accepted, a missing value is allowed, and any
						// other value is reported.
						if (entry == am.bkj(1512998406))
						{

						}
						else if (entry == am.bkj(1512994401))
						{

						}
						else if (entry == am.bkj(1512994423))
						{

						}
						else if (entry != null)
							validation.ReportIncorrectEntryValue(entry);
					}
					validation.Start(am.bkj(1513021293));
					{
						var entry = EntryAnimation;
						if (entry != null)
						{
							entry.Validate(validation);
						}
					}
					validation.Start(am.bkj(1512991901));
					{
						var entry1 = EntryView;
						if (entry1 != null)
						{
							// A null Ref means the value is stored directly in this dictionary;
							// this is reported, but the value is still validated.
							if (entry1.Ref == null)
							{
								if (ValidationContext != null)
									ValidationContext.ReportNotIndirectObject();
							}
							entry1.Validate(validation);
						}
					}
					validation.Start(am.bkj(1513021309));
					{
						var entry2 = EntryConfiguration;
						if (entry2 != null)
						{
							// Same rule as View: the value is reported when it is not an indirect
							// object, and its contents are still validated.
							if (entry2.Ref == null)
							{
								if (ValidationContext != null)
									ValidationContext.ReportNotIndirectObject();
							}
							entry2.Validate(validation);
						}
					}
					validation.Start(am.bkj(1513021249));
					{
						var entry3 = EntryPresentation;
						if (entry3 != null)
						{
							entry3.Validate(validation);
						}
					}
					validation.Start(am.bkj(1513021268));
					{
						var array = EntryScripts;
						if (array != null)
						{
							int count = array.Count;
							try
							{
								// The array wrapper gets the context while its items are read, and
								// the finally block clears it.
								mEntryScripts.ValidationContext = ValidationContext;
								for (int j = 0; j < count; j++)
								{
									var elem = array[j];
									if (elem != null)
									{
										elem.Validate(validation);
									}
								}
							}
							finally
							{
								mEntryScripts.ValidationContext = null;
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
			// Only the entries that own a cached wrapper are reset; the name entries are always
			// read directly from the atom.
			mEntryAnimation = null;
			mEntryView = null;
			mEntryConfiguration = null;
			mEntryPresentation = null;
			mEntryScripts = null;
		}

        #endregion

	}
}
