/*
 * Represents a Type 2 shading dictionary, adding constructors, cloning, required-entry and version
 * tables, and validation to ShadingElement. Validate runs in a fixed order. The base checks come
 * first, then the shading type must be 2 and Coords must exist with 4 numbers. Domain and Extend
 * are optional but need 2 items each, and Function must exist with each non-null member validated
 * recursively. Array items are read while the validation context is attached to their wrapper, and
 * finally blocks detach it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    // PDF Spec 1.7 pg 309-313 Type 2 Shading

    public partial class Type2ShadingElement : ShadingElement
    {
        #region Constructors

        public Type2ShadingElement()
            : base()
        {
        }

        public Type2ShadingElement(Atom atom, IndirectObject host) : this()
        {
            // Construction fails with ArgumentException when Assign rejects the atom and host
            // pair.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public Type2ShadingElement(IndirectObject obj) : this()
        {
            // The same rule holds for an indirect object: a rejected Assign throws rather than
            // returning an unassigned element.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Any option other than Indirect or Direct leaves the Indirect flag untouched before
            // Create runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion
        #region Cloning

        public override object Clone()
        {
            // The generic Clone is told whether this element is currently indirect.
            return Clone<Type2ShadingElement>(this, Indirect);
        }

        #endregion
        #region Descriptions

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Shading type, Coords and Function are required. The Domain and Extend keys are
            // omitted here and treated as optional by Validate.
            entries.AddRange(new[] { am.bkj(1513009554), am.bkj(1513016998), am.bkj(1513017025) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var result = base.GetEntryVersion(entry);
            // Keys already known to the base keep its version. Each of the five keys below maps to
            // PDF10, and any other key stays NA.
            if (result != PDFVersion.NA) return result;

            if (entry == am.bkj(1513009554)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513016998)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513007200)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513017025)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1513017011)) result = PDFVersion.PDF10;

            return result;
        }

        #endregion
        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines the element, the checks below are skipped, yet the finally
                // block still clears the context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // The context must be set before any getter runs, so that atom problems met while
                // reading are reported to this run.
                ValidationContext = validation; // handles validation of atoms

                validation.Start(am.bkj(1513009554));
                if (EntryShadingType == null) validation.ReportMissingRequiredEntry();
                // A present type other than 2 is reported with its text. For example, a
                // ShadingType of 3 is reported as "3".
                if (EntryShadingType != null && EntryShadingType != 2) validation.ReportIncorrectEntryValue(EntryShadingType.ToString());

                validation.Start(am.bkj(1513016998));
                // Coords is read once into a local. When it is non-null it is the same wrapper
                // stored in mEntryCoords, so the context set on that field applies to these reads.
                var entryCoords = EntryCoords;
                if (entryCoords == null) validation.ReportMissingRequiredEntry();
                if (entryCoords != null)
                {
                    var count = entryCoords.Count;
                    // A count mismatch is reported but every present item is still read. For
                    // example, 6 items gives expected 4, found 6, and then six reads.
                    if (count != 4) validation.ReportIncorrectNumberOfEntries(4, count);
                    try
                    {
                        mEntryCoords.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = entryCoords[i];
                    }
                    finally
                    {
                        mEntryCoords.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513007200));
                // Domain is optional, so its absence adds no report.
                if (EntryDomain != null)
                {
                    var count = EntryDomain.Count;
                    if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                    try
                    {
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = EntryDomain[i];
                    }
                    finally
                    {
                        mEntryDomain.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513017025));
                // Function is required, but unlike the number arrays its length is not checked
                // here.
                var entryFunction = EntryFunction;
                if (entryFunction == null) validation.ReportMissingRequiredEntry();
                if (entryFunction != null)
                {
                    var count = entryFunction.Count;
                    try
                    {
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var entry = entryFunction[i];
                            // Null members are skipped. Each non-null function runs its own
                            // Validate against the same validation object.
                            if (entry != null) entry.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFunction.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513017011));
                // Extend is optional. A present array whose count is not 2 is reported, and each
                // of its items is still read.
                if (EntryExtend != null)
                {
                    var count = EntryExtend.Count;
                    if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                    try
                    {
                        mEntryExtend.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++) _ = EntryExtend[i];
                    }
                    finally
                    {
                        mEntryExtend.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception in any step stops the remaining checks and is reported against this
                // shading element.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clearing the context here means later property reads outside validation run
                // without it.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
    }
}
