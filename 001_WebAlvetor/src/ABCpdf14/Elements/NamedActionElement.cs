/*
 * Wraps an action dictionary for a named action. Two keys are listed as required and both count as
 * version 1.0. Validate reports each one if it is missing, and otherwise checks its value: EntryS
 * against one accepted name, EntryN against four. Every problem goes to the shared Validation
 * object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

   /// <summary>
   /// Class representing a named P-DF action dictionary.
   /// </summary>
   public class NamedActionElement : ActionElement {
      public NamedActionElement() : base() { }
      /// <summary>
      /// Both binding constructors throw ArgumentException when Assign rejects the input, so no
      /// unbound instance escapes.
      /// </summary>
      public NamedActionElement(Atom atom,IndirectObject host) : this() { if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882)); }
      public NamedActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
      /// <summary>
      /// CreationOptions.Default leaves Indirect as the base constructor set it.
      /// </summary>
      public NamedActionElement(Element relation,CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true;  if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

      /// <summary>
      /// Creates and returns an identical copy of the current NamedActionElement.
      /// </summary>
      public override Object Clone() {
         // The copy keeps this element's current Indirect setting.
         return Clone<NamedActionElement>(this,Indirect);
      }

      internal override void GetRequiredEntries(List<String> entries) {
         base.GetRequiredEntries(entries);
         // Appends this class's two required keys after whatever the base class adds.
         entries.AddRange(new String[] { am.bkj(1512988249),am.bkj(1512993842) });
      }

      /// <summary>
      /// Gets the version of P-DF required to support the specified entry.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion ret = base.GetEntryVersion(entry);
         if (ret != PDFVersion.None) return ret;
         if (entry == am.bkj(1512988249)) return PDFVersion.PDF10;
         if (entry == am.bkj(1512993842)) return PDFVersion.PDF10;
         return PDFVersion.None;
      }

      /// <summary>
      /// Checks for compliance with the P-DF standard.
      /// </summary>
      public override void Validate(Validation validation) {
         try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkj(1512988249));
            {
               String str = EntryS;
               // A null value is reported once as missing; the null guard below keeps it from also
               // being reported as a wrong value.
               if (str == null) validation.ReportMissingRequiredEntry();
               if (str != am.bkj(1512993183))
                  if (str != null) validation.ReportIncorrectEntryValue(str);
            }
            validation.Start(am.bkj(1512993842));
            {
               String str = EntryN;
               if (str == null) validation.ReportMissingRequiredEntry();
               // Any value outside the four accepted names is reported; null was already reported
               // as missing.
               if ( str != am.bkj(1513006598) && str != am.bkj(1513006609) &&
                  str != am.bkj(1513007072) && str != am.bkj(1513007088))
                  if (str != null) validation.ReportIncorrectEntryValue(str);
            }
         }
         catch (Exception err) {
            // Exceptions are recorded rather than thrown, and the finally still clears the context
            // and calls Finish.
            validation.ReportException(this,err);
         }
         finally {
            ValidationContext = null;
            validation.Finish(this);
         }
      }

#region Entries
      /// <summary>
      /// Gets or sets the name of an action to be performed.
      /// </summary>
      public String EntryN {
         get {
            return GetName(am.bkj(1512993842));
         }
         set {
            SetName(am.bkj(1512993842),value);
         }
      }
#endregion

      /// <summary>
      /// Clears caches held by entries.
      /// </summary>
      public override void ClearCache() {
         // This class caches no entries of its own, so only the base caches are cleared.
         base.ClearCache();
      }
   }
}
