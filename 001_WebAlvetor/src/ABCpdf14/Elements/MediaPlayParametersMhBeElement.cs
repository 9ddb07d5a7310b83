/*
 * Wraps the dictionary that MediaPlayParametersElement uses for its MH and BE entries, exposing V,
 * C, F, D, A and RC through typed getters and setters. The integer, boolean and real entries go
 * through GetNum, GetBool and GetReal on every access. Only D, a MediaDurationElement, is wrapped
 * and cached in a field that ClearCache resets. Validate visits the six keys in the order
 * GetEntryVersion lists them and recurses only into D. All six keys map to PDF10 when the base
 * class answers None.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class MediaPlayParametersMhBeElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaDurationElement mEntryD;

        public MediaPlayParametersMhBeElement() : base() { }

        /// <summary>
        /// Same contract as the other wrappers: an atom that Assign rejects, for example one that
        /// is not a DictAtom, throws ArgumentException.
        /// </summary>
        public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayParametersMhBeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Default leaves Indirect untouched, while Indirect and Direct set it before the
        /// dictionary is created in the host of relation.
        /// </summary>
        public MediaPlayParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // An atom that is not a DictAtom makes Assign return false, even after the base has
            // accepted it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone()
        {
            return Element.Clone<MediaPlayParametersMhBeElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // Six keys are listed. Any other key returns the base result, which is None at this
            // point.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512991402))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994742))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512980394))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993915))
                version = PDFVersion.PDF10;
            return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still reaches the finally block that calls Finish(this).
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512991402));
                {
                    // V, C, F, A and RC are fetched through their typed getters without any value
                    // comparison. An exception thrown while reading one is caught below and
                    // reported.
                    Int32? x = EntryV;
                }
                validation.Start(am.bkj(1512994742));
                {
                    Boolean? x = EntryC;
                }
                validation.Start(am.bkj(1512980394));
                {
                    Int32? x = EntryF;
                }
                validation.Start(am.bkj(1512994389));
                {
                    MediaDurationElement x = EntryD;
                    // D is the one entry checked recursively, through
                    // MediaDurationElement.Validate, and only when its getter returns non-null.
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1512987307));
                {
                    Boolean? x = EntryA;
                }
                validation.Start(am.bkj(1512993915));
                {
                    Double? x = EntryRC;
                }
            }
            catch (Exception e)
            {
                // The exception is reported and swallowed, so entries after the failing one are
                // not visited.
                validation.ReportException(this, e);
            }
            finally
            {
                // Detaches the context on every exit, including an error or the early return.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public Int32? EntryV
        {
            get
            {
                // V and F are Int32? through GetNum, so a caller can read or pass null instead of
                // a number.
                return GetNum(am.bkj(1512991402));
            }
            set
            {
                SetNum(am.bkj(1512991402), value);
            }
        }

        public Boolean? EntryC
        {
            get
            {
                return GetBool(am.bkj(1512994742));
            }
            set
            {
                SetBool(am.bkj(1512994742), value);
            }
        }

        public Int32? EntryF
        {
            get
            {
                return GetNum(am.bkj(1512980394));
            }
            set
            {
                SetNum(am.bkj(1512980394), value);
            }
        }

        public MediaDurationElement EntryD
        {
			get
            {
				// The result is cached only when GetElement returns non-null; a null result is
				// looked up again on each read.
				if (mEntryD == null)
                    mEntryD = GetElement<MediaDurationElement>(am.bkj(1512994389), false);
				return mEntryD;
            }
            set
			{
				// The cache takes the return value of SetElement rather than value itself.
				mEntryD = SetElement<MediaDurationElement>(am.bkj(1512994389), false, value);
            }
        }

        public Boolean? EntryA
        {
            get
            {
                return GetBool(am.bkj(1512987307));
            }
            set
            {
                SetBool(am.bkj(1512987307), value);
            }
        }

        public Double? EntryRC
        {
            get
            {
                // RC is the only real-valued entry: GetReal and SetReal work with Double?, while V
                // and F use Int32?.
                return GetReal(am.bkj(1512993915));
            }
            set
            {
                SetReal(am.bkj(1512993915), value);
            }
        }

        public override void ClearCache()
		{
			// D is reset after the base cache, so the next read of EntryD calls GetElement again.
			base.ClearCache();
            mEntryD = null;
        }

    }
}
