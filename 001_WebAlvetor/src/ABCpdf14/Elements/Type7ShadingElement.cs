// This is a generated file.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Tensor-product patch mesh shading dictionary.
    /// </summary>
    public class Type7ShadingElement : ShadingElement {

        /// <summary>
        /// Construct Type7ShadingElement from an <see cref="Atom"/> belonging to an existing <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public Type7ShadingElement(Atom atom, IndirectObject host) : this() {

            // Fails when the atom cannot be taken on or is not a stream object, since the Assign
            // override below requires a StreamObject.
            if (!Assign(atom, host)) throw new ArgumentException(am._("soupExceptionFormat"));
        }


        /// <summary>
        /// Construct Type7ShadingElement from an existing <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj"></param>
        public Type7ShadingElement(IndirectObject obj) : this() {

            // Throws rather than leaving a wrapper with no valid backing object.
            if (!Assign(obj)) throw new ArgumentException(am._("hostExceptionFormat"));
        }


        /// <summary>
        /// Construct Type7ShadingElement and declare its container to be the same as another <see cref="Element"/>.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public Type7ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

            // Default leaves Indirect as the parameterless constructor set it, so only an explicit
            // option changes it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Creates a fresh stream in the relation's soup, so the new element shares its
            // container but not its object.
            Create(relation.Host);
        }


        /// <summary>
        /// Construct a Type7ShadingElement.
        /// </summary>
        public Type7ShadingElement() {
            // Defaults to indirect because this shading is stored as a stream, and the Create
            // override below always makes a stream object.
            Indirect = true;
        }


        protected override void Create(IndirectObject host) {
            // The tensor patch data lives in the stream body, so a plain dictionary would never
            // satisfy the Assign check below.
            Assign(new StreamObject(host.Soup));
        }


        public override bool Assign(Atom atom, IndirectObject host) {
            // Returns false for any non-stream object even when the base accepts it, which makes
            // the constructors throw.
            return base.Assign(atom, host) && Object is StreamObject;
        }


        public override object Clone() {
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Return string names of required entries.
        /// </summary>
        /// <param name="entries"></param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // Function is left out because it is optional; Validate checks it only when present.
            entries.AddRange(new[] {
                "ShadingType",
                "BitsPerCoordinate",
                "BitsPerComponent",
                "Decode",
                "BitsPerFlag"
            });
        }


        /// <summary>
        /// Returns the PDF version associated with an entry.
        /// </summary>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class and the stream dictionary are asked first; the switch below handles
            // only the mesh-specific keys.
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != PDFVersion.None) return vers;
            StreamElement ele = StreamElement;
            if (ele != null) {
                vers = ele.GetEntryVersion(entry);
                if (vers != PDFVersion.None) return vers;
            }
            switch (entry) {
                case "ShadingType":
                    return PDFVersion.PDF10;
                case "BitsPerCoordinate":
                    return PDFVersion.PDF10;
                case "BitsPerComponent":
                    return PDFVersion.PDF10;
                case "Decode":
                    return PDFVersion.PDF10;
                case "Function":
                    return PDFVersion.PDF10;
                case "BitsPerFlag":
                    return PDFVersion.PDF10;
                default:
                    return PDFVersion.None;
            }
        }


        public override void Validate(Validation validation) {
            try {
                // Returns early when Start declines; Finish in the finally block still runs.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base call so the base can manage its own context; cleared again in
                // finally.
                ValidationContext = validation;

                StreamElement ele;
                ele = StreamElement;
                // A tensor-product mesh must be a stream, so a missing stream is reported as a
                // missing required entry.
                if (ele == null) validation.ReportMissingRequiredEntry();
                if (ele != null) {
                    ele.Validate(validation);
                }

                validation.Start("ShadingType");
                Int32? vShadingTypenn = EntryShadingType;
                if (vShadingTypenn == null) validation.ReportMissingRequiredEntry();
                // Only 7 is accepted here; the same code in the Coons class expects 6.
                if (vShadingTypenn != null && ((Int32)vShadingTypenn) != 7) validation.ReportIncorrectEntryValue(vShadingTypenn.ToString());

                validation.Start("BitsPerCoordinate");
                if (EntryBitsPerCoordinate == null) validation.ReportMissingRequiredEntry();

                validation.Start("BitsPerComponent");
                if (EntryBitsPerComponent == null) validation.ReportMissingRequiredEntry();

                validation.Start("Decode");
                IList<double> Decode;
                // Decode is required and reported when missing, but its values are not
                // range-checked.
                if ((Decode = EntryDecode) == null) validation.ReportMissingRequiredEntry();
                if (Decode != null) {
                    int i; int iCount = Decode.Count;
                    try {
                        // The context is lent to the cached array and always cleared in finally.
                        mEntryDecode.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            double vDecode = Decode[i];
                        }
                    } finally {
                        mEntryDecode.ValidationContext = null;
                    }
                }

                validation.Start("Function");
                ArrayElement<FunctionElement> Function;
                // Function is optional; null items are skipped.
                if ((Function = EntryFunction) != null) {
                    int i; int iCount = Function.Count;
                    try {
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            FunctionElement ee = Function[i];
                            if (ee != null) {
                                ee.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryFunction.ValidationContext = null;
                    }
                }

                validation.Start("BitsPerFlag");
                Int32? vBitsPerFlagnn = EntryBitsPerFlag;
                if (vBitsPerFlagnn == null) validation.ReportMissingRequiredEntry();
                // A null value compares false in both checks, so a missing entry is reported only
                // once, as missing. Only 2, 4 and 8 pass.
                if (vBitsPerFlagnn < 2) validation.ReportIncorrectEntryValue(vBitsPerFlagnn.ToString());
                if (vBitsPerFlagnn > 2 && vBitsPerFlagnn != 4 && vBitsPerFlagnn != 8) validation.ReportIncorrectEntryValue(vBitsPerFlagnn.ToString());
            } catch (Exception ex) {
                // Exceptions are reported rather than thrown, so validation of the rest of the
                // document goes on.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        /// <summary>
        /// Returns the <see cref="StreamElement"/> associated with this <see cref="Element"/>.
        /// </summary>
        public StreamElement StreamElement => GetStreamElement();

        /// <summary>
        /// Gets or sets the integer value of BitsPerCoordinate entry.
        /// </summary>
        public Int32? EntryBitsPerCoordinate {
            get => GetNum("BitsPerCoordinate");
            set => SetNum("BitsPerCoordinate", value);
        }

        /// <summary>
        /// Gets or sets the integer value of BitsPerComponent entry.
        /// </summary>
        public Int32? EntryBitsPerComponent {
            get => GetNum("BitsPerComponent");
            set => SetNum("BitsPerComponent", value);
        }

        /// <summary>
        /// Gets or sets the array of numbers in Decode entry.
        /// </summary>
        public IList<double> EntryDecode {
            get {
                // Looked up lazily and cached; ClearCache resets this field.
                if (mEntryDecode == null) mEntryDecode = base.GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers);
                return mEntryDecode;
            }
            set => mEntryDecode = base.SetAtomicArrayElement<double>("Decode", AtomicTypes.Numbers, mEntryDecode, value);
        }

        /// <summary>
        /// Gets or sets the array of functions in Function entry.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction {
            get {
                // AutodetectFactory picks the function subtype from each item's own dictionary.
                if (mEntryFunction == null) mEntryFunction = base.GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            }
            set => mEntryFunction = base.SetArrayElement("Function", false, true, false, ElementFactories.AutodetectFactory, value);
        }

        /// <summary>
        /// Gets or sets the integer value of BitsPerFlag entry.
        /// </summary>
        public Int32? EntryBitsPerFlag {
            get => GetNum("BitsPerFlag");
            set => SetNum("BitsPerFlag", value);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        /// <summary>
        /// Drops the cached array wrappers so the next access rereads the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryDecode = null;
            mEntryFunction = null;
        }
    }
}
