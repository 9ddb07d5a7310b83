/*
 * Wraps a PDF action dictionary and gives lazily cached access to its D and SD entries, checking
 * S, D and SD in Validate. D may be a name, a string or a destination dictionary, so its getter
 * picks a wrapper from the resolved atom's type and its setter picks a SetElement call from the
 * value's type. GetRequiredEntries and GetEntryVersion add this class's keys after the base
 * class's answers.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using WebAlvetor.ABCpdf14.Atoms;
   using WebAlvetor.ABCpdf14.Objects;

   public class GoToActionElement : ActionElement
   {
      public GoToActionElement()
      {
      }

      public GoToActionElement(Atom atom, IndirectObject host): this()
      {
         if(!Assign(atom, host))
         {
            throw new ArgumentException(am.bkj(1512992882));
         }
      }

      public GoToActionElement(IndirectObject obj): this()
      {
         if(!Assign(obj))
         {
            throw new ArgumentException(am.bkj(1512992830));
         }
      }

      /// <summary>
      /// Creates a new dictionary in relation's host. Only Indirect and Direct change the Indirect
      /// flag, so Default keeps the constructor's value.
      /// </summary>
      public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
      {
         if(options==CreationOptions.Indirect)
         {
            this.Indirect = true;
         }
         if(options==CreationOptions.Direct)
         {
            this.Indirect = false;
         }
         Create(((Element)relation).Host);
      }

      public override object Clone()
      {
         return Element.Clone<GoToActionElement>(this, this.Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries)
      {
         base.GetRequiredEntries(entries);
         // S and D are required. SD is optional and is listed only in GetEntryVersion and
         // Validate.
         entries.AddRange(new string[]{am.bkj(1512988249), am.bkj(1512994389)});
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion a = base.GetEntryVersion(entry);
         // A base-class answer wins. After that, S and D map to PDF10, SD maps to PDF20, and any
         // other key returns None.
         if(a!=PDFVersion.None)
         {
            return a;
         }
         if(entry==am.bkj(1512988249))
         {
            return PDFVersion.PDF10;
         }
         if(entry==am.bkj(1512994389))
         {
            return PDFVersion.PDF10;
         }
         if(entry==am.bkj(1513007513))
         {
            return PDFVersion.PDF20;
         }
         return a;
      }

      public override void Validate(Validation validation)
      {
         try
         {
            if(!validation.Start(((Element)this)))
            {
               return;
            }
            base.Validate(validation);
            base.ValidationContext=validation;
            validation.Start(am.bkj(1512988249));
            string a = this.EntryS;
            if(a==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            // S must match one specific name. A null S is reported only as missing.
            if(a!=am.bkj(1512993221))
            {
               if(a!=null)
               {
                  validation.ReportIncorrectEntryValue(a);
               }
            }
            validation.Start(am.bkj(1512994389));
            Element b = this.EntryD;
            // D is required. Name and string values get no further value check, but any non-null D
            // is validated as an element below.
            if(b==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            if(b is Element && b.Atom is NameAtom)
            {
               string c = ((NameAtom)b.Atom).Text;
            }
            if(b is Element && b.Atom is StringAtom)
            {
               string d = ((StringAtom)b.Atom).Text;
            }
            if(b is Element && b is Element)
            {
               b.Validate(validation);
            }
            validation.Start(am.bkj(1513007513));
            // SD is optional, so it is validated only when present.
            DestinationElement e = this.EntrySD;
            if(e!=null)
            {
               e.Validate(validation);
            }
         }
         catch(Exception f)
         {
            validation.ReportException(((Element)this), f);
         }
         finally
         {
            base.ValidationContext=null;
            validation.Finish(((Element)this));
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryD;

      public Element EntryD
      {
         get
         {
            if(this.mEntryD==null)
            {
               // Resolving through the host lets an indirect reference count by its target. For
               // example, a reference to a string gives a StringAtom in b, so D becomes a plain
               // Element built on the reference atom a.
               Atom a = this.DictAtom[am.bkj(1512994389)];
               Atom b = this.Host.Resolve(a);
               if(b!=null)
               {
                  if(b is NameAtom)
                  {
                     this.mEntryD = new Element(a, this.Host);
                  }
                  else if(b is StringAtom)
                  {
                     this.mEntryD = new Element(a, this.Host);
                  }
                  else
                  {
                     // Anything that is not a name or a string is read as a DestinationElement
                     // through AutodetectFactory. An absent D leaves the cache null, so it is
                     // looked up again on the next get.
                     this.mEntryD = base.GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
                  }
               }
            }
            return this.mEntryD;
         }
         set
         {
            if(value is Element && value.Atom is NameAtom)
            {
               this.mEntryD = base.SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
            }
            else if(value is Element && value.Atom is StringAtom)
            {
               this.mEntryD = base.SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
            }
            else if(value is DestinationElement)
            {
               // A DestinationElement also goes through AutodetectFactory here, so every non-null
               // branch of this setter passes that factory. Only null uses none.
               this.mEntryD = base.SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
            }
            else if(value!=null)
            {
               this.mEntryD = base.SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
            }
            else
            {
               this.mEntryD = base.SetElement<Element>(am.bkj(1512994389), false, null, null);
            }
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected DestinationElement mEntrySD;

      public DestinationElement EntrySD
      {
         get
         {
            if(this.mEntrySD==null)
            {
               this.mEntrySD = base.GetElement<DestinationElement>(am.bkj(1513007513), false, null);
            }
            return this.mEntrySD;
         }
         set
         {
            this.mEntrySD = base.SetElement<DestinationElement>(am.bkj(1513007513), false, null, value);
         }
      }

      public override void ClearCache()
      {
         base.ClearCache();
         // Clearing both caches makes EntryD and EntrySD read the dictionary again on their next
         // get.
         this.mEntryD = null;
         this.mEntrySD = null;
      }
   }
}
