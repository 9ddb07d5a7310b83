/*
 * Wraps a PDF dictionary and exposes its keys (F, ID, Comments, Size, CropRect, CropFixed,
 * Position, Resolution, ColorType, Color, Tint, Overprint, ImageType, GrayMap, Transparency, Tags)
 * as typed properties. Keys holding arrays or nested elements are fetched lazily into the
 * protected fields on first get and reused until ClearCache drops them. String, name, real and
 * boolean keys are read from the dictionary on every access. Validate walks the keys in a fixed
 * order, reporting missing required entries, wrong array lengths and out-of-range values, and
 * hands nested elements their own validation. GetRequiredEntries and GetEntryVersion extend the
 * base class's answers rather than replacing them.
 */
using WebAlvetor.ABCpdf13;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Tokens;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class Version13OpiElement : OpiElement
    {
        private static class FactoryCache
        {
            public static Element.Factory PrimaryFactory;
            public static Element.Factory SecondaryFactory;
        }
        /// <summary>
        /// Cached wrapper for the F entry. It is null until EntryF is first read or assigned, and
        /// reset to null by ClearCache so the next read goes back to the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// Cached wrapper for Size. Validate expects two numbers and reads them as int.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntrySize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropRect;
        /// <summary>
        /// Cached wrapper for CropFixed. Validate expects four numbers, read as double.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCropFixed;
        /// <summary>
        /// Cached wrapper for Position. Validate expects eight numbers, read as double.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryResolution;
        /// <summary>
        /// Cached wrapper for Color. Its items may be of any element type, because the getter uses
        /// the autodetect factory.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryImageType;
        /// <summary>
        /// Cached wrapper for GrayMap. Unlike Size or ImageType, Validate puts no rule on its
        /// length.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryGrayMap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTags;
        public Version13OpiElement()
        {
        }
        /// <summary>
        /// Wraps an existing atom inside the given host object. If Assign rejects the pairing, an
        /// ArgumentException is thrown, so a constructed instance is always bound to data.
        /// </summary>
        public Version13OpiElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("invalid assignment");
            }
        }
        /// <summary>
        /// Wraps an existing indirect object. It throws ArgumentException when Assign returns
        /// false, as the atom overload does.
        /// </summary>
        public Version13OpiElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("invalid assignment");
            }
        }
        /// <summary>
        /// Creates a new, empty dictionary in the same host as relation. CreationOptions.Indirect
        /// and CreationOptions.Direct force the Indirect flag; any other option leaves it as set by
        /// the parameterless constructor. A null relation fails at relation.Host with a
        /// NullReferenceException.
        /// </summary>
        public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override object Clone()
        {
            // Passes the current Indirect flag, so the copy is created direct or indirect just as
            // this instance is.
            return ((Version13OpiElement)Clone(this as Version13OpiElement, Indirect));
        }
        /// <summary>
        /// Adds the keys this type requires to whatever the base class already put in the list.
        /// Validate reports these five keys (Version, F, Size, CropRect, Position) as missing when
        /// they are absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"Version", "F", "Size", "CropRect", "Position"});
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first and wins whenever it knows the key. Only when it
            // answers Unknown does the switch below apply.
            var answer = base.GetEntryVersion(entry);
            if (answer != PDFVersion.Unknown)
            {
                return answer;
            }
            // Every key this type handles maps to PDF10. A key not listed falls through with
            // answer still Unknown; for example, "Foo" returns PDFVersion.Unknown.
            switch (entry)
            {
                case "Version":
                case "Type":
                case "F":
                case "ID":
                case "Comments":
                case "Size":
                case "CropRect":
                case "CropFixed":
                case "Position":
                case "Resolution":
                case "ColorType":
                case "Color":
                case "Tint":
                case "Overprint":
                case "ImageType":
                case "GrayMap":
                case "Transparency":
                case "Tags":
                    answer = PDFVersion.PDF10;
                    break;
            }
            return answer;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once. The finally block
                // still runs, so Finish(this) is always paired with Start.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Stored so that the cached array wrappers below can be handed the same context
                // while their items are read. The outer finally clears it again.
                ValidationContext = validation;
                // Each Start(key) call names the entry that the reports following it belong to.
                // Type may be absent; if present, it must be exactly "OPI".
                validation.Start("Type");
                var entryType = EntryType;
                if (entryType != "OPI" && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start("Version");
                // EntryVersion is defined in the base class. A null value here counts as a missing
                // required entry.
                if (!EntryVersion.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start("F");
                FileSpecificationElement entryElementF = EntryF;
                // F is required. When it is present, the file specification validates itself
                // against the same validation object.
                if (entryElementF == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryElementF != null)
                {
                    entryElementF.Validate(validation);
                }
                // ID and Comments are only fetched; no rule is checked on their values.
                validation.Start("ID");
                var entryID = EntryID;
                validation.Start("Comments");
                var entryComments = EntryComments;
                validation.Start("Size");
                var entrySize = EntrySize;
                if (entrySize == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entrySize != null)
                {
                    // Size must hold exactly two entries. A wrong count is reported, but the items
                    // are still read, so a three-entry array yields one count report and three
                    // reads.
                    var count = entrySize.Count;
                    if (count != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }
                    // Each item is read while the array wrapper's ValidationContext points at this
                    // validation. The finally block clears it even if a read throws, so the
                    // wrapper does not keep the context after validation.
                    try
                    {
                        mEntrySize.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entrySize[i];
                        }
                    }
                    finally
                    {
                        mEntrySize.ValidationContext = null;
                    }
                }
                // CropRect is required and, when present, validates itself as a rectangle.
                validation.Start("CropRect");
                var entryRectangleCropRect = EntryCropRect;
                if (entryRectangleCropRect == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryRectangleCropRect != null)
                {
                    entryRectangleCropRect.Validate(validation);
                }
                // CropFixed is optional, but if present it must hold four entries.
                validation.Start("CropFixed");
                var entryCropFixed = EntryCropFixed;
                if (entryCropFixed != null)
                {
                    var count = entryCropFixed.Count;
                    if (count != 4)
                    {
                        validation.ReportIncorrectNumberOfEntries(4, count);
                    }
                    try
                    {
                        mEntryCropFixed.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryCropFixed[i];
                        }
                    }
                    finally
                    {
                        mEntryCropFixed.ValidationContext = null;
                    }
                }
                // Position is required and must hold eight entries. For example, a six-entry array
                // produces ReportIncorrectNumberOfEntries(8, 6).
                validation.Start("Position");
                var entryPosition = EntryPosition;
                if (entryPosition == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryPosition != null)
                {
                    var count = entryPosition.Count;
                    if (count != 8)
                    {
                        validation.ReportIncorrectNumberOfEntries(8, count);
                    }
                    try
                    {
                        mEntryPosition.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryPosition[i];
                        }
                    }
                    finally
                    {
                        mEntryPosition.ValidationContext = null;
                    }
                }
                // Resolution is optional; if present, it must hold two entries.
                validation.Start("Resolution");
                var entryResolution = EntryResolution;
                if (entryResolution != null)
                {
                    var count = entryResolution.Count;
                    if (count != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }
                    try
                    {
                        mEntryResolution.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryResolution[i];
                        }
                    }
                    finally
                    {
                        mEntryResolution.ValidationContext = null;
                    }
                }
                validation.Start("ColorType");
                var entryColorType = EntryColorType;
                // ColorType is optional. If present, it must be the name Separation, Process or
                // Spot; any other name is reported as an incorrect value.
                if (entryColorType != "Separation" && entryColorType != "Process" && entryColorType != "Spot" && entryColorType != null)
                {
                    validation.ReportIncorrectEntryValue(entryColorType);
                }
                validation.Start("Color");
                var entryElementColor = EntryColor;
                // Color has no length rule. Each non-null item validates itself, and null items
                // are skipped.
                if (entryElementColor != null)
                {
                    var count = entryElementColor.Count;
                    try
                    {
                        mEntryColor.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryElementColor[i];
                            if (item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryColor.ValidationContext = null;
                    }
                }
                validation.Start("Tint");
                var entryTint = EntryTint;
                // Tint must lie in the closed range 0 to 1. GetValueOrDefault turns a missing Tint
                // into 0, and the HasValue test keeps an absent entry from being judged. Tint 1.5
                // fails only the upper check and is reported once; a Tint of exactly 0 or 1 passes
                // both checks.
                var value = entryTint;
                var valueOrDefault = value.GetValueOrDefault();
                var zero = 0.0;
                if (valueOrDefault < zero & value.HasValue)
                {
                    validation.ReportIncorrectEntryValue(entryTint.ToString());
                }
                value = entryTint;
                valueOrDefault = value.GetValueOrDefault();
                var one = 1.0;
                if (valueOrDefault > one & value.HasValue)
                {
                    validation.ReportIncorrectEntryValue(entryTint.ToString());
                }
                validation.Start("Overprint");
                // Overprint is only fetched; no rule is checked on its value.
                var entryOverprint = EntryOverprint;
                validation.Start("ImageType");
                var entryImageType = EntryImageType;
                // ImageType is optional; if present, it must hold two entries.
                if (entryImageType != null)
                {
                    var count = entryImageType.Count;
                    if (count != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }
                    try
                    {
                        mEntryImageType.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryImageType[i];
                        }
                    }
                    finally
                    {
                        mEntryImageType.ValidationContext = null;
                    }
                }
                validation.Start("GrayMap");
                var entryGrayMap = EntryGrayMap;
                // GrayMap is optional and may have any length. Its items are read under the
                // validation context without a count check.
                if (entryGrayMap != null)
                {
                    var count = entryGrayMap.Count;
                    try
                    {
                        mEntryGrayMap.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryGrayMap[i];
                        }
                    }
                    finally
                    {
                        mEntryGrayMap.ValidationContext = null;
                    }
                }
                validation.Start("Transparency");
                // Transparency is only fetched; no rule is checked on its value.
                var entryTransparency = EntryTransparency;
                validation.Start("Tags");
                var entryElementTags = EntryTags;
                // Tags has no length rule. Each non-null item validates itself, as with Color.
                if (entryElementTags != null)
                {
                    var count = entryElementTags.Count;
                    try
                    {
                        mEntryTags.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var item = entryElementTags[i];
                            if (item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryTags.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while validating is reported against this element rather
                // than propagated to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit path, including the early return and the catch, so the
                // context never outlives this call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public FileSpecificationElement EntryF
        {
            get
            {
                // The element is looked up once and then served from the field until ClearCache or
                // the setter replaces it.
                if (mEntryF == null)
                {
                    mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryF;
            }
            set
            {
                // The field takes whatever SetElement returns, keeping the cache and the
                // dictionary in step.
                mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        public String EntryID
        {
            get
            {
                // Not cached: each get reads the dictionary afresh, so ClearCache has nothing to
                // reset for this key.
                return GetString("ID");
            }
            set
            {
                SetString("ID", value);
            }
        }
        public String EntryComments
        {
            get
            {
                return GetString("Comments");
            }
            set
            {
                SetString("Comments", value);
            }
        }
        public IList<int> EntrySize
        {
            get
            {
                // Numbers are exposed as int through the atomic array wrapper. The same wrapper
                // instance is returned on later gets.
                if (mEntrySize == null)
                {
                    mEntrySize = GetAtomicArrayElement<int>("Size", false, AtomicTypes.Numbers);
                }
                return mEntrySize;
            }
            set
            {
                // The current wrapper is passed in along with the new values, and the result
                // becomes the cached wrapper.
                mEntrySize = SetAtomicArrayElement("Size", AtomicTypes.Numbers, mEntrySize, value);
            }
        }
        public RectangleElement EntryCropRect
        {
            get
            {
                if (mEntryCropRect == null)
                {
                    // Passes a null factory, unlike F, which supplies the file-specification
                    // factory.
                    mEntryCropRect = GetElement<RectangleElement>("CropRect", false, null);
                }
                return mEntryCropRect;
            }
            set
            {
                mEntryCropRect = SetElement("CropRect", false, null, value);
            }
        }
        public IList<double> EntryCropFixed
        {
            get
            {
                if (mEntryCropFixed == null)
                {
                    mEntryCropFixed = GetAtomicArrayElement<double>("CropFixed", false, AtomicTypes.Numbers);
                }
                return mEntryCropFixed;
            }
            set
            {
                mEntryCropFixed = SetAtomicArrayElement("CropFixed", AtomicTypes.Numbers, mEntryCropFixed, value);
            }
        }
        public IList<double> EntryPosition
        {
            get
            {
                if (mEntryPosition == null)
                {
                    mEntryPosition = GetAtomicArrayElement<double>("Position", false, AtomicTypes.Numbers);
                }
                return mEntryPosition;
            }
            set
            {
                mEntryPosition = SetAtomicArrayElement("Position", AtomicTypes.Numbers, mEntryPosition, value);
            }
        }
        public IList<double> EntryResolution
        {
            get
            {
                if (mEntryResolution == null)
                {
                    mEntryResolution = GetAtomicArrayElement<double>("Resolution", false, AtomicTypes.Numbers);
                }
                return mEntryResolution;
            }
            set
            {
                mEntryResolution = SetAtomicArrayElement("Resolution", AtomicTypes.Numbers, mEntryResolution, value);
            }
        }
        public String EntryColorType
        {
            get
            {
                // Read as a PDF name, not a string. Validate compares the result against
                // Separation, Process and Spot.
                return GetName("ColorType");
            }
            set
            {
                SetName("ColorType", value);
            }
        }
        public ArrayElement<Element> EntryColor
        {
            get
            {
                if (mEntryColor == null)
                {
                    // Uses the autodetect factory, so each array item is wrapped according to the
                    // type found in the data.
                    mEntryColor = GetArrayElement<Element>("Color", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryColor;
            }
            set
            {
                mEntryColor = SetArrayElement("Color", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        public Double? EntryTint
        {
            get
            {
                // Returns null when Tint is absent; Validate relies on that to skip its range
                // check.
                return GetReal("Tint");
            }
            set
            {
                SetReal("Tint", value);
            }
        }
        public Boolean? EntryOverprint
        {
            get
            {
                // Returns null when the key is absent, so callers can tell a missing entry from
                // false.
                return GetBool("Overprint");
            }
            set
            {
                SetBool("Overprint", value);
            }
        }
        public IList<int> EntryImageType
        {
            get
            {
                if (mEntryImageType == null)
                {
                    // Read as int, like Size. Validate expects two entries.
                    mEntryImageType = GetAtomicArrayElement<int>("ImageType", false, AtomicTypes.Numbers);
                }
                return mEntryImageType;
            }
            set
            {
                mEntryImageType = SetAtomicArrayElement("ImageType", AtomicTypes.Numbers, mEntryImageType, value);
            }
        }
        public IList<int> EntryGrayMap
        {
            get
            {
                if (mEntryGrayMap == null)
                {
                    // Read as int. Validate puts no length rule on it.
                    mEntryGrayMap = GetAtomicArrayElement<int>("GrayMap", false, AtomicTypes.Numbers);
                }
                return mEntryGrayMap;
            }
            set
            {
                mEntryGrayMap = SetAtomicArrayElement("GrayMap", AtomicTypes.Numbers, mEntryGrayMap, value);
            }
        }
        public Boolean? EntryTransparency
        {
            get
            {
                // Nullable, so a missing Transparency entry stays distinct from false.
                return GetBool("Transparency");
            }
            set
            {
                SetBool("Transparency", value);
            }
        }
        public ArrayElement<Element> EntryTags
        {
            get
            {
                if (mEntryTags == null)
                {
                    // Uses the autodetect factory, like Color. Validate checks each non-null item
                    // individually.
                    mEntryTags = GetArrayElement<Element>("Tags", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryTags;
            }
            set
            {
                mEntryTags = SetArrayElement("Tags", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        public override void ClearCache()
        {
            // Every lazily cached field is set to null, so the next property get re-reads the
            // dictionary. A new cached property needs a matching line here, or it will keep
            // serving stale data after the cache is cleared.
            base.ClearCache();
            mEntryF = null;
            mEntrySize = null;
            mEntryCropRect = null;
            mEntryCropFixed = null;
            mEntryPosition = null;
            mEntryResolution = null;
            mEntryColor = null;
            mEntryImageType = null;
            mEntryGrayMap = null;
            mEntryTags = null;
        }
    }
}
