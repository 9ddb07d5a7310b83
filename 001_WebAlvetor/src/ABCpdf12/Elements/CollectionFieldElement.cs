/*
 * Wraps a dictionary atom with a type name, a subtype name, a string EntryN, an integer EntryO and
 * two booleans, EntryV and EntryE. All of these are read and written straight through the Element
 * helpers with no caching. GetRequiredEntries adds the subtype and EntryN keys to the base list,
 * and Validate reports either of them when absent. The subtype must also be one of nine allowed
 * names, and GetEntryVersion maps each of the six keys to PDF10.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class CollectionFieldElement : Element
    {
        public CollectionFieldElement()
            : base()
        {
        }

        public CollectionFieldElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                // Fails with ArgumentException unless Assign accepts the atom, which requires a
                // DictAtom.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public CollectionFieldElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Default leaves Indirect as the parameterless constructor set it. Indirect or Direct
            // override it before Create runs in relation's host.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<CollectionFieldElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds exactly two keys, the ones EntrySubtype and EntryN use, after whatever the base
            // class requires.
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512993842) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != PDFVersion.Unknown)
            {
                return rc;
            }
            // All six keys this class handles map to PDF10, so only entries known to the base
            // class can report another version.
            if (entry == am.bkj(1512978064))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512964490))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512993842))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512994265))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991402))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512994373))
            {
                rc = PDFVersion.PDF10;
            }

            return rc;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string _EntryType = EntryType;
                // EntryType is optional here, and only a wrong value is reported.
                if (_EntryType != null && _EntryType != am.bkj(1512991834))
                {
                    validation.ReportIncorrectEntryValue(_EntryType);
                }

                validation.Start(am.bkj(1512964490));
                string _EntrySubtype = EntrySubtype;
                if (_EntrySubtype == null)
                {
                    // A missing subtype is reported as a missing required entry. The null guard
                    // below keeps it from also being reported as an incorrect value.
                    validation.ReportMissingRequiredEntry();
                }
                // Nine names are accepted: the one-letter literals D, F, N and S and five further
                // names. Anything else gives one incorrect-value report.
                if (_EntrySubtype != null
                    && _EntrySubtype != "D"
                    && _EntrySubtype != "F"
                    && _EntrySubtype != "N"
                    && _EntrySubtype != "S"
                    && _EntrySubtype != am.bkj(1512991788)
                    && _EntrySubtype != am.bkj(1512991803)
                    && _EntrySubtype != am.bkj(1512991767)
                    && _EntrySubtype != am.bkj(1512991798)
                    && _EntrySubtype != am.bkj(1512991744))
                {
                    validation.ReportIncorrectEntryValue(_EntrySubtype);
                }

                validation.Start(am.bkj(1512993842));
                string _EntryN = EntryN;
                if (_EntryN == null)
                {
                    // EntryN is required, but its content is not checked, so any present value
                    // passes.
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkj(1512994265));
                // EntryO, EntryV and EntryE are read inside the try, so an exception from their
                // getters is reported through ReportException.
                int? _EntryO = EntryO;

                validation.Start(am.bkj(1512991402));
                bool? _EntryV = EntryV;

                validation.Start(am.bkj(1512994373));
                bool? _EntryE = EntryE;

                return;
            }
            catch (Exception t)
            {
                validation.ReportException(this, t);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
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
        public string EntryN
        {
            get
            {
                return GetString(am.bkj(1512993842));
            }
            set
            {
                SetString(am.bkj(1512993842), value);
            }
        }
        public int? EntryO
        {
            get
            {
                return GetNum(am.bkj(1512994265));
            }
            set
            {
                SetNum(am.bkj(1512994265), value);
            }
        }
        public bool? EntryV
        {
            get
            {
                return GetBool(am.bkj(1512991402));
            }
            set
            {
                SetBool(am.bkj(1512991402), value);
            }
        }
        public bool? EntryE
        {
            get
            {
                return GetBool(am.bkj(1512994373));
            }
            set
            {
                SetBool(am.bkj(1512994373), value);
            }
        }

        /// <summary>
        /// Nothing is cached in this class, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
