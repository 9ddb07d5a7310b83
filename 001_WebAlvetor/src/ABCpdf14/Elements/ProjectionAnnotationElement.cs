/*
 * Wraps a projection annotation dictionary, a markup annotation whose own entries here are Subtype
 * and the intent IT. Validate requires Subtype to be Projection and only reads IT, so an exception
 * from that read is reported against the element. GetEntryVersion gives Subtype PDF17Extension3
 * and IT PDF16, and only for names the base class does not already answer.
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
        public class ProjectionAnnotationElement : MarkupAnnotationElement
        {
                public ProjectionAnnotationElement()
                    : base()
                {
                        // The default the other constructors start from; Default options keep it.
                        Indirect = true;
                }
                public ProjectionAnnotationElement(Atom atom, IndirectObject host)
                        : this()
                {
                        // A false Assign ends construction with ArgumentException.
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public ProjectionAnnotationElement(IndirectObject obj)
                        : this()
                {
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
                {
                        // Only Indirect or Direct change the flag. relation must not be null,
                        // because its Host is read below.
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
                        // The copy keeps the current Indirect setting.
                        return Element.Clone<ProjectionAnnotationElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        // Subtype is appended to the base list without de-duplication.
                        entries.AddRange(new string[] { "Subtype" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        // If the base already answers for IT, that answer is returned and the IT
                        // case below is never reached.
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Subtype":
                                        // Subtype reports PDF17Extension3, a later version than
                                        // the PDF16 reported for IT.
                                        v = PDFVersion.PDF17Extension3;
                                        break;
                                case "IT":
                                        v = PDFVersion.PDF16;
                                        break;
                        }
                        return v;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                // A refused Start still runs the finally, so Finish(this) is
                                // always called.
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                ValidationContext = validation;
                                string s;
                                validation.Start("Subtype");
                                s = EntrySubtype;
                                // Null is reported once as missing; any value other than
                                // Projection is reported by value.
                                if (s==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                switch (s)
                                {
                                        case "Projection":
                                                break;
                                        default:
                                                if (s!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(s);
                                                }
                                                break;
                                }
                                validation.Start("IT");
                                // Read for the read alone; no intent name is rejected here.
                                string e = EntryIT;
                        }
                        catch (Exception x)
                        {
                                // An exception from the reads above is reported against this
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
                /// (Optional; PDF 1.6) The subtype that shall be used when displaying one of these annotations.
                /// Valid values are: PolygonCalibration and PlanarCalibration.
                ///     
                ///     Name
                /// </summary>
                public override string EntryIT
                {
                        get
                        {
                                // Not cached: each access goes to the dictionary. As an override,
                                // it is also what base-class code gets when it reads EntryIT.
                                return GetName("IT");
                        }
                        set
                        {
                                SetName("IT", value);
                        }
                }
                public override void ClearCache()
                {
                        // Only the base cache is cleared; this class keeps no cached fields.
                        base.ClearCache();
                }
        }
}
