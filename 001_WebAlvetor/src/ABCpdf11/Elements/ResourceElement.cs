/*
 * Wraps a dictionary atom whose entries map names to graphics-state, colour-space, pattern,
 * shading, XObject, font and generic elements, plus one array of names. Each entry is wrapped on
 * first access by a getter that caches it in a protected field. ClearCache drops all eight caches
 * together, so the next read of any entry rebuilds it from the atom. GetEntryVersion supplies the
 * PDF version that introduced each key. Validate walks the entries in declaration order,
 * validating every non-null value of each dictionary under one shared Validation and reporting any
 * exception rather than throwing it.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Security.Cryptography;
    using System.Collections;
    using System.Linq.Expressions;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Operations;
    using WebAlvetor.ABCpdf11.Objects.Encryption;
    public class ResourceElement : Element
    {
        /// <summary>
        /// Cached wrappers, one per entry. Each stays null until its getter first runs, and returns
        /// to null when ClearCache runs. A setter refreshes its own field with the helper's return
        /// value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<GraphicsStateParameterElement> mEntryExtGState;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorSpace;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<PatternElement> mEntryPattern;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<ShadingElement> mEntryShading;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<XObjectElement> mEntryXObject;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<FontElement> mEntryFont;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryProcSet;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<Element> mEntryProperties;
        public ResourceElement()
        {
        }

        /// <summary>
        /// Wraps an existing atom. Together with the Assign override below, this rejects any
        /// non-dictionary atom with ArgumentException.
        /// </summary>
        public ResourceElement(Atom atom, IndirectObject host) :
            this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Same contract as the atom constructor, taking an indirect object instead. An
        /// unassignable object throws ArgumentException.
        /// </summary>
        public ResourceElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new element in relation's host. Direct and Indirect force the Indirect flag,
        /// and Default keeps the parameterless constructor's setting. A null relation throws
        /// NullReferenceException at relation.Host.
        /// </summary>
        public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// The base check runs first, and its failure is passed straight through. A successful base
        /// assign with a non-dictionary atom still returns false; an array atom, for example, makes
        /// the atom constructor throw ArgumentException.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            if (!base.Assign(atom, host))
                return false;
            if (!(Atom is DictAtom))
                return false;
            return true;
        }

        public override object Clone()
        {
            // Passes the current Indirect setting to the generic clone helper.
            return Clone<ResourceElement>(this, Indirect);
        }

        public DictElement<GraphicsStateParameterElement> EntryExtGState
        {
            get
            {
                // The only dictionary here built without a factory: null is passed where the
                // others supply one.
                if (mEntryExtGState == null)
                    mEntryExtGState = GetDictElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, null);
                return mEntryExtGState;
            }

            set
            {
                mEntryExtGState = SetDictElement(am.bkj(1512977546), false, null, value);
            }
        }

        public DictElement<ColorSpaceElement> EntryColorSpace
        {
            get
            {
                // Values are built through ColorSpaceFactory, and the setter passes the same
                // factory so reads and writes agree.
                if (mEntryColorSpace == null)
                    mEntryColorSpace = GetDictElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
                return mEntryColorSpace;
            }

            set
            {
                mEntryColorSpace = SetDictElement(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        public DictElement<PatternElement> EntryPattern
        {
            get
            {
                // The pattern, shading, XObject and font dictionaries all pass AutodetectFactory
                // to build their values.
                if (mEntryPattern == null)
                    mEntryPattern = GetDictElement<PatternElement>(am.bkj(1512979390), false, ElementFactories.AutodetectFactory);
                return mEntryPattern;
            }

            set
            {
                mEntryPattern = SetDictElement(am.bkj(1512979390), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public DictElement<ShadingElement> EntryShading
        {
            get
            {
                if (mEntryShading == null)
                    mEntryShading = GetDictElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory);
                return mEntryShading;
            }

            set
            {
                mEntryShading = SetDictElement(am.bkj(1512977515), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public DictElement<XObjectElement> EntryXObject
        {
            get
            {
                if (mEntryXObject == null)
                    mEntryXObject = GetDictElement<XObjectElement>(am.bkj(1512967730), false, ElementFactories.AutodetectFactory);
                return mEntryXObject;
            }

            set
            {
                mEntryXObject = SetDictElement(am.bkj(1512967730), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public DictElement<FontElement> EntryFont
        {
            get
            {
                if (mEntryFont == null)
                    mEntryFont = GetDictElement<FontElement>(am.bkj(1512967825), false, ElementFactories.AutodetectFactory);
                return mEntryFont;
            }

            set
            {
                mEntryFont = SetDictElement(am.bkj(1512967825), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public IList<string> EntryProcSet
        {
            get
            {
                // Read as an atomic array of names rather than of elements, so indexing yields
                // plain strings and not wrappers.
                if (mEntryProcSet == null)
                    mEntryProcSet = GetAtomicArrayElement<string>(am.bkj(1513021315), false, AtomicTypes.Names);
                return mEntryProcSet;
            }

            set
            {
                // Unlike the dictionary setters, this one hands the current cache to the helper
                // together with the new value.
                mEntryProcSet = SetAtomicArrayElement(am.bkj(1513021315), AtomicTypes.Names, mEntryProcSet, value);
            }
        }

        public DictElement<Element> EntryProperties
        {
            get
            {
                // Values are typed only as Element and built through PrivateObjectFactory, so
                // callers get no narrower subclass from this dictionary.
                if (mEntryProperties == null)
                    mEntryProperties = GetDictElement<Element>(am.bkj(1513021362), false, ElementFactories.PrivateObjectFactory);
                return mEntryProperties;
            }

            set
            {
                mEntryProperties = SetDictElement(am.bkj(1513021362), false, ElementFactories.PrivateObjectFactory, value);
            }
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first for entries it knows. Otherwise the shading key maps to
            // PDF 1.3, the properties key to 1.2, and the rest to 1.0. An unknown key falls
            // through as Unknown.
            var vers = base.GetEntryVersion(entry);
            if (vers != PDFVersion.Unknown)
                return vers;
            if (entry == am.bkj(1512977546))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1512977562))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1512979390))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1512977515))
                return PDFVersion.PDF13;
            if (entry == am.bkj(1512967730))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1512967825))
                return PDFVersion.PDF10;
            // Combines the PDF 1.0 introduction with the PDF 2.0 deprecation flag in one returned
            // value.
            if (entry == am.bkj(1513021315))
                return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkj(1513021362))
                return PDFVersion.PDF12;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start refuses the element, the early return still runs the finally block, so
                // Finish is always called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set so later checks and child wrappers report into this run. It is cleared in
                // finally even when a child throws.
                ValidationContext = validation;
                // Each entry check is preceded by a Start call naming its key, so reports raised
                // inside the block belong to that entry.
                validation.Start(am.bkj(1512977546));
                {
                    var val = EntryExtGState;
                    if (val != null)
                    {
                        // Every value of the dictionary is validated in turn, and null values are
                        // skipped. The same pattern repeats for each dictionary entry below.
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1512977562));
                {
                    var val = EntryColorSpace;
                    if (val != null)
                    {
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1512979390));
                {
                    var val = EntryPattern;
                    if (val != null)
                    {
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1512977515));
                {
                    var val = EntryShading;
                    if (val != null)
                    {
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1512967730));
                {
                    var val = EntryXObject;
                    if (val != null)
                    {
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1512967825));
                {
                    var val = EntryFont;
                    if (val != null)
                    {
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1513021315));
                {
                    var val = EntryProcSet;
                    if (val != null)
                    {
                        // The count is taken once before the loop. The wrapper holds this run's
                        // context only for the loop and loses it in finally.
                        int valCount = val.Count;
                        try
                        {
                            mEntryProcSet.ValidationContext = ValidationContext;
                            for (int valIndex = 0; valIndex < valCount; ++valIndex)
                            {
                                string curVal = val[valIndex];
                            }
                        }
                        finally
                        {
                            mEntryProcSet.ValidationContext = null;
                        }
                    }
                }

                validation.Start(am.bkj(1513021362));
                {
                    var val = EntryProperties;
                    if (val != null)
                    {
                        // Generic property values are validated through their own Validate
                        // override, whatever subclass the factory produced.
                        foreach (var item in val)
                        {
                            if (item.Value == null)
                                continue;
                            item.Value.Validate(validation);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception from any getter or child stops the remaining checks. It is reported
                // against this element instead of propagating.
                validation.ReportException(this, exc);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // All eight caches are dropped together, so each getter rebuilds its wrapper from the
            // atom on its next access.
            mEntryExtGState = null;
            mEntryColorSpace = null;
            mEntryPattern = null;
            mEntryShading = null;
            mEntryXObject = null;
            mEntryFont = null;
            mEntryProcSet = null;
            mEntryProperties = null;
        }
    }
}
