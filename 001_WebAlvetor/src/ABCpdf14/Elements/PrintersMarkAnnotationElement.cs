/*
 * Wraps a printer's mark annotation dictionary, whose entries are Subtype and the mark name MN.
 * Validate requires Subtype to be PrinterMark and reports a missing or different value. MN is only
 * read, inside the same try, so an exception from that read is reported against this element. The
 * class caches nothing of its own, so both properties go to the dictionary on every access.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
        /// <summary>
        /// New instances are indirect unless the relation constructor is given
        /// CreationOptions.Direct.
        /// </summary>
        public class PrintersMarkAnnotationElement : AnnotationElement
        {
                public PrintersMarkAnnotationElement()
                    : base()
                {
                        // The default the other constructors start from; the relation constructor
                        // can override it.
                        Indirect = true;
                }
                public PrintersMarkAnnotationElement(Atom atom, IndirectObject host)
                        : this()
                {
                        // A false Assign ends construction with ArgumentException.
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public PrintersMarkAnnotationElement(IndirectObject obj)
                        : this()
                {
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
                {
                        // Only Indirect or Direct change the flag; Default keeps it. relation must
                        // not be null, because its Host is read below.
                        if (options == CreationOptions.Indirect)
                        {
                                this.Indirect = true;
                        }
                        if (options == CreationOptions.Direct)
                        {
                                this.Indirect = false;
                        }
                        Create(relation.Host);
                }
                public override object Clone()
                {
                        return Element.Clone<PrintersMarkAnnotationElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        // Subtype is the only entry added to the base list of required entries.
                        entries.AddRange(new string[] { "Subtype" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        // The base answer wins unless it is None; Subtype and MN report PDF10, and
                        // other names stay None.
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Subtype":
                                case "MN":
                                        v = PDFVersion.PDF10;
                                        break;
                        }
                        return v;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                // If Start refuses, the finally still clears the context and calls
                                // Finish(this).
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                ValidationContext = validation;
                                string s;
                                validation.Start("Subtype");
                                s = EntrySubtype;
                                // Null is reported once as missing; any non-null value other than
                                // PrinterMark is reported by value.
                                if (s==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                switch (s)
                                {
                                        case "PrinterMark":
                                                break;
                                        default:
                                                if (s!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(s);
                                                }
                                                break;
                                }
                                validation.Start("MN");
                                // Read for the read alone; the value is not compared with
                                // anything.
                                string mN = EntryMN;
                        }
                        catch (Exception x)
                        {
                                // An exception from any read above is reported against this
                                // element instead of escaping.
                                validation.ReportException(this,x);
                        }
                        finally
                        {
                                // Always clears the context before Finish(this).
                                ValidationContext = null;
                                validation.Finish(this);
                        }
                }
                /// <summary>
                /// (Required) An arbitrary string identifying the mark.
                ///     
                ///     Name
                /// </summary>
                public string EntryMN
                {
                        get
                        {
                                // Read and written straight through as a name, with no cache.
                                return GetName("MN");
                        }
                        set
                        {
                                SetName("MN", value);
                        }
                }
                public override void ClearCache()
                {
                        // Only the base cache is cleared, because this class keeps no cached
                        // fields.
                        base.ClearCache();
                }
        }
}
