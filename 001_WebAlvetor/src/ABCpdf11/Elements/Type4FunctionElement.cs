using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An element containing a function of type 4.
  /// 
  /// <note>Predefined indirectly.</note>
  /// </summary>
  public class Type4FunctionElement : FunctionElement
  {
    #region Construction and Destruction
    
    //
    // Construction and destruction
    //

    /// <summary>
    /// Construct an empty instance.
    /// </summary>
    public Type4FunctionElement() 
    { 
      // Instances default to indirect, so an element built with CreationOptions.Default becomes an
      // indirect object, and a stream always lives in one.
      Indirect = true;
    }
    
    /// <summary>
    /// Construct an element based on an <see cref="Atom"/>.
    /// </summary>
    /// <param name="atom">Atom to assign from.</param>
    /// <param name="host">Document the element belongs to.</param>
    public Type4FunctionElement(Atom atom, IndirectObject host) : this() 
    {
      // A failed assignment throws instead of leaving a half-bound element behind, so a
      // constructed instance is always attached to a stream.
      if (!Assign(atom, host)) 
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidAtom);
    }
  
    /// <summary>
    /// Construct an element based on an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">Indirect object to assign from.</param>
    public Type4FunctionElement(IndirectObject obj) : this() 
    {
      if (!Assign(obj))
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidObject);
    }

    /// <summary>
    /// Construct an empty dictionary, containing the required entries.
    /// </summary>
    /// <param name="relation">
    /// An existing element. Implicitly determines the document the new element belongs to and whether the element will be direct or indirect.
    /// </param>
    /// <param name="options">Optional creation options.</param>
    public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
    {
      // Only Indirect and Direct override the default set by the parameterless constructor. Any
      // other option keeps Indirect as true.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // The new stream is created in the host of relation, so relation must not be null and must
      // already belong to a document.
      Create(relation.Host);
    }

    /// <summary>
    /// Create a new dictionary with all required entries.
    /// </summary>
    /// <param name="host"></param>
    protected override void Create(IndirectObject host) 
    {
      // The PostScript code of the function needs a stream body, so a StreamObject is created
      // rather than a plain dictionary.
      Assign(new StreamObject(host.Soup));
    }

    #endregion

    #region Assignment

    //
    // Assignment
    //

    public override bool Assign(Atom atom, IndirectObject host) 
    {
      // A dictionary that is not a stream is rejected even when the base accepts it. That makes
      // the constructors throw and leaves StreamElement non-null after a successful assignment.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    #endregion

    #region Virtual interface

    //
    // Virtual interface
    // 

    /// <include file='Documentation.xml' path='//Methods[@name="Clone"]/*'/>
    public override Object Clone() 
    {
      return Clone<Type4FunctionElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) 
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { PDFHelpers.FunctionTypeKey });
    }

    /// <summary>
    /// The base class answers first, then the stream's own entries such as Length. Only an entry
    /// that neither of them knows falls through to the FunctionType check. An unknown entry returns
    /// PDFVersion.Any.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) 
    {
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.Any) 
        return result;
      StreamElement te = StreamElement;
      if (te != null) 
      {
        result = te.GetEntryVersion(entry);
        if (result != PDFVersion.Any)
          return result;
      }
      if (entry == PDFHelpers.FunctionTypeKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      return result;
    }

    /// <summary>
    /// Check validity of the element. This compares it with a specification of what is acceptable, flagging anything that isn't.
    /// </summary>
    /// <param name="validation">Validation context.</param>
    public override void Validate(Validation validation) 
    {
      try 
      {
        if (!validation.Start(this))
          return;
        base.Validate (validation);
        // ValidationContext is set only after the base has validated. The finally block clears it
        // again, even when the early return fires.
        ValidationContext = validation;

        #region Entry Length

        // A missing stream is reported as a missing required entry under the name Length.
        StreamElement ptEntryLength = StreamElement;
        if (ptEntryLength != null)
          ptEntryLength.Validate(validation);
        if (ptEntryLength == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry FunctionType

        validation.Start(PDFHelpers.FunctionTypeKey);
        Int32? num450 /* FunctionType */ = EntryFunctionType;
        if (num450 == null)
          validation.ReportMissingRequiredEntry();
        // A FunctionType that is present but is not 4 is flagged with the value found. A missing
        // one is reported only once, as missing.
        if (num450 != null && num450.Value != 4)
          validation.ReportIncorrectEntryValue(num450.ToString());
        
        #endregion

      }
      catch (Exception ex) 
      {
        // Any exception inside validation is reported instead of being thrown, so one bad entry
        // cannot abort validation of the whole document. Finish still runs afterwards.
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region Properties

    //
    // Access
    //

    /// <summary>
    /// Stream of PostScript code.
    /// </summary>
    /// <remarks><note>Predefined indirectly.</note></remarks>
    public new StreamElement StreamElement 
    {
      get { return GetStreamElement(); }
    }
    #endregion

    #region Cache

    /// <summary>
    /// Clear any cached data. This is normally done internally.
    /// </summary>
    public override void ClearCache() 
    {
      base.ClearCache ();
    }

    #endregion
  }
}
