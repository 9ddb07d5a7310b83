using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media configuration dictionary.
    /// </summary>
    public class RichMediaConfigElement : Element
    {
        /// <summary>
        /// Construct a RichMediaConfigElement.
        /// </summary>
        public RichMediaConfigElement()
        {
            // Configurations are created as indirect objects unless the relation constructor
            // passes Direct.
            Indirect = true;
        }
        /// <summary>
        /// Construct a RichMediaConfigElement with an atom.
        /// </summary>
        public RichMediaConfigElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaConfigElement with an indirect object.
        /// </summary>
        public RichMediaConfigElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaConfigElement.
        /// </summary>
        public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // A configuration is accepted only when its atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaConfigElement>(this, Indirect); }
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
                case "Subtype": return PDFVersion.PDF17Extension3;
                case "Name": return PDFVersion.PDF17Extension3;
                case "Instances": return PDFVersion.PDF17Extension3;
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
                //Type 12.6.4.12 (see RichMediaConfigElement.xml line 215)
                validation.Start("Type");
                String val0 = EntryType;
                // Type is optional, so only a present value other than RichMediaConfiguration is
                // reported.
                if (val0 != "RichMediaConfiguration" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //Subtype 12.6.4.12 (see RichMediaConfigElement.xml line 221)
                validation.Start("Subtype");
                String val1 = EntrySubtype;
                // Subtype must be one of the four configuration names; an absent value is not
                // reported, even though the property summary calls it required.
                if (val1 != "3D" && val1 != "Flash" && val1 != "Sound" && val1 != "Video" && val1 != null) { validation.ReportIncorrectEntryValue(val1); }

                //Name 12.6.4.12 (see RichMediaConfigElement.xml line 261)
                validation.Start("Name");
                // Name is held as a generic element, so it is only marked as seen and its content
                // is not checked.
                Element val2 = EntryName; if (val2 != null && ValidationContext != null) { ValidationContext.Seen(val2.Ref); }

                //Instances 12.6.4.12 (see RichMediaConfigElement.xml line 97)
                validation.Start("Instances");
                // The array shares this element's context while its items are read, and the
                // context is reset in finally even if an item throws. Null items are skipped.
                ArrayElement<RichMediaInstanceElement> val3 = EntryInstances; if (val3 != null) { int count; int pos = 0; try { mEntryInstances.ValidationContext = ValidationContext; count = val3.Count; for (pos = 0; pos < count; ++pos) { RichMediaInstanceElement val = val3[pos]; if (val != null) { val.Validate(validation); } } } finally { mEntryInstances.ValidationContext = null; } }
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
        /// (optional) The type of rich media property being modified. Value is RichMediaConfiguration.
        /// </summary>
        public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

        /// <summary>
        /// (required) Determines the configuration type. One of
        /// • Configuration3D
        /// • ConfigurationFlash
        /// • ConfigurationSound
        /// • ConfigurationVideo
        /// </summary>
        public string EntrySubtype { get { return GetName("Subtype"); } set { SetName("Subtype", value); } }

        /// <summary>
        /// (required) A name identifying the configuration. (PDF 1.7)
        /// </summary>
        public Element EntryName { get { if (mEntryName == null) { mEntryName = GetElement<Element>("Name", false, null); } return mEntryName; } set { mEntryName = SetElement<Element>("Name", false, null, value); } }

        /// <summary>
        /// (required) An array of instance dictionaries. The instances specify this configuration's instantiation
        /// options such as the VideoParams dictionary for a RichMediaConfiguration subtype of RichMediaVideo.
        /// </summary>
        public ArrayElement<RichMediaInstanceElement> EntryInstances { get { if (mEntryInstances == null) { mEntryInstances = GetArrayElement<RichMediaInstanceElement>("Instances", true, false, false, null); } return mEntryInstances; } set { mEntryInstances = SetArrayElement<RichMediaInstanceElement>("Instances", true, false, false, null, value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryName = null;
            // Both cached children are cleared together so neither holds a stale view of the
            // dictionary.
            mEntryInstances = null;
        }

        /// <summary>(required) A name identifying the configuration. (PDF 1.7)</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryName;

        /// <summary>(required) An array of instance dictionaries. The instances specify this configuration's instantiation
        /// options such as the VideoParams dictionary for a RichMediaConfiguration subtype of RichMediaVideo.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaInstanceElement> mEntryInstances;
    }
}
