/*
 * Wraps a PDF Type0 composite font dictionary as a typed element. Its Encoding, DescendantFonts
 * and ToUnicode values are cached after the first read, and ClearCache empties those caches.
 * Validate requires Type "Font", Subtype "Type0", BaseFont, Encoding and DescendantFonts, and
 * recurses into the encoding, each non-null descendant CIDFontElement and ToUnicode. Entry
 * versions and required entries come from FontElement first, with this class filling in only what
 * the base leaves open.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class Type0FontElement : FontElement
  {
    /// <summary>
    /// Type0FontElement constructor
    /// </summary>
    public Type0FontElement()
    {
      // Indirect is the default. The relation constructor can change it, while the atom and object
      // constructors keep it unless Assign changes it.
      Indirect = true;
    }

    /// <summary>
    /// Type0FontElement constructor
    /// </summary>
    /// <param name="atom">Atom</param>
    /// <param name="host">Host</param>
    public Type0FontElement(Atom atom, IndirectObject host)
    : this()
    {
      // A false result from Assign becomes an ArgumentException, so an unusable atom never yields
      // a live element.
      if (!Assign(atom, host))
      {
        throw new ArgumentException(am._("CreateFromAtom"));
      }
    }


    /// <summary>
    /// Type0FontElement constructor
    /// </summary>
    /// <param name="obj">IndirectObject</param>
    public Type0FontElement(IndirectObject obj)
    : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am._("CreateFromIndirectObject"));
      }
    }

    /// <summary>
    /// Type0FontElement constructor
    /// </summary>
    /// <param name="relation">Relation</param>
    /// <param name="options">Creation options</param>
    public Type0FontElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
      // Only the explicit Indirect and Direct options change the flag, and Default keeps the true
      // set by this(). relation.Host is read directly, so relation cannot be null.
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
      // The clone is made with this element's current Indirect flag.
      return Element.Clone<Type0FontElement>(this, Indirect);
    }

    /// <summary>
    /// Here Encoding is required as well, and DescendantFonts is added too; ToUnicode stays
    /// optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[]{ /* Type0FontElement */
        "Type" /*_loc*/ /*1512978064*/,
        "Subtype" /*_loc*/ /*1512964490*/,
        "BaseFont" /*_loc*/ /*1512991329*/,
        "Encoding" /*_loc*/ /*1512964595*/,
        "DescendantFonts" /*_loc*/ /*1512964512*/,
      });
    }

    /// <summary>
    /// Returns the appropriate PDF specification version for the given entry name
    /// </summary>
    /// <param name="entry">Entry name</param>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Versions from FontElement take priority, and the chain below is consulted only when the
      // base returns None.
      PDFVersion version = base.GetEntryVersion(entry);
      if (PDFVersion.None != version)
      {
        return version;
      }

      // Each listed entry maps to PDF10 except ToUnicode, which maps to PDF12. An unlisted name
      // such as "Widths" keeps None.
      if ("Type" /*_loc*/ /*1512978064*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Subtype" /*_loc*/ /*1512964490*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("BaseFont" /*_loc*/ /*1512991329*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Encoding" /*_loc*/ /*1512964595*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("DescendantFonts" /*_loc*/ /*1512964512*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("ToUnicode" /*_loc*/ /*1512979679*/ == entry)
      {
        version = PDFVersion.PDF12;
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
        // Even when Start declines the element, the finally block still runs, so Finish and the
        // reset of ValidationContext happen on every exit.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // The context is held on the element during the entry checks so that
        // ReportNotIndirectObject can be called on it below.
        ValidationContext = validation;
        validation.Start("Type" /*_loc*/ /*1512978064*/);
        {
          string value = EntryType;
          // A null Type is reported once as missing, and a present value other than "Font" is
          // reported as incorrect.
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
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          // Only "Type0" is accepted; for example a Subtype of "TrueType" is reported as
          // incorrect.
          if ("Type0" /*_loc*/ /*1513010042*/ == value)
          {
          }
          else if (value is not null)
          {
            validation.ReportIncorrectEntryValue(value);
          }
        }
        validation.Start("BaseFont" /*_loc*/ /*1512991329*/);
        {
          string value = EntryBaseFont;
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

        }
        validation.Start("Encoding" /*_loc*/ /*1512964595*/);
        {
          var value = EntryEncoding;
          // Encoding is required here, unlike in the TrueType font.
          if (value is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          // For a name-form Encoding the name is read but not compared against any list, so every
          // name is accepted.
          if ((value is not null) && (value.Atom is NameAtom))
          {
            string name = ((NameAtom)value.Atom).Text;
          }

          if ((value is not null) && (value is not null))
          {
            value.Validate(validation);
          }
        }
        validation.Start("DescendantFonts" /*_loc*/ /*1512964512*/);
        {
          // Reading the property fills mEntryDescendantFonts, which the block below then uses
          // directly.
          ArrayElement<CIDFontElement> list = EntryDescendantFonts;
          if (list is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          if (list is not null)
          {
            int count = list.Count;
            try
            {
              // The array carries the context only while its items are visited, and the finally
              // block detaches it even if an item's Validate throws.
              mEntryDescendantFonts.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i++)
              {
                CIDFontElement item = list[i];
                // Null entries in the array are skipped without a report, and every other entry is
                // validated recursively.
                if (item is not null)
                {
                  item.Validate(validation);
                }
              }
            }
            finally
            {
              mEntryDescendantFonts.ValidationContext = null;
            }
          }
        }
        validation.Start("ToUnicode" /*_loc*/ /*1512979679*/);
        {
          StreamElement value = EntryToUnicode;
          if (value is not null)
          {
            // A ToUnicode stream without a Ref is reported as not indirect and is then validated
            // anyway.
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
        // Resetting here means the context never outlives one Validate call.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Subtype
    /// </summary>
    public string EntrySubtype /*_loc*/ /*1512964490*/
    {
      // Name entries are read and written through the dictionary on each access, with no cache.
      get { return GetName("Subtype" /*_loc*/ /*1512964490*/); }
      set { SetName("Subtype" /*_loc*/ /*1512964490*/, value); }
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
    /// Encoding
    /// </summary>
    public Element EntryEncoding /*_loc*/ /*1512964595*/
    {
      get
      {
        // The value is built once and cached, and a null cache means the next read looks again.
        if (mEntryEncoding is null)
        {
          Atom atom = DictAtom["Encoding" /*_loc*/ /*1512964595*/];
          // The entry is resolved before its type is tested, so an indirect reference to a name is
          // still treated as the name form.
          Atom resolved = Host.Resolve(atom);
          if (resolved is not null)
          {
            if (resolved is NameAtom)
            {
              // The wrapper holds the atom exactly as stored in the dictionary, not the resolved
              // one.
              mEntryEncoding = new Element(atom, Host);
            }
            else
            {
              // Any non-name encoding is read as a stream element with true passed, the same flag
              // used for ToUnicode.
              mEntryEncoding = GetElement<StreamElement>("Encoding" /*_loc*/ /*1512964595*/, true);
            }
          }
        }
        return mEntryEncoding;
      }
      set
      {
        // A name uses false and the autodetect factory, a StreamElement uses true and its own
        // type, any other element uses true with autodetect, and null is passed with false and no
        // factory.
        if ((value is not null) && (value.Atom is NameAtom))
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, false, ElementFactories.AutodetectFactory, value);
        }
        else if (value is StreamElement)
        {
          mEntryEncoding = SetElement<StreamElement>("Encoding" /*_loc*/ /*1512964595*/, true, null, value as StreamElement);
        }
        else if (value is not null)
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, true, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryEncoding = SetElement<Element>("Encoding" /*_loc*/ /*1512964595*/, false, null, (Element)null);
        }
      }
    }

    /// <summary>
    /// DescendantFonts
    /// </summary>
    public ArrayElement<CIDFontElement> EntryDescendantFonts /*_loc*/ /*1512964512*/
    {
      get
      {
        // The array is read once and cached in mEntryDescendantFonts until ClearCache or the
        // setter replaces it.
        if (mEntryDescendantFonts is null) mEntryDescendantFonts = GetArrayElement<CIDFontElement>("DescendantFonts" /*_loc*/ /*1512964512*/, false, false, false);
        return mEntryDescendantFonts;
      }
      // Whatever SetArrayElement returns becomes the new cache.
      set { mEntryDescendantFonts = SetArrayElement<CIDFontElement>("DescendantFonts" /*_loc*/ /*1512964512*/, false, false, false, null, value); }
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
      // After the base cache is cleared, each of the three cached entries is dropped so the next
      // read rebuilds it from the dictionary.
      base.ClearCache();
      mEntryEncoding = null;
      mEntryDescendantFonts = null;
      mEntryToUnicode = null;
    }

    /// <summary>
    /// Cache behind EntryEncoding, holding a plain Element for a name or a StreamElement otherwise;
    /// hidden from the debugger.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryEncoding;
    /// <summary>
    /// Cache behind EntryDescendantFonts.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<CIDFontElement> mEntryDescendantFonts;
    /// <summary>
    /// Cache behind EntryToUnicode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StreamElement mEntryToUnicode;
  }
}
