/*
 * Wraps a PDF CIDSystemInfo dictionary, the Registry, Ordering and Supplement entries that
 * identify a character collection. It accepts only dictionary atoms and declares all three keys as
 * required and from PDF 1.0. Validate reports each one that is missing. Every entry is read
 * straight from the dictionary on each access, so there are no cached children and ClearCache only
 * defers to the base class.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
  /*****************************************************************************/

  public class CIDSystemInfoElement : Element
  {
    #region · Construct ·
    /*************************************************************************/

    public CIDSystemInfoElement() : base()
    {
    }

    /*************************************************************************/

    public CIDSystemInfoElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
      {
        // A failed Assign, including one for a non-dictionary atom, makes the constructor throw.
        throw new System.ArgumentException(Localize.Key("Element_HostProblem"));
      }
    }
    /*************************************************************************/

    public CIDSystemInfoElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
      {
        // Same rule as above, but for a whole indirect object.
        throw new System.ArgumentException(Localize.Key("Element_ObjectProblem"));
      }
    }
    /*************************************************************************/

    public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Unlike the CIDFont, this element keeps the base class's default indirect setting unless an
      // option overrides it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // relation must not be null, since the new dictionary is created in its host.
      Create(relation.Host);
    }

    /*************************************************************************/

    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Succeeds only when the base accepts the atom and it is a dictionary; an array or name
      // therefore makes the constructors throw.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /*************************************************************************/

    public override object Clone()
    {
      // The clone keeps this element's current Indirect flag.
      return Element.Clone<CIDSystemInfoElement>(this, Indirect);
    }
    /*************************************************************************/
    #endregion

    #region · Requirements & Validation ·
    /*************************************************************************/

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // All three keys are required; there are no optional entries in this dictionary.
      entries.AddRange(new string[] { "Registry", "Ordering", "Supplement" });
    }
    /*************************************************************************/

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      // Keys known to the base class take precedence; the switch below answers only when the base
      // returns Unknown.
      if (version != PDFVersion.Unknown) return version;

      switch (entry)
      {
        case "Registry": case "Ordering": case "Supplement": 
          version = PDFVersion.PDF10;
          break;
      }

      return version;
    }
    /*************************************************************************/

    public override void Validate(Validation validation)
    {
      try
      {
        // An early return still runs the finally block, which clears the context and calls Finish.
        if (!validation.Start(this)) return;

        base.Validate(validation);
        ValidationContext = validation;

        validation.Start("Registry");
        // Registry and Ordering are checked only for presence, not content.
        if (EntryRegistry == null) validation.ReportMissingRequiredEntry();

        validation.Start("Ordering");
        if (EntryOrdering == null) validation.ReportMissingRequiredEntry();

        validation.Start("Supplement");
        int? EntrySupplement = this.EntrySupplement;
        // Because Supplement is nullable, a value of 0 counts as present and only a missing entry
        // is reported.
        if (EntrySupplement == null) validation.ReportMissingRequiredEntry();
      }
      catch (System.Exception ex)
      {
        // Exceptions are recorded against this element rather than propagated.
        validation.ReportException(this, ex);
      }
      finally
      {
        // Runs on every path, so the context never outlives this call.
        ValidationContext = null;
        validation.Finish(this);
      }

    }
    /*************************************************************************/
    #endregion

    #region · Entries ·
    /*************************************************************************/
    
    public string EntryRegistry
    {
      // Read as a PDF string, not a name, unlike the CIDFont's BaseFont and Subtype entries.
      get { return GetString("Registry"); }
      set { SetString("Registry", value); }
    }
    
    public string EntryOrdering
    {
      get { return GetString("Ordering"); }
      set { SetString("Ordering", value); }
    }
    public int? EntrySupplement
    {
      get
      {
        // The nullable result separates a missing Supplement from a supplement of 0.
        return GetNum("Supplement");
      }

      set { SetNum("Supplement", value); }
    }
    /*************************************************************************/
    #endregion
    
    /*************************************************************************/

    public override void ClearCache()
    {
      // No child wrappers are cached here, so there is nothing of its own to drop.
      base.ClearCache();
    }
    /*************************************************************************/
  }
  /*****************************************************************************/
}
