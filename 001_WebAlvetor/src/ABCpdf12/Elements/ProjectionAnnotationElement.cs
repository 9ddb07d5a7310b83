using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Vectors;
using WebAlvetor;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Markup annotation element whose own entries are Subtype and EntryIT.
    /// </summary>
    public class ProjectionAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public ProjectionAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                // An atom that Assign rejects ends construction with an exception.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will reference the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public ProjectionAnnotationElement(IndirectObject obj)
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
        public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the two explicit options override the default of indirect.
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
        /// Elements of this type are created indirect by default.
        /// </summary>
        public ProjectionAnnotationElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps this instance's placement.
            return Clone(this, Indirect);
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is required on top of the base entries.
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base answer wins, so the versions below apply only where the base reports NA.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NA)
            {
                return result;
            }
            if (entry == am.bkj(1512964490))
            {
                // Subtype needs the third extension level of PDF 1.7, while EntryIT needs only
                // PDF16.
                result = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991598))
            {
                result = PDFVersion.PDF16;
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
                // Returning here still reaches Finish in the finally block.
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
                // Only one Subtype name is accepted. An absent Subtype is reported only as
                // missing.
                if (!(_entrysubtype == am.bkj(1512993927)) && _entrysubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrysubtype);
                }
                validation.Start(am.bkj(1512991598));
                var _entryit = EntryIT;
            }
            catch (Exception e)
            {
                // Exceptions become findings on this element.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared before Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion Class_Validate

        #region Entry_IT

        /// <summary>
        /// The entry is read and written as a name with no cache.
        /// </summary>
        public override string EntryIT
        {
            get
            {
                return GetName(am.bkj(1512991598));
            }
            set
            {
                SetName(am.bkj(1512991598), value);
            }
        }

        #endregion Entry_IT

        /// <summary>
        /// There are no cached wrappers in this class, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
