/*
 * Wraps an annotation dictionary whose validation expects one fixed subtype, and exposes a cached
 * parent annotation and an uncached Open flag. EntryParent is resolved on first get through
 * AutodetectFactory and held in mEntryParent until ClearCache. EntryOpen reads and writes the
 * boolean entry directly on every access. GetEntryVersion defers to the base first. Validate
 * checks the subtype, then validates the parent recursively, including whether it is stored
 * indirectly.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Vectors;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Derives directly from AnnotationElement, so only the plain annotation rules run in the base
    /// calls.
    /// </summary>
    public class PopUpAnnotationElement : AnnotationElement
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PopUpAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will reference the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PopUpAnnotationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Create a new instance initialized for a context. The new instance will be added automatically. Use <paramref name="options"/> to change the creation rules for new objects. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // Indirect is settled before Create. When options is neither Indirect nor Direct, the
            // true set by the chained constructor stays in effect.
            Create(relation.Host);
        }

        public PopUpAnnotationElement()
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
            // Only the key checked through EntrySubtype is added as required. The parent and open
            // entries stay optional.
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Keys the base versions return early. Only this class's own keys reach the branches
            // below, and an unmatched key returns NA.
            if (result != PDFVersion.NA)
            {
                return result;
            }
            if (entry == am.bkj(1512964490))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512976456))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513005899))
            {
                result = PDFVersion.PDF10;
            }
            return result;
        }

        #region Class_Validate

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still reaches the finally block, which calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                var _entrysubtype = EntrySubtype;
                // A missing subtype and a wrong subtype are reported separately. A null value
                // triggers only the missing report.
                if (_entrysubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(_entrysubtype == am.bkj(1512993931)) && _entrysubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrysubtype);
                }
                validation.Start(am.bkj(1512976456));
                var _entryparent = EntryParent;
                if (_entryparent != null)
                {
                    // A parent with a null Ref is not held as an indirect object, and this is
                    // reported. The parent is still validated afterwards.
                    if (_entryparent.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    _entryparent.Validate(validation);
                }
                validation.Start(am.bkj(1513005899));
                var _entryopen = EntryOpen;
            }
            catch (System.Exception e)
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

        #region Entry_Parent

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AnnotationElement mEntryParent;

        public AnnotationElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
                {
                    // AutodetectFactory lets the result be whichever AnnotationElement type the
                    // factory picks. The getter and setter pass the same true flag and factory.
                    mEntryParent = GetElement<AnnotationElement>(am.bkj(1512976456), true, ElementFactories.AutodetectFactory);
                }
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement(am.bkj(1512976456), true, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion Entry_Parent

        #region Entry_Open

        /// <summary>
        /// Not cached. Each access calls GetBool or SetBool directly, so ClearCache has nothing to
        /// reset for it.
        /// </summary>
        public bool? EntryOpen
        {
            get
            {
                return GetBool(am.bkj(1513005899));
            }
            set
            {
                SetBool(am.bkj(1513005899), value);
            }
        }

        #endregion Entry_Open

        /// <summary>
        /// Drops the cached parent so the next EntryParent get resolves it again from the atom.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryParent = null;
        }
    }
}
