using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media command dictionary.
    /// </summary>
    public class RichMediaCommandElement : Element
    {
        /// <summary>
        /// Construct a RichMediaCommandElement.
        /// </summary>
        public RichMediaCommandElement()
        {
            //no-op
        }
        /// <summary>
        /// Construct a RichMediaCommandElement with an atom.
        /// </summary>
        public RichMediaCommandElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaCommandElement with an indirect object.
        /// </summary>
        public RichMediaCommandElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaCommandElement.
        /// </summary>
        public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // Binding succeeds only when the underlying atom is a dictionary, so a command given
            // as any other object type is rejected.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaCommandElement>(this, Indirect); }
        /// <summary>
        /// Adds the required entries for this element to the list
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Only C is required; Type and A are optional.
            entries.AddRange(new string[] { "C" });
        }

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
                case "C": return PDFVersion.PDF17Extension3;
                case "A": return PDFVersion.PDF17Extension3;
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
                //Type 12.6.4.13 (see RichMediaCommandElement.xml line 57)
                validation.Start("Type");
                String val0 = EntryType;
                // Type is optional, so only a present value other than RichMediaCommand is
                // reported.
                if (val0 != "RichMediaCommand" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //C 12.6.4.13 (see RichMediaCommandElement.xml line 40)
                validation.Start("C");
                // C is read as a string, and only its absence is reported; its text is not
                // checked.
                if (EntryC == null) { validation.ReportMissingRequiredEntry(); }

                //A 12.6.4.13 (see RichMediaCommandElement.xml line 98)
                validation.Start("A");
                // A can be any kind of element, so it is only marked as seen and not validated
                // further.
                Element val4 = EntryA; if (val4 != null && ValidationContext != null) { ValidationContext.Seen(val4.Ref); }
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
        /// (optional) The type of rich media property being modified. Value is RichMediaCommand.
        /// </summary>
        public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

        /// <summary>
        /// (required) A text string indicating the command method. The attribute must match the name of a
        /// RichMediaInstance subtype. Only one property can be specified per command.
        /// Rich media execute actions allow the execution of multiple command methods.
        /// </summary>
        public string EntryC { get { return GetString("C"); } set { SetString("C", value); } }

        /// <summary>
        /// (optional) Command-specific arguments based upon the corresponding RichMediaInstance subtype
        /// indicated by the Context command property. (PDF 1.7)
        /// </summary>
        public Element EntryA { get { if (mEntryA == null) { mEntryA = GetElement<Element>("A", false, null); } return mEntryA; } set { mEntryA = SetElement<Element>("A", false, null, value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only A is cached; Type and C are read from the dictionary on each access.
            mEntryA = null;
        }

        /// <summary>(optional) Command-specific arguments based upon the corresponding RichMediaInstance subtype
        /// indicated by the Context command property. (PDF 1.7)</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryA;
    }
}
