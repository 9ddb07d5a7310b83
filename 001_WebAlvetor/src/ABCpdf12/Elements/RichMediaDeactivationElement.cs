using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media deactivation dictionary.
    /// </summary>
    public class RichMediaDeactivationElement : Element
    {
        /// <summary>
        /// Construct a RichMediaDeactivationElement.
        /// </summary>
        public RichMediaDeactivationElement()
        {
            //no-op
        }
        /// <summary>
        /// Construct a RichMediaDeactivationElement with an atom.
        /// </summary>
        public RichMediaDeactivationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaDeactivationElement with an indirect object.
        /// </summary>
        public RichMediaDeactivationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaDeactivationElement.
        /// </summary>
        public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>
        /// Assign an atom and host indirect object to this element.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A deactivation entry is accepted only when its atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaDeactivationElement>(this, Indirect); }
        /// <summary>
        /// Returns the earliest PDF version that supports this entry in this element. 
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Any) { return version; }
            switch (entry)
            {
                case "Type": return PDFVersion.PDF17Extension3;
                case "Condition": return PDFVersion.PDF17Extension3;
            }
            return version;
        }

        /// <summary>
        /// Validates this element and the elements it references.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                //Type 12.5.6.4 (see RichMediaDeactivationElement.xml line 79)
                validation.Start("Type");
                String val0 = EntryType;
                // Type is optional, so only a present value other than RichMediaDeactivation is
                // reported.
                if (val0 != "RichMediaDeactivation" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //Condition 12.5.6.4 (see RichMediaDeactivationElement.xml line 88)
                validation.Start("Condition");
                String val1 = EntryCondition;
                // Condition may be absent; when present it must be XD, PC or PI, and any other
                // name is reported.
                if (val1 != "XD" && val1 != "PC" && val1 != "PI" && val1 != null) { validation.ReportIncorrectEntryValue(val1); }
            }
            catch (System.Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (optional) The type of rich media property being modified. Value is RichMediaDeactivation.
        /// </summary>
        public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

        /// <summary>
        /// (optional) A name specifying how the annotation is deactivated. (PDF 1.7)
        /// </summary>
        public string EntryCondition { get { return GetName("Condition"); } set { SetName("Condition", value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            // No child elements are cached here, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
