using System;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A rich media animation dictionary.
	/// </summary>
	public class RichMediaAnimationElement : Element
    {
		#region Construction

		/// <summary>
		/// The default constructor.
		/// </summary>
		public RichMediaAnimationElement() : base() 
		{
		}
		/// <summary>
		/// Constructs from an Atom and indirect host.
		/// </summary>
		/// <param name="atom">An Atom of the object.</param>
		/// <param name="host">The IndirectObject that will host the new object.</param>
		public RichMediaAnimationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom is not a dictionary, as required by the override below.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs from an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing an Atom of the object.</param>
		public RichMediaAnimationElement(IndirectObject obj) : this()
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
		public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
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
        /// The type of object. Must be RichMediaAnimation.
        /// </summary>
        public string? EntryType
	    {
	        get { return GetName(am.bkj(1512978064)); }
	        set { SetName(am.bkj(1512978064), value); }
	    } 

        /// <summary>
        /// The subtype of the animation.
        /// </summary>
        public string? EntrySubtype
	    {
	        get { return GetName(am.bkj(1512964490)); }
	        set { SetName(am.bkj(1512964490), value); }
	    } 

        /// <summary>
        /// A positive integer used to denote the number of times the animation should be played
        /// </summary>
        public int? EntryPlayCount
	    {
	        get { return GetNum(am.bkj(1513021222)); }
	        set { SetNum(am.bkj(1513021222), value); }
	    } 

        /// <summary>
        /// Specifies a multiplier of the speed
        /// </summary>
        public double? EntrySpeed
	    {
	        // The value is read as a real number, so an integer speed such as 2 is still returned
	        // as 2.0.
	        get { return GetReal(am.bkj(1513021238)); }
	        set { SetReal(am.bkj(1513021238), value); }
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
	        return Clone<RichMediaAnimationElement>(this, Indirect);
        }


	    /// <inheritdoc/>
	    public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes priority; all four entries of this class
			// belong to extension level 3.
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != PDFVersion.Unknown)
				return pdfVersion;
			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1512964490))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021222))
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513021238))
				return PDFVersion.PDF17Extension3;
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
    
					ValidationContext = validation;
					validation.Start(am.bkj(1512978064));
					{
						var entryType = EntryType;
						// A missing Type is allowed, and only a non-null value other than the
						// accepted one is reported.
						if (entryType == am.bkj(1513009690))
						{

						}
						else if (entryType != null)
							validation.ReportIncorrectEntryValue(entryType);
					}
					validation.Start(am.bkj(1512964490));
					{
						var entry = EntrySubtype;
						// Three subtype values are accepted, a missing value is allowed, and any
						// other value is reported.
						if (entry == am.bkj(1512991603))
						{

						}
						else if (entry == am.bkj(1512998699))
						{

						}
						else if (entry == am.bkj(1512998692))
						{

						}
						else if (entry != null)
							validation.ReportIncorrectEntryValue(entry);
					}
					validation.Start(am.bkj(1513021222));
					{
						var entryPlayCount = EntryPlayCount;
					}
					validation.Start(am.bkj(1513021238));
					{
						var entry1 = EntrySpeed;
						// A lifted comparison with null is false, so a missing Speed is never
						// reported; 0 and -1.5 are reported, while 0.5 is accepted.
						if (entry1 <= 0.0)
							validation.ReportIncorrectEntryValue(entry1!.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		} 

	    /// <inheritdoc/>
	    public override void ClearCache()
		{
			// Nothing to reset here, because this class caches no entry wrappers.
			base.ClearCache();
		}

        #endregion
	}
}
