/*
 * Wraps one PDF dictionary and gives typed, lazily cached access to its Bounds, GCS, DCS, PDU,
 * GPTS, LPTS and PCSM entries, and checks the dictionary against the rules for its kind. Each
 * Entry property fetches its value from the base element on first read and keeps it in a protected
 * field until ClearCache drops it or the setter replaces it. Validate walks the entries in a fixed
 * order and calls validation.Start with each key before reporting on it, so every report belongs
 * to the key started last. GetRequiredEntries and GetEntryVersion extend the base class's answers,
 * and the base answer for a key takes precedence.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics;
   using WebAlvetor.ABCpdf14.Objects;

   /// <summary>
   /// A measure element whose Subtype, GCS and GPTS entries are required, while Type, Bounds, DCS,
   /// PDU, LPTS and PCSM are optional.
   /// </summary>
   public class GeospatialMeasureElement : MeasureElement
   {
      public GeospatialMeasureElement()
      {
      }

      /// <summary>
      /// Wraps an existing atom inside its host; if Assign rejects the atom, the constructor throws
      /// instead of returning a half-assigned element.
      /// </summary>
      public GeospatialMeasureElement(Atoms.Atom atom, IndirectObject host): this()
      {
         if(!Assign(atom, host))
         {
            throw new ArgumentException(am.bkj(1512992882));
         }
      }

      public GeospatialMeasureElement(IndirectObject obj): this()
      {
         if(!Assign(obj))
         {
            throw new ArgumentException(am.bkj(1512992830));
         }
      }

      /// <summary>
      /// Builds a new dictionary in the same host as relation. Only Indirect and Direct change the
      /// Indirect flag, so Default keeps the value the parameterless constructor left. A null
      /// relation throws NullReferenceException when Host is read.
      /// </summary>
      public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default): this()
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
         return Element.Clone<GeospatialMeasureElement>(this, this.Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries)
      {
         base.GetRequiredEntries(entries);
         // Appends the three keys that Validate reports as missing when absent: Subtype, GCS and
         // GPTS. The base class's keys stay first in the list.
         entries.AddRange(new string[]{am.bkj(1512964490), am.bkj(1513007186), am.bkj(1513007144)});
      }

      public override PDFVersion GetEntryVersion(string entry)
      {
         PDFVersion a = base.GetEntryVersion(entry);
         // A non-None answer from the base class wins, so keys it already knows keep its version;
         // this class's keys are checked only after that. An unknown key falls through to the
         // final return of a, which is None at that point.
         if(a!=PDFVersion.None)
         {
            return a;
         }
         if(entry==am.bkj(1512978064))
         {
            return PDFVersion.PDF10;
         }
         // Subtype, Bounds, GCS, DCS, PDU, GPTS and LPTS all map to PDF17Extension3; only the Type
         // key maps to PDF10.
         if(entry==am.bkj(1512964490))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007113))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007186))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007130))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007120))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007144))
         {
            return PDFVersion.PDF17Extension3;
         }
         if(entry==am.bkj(1513007143))
         {
            return PDFVersion.PDF17Extension3;
         }
         // PCSM is the only entry here that needs PDF20.
         if(entry==am.bkj(1513007154))
         {
            return PDFVersion.PDF20;
         }
         return a;
      }

      public override void Validate(Validation validation)
      {
         try
         {
            // When Start declines this element, the early return still runs the finally block, so
            // Finish is called and ValidationContext is reset on that path too.
            if(!validation.Start(((Element)this)))
            {
               return;
            }
            base.Validate(validation);
            // This is set after base.Validate returns. It is then handed to each array wrapper
            // below and cleared in the outer finally.
            base.ValidationContext=validation;
            validation.Start(am.bkj(1512978064));
            string a = this.EntryType;
            // Type is optional. A null value passes silently, and only a present value that
            // differs from the expected name is reported.
            if(a!=am.bkj(1513008052))
            {
               if(a!=null)
               {
                  validation.ReportIncorrectEntryValue(a);
               }
            }
            validation.Start(am.bkj(1512964490));
            string b = this.EntrySubtype;
            // A missing Subtype gets only the missing-entry report, because the value check below
            // skips null. A present but wrong name gets only the incorrect-value report.
            if(b==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            if(b!=am.bkj(1512998134))
            {
               if(b!=null)
               {
                  validation.ReportIncorrectEntryValue(b);
               }
            }
            validation.Start(am.bkj(1513007113));
            IList<double> c = this.EntryBounds;
            if(c!=null)
            {
               int d = c.Count;
               // Each item is read while the array wrapper holds this validation's context. The
               // finally block clears that context even if a read throws, and the outer catch then
               // reports the exception against this element.
               try
               {
                  this.mEntryBounds.ValidationContext=base.ValidationContext;
                  for(int e = 0; e<d; e ++)
                  {
                     double f = c[e];
                  }
               }
               finally
               {
                  this.mEntryBounds.ValidationContext=null;
               }
            }
            validation.Start(am.bkj(1513007186));
            ProjectedCoordinateSystemElement g = this.EntryGCS;
            // GCS is required. When present, it is validated recursively with the same Validation
            // object, so its reports join this one's.
            if(g==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            if(g!=null)
            {
               g.Validate(validation);
            }
            validation.Start(am.bkj(1513007130));
            // DCS has the same type as GCS but is optional, so only a present value is validated.
            ProjectedCoordinateSystemElement h = this.EntryDCS;
            if(h!=null)
            {
               h.Validate(validation);
            }
            validation.Start(am.bkj(1513007120));
            IList<string> i = this.EntryPDU;
            if(i!=null)
            {
               int j = i.Count;
               // PDU must hold exactly 3 names. A wrong count is reported, but every item is still
               // checked: a 4-item array gets ReportIncorrectNumberOfEntries(3, 4) and then a
               // value report for each unaccepted item.
               if(j!=3)
               {
                  validation.ReportIncorrectNumberOfEntries(3, j);
               }
               try
               {
                  this.mEntryPDU.ValidationContext=base.ValidationContext;
                  for(int k = 0; k<j; k ++)
                  {
                     string l = i[k];
                     // Sixteen names are accepted: ".", "A", "M" and thirteen more. A null item
                     // matches none of them, but the inner null test skips it without a report.
                     if(l!="." && l!="A" && l!="M"
                        && l!=am.bkj(1513007598)
                        && l!=am.bkj(1513010832)
                        && l!=am.bkj(1513007591)
                        && l!=am.bkj(1512994801)
                        && l!=am.bkj(1513007612)
                        && l!=am.bkj(1513007605)
                        && l!=am.bkj(1513007552)
                        && l!=am.bkj(1513007583)
                        && l!=am.bkj(1513007530)
                        && l!=am.bkj(1513007521)
                        && l!=am.bkj(1513007551)
                        && l!=am.bkj(1513007541)
                        && l!=am.bkj(1513007491))
                     {
                        if(l!=null)
                        {
                           validation.ReportIncorrectEntryValue(l);
                        }
                     }
                  }
               }
               finally
               {
                  this.mEntryPDU.ValidationContext=null;
               }
            }
            validation.Start(am.bkj(1513007144));
            IList<double> m = this.EntryGPTS;
            // GPTS is required, but unlike PDU and PCSM its item count is not checked.
            if(m==null)
            {
               validation.ReportMissingRequiredEntry();
            }
            if(m!=null)
            {
               int n = m.Count;
               try
               {
                  this.mEntryGPTS.ValidationContext=base.ValidationContext;
                  for(int o = 0; o<n; o ++)
                  {
                     double p = m[o];
                  }
               }
               finally
               {
                  this.mEntryGPTS.ValidationContext=null;
               }
            }
            validation.Start(am.bkj(1513007143));
            IList<double> q = this.EntryLPTS;
            if(q!=null)
            {
               int r = q.Count;
               try
               {
                  this.mEntryLPTS.ValidationContext=base.ValidationContext;
                  for(int s = 0; s<r; s ++)
                  {
                     double t = q[s];
                  }
               }
               finally
               {
                  this.mEntryLPTS.ValidationContext=null;
               }
            }
            validation.Start(am.bkj(1513007154));
            IList<double> u = this.EntryPCSM;
            if(u!=null)
            {
               int v = u.Count;
               // PCSM must hold exactly 12 numbers. For example, 6 items produce
               // ReportIncorrectNumberOfEntries(12, 6), and the items are still read afterwards.
               if(v!=12)
               {
                  validation.ReportIncorrectNumberOfEntries(12, v);
               }
               try
               {
                  this.mEntryPCSM.ValidationContext=base.ValidationContext;
                  for(int w = 0; w<v; w ++)
                  {
                     double x = u[w];
                  }
               }
               finally
               {
                  this.mEntryPCSM.ValidationContext=null;
               }
            }
         }
         catch(Exception y)
         {
            // Any exception from the checks above, including one from a nested Validate call, is
            // reported against this element instead of escaping from Validate.
            validation.ReportException(((Element)this), y);
         }
         finally
         {
            base.ValidationContext=null;
            validation.Finish(((Element)this));
         }
      }

      /// <summary>
      /// Cache for EntryBounds. Null means either not yet read or absent from the dictionary, so an
      /// absent entry is looked up again on every get.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryBounds;

      public IList<double> EntryBounds
      {
         get
         {
            if(this.mEntryBounds==null)
            {
               this.mEntryBounds = base.GetAtomicArrayElement<double>(am.bkj(1513007113), false, AtomicTypes.Numbers);
            }
            return this.mEntryBounds;
         }
         set
         {
            // The current cache is passed to SetAtomicArrayElement, and whatever that call returns
            // becomes the new cache.
            this.mEntryBounds = base.SetAtomicArrayElement<double>(am.bkj(1513007113), AtomicTypes.Numbers, this.mEntryBounds, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected ProjectedCoordinateSystemElement mEntryGCS;

      public ProjectedCoordinateSystemElement EntryGCS
      {
         get
         {
            if(this.mEntryGCS==null)
            {
               // GCS and DCS share the ProjectedCoordinateSystemElement type and differ only in
               // the key they read.
               this.mEntryGCS = base.GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007186), false, null);
            }
            return this.mEntryGCS;
         }
         set
         {
            this.mEntryGCS = base.SetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007186), false, null, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected ProjectedCoordinateSystemElement mEntryDCS;

      public ProjectedCoordinateSystemElement EntryDCS
      {
         get
         {
            if(this.mEntryDCS==null)
            {
               this.mEntryDCS = base.GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007130), false, null);
            }
            return this.mEntryDCS;
         }
         set
         {
            this.mEntryDCS = base.SetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007130), false, null, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<string> mEntryPDU;

      public IList<string> EntryPDU
      {
         get
         {
            if(this.mEntryPDU==null)
            {
               // PDU items are fetched as names rather than numbers, which is why Validate
               // compares them as strings.
               this.mEntryPDU = base.GetAtomicArrayElement<string>(am.bkj(1513007120), false, AtomicTypes.Names);
            }
            return this.mEntryPDU;
         }
         set
         {
            this.mEntryPDU = base.SetAtomicArrayElement<string>(am.bkj(1513007120), AtomicTypes.Names, this.mEntryPDU, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryGPTS;

      public IList<double> EntryGPTS
      {
         get
         {
            if(this.mEntryGPTS==null)
            {
               this.mEntryGPTS = base.GetAtomicArrayElement<double>(am.bkj(1513007144), false, AtomicTypes.Numbers);
            }
            return this.mEntryGPTS;
         }
         set
         {
            this.mEntryGPTS = base.SetAtomicArrayElement<double>(am.bkj(1513007144), AtomicTypes.Numbers, this.mEntryGPTS, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryLPTS;

      public IList<double> EntryLPTS
      {
         get
         {
            if(this.mEntryLPTS==null)
            {
               this.mEntryLPTS = base.GetAtomicArrayElement<double>(am.bkj(1513007143), false, AtomicTypes.Numbers);
            }
            return this.mEntryLPTS;
         }
         set
         {
            this.mEntryLPTS = base.SetAtomicArrayElement<double>(am.bkj(1513007143), AtomicTypes.Numbers, this.mEntryLPTS, value);
         }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryPCSM;

      public IList<double> EntryPCSM
      {
         get
         {
            if(this.mEntryPCSM==null)
            {
               this.mEntryPCSM = base.GetAtomicArrayElement<double>(am.bkj(1513007154), false, AtomicTypes.Numbers);
            }
            return this.mEntryPCSM;
         }
         set
         {
            this.mEntryPCSM = base.SetAtomicArrayElement<double>(am.bkj(1513007154), AtomicTypes.Numbers, this.mEntryPCSM, value);
         }
      }

      public override void ClearCache()
      {
         base.ClearCache();
         // Dropping every cached wrapper makes the next get of each property read the dictionary
         // again. Any new Entry property needs its field reset here too.
         this.mEntryBounds = null;
         this.mEntryGCS = null;
         this.mEntryDCS = null;
         this.mEntryPDU = null;
         this.mEntryGPTS = null;
         this.mEntryLPTS = null;
         this.mEntryPCSM = null;
      }
   }
}
