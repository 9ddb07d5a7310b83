/*
 * Wraps a PDF dictionary with two entries: EntryInstance, a rich-media instance element that must
 * be an indirect object, and EntryData, which holds either a string or a stream. Assign accepts
 * only dictionary atoms. GetRequiredEntries adds both keys, and GetEntryVersion gives them a
 * minimum of PDF17Extension3. Validate checks the two entries in order, and ClearCache drops their
 * cached elements.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a dictionary in the Rich Media (3D Artwork) section in the PDF specification.
    /// This class has not been verified by Adobe, and should be considered experimental.
    /// </summary>
    public class ViewParamsElement : Element
    {
        #region tagForm

        public ViewParamsElement() { }

        public ViewParamsElement(Atoms.Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public ViewParamsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object is created in the host of relation. The Indirect and Direct options
            // override the default before creation.
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        public override bool Assign(Atoms.Atom atom, IndirectObject host)
        {
            // The base binding alone is not enough, because the atom must also be a DictAtom.
            // Otherwise the atom constructor throws ArgumentException.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        #endregion

        #region tagVersion

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512998352), am.bkj(1512998307) });
        }

        /// <summary>
        /// Get the lowest possible PDF version for the specified Entry.
        /// </summary>
        /// <param name="entry">The Entry.</param>
        /// <returns>The lowest possible PDF version for the specified Entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // is our base supported?
            PDFVersion ver = base.GetEntryVersion(entry);
            // A base version above PDF10 is returned unchanged; local keys are only consulted when
            // the base gives the minimum or None.
            if (ver != PDFVersion.PDF10 && ver != PDFVersion.None) return ver;

            // supported by 1.7 extension 3
            if (entry == am.bkj(1512998352) || entry == am.bkj(1512998307))
            {
                // For example, if the base answers PDF10 or None for either key, the result
                // becomes PDF17Extension3. Any higher base answer has already been returned
                // unchanged.
                ver = PDFVersion.PDF17Extension3;
            }

            return ver;
        }

        #endregion

        #region life

        public override void Validate(Validation validation)
        {
            // This follows the same pattern as the other elements: Finish always runs, the context
            // is always cleared, and exceptions are reported, not rethrown.
            try
            {
                // validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                #region tagValidation
                validation.Start(am.bkj(1512998352));
                var entryInstance = EntryInstance;
                if (entryInstance == null) validation.ReportMissingRequiredEntry();
                if (entryInstance != null)
                {
                    // An instance with no Ref is reported as not an indirect object, and it is
                    // validated either way.
                    if (null == entryInstance.Ref && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryInstance.Validate(validation);
                }
                validation.Start(am.bkj(1512998307));
                Element entryData = EntryData;
                if (entryData?.Atom is Atoms.StringAtom)
                {
                    var text = ((Atoms.StringAtom) entryData.Atom).Text;
                }
                if (entryData != null && entryData != null) entryData.Validate(validation);
                #endregion
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // tidy up
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region tagEntryInstance
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryInstance;
        public RichMediaInstanceElement EntryInstance
        {
            get
            {
                if (mEntryInstance == null)
                {
                    // The instance is looked up and set with true as the second argument, matching
                    // the stream form of EntryData.
                    mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkj(1512998352), true, null);
                }
                return mEntryInstance;
            }
            set
            {
                mEntryInstance = SetElement(am.bkj(1512998352), true, null, value);
            }
        }
        #endregion

        #region tagEntryData
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryData;
        public Element EntryData
        {
            get
            {
                if (mEntryData == null)
                {
                    // A string atom is wrapped as a plain Element over the unresolved atom. Any
                    // other resolved value is read as a StreamElement, and an absent key leaves
                    // the field null.
                    var a = DictAtom[am.bkj(1512998307)];
                    var t = Host.Resolve(a);
                    if (t != null)
                    {
                        if (t is Atoms.StringAtom) mEntryData = new Element(a, Host);
                        else mEntryData = GetElement<StreamElement>(am.bkj(1512998307), true, null);
                    }
                }
                return mEntryData;
            }
            set
            {
                // A string is stored with false and the autodetect factory, and a StreamElement
                // with true and no factory. Any other element is stored with true and the
                // autodetect factory, and null is written with no factory.
                if (value?.Atom is Atoms.StringAtom) mEntryData = SetElement(am.bkj(1512998307), false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement) mEntryData = SetElement(am.bkj(1512998307), true, null, value as StreamElement);
                else if (value != null) mEntryData = SetElement(am.bkj(1512998307), true, ElementFactories.AutodetectFactory, value);
                else mEntryData = SetElement<Element>(am.bkj(1512998307), false, null, null);
            }
        }
        #endregion

        #endregion

        #region internal

        public override void ClearCache()
        {
            // Only the two cached element fields need resetting after the base cache is cleared.
            base.ClearCache();

            mEntryInstance = null;
            mEntryData = null;
        }

        #endregion
    }
}
