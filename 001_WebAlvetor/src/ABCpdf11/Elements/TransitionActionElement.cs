/*
 * Wraps an action dictionary whose EntryS must hold one fixed value and which carries an
 * EntryTrans dictionary, exposed as a cached TransitionElement. The constructors either bind the
 * wrapper to an existing atom or indirect object, or create a new one in a related element's host.
 * GetRequiredEntries and GetEntryVersion extend the ActionElement lists. Validate checks EntryS,
 * then hands the EntryTrans value to TransitionElement.Validate. ClearCache drops the cached
 * EntryTrans so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class TransitionActionElement : ActionElement
    {
        public TransitionActionElement()
            : base()
        {
        }

        public TransitionActionElement(Atom atom, IndirectObject host)
            : this()
        {
            // If Assign rejects the atom and host, construction fails with ArgumentException
            // rather than returning an unbound wrapper.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TransitionActionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Create options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // CreationOptions.Default leaves Indirect as the parameterless constructor set it. The
            // element is then created in relation.Host, so relation must not be null.
            Create(relation.Host);
        }

        public override object Clone() { return Clone<TransitionActionElement>(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
                {
                    am.bkj(1512988249),
                    am.bkj(1512993131)
                });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // Entries the base class knows keep the base version. Only keys the base returns None
            // for fall through to this class's two keys, both PDF10; anything else is None.
            if (ver != PDFVersion.None) return ver;

            return
                entry == am.bkj(1512988249) ? PDFVersion.PDF10 :
                entry == am.bkj(1512993131) ? PDFVersion.PDF10 :
                PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so Finish is called for this
                // element either way.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                string v_EntryS = EntryS;
                if (v_EntryS is null) validation.ReportMissingRequiredEntry();
                // EntryS is reported only when it is present and differs from the
                // am.bkj(1512993131) string, which is the same string that names the EntryTrans
                // entry. A missing value is reported once, by the line above.
                if (v_EntryS != am.bkj(1512993131) && v_EntryS is not null) validation.ReportIncorrectEntryValue(v_EntryS);
                validation.Start(am.bkj(1512993131));
                TransitionElement v_EntryTrans = EntryTrans;
                if (v_EntryTrans is null) validation.ReportMissingRequiredEntry();
                if (v_EntryTrans is not null) v_EntryTrans.Validate(validation);
            }
            catch (Exception ex)
            {
                // Any exception during the checks is recorded against this element instead of
                // escaping, and the entries after the failing one are not checked.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected TransitionElement mEntryTrans;
        public TransitionElement EntryTrans
        {
            get
            {
                // A null lookup is not cached, so each read of an absent entry tries the
                // dictionary again.
                if (mEntryTrans == null)  mEntryTrans = GetElement<TransitionElement>(am.bkj(1512993131), false, null);
                return mEntryTrans;
            }
            set
            {
                mEntryTrans = SetElement<TransitionElement>(am.bkj(1512993131), false, null, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrapper makes the next EntryTrans read rebuild it from the
            // dictionary.
            mEntryTrans = null;
        }
    }
}
