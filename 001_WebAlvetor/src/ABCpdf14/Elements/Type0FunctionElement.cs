/*
 * Wraps a PDF sampled function of FunctionType 0, which must live in a stream object. The Create
 * and Assign overrides make sure the element is backed by a StreamObject, and the atom constructor
 * throws otherwise. GetEntryVersion asks the base class first, then the stream's own dictionary,
 * then the function entries. Validate checks the stream, requires FunctionType 0, a Size whose
 * items are all at least 1, and BitsPerSample, and keeps a present Order within 1 to 3. Size,
 * Encode and Decode are cached arrays that ClearCache drops.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class Type0FunctionElement : FunctionElement
  {
    /// <summary>
    /// Type0FunctionElement constructor
    /// </summary>
    public Type0FunctionElement()
    {
      // Indirect is the default, since a stream-backed function is kept as an indirect object.
      Indirect = true;
    }

    /// <summary>
    /// Type0FunctionElement constructor
    /// </summary>
    /// <param name="atom">Atom</param>
    /// <param name="host">Host</param>
    public Type0FunctionElement(Atom atom, IndirectObject host)
    : this()
    {
      // If the atom is not a stream, the Assign override below returns false, and that surfaces
      // here as an ArgumentException.
      if (!Assign(atom, host))
      {
        throw new ArgumentException(am._("CreateFromAtom"));
      }
    }


    /// <summary>
    /// Type0FunctionElement constructor
    /// </summary>
    /// <param name="obj">IndirectObject</param>
    public Type0FunctionElement(IndirectObject obj)
    : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am._("CreateFromIndirectObject"));
      }
    }

    /// <summary>
    /// Type0FunctionElement constructor
    /// </summary>
    /// <param name="relation">Relation</param>
    /// <param name="options">Creation options</param>
    public Type0FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
      // Default leaves Indirect true, and only the Direct option clears it before Create builds
      // the stream in relation's host.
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
    /// A new function is always backed by a fresh StreamObject in the host's Soup, never by a bare
    /// dictionary.
    /// </summary>
    protected override void Create(IndirectObject host)
    {
      Assign(new StreamObject(host.Soup));
    }

    /// <summary>
    /// Base assignment must succeed first, and the result is then narrowed to stream objects only.
    /// A plain dictionary atom therefore yields false.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      if (base.Assign(atom, host))
      {
        return Object is StreamObject;
      }
      return false;
    }

    /// <summary>
    /// Clone
    /// </summary>
    public override object Clone()
    {
      // The clone keeps the current Indirect flag.
      return Element.Clone<Type0FunctionElement>(this, Indirect);
    }

    /// <summary>
    /// Only FunctionType, Size and BitsPerSample are added, so Order, Encode and Decode stay
    /// optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[]{ /* Type0FunctionElement */
        "FunctionType" /*_loc*/ /*1513009593*/,
        "Size" /*_loc*/ /*1512991803*/,
        "BitsPerSample" /*_loc*/ /*1513015524*/,
      });
    }

    /// <summary>
    /// Returns the appropriate PDF specification version for the given entry name
    /// </summary>
    /// <param name="entry">Entry name</param>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // The base class answer wins whenever it is not None.
      PDFVersion version = base.GetEntryVersion(entry);
      if (PDFVersion.None != version)
      {
        return version;
      }

      // Entries that belong to the stream dictionary are versioned by the stream element before
      // the function's own entries are tried, and a missing stream skips this step.
      StreamElement stream = StreamElement;
      if (null != stream)
      {
        version = stream.GetEntryVersion(entry);
        if (PDFVersion.None != version)
        {
          return version;
        }
      }
      // The function entries listed here all map to PDF10, and any other name keeps None.
      if ("FunctionType" /*_loc*/ /*1513009593*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Size" /*_loc*/ /*1512991803*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("BitsPerSample" /*_loc*/ /*1513015524*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Order" /*_loc*/ /*1513006324*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Encode" /*_loc*/ /*1513015496*/ == entry)
      {
        version = PDFVersion.PDF10;
      }
      else if ("Decode" /*_loc*/ /*1513008691*/ == entry)
      {
        version = PDFVersion.PDF10;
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
        // An early return still reaches the finally block, so Finish runs and the context is
        // reset.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        {
          // The backing stream is validated first, and its absence is reported as a missing
          // required entry before any entry name is started.
          StreamElement stream = StreamElement;
          if (stream is not null)
          {
            stream.Validate(validation);
          }
          if (stream is null)
          {
            validation.ReportMissingRequiredEntry();
          }

        }
        validation.Start("FunctionType" /*_loc*/ /*1513009593*/);
        {
          int? value = EntryFunctionType;
          if (!value.HasValue)
          {
            validation.ReportMissingRequiredEntry();
          }
          // FunctionType must be present and equal 0, so for example a value of 2 is reported as
          // "2" being incorrect.
          if (value.HasValue && value.GetValueOrDefault() != 0)
          {
            validation.ReportIncorrectEntryValue(value.ToString());
          }
        }
        validation.Start("Size" /*_loc*/ /*1512991803*/);
        {
          IList<int> list = EntrySize;
          if (list is null)
          {
            validation.ReportMissingRequiredEntry();
          }

          if (list is not null)
          {
            int count = list.Count;
            try
            {
              // Reading EntrySize above filled mEntrySize, which receives the context only for the
              // item loop and loses it in the finally block.
              mEntrySize.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i++)
              {
                int item = list[i];
                // Each dimension must hold at least one sample. For example, a Size of [4, 0]
                // reports "0" and accepts the 4.
                if (item < 1)
                {
                  validation.ReportIncorrectEntryValue(item.ToString());
                }

              }
            }
            finally
            {
              mEntrySize.ValidationContext = null;
            }
          }
        }
        validation.Start("BitsPerSample" /*_loc*/ /*1513015524*/);
        {
          // BitsPerSample must be present, and its value is not range checked here.
          int? value = EntryBitsPerSample;
          if (!value.HasValue)
          {
            validation.ReportMissingRequiredEntry();
          }

        }
        validation.Start("Order" /*_loc*/ /*1513006324*/);
        {
          int? value = EntryOrder;
          // The comparisons are lifted over int?, so an absent Order compares false both times and
          // passes. Only present values outside 1 to 3 are reported; for example 0 is reported by
          // the first test and 4 by the second.
          if (value < 1)
          {
            validation.ReportIncorrectEntryValue(value.ToString());
          }
          if (value > 3)
          {
            validation.ReportIncorrectEntryValue(value.ToString());
          }
        }
        validation.Start("Encode" /*_loc*/ /*1513015496*/);
        {
          IList<double> list = EntryEncode;
          if (list is not null)
          {
            int count = list.Count;
            try
            {
              // Encode items are read with the context attached to the cached array and detached
              // in the finally block.
              mEntryEncode.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i++)
              {
                double item = list[i];
              }
            }
            finally
            {
              mEntryEncode.ValidationContext = null;
            }
          }
        }
        validation.Start("Decode" /*_loc*/ /*1513008691*/);
        {
          IList<double> list = EntryDecode;
          if (list is not null)
          {
            int count = list.Count;
            try
            {
              // Decode is read the same way as Encode, with the context held only during the loop.
              mEntryDecode.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i++)
              {
                double item = list[i];
              }
            }
            finally
            {
              mEntryDecode.ValidationContext = null;
            }
          }
        }
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally
      {
        // Clearing the context on every exit keeps it from surviving past one Validate call.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// StreamElement
    /// </summary>
    public StreamElement StreamElement
    {
      // This is not cached, so each access calls GetStreamElement again, and ClearCache has
      // nothing to reset for it.
      get { return GetStreamElement(); }
    }

    /// <summary>
    /// Size
    /// </summary>
    public IList<int> EntrySize /*_loc*/ /*1512991803*/
    {
      get
      {
        // Size is read as numbers into an int array and cached in mEntrySize until ClearCache or
        // the setter replaces it.
        if (mEntrySize is null) mEntrySize = GetAtomicArrayElement<int>("Size" /*_loc*/ /*1512991803*/, false, AtomicTypes.Numbers);
        return mEntrySize;
      }
      // The old cache is passed in, and the returned array becomes the new cache.
      set { mEntrySize = SetAtomicArrayElement("Size" /*_loc*/ /*1512991803*/, AtomicTypes.Numbers, mEntrySize, value); }
    }

    /// <summary>
    /// BitsPerSample
    /// </summary>
    public int? EntryBitsPerSample /*_loc*/ /*1513015524*/
    {
      get { return GetNum("BitsPerSample" /*_loc*/ /*1513015524*/); }
      set { SetNum("BitsPerSample" /*_loc*/ /*1513015524*/, value); }
    }

    /// <summary>
    /// Order
    /// </summary>
    public int? EntryOrder /*_loc*/ /*1513006324*/
    {
      // Order is stored as a plain number entry without a cache, and Validate accepts only values
      // from 1 to 3.
      get { return GetNum("Order" /*_loc*/ /*1513006324*/); }
      set { SetNum("Order" /*_loc*/ /*1513006324*/, value); }
    }

    /// <summary>
    /// Encode
    /// </summary>
    public IList<double> EntryEncode /*_loc*/ /*1513015496*/
    {
      get
      {
        // Encode is loaded once into mEntryEncode, and if the lookup yields null the next read
        // tries again.
        if (mEntryEncode is null) mEntryEncode = GetAtomicArrayElement<double>("Encode" /*_loc*/ /*1513015496*/, false, AtomicTypes.Numbers);
        return mEntryEncode;
      }
      set { mEntryEncode = SetAtomicArrayElement("Encode" /*_loc*/ /*1513015496*/, AtomicTypes.Numbers, mEntryEncode, value); }
    }

    /// <summary>
    /// Decode
    /// </summary>
    public IList<double> EntryDecode /*_loc*/ /*1513008691*/
    {
      get
      {
        // Decode follows the same lazy caching as Encode.
        if (mEntryDecode is null) mEntryDecode = GetAtomicArrayElement<double>("Decode" /*_loc*/ /*1513008691*/, false, AtomicTypes.Numbers);
        return mEntryDecode;
      }
      set { mEntryDecode = SetAtomicArrayElement("Decode" /*_loc*/ /*1513008691*/, AtomicTypes.Numbers, mEntryDecode, value); }
    }

    /// <summary>
    /// Clear the cache
    /// </summary>
    public override void ClearCache()
    {
      // After the base cache, the three array caches are dropped so the next read rebuilds each
      // one from the stream dictionary.
      base.ClearCache();
      mEntrySize = null;
      mEntryEncode = null;
      mEntryDecode = null;
    }

    /// <summary>
    /// Cache behind EntrySize, hidden from the debugger.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntrySize;
    /// <summary>
    /// Cache behind EntryEncode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryEncode;
    /// <summary>
    /// Cache behind EntryDecode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDecode;
  }
}
