using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// Adds no fields of its own: every entry is read and written through the base class's typed
  /// GetNum, GetString and GetBool helpers, and Validate treats a null from these getters as a
  /// missing entry.
  /// </summary>
  public class StandardEncryptionElement : EncryptionElement
  {
    public StandardEncryptionElement()
    {
    }

    public StandardEncryptionElement(Atom atom, IndirectObject host) : this()
    {
      // A false return from Assign is turned into an ArgumentException, so a constructed instance
      // is always bound to the given atom and host.
      if (!Assign(atom, host))
      {
        throw new ArgumentException(am.bkj(1512992882));
      }
    }

    public StandardEncryptionElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am.bkj(1512992830));
      }
    }

    public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default matches neither branch and leaves Indirect as it was; a null relation throws a
      // NullReferenceException when its Host is read.
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }

    public override object Clone()
    {
      // Passes the current Indirect flag, so the copy is made with the same direct or indirect
      // setting.
      return Element.Clone<StandardEncryptionElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      // Base entries come first and the eight keys below are appended; AddRange does not remove
      // duplicates.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[]
      {
        am.bkj(1513010856),
        am.bkj(1512987189),
        am.bkj(1512994265),
        am.bkj(1512994349),
        am.bkj(1513017542),
        am.bkj(1513017567),
        am.bkj(1512964928),
        am.bkj(1512990936)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      // A version the base class knows is kept as is; only entries the base rates at
      // None are looked up here.
      if (entryVersion != PDFVersion.None)
      {
        return entryVersion;
      }
      if (entry != null)
      {
        // Switching on length first means a name is only compared with the keys of that length.
        // For example, "P" lands in case 1 and gets PDF10. Any name that matches no case keeps the
        // base's None.
        switch (entry.Length)
        {
          case 1:
            switch (entry[0])
            {
              case 'O':
              case 'P':
              case 'R':
              case 'U':
                entryVersion = PDFVersion.PDF10;
                break;
            }
            break;
          case 2:
            // The first-character test is a cheap check made before the full string comparison.
            if ((entry[0] == 'O' && entry == am.bkj(1513017542)) || (entry[0] == 'U' && entry == am.bkj(1513017567)))
            {
              entryVersion = PDFVersion.PDF17Extension3;
            }
            break;
          case 5:
            if (entry == am.bkj(1512990936))
            {
              entryVersion = PDFVersion.PDF17Extension3;
            }
            break;
          case 6:
            if (entry == am.bkj(1513010856))
            {
              entryVersion = PDFVersion.PDF10;
            }
            break;
          case 15:
            if (entry == am.bkj(1513019714))
            {
              entryVersion = PDFVersion.PDF15;
            }
            break;
        }
      }
      // A null entry skips the switch and returns the base result unchanged.
      return entryVersion;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // This early return still passes through the finally block, so ValidationContext is reset
        // and Finish is called even when Start refuses.
        if (!validation.Start(this))
        {
          return;
        }
        base.Validate(validation);
        // Set only after base.Validate has run and cleared again in finally, so the context is
        // never left behind after a failure.
        ValidationContext = validation;
        validation.Start(am.bkj(1513010856));
        string entryFilter = EntryFilter;
        if (entryFilter == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        // A missing filter is reported once, as missing, and not again as incorrect, because null
        // is excluded here.
        if (!(entryFilter == am.bkj(1513017556)) && entryFilter != null)
        {
          validation.ReportIncorrectEntryValue(entryFilter);
        }
        validation.Start(am.bkj(1512987189));
        int num = default(int);
        int? entryR = EntryR;
        if (entryR == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        if (entryR != null)
        {
          num = entryR.GetValueOrDefault();
          // Unsigned subtraction folds the range check into one compare: values 2 to 6 give 0 to 4
          // and pass, while 1 wraps to a huge number and 7 gives 5, so anything outside 2..6 is
          // reported.
          if ((uint)(num - 2) > 4U)
          {
            validation.ReportIncorrectEntryValue(entryR.ToString());
          }
        }
        validation.Start(am.bkj(1512994265));
        if (EntryO == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        validation.Start(am.bkj(1512994349));
        if (EntryU == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        validation.Start(am.bkj(1513017542));
        // The value is discarded, but reading it runs the getter inside the try, so an exception
        // raised while reading the entry is reported through ReportException.
        _ = EntryOE;
        validation.Start(am.bkj(1513017567));
        _ = EntryUE;
        validation.Start(am.bkj(1512964928));
        int? entryP = EntryP;
        if (entryP == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        validation.Start(am.bkj(1512990936));
        _ = EntryPerms;
        // This key is not among those added by GetRequiredEntries, and its absence is not
        // reported.
        validation.Start(am.bkj(1513019714));
        _ = EntryEncryptMetadata;
      }
      catch (Exception ex)
      {
        // Any exception ends the remaining checks; entries after the failing one are not examined.
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public int? EntryR
    {
      get
      {
        return GetNum(am.bkj(1512987189));
      }
      set
      {
        SetNum(am.bkj(1512987189), value);
      }
    }

    public string EntryO
    {
      get
      {
        return GetString(am.bkj(1512994265));
      }
      set
      {
        SetString(am.bkj(1512994265), value);
      }
    }

    public string EntryU
    {
      get
      {
        return GetString(am.bkj(1512994349));
      }
      set
      {
        SetString(am.bkj(1512994349), value);
      }
    }

    public string EntryOE
    {
      get
      {
        return GetString(am.bkj(1513017542));
      }
      set
      {
        SetString(am.bkj(1513017542), value);
      }
    }

    public string EntryUE
    {
      get
      {
        return GetString(am.bkj(1513017567));
      }
      set
      {
        SetString(am.bkj(1513017567), value);
      }
    }

    public int? EntryP
    {
      get
      {
        return GetNum(am.bkj(1512964928));
      }
      set
      {
        SetNum(am.bkj(1512964928), value);
      }
    }

    public string EntryPerms
    {
      get
      {
        return GetString(am.bkj(1512990936));
      }
      set
      {
        SetString(am.bkj(1512990936), value);
      }
    }

    public bool? EntryEncryptMetadata
    {
      get
      {
        return GetBool(am.bkj(1513019714));
      }
      set
      {
        SetBool(am.bkj(1513019714), value);
      }
    }

    public override void ClearCache()
    {
      base.ClearCache();
    }
  }
}
