namespace WebAlvetor.ABCpdf14.Elements {
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Parameters for JBIG2 filter.
    /// </summary>
    public class Jbig2ParametersElement
    : ParameterElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement
            mEntryJBIG2Globals;

        /// <summary>
        /// Constructs a new <see cref="Jbig2ParametersElement"/> instance.
        /// </summary>
        public Jbig2ParametersElement ()
        : base () {
        }

        /// <summary>
        /// Constructs a new <see cref="Jbig2ParametersElement"/> instance from the specified <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">Value of element.</param>
        /// <param name="host">Host object.</param>
        public Jbig2ParametersElement (Atom atom, IndirectObject host)
        : this () {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am._("Mismatch.InitialisationAtom"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="Jbig2ParametersElement"/> instance from the given <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">Value of element.</param>
        public Jbig2ParametersElement (IndirectObject obj)
        : this () {
            if (!Assign(obj)) {
                throw new ArgumentException(am._("Mismatch.InitialisationObject"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="Jbig2ParametersElement"/> instance from the specified <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">Element to use as a basis for internal construction.</param>
        /// <param name="options">Options specifying whether to make object direct or indirect.</param>
        public Jbig2ParametersElement (
            Element relation
        , CreationOptions options = CreationOptions.Default)
        : this () {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }

            Create(relation.Host);
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone () {
            return Element.Clone<Jbig2ParametersElement>(this, Indirect);
        }

        /// <summary>
        /// Version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.None) {
                return retval;
            }

            // JBIG2Globals is the only entry specific to this class; other entries use the base
            // version.
            if (entry == "JBIG2Globals") {
                retval = PDFVersion.PDF10;
            }

            return retval;
        }

        /// <summary>
        /// Validates the contents of this object.
        /// </summary>
        /// <param name="validation">Validation context.</param>
        public override void Validate (Validation validation) {
            try {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("JBIG2Globals");
                var jbigGlobals = EntryJBIG2Globals;
                if (jbigGlobals != null) {
                    // A JBIG2Globals stream with no object reference is reported as not indirect;
                    // the stream is still validated afterwards.
                    if (
                        jbigGlobals.Ref == null &&
                        ValidationContext != null
                    ) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    jbigGlobals.Validate(validation);
                }
            }
            catch (Exception exception) {
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Global JBIG2 stream.
        /// </summary>
        public StreamElement EntryJBIG2Globals {
            get {
                if (mEntryJBIG2Globals == null) {
                    mEntryJBIG2Globals = GetElement<StreamElement>("JBIG2Globals", true, null);
                }
                return mEntryJBIG2Globals;
            }

            set {
                mEntryJBIG2Globals = SetElement("JBIG2Globals", true, null, value);
            }
        }

        /// <summary>
        /// ClearCache must reset the cached globals stream so that the next read reloads it from
        /// the dictionary.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache();

            mEntryJBIG2Globals = null;
        }
    }
}
