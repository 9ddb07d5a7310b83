/*
 * Wraps a PDF action dictionary and reads, writes and checks its S, TA and V entries. EntryS comes
 * from ActionElement, while EntryTA and EntryV are fetched lazily and kept in protected fields
 * until ClearCache or a setter replaces them. V may hold a number, a name, a string or another
 * object, so its getter picks a wrapper from the resolved atom's type and its setter picks a
 * SetElement call from the value's type. Validate then checks whichever form V takes.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using WebAlvetor.ABCpdf14.Atoms;
   using WebAlvetor.ABCpdf14.Objects;

   public class GoTo3DViewActionElement : ActionElement
   {
      public GoTo3DViewActionElement()
      {
      }

      public GoTo3DViewActionElement(Atom atom, IndirectObject host): this()
      {
         if(!Assign(atom, host))
         {
            throw new ArgumentException(am.bkj(1512992882));
         }
      }

      public GoTo3DViewActionElement(IndirectObject obj): this()
      {
         if(!Assign(obj))
         {
            throw new ArgumentException(am.bkj(1512992830));
         }
      }

      /// <summary>
      /// Creates a new dictionary in relation's host. Default leaves the Indirect flag as the
      /// parameterless constructor set it, and a null relation fails when Host is read.
      /// </summary>
      public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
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
         return Element.Clone<GoTo3DViewActionElement>(this, this.Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries)
      {
         base.GetRequiredEntries(entries);
         // S, TA and V are required here, and in GetEntryVersion all three map to PDF10 when the
         // base class has no answer.
         entries.AddRange(new string[]{am.bkj(1512988249), am.bkj(1513009624), am.bkj(1512991402)});
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion a = base.GetEntryVersion(entry);
         // The base class's version takes precedence. Keys that neither class knows return None.
         if(a!=PDFVersion.None)
         {
            return a;
         }
         if(entry==am.bkj(1512988249))
         {
            return PDFVersion.PDF10;
         }
         if(entry==am.bkj(1513009624))
         {
            return PDFVersion.PDF10;
         }
         if(entry==am.bkj(1512991402))
         {
            return PDFVersion.PDF10;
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
            // S must equal one specific name. A missing S is reported only as missing, because the
            // null test below skips the value report.
            if(a!=am.bkj(1512993051))
            {
               if(a!=null)
               {
                  validation.ReportIncorrectEntryValue(a);
               }
            }
            validation.Start(am.bkj(1513009624));
            AnnotationElement aa = this.EntryTA;
            // TA is required. It is fetched through AutodetectFactory, and when present the
            // resulting annotation is validated recursively.
            if(aa==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            if(aa!=null)
            {
               aa.Validate(validation);
            }
            validation.Start(am.bkj(1512991402));
            Element ab = this.EntryV;
            if(ab is Element && ab.Atom is NumAtom)
            {
               double ac = ((NumAtom)ab.Atom).Num;
            }
            if(ab is Element && ab.Atom is NameAtom)
            {
               string ad = ((NameAtom)ab.Atom).Text;
               // A name value must be one of five accepted names, and any other name is reported.
               // Number and string values get no value check.
               if(ad!=am.bkj(1512980394))
               {
                  if(ad!=am.bkj(1512998431))
                  {
                     if(ad!=am.bkj(1512993842))
                     {
                        if(ad!=am.bkj(1512964928))
                        {
                           if(ad!=am.bkj(1512994389))
                           {
                              if(ad!=null)
                              {
                                 validation.ReportIncorrectEntryValue(ad);
                              }
                           }
                        }
                     }
                  }
               }
            }
            if(ab is Element && ab.Atom is StringAtom)
            {
               string ae = ((StringAtom)ab.Atom).Text;
            }
            // Every non-null V, whatever its form, is then validated as an element. A null V skips
            // all four branches, because "is" is false for null.
            if(ab is Element && ab is Element)
            {
               ab.Validate(validation);
            }
         }
         catch(Exception af)
         {
            validation.ReportException(((Element)this), af);
         }
         finally
         {
            base.ValidationContext=null;
            validation.Finish(((Element)this));
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AnnotationElement mEntryTA;

      public AnnotationElement EntryTA
      {
         get
         {
            if(this.mEntryTA==null)
            {
               this.mEntryTA = base.GetElement<AnnotationElement>(am.bkj(1513009624), false, ElementFactories.AutodetectFactory);
            }
            return this.mEntryTA;
         }
         set
         {
            this.mEntryTA = base.SetElement<AnnotationElement>(am.bkj(1513009624), false, ElementFactories.AutodetectFactory, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryV;

      public Element EntryV
      {
         get
         {
            if(this.mEntryV==null)
            {
               // The raw atom is resolved through the host, so an indirect reference is judged by
               // the object it points to. The plain Element wrappers below are built on the
               // unresolved atom a.
               Atom a = this.DictAtom[am.bkj(1512991402)];
               Atom b = this.Host.Resolve(a);
               if(b!=null)
               {
                  // Numbers, names and strings get a plain Element, and any other resolved type is
                  // read as a D3DViewElement. When V is absent, b is null and the cache stays
                  // null, so the next get looks again.
                  if(b is NumAtom)
                  {
                     this.mEntryV = new Element(a, this.Host);
                  }
                  else if(b is NameAtom)
                  {
                     this.mEntryV = new Element(a, this.Host);
                  }
                  else if(b is StringAtom)
                  {
                     this.mEntryV = new Element(a, this.Host);
                  }
                  else
                  {
                     this.mEntryV = base.GetElement<D3DViewElement>(am.bkj(1512991402), false, null);
                  }
               }
            }
            return this.mEntryV;
         }
         set
         {
            // Number, name and string wrappers, and any other element that is not a
            // D3DViewElement, go through SetElement<Element> with AutodetectFactory. Only a
            // D3DViewElement uses its typed overload with no factory.
            if(value is Element && value.Atom is NumAtom)
            {
               this.mEntryV = base.SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
            }
            else if(value is Element && value.Atom is NameAtom)
            {
               this.mEntryV = base.SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
            }
            else if(value is Element && value.Atom is StringAtom)
            {
               this.mEntryV = base.SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
            }
            else if(value is D3DViewElement)
            {
               this.mEntryV = base.SetElement<D3DViewElement>(am.bkj(1512991402), false, null, value as D3DViewElement);
            }
            else if(value!=null)
            {
               this.mEntryV = base.SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
            }
            else
            {
               // A null value goes through SetElement with a null factory, and the cache takes
               // whatever that call returns.
               this.mEntryV = base.SetElement<Element>(am.bkj(1512991402), false, null, null);
            }
         }
      }

      public override void ClearCache()
      {
         // After this, both EntryTA and EntryV re-read the dictionary on their next get.
         base.ClearCache();
         this.mEntryTA = null;
         this.mEntryV = null;
      }
   }
}
