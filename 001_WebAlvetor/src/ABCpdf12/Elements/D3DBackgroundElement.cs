/*
 * Wraps a 3D background dictionary and exposes its Type, Subtype, CS, C and EA entries. Assign
 * accepts only dictionary atoms, so each constructor that assigns an existing atom throws for any
 * other kind. Validate applies value rules to the names and walks the C number array. The array
 * wrapper is the only entry cached, in mEntryC, which ClearCache resets.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using System.Text.Json;

namespace WebAlvetor.ABCpdf12.Elements
{

    public class D3DBackgroundElement : Element
    {

#region Constructors

        public D3DBackgroundElement() : base()
        {
        }

        public D3DBackgroundElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))throw new ArgumentException(am.bkj(1512992882));
        }

        public D3DBackgroundElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
        }

        public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect or Direct changes the flag before Create runs with the relation's
            // host.
            if (options == CreationOptions.Indirect)Indirect = true;
            if (options == CreationOptions.Direct)Indirect = false;
            Create(relation.Host);
        }

#endregion

#region Initialization

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Requires both a successful base assignment and a dictionary atom. An array atom, for
            // example, makes this return false, and the atom constructor then throws
            // ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // Keeps the current Indirect flag on the copy.
            return Element.Clone<D3DBackgroundElement>(this, Indirect);
        }
#endregion

#region API

        /// <summary>
        /// Cached wrapper behind EntryC. Validate also uses it to pass its context to the array
        /// while the array's elements are read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC = null;
        /// <summary>
        /// Consults the base class first. Each of the five names listed maps to PDF10, and any
        /// other name yields the base's Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512978064) /* Type */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512964490) /* Subtype */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512966154) /* CS */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512994742) /* C */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998050) /* EA */) return PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start(am.bkj(1512978064) /* Type */);
                // Name, Background (optional)
                string typeValue = EntryType;
                // Type may be absent. When present it must be the Background name.
                if (typeValue != am.bkj(1512998075) /* Background */ && typeValue != null) validation.ReportIncorrectEntryValue(typeValue);
            validation.Start(am.bkj(1512964490) /* Subtype */);
                // Name, 3DBG (required)
                string subtypeValue = EntrySubtype;
                // Only a Subtype other than 3DBG is reported. An absent Subtype raises no report
                // here.
                if (subtypeValue != am.bkj(1512966457) /* 3DBG */ && subtypeValue != null) validation.ReportIncorrectEntryValue(subtypeValue);
            validation.Start(am.bkj(1512966154) /* CS */);
                // Name (optional)
                string csValue = EntryCS;
                // CS is optional, but any value other than DeviceRGB is flagged.
                if (csValue != am.bkj(1512979282) /* DeviceRGB */ && csValue != null) validation.ReportIncorrectEntryValue(csValue);
            validation.Start(am.bkj(1512994742) /* C */);
                // Array, [ double ] (optional)
                IList<double> cValue = EntryC;
                // Reading EntryC above has already filled mEntryC, so mEntryC is non-null inside
                // this block.
                if (cValue != null) {
                int numElements = cValue.Count;
                try {
                    // The array wrapper holds the validation context while its elements are read,
                    // and finally removes it even if a read throws.
                    mEntryC.ValidationContext = ValidationContext;
                    for (int elementIdx = 0; elementIdx < numElements; elementIdx++)
                    {
                        // Each element is pulled through the wrapper's indexer. No range rule is
                        // applied to the value here.
                        double elementValue = cValue[elementIdx];
                    }
                } finally {
                    mEntryC.ValidationContext = null;
                }
                }
            validation.Start(am.bkj(1512998050) /* EA */);
                // Boolean (optional)
                bool? eAValue = EntryEA;
            return;
            } catch (Exception ex) {
            // An exception is reported against this element, and the finally block still finishes
            // validation.
            validation.ReportException(this, ex);
            return;
            } finally {
            ValidationContext = null;
            validation.Finish(this);
            }
        }

        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064) /* Type */);
            }
            set
            {
                SetName(am.bkj(1512978064) /* Type */, value);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490) /* Subtype */);
            }
            set
            {
                SetName(am.bkj(1512964490) /* Subtype */, value);
            }
        }

        public string EntryCS
        {
            get
            {
                return GetName(am.bkj(1512966154) /* CS */);
            }
            set
            {
                SetName(am.bkj(1512966154) /* CS */, value);
            }
        }

        public IList<double> EntryC
        {
            get
            {
                // Built once from the C entry with the Numbers atomic type and then reused until
                // ClearCache.
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742) /* C */, false, AtomicTypes.Numbers);
                return mEntryC;
            }
            set
            {
                // The current cached wrapper is passed in with the new list, and whatever
                // SetAtomicArrayElement returns becomes the new cache.
                mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742) /* C */, AtomicTypes.Numbers, mEntryC, value);
            }
        }

        public bool? EntryEA
        {
            get
            {
                return GetBool(am.bkj(1512998050) /* EA */);
            }
            set
            {
                SetBool(am.bkj(1512998050) /* EA */, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // C is the only cached entry. The name and boolean properties read the dictionary
            // directly each time.
            mEntryC = null;
        }
#endregion

    }
}
