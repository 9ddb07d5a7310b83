using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media contents dictionary.
    /// </summary>
    public class RichMediaContentElement : Element
    {
        /// <summary>
        /// Construct a RichMediaContentElement.
        /// </summary>
        public RichMediaContentElement()
        {
            //no-op
        }
        /// <summary>
        /// Construct a RichMediaContentElement with an atom.
        /// </summary>
        public RichMediaContentElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaContentElement with an indirect object.
        /// </summary>
        public RichMediaContentElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaContentElement.
        /// </summary>
        public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // A content entry is accepted only when its atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaContentElement>(this, Indirect); }
        /// <summary>
        /// Returns the earliest PDF version that supports this entry in this element. 
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Any) { return version; }
            switch (entry)
            {
                // Every entry of this dictionary first appears in Extension Level 3 of PDF 1.7.
                case "Type": return PDFVersion.PDF17Extension3;
                case "Assets": return PDFVersion.PDF17Extension3;
                case "Configurations": return PDFVersion.PDF17Extension3;
                case "Views": return PDFVersion.PDF17Extension3;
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
                //Type 12.6.4.11 (see RichMediaContentElement.xml line 201)
                validation.Start("Type");
                String val0 = EntryType;
                // Type is optional, so only a present value other than RichMediaContent is
                // reported.
                if (val0 != "RichMediaContent" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //Assets 12.6.4.11 (see RichMediaContentElement.xml line 190)
                validation.Start("Assets");
                // Assets is validated only when present; its absence is not reported here, even
                // though the property summary calls it required.
                NameTreeNodeElement<FileSpecificationElement> val1 = EntryAssets; if (val1 != null) { val1.Validate(validation); }

                //Configurations 12.6.4.11 (see RichMediaContentElement.xml line 69)
                validation.Start("Configurations");
                // An empty Configurations array runs no item checks, which is the form the
                // property summary describes for 3-D content. An absent array is also not
                // reported.
                ArrayElement<RichMediaConfigElement> val2 = EntryConfigurations; if (val2 != null) { int count; int pos = 0; try { mEntryConfigurations.ValidationContext = ValidationContext; count = val2.Count; for (pos = 0; pos < count; ++pos) { RichMediaConfigElement val = val2[pos]; if (val != null) { val.Validate(validation); } } } finally { mEntryConfigurations.ValidationContext = null; } }

                //Views 12.6.4.11 (see RichMediaContentElement.xml line 132)
                validation.Start("Views");
                // Views follows the same pattern as Configurations: the shared context is reset in
                // finally and null items are skipped.
                ArrayElement<D3DViewElement> val3 = EntryViews; if (val3 != null) { int count; int pos = 0; try { mEntryViews.ValidationContext = ValidationContext; count = val3.Count; for (pos = 0; pos < count; ++pos) { D3DViewElement val = val3[pos]; if (val != null) { val.Validate(validation); } } } finally { mEntryViews.ValidationContext = null; } }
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
        /// (optional) The type of rich media property being modified. Value is RichMediaContent.
        /// </summary>
        public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

        /// <summary>
        /// (required) The rich media assets used by configurations and initial views. The value is a name tree
        /// (see 7.9.6, “Name Trees”) containing asset names and their associated rich media file
        /// specification (see 7.11, “File Specifications”) dictionaries. (A name tree is used instead of a
        /// conventional dictionary to refer to imported objects by name.) Each RichMediaFile is a
        /// file specification dictionary representing a rich media asset.
        /// </summary>
        public NameTreeNodeElement<FileSpecificationElement> EntryAssets { get { if (mEntryAssets == null) { mEntryAssets = GetElement<NameTreeNodeElement<FileSpecificationElement>>("Assets", false, null); if (mEntryAssets != null) { mEntryAssets.ElementFactory = null; } } return mEntryAssets; } set { mEntryAssets = SetElement<NameTreeNodeElement<FileSpecificationElement>>("Assets", false, null, value); } }

        /// <summary>
        /// (required) An array of rich media configuration dictionaries (or an empty rich media configuration
        /// array [] for 3-D content).
        /// </summary>
        public ArrayElement<RichMediaConfigElement> EntryConfigurations { get { if (mEntryConfigurations == null) { mEntryConfigurations = GetArrayElement<RichMediaConfigElement>("Configurations", true, false, false, null); } return mEntryConfigurations; } set { mEntryConfigurations = SetArrayElement<RichMediaConfigElement>("Configurations", true, false, false, null, value); } }

        /// <summary>
        /// (optional) An array of initial view activation dictionaries (or an empty rich media view array [] for
        /// 3-D content). If no views are present, the configuration must provide an initial view.
        /// </summary>
        public ArrayElement<D3DViewElement> EntryViews { get { if (mEntryViews == null) { mEntryViews = GetArrayElement<D3DViewElement>("Views", true, false, false, null); } return mEntryViews; } set { mEntryViews = SetArrayElement<D3DViewElement>("Views", true, false, false, null, value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached children are reset so the next access reads the current dictionary.
            mEntryAssets = null;
            mEntryConfigurations = null;
            mEntryViews = null;
        }

        /// <summary>(required) The rich media assets used by configurations and initial views. The value is a name tree
        /// (see 7.9.6, “Name Trees”) containing asset names and their associated rich media file
        /// specification (see 7.11, “File Specifications”) dictionaries. (A name tree is used instead of a
        /// conventional dictionary to refer to imported objects by name.) Each RichMediaFile is a
        /// file specification dictionary representing a rich media asset.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;

        /// <summary>(required) An array of rich media configuration dictionaries (or an empty rich media configuration
        /// array [] for 3-D content).</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;

        /// <summary>(optional) An array of initial view activation dictionaries (or an empty rich media view array [] for
        /// 3-D content). If no views are present, the configuration must provide an initial view.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DViewElement> mEntryViews;
    }
}
