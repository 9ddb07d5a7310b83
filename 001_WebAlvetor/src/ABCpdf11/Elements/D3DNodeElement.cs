/*
 * Wraps a PDF dictionary for a 3D node, exposing its name, instance, data, render mode, opacity,
 * visibility and a 12-number matrix. The instance, data, render mode and matrix wrappers are
 * fetched lazily and cached in protected fields until ClearCache clears them. The Data entry can
 * be a text string or a stream: its getter resolves the raw atom to decide which wrapper to build,
 * and its setter branches on the kind of value it is given. Validate runs the base checks and then
 * checks each entry in turn, recursing into nested elements with the same Validation object.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    public class D3DNodeElement : Element
        {
        /// <summary>
        /// Cached Instance wrapper, filled by EntryInstance and cleared by ClearCache.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryInstance;
        /// <summary>
        /// Cached Data wrapper. It is a plain Element for string data and a StreamElement
        /// otherwise.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected Element mEntryData;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected RenderModeElement mEntryRM = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryM = null;

        public D3DNodeElement() : 
                base()
        {
        }

        public D3DNodeElement(Atom atom, IndirectObject host) : 
                this()
        {
            // Assign rejects anything but a dictionary atom, which leads to this exception.
            if (!Assign(atom, host))
                throw new ArgumentException("Argument must be a fully resolved Atom and valid IndirectObject. Use SetHost to set a valid IndirectObject when necessary.");
        }

        public D3DNodeElement(IndirectObject obj) : 
                this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Argument must be a valid IndirectObject.");
        }

        public D3DNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // The Default option leaves Indirect unchanged.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed, and the stored Atom must also be a dictionary.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone()
        {
            return Clone<D3DNodeElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
				"N",
				"Instance"
			});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version the base reports takes precedence over the table below.
            if (version != PDFVersion.None)
                return version;
            switch (entry ?? "")
            {
                case "Type":
                case "N":
                    // Type, N, O, V and M map to PDF10, while Instance, Data and RM need
                    // PDF17Extension3. Any other name, or null, returns None.
                    version = PDFVersion.PDF10;
                    break;
                case "Instance":
                case "Data":
                case "RM":
                    version = PDFVersion.PDF17Extension3;
                    break;
                case "O":
                case "V":
                case "M":
                    version = PDFVersion.PDF10;
                    break;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set again after base.Validate because the base's finally clears it.
                ValidationContext = validation;
                validation.Start("Type");
                string key1 = EntryType;
                // If Type is present it must be Node.
                if ((!("Node" == key1)) && (key1 != null))
                    validation.ReportIncorrectEntryValue(key1);
                validation.Start("N");
                string key2 = EntryN;
                if (key2 == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("Instance");
                RichMediaInstanceElement ele = EntryInstance;
                if ((ele != null))
                {
                    // Instance is expected to be an indirect object. An inline dictionary is
                    // reported but still validated.
                    if ((ele.Ref == null) && (ValidationContext != null))
                        ValidationContext.ReportNotIndirectObject();
                    ele.Validate(validation);
                }
                validation.Start("Data");
                Element obj1 = EntryData;
                // Only string data gets this text read; every non-null Data is validated just
                // below.
                if (((obj1 != null) && (obj1.Atom is StringAtom)))
                {
                    string key4 = ((StringAtom)obj1.Atom).Text;
                }
                if (obj1 != null)
                    obj1.Validate(validation);
                validation.Start("RM");
                RenderModeElement obj2 = EntryRM;
                if (obj2 != null)
                    obj2.Validate(validation);
                validation.Start("O");
                double? key6 = EntryO;
                double? value2 = key6;
                double value2_ = 0.0;
                // A missing O becomes 0 through GetValueOrDefault, which does not fail either
                // test, and HasValue also guards this. Example: 1.5 gives one report from the
                // upper test and -0.2 one from the lower test.
                if (value2.GetValueOrDefault() < value2_ && value2.HasValue)
                    validation.ReportIncorrectEntryValue(key6.ToString());
                value2 = key6;
                double value2__ = 1;
                if (value2.GetValueOrDefault() > value2__ && value2.HasValue)
                    validation.ReportIncorrectEntryValue(key6.ToString());
                validation.Start("V");
                bool? key7 = EntryV;
                validation.Start("M");
                IList<double> list = EntryM;
                if ((list != null))
                {
                    int length = list.Count;
                    // M is optional, but if present it must hold 12 numbers. Example: 9 numbers
                    // reports 12 against 9, and all 9 are still read.
                    if ((length != 12))
                        validation.ReportIncorrectNumberOfEntries(12, length);
                    try
                    {
                        // Each item is read while the array's context is this validation; the
                        // finally resets it even if a read throws.
                        mEntryM.ValidationContext = ValidationContext;
                        for (var i = 0; (i < length); i = (i + 1))
                        {
                            double value = list[i];
                        }
                    }
                    finally
                    {
                        mEntryM.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a getter or a nested validation is reported against this node
                // and does not propagate.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every path, including the early return after Start, so Finish is always
                // paired with Start.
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

        public string EntryN
        {
            get
            {
                return GetString("N");
            }

            set
            {
                SetString("N", value);
            }
        }

        public RichMediaInstanceElement EntryInstance
        {
            get
            {
                // Instance is fetched with the flag set to true, and only a non-null result is
                // kept in the cache.
                if ((mEntryInstance == null))
                    mEntryInstance = GetElement<RichMediaInstanceElement>("Instance", true, null);
                return mEntryInstance;
            }

            set
            {
                mEntryInstance = SetElement<RichMediaInstanceElement>("Instance", true, null, value);
            }
        }

        public Element EntryData
        {
            get
            {
                if ((mEntryData == null))
                {
                    // The raw entry may be a reference, so it is resolved only to find out what
                    // kind of value it holds.
                    Atom atom1 = DictAtom["Data"];
                    Atom atom2 = Host.Resolve(atom1);
                    if ((atom2 != null))
                    {
                        // For a string, the unresolved atom1 is wrapped as it is. Any other
                        // resolved value is loaded as a StreamElement.
                        if ((atom2 is StringAtom))
                            mEntryData = new Element(atom1, Host);
                        else
                            mEntryData = GetElement<StreamElement>("Data", true, null);
                    }
                }
                // If resolution gives null, nothing is cached, so the next read tries again.
                return mEntryData;
            }

            set
            {
                // The type of value picks the branch: string data, then a StreamElement, then any
                // other element, then null. Each branch caches what SetElement returns.
                if (((value != null) && (value.Atom is StringAtom)))
                    mEntryData = SetElement<Element>("Data", false, ElementFactories.AutodetectFactory, value);
                else if ((value is StreamElement))
                    mEntryData = SetElement<StreamElement>("Data", true, null, (value as StreamElement));
                else if ((value != null))
                    mEntryData = SetElement<Element>("Data", true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryData = SetElement<Element>("Data", false, null, null);
            }
        }

        private static class FactoryCache
        {
            public static Element.Factory CachedFactory;
        }

        public RenderModeElement EntryRM
        {
            get
            {
                // The render mode is fetched with the flag set to false, unlike Instance and Data.
                if ((mEntryRM == null))
                    mEntryRM = GetElement<RenderModeElement>("RM", false, null);
                return mEntryRM;
            }

            set
            {
                mEntryRM = SetElement<RenderModeElement>("RM", false, null, value);
            }
        }

        public double? EntryO
        {
            get
            {
                return GetReal("O");
            }

            set
            {
                SetReal("O", value);
            }
        }

        /// <summary>
        /// Visibility is stored as a PDF boolean; null means the entry is absent.
        /// </summary>
        public bool? EntryV
        {
            get
            {
                return GetBool("V");
            }

            set
            {
                SetBool("V", value);
            }
        }

        public IList<double> EntryM
        {
            get
            {
                // The matrix array is fetched on first read, and Validate expects 12 numbers in
                // it.
                if ((mEntryM == null))
                    mEntryM = GetAtomicArrayElement<double>("M", false, AtomicTypes.Numbers);
                return mEntryM;
            }

            set
            {
                mEntryM = SetAtomicArrayElement<double>("M", AtomicTypes.Numbers, mEntryM, value);
            }
        }

        /// <summary>
        /// Call this after the dictionary changes by other means so that the next getter calls
        /// fetch fresh wrappers.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryInstance = null;
            mEntryData = null;
            mEntryRM = null;
            mEntryM = null;
        }
    }
}
