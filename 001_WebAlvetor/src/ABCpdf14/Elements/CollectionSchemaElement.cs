/*
 * Wraps a PDF dictionary whose Type entry, when present, should be Schema, and lets any other
 * entry through because AnyEntryOK is set in the parameterless constructor that every other
 * constructor chains to. Construction either binds an existing atom or indirect object, throwing
 * if it is not a dictionary, or creates a new object in the host of a related element. Validation
 * checks only the Type value and reports each problem through the shared Validation object.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class CollectionSchemaElement : Element
    {
        public CollectionSchemaElement() : base()
        {
            this.AnyEntryOK = true;
        }

        public CollectionSchemaElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public CollectionSchemaElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        /// <summary>
        /// Default leaves Indirect as the constructor chain set it; only the explicit Indirect or
        /// Direct options change it, and this happens before the object is created in the
        /// relation's host.
        /// </summary>
        public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            this.Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Fails when the base binding fails or the bound atom is not a dictionary, and the
            // constructors turn that false result into an ArgumentException.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; otherwise Type falls back to PDF10 and any
            // other entry stays None.
            PDFVersion v = base.GetEntryVersion(entry);
            if ((v != PDFVersion.None))
                return v;
            if ((entry == "Type"))
                v = PDFVersion.PDF10;
            return v;
        }

        public override void Validate(Validation validation)
        {
            // The finally block runs on every exit, including the early return when Start
            // declines, so the context is cleared and Finish is called each time.
            try
            {
                if (! validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start("Type");
                string s = this.EntryType;
                if ((s != "Schema") && (s != null))
                    validation.ReportIncorrectEntryValue(s);
                return;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType
        {
            get
            {
                return this.GetName(@"Type");
            }
            set
            {
                this.SetName(@"Type", value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }

}
