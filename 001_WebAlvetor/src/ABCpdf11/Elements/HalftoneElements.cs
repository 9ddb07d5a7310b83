/*
 * Presents two kinds of halftone dictionary as typed elements, with a property for each dictionary
 * key and a conformance check for each type. Plain keys are read and written through the base
 * helpers GetNum and GetString with their setters. Each key string comes from StringTable by a
 * numeric id. The transfer-function entry is resolved lazily into a field cache, which the setter
 * replaces and ClearCache drops. Validate brackets its checks between validation.Start(this) and
 * validation.Finish(this), reporting missing or wrong entries and any exception to the Validation
 * object instead of throwing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
   /// <summary>
   /// Halftone dictionary whose HalftoneType must be 10 and which needs the Xsquare and Ysquare
   /// integers; it shares the transfer-function handling with Type16HalftoneElement.
   /// </summary>
   public class Type10HalftoneElement : HalftoneElement
   {
      #region Key Constants
      /// <summary>
      /// Lazily filled by the EntryTransferFunction getter, replaced by its setter and reset by
      /// ClearCache; null means not read yet or absent.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected Element mEntryTransferFunction = null;
      #endregion Key Constants
      #region Constructors
      /// <summary>
      /// Leaves the element unbound; every other constructor chains here first.
      /// </summary>
      public Type10HalftoneElement() : base()
      {
      }

      public Type10HalftoneElement(Atom atom, IndirectObject host) : this()
      {
         // A failed Assign throws, so a caller never gets an element that is not bound to the
         // given atom.
         if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
      }

      public Type10HalftoneElement(IndirectObject obj) : this()
      {
         // Binds to a whole indirect object instead of an atom inside a host; failure throws as
         // above.
         if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
      }

      /// <summary>
      /// Builds a new dictionary in the host of relation; Indirect and Direct force the flag before
      /// Create, while Default keeps what the base constructor set.
      /// </summary>
      public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
      {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }
      #endregion Constructors
      #region Clone
      public override object Clone()
      {
         // Passes the current Indirect flag along with the concrete type to Element.Clone.
         return Element.Clone<Type10HalftoneElement>(this, Indirect);
      }
      #endregion Clone
      #region ConformanceValidation
      internal override void GetRequiredEntries(List<string> entries)
      {
         // Base entries go in first; the three halftone keys are appended without any duplicate
         // filtering.
         base.GetRequiredEntries (entries);
         entries.AddRange(new string[] {
            StringTable.Get(1513009504), // HalftoneType
            StringTable.Get(1513015493), // Xsquare
            StringTable.Get(1513015511), // Ysquare
         });
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion version = base.GetEntryVersion(entry);
         // A nonzero base answer wins; otherwise the key is matched here, and an unknown key falls
         // through and returns the base's 0.
         if (version != 0) return version;
         if (entry == StringTable.Get(1512978064)) // Type
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513009504)) // HalftoneType
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015457)) // HalftoneName
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015493)) // Xsquare
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015511)) // Ysquare
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015476)) // TransferFunction
            version = PDFVersion.PDF10;
         return version;
      }

      public override void Validate(Validation validation)
      {
         try
         {
            // The finally block still runs on this early return, so ValidationContext is cleared
            // and Finish is called even when Start declines the element.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            // Set for the duration of the checks so nested reads can report through it; the
            // finally resets it to null.
            ValidationContext = validation;
            validation.Start(StringTable.Get(1512978064)); // Type
            string type = EntryType;
            // An absent Type passes because it is implied; only a present, different value is
            // reported.
            if (type != null && type != StringTable.Get(1513008755)) // Halftone // implied
               validation.ReportIncorrectEntryValue(type);
            validation.Start(StringTable.Get(1513009504)); // HalftoneType
            // This switch reports absence only; the value check below is guarded by a null test,
            // so a missing HalftoneType produces a single report.
            switch (EntryHalftoneType)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
            }
            if (EntryHalftoneType != null)
               switch (EntryHalftoneType.Value)
               {
                  case 10: // required
                     break;
                  // Any other number, for example 16, is reported using its ToString text.
                  default:
                     validation.ReportIncorrectEntryValue(EntryHalftoneType.ToString());
                     break;
               }
            validation.Start(StringTable.Get(1513015457)); // HalftoneName
            switch (EntryHalftoneName)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015493)); // Xsquare
            // Presence is the only test; zero or negative values pass without a report.
            switch (EntryXsquare)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015511)); // Ysquare
            switch (EntryYsquare)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015476)); // TransferFunction
            // The entry may be a name or a function; a name must match the one compared below, and
            // the element is then validated in either form.
            Element w = EntryTransferFunction;
            if (w != null && w.Atom is NameAtom)
            {
               string name = ((NameAtom)w.Atom).Text;
               if (name != null && name != StringTable.Get(1512983572)) // Identity
                  validation.ReportIncorrectEntryValue(name);
            }
            // Runs for both the name-wrapped element and a FunctionElement.
            if (w != null) w.Validate(validation);
         }
         catch (Exception e)
         {
            // Any exception from the entry reads is recorded against this element, so Validate
            // itself does not throw from inside the try.
            validation.ReportException(this, e);
         }
         finally
         {
            // Cleared before Finish, which keeps the context from leaking into later property
            // reads.
            ValidationContext = null;
            validation.Finish(this);
         }
      }
      #endregion ConformanceValidation
      #region Entries
      /// <summary>
      /// Read and written as a string through GetString and SetString, not as a name.
      /// </summary>
      public string EntryHalftoneName
      {
         get
         {
            return GetString(StringTable.Get(1513015457));
         }
         set
         {
            SetString(StringTable.Get(1513015457), value);
         }
      }

      /// <summary>
      /// Null when the key is absent; the number is returned as an int? with no range check.
      /// </summary>
      public int? EntryXsquare
      {
         get
         {
            return GetNum(StringTable.Get(1513015493));
         }
         set
         {
            SetNum(StringTable.Get(1513015493), value);
         }
      }

      public int? EntryYsquare
      {
         get
         {
            return GetNum(StringTable.Get(1513015511));
         }
         set
         {
            SetNum(StringTable.Get(1513015511), value);
         }
      }

      /// <summary>
      /// Holds either a plain Element around a name or a FunctionElement, depending on what the
      /// stored value resolves to.
      /// </summary>
      public Element EntryTransferFunction
      {
         get
         {
            // A null result is not cached, so a missing key is looked up again on every get.
            if (mEntryTransferFunction == null)
            {
               Atom atom1 = DictAtom[StringTable.Get(1513015476)];
               // Resolving handles an indirect reference; the name test uses the resolved atom,
               // but the wrapper keeps the unresolved atom1.
               Atom atom2 = Host.Resolve(atom1);
               if (atom2 != null)
               {
                  // Any other resolved value goes through GetElement with the autodetect factory,
                  // typed as FunctionElement.
                  if (atom2 is NameAtom) mEntryTransferFunction = new Element(atom1, Host);
                  else mEntryTransferFunction = GetElement<FunctionElement>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryTransferFunction;
         }
         set
         {
            // A name-backed value and any non-function value use the generic SetElement, a
            // FunctionElement uses the typed overload, and null passes a null factory and value;
            // each branch stores the result in the cache.
            if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value);
            else if (value is FunctionElement) mEntryTransferFunction = SetElement(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else if (value != null) mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value);
            else mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, null, null);
         }
      }
      #endregion Entries
      #region Utility
      public override void ClearCache()
      {
         // Base caches are cleared first; dropping the field makes the next get read the
         // dictionary again.
         base.ClearCache();
         mEntryTransferFunction = null;
      }
      #endregion Utility
   }

   /// <summary>
   /// Halftone dictionary whose HalftoneType must be 16; it requires Width and Height, allows
   /// Width2 and Height2, and handles TransferFunction the same way as the type-10 element.
   /// </summary>
   public class Type16HalftoneElement : HalftoneElement
   {
      #region Key Constants
      /// <summary>
      /// Same lazy cache contract as the type-10 element: filled by the getter, replaced by the
      /// setter, cleared by ClearCache.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected Element mEntryTransferFunction = null;
      #endregion Key Constants
      #region Constructors
      public Type16HalftoneElement() : base()
      {
      }

      public Type16HalftoneElement(Atom atom, IndirectObject host) : this()
      {
         if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
      }

      public Type16HalftoneElement(IndirectObject obj) : this()
      {
         if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
      }

      /// <summary>
      /// Options override the Indirect flag before Create; relation supplies only the host.
      /// </summary>
      public Type16HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
      {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }
      #endregion Constructors
      #region Clone
      public override object Clone()
      {
         return Element.Clone<Type16HalftoneElement>(this, Indirect);
      }
      #endregion Clone
      #region ConformanceValidation
      internal override void GetRequiredEntries(List<string> entries)
      {
         // Appends HalftoneType, Width and Height after the base's required entries.
         base.GetRequiredEntries (entries);
         entries.AddRange(new string[] {
            StringTable.Get(1513009504), // HalftoneType
            StringTable.Get(1512975010), // Width
            StringTable.Get(1512975038), // Height
         });
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion version = base.GetEntryVersion(entry);
         // A base result other than 0 is returned unchanged; here every listed key maps to PDF10,
         // and unlisted keys give 0.
         if (version != 0) return version;
         if (entry == StringTable.Get(1512978064)) // Type
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513009504)) // HalftoneType
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015457)) // HalftoneName
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512975010)) // Width
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1512975038)) // Height
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015455)) // Width2
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015400)) // Height2
            version = PDFVersion.PDF10;
         else if (entry == StringTable.Get(1513015476)) // TransferFunction
            version = PDFVersion.PDF10;
         return version;
      }

      public override void Validate(Validation validation)
      {
         try
         {
            // As in the type-10 element, the finally runs even on this return.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(StringTable.Get(1512978064)); // Type
            string type = EntryType;
            // An absent Type is accepted; only a present, different value is reported.
            if (type != null && type != StringTable.Get(1513008755)) // Halftone // implied
               validation.ReportIncorrectEntryValue(type);
            validation.Start(StringTable.Get(1513009504)); // HalftoneType
            switch (EntryHalftoneType)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
            }
            if (EntryHalftoneType != null)
               switch (EntryHalftoneType.Value)
               {
                  // Only 16 passes; a dictionary carrying 10 is reported here as an incorrect
                  // value.
                  case 16: // required
                     break;
                  default:
                     validation.ReportIncorrectEntryValue(EntryHalftoneType.ToString());
                     break;
               }
            validation.Start(StringTable.Get(1513015457)); // HalftoneName
            switch (EntryHalftoneName)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1512975010)); // Width
            // Width and Height are only checked for presence, with no range test.
            switch (EntryWidth)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
               default:
                  break;
            }
            validation.Start(StringTable.Get(1512975038)); // Height
            switch (EntryHeight)
            {
               case null: // required
                  validation.ReportMissingRequiredEntry(); break;
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015455)); // Width2
            // Width2 and Height2 are checked on their own, so either may appear without the other
            // and no report is made.
            switch (EntryWidth2)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015400)); // Height2
            switch (EntryHeight2)
            {
               case null: // optional
               default:
                  break;
            }
            validation.Start(StringTable.Get(1513015476)); // TransferFunction
            // A name value must match the one compared below, and the element is validated whether
            // it is a name or a function.
            Element w = EntryTransferFunction;
            if (w != null && w.Atom is NameAtom)
            {
               string name = ((NameAtom)w.Atom).Text;
               if (name != null && name != StringTable.Get(1512983572)) // Identity
                  validation.ReportIncorrectEntryValue(name);
            }
            if (w != null) w.Validate(validation);
         }
         catch (Exception e)
         {
            // Exceptions are recorded rather than rethrown; the finally still clears the context
            // and calls Finish.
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
      public string EntryHalftoneName
      {
         get
         {
            return GetString(StringTable.Get(1513015457));
         }
         set
         {
            SetString(StringTable.Get(1513015457), value);
         }
      }

      /// <summary>
      /// Null when the key is absent; the value is an int? read with GetNum.
      /// </summary>
      public int? EntryWidth
      {
         get
         {
            return GetNum(StringTable.Get(1512975010));
         }
         set
         {
            SetNum(StringTable.Get(1512975010), value);
         }
      }

      public int? EntryHeight
      {
         get
         {
            return GetNum(StringTable.Get(1512975038));
         }
         set
         {
            SetNum(StringTable.Get(1512975038), value);
         }
      }

      /// <summary>
      /// Optional second width; null when absent.
      /// </summary>
      public int? EntryWidth2
      {
         get
         {
            return GetNum(StringTable.Get(1513015455));
         }
         set
         {
            SetNum(StringTable.Get(1513015455), value);
         }
      }

      public int? EntryHeight2
      {
         get
         {
            return GetNum(StringTable.Get(1513015400));
         }
         set
         {
            SetNum(StringTable.Get(1513015400), value);
         }
      }

      /// <summary>
      /// The getter resolves the raw atom, wraps a name in a plain Element, and otherwise fetches a
      /// FunctionElement with the autodetect factory; a null result is not cached.
      /// </summary>
      public Element EntryTransferFunction
      {
         get
         {
            if (mEntryTransferFunction == null)
            {
               Atom atom1 = DictAtom[StringTable.Get(1513015476)];
               Atom atom2 = Host.Resolve(atom1);
               if (atom2 != null)
               {
                  if (atom2 is NameAtom) mEntryTransferFunction = new Element(atom1, Host);
                  else mEntryTransferFunction = GetElement<FunctionElement>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryTransferFunction;
         }
         set
         {
            // The setter branches on name, FunctionElement, other element or null, and always
            // caches what SetElement returns.
            if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value);
            else if (value is FunctionElement) mEntryTransferFunction = SetElement(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else if (value != null) mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, ElementFactories.AutodetectFactory, value);
            else mEntryTransferFunction = SetElement<Element>(StringTable.Get(1513015476), false, null, null);
         }
      }
      #endregion Entries
      #region Utility
      public override void ClearCache()
      {
         // Drops the cached transfer function after the base caches, so the next read goes back to
         // the dictionary.
         base.ClearCache();
         mEntryTransferFunction = null;
      }
      #endregion Utility
   }
}
