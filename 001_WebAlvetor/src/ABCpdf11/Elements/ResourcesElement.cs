using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeveloperExtensionsElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the DeveloperExtensionsElement class
        /// </summary>
        public DeveloperExtensionsElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeveloperExtensionsElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeveloperExtensionsElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom is not a dictionary or the base class rejects it, so a
            // constructed instance always wraps a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeveloperExtensionsElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeveloperExtensionsElement(IndirectObject obj) : this()
        {
            // Throws when the object does not wrap a dictionary that Assign accepts.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeveloperExtensionsElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect at its initial value, and only Indirect and Direct force it.
            // The relation supplies just the host document for Create.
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

        /// <summary>
        /// Assign a set of data values
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A non-dictionary atom is refused even if the base class accepts it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a clone of this element
        /// </summary>
        ///
        /// <returns>Copy of element</returns>
        public override object Clone()
        {
            // The clone keeps this element's direct or indirect state.
            return Element.Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Lists the base version and extension level as required, matching the checks in
            // Validate.
            entries.AddRange(new string[] { am.bkj(1513012129), am.bkj(1513012151) });
        }
        /// <summary>
        /// Return the PDF version (e.g. f.PDF10 for PDF version 1.0) of
        /// the document where a named entry was introduced.
        /// </summary>
        ///
        /// <param name="entry">Name of the entry</param>
        ///
        /// <returns>The version number of the specification that introduced
        /// this entry as a PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base class knows wins. Only entries the base reports as
            // None are checked against the names below, and unknown names keep the base result.
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != PDFVersion.None)
            {
                return pdfVersion;
            }
            if ((entry == am.bkj(1512978064)))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513012129))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513012151))
            {
                return PDFVersion.PDF10;
            }
            // Only the URL entry is dated PDF 2.0. The Type, base version and extension level
            // entries stay at PDF 1.0.
            if (entry == am.bkj(1512992625))
            {
                return PDFVersion.PDF20;
            }
            return pdfVersion;
        }
        /// <summary>
        /// Validate this element and its child elements
        /// </summary>
        ///
        /// <param name="validation">Report issues here</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start refuses this element, the method returns early, but the finally block
                // still clears the context and calls Finish. This keeps Start and Finish paired.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                // The context is set after base validation and is cleared in the finally block.
                // Property reads in the checks below run with it set.
                ValidationContext = validation;

                validation.Start(am.bkj(1512978064));
                {
                    // Optional Name
                    var entryType = EntryType;
                    // The type may be absent. If it is present, only the one allowed name passes,
                    // and any other value is reported as incorrect.
                    if (entryType != am.bkj(1513012120) && entryType != null)
                    {
                        validation.ReportIncorrectEntryValue(entryType);
                    }
                }

                validation.Start(am.bkj(1513012129));
                {
                    // Required Name
                    if (EntryBaseVersion == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start(am.bkj(1513012151));
                {
                    // Required Integer
                    if (EntryExtensionLevel == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start(am.bkj(1512992625));
                {
                    // Optional String
                    var entryEntryExtension = EntryURL;
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// The value of the Type key is usually DeveloperExtensions. If
        /// present, it must be DeveloperExtensions.
        /// (Optional)
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }

            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// The name of the PDF specification version that was used for
        /// this extension. This may be a later version number than the
        /// version specified by the Version entry of the PDF document’s
        /// catalog dictionary.
        /// (Required)
        /// </summary>
        public string EntryBaseVersion
        {
            get
            {
                return GetName(am.bkj(1513012129));
            }

            set
            {
                SetName(am.bkj(1513012129), value);
            }
        }

        /// <summary>
        /// The extension level for this particular extension, identified
        /// by prefix.
        /// (Required)
        /// </summary>
        public int? EntryExtensionLevel
        {
            get
            {
                return GetNum(am.bkj(1513012151));
            }

            set
            {
                SetNum(am.bkj(1513012151), value);
            }
        }

        /// <summary>
        /// A URL (preferably ASCII) that can be used to open a web page
        /// describing this extension to the specification.
        /// (Optional)
        /// </summary>
        public string EntryURL
        {
            get
            {
                return GetString(am.bkj(1512992625));
            }

            set
            {
                SetString(am.bkj(1512992625), value);
            }
        }
        /// <summary>
        /// Clear any cached values
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeviceColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Initializes a new instance of the DeviceColorSpaceElement class
        /// </summary>
        public DeviceColorSpaceElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeviceColorSpaceElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeviceColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws unless the atom is an array or a name, as Assign requires.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceColorSpaceElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeviceColorSpaceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceColorSpaceElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the setting, and the new element is created in the
            // relation's host.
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

        /// <summary>
        /// Assign a set of data values
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A device colour space may be a bare name or an array form, so both atom kinds are
            // accepted.
            return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
        }
    }
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeviceNColorSpaceAttributesElement : Element
    {
        private static class FactoryCache
        {
            public static Element.Factory Factory;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// Colorants dictionary entry
        /// </summary>
        protected DictElement<ColorSpaceElement> mEntryColorants;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// Process dictionary entry
        /// </summary>
        protected DeviceNProcessElement mEntryProcess;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// MixingHints dictionary entry
        /// </summary>
        protected DeviceNMixingHintsElement mEntryMixingHints;
        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceAttributesElement class
        /// </summary>
        public DeviceNColorSpaceAttributesElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceAttributesElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom is not a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceAttributesElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeviceNColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceAttributesElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the current Indirect value. The relation supplies only the host.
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

        /// <summary>
        /// Assign a set of data values
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a clone of this element
        /// </summary>
        ///
        /// <returns>Copy of element</returns>
        public override object Clone()
        {
            // The clone keeps the direct or indirect state.
            return Element.Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Colorants and Process are listed as required here, although Validate only checks
            // that they are well formed when present.
            entries.AddRange(new string[] { am.bkj(1513012070), am.bkj(1513012086) });
        }
        /// <summary>
        /// Return the PDF version (e.g. f.PDF10 for PDF version 1.0) of
        /// the document where a named entry was introduced.
        /// </summary>
        ///
        /// <param name="entry">Name of the entry</param>
        ///
        /// <returns>The version number of the specification that introduced
        /// this entry as a PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins if it is known. After that, Subtype, Process and
            // MixingHints map to PDF 1.6, Colorants stays PDF 1.0, and unknown names keep the base
            // result.
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != PDFVersion.None)
            {
                return pdfVersion;
            }
            if ((entry == am.bkj(1512964490)))
            {
                return PDFVersion.PDF16;
            }
            if (entry == am.bkj(1513012070))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513012086))
            {
                return PDFVersion.PDF16;
            }
            if (entry == am.bkj(1513012032))
            {
                return PDFVersion.PDF16;
            }
            return pdfVersion;
        }
        /// <summary>
        /// Validate this element and its child elements
        /// </summary>
        ///
        /// <param name="validation">Report issues here</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Same Start, Finish and context protocol as the other Validate methods: an early
                // return still reaches the finally block.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512964490));
                {
                    // Optional Name
                    var entrySubtype = EntrySubtype;
                    // The subtype may be absent or one of two allowed names. Anything else is
                    // reported with the offending value.
                    if (entrySubtype != am.bkj(1512979336) && entrySubtype != am.bkj(1513012054) && entrySubtype != null)
                    {
                        validation.ReportIncorrectEntryValue(entrySubtype);
                    }
                }

                validation.Start(am.bkj(1513012070));
                {
                    // Optional DictElement<ColorSpaceElement>
                    var entryColorants = EntryColorants;
                    if (entryColorants != null)
                    {
                        foreach (var entryEntryColorantsPair in entryColorants)
                        {
                            // Colorant entries whose value does not resolve to a colour space are
                            // skipped rather than reported.
                            if (entryEntryColorantsPair.Value != null)
                            {
                                entryEntryColorantsPair.Value.Validate(validation);
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513012086));
                {
                    // Optional DeviceNProcessElement
                    var entryProcess = EntryProcess;
                    if (entryProcess != null)
                    {
                        entryProcess.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513012032));
                {
                    // Optional DeviceNMixingHintsElement
                    var entryMixingHints = EntryMixingHints;
                    if (entryMixingHints != null)
                    {
                        entryMixingHints.Validate(validation);
                    }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Subtype of the color space. NChannel may store either spot
        /// colors or process colors representing the full set of colorants
        /// in the document’s original DeviceN, Separation, or ICCBased
        /// color spaces.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490));
            }

            set
            {
                SetName(am.bkj(1512964490), value);
            }
        }

        /// <summary>
        /// Dictionary constituting a color space for each colorant in the
        /// color space. Specifying this dictionary allows a conforming
        /// reader to accurately represent the colors even if it does not
        /// know where to get the color from.
        /// </summary>
        public DictElement<ColorSpaceElement> EntryColorants
        {
            get
            {
                if (mEntryColorants == null)
                {
                    // Built lazily with the colour space factory so each value becomes the
                    // matching colour space element. It stays cached until ClearCache.
                    mEntryColorants = GetDictElement<ColorSpaceElement>(am.bkj(1513012070), false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryColorants;
            }

            set
            {
                // The cache is replaced by whatever SetDictElement returns, so it keeps matching
                // the stored entry.
                mEntryColorants = SetDictElement<ColorSpaceElement>(am.bkj(1513012070), false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        /// <summary>
        /// Dictionary identifying the process color space used when
        /// converting spot colors to the process colors representing the
        /// full set of colorants in the document’s original color spaces
        /// (see 8.6.6 on colour transformation).
        /// </summary>
        public DeviceNProcessElement EntryProcess
        {
            get
            {
                if (mEntryProcess == null)
                {
                    // Read once and cached. ClearCache forces a fresh read.
                    mEntryProcess = GetElement<DeviceNProcessElement>(am.bkj(1513012086), false);
                }
                return mEntryProcess;
            }

            set
            {
                // The cache takes the element returned by the setter, not the value passed in.
                mEntryProcess = SetElement<DeviceNProcessElement>(am.bkj(1513012086), false, value);
            }
        }

        /// <summary>
        /// Dictionary of colorant attribute information used to influence
        /// an extended color visualization system’s color blending
        /// behaviour when trying to blend two or more spot color
        /// separations together.
        /// </summary>
        public DeviceNMixingHintsElement EntryMixingHints
        {
            get
            {
                if (mEntryMixingHints == null)
                {
                    // Read once and cached until ClearCache.
                    mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(am.bkj(1513012032), false);
                }
                return mEntryMixingHints;
            }

            set
            {
                // The cache takes the setter's returned element.
                mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(am.bkj(1513012032), false, value);
            }
        }
        /// <summary>
        /// Clear any cached values
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the caches makes the next property read go back to the dictionary, for
            // example after the underlying atom changes.
            mEntryColorants = null;
            mEntryProcess = null;
            mEntryMixingHints = null;
        }
    }
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeviceNColorSpaceElement : ColorSpaceElement
    {
        private static class FactoryCache
        {
            public static Element.Factory FirstFactory;
            public static Element.Factory SecondFactory;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// Names array element
        /// </summary>
        private AtomicArrayElement<string> mEntryNames;
        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceElement class
        /// </summary>
        public DeviceNColorSpaceElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeviceNColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign refuses the atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeviceNColorSpaceElement(IndirectObject obj) : this()
        {
            // Throws when Assign refuses the object.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNColorSpaceElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect unchanged, and the host comes from the relation.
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
        /// <summary>
        /// Return the PDF version (e.g. f.PDF10 for PDF version 1.0) of
        /// the document where a named entry was introduced.
        /// </summary>
        ///
        /// <param name="entry">Name of the entry</param>
        ///
        /// <returns>The version number of the specification that introduced
        /// this entry as a PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Any entry the base class dates keeps that version. Every other
            // entry, named or not, is reported as PDF 1.3.
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != PDFVersion.None)
            {
                return pdfVersion;
            }
            return PDFVersion.PDF13;
        }
        /// <summary>
        /// Validate this element and its child elements
        /// </summary>
        ///
        /// <param name="validation">Report issues here</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Same protocol: a refused Start returns early, and the finally block still calls
                // Finish and clears the context.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512965828));
                {
                    // Required List<String>
                    var entryNames = EntryNames;
                    // A missing names array is reported. When the array is present, each member is
                    // read in turn.
                    if (entryNames == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryNames != null)
                    {
                        for (var i = 0; i < entryNames.Count; i++)
                        {
                            var member = entryNames[i];
                        }
                    }
                }

                validation.Start(am.bkj(1513012001));
                {
                    // Required ColorSpaceElement
                    var entryTintTransform = EntryAlternateColorSpace;
                    // The alternate colour space is required. It is reported when missing and
                    // validated recursively when present.
                    if (entryTintTransform == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryTintTransform != null)
                    {
                        entryTintTransform.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513011983));
                {
                    // Required FunctionElement
                    var entryTintTransform = EntryTintTransform;
                    // The tint transform is required. It is reported when missing and validated
                    // recursively when present.
                    if (entryTintTransform == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryTintTransform != null)
                    {
                        entryTintTransform.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1512991627));
                {
                    // Optional DeviceNColorSpaceAttributesElement
                    var entryAttributes = EntryAttributes;
                    // The attributes dictionary is optional and is validated only when the array
                    // has a fifth item.
                    if (entryAttributes != null)
                    {
                        entryAttributes.Validate(validation);
                    }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Named color components
        /// </summary>
        public IList<string> EntryNames
        {
            get
            {
                if (mEntryNames == null)
                {
                    // The names are the array item at index 1 and are read as PDF names, not
                    // strings. The wrapper is cached until ClearCache runs.
                    mEntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
                    if (mEntryNames != null)
                    {
                        mEntryNames.AtomicTypes = AtomicTypes.Names;
                    }
                }
                return mEntryNames;
            }

            set
            {
                // With no cached names and no readable names array at index 1, an empty array is
                // put there first so the getter below has something to wrap.
                if (mEntryNames == null && EntryNames == null)
                {
                    ArrayAtom[1] = new ArrayAtom();
                }
                // Reading EntryNames here also builds the cached wrapper that the following Clear
                // and Add calls work through.
                if (EntryNames == null)
                {
                    return;
                }
                // Replaces the contents in place rather than swapping the array atom. A null value
                // leaves an empty names array and does not remove the entry.
                mEntryNames.Clear();
                if (value != null)
                {
                    foreach (var k in value)
                    {
                        mEntryNames.Add(k);
                    }
                }
            }
        }

        /// <summary>
        /// The alternate colorspace
        /// </summary>
        public ColorSpaceElement EntryAlternateColorSpace
        {
            get
            {
                // Array index 2 holds the alternate colour space. This value is not cached, so
                // every read goes back to the array.
                return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
            }

            set
            {
                SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        /// <summary>
        /// The transform function
        /// </summary>
        public FunctionElement EntryTintTransform
        {
            get
            {
                // Array index 3 holds the tint transform, and the autodetect factory picks the
                // element type from the stored object. Like the alternate space, it is read fresh
                // each time.
                return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
            }

            set
            {
                SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Color Space Properties
        /// </summary>
        public DeviceNColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // The attributes dictionary is the optional fifth array item, at index 4, so a
                // shorter array has no attributes and this returns null without touching index 4.
                if (ArrayAtom.Count <= 4)
                {
                    return null;
                }
                else
                {
                    return GetElement<DeviceNColorSpaceAttributesElement>(4, false);
                }
            }

            set
            {
                if (value == null)
                {
                    // Setting null removes index 4 and anything after it, which leaves the first
                    // four items in place.
                    while (ArrayAtom.Count > 4)
                    {
                        ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
                    }
                }
                else
                {
                    // Pads the array with null atoms up to four items so that index 4 sits just
                    // past the end and SetElement can place the attributes dictionary there. For
                    // example, a two-item array gets two null atoms at indexes 2 and 3.
                    while (ArrayAtom.Count < 4)
                    {
                        ArrayAtom.Add(new NullAtom());
                    }
                    SetElement<DeviceNColorSpaceAttributesElement>(4, false, value);
                }
            }
        }
    }
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeviceNMixingHintsElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// Solidities dictionary entry
        /// </summary>
        protected Element mEntrySolidities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// PrintingOrder array entry
        /// </summary>
        protected AtomicArrayElement<string> mEntryPrintingOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// DotGain dictionary entry
        /// </summary>
        protected Element mEntryDotGain;
        /// <summary>
        /// Initializes a new instance of the DeviceNMixingHintsElement class
        /// </summary>
        public DeviceNMixingHintsElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNMixingHintsElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeviceNMixingHintsElement(Atom atom, IndirectObject host) : this()
        {
            // Throws unless the atom is a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNMixingHintsElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeviceNMixingHintsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNMixingHintsElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct override the setting.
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

        /// <summary>
        /// Assign a set of data values
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a clone of this element
        /// </summary>
        ///
        /// <returns>Copy of element</returns>
        public override object Clone()
        {
            // The clone keeps the direct or indirect state.
            return Element.Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // PrintingOrder is listed as required here, while Validate treats it as optional.
            entries.AddRange(new string[] { am.bkj(1513011987) });
        }
        /// <summary>
        /// Return the PDF version (e.g. f.PDF10 for PDF version 1.0) of
        /// the document where a named entry was introduced.
        /// </summary>
        ///
        /// <param name="entry">Name of the entry</param>
        ///
        /// <returns>The version number of the specification that introduced
        /// this entry as a PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins if it is known. All three mixing-hint entries
            // then report PDF 1.0; an unknown name keeps None.
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != PDFVersion.None)
            {
                return pdfVersion;
            }
            if ((entry == am.bkj(1513011431)))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513011987))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513011444))
            {
                return PDFVersion.PDF10;
            }
            return pdfVersion;
        }
        /// <summary>
        /// Validate this element and its child elements
        /// </summary>
        ///
        /// <param name="validation">Report issues here</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Same protocol: the finally block runs even when Start refuses this element.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1513011431));
                {
                    // Optional Object
                    var entrySolidities = EntrySolidities;
                    // The solidities entry is held as a plain Element, so only its own Validate
                    // runs, with no check on its type here.
                    if (entrySolidities != null)
                    {
                        entrySolidities.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513011987));
                {
                    // Optional Array
                    var entryPrintingOrder = EntryPrintingOrder;
                    if (entryPrintingOrder != null)
                    {
                        // The count is taken once before the loop, so the loop runs over the
                        // length as it was at that point.
                        var length = entryPrintingOrder.Count;
                        try
                        {
                            // The child array gets this validation context only while its members
                            // are read, so anything reported during those reads goes to this run.
                            // The finally block clears it even if a read throws.
                            mEntryPrintingOrder.ValidationContext = ValidationContext;
                            for (var i = 0; i < length; ++i)
                            {
                                var entryEntryPrintingOrderValue = entryPrintingOrder[i];
                            }
                        }
                        finally
                        {
                            mEntryPrintingOrder.ValidationContext = null;
                        }
                    }
                }

                validation.Start(am.bkj(1513011444));
                {
                    // Optional Object
                    var entryDotGain = EntryDotGain;
                    // The dot gain entry may be a name or a dictionary, so it is held as a plain
                    // Element and validated generically.
                    if (entryDotGain != null)
                    {
                        entryDotGain.Validate(validation);
                    }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Dictionary of spot colors and the amount of each that optimally
        /// absorbs light associated with one unit area of the additive
        /// primary color for which it is most absorptive.
        /// </summary>
        public Element EntrySolidities
        {
            get
            {
                if (mEntrySolidities == null)
                {
                    // Read lazily as a generic element and cached until ClearCache.
                    mEntrySolidities = GetElement<Element>(am.bkj(1513011431), false);
                }
                return mEntrySolidities;
            }

            set
            {
                mEntrySolidities = SetElement<Element>(am.bkj(1513011431), false, value);
            }
        }

        /// <summary>
        /// Array of spot colorant names indicating the printing order
        /// in which inks printed on one another can be assumed to mix
        /// transparently.
        /// </summary>
        public IList<string> EntryPrintingOrder
        {
            get
            {
                if (mEntryPrintingOrder == null)
                {
                    // Members are read as PDF names.
                    mEntryPrintingOrder = GetAtomicArrayElement<string>(am.bkj(1513011987), false, AtomicTypes.Names);
                }
                return mEntryPrintingOrder;
            }

            set
            {
                // The existing cached wrapper is passed in so the setter can reuse or replace it,
                // and the result becomes the new cache.
                mEntryPrintingOrder = SetAtomicArrayElement(am.bkj(1513011987), AtomicTypes.Names, mEntryPrintingOrder, value);
            }
        }

        /// <summary>
        /// Either the name of a function, or a dictionary
        /// associating spot colorants with dot gain functions See 10.3.
        /// </summary>
        public Element EntryDotGain
        {
            get
            {
                if (mEntryDotGain == null)
                {
                    // Cached after the first read, whether it is a name or a dictionary.
                    mEntryDotGain = GetElement<Element>(am.bkj(1513011444), false);
                }
                return mEntryDotGain;
            }

            set
            {
                mEntryDotGain = SetElement<Element>(am.bkj(1513011444), false, value);
            }
        }
        /// <summary>
        /// Clear any cached values
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All three caches are cleared so later reads reflect the dictionary.
            mEntrySolidities = null;
            mEntryPrintingOrder = null;
            mEntryDotGain = null;
        }
    }
    /// <summary>
    /// Set of support classes
    /// </summary>
    public class DeviceNProcessElement : Element
    {
        private static class FactoryCache
        {
            public static Element.Factory Factory;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// ColorSpace entry
        /// </summary>
        protected ColorSpaceElement mEntryColorSpace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// Components array entry
        /// </summary>
        protected AtomicArrayElement<string> mEntryComponents;
        /// <summary>
        /// Initializes a new instance of the DeviceNProcessElement class
        /// </summary>
        public DeviceNProcessElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNProcessElement class
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public DeviceNProcessElement(Atom atom, IndirectObject host) : this()
        {
            // Throws unless the atom is a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNProcessElement class
        /// </summary>
        ///
        /// <param name="obj">Object to base element on</param>
        public DeviceNProcessElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the DeviceNProcessElement class
        /// </summary>
        ///
        /// <param name="relation">Element to base new element on</param>
        /// <param name="options">Creation options</param>
        public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect unchanged, and the host comes from the relation.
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

        /// <summary>
        /// Assign a set of data values
        /// </summary>
        ///
        /// <param name="atom">Atom to base element on</param>
        /// <param name="host">Host document</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a clone of this element
        /// </summary>
        ///
        /// <returns>Copy of element</returns>
        public override object Clone()
        {
            // The clone keeps the direct or indirect state.
            return Element.Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // ColorSpace and Components are required, matching the checks in Validate.
            entries.AddRange(new string[] { am.bkj(1512977562), am.bkj(1513011398) });
        }
        /// <summary>
        /// Return the PDF version (e.g. f.PDF10 for PDF version 1.0) of
        /// the document where a named entry was introduced.
        /// </summary>
        ///
        /// <param name="entry">Name of the entry</param>
        ///
        /// <returns>The version number of the specification that introduced
        /// this entry as a PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins if it is known. ColorSpace and Components
            // then report PDF 1.0.
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != PDFVersion.None)
            {
                return pdfVersion;
            }
            if ((entry == am.bkj(1512977562)))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1513011398))
            {
                return PDFVersion.PDF10;
            }
            return pdfVersion;
        }
        /// <summary>
        /// Validate this element and its child elements
        /// </summary>
        ///
        /// <param name="validation">Report issues here</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Same protocol: the finally block runs even when Start refuses this element.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512977562));
                {
                    // Required ColorSpaceElement
                    var entryColorSpace = EntryColorSpace;
                    // The process colour space is required. It is reported when missing and
                    // validated recursively when present.
                    if (entryColorSpace == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryColorSpace != null)
                    {
                        entryColorSpace.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513011398));
                {
                    // Required Array
                    var entryComponents = EntryComponents;
                    // The components array is required. Its absence is reported, and when present
                    // each member is read.
                    if (entryComponents == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryComponents != null)
                    {
                        // The length is taken once, before the context is attached.
                        var length = entryComponents.Count;
                        try
                        {
                            // Same pattern as for the printing order: the components array reports
                            // into this run only while the loop reads its members, and the context
                            // is always cleared afterwards.
                            mEntryComponents.ValidationContext = ValidationContext;
                            for (var i = 0; i < length; ++i)
                            {
                                var entryEntryComponentsValue = entryComponents[i];
                            }
                        }
                        finally
                        {
                            mEntryComponents.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Color space in which this entry’s components have their values
        /// defined. It can be any device colour space or CIE-based colour
        /// space, but not a special colour space.
        /// </summary>
        public ColorSpaceElement EntryColorSpace
        {
            get
            {
                if (mEntryColorSpace == null)
                {
                    // Read through the colour space factory, so the cached element is the specific
                    // colour space type. It is cached until ClearCache.
                    mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), true, ElementFactories.ColorSpaceFactory);
                }
                return mEntryColorSpace;
            }

            set
            {
                // The cache takes the element the setter returns.
                mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), true, ElementFactories.ColorSpaceFactory, value);
            }
        }

        /// <summary>
        /// Array of component names, equal in length to the number of
        /// colour-valued entries in this dictionary. Ordering in this
        /// array must be consistent with the order of the component
        /// values in the DeviceN colour space of the printer that produced
        /// the files.
        /// </summary>
        public IList<string> EntryComponents
        {
            get
            {
                if (mEntryComponents == null)
                {
                    // Components are read as PDF names and cached.
                    mEntryComponents = GetAtomicArrayElement<string>(am.bkj(1513011398), false, AtomicTypes.Names);
                }
                return mEntryComponents;
            }

            set
            {
                // The current cache is handed to the setter, and its result replaces the cache.
                mEntryComponents = SetAtomicArrayElement(am.bkj(1513011398), AtomicTypes.Names, mEntryComponents, value);
            }
        }
        /// <summary>
        /// Clear any cached values
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing both caches makes the next reads return to the dictionary.
            mEntryColorSpace = null;
            mEntryComponents = null;
        }
    }
}
