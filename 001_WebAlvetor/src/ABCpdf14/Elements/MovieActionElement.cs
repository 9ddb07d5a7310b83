/*
 * Describes an action whose dictionary names a movie annotation and an optional operation, built
 * on ActionElement for the shared action handling. Validate first runs the base checks. It then
 * requires the entry read by EntryS to equal a fixed name, checks that the annotation is
 * referenced indirectly before validating it, and limits the operation to four fixed names. The
 * annotation wrapper is cached in mEntryAnnotation until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
#nullable disable annotations
namespace WebAlvetor.ABCpdf14.Elements
{
  public class MovieActionElement : ActionElement
  {
    /// <summary>
    /// Cached annotation wrapper; EntryAnnotation fills it on first read and ClearCache resets it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MovieAnnotationElement mEntryAnnotation;
    public MovieActionElement()
    {
    }

    /// <summary>
    /// Assign is not overridden here, so acceptance follows ActionElement.Assign; a rejection
    /// throws ArgumentException.
    /// </summary>
    public MovieActionElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public MovieActionElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Default keeps the inherited Indirect setting; Create then builds the object in
    /// relation.Host, which must not be null.
    /// </summary>
    public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone() => Element.Clone<MovieActionElement>(this, this.Indirect);

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[1]
      {
        am.bkj(1512988249)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // Same fallback as the other elements: the base table first, then these keys at PDF10,
      // otherwise None.
      if (entry == am.bkj(1512988249))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513005626) || entry == am.bkj(1512991442) || entry == am.bkj(1513005579))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512988249));
        string entryS = EntryS;
        // The entry is required and fixed: null reports it missing, and any other present name
        // reports an incorrect value.
        if (entryS == null)
          validation.ReportMissingRequiredEntry();
        if (!(entryS == am.bkj(1512993155)) && entryS != null)
          validation.ReportIncorrectEntryValue(entryS);
        validation.Start(am.bkj(1513005626));
        MovieAnnotationElement entryAnnotation = EntryAnnotation;
        if (entryAnnotation != null)
        {
          // A null Ref means the annotation is held directly instead of by reference, and that is
          // reported; the annotation is still validated afterwards.
          if (entryAnnotation.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryAnnotation.Validate(validation);
        }
        validation.Start(am.bkj(1512991442));
        string entryT = EntryT;
        validation.Start(am.bkj(1513005579));
        string entryOperation = EntryOperation;
        // A present operation must be one of four fixed names; null passes, since the entry is
        // optional.
        if (!(entryOperation == am.bkj(1513005595)) && !(entryOperation == am.bkj(1513005590)) && (!(entryOperation == am.bkj(1513006061)) && !(entryOperation == am.bkj(1513006073))) && entryOperation != null)
          validation.ReportIncorrectEntryValue(entryOperation);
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

    public MovieAnnotationElement EntryAnnotation
    {
      get
      {
        // Fetched with the second argument true, where the nested elements in the other classes
        // pass false; the result is cached for later reads.
        if (this.mEntryAnnotation == null)
          this.mEntryAnnotation = this.GetElement<MovieAnnotationElement>(am.bkj(1513005626), true, (Element.Factory) null);
        return this.mEntryAnnotation;
      }
      set => this.mEntryAnnotation = this.SetElement<MovieAnnotationElement>(am.bkj(1513005626), true, (Element.Factory) null, value);
    }

    public string EntryT
    {
      get => this.GetString(am.bkj(1512991442));
      set => this.SetString(am.bkj(1512991442), value);
    }

    public string EntryOperation
    {
      get => this.GetName(am.bkj(1513005579));
      set => this.SetName(am.bkj(1513005579), value);
    }

    public override void ClearCache()
    {
      base.ClearCache();
      // Dropping the cached wrapper makes the next EntryAnnotation read fetch the element again
      // from the dictionary.
      this.mEntryAnnotation = null;
    }
  }
}
