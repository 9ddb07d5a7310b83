using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Encapsulates an MediaClipData Dictionary.
    /// </summary>
    public class MediaClipDataElement : MediaClipElement
    {

        #region ## Internal Classes

        private static class FactoryCache
        {
            public static Element.Factory FirstFactory;
            public static Element.Factory SecondFactory;
        }

        #endregion

        #region ## Internal Variables

        /// <summary>
        /// Fast access to the Entry. [Required]. Media clip data.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected                  Element mEntryD;
        /// <summary>
        /// Fast access to the Entry. [Optional]. Media clip play permission dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPermissionsElement mEntryP;
        /// <summary>
        /// Fast access to the Entry. [Optional]. Alternate names for the clip, to ensure accessibility and to customize behavior.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected  AtomicArrayElement<string> mEntryAlt;
        /// <summary>
        /// Fast access to the Entry. [Optional]. A list of media, each suggested for use by certain MediaPlayerInfo dictionaries in preference to the data files specified in D.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected         MediaPlayersElement mEntryPL;
        /// <summary>
        /// Fast access to the Entry. [Optional]. A dictionary that specifies settings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected                 Element mEntryMH;
        /// <summary>
        /// Fast access to the Entry. [Optional]. A dictionary that approximates the appearance of a hardware device.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected                 Element mEntryBE;

        #endregion

        #region ## Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaClipDataElement"/> class.
        /// </summary>
        public MediaClipDataElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaClipDataElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MediaClipDataElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaClipDataElement"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MediaClipDataElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaClipDataElement"/> class.
        /// </summary>
        /// <param name="relation">The Relation.</param>
        /// <param name="options">Indirectness to use for Element. Default uses the default for the derived type. </param>
        public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region ## Element Members

        /// <summary>
        /// Deep-clones the element.
        /// </summary>
        /// <returns>Cloned Element.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512988249),
                am.bkj(1512994389),
            });
        }

        /// <summary>
        /// Gets the PDFVersion of the entry.
        /// </summary>
        /// <param name="entry">The Dictionary entry.</param>
        /// <returns>The PDF version in which the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1512988249)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1512994389)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005728)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1512964928)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005711)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005753)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005750)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1512992558)) result = PDFVersion.PDF10;
            return result;
        }

        /// <summary>
        /// Checks the validity of the element.
        /// </summary>
        /// <param name="validation">The Validation environment.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var entry_Type = this.EntryType;
                // An absent Type passes; a present value must match the expected name exactly.
                if (entry_Type != null && entry_Type != am.bkj(1513005701)) validation.ReportIncorrectEntryValue(entry_Type);
                validation.Start(am.bkj(1512988249));
                var entry_S = this.EntryS;
                if (entry_S == null) validation.ReportMissingRequiredEntry();
                // S is both required and fixed to one value, so absence and a wrong value are
                // reported separately.
                if (entry_S != null && entry_S != am.bkj(1513009194)) validation.ReportIncorrectEntryValue(entry_S);
                validation.Start(am.bkj(1512994389));
                var entry_D = this.EntryD;
                if (entry_D == null) validation.ReportMissingRequiredEntry();
                if (entry_D != null) entry_D.Validate(validation);
                validation.Start(am.bkj(1513005728));
                var entry_CT = this.EntryCT;
                validation.Start(am.bkj(1512964928));
                var entry_P = this.EntryP;
                if (entry_P != null) entry_P.Validate(validation);
                validation.Start(am.bkj(1513005711));
                var entry_Alt = this.EntryAlt;
                if (entry_Alt != null)
                {
                    var cnt = entry_Alt.Count;
                    try
                    {
                        // The array's context is set only while the items are read, so problems
                        // found by the indexer are attributed to this entry.
                        mEntryAlt.ValidationContext = ValidationContext;
                        // Each item is read only so the indexer can check its type; the values are
                        // discarded.
                        for (int i = 0; i < cnt; i++) { var temp = entry_Alt[i]; }
                    }
                    finally
                    {
                        // Cleared in finally so a failure while reading items does not leave the
                        // array pointing at an old validation.
                        mEntryAlt.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513005753));
                var entry_PL = this.EntryPL;
                if (entry_PL != null) entry_PL.Validate(validation);
                validation.Start(am.bkj(1513005750));
                var entry_MH = this.EntryMH;
                if (entry_MH != null) entry_MH.Validate(validation);
                validation.Start(am.bkj(1512992558));
                var entry_BE = this.EntryBE;
                if (entry_BE != null) entry_BE.Validate(validation);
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

        #endregion

        #region ## Entry Properties

        /// <summary>
        /// Gets or sets the EntryD Entry of the <see cref="MediaClipDataElement"/> dictionary. [Required]. Media clip data.
        /// </summary>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The resolved atom decides the wrapper: a dictionary without the tested key
                    // is read as a file specification, anything else as a form XObject.
                    var link = DictAtom[am.bkj(1512994389)];
                    var atom = Host.Resolve(link);
                    // An absent entry leaves the cache null, so each read retries resolution.
                    if (atom != null)
                    {
                        if (atom is DictAtom && ((DictAtom)atom)[am.bkj(1512997131)] == null) mEntryD = GetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory);
                        else mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true, null);
                    }
                }
                return mEntryD;
            }
            set
            {
                // Both known wrapper types are stored as indirect objects; other non-null values
                // go through autodetection, and null removes the entry.
                if (value is FileSpecificationElement) mEntryD = SetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
                else if (value is FormXObjectElement) mEntryD = SetElement<FormXObjectElement>(am.bkj(1512994389), true, null, value as FormXObjectElement);
                else if (value != null) mEntryD = SetElement<Element>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, value);
                else mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
            }
        }

        /// <summary>
        /// Gets or sets the EntryCT Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. A media type that specifies the format of the media clip data in D.
        /// </summary>
        public string EntryCT
        {
            get { return GetString(am.bkj(1513005728)); }
            set { SetString(am.bkj(1513005728), value); }
        }

        /// <summary>
        /// Gets or sets the EntryP Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. Media clip play permission dictionary.
        /// </summary>
        public MediaPermissionsElement EntryP
        {
            get
            {
                if (mEntryP == null) mEntryP = GetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null);
                return mEntryP;
            }
            set { mEntryP = SetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryAlt Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. Alternate names for the clip, to ensure accessibility and to customize behavior.
        /// </summary>
        public IList<string> EntryAlt
        {
            get
            {
                if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings);
                return mEntryAlt;
            }
            // The current wrapper is passed in so the setter can reuse it instead of always
            // creating a new array.
            set { mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value); }
        }

        /// <summary>
        /// Gets or sets the EntryPL Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. A list of media, each suggested for use by certain MediaPlayerInfo dictionaries in preference to the data files specified in D.
        /// </summary>
        public MediaPlayersElement EntryPL
        {
            get
            {
                if (mEntryPL == null) mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false, null);
                return mEntryPL;
            }
            set { mEntryPL = SetElement<MediaPlayersElement>(am.bkj(1513005753), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryMH Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. A dictionary that specifies settings.
        /// </summary>
        public Element EntryMH
        {
            get
            {
                if (mEntryMH == null) mEntryMH = GetElement<Element>(am.bkj(1513005750), false, null);
                return mEntryMH;
            }
            set { mEntryMH = SetElement<Element>(am.bkj(1513005750), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryBE Entry of the <see cref="MediaClipDataElement"/> dictionary. [Optional]. A dictionary that approximates the appearance of a hardware device.
        /// </summary>
        public Element EntryBE
        {
            get
            {
                if (mEntryBE == null) mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement<Element>(am.bkj(1512992558), false, null, value); }
        }

        #endregion

        #region ## Cache Methods

        /// <summary>
        /// Clears all the internal batched up changes. Forces changes to be applied to atoms.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All six caches must be cleared here, or stale wrappers would survive changes made
            // directly to the dictionary.
            mEntryD = null;
            mEntryP = null;
            mEntryAlt = null;
            mEntryPL = null;
            mEntryMH = null;
            mEntryBE = null;
        }

        #endregion
    }
}
