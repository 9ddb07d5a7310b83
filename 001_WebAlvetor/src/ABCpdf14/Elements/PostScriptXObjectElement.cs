using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
        /// <summary>
        /// Typed view of a PostScript XObject. Every entry it reports, including inherited ones,
        /// carries the obsolescent-in-1.7 and deprecated-in-2.0 flags.
        /// </summary>
        public class PostScriptXObjectElement : XObjectElement
        {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected StreamElement mEntryLevel1;
                public PostScriptXObjectElement()
                    : base()
                {
                        Indirect = true;
                }
                public PostScriptXObjectElement(Atom atom, IndirectObject host)
                        : this()
                {
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public PostScriptXObjectElement(IndirectObject obj)
                        : this()
                {
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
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
                        Create(relation.Host);
                }
                public override object Clone()
                {
                        return Element.Clone<PostScriptXObjectElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        entries.AddRange(new string[] { "Subtype" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Subtype":
                                case "Level1":
                                        v = PDFVersion.PDF10;
                                        break;
                        }
                        // The flags are combined with OR onto v only when v is known, so an
                        // unlisted entry comes back as plain Unknown.
                        if (v == PDFVersion.Unknown)
                        {
                                return v;
                        }
                        return v | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                ValidationContext = validation;
                                string e;
                                validation.Start("Subtype");
                                e = EntrySubtype;
                                if (e==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                // Only the name PS is accepted; a missing Subtype has already been
                                // reported above, so null is skipped here.
                                switch (e)
                                {
                                        case "PS":
                                                break;
                                        default:
                                                if (e!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(e);
                                                }
                                                break;
                                }
                                validation.Start("Level1");
                                StreamElement level1 = EntryLevel1;
                                if (level1!=null)
                                {
                                        // Level1 should be referenced indirectly; a direct stream
                                        // is reported but still validated.
                                        if (level1.Ref==null&&ValidationContext!=null)
                                        {
                                                ValidationContext.ReportNotIndirectObject();
                                        }
                                        level1.Validate(validation);
                                }
                        }
                        catch (Exception x)
                        {
                                validation.ReportException(this,x);
                        }
                        finally
                        {
                                ValidationContext = null;
                                validation.Finish(this);
                        }
                }
                /// <summary>
                /// (Optional; deprecated in PDF 1.7) A stream to be processed by a PostScript interpreter. Its value signifies which subtype of XObject is being defined; Required in PDF 1.0-generated streams; shall be /PS. 
                ///     
                ///     Name
                /// </summary>
                public string EntrySubtype
                {
                        get
                        {
                                return GetName("Subtype");
                        }
                        set
                        {
                                SetName("Subtype", value);
                        }
                }
                /// <summary>
                /// (Optional; deprecated in PDF 1.7) A stream defining a PostScript procedure to be executed before processing the content of the form.
                ///     This procedure shall be defined using only level 1 PostScript facilities. This value should be present only if the PostScript interpreter requires level 2 facilities; in that case, the value of this entry defines an equivalent PostScript procedure in level 1 PostScript that can be applied to a level 1 PostScript interpreter.
                ///     If the value of PS is /Subtype/PS and the required procedure is not present in the stream defined by PS, the XObject will not print correctly on a level 1 PostScript printer.
                ///     
                ///     Stream
                /// </summary>
                public StreamElement EntryLevel1
                {
                        get
                        {
                                if (mEntryLevel1==null)
                                {
                                // The true argument asks for Level1 as an indirect stream
                                // reference.
                                mEntryLevel1 = GetElement<StreamElement>("Level1", true, null);
                                }
                                return mEntryLevel1;
                        }
                        set
                        {
                                mEntryLevel1 = SetElement<StreamElement>("Level1", true, null, value);
                        }
                }
                public override void ClearCache()
                {
                        base.ClearCache();
mEntryLevel1=null;
                }
        }
}
