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
    /// Annotation element whose own entry is EntryMN. Subtype is checked against a single allowed
    /// name.
    /// </summary>
    public class PrintersMarkAnnotationElement : AnnotationElement
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PrintersMarkAnnotationElement(Atom atom, IndirectObject host)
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
        public PrintersMarkAnnotationElement(IndirectObject obj)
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
        public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        public PrintersMarkAnnotationElement()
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
            // A version known to the base takes priority.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NA)
            {
                return result;
            }
            if (entry == am.bkj(1512964490))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513019867))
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
                if (!(_entrysubtype == am.bkj(1513009265)) && _entrysubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrysubtype);
                }
                validation.Start(am.bkj(1513019867));
                var _entrymn = EntryMN;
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

        #region Entry_MN

        /// <summary>
        /// The entry is read and written as a PDF name with no cache.
        /// </summary>
        public string EntryMN
        {
            get
            {
                return GetName(am.bkj(1513019867));
            }
            set
            {
                SetName(am.bkj(1513019867), value);
            }
        }

        #endregion Entry_MN

        /// <summary>
        /// There are no cached wrappers in this class, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
