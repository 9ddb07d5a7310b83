/*
 * Presents a Type 1 font dictionary as a typed element, with properties over its keys and a
 * conformance check. New instances default to indirect objects. Widths, FontDescriptor, Encoding
 * and ToUnicode are fetched lazily into field caches, which their setters replace and ClearCache
 * resets together. Validate checks the name and number keys and walks the Widths array with the
 * element's ValidationContext attached. It also requires FontDescriptor and ToUnicode to be
 * indirect and limits a name-valued Encoding to three names, reporting problems and exceptions to
 * the Validation object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
   public class Type1FontElement : FontElement
   {
      #region Key Constants
      /// <summary>
      /// Cached array view of Widths; Validate attaches the ValidationContext to it while reading
      /// its items.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryWidths = null;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected FontDescriptorElement mEntryFontDescriptor = null;
      /// <summary>
      /// Holds either a plain Element around a name or an EncodingElement, chosen by the getter
      /// from the resolved value.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected Element mEntryEncoding = null;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected StreamElement mEntryToUnicode = null;
      #endregion Key Constants
      #region Constructors
      public Type1FontElement() : base()
      {
         // Fonts start out as indirect objects; only the relation constructor with
         // CreationOptions.Direct changes this.
         Indirect = true;
      }

      public Type1FontElement(Atom atom, IndirectObject host) : this()
      {
         if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
      }

      public Type1FontElement(IndirectObject obj) : this()
      {
         if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
      }

      public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
      {
         // Indirect repeats the default set by the parameterless constructor; Direct turns it off
         // before Create.
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }
      #endregion Constructors
      #region Clone
      public override object Clone()
      {
         return Element.Clone<Type1FontElement>(this, Indirect);
      }
      #endregion Clone
      #region ConformanceValidation
      internal override void GetRequiredEntries(List<string> entries)
      {
         base.GetRequiredEntries (entries);
         // Eight keys are appended after the base's, in the order listed here.
         entries.AddRange(new string[] {
            StringTable.Get(1512978064), // Type
            StringTable.Get(1512964490), // Subtype
            StringTable.Get(1512998614), // Name
            StringTable.Get(1512991329), // BaseFont
            StringTable.Get(1513016072), // FirstChar
            StringTable.Get(1513016088), // LastChar
            StringTable.Get(1513015531), // Widths
            StringTable.Get(1512964450), // FontDescriptor
         });
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion version = base.GetEntryVersion(entry);
         // A nonzero base answer wins; the Name entry combines PDF10 with the obsolescent and
         // deprecated bits using |, and ToUnicode maps to PDF12.
         if (version != 0) return version;
         if (entry == StringTable.Get(1512964490)) // Subtype
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512978064)) // Type
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512998614)) // Name
            version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
         else if (entry == StringTable.Get(1512991329)) // BaseFont
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513016072)) // FirstChar
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513016088)) // LastChar
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015531)) // Widths
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512964595)) // Encoding
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512979679)) // ToUnicode
            version = PDFVersion.PDF12;
         else if (entry == StringTable.Get(1512964450)) // FontDescriptor
            version = PDFVersion.PDF10;
         return version;
      }

      public override void Validate(Validation validation)
      {
         try
         {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(StringTable.Get(1512978064)); // Type
            string type = EntryType;
            // Unlike the halftone elements, a missing Type is reported here.
            if (type == null) // required
               validation.ReportMissingRequiredEntry();
            else if (type != StringTable.Get(1512967825)) // Font // implied
               validation.ReportIncorrectEntryValue(type);
            validation.Start(StringTable.Get(1512964490)); // Subtype
            string subtype = EntrySubtype;
            // Subtype is required, and any value other than the one compared below is reported as
            // incorrect.
            if (subtype == null) // required
               validation.ReportMissingRequiredEntry();
            else if (subtype != StringTable.Get(1512964484)) // Type1 // implied
               validation.ReportIncorrectEntryValue(subtype);
            validation.Start(StringTable.Get(1512998614)); // Name
            switch (EntryName)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1512991329)); // BaseFont
            switch (EntryBaseFont)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
               default:
                  break;
            }
            // FirstChar and LastChar are not compared with each other or with the length of
            // Widths.
            validation.Start(StringTable.Get(1513016072)); // FirstChar
            switch (EntryFirstChar)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513016088)); // LastChar
            switch (EntryLastChar)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015531)); // Widths
            // The EntryWidths getter in this test fills mEntryWidths, so the field used inside the
            // block is not null.
            if (EntryWidths != null)
            {
               int i, count = EntryWidths.Count;
               try
               {
                  mEntryWidths.ValidationContext = ValidationContext;
                  // Each value is read and discarded; the read itself lets the array element
                  // report bad items through the attached context.
                  for (i = 0; i < count; i++) { double v = EntryWidths[i]; }
               }
               finally
               {
                  // Detaches the context even if an indexer read throws, and the outer catch then
                  // reports the exception.
                  mEntryWidths.ValidationContext = null;
               }
            }
            validation.Start(StringTable.Get(1512964450)); // FontDescriptor
            FontDescriptorElement h = EntryFontDescriptor;
            if (h != null)
            {
               // A FontDescriptor with no Ref is stored directly in the font dictionary and is
               // reported, but it is still validated.
               if (h.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
               h.Validate(validation);
            }
            validation.Start(StringTable.Get(1512964595)); // Encoding
            Element w = EntryEncoding;
            // A name-valued Encoding must be one of the three names listed below; any other
            // element form skips this test and goes straight to its own Validate.
            if (w != null && w.Atom is NameAtom)
            {
               string name = ((NameAtom)w.Atom).Text;
               if (name != null
                  && name != StringTable.Get(1512976918) // MacRomanEncoding
                  && name != StringTable.Get(1512977401) // WinAnsiEncoding
                  && name != StringTable.Get(1512979726)) // StandardEncoding
                  validation.ReportIncorrectEntryValue(name);
            }
            if (w != null) w.Validate(validation);
            validation.Start(StringTable.Get(1512979679)); // ToUnicode
            StreamElement z = EntryToUnicode;
            if (z != null)
            {
               // Same rule as FontDescriptor: a ToUnicode stream with no Ref is reported, then
               // validated anyway.
               if (z.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
               z.Validate(validation);
            }
         }
         catch (Exception e)
         {
            // Any exception from the checks above is recorded against the font; the finally then
            // clears the context and calls Finish.
            validation.ReportException(this, e);
         }
         finally
         {
            ValidationContext = null;
            validation.Finish(this);
         }
      }
      #endregion ConformanceValidation
      #region Entries
      /// <summary>
      /// Read and written as a PDF name through GetName and SetName, not as a string.
      /// </summary>
      public string EntrySubtype
      {
         get
         {
            return GetName(StringTable.Get(1512964490));
         }
         set
         {
            SetName(StringTable.Get(1512964490), value);
         }
      }

      public string EntryName
      {
         get
         {
            return GetName(StringTable.Get(1512998614));
         }
         set
         {
            SetName(StringTable.Get(1512998614), value);
         }
      }

      public string EntryBaseFont
      {
         get
         {
            return GetName(StringTable.Get(1512991329));
         }
         set
         {
            SetName(StringTable.Get(1512991329), value);
         }
      }

      /// <summary>
      /// Null when the key is absent; no range check is applied on get or set.
      /// </summary>
      public int? EntryFirstChar
      {
         get
         {
            return GetNum(StringTable.Get(1513016072));
         }
         set
         {
            SetNum(StringTable.Get(1513016072), value);
         }
      }

      public int? EntryLastChar
      {
         get
         {
            return GetNum(StringTable.Get(1513016088));
         }
         set
         {
            SetNum(StringTable.Get(1513016088), value);
         }
      }

      public IList<double> EntryWidths
      {
         get
         {
            // A null result is not cached, so an absent Widths is looked up again on each read.
            if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>(StringTable.Get(1513015531), false, AtomicTypes.Numbers);
            return mEntryWidths;
         }
         set
         {
            // The current cache is passed in with the new list, and whatever SetAtomicArrayElement
            // returns becomes the cache.
            mEntryWidths = SetAtomicArrayElement<double>(StringTable.Get(1513015531), AtomicTypes.Numbers, mEntryWidths, value);
         }
      }

      public FontDescriptorElement EntryFontDescriptor
      {
         get
         {
            // Passes true where Encoding passes false; FontDescriptor and ToUnicode are the
            // entries that Validate requires to be indirect.
            if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(StringTable.Get(1512964450), true, null);
            return mEntryFontDescriptor;
         }
         set
         {
            mEntryFontDescriptor = SetElement<FontDescriptorElement>(StringTable.Get(1512964450), true, null, value);
         }
      }

      public Element EntryEncoding
      {
         get
         {
            // Like the halftone transfer function, but a value that is not a name is fetched as an
            // EncodingElement with no factory.
            if (mEntryEncoding == null)
            {
               Atom atom1 = DictAtom[StringTable.Get(1512964595)];
               Atom atom2 = Host.Resolve(atom1);
               if (atom2 != null)
               {
                  // The unresolved atom1 is wrapped, so a name reached through a reference keeps
                  // its reference form.
                  if (atom2 is NameAtom) mEntryEncoding = new Element(atom1, Host);
                  else mEntryEncoding = GetElement<EncodingElement>(StringTable.Get(1512964595), false, null);
               }
            }
            return mEntryEncoding;
         }
         set
         {
            // A name or a generic element is stored with the autodetect factory, an
            // EncodingElement with a null factory, and null clears the entry; each result is
            // cached.
            if (value != null && value.Atom is NameAtom) mEntryEncoding = SetElement<Element>(StringTable.Get(1512964595), false, ElementFactories.AutodetectFactory, value);
            else if (value is EncodingElement) mEntryEncoding = SetElement<EncodingElement>(StringTable.Get(1512964595), false, null, value as EncodingElement);
            else if (value != null) mEntryEncoding = SetElement<Element>(StringTable.Get(1512964595), false, ElementFactories.AutodetectFactory, value);
            else mEntryEncoding = SetElement<Element>(StringTable.Get(1512964595), false, null, null);
         }
      }

      public StreamElement EntryToUnicode
      {
         get
         {
            // Uses the same true argument as FontDescriptor; a missing key leaves the cache null
            // and it is re-read on the next get.
            if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>(StringTable.Get(1512979679), true, null);
            return mEntryToUnicode;
         }
         set
         {
            mEntryToUnicode = SetElement<StreamElement>(StringTable.Get(1512979679), true, null, value);
         }
      }
      #endregion Entries
      #region Utility
      public override void ClearCache()
      {
         // All four cached sub-elements are dropped after the base caches, so each is read from
         // the dictionary again on its next access.
         base.ClearCache();
         mEntryWidths = null;
         mEntryFontDescriptor = null;
         mEntryEncoding = null;
         mEntryToUnicode = null;
      }
      #endregion Utility
   }
}
