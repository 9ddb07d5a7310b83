/*
 * Wraps a PDF Type 2 function dictionary. The element either binds to an existing atom or indirect
 * object, or is created on the host of a related element. Cloning, the required-entry list and
 * per-entry PDF versions extend FunctionElement. Validate checks that the function type is 2 and
 * that N is present. It also reads every C0 and C1 item while the array wrappers hold the
 * validation context, so the wrappers can report bad atoms.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    // PDF Spec 1.7 pg 354 - Type 2 Function

    public partial class Type2FunctionElement : FunctionElement
    {
        #region Constructors

        public Type2FunctionElement()
            : base()
        {
        }

        public Type2FunctionElement(Atom atom, IndirectObject host) : this()
        {
            // When Assign returns false, the constructor throws instead of returning an element
            // that is not assigned.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public Type2FunctionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the Indirect flag. Default keeps the value left by
            // the base constructor before Create runs on the related element's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion
        #region Cloning

        public override object Clone()
        {
            // The generic Clone receives the current Indirect flag along with the source element.
            return Clone<Type2FunctionElement>(this, Indirect);
        }

        #endregion
        #region Descriptions

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The two required keys are the function type key and the N key, the same keys
            // Validate checks. C0 and C1 are optional and left out.
            entries.AddRange(new[] { am.bkj(1513009593), am.bkj(1512993842) });
        }

        // PDF Spec 1.7 pg 354

        public override PDFVersion GetEntryVersion(string entry)
        {
            var result = base.GetEntryVersion(entry);
            // Keys known to the base class keep its version. Only keys it reports as NA fall
            // through to this list, and a key matching none of them stays NA.
            if (result != PDFVersion.NA) return result;

            if (entry == am.bkj(1513009593)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513017040)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513017001)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993842)) result = PDFVersion.PDF10;

            return result;
        }

        #endregion
        #region Validation

        // PDF Spec 1.7 pg 354-356

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once, but the finally
                // block still clears the context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // The context must be set before any entry getter runs, so that problems met while
                // reading atoms are reported to this run.
                ValidationContext = validation; // handles validation of atoms

                validation.Start(am.bkj(1513009593));
                if (EntryFunctionType == null) validation.ReportMissingRequiredEntry();
                // A present FunctionType other than 2, for example 3, is reported with its text
                // value "3".
                if (EntryFunctionType != null && EntryFunctionType != 2) validation.ReportIncorrectEntryValue(EntryFunctionType.ToString());

                // Optional

                validation.Start(am.bkj(1513017040));
                if (EntryC0 != null)
                {
                    var count = EntryC0.Count;
                    try
                    {
                        // Each item is read and discarded only so that the wrapper, now holding
                        // the context, checks it. The finally block detaches the context even if a
                        // read throws.
                        mEntryC0.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = EntryC0[i];
                    }
                    finally
                    {
                        mEntryC0.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513017001));
                if (EntryC1 != null)
                {
                    var count = EntryC1.Count;
                    try
                    {
                        mEntryC1.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = EntryC1[i];
                    }
                    finally
                    {
                        mEntryC1.ValidationContext = null;
                    }
                }

                // Required

                validation.Start(am.bkj(1512993842));
                // Only absence is reported. The value of N is not range-checked here.
                if (EntryN == null) validation.ReportMissingRequiredEntry();
            }
            catch (Exception ex)
            {
                // An exception from any property read or nested check stops the remaining checks
                // and becomes a report on this element instead of leaving Validate.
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
