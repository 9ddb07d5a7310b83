using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
   /// <summary>
   /// Element representing a navigation node dictionary.
   /// </summary>
   public class NavigationNodeElement : Element {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ActionElement mEntryNA;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ActionElement mEntryPA;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryNext;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPrev;
      /// <summary>
      /// Unlike the other elements here, this constructor leaves the indirect flag at the base
      /// default.
      /// </summary>
      public NavigationNodeElement() : base() { }
      public NavigationNodeElement(Atom atom,IndirectObject host)
         : this() {
         if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
      }
      public NavigationNodeElement(IndirectObject obj)
         : this() {
         if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
      }
      public NavigationNodeElement(Element relation,CreationOptions options = CreationOptions.Default)
         : this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override bool Assign(Atom atom,IndirectObject host) {
         // Assignment fails unless the atom is a dictionary, so the constructors taking an atom or
         // object throw for anything else.
         return base.Assign(atom,host) && Atom is DictAtom;
      }

      /// <summary>
      /// Creates and returns an identical copy of the current NavigationNodeElement.
      /// </summary>
      public override Object Clone() {
         return Clone<NavigationNodeElement>(this,Indirect);
      }

      /// <summary>
      /// Gets the version of P-DF required to support the specified entry.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion ret = base.GetEntryVersion(entry);
         if (ret != PDFVersion.None) return ret;
         // Every entry of a navigation node is reported as available from version 1.0.
         if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
         if (entry == am.bkj(1513011822)) return PDFVersion.PDF10;
         if (entry == am.bkj(1513008478)) return PDFVersion.PDF10;
         if (entry == am.bkj(1512993277)) return PDFVersion.PDF10;
         if (entry == am.bkj(1512997266)) return PDFVersion.PDF10;
         if (entry == am.bkj(1513007011)) return PDFVersion.PDF10;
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
            validation.Start(am.bkj(1512978064));
            {
               String str = EntryType;
               // The type entry is optional; only a present value other than the expected name is
               // reported.
               if (str != am.bkj(1513012335))
                  if (str != null) validation.ReportIncorrectEntryValue(str);
            }
            validation.Start(am.bkj(1513011822));
            {
               ActionElement ele = EntryNA;
               // Actions are created by autodetection, so validation runs on whatever action
               // subtype was detected.
               if (ele != null) ele.Validate(validation);
            }
            validation.Start(am.bkj(1513008478));
            {
               ActionElement ele = EntryPA;
               if (ele != null) ele.Validate(validation);
            }
            validation.Start(am.bkj(1512993277));
            {
               NavigationNodeElement ele = EntryNext;
               // Next and previous nodes are validated recursively; a cycle between them depends
               // on Start returning false for an element already being validated.
               if (ele != null) ele.Validate(validation);
            }
            validation.Start(am.bkj(1512997266));
            {
               NavigationNodeElement ele = EntryPrev;
               if (ele != null) ele.Validate(validation);
            }
            validation.Start(am.bkj(1513007011));
            {
               // The duration is only read here, so a value that cannot be read as a number
               // surfaces as an exception and is reported by the catch block.
               double? d = EntryDur;
            }
         }
         catch (Exception err) {
            // Exceptions from any entry are recorded against this node instead of propagating.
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
      /// Gets or sets an action to be performed when this navigation node is the active node in a presentation.
      /// </summary>
      public ActionElement EntryNA {
         get {
            // Action wrappers are built by autodetection on first access and cached until
            // ClearCache or the setter.
            if (mEntryNA == null) mEntryNA = GetElement<ActionElement>(am.bkj(1513011822),false,ElementFactories.AutodetectFactory);
            return mEntryNA;
         }
         set {
            mEntryNA = SetElement<ActionElement>(am.bkj(1513011822),false,ElementFactories.AutodetectFactory,value);
         }
      }
      /// <summary>
      /// Gets or sets an action to be performed when this navigation node is the previous node to be traversed in a presentation.
      /// </summary>
      public ActionElement EntryPA {
         get {
            if (mEntryPA == null) mEntryPA = GetElement<ActionElement>(am.bkj(1513008478),false,ElementFactories.AutodetectFactory);
            return mEntryPA;
         }
         set {
            mEntryPA = SetElement<ActionElement>(am.bkj(1513008478),false,ElementFactories.AutodetectFactory,value);
         }
      }
      /// <summary>
      /// Gets or sets the next navigation node to be traversed in a presentation.
      /// </summary>
      public NavigationNodeElement EntryNext {
         get {
            // No factory is given, so the linked node is wrapped directly as a navigation node.
            if (mEntryNext == null) mEntryNext = GetElement<NavigationNodeElement>(am.bkj(1512993277),false,null);
            return mEntryNext;
         }
         set {
            mEntryNext = SetElement<NavigationNodeElement>(am.bkj(1512993277),false,null,value);
         }
      }
      /// <summary>
      /// Gets or sets the previous navigation node to be traversed in a presentation.
      /// </summary>
      public NavigationNodeElement EntryPrev {
         get {
            if (mEntryPrev == null) mEntryPrev = GetElement<NavigationNodeElement>(am.bkj(1512997266),false,null);
            return mEntryPrev;
         }
         set {
            mEntryPrev = SetElement<NavigationNodeElement>(am.bkj(1512997266),false,null,value);
         }
      }
      /// <summary>
      /// Gets or sets the duration, in seconds, that this node is displayed before the next node is automatically displayed.
      /// </summary>
      public double? EntryDur {
         get {
            // Null means the entry is absent or cannot be read as a number.
            return GetReal(am.bkj(1513007011));
         }
         set {
            SetReal(am.bkj(1513007011),value);
         }
      }
#endregion
      /// <summary>
      /// Clears caches held by entries.
      /// </summary>
      public override void ClearCache() {
         base.ClearCache();
         // All four cached wrappers are dropped so later reads reflect the current dictionary.
         mEntryNA = null;
         mEntryPA = null;
         mEntryNext = null;
         mEntryPrev = null;
      }
   }
}
