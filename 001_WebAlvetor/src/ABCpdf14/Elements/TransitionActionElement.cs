/*
 * Models an action dictionary whose transition entry is exposed through EntryTrans as a typed
 * TransitionElement. It plugs into the shared element framework for cloning, required-entry lists,
 * per-entry version lookup and validation. Validate requires both entries, requires EntryS to hold
 * the same string that is used as the Trans key, and then hands the nested TransitionElement the
 * same Validation so its reports join this element's. ClearCache drops the cached transition
 * wrapper so the next EntryTrans read rebuilds it from the underlying dictionary.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Atoms;
    using Objects;

    public class TransitionActionElement : ActionElement
    {
        //============================================================= constructors

        public TransitionActionElement()
        {

        }

        public TransitionActionElement(Atom atom, IndirectObject host) : this()
        {
            // Binds to an existing atom owned by host; if Assign rejects it, construction fails
            // with ArgumentException instead of leaving a half-bound element.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TransitionActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new underlying object in relation's host. CreationOptions.Default leaves
        /// Indirect as it stands, while Indirect and Direct force the flag before Create runs.
        /// </summary>
        public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        //================================================================= overrides
        
        public override object Clone()
        {
            // The copy keeps this element's current Indirect setting.
            return Clone<TransitionActionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The inherited list is extended rather than replaced, so base entries come first and
            // these two follow.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512993131) }); // S, Trans
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            // A version already known to the base class wins; only keys it leaves at None fall
            // through to the checks below, and any other key still returns None.
            if (v != PDFVersion.None) return v;
            if (entry == am.bkj(1512988249)) return PDFVersion.PDF10; // S
            if (entry == am.bkj(1512993131)) return PDFVersion.PDF10; // Trans
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false the method returns at once, but the finally block still
                // clears ValidationContext and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // Set only after base validation, so the property reads below run with this
                // context; it is cleared again in finally.
                ValidationContext = validation;

                validation.Start(am.bkj(1512988249)); // S
                {
                    var sv = EntryS;
                    if (sv == null) validation.ReportMissingRequiredEntry();
                    // Absence and a wrong value are reported separately; the accepted value is the
                    // same string this class uses as the Trans key.
                    if (sv != null && sv != am.bkj(1512993131)) validation.ReportIncorrectEntryValue(sv);
                }

                validation.Start(am.bkj(1512993131)); // Trans
                {
                    var tv = EntryTrans;
                    if (tv == null) validation.ReportMissingRequiredEntry();
                    // The nested element validates with the same Validation instance, so its
                    // findings are reported alongside this element's.
                    if (tv != null) tv.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown by the entry checks is reported against this element
                // instead of propagating to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //========================================================== common entries

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TransitionElement mEntryTrans;

        public TransitionElement EntryTrans
        {
            get
            {
                // Lazily wraps the Trans entry on the first read and caches it until ClearCache or
                // a set. A null result is not cached, so later reads look the entry up again.
                if (mEntryTrans == null)
                    mEntryTrans = GetElement<TransitionElement>(am.bkj(1512993131), false, null);
                return mEntryTrans;
            }
            set
            {
                // Stores whatever SetElement returns as the new cached wrapper.
                mEntryTrans = SetElement(am.bkj(1512993131), false, null, value);
            }
        }

        //================================================================== methods

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryTrans = null;
        }
    }
}
