/*
 * Wraps a PDF TrueType font dictionary as a typed element. Plain name and number entries are read
 * and written straight through the dictionary, while Widths, FontDescriptor, Encoding and
 * ToUnicode are cached in protected fields on first read until ClearCache drops them. Validate
 * walks the entries in a fixed order and reports missing required entries, wrong Type, Subtype or
 * Encoding names, and FontDescriptor or ToUnicode values that are not indirect, then recurses into
 * those sub-elements. GetRequiredEntries and GetEntryVersion ask FontElement first and only add to
 * or fall back from its answer.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class TrueTypeFontElement : FontElement
  {
    /// <summary>
    /// TrueTypeFontElement constructor
    /// </summary>
    public TrueTypeFontElement()
    {
      // New instances default to indirect objects. Every other constructor chains here, so
      // CreationOptions.Default keeps this true and only Direct turns it off.
      Indirect = true;
    }

    /// <summary>
    /// TrueTypeFontElement constructor
    /// </summary>
    /// <param name="atom">Atom</param>
    /// <param name="host">Host</param>
    public TrueTypeFontElement(Atom atom, IndirectObject host)
    : this()
    {
      // Assign signals failure by returning false rather than throwing, so the constructor turns
      // that into an ArgumentException and no half-built element is returned.
      if (!Assign(atom, host))
      {
        throw new ArgumentException(am._("CreateFromAtom"));
      }
    }


    /// <summary>
    /// TrueTypeFontElement constructor
    /// </summary>
    /// <param name="obj">IndirectObject</param>
    public TrueTypeFontElement(IndirectObject obj)
    : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am._("CreateFromIndirectObject"));
      }
    }

    /// <summary>
    /// TrueTypeFontElement constructor
    /// </summary>
    /// <param name="relation">Relation</param>
    /// <param name="options">Creation options</param>
    public TrueTypeFontElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
      // Indirect and Direct each override the default that this() set, and any other option leaves
      // Indirect true. Create then builds the new object in the host of relation, so relation must
      // not be null.
      if (CreationOptions.Indirect == options)
      {
        Indirect = true;
      }
      if (CreationOptions.Direct == options)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }

    /// <summary>
    /// Clone
    /// </summary>
    public override object Clone()
    {
      // The clone keeps the current Indirect setting, so a direct element clones as direct.
      return Element.Clone<TrueTypeFontElement>(this, Indirect);
    }

    /// <summary>
    /// Appends this subtype's required names after those from FontElement, filling the caller's
    /// list in place. Encoding and ToUnicode are not added and so count as optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[]{ /* TrueTypeFontElement */
        "Type" /*_loc*/ /*1512978064*/,
        "Subtype" /*_loc*/ /*1512964490*/,
        "Name" /*_loc*/ /*1512998614*/,
        "BaseFont" /*_loc*/ /*1512991329*/,
        "FirstChar" /*_loc*/ /*1513016072*/,
        "LastChar" /*_loc*/ /*1513016088*/,
        "Widths" /*_loc*/ /*1513015531*/,
        "FontDescriptor" /*_loc*/ /*1512964450*/,
      });
    }

    /// <summary>
    /// Returns the appropriate PDF specification version for the given entry name
    /// </summary>
    /// <param name="entry">Entry name</param>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // If FontElement already assigns a version to the entry, that answer wins and the local
      // switch is skipped.
      PDFVersion version = base.GetEntryVersion(entry);
      if (PDFVersion.None != version)
      {
        return version;
      }

      // Names outside the switch keep the None from the base call. For example, "ToUnicode" gives
      // PDF12 and "Widths" gives PDF10, unless the base class has claimed them first.
      switch (entry)
      {
        case "Type" /*_loc*/ /*1512978064*/:
        case "Subtype" /*_loc*/ /*1512964490*/:
        case "Name" /*_loc*/ /*1512998614*/:
        case "BaseFont" /*_loc*/ /*1512991329*/:
        case "FirstChar" /*_loc*/ /*1513016072*/:
        case "LastChar" /*_loc*/ /*1513016088*/:
        case "Widths" /*_loc*/ /*1513015531*/:
        case "FontDescriptor" /*_loc*/ /*1512964450*/:
        case "Encoding" /*_loc*/ /*1512964595*/:
          version = PDFVersion.PDF10;
          break;
        case "ToUnicode" /*_loc*/ /*1512979679*/:
          version = PDFVersion.PDF12;
          break;
      }

      return version;
    }

    /// <summary>
    /// Validate
    /// </summary>
    /// <param name="validation">The validation</param>
    public override void Validate(Validation validation)
    {
      try
      {
        // An early return here still runs the finally block, so Finish is called and
        // ValidationContext is reset on every path.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // ValidationContext is set after the base check so that the ReportNotIndirectObject calls
        // below can reach the current validation; the finally block clears it again.
        ValidationContext = validation;
        validation.Start("Type" /*_loc*/ /*1512978064*/);
        {
          string value = EntryType;
          // A missing Type is reported only as missing, because the else-if guard keeps null from
          // also being reported as incorrect. Any present value other than "Font", such as
          // "XObject", is reported as incorrect.
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          if ("Font" /*_loc*/ /*1512967825*/ == value)
          {

          }
          else if (value is not null)
          {
            validation.ReportIncorrectEntryValue(value);
          }
        }
        validation.Start("Subtype" /*_loc*/ /*1512964490*/);
        {
          string value = EntrySubtype;
          // Same pattern as Type: null is reported as missing, and any name other than "TrueType",
          // for example "Type1", is reported as incorrect.
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          if ("TrueType" /*_loc*/ /*1512984484*/ == value)
          {
          }
          else if (value is not null)
          {
            validation.ReportIncorrectEntryValue(value);
          }
        }
        validation.Start("Name" /*_loc*/ /*1512998614*/);
        {
          string value = EntryName;
        }
        validation.Start("BaseFont" /*_loc*/ /*1512991329*/);
        {
          string value = EntryBaseFont;
          // BaseFont is required, but any name is accepted.
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

        }
        validation.Start("FirstChar" /*_loc*/ /*1513016072*/);
        {
          int? value = EntryFirstChar;
        }
        validation.Start("LastChar" /*_loc*/ /*1513016088*/);
        {
          int? value = EntryLastChar;
        }
        validation.Start("Widths" /*_loc*/ /*1513015531*/);
        {
          // Reading EntryWidths also fills mEntryWidths, which is why the field can be used
          // directly inside this block.
          IList<double> list = EntryWidths;
          if (list is not null)
          {
            int count = list.Count;
            try
            {
              // The cached array holds the validation context only while its items are read, and
              // the finally block detaches it even if a read throws.
              mEntryWidths.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i++)
              {
                double item = list[i];
              }
            }
            finally
            {
              mEntryWidths.ValidationContext = null;
            }
          }
        }
        validation.Start("FontDescriptor" /*_loc*/ /*1512964450*/);
        {
          FontDescriptorElement value = EntryFontDescriptor;
          if (value is not null)
          {
            // An element without a Ref is reported as not indirect but is still validated in full.
            if ((value.Ref is null) && (ValidationContext is not null))
            {
              ValidationContext.ReportNotIndirectObject();
            }
            value.Validate(validation);
          }
        }
        validation.Start("Encoding" /*_loc*/ /*1512964595*/);
        {
          var value = EntryEncoding;
          // Only a name-form Encoding is checked against the three accepted names. Any other form
          // skips this check and relies on its own Validate.
          if ((value is not null) && (value.Atom is NameAtom))
          {
            string name = ((NameAtom)value.Atom).Text;
            if ("WinAnsiEncoding" /*_loc*/ /*1512976918*/ == name)
            {
            }
            else if ("MacRomanEncoding" /*_loc*/ /*1512977401*/ == name)
            {
            }
            else if ("MacExpertEncoding" /*_loc*/ /*1512979726*/ == name)
            {
            }
            else if (name is not null)
            {
              // Any other name, such as "StandardEncoding", is reported as incorrect.
              validation.ReportIncorrectEntryValue(name);
            }
          }

          if ((value is not null) && (value is not null))
          {
            value.Validate(validation);
          }
        }
        validation.Start("ToUnicode" /*_loc*/ /*1512979679*/);
        {
          StreamElement value = EntryToUnicode;
          if (value is not null)
          {
            // ToUnicode is treated like FontDescriptor: a stream without a Ref is reported before
            // its own validation runs.
            if ((value.Ref is null) && (ValidationContext is not null))
            {
              ValidationContext.ReportNotIndirectObject();
            }
            value.Validate(validation);
          }
        }
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally
      {
        // Clearing the context here keeps a finished validation from being used by later reports
        // from this element.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Subtype
    /// </summary>
    public string EntrySubtype /*_loc*/ /*1512964490*/
    {
      // Name entries have no cache, so each get or set goes straight to the dictionary.
      get { return GetName("Subtype" /*_loc*/ /*1512964490*/); }
      set { SetName("Subtype" /*_loc*/ /*1512964490*/, value); }
    }

    /// <summary>
    /// Name
    /// </summary>
    public string EntryName /*_loc*/ /*1512998614*/
    {
      get { return GetName("Name" /*_loc*/ /*1512998614*/); }
      set { SetName("Name" /*_loc*/ /*1512998614*/, value); }
    }

    /// <summary>
    /// BaseFont
    /// </summary>
    public string EntryBaseFont /*_loc*/ /*1512991329*/
    {
      get { return GetName("BaseFont" /*_loc*/ /*1512991329*/); }
      set { SetName("BaseFont" /*_loc*/ /*1512991329*/, value); }
    }

    /// <summary>
    /// FirstChar
    /// </summary>
    public int? EntryFirstChar /*_loc*/ /*1513016072*/
    {
      // Numeric entries are typed int?, which leaves null available for an absent value.
      get { return GetNum("FirstChar" /*_loc*/ /*1513016072*/); }
      set { SetNum("FirstChar" /*_loc*/ /*1513016072*/, value); }
    }

    /// <summary>
    /// LastChar
    /// </summary>
    public int? EntryLastChar /*_loc*/ /*1513016088*/
    {
      get { return GetNum("LastChar" /*_loc*/ /*1513016088*/); }
      set { SetNum("LastChar" /*_loc*/ /*1513016088*/, value); }
    }

    /// <summary>
    /// Widths
    /// </summary>
    public IList<double> EntryWidths /*_loc*/ /*1513015531*/
    {
      get
      {
        // The array is built on the first read and kept until ClearCache or the setter replaces
        // it. If the lookup yields null, the next read tries again.
        if (mEntryWidths is null) mEntryWidths = GetAtomicArrayElement<double>("Widths" /*_loc*/ /*1513015531*/, false, AtomicTypes.Numbers);
        return mEntryWidths;
      }
      // The current cached array is passed to SetAtomicArrayElement, and whatever comes back
      // becomes the new cache.
      set { mEntryWidths = SetAtomicArrayElement("Widths" /*_loc*/ /*1513015531*/, AtomicTypes.Numbers, mEntryWidths, value); }
    }

    /// <summary>
    /// FontDescriptor
    /// </summary>
    public FontDescriptorElement EntryFontDescriptor /*_loc*/ /*1512964450*/
    {
      get
      {
        // The same true flag is passed for ToUnicode, and both are the entries that Validate
        // checks for indirectness.
        if (mEntryFontDescriptor is null) mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor" /*_loc*/ /*1512964450*/, true);
        return mEntryFontDescriptor;
      }
      set { mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor" /*_loc*/ /*1512964450*/, true, null, value); }
    }

    /// <summary>
    /// Encoding
    /// </summary>
    public Element EntryEncoding /*_loc*/ /*1512964595*/
    {
      get
      {
        if (mEntryEncoding is null)
        {
          // The raw atom is resolved through Host before its type is tested, so a reference that
          // points at a name is still treated as a name.
          Atom atom = DictAtom["Encoding" /*_loc*/ /*1512964595*/];
          Atom resolved = Host.Resolve(atom);
          // If the entry is absent or resolves to null, the cache stays null and the next read
          // looks again.
          if (resolved is not null)
          {
            if (resolved is NameAtom)
            {
              // The plain Element wraps the atom as stored in the dictionary, not the resolved
              // value.
              mEntryEncoding = new Element(atom, Host);
            }
            else
            {
              mEntryEncoding = GetElement<EncodingElement>("Encoding" /*_loc*/ /*1512964595*/, false);
            }
          }
        }
        return mEntryEncoding;
      }
      set
      {
        // The SetElement form depends on the value. Name atoms and other non-EncodingElement
        // values go through the autodetect factory, an EncodingElement is stored with its own
        // type, and null is passed as a null element with no factory.
        if ((value is not null) && (value.Atom is NameAtom))
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, false, ElementFactories.AutodetectFactory, value);
        }
        else if (value is EncodingElement)
        {
          mEntryEncoding = SetElement<EncodingElement>("Encoding" /*_loc*/ /*1512964595*/, false, null, value as EncodingElement);
        }
        else if (value is not null)
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, false, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, false, null, (Element)null);
        }
      }
    }

    /// <summary>
    /// ToUnicode
    /// </summary>
    public StreamElement EntryToUnicode /*_loc*/ /*1512979679*/
    {
      get
      {
        if (mEntryToUnicode is null) mEntryToUnicode = GetElement<StreamElement>("ToUnicode" /*_loc*/ /*1512979679*/, true);
        return mEntryToUnicode;
      }
      set { mEntryToUnicode = SetElement<StreamElement>("ToUnicode" /*_loc*/ /*1512979679*/, true, null, value); }
    }

    /// <summary>
    /// Clear the cache
    /// </summary>
    public override void ClearCache()
    {
      // The base cache is cleared first, then each cached entry, so the next property read
      // rebuilds that entry from the dictionary.
      base.ClearCache();
      mEntryWidths = null;
      mEntryFontDescriptor = null;
      mEntryEncoding = null;
      mEntryToUnicode = null;
    }

    /// <summary>
    /// Cache behind EntryWidths, hidden from the debugger; null means not read yet or cleared.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryWidths;
    /// <summary>
    /// Cache behind EntryFontDescriptor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FontDescriptorElement mEntryFontDescriptor;
    /// <summary>
    /// Cache behind EntryEncoding, holding either a plain Element for a name or an EncodingElement.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryEncoding;
    /// <summary>
    /// Cache behind EntryToUnicode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StreamElement mEntryToUnicode;
  }
}
