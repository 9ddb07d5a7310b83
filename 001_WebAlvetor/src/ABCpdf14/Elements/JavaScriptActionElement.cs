namespace WebAlvetor.ABCpdf14.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// JavaScript action element.
    /// </summary>
    public class JavaScriptActionElement
    : ActionElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element
            mEntryJS;

        /// <summary>
        /// Constructs a new <see cref="JavaScriptActionElement"/> instance.
        /// </summary>
        public JavaScriptActionElement ()
        : base () {
        }

        /// <summary>
        /// Constructs a new <see cref="JavaScriptActionElement"/> instance from the specified <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">Value of element.</param>
        /// <param name="host">Host object.</param>
        public JavaScriptActionElement (Atom atom, IndirectObject host)
        : this () {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am._("Mismatch.InitialisationAtom"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="JavaScriptActionElement"/> instance from the given <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">Value of element.</param>
        public JavaScriptActionElement (IndirectObject obj)
        : this () {
            if (!Assign(obj)) {
                throw new ArgumentException(am._("Mismatch.InitialisationObject"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="JavaScriptActionElement"/> instance from the specified <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">Element to use as a basis for internal construction.</param>
        /// <param name="options">Options specifying whether to make object direct or indirect.</param>
        public JavaScriptActionElement (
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
            return Element.Clone<JavaScriptActionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // S and JS are required for this action in addition to the base action's required
            // entries.
            entries.AddRange(new[] { "S", "JS" });
        }

        /// <summary>
        /// Version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.None) {
                return retval;
            }

            switch (entry) {
                case "S":
                case "JS":
                    retval = PDFVersion.PDF10;
                    break;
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

                validation.Start("S");
                var s = EntryS;
                if (s == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing S is already reported above; only a present value other than
                // JavaScript is reported.
                if (s != "JavaScript" && s != null) {
                    validation.ReportIncorrectEntryValue(s);
                }

                validation.Start("JS");
                var js = EntryJS;
                // The script text of a string-form JS is read, but it is not checked any further.
                if (
                    js != null &&
                    js.Atom is StringAtom jsString
                ) {
                    var jsText = jsString.Text;
                }
                // Both the string form and the stream form are then validated as elements.
                if (js != null) {
                    js.Validate(validation);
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
        /// JavaScript.
        /// </summary>
        public Element EntryJS {
            get {
                if (mEntryJS == null) {
                    // JS may be a string or a stream, so the resolved value decides how it is
                    // wrapped; the unresolved atom is kept for the string form.
                    var js = DictAtom["JS"];
                    var resolvedJS = Host.Resolve(js);
                    if (resolvedJS != null) {
                        if (resolvedJS is StringAtom) {
                            mEntryJS = new Element(js, Host);
                        }
                        else {
                            mEntryJS = GetElement<TextStreamElement>("JS", true, null);
                        }
                    }
                }
                return mEntryJS;
            }

            set {
                // A string value is stored with false for the second argument, while streams and
                // other elements are stored with true.
                if (
                    value != null &&
                    value.Atom is StringAtom
                ) {
                    mEntryJS = SetElement("JS", false, ElementFactories.AutodetectFactory, value);
                }
                else if (
                    value as TextStreamElement != null
                ) {
                    mEntryJS = SetElement<TextStreamElement>("JS", true, null, value as TextStreamElement);
                }
                else if (value != null) {
                    mEntryJS = SetElement("JS", true, ElementFactories.AutodetectFactory, value);
                }
                else {
                    // Setting null removes JS and clears the cached value.
                    mEntryJS = SetElement<Element>("JS", false, null, null);
                }
            }
        }

        /// <summary>
        /// ClearCache must reset mEntryJS so that the string or stream form is worked out again on
        /// the next read.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache();

            mEntryJS = null;
        }
    }
}
