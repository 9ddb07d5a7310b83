/*
 * Gives typed access to an action element holding a list of field elements and an integer flags
 * entry, and checks it against fixed rules. The field list is wrapped on first read and kept in
 * mEntryFields until ClearCache drops it, while the flags are read from the atom on every access.
 * Validate walks the entries in a fixed order: the required entry, then each listed field, then
 * the flags. It routes every child check through the same Validation object, and any thrown
 * exception becomes a report. GetRequiredEntries, GetEntryVersion and Validate all refer to the
 * same keys, so a change to one key must be made in all three.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Security.Cryptography;
    using System.Linq.Expressions;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Operations;
    using WebAlvetor.ABCpdf11.Objects.Encryption;
    public class ResetFormActionElement : ActionElement
    {
        /// <summary>
        /// Cached wrapper for the field list. Null means it has not been built yet or ClearCache
        /// has dropped it, and the EntryFields getter then rebuilds it from the atom.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;
        public ResetFormActionElement()
        {
        }

        /// <summary>
        /// Wraps an existing atom. When Assign rejects it the constructor throws ArgumentException,
        /// so a successfully constructed instance is always assigned.
        /// </summary>
        public ResetFormActionElement(Atom atom, IndirectObject host) :
            this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public ResetFormActionElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new element in the same host as relation. Direct and Indirect force the
        /// Indirect flag, while Default leaves it as the parameterless constructor set it. A null
        /// relation throws NullReferenceException at relation.Host.
        /// </summary>
        public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // Passes the current Indirect setting to the generic clone helper along with this
            // instance.
            return Clone<ResetFormActionElement>(this, Indirect);
        }

        public ArrayElement<FieldElement> EntryFields
        {
            get
            {
                // The first read wraps the array from the atom and caches it. Later reads return
                // that same wrapper until ClearCache or the setter replaces it.
                if (mEntryFields == null)
                    mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom);
                return mEntryFields;
            }

            set
            {
                // The cache takes the helper's return value, so the next get uses what was stored
                // without re-reading the atom.
                mEntryFields = SetArrayElement(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        public Nullable<int> EntryFlags
        {
            get
            {
                // Not cached: each get goes back to the atom, and the result is null when GetNum
                // yields no value.
                return GetNum(am.bkj(1513010558));
            }

            set
            {
                SetNum(am.bkj(1513010558), value);
            }
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are listed first, then the one key this element adds. Validate checks
            // that same key for presence.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first for any entry it knows. Only when it returns Unknown
            // are this class's three keys tried, each marked PDF 1.0. Any other key falls through
            // and stays Unknown.
            var vers = base.GetEntryVersion(entry);
            if (vers != PDFVersion.Unknown)
                return vers;
            if (entry == am.bkj(1512988249))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1513011008))
                return PDFVersion.PDF10;
            if (entry == am.bkj(1513010558))
                return PDFVersion.PDF10;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start refuses the element, the early return still passes through the finally
                // block, so Finish runs either way.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set so that later checks and child wrappers can report into this run. The
                // finally block clears it even after an exception.
                ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                {
                    var val = EntryS;
                    // An absent value is reported once as missing. The null test on the next check
                    // keeps it from being reported a second time as a wrong value.
                    if (val == null)
                        validation.ReportMissingRequiredEntry();
                    // A present value that is not the single allowed name is reported, carrying
                    // that value.
                    if (val != am.bkj(1512994536) && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start(am.bkj(1513011008));
                {
                    var val = EntryFields;
                    if (val != null)
                    {
                        // The count is taken once before the loop. The wrapper gets this run's
                        // context for the loop and loses it in finally, even when a child throws.
                        int valCount = val.Count;
                        try
                        {
                            mEntryFields.ValidationContext = ValidationContext;
                            for (int valIndex = 0; valIndex < valCount; ++valIndex)
                            {
                                var curVal = val[valIndex];
                                // Null slots are skipped, not reported.
                                if (curVal == null)
                                    continue;
                                curVal.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryFields.ValidationContext = null;
                        }
                    }
                }

                validation.Start(am.bkj(1513010558));
                {
                    var val = EntryFlags;
                }
            }
            catch (Exception exc)
            {
                // An exception from any getter or child stops the remaining entry checks. It is
                // recorded against this element instead of propagating to the caller.
                validation.ReportException(this, exc);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrapper makes the next EntryFields read rebuild it from the
            // atom.
            mEntryFields = null;
        }
    }
}
