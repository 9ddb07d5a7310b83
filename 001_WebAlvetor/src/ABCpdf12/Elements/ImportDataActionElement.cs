using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// An import data action imports field values from a file into a document.
/// These values are applied only if the original file was exported from 
/// the same form (identified by the ID entry in the document
/// catalog's [Interactive Form Dictionary]).  If an affected field is inside 
/// a page (such as a widget annotation), the document containing that page must 
/// be open in the viewer or the action cannot be performed.  If an error occurs, 
/// an alert dialog with an explanatory message (provided by the viewer) will appear.
/// </summary>

public class ImportDataActionElement : ActionElement
{
    #region construction

    /// <summary>
    /// Default constructor.
    /// </summary>

    public ImportDataActionElement() : base()
    {
    }

    /// <summary>
    /// Initializes a new element based on an underlying atom object.
    /// </summary>
    /// <param name="atom">An atom.</param>
    /// <param name="host">The host IndirectObject.</param>

    public ImportDataActionElement(Atom atom, IndirectObject host) : this()
    {
        // Construction fails when Assign cannot bind the atom to the host.
        if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Initializes a new element based on an indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>

    public ImportDataActionElement(IndirectObject obj) : this()
    {
        if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Initializes a new element that's not based on a particular Atom.
    /// </summary>
    /// <param name="relation">Any element in the object model.  This element helps to specify the underlying object model and any required parent.</param>
    /// <param name="options">Specifies the type of object that will underly this element.</param>

    public ImportDataActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // Only an explicit Indirect or Direct option changes the inherited default.
        if(options == CreationOptions.Indirect) Indirect = true;
        if(options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }

    /// <summary>
    /// Clones the object with everything referred to being copied.
    /// </summary>
    /// <returns>A cloned object.</returns>

    public override object Clone()
    {
        return Clone<ImportDataActionElement>(this, Indirect);
    }
    #endregion

    #region Element

    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] 
			{
                am.bkj(1512988249),
                am.bkj(1512980394),
			});
    }

    /// <summary>
    /// Returns the PDFVersion in which a specified entry was introduced.  This method is used to perform
    /// version checking before the file is written.  Some PDFs may be authored for release in a particular
    /// version of PDF, and you want to know that some features are not supported in that version of PDF.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>The PDFVersion in which the item was introduced.</returns>

    public override PDFVersion GetEntryVersion(string entry)
    {
        // Base entries take precedence; both of this type's own entries date from the first PDF
        // version.
        PDFVersion ver = base.GetEntryVersion(entry);
        if(ver != PDFVersion.Undefined) return ver;

        if(entry == am.bkj(1512988249)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512980394)) return PDFVersion.PDF10;

        return PDFVersion.Undefined;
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
        // The finally block always resets ValidationContext and calls Finish, whether or not
        // validation throws.
        try
        {   
			if(!validation.Start(this)) return;
            base.Validate(validation);
			ValidationContext = validation;

			// S = ImportData 

			validation.Start(am.bkj(1512988249));
            string s = EntryS;
            if(s == null) validation.ReportMissingRequiredEntry();
			// A missing action type has already been reported above, so only a wrong non-null
			// value is flagged here.
			if(s != am.bkj(1512993061) && s != null) validation.ReportIncorrectEntryValue(s);
            
 			// F = FileSpecification 

			validation.Start(am.bkj(1512980394));
            FileSpecificationElement f = EntryF;
            // The file specification is required; it is validated only when it is present.
            if(f == null) validation.ReportMissingRequiredEntry();
            if(f != null) f.Validate(validation);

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
    #region ImportDataActionElement

    #region Initialization Factories
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected FileSpecificationElement mEntryF;
    #endregion

    #region Properties
 	public FileSpecificationElement EntryF {
		get
		{
			// The file specification element is created on first read and cached until ClearCache.
			if(mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
			return mEntryF;
		}
		set { mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); }
	}
    #endregion

	/// <summary>
	/// Clears atom cache in an element and all its child elements.
	/// </summary>

    public override void ClearCache()
    {
        base.ClearCache();
 		// The cached wrapper is cleared so it is rebuilt from the current dictionary.
 		mEntryF = null;
    }   
    #endregion
}
}
