/*
 * Wraps a PDF array atom as a destination with positional entries. Index 0 holds the target
 * element, index 1 a name read as the destination kind, and indices 2 to 5 up to four real
 * parameters. Create and Assign require an ArrayAtom, and only the index-0 target is cached. The
 * static GetDestinationType overloads reduce an atom, an array, a name atom or a string step by
 * step to a DestinationType, and return None as soon as a step fails.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Paired.
    /// </summary>
    public class DestinationElement : Element
    {
        /// <summary>
        /// This field caches the index-0 target. It is filled on the first get of EntryTarget and
        /// nulled by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryTarget;

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        public DestinationElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public DestinationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="obj"></param>
        public DestinationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            // Create is the override below, so the new element starts as an empty ArrayAtom under
            // the relation's Host.
            Create(relation.Host);
        }

        /// <summary>
        /// Creates an atom from scratch.
        /// </summary>
        /// <param name="host"></param>
        protected override void Create(IndirectObject host)
        {
            // A fresh empty array is assigned, so every positional entry is absent until it is
            // set.
            Assign(new ArrayAtom(), host);
        }

        /// <summary>
        /// Configures atomic and host properties.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // An ArrayAtom is required because every entry is read by index. A dictionary atom
            // makes Assign return false, and the atom constructors then throw.
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        /// <summary>
        /// Checks a document to ensure you've met any requirements.
        /// </summary>
        /// <param name="validation"></param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                // ValidationContext is not set before the target check. It is assigned only after
                // that check, and the finally clears it again.
                base.Validate(validation);

                validation.Start(am.bkj(1513011724));
                {
                    Element value;
                    value = EntryTarget;
                    // The target at index 0 is required: null is reported as a missing required
                    // entry.
                    if (value == null)
                        validation.ReportMissingRequiredEntry();

                    if (value != null)
                    {
                        // The version recorded for the target depends on its type. A
                        // PageObjectElement needs only PDF10, while any other element type records
                        // PDF15.
                        validation.ReportEntryVersion(am.bkj(1513011724), (value is PageObjectElement) ? PDFVersion.PDF10 : PDFVersion.PDF15);
                        value.Validate(validation);
                    }
                }

                ValidationContext = validation;
            }
            catch (System.Exception x)
            {validation.ReportException(this, x);}
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry /0
        /// </summary>
        public Element EntryTarget
        {
            get
            {
                // Index 0 is read through DestinationTargetFactory with true as the second
                // argument, and the resulting element is cached until ClearCache or the setter
                // replaces it.
                if (mEntryTarget == null)
                    mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
                return mEntryTarget;
            }
            set
            {
                mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value);
            }
        }

        /// <summary>
        /// Entry /1
        /// </summary>
        public string EntryType
        {
            get
            {
                // The positional entries after index 0 are not cached. Each access reads or writes
                // the ArrayAtom at its index directly.
                return GetName(ArrayAtom, 1);
            }
            set
            {
                SetName(ArrayAtom, 1, value);
            }
        }

        /// <summary>
        /// Entry /2
        /// </summary>
        public double? EntryParameter1
        {
            get
            {
                // The parameters take indices 2 to 5 in order: EntryParameter1 at 2 through
                // EntryParameter4 at 5.
                return GetReal(ArrayAtom, 2);
            }
            set
            {
                SetReal(ArrayAtom, 2, value);
            }
        }

        /// <summary>
        /// Entry /3
        /// </summary>
        public double? EntryParameter2
        {
            get
            {
                return GetReal(ArrayAtom, 3);
            }
            set
            {
                SetReal(ArrayAtom, 3, value);
            }
        }

        /// <summary>
        /// Entry /4
        /// </summary>
        public double? EntryParameter3
        {
            get
            {
                return GetReal(ArrayAtom, 4);
            }
            set
            {
                SetReal(ArrayAtom, 4, value);
            }
        }

        /// <summary>
        /// Entry /5
        /// </summary>
        public double? EntryParameter4
        {
            get
            {
                return GetReal(ArrayAtom, 5);
            }
            set
            {
                SetReal(ArrayAtom, 5, value);
            }
        }

        /// <summary>
        /// Release cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The target is the only cached entry, so it is the only field to clear. The next
            // EntryTarget get reads index 0 again.
            mEntryTarget = null;
        }

        /// <summary>
        /// Quantifies a named parameter.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        static internal DestinationType GetDestinationType(Atom atom, IndirectObject host)
        {
            // Any atom that is not an ArrayAtom, including null, yields None.
            if (atom is ArrayAtom)
                return GetDestinationType(atom as ArrayAtom, host);
            return DestinationType.None;
        }

        /// <summary>
        /// Quantifies a named parameter.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        static internal DestinationType GetDestinationType(ArrayAtom array, IndirectObject host)
        {
            // At least two items are needed because the kind name sits at index 1. A one-item
            // array, for example, gives None.
            if (array != null && array.Count >= 2)
            {
                // The item at index 1 goes through host.Resolve before the type test, and only a
                // NameAtom result is looked up further. Any other atom gives None.
                Atom atom = host.Resolve(array[1]);
                if (atom is NameAtom)
                    return GetDestinationType((NameAtom)atom, host);
            }
            return DestinationType.None;
        }

        /// <summary>
        /// Quantifies a named parameter.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        static internal DestinationType GetDestinationType(NameAtom atom, IndirectObject host)
        {
            // A null name from Atom.GetName gives None without reaching the string lookup.
            string value = Atom.GetName(atom);
            if (value != null)
                return GetDestinationType(value);
            return DestinationType.None;
        }

        /// <summary>
        /// Quantifies a named parameter.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static internal DestinationType GetDestinationType(string name)
        {
            // A null or empty name gives None. Otherwise the name is compared with eight fixed
            // names in turn, each returning its own DestinationType member, and an unmatched name
            // also falls through to None.
            if (!string.IsNullOrEmpty(name))
            {
                if (name == am.bkj(1513011737))
                    return DestinationType.XYZ;
                if (name == am.bkj(1513011735))
                    return DestinationType.Fit;
                if (name == am.bkj(1513012205))
                    return DestinationType.FitH;
                if (name == am.bkj(1513012216))
                    return DestinationType.FitV;
                if (name == am.bkj(1513012215))
                    return DestinationType.FitR;
                if (name == am.bkj(1513012162))
                    return DestinationType.FitB;
                if (name == am.bkj(1513012185))
                    return DestinationType.FitBH;
                if (name == am.bkj(1513012181))
                    return DestinationType.FitBV;
            }
            return DestinationType.None;
        }
    }
}
