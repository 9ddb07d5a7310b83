/*
 * Wraps the dictionary type shared by the MH and BE entries of play parameters, with six optional
 * entries: two integers, two booleans, a real number and a duration sub-element. Only the duration
 * is cached in a field; the other entries are read from the dictionary on every access. Validate
 * checks no Type entry and requires nothing, and it reads each plain value inside the try so a
 * failing read is reported, while the duration is validated recursively. ClearCache resets only
 * the duration cache.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaPlayParametersMhBeElement : Element
    {
        // constructors

        public MediaPlayParametersMhBeElement() : base() { }

        public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host)
            : this()
        {
            // Construction fails with ArgumentException when the atom cannot be assigned.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayParametersMhBeElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaPlayParametersMhBeElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect changes only for the explicit Indirect or Direct options.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        // assign, clone

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // Rejects any atom that is not a dictionary even when the base accepts it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The copy keeps this element's Indirect flag.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins when known; each of the six keys here maps to PDF10, and
            // unknown keys stay Unknown.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512991402))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994742))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512980394))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993915))
                res = PDFVersion.PDF10;
            return res;
        }

        // validation

        public override void Validate(Validation validation)
        {
            try
            {
                // A declined Start skips all entry checks, and Finish still runs in finally.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base.Validate, whose finally may reset ValidationContext.
                ValidationContext = validation;
                validation.Start(am.bkj(1512991402));
                {
                    // Each discard read only exercises the getter; no value or range is checked
                    // for V, C, F, A or RC.
                    _ = EntryV;
                }
                validation.Start(am.bkj(1512994742));
                {
                    _ = EntryC;
                }
                validation.Start(am.bkj(1512980394));
                {
                    _ = EntryF;
                }
                validation.Start(am.bkj(1512994389));
                {
                    // The duration is the only entry whose contents are checked, by recursing with
                    // the same validation object.
                    MediaDurationElement? t = EntryD;
                    if (t != null)
                        t.Validate(validation);
                }
                validation.Start(am.bkj(1512987307));
                {
                    _ = EntryA;
                }
                validation.Start(am.bkj(1512993915));
                {
                    _ = EntryRC;
                }
            }
            catch (Exception ex)
            {
                // A failure stops the remaining entry checks, and the exception is recorded
                // against this element.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        // V - Integer - optional
        public int? EntryV
        {
            // Null means absent; setting null is passed to SetNum.
            get { return GetNum(am.bkj(1512991402)); }
            set { SetNum(am.bkj(1512991402), value); }
        }

        // C - Boolean - optional
        public bool? EntryC
        {
            get { return GetBool(am.bkj(1512994742)); }
            set { SetBool(am.bkj(1512994742), value); }
        }

        // F - Integer - optional
        public int? EntryF
        {
            // Same integer handling as EntryV, on its own key.
            get { return GetNum(am.bkj(1512980394)); }
            set { SetNum(am.bkj(1512980394), value); }
        }

        // D - Media Duration - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaDurationElement? mEntryD;
        public MediaDurationElement? EntryD
        {
            get {
                // Looked up again while the field is null, then cached.
                if (mEntryD == null)
                    mEntryD = GetElement<MediaDurationElement>(am.bkj(1512994389), false, null);
                return mEntryD;
            }
            // The cache keeps SetElement's result.
            set { mEntryD = SetElement(am.bkj(1512994389), false, null, value); }
        }

        // A - Boolean - optional
        public bool? EntryA
        {
            get { return GetBool(am.bkj(1512987307)); }
            set { SetBool(am.bkj(1512987307), value); }
        }

        // RC - Number - optional
        public double? EntryRC
        {
            // Read as a double, so both integer and real values can be represented.
            get { return GetReal(am.bkj(1512993915)); }
            set { SetReal(am.bkj(1512993915), value); }
        }


        // cache

        public override void ClearCache()
        {
            base.ClearCache();
            // Only the duration has a cache field; the plain values need no reset.
            mEntryD = null;
        }

    }
}
