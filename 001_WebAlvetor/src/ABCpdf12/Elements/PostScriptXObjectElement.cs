/*
 * Wraps an XObjectElement dictionary that has a subtype name and a Level1 stream entry.
 * GetEntryVersion marks its own entries as obsolescent and deprecated. EntrySubtype reads and
 * writes the name directly, while the Level1 stream is cached in mEntryLevel1 until ClearCache.
 * Validate checks the subtype value, then validates the Level1 stream when it is present and
 * reports it if it is not stored as an indirect object.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Unlike the annotation wrappers, this class declares its own EntrySubtype property.
    /// </summary>
    public class PostScriptXObjectElement : XObjectElement
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PostScriptXObjectElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will reference the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PostScriptXObjectElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Create a new instance initialized for a context. The new instance will be added automatically. Use <paramref name="options"/> to change the creation rules for new objects. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Indirect is fixed before Create runs. A null relation throws when Host is read.
            Create(relation.Host);
        }

        public PostScriptXObjectElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the key checked through EntrySubtype to the base list. Validate reports that
            // key as missing when it is absent.
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NA)
            {
                return result;
            }
            if (entry == am.bkj(1512964490))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513019854))
            {
                result = PDFVersion.PDF10;
            }
            // Keys the base versions have already returned without flags. Every other key,
            // including an unknown one that stays NA, is combined by bitwise OR with
            // PDF17Obsolescent and PDF20Deprecated. So the subtype key yields PDF10 together with
            // both flags.
            return result | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
        }

        #region Class_Validate

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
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
                validation.Start(am.bkj(1512964490));
                var _entrysubtype = EntrySubtype;
                if (_entrysubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Only one subtype value is accepted. A null value was already reported as
                // missing, so it is excluded here.
                if (!(_entrysubtype == am.bkj(1512967367)) && _entrysubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrysubtype);
                }
                validation.Start(am.bkj(1513019854));
                var _entrylevel1 = EntryLevel1;
                if (_entrylevel1 != null)
                {
                    // A Level1 stream with no Ref is reported as not indirect, but it is still
                    // validated.
                    if (_entrylevel1.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    _entrylevel1.Validate(validation);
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

        #endregion Class_Validate

        #region Entry_Subtype

        /// <summary>
        /// Not cached. GetName and SetName act on the entry at every access.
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

        #endregion Entry_Subtype

        #region Entry_Level1

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryLevel1;

        public StreamElement EntryLevel1
        {
            get
            {
                if (mEntryLevel1 == null)
                {
                    // Looked up with no factory. A null result leaves the field null, so later
                    // gets try again.
                    mEntryLevel1 = GetElement<StreamElement>(am.bkj(1513019854), true, null);
                }
                return mEntryLevel1;
            }
            set
            {
                mEntryLevel1 = SetElement(am.bkj(1513019854), true, null, value);
            }
        }

        #endregion Entry_Level1

        /// <summary>
        /// Clears the cached Level1 stream after the base reset, so the next get reads the entry
        /// afresh.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryLevel1 = null;
        }
    }
}
