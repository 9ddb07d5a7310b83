/*
 * Wraps a dictionary atom holding two name entries, four sub-element entries and one array of
 * file-specification elements, all marked as introduced by the same PDF 1.7 extension level.
 * Sub-elements and the array are built lazily and cached in protected fields until ClearCache
 * resets them. The two name entries are read from the atom on every access. Validate checks the
 * names against fixed sets and requires the view and configuration entries to be indirect objects.
 * It validates every present child with the same Validation and turns any exception into a report.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Linq.Expressions;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Operations;
    using WebAlvetor.ABCpdf11.Objects.Encryption;
    public class RichMediaActivationElement : Element
    {
        /// <summary>
        /// Cached wrappers for the sub-element and array entries. Null means not yet read or
        /// cleared by ClearCache, and each getter rebuilds its own on the next access.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaAnimationElement mEntryAnimation;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DViewElement mEntryView;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaConfigElement mEntryConfiguration;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaPresentationElement mEntryPresentation;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryScripts;
        public RichMediaActivationElement()
        {
        }

        /// <summary>
        /// Wraps an existing atom. Assign rejects non-dictionary atoms, which makes this
        /// constructor throw ArgumentException.
        /// </summary>
        public RichMediaActivationElement(Atom atom, IndirectObject host) :
            this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public RichMediaActivationElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new element in relation's host. Direct and Indirect force the Indirect flag,
        /// while Default leaves it unchanged. A null relation throws NullReferenceException at
        /// relation.Host.
        /// </summary>
        public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// The base assign must succeed first. A non-dictionary atom then returns false, which the
        /// atom constructor turns into ArgumentException.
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
            return Clone<RichMediaActivationElement>(this, Indirect);
        }

        public string EntryType
        {
            get
            {
                // Name entries are not cached. Each get reads the atom, and each set writes it
                // directly.
                return GetName(am.bkj(1512978064));
            }

            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public string EntryCondition
        {
            get
            {
                return GetName(am.bkj(1513021341));
            }

            set
            {
                SetName(am.bkj(1513021341), value);
            }
        }

        public RichMediaAnimationElement EntryAnimation
        {
            get
            {
                // Built with no factory on first read, then cached. The presentation entry below
                // is handled the same way.
                if (mEntryAnimation == null)
                    mEntryAnimation = GetElement<RichMediaAnimationElement>(am.bkj(1513021293), false, null);
                return mEntryAnimation;
            }

            set
            {
                mEntryAnimation = SetElement(am.bkj(1513021293), false, null, value);
            }
        }

        public D3DViewElement EntryView
        {
            get
            {
                // Built on first read and cached. Validate later reports it when the wrapper has
                // no Ref.
                if (mEntryView == null)
                    mEntryView = GetElement<D3DViewElement>(am.bkj(1512991901), true, null);
                return mEntryView;
            }

            set
            {
                mEntryView = SetElement(am.bkj(1512991901), true, null, value);
            }
        }

        public RichMediaConfigElement EntryConfiguration
        {
            get
            {
                if (mEntryConfiguration == null)
                    mEntryConfiguration = GetElement<RichMediaConfigElement>(am.bkj(1513021309), true, null);
                return mEntryConfiguration;
            }

            set
            {
                mEntryConfiguration = SetElement(am.bkj(1513021309), true, null, value);
            }
        }

        public RichMediaPresentationElement EntryPresentation
        {
            get
            {
                if (mEntryPresentation == null)
                    mEntryPresentation = GetElement<RichMediaPresentationElement>(am.bkj(1513021249), false, null);
                return mEntryPresentation;
            }

            set
            {
                mEntryPresentation = SetElement(am.bkj(1513021249), false, null, value);
            }
        }

        public ArrayElement<FileSpecificationElement> EntryScripts
        {
            get
            {
                // Array items are built through FileSpecificationFactory, and the setter passes
                // the same factory.
                if (mEntryScripts == null)
                    mEntryScripts = GetArrayElement<FileSpecificationElement>(am.bkj(1513021268), true, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryScripts;
            }

            set
            {
                mEntryScripts = SetArrayElement(am.bkj(1513021268), true, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first. Failing that, all seven keys of this class map to the
            // same PDF 1.7 extension level, and any other key returns Unknown.
            var vers = base.GetEntryVersion(entry);
            if (vers != PDFVersion.Unknown)
                return vers;
            if (entry == am.bkj(1512978064))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021341))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021293))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991901))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021309))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021249))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021268))
                return PDFVersion.PDF17Extension3;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start refuses the element, the early return still passes through finally, so
                // Finish runs.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set so later checks and child wrappers can report into this run. It is cleared
                // in finally even after an exception.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    var val = EntryType;
                    // The type name may be absent. When present, it must equal the one allowed
                    // name, or it is reported with its value.
                    if (val != am.bkj(1513012519) && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start(am.bkj(1513021341));
                {
                    var val = EntryCondition;
                    // The condition may be absent. When present, it must be one of three allowed
                    // names, and any other name is reported with its value.
                    if (val != am.bkj(1512998406) && val != am.bkj(1512994401) && val != am.bkj(1512994423) && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start(am.bkj(1513021293));
                {
                    // Validated only when present, with no indirect-object check, unlike the view
                    // and configuration entries.
                    var val = EntryAnimation;
                    if (val != null)
                        val.Validate(validation);
                }

                validation.Start(am.bkj(1512991901));
                {
                    D3DViewElement val = EntryView;
                    if (val != null)
                    {
                        // A view wrapper with no Ref is reported as not indirect but is still
                        // validated. Both problems can therefore appear for the same entry.
                        if (val.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        val.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513021309));
                {
                    RichMediaConfigElement val = EntryConfiguration;
                    if (val != null)
                    {
                        // The configuration entry follows the same rule as the view: no Ref means
                        // a not-indirect report, followed by the normal validation.
                        if (val.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        val.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513021249));
                {
                    var val = EntryPresentation;
                    if (val != null)
                        val.Validate(validation);
                }

                validation.Start(am.bkj(1513021268));
                {
                    var val = EntryScripts;
                    if (val != null)
                    {
                        int valCount = val.Count;
                        try
                        {
                            // The scripts wrapper holds this run's context only for the loop. Null
                            // items are skipped, and each present file specification validates
                            // itself.
                            mEntryScripts.ValidationContext = ValidationContext;
                            for (int valIndex = 0; valIndex < valCount; ++valIndex)
                            {
                                var curVal = val[valIndex];
                                if (curVal == null)
                                    continue;
                                curVal.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryScripts.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception from any getter or child stops the remaining checks. It is recorded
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
            // Drops every cached wrapper, so the next read of each entry rebuilds it from the
            // atom.
            mEntryAnimation = null;
            mEntryView = null;
            mEntryConfiguration = null;
            mEntryPresentation = null;
            mEntryScripts = null;
        }
    }
}
