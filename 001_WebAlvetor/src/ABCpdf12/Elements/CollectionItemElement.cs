/*
 * Wraps a dictionary atom that is indirect by default and has AnyEntryOK set, with EntryType as
 * its only typed property. Validate checks only that EntryType, when present, equals the expected
 * name. GetEntryVersion maps that one key to PDF10.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class CollectionItemElement : Element
    {
        public CollectionItemElement()
            : base()
        {
            // Set in the parameterless constructor, which every other constructor chains to with
            // this(), so these defaults apply before any Assign or Create call.
            Indirect = true;
            AnyEntryOK = true;
        }

        public CollectionItemElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public CollectionItemElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default the element stays indirect from the parameterless
            // constructor, and only Direct makes it direct.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<CollectionItemElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != PDFVersion.Unknown)
            {
                return rc;
            }
            // Only the EntryType key has a version here. Other keys get the base answer or
            // Unknown.
            if (entry == am.bkj(1512978064))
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
                // A missing EntryType passes, and no other entry is examined by this class.
                if (_EntryType != null && _EntryType != am.bkj(1512992248))
                {
                    validation.ReportIncorrectEntryValue(_EntryType);
                }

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

        /// <summary>
        /// No fields are cached, so clearing the base cache is enough.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
