/*
 * Wraps a dictionary atom holding two names, an integer count and a real-valued speed, all marked
 * as introduced by the same PDF 1.7 extension level. No child elements are cached, so every
 * property reads or writes the atom directly and ClearCache adds nothing to the base. Validate
 * checks the two names against fixed values and requires any speed that is present to be positive,
 * reporting rather than throwing on failure.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Linq.Expressions;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Operations;
    using WebAlvetor.ABCpdf11.Objects.Encryption;
    public class RichMediaAnimationElement : Element
    {
        public RichMediaAnimationElement()
        {
        }

        /// <summary>
        /// Wraps an existing atom. Assign rejects non-dictionary atoms, so this throws
        /// ArgumentException for them.
        /// </summary>
        public RichMediaAnimationElement(Atom atom, IndirectObject host) :
            this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public RichMediaAnimationElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new element in relation's host. Direct and Indirect force the Indirect flag,
        /// and Default leaves it unchanged.
        /// </summary>
        public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// The base assign runs first, then anything other than a DictAtom returns false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            if (!base.Assign(atom, host))
                return false;
            if (!(Atom is DictAtom))
                return false;
            return true;
        }

        public override object Clone()
        {
            return Clone<RichMediaAnimationElement>(this, Indirect);
        }

        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }

            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490));
            }

            set
            {
                SetName(am.bkj(1512964490), value);
            }
        }

        public Nullable<int> EntryPlayCount
        {
            get
            {
                // Null when GetNum yields no value. No cache is kept, so each read goes back to
                // the atom.
                return GetNum(am.bkj(1513021222));
            }

            set
            {
                SetNum(am.bkj(1513021222), value);
            }
        }

        public Nullable<double> EntrySpeed
        {
            get
            {
                // A real-valued entry returned as nullable double, and null when no value is read.
                return GetReal(am.bkj(1513021238));
            }

            set
            {
                SetReal(am.bkj(1513021238), value);
            }
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var vers = base.GetEntryVersion(entry);
            // The base class answers first. Otherwise all four keys map to the same PDF 1.7
            // extension level, and unknown keys stay Unknown.
            if (vers != PDFVersion.Unknown)
                return vers;
            if (entry == am.bkj(1512978064))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512964490))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021222))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513021238))
                return PDFVersion.PDF17Extension3;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start refuses the element, the early return still runs the finally block, so
                // Finish is called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    var val = EntryType;
                    // An absent type passes. A present type must equal the one allowed name, or it
                    // is reported with its value.
                    if (val != am.bkj(1513009690) && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start(am.bkj(1512964490));
                {
                    var val = EntrySubtype;
                    // An absent subtype passes. A present one must be one of three allowed names.
                    if (val != am.bkj(1512991603) && val != am.bkj(1512998699) && val != am.bkj(1512998692) && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start(am.bkj(1513021222));
                {
                    var val = EntryPlayCount;
                }

                validation.Start(am.bkj(1513021238));
                {
                    var val = EntrySpeed;
                    // A null speed makes the lifted comparison false, so it is never reported. A
                    // speed of 0 or -1.5 is reported as its string form, for example "-1.5", while
                    // 0.5 passes.
                    if (val <= 0 && val.HasValue)
                        validation.ReportIncorrectEntryValue(val.ToString());
                }
            }
            catch (Exception exc)
            {
                // An exception from any getter stops the remaining checks and is recorded against
                // this element.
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
            // Nothing is cached at this level, so only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
