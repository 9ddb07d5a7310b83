/*
 * An action element with an action-type name that Validate requires, a file specification, a
 * destination, a new-window flag and a nested target element. The destination is the unusual
 * entry. Its getter inspects the resolved atom and wraps a name or string as a plain Element,
 * otherwise building a DestinationElement through the autodetect factory, and its setter writes
 * any non-null value through that same factory. Validate checks the action name against one
 * accepted value, then walks the entries in version-table order, validating nested elements that
 * are present. The three element-valued entries are cached in fields that ClearCache resets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class EmbeddedGoToActionElement : ActionElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// Typed as Element because it may hold a plain wrapper around a name or string, or a
        /// DestinationElement.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TargetElement mEntryT;
        public EmbeddedGoToActionElement()
        {
        }
        public EmbeddedGoToActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public EmbeddedGoToActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Clone<EmbeddedGoToActionElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Three keys are added to the base list: the action-type key checked in Validate, the
            // destination key and the target key.
            entries.AddRange(new string[3] { am.bkj(1512988249), am.bkj(1512994389), am.bkj(1512991442) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Any nonzero version from ActionElement wins. Only keys it leaves at 0 fall to the
            // five PDF10 comparisons below.
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != 0)
            {
                return pDFVersion;
            }
            if (entry == am.bkj(1512988249))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512980394))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512994389))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513011178))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991442))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            return pDFVersion;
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
                validation.Start(am.bkj(1512988249));
                string entryS = EntryS;
                // An absent action name is reported as missing. The second test skips null, so the
                // same absence is not also reported as an incorrect value.
                if (entryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(entryS == am.bkj(1512993211)) && entryS != null)
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkj(1512980394));
                FileSpecificationElement entryF = EntryF;
                if (entryF != null)
                {
                    entryF.Validate(validation);
                }
                validation.Start(am.bkj(1512994389));
                Element entryD = EntryD;
                // The name or string text is read and discarded. The Element is then validated the
                // same way for every form, and skipped when the entry is absent.
                if (entryD != null && entryD.Atom is NameAtom)
                {
                    _ = ((NameAtom)entryD.Atom).Text;
                }
                if (entryD != null && entryD.Atom is StringAtom)
                {
                    _ = ((StringAtom)entryD.Atom).Text;
                }
                entryD?.Validate(validation);
                validation.Start(am.bkj(1513011178));
                // The new-window flag is read only to run its getter under this entry's Start.
                bool? entryNewWindow = EntryNewWindow;
                validation.Start(am.bkj(1512991442));
                TargetElement entryT = EntryT;
                if (entryT != null)
                {
                    entryT.Validate(validation);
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
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null)
                {
                    // ElementFactories.FileSpecificationFactory is passed on both read and write,
                    // so both directions build the element the same way.
                    mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The raw entry is kept to build the wrapper, while its resolved form decides
                    // which branch runs.
                    Atom atom = DictAtom[am.bkj(1512994389)];
                    Atom atom2 = Host.Resolve(atom);
                    // An absent entry leaves mEntryD null, so the lookup repeats on the next read.
                    if (atom2 != null)
                    {
                        if (atom2 is NameAtom)
                        {
                            mEntryD = new Element(atom, Host);
                        }
                        else if (atom2 is StringAtom)
                        {
                            mEntryD = new Element(atom, Host);
                        }
                        else
                        {
                            // Any resolved kind other than a name or string goes through
                            // GetElement with the autodetect factory, typed as DestinationElement.
                            mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                return mEntryD;
            }
            set
            {
                // Every non-null branch calls SetElement with the autodetect factory and differs
                // only in the static type passed. For example, a DestinationElement value is
                // passed as that type.
                if (value != null && value.Atom is NameAtom)
                {
                    mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value != null && value.Atom is StringAtom)
                {
                    mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value is DestinationElement)
                {
                    mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                    return;
                }
                if (value != null)
                {
                    mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                // A null value clears the entry, with no factory, and resets the cache to the
                // result.
                mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
            }
        }
        public bool? EntryNewWindow
        {
            get
            {
                return GetBool(am.bkj(1513011178));
            }
            set
            {
                SetBool(am.bkj(1513011178), value);
            }
        }
        public TargetElement EntryT
        {
            get
            {
                if (mEntryT == null)
                {
                    // The target element is built with no factory and cached until ClearCache or
                    // the setter replaces it.
                    mEntryT = GetElement<TargetElement>(am.bkj(1512991442), false, null);
                }
                return mEntryT;
            }
            set
            {
                mEntryT = SetElement(am.bkj(1512991442), false, null, value);
            }
        }
        public override void ClearCache()
        {
            // All three cached entries are reset so later reads return to the dictionary.
            base.ClearCache();
            mEntryF = null;
            mEntryD = null;
            mEntryT = null;
        }
    }

}
