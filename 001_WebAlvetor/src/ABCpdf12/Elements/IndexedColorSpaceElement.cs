using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// An Indexed colorspace
/// </summary>

public class IndexedColorSpaceElement : ColorSpaceElement
{
    #region construction

    /// <summary>
    /// Default constructor
    /// </summary>

    public IndexedColorSpaceElement() : base() // don't need Indirect = true, as we must have array atom
    {
    }

    /// <summary>
    /// Initializes a new element based on an underlying atom object.
    /// </summary>
    /// <param name="atom">An atom.</param>
    /// <param name="host">The host IndirectObject.</param>

    public IndexedColorSpaceElement(Atom atom, IndirectObject host) : this()
    {
        // Construction fails when Assign rejects the atom or host.
        if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Initializes a new element based on an indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>

    public IndexedColorSpaceElement(IndirectObject obj) : this()
    {
        if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Initializes a new element that's not based on a particular Atom.
    /// </summary>
    /// <param name="relation">Any element in the object model.  This element helps to specify the underlying object model and any required parent.</param>
    /// <param name="options">Specifies the type of object that will underly this element.</param>

    public IndexedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // Only explicit Indirect or Direct options change the indirect setting.
        if(options == CreationOptions.Indirect) Indirect = true;
        if(options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    #endregion

    #region Element
    /// <summary>
    /// Returns the PDFVersion in which a specified entry was introduced.  This method is used to perform
    /// version checking before the file is written.  Some PDFs may be authored for release in a particular
    /// version of PDF, and you want to know that some features are not supported in that version of PDF.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>The PDFVersion in which the item was introduced.</returns>

    public override PDFVersion GetEntryVersion(string entry)
    {
        PDFVersion ver = base.GetEntryVersion(entry);
        if(ver != PDFVersion.Undefined) return ver;

        // Any entry not known to the base is treated as PDF 1.0, so this method never returns
        // Undefined.
        return PDFVersion.PDF10;
    }

    /// <summary>
    /// The validation method called to perform standards conformance testing.
    /// 
    /// <note type="caution">
    /// While you may derive from any element class and override any method here, it is
    /// only generally safe to add new functionality (such as new methods and properties)
    /// and overriding the 'Validate' method.  The other methods are used internally by 
    /// the library so changing the functionality will likely break library functionality.
    /// </note>
    /// </summary>
    /// <param name="validation">The current validation state.</param>

    public override void Validate(Validation validation)
    {
        try
        {   
			if(!validation.Start(this)) return;
            base.Validate(validation);
			ValidationContext = validation;

 			// BaseColorSpace = Colorspaces
			
			validation.Start(am.bkj(1513009123));
            ColorSpaceElement baseColorSpace = EntryBaseColorSpace;
			if(baseColorSpace == null) validation.ReportMissingRequiredEntry();
            if(baseColorSpace != null) baseColorSpace.Validate(validation);
			
 			// HiVal = 0 to 255
			
			validation.Start(am.bkj(1513009140));
			int? hiVal = EntryHiVal;
			if(hiVal == null) validation.ReportMissingRequiredEntry();
			// HiVal must lie between 0 and 255 inclusive; for example, 255 allows 256 palette
			// entries and 256 is reported.
			if(hiVal != null) { if(hiVal < 0 || hiVal > 255) validation.ReportIncorrectEntryValue(am.bkj(1513009140)); }
			
 			// Lookup = stream | byte string
			
			validation.Start(am.bkj(1513009088));
			Element lookup = EntryLookup;
			// Lookup is required; its content is checked by whatever element the lookup factory
			// produced.
			if(lookup == null) validation.ReportMissingRequiredEntry();
            if(lookup != null) lookup.Validate(validation);

            return;
		}
		catch(Exception e)
		{
			validation.ReportException(this, e);
		}
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
    }
    #endregion
    #region IndexedColorSpaceElement
    #region Properties
 	public ColorSpaceElement EntryBaseColorSpace {
		// The base space is the second item of the colour space array; index 0 holds the family
		// name.
		get { return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory); }
		set { SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value); }
	}
 	public int? EntryHiVal {
		// HiVal is read from array index 2, and Lookup from index 3.
		get { return GetNum(ArrayAtom, 2); }
		set { SetNum(ArrayAtom, 2, value); }
	}
 	public Element EntryLookup {
		get { return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory); }
		set { SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value); }
	}
    #endregion
    #endregion
}
}
