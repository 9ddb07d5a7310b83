/*
 * Wraps a pop-up annotation dictionary, whose entries are Subtype, a Parent annotation and an Open
 * flag. The Parent element is cached on first read and dropped by ClearCache, while Open is read
 * from the dictionary each time. Validate requires Subtype to be Popup, reports a Parent that is
 * not an indirect object and then validates that parent too. Open is read inside the same try, so
 * an exception while reading it is reported like the others.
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
        public class PopUpAnnotationElement : AnnotationElement
        {
                /// <summary>
                /// Cached Parent annotation. Null means not yet fetched or cleared, so read it
                /// through EntryParent.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected AnnotationElement mEntryParent;
                public PopUpAnnotationElement()
                    : base()
                {
                        // The default the other constructors start from: Default options keep it,
                        // and Direct turns it off.
                        Indirect = true;
                }
                public PopUpAnnotationElement(Atom atom, IndirectObject host)
                        : this()
                {
                        // A false Assign ends construction with ArgumentException.
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public PopUpAnnotationElement(IndirectObject obj)
                        : this()
                {
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
                {
                        if (options == CreationOptions.Indirect)
                        {
                                this.Indirect = true;
                        }
                        if (options == CreationOptions.Direct)
                        {
                                this.Indirect = false;
                        }
                        // Runs after the Indirect flag is settled. A null relation throws
                        // NullReferenceException when its Host is read.
                        Create(relation.Host);
                }
                public override object Clone()
                {
                        // The copy keeps the current Indirect setting.
                        return Element.Clone<PopUpAnnotationElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        // Only Subtype is added to the base list; Parent and Open are optional
                        // here.
                        entries.AddRange(new string[] { "Subtype" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        // The base answer wins unless it is None; all three entries of this class
                        // report PDF10, and any other name stays None.
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Subtype":
                                case "Parent":
                                case "Open":
                                        v = PDFVersion.PDF10;
                                        break;
                        }
                        return v;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                // A refused Start still runs the finally, so Finish(this) and the
                                // context reset always happen.
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                ValidationContext = validation;
                                string s;
                                validation.Start("Subtype");
                                s = EntrySubtype;
                                // Null is reported once as missing; the s!=null guard keeps the
                                // switch from reporting it again as a wrong value.
                                if (s==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                switch (s)
                                {
                                        case "Popup":
                                                break;
                                        default:
                                                if (s!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(s);
                                                }
                                                break;
                                }
                                validation.Start("Parent");
                                AnnotationElement parent = EntryParent;
                                if (parent!=null)
                                {
                                        // A Parent with no Ref is a direct dictionary and is
                                        // reported as not indirect, but it is still validated
                                        // below.
                                        if (parent.Ref==null&&ValidationContext!=null)
                                        {
                                                ValidationContext.ReportNotIndirectObject();
                                        }
                                        // Validates the parent with the same validation, so a
                                        // fault in the parent is reported inside this pop-up's
                                        // check.
                                        parent.Validate(validation);
                                }
                                validation.Start("Open");
                                // Open is only read; its value is discarded, and an exception from
                                // the read goes to the catch below.
                                bool? open = EntryOpen;
                        }
                        catch (Exception x)
                        {
                                validation.ReportException(this,x);
                        }
                        finally
                        {
                                // Always clears the context before Finish(this), on both the
                                // normal and the exception path.
                                ValidationContext = null;
                                validation.Finish(this);
                        }
                }
                /// <summary>
                /// (Required if ParentNumber is present; shall be an indirect reference) The parent annotation with which this pop-up annotation shall be associated. If this entry is present, Contents, Color, C, CA, and M shall be ignored. 
                ///     
                ///     AnnotationElement
                /// </summary>
                public AnnotationElement EntryParent
                {
                        get
                        {
                                if (mEntryParent==null)
                                {
                                // Resolved through AutodetectFactory and cast to
                                // AnnotationElement, then cached until ClearCache or the setter
                                // replaces it.
                                mEntryParent = (AnnotationElement)GetElement<AnnotationElement>("Parent", true, ElementFactories.AutodetectFactory);
                                }
                                return mEntryParent;
                        }
                        set
                        {
                                // The field takes the element returned by SetElement, cast back to
                                // AnnotationElement.
                                mEntryParent = (AnnotationElement)SetElement("Parent", true, ElementFactories.AutodetectFactory, value);
                        }
                }
                /// <summary>
                /// (Optional) A flag specifying whether the pop-up annotation shall initially be displayed open. Default value: false (closed).
                ///     
                ///     Boolean
                /// </summary>
                public bool? EntryOpen
                {
                        get
                        {
                                // Not cached; null means the Open entry is absent.
                                return GetBool("Open");
                        }
                        set
                        {
                                SetBool("Open", value);
                        }
                }
                public override void ClearCache()
                {
                        base.ClearCache();
// Only Parent is cached by this class, so it is the only field to reset after the base cache.
mEntryParent=null;
                }
        }
}
