/*
 * Wraps a Type 2 pattern dictionary that refers to a shading element. Its constructors either bind
 * to existing PDF objects or create a new one on a related element's host. Validate requires
 * pattern type 2 and a shading, and validates that shading recursively in the same run. It then
 * checks that a present matrix has six numbers and validates any ExtGState. Required entries and
 * per-entry versions add to what PatternElement supplies.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    // PDF Spec 1.7 pg 392 - Pattern Dictionaries Type 2

    public partial class Type2PatternElement : PatternElement
    {
        #region Constructors

        public Type2PatternElement()
            : base()
        {
        }

        public Type2PatternElement(Atom atom, IndirectObject host) : this()
        {
            // A failed Assign throws, so construction only succeeds when Assign accepts the atom
            // and host.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public Type2PatternElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect at its base value. Create then uses the host of the related
            // element.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion
        #region Cloning

        public override object Clone()
        {
            return Clone<Type2PatternElement>(this, Indirect);
        }

        #endregion
        #region Descriptions

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Pattern type and shading are the required keys. The matrix and ExtGState keys stay
            // optional.
            entries.AddRange(new[] { am.bkj(1513009548), am.bkj(1512977515) });
        }

        // PDF Spec 1.7 pg 392 - Pattern Dictionaries Type 2

        public override PDFVersion GetEntryVersion(string entry)
        {
            var result = base.GetEntryVersion(entry);
            // Base versions take precedence. Each of the four keys named below maps to PDF10, and
            // any other key stays NA.
            if (result != PDFVersion.NA) return result;

            if (entry == am.bkj(1513009548)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512977515)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512977176)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512977546)) result = PDFVersion.PDF10;

            return result;
        }

        #endregion
        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, nothing below runs, yet the finally block
                // still clears the context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                ValidationContext = validation; // handles validation of atoms

                validation.Start(am.bkj(1513009548));
                if (EntryPatternType == null) validation.ReportMissingRequiredEntry();
                if (EntryPatternType != null && EntryPatternType != 2) validation.ReportIncorrectEntryValue(EntryPatternType.ToString());

                validation.Start(am.bkj(1512977515));
                // The shading is read once into a local, so the null check and the recursive
                // Validate use the same object. The nested call reports into this same validation
                // run.
                var entryShading = EntryShading;
                if (entryShading == null) validation.ReportMissingRequiredEntry();
                if (entryShading != null) entryShading.Validate(validation);

                // Optional

                validation.Start(am.bkj(1512977176));
                if (EntryMatrix != null)
                {
                    var count = EntryMatrix.Count;
                    // A wrong length is reported and all items are still read. For example, 4
                    // items reports expected 6, found 4, and then all four are read.
                    if (count != 6) validation.ReportIncorrectNumberOfEntries(6, count);
                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = EntryMatrix[i];
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512977546));
                var entryExtGState = EntryExtGState;
                // ExtGState is optional. Its absence is not reported, and only a present element
                // is validated.
                if (entryExtGState != null) entryExtGState.Validate(validation);
            }
            catch (Exception ex)
            {
                // The exception is turned into a report on this pattern, so it does not leave
                // Validate.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
    }
}
