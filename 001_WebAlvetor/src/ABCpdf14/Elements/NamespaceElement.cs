/*
 * Wraps a namespace dictionary and accepts only dictionary atoms. The namespace string is the one
 * required entry. The schema file specification and role map are read on first access into cached
 * fields, which ClearCache drops so later reads rebuild them. Validate checks the type against one
 * accepted name, reports a missing namespace, and validates the schema and role map recursively
 * when present. All four entries it knows report version 2.0.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

   /// <summary>
   /// Class representing a namespace dictionary.
   /// </summary>
   public class NamespaceElement : Element {
      /// <summary>
      /// Null until EntrySchema is read or set; ClearCache resets it.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntrySchema;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryRoleMapNS;
      /// <summary>
      /// Namespace dictionaries default to indirect objects unless the relation constructor's
      /// options say Direct.
      /// </summary>
      public NamespaceElement() : base() { Indirect = true; }
      public NamespaceElement(Atom atom,IndirectObject host) : this() { if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882)); }
      public NamespaceElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
      public NamespaceElement(Element relation,CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true;  if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

      public override bool Assign(Atom atom,IndirectObject host) {
         // The base runs first so Atom is set before the check; a non-dictionary atom fails here
         // even after a successful base bind, so the atom constructor throws.
         return base.Assign(atom,host) && Atom is DictAtom;
      }

      /// <summary>
      /// Creates and returns an identical copy of the current NamespaceElement.
      /// </summary>
      public override Object Clone() {
         // The copy keeps this element's current Indirect setting.
         return Clone<NamespaceElement>(this,Indirect);
      }

      internal override void GetRequiredEntries(List<String> entries) {
         base.GetRequiredEntries(entries);
         // Only the namespace key is added as required; the type, schema and role map entries are
         // optional.
         entries.AddRange(new String[] { am.bkj(1512991429) });
      }

      /// <summary>
      /// Gets the version of P-DF required to support the specified entry.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion ret = base.GetEntryVersion(entry);
         // Keys the base class knows keep its answer; the four keys handled here all report
         // version 2.0.
         if (ret != PDFVersion.None) return ret;
         if (entry == am.bkj(1512978064)) return PDFVersion.PDF20;
         if (entry == am.bkj(1512991429)) return PDFVersion.PDF20;
         if (entry == am.bkj(1512991848)) return PDFVersion.PDF20;
         if (entry == am.bkj(1513007043)) return PDFVersion.PDF20;
         return PDFVersion.None;
      }

      /// <summary>
      /// Checks for compliance with the P-DF standard.
      /// </summary>
      public override void Validate(Validation validation) {
         try {
            // A return here still reaches the finally block, so Finish runs for every Start.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkj(1512978064));
            {
               String str = EntryType;
               // An absent type is not reported; only a present value other than the expected name
               // is.
               if (str != am.bkj(1513007059))
                  if (str != null) validation.ReportIncorrectEntryValue(str);
            }
            validation.Start(am.bkj(1512991429));
            {
               // The namespace is the one required entry, so only its absence is reported here.
               if (EntryNS == null) validation.ReportMissingRequiredEntry();
            }
            validation.Start(am.bkj(1512991848));
            {
               FileSpecificationElement ele = EntrySchema;
               // The schema is validated recursively with the same Validation when present.
               if (ele != null) ele.Validate(validation);
            }
            validation.Start(am.bkj(1513007043));
            {
               Element ele = EntryRoleMapNS;
               if (ele != null) ele.Validate(validation);
            }
         }
         catch (Exception err) {
            validation.ReportException(this,err);
         }
         finally {
            ValidationContext = null;
            validation.Finish(this);
         }
      }

#region Entries
      /// <summary>
      /// Gets or sets the type of PDF object that this dictionary describes.
      /// </summary>
      public String EntryType {
         get {
            return GetName(am.bkj(1512978064));
         }
         set {
            SetName(am.bkj(1512978064),value);
         }
      }
      /// <summary>
      /// Gets or sets the namespace.
      /// </summary>
      public String EntryNS {
         get {
            return GetString(am.bkj(1512991429));
         }
         set {
            SetString(am.bkj(1512991429),value);
         }
      }
      /// <summary>
      /// Gets or sets a stream identifying the schema for the namespace.
      /// </summary>
      public FileSpecificationElement EntrySchema {
         get {
            // The schema is built by FileSpecificationFactory on first read and cached until
            // ClearCache or the setter replaces it.
            if (mEntrySchema == null) mEntrySchema = GetElement<FileSpecificationElement>(am.bkj(1512991848),false,ElementFactories.FileSpecificationFactory);
            return mEntrySchema;
         }
         set {
            mEntrySchema = SetElement<FileSpecificationElement>(am.bkj(1512991848),false,ElementFactories.FileSpecificationFactory,value);
         }
      }
      /// <summary>
      /// Gets or sets the role map for the namespace.
      /// </summary>
      public Element EntryRoleMapNS {
         get {
            // Read as a plain Element with no factory and cached like the schema.
            if (mEntryRoleMapNS == null) mEntryRoleMapNS = GetElement<Element>(am.bkj(1513007043),true,null);
            return mEntryRoleMapNS;
         }
         set {
            mEntryRoleMapNS = SetElement<Element>(am.bkj(1513007043),true,null,value);
         }
      }
#endregion
      /// <summary>
      /// Clears caches held by entries.
      /// </summary>
      public override void ClearCache() {
         // Dropping both cached wrappers after the base clear makes the next getter calls re-read
         // the dictionary; EntryType and EntryNS read the dictionary directly each time.
         base.ClearCache();
         mEntrySchema = null;
         mEntryRoleMapNS = null;
      }
   }
}
