/*
 * Wraps a 3D background dictionary and binds only to dictionary atoms. Type, Subtype, CS and EA
 * are read and written straight through the dictionary. The C number array is cached as an
 * AtomicArrayElement<double> until ClearCache runs or the setter replaces it. Validate checks each
 * entry in order and allows only 3DBG, SC and DeviceRGB for the three names, with null accepted
 * for each.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class D3DBackgroundElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;

        public D3DBackgroundElement()
        {
        }
        public D3DBackgroundElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am._("ArgumentElementAtomMismatch"));
        }
        public D3DBackgroundElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am._("ArgumentElementObjectMismatch"));
        }
        public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change Indirect. With Default, whatever the
            // parameterless constructor left stays in place.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override Boolean Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
        {
            // Binding needs both the base check and a dictionary atom. If either fails, the atom
            // and object constructors throw ArgumentException.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
        }
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None) return (result);
            switch (entry)
            {
                case "Type": result = PDFVersion.PDF10; break;
                case "Subtype": result = PDFVersion.PDF10; break;
                case "CS": result = PDFVersion.PDF10; break;
                case "C": result = PDFVersion.PDF10; break;
                case "EA": result = PDFVersion.PDF10; break;
            }
            return (result);
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string type = EntryType;
                // Type, Subtype and CS are optional. Null passes, and any value other than the one
                // allowed name is reported.
                if (type != "3DBG" && type != null) validation.ReportIncorrectEntryValue(type);
                validation.Start("Subtype");
                string subtype = EntrySubtype;
                if (subtype != "SC" && subtype != null) validation.ReportIncorrectEntryValue(subtype);
                validation.Start("CS");
                string cs = EntryCS;
                if (cs != "DeviceRGB" && cs != null) validation.ReportIncorrectEntryValue(cs);
                validation.Start("C");
                System.Collections.Generic.IList<double> c = EntryC;
                // C may be absent. When it is present, each number is read once while the array
                // carries this validation as its context.
                if (c != null)
                {
                    int cCount = c.Count;
                    try
                    {
                        // mEntryC is not null here because reading EntryC just filled it, and c is
                        // that same object. The finally block clears the context even if a read
                        // throws.
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i = 0; i < cCount; i++)
                            _ = c[i];
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start("EA");
                // EA is a boolean, so reading it is the whole check.
                _ = EntryEA;
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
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
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }

        public string EntryCS
        {
            get
            {
                return GetName("CS");
            }
            set
            {
                SetName("CS", value);
            }
        }

        public System.Collections.Generic.IList<double> EntryC
        {
            get
            {
                // Only numbers are allowed. An absent C leaves the cache null, so the next read
                // looks it up again.
                if (mEntryC == null)
                {
                    mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set
            {
                // The current cached array is passed in, and the array that comes back becomes the
                // new cache.
                mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value);
            }
        }

        public Boolean? EntryEA
        {
            get
            {
                return GetBool("EA");
            }
            set
            {
                SetBool("EA", value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Only C is cached. The name and boolean entries are read straight from the
            // dictionary.
            mEntryC = null;
        }
    }
}
