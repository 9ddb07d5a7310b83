using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Provides an interface to a PDF indirect object that
    /// holds a PDF rendition action element dictionary.<para/>
    /// Element has dictionary type //Type /Action.<para/>
    /// Element has action type //S /Rendition.
    /// </summary>
    public class RenditionActionElement : ActionElement {
        /// <summary>
        /// Rendition object specifying the action to be performed. This element has the same use and semantics as the action dictionary entry of a screen annotation..
        /// </summary>
        public RenditionElement EntryR {
            get {
                // The entry is resolved once and cached in mEntryR until ClearCache runs, so later
                // edits to the underlying dictionary made without a setter are not seen here.
                if (mEntryR == null) mEntryR = GetElement<RenditionElement>("R", false, ElementFactories.AutodetectFactory);
                return mEntryR;
            }
            // The setter updates the cache and the dictionary together, so a value assigned here
            // is what the next get returns.
            set { mEntryR = SetElement("R", false, ElementFactories.AutodetectFactory, value); }
        }
        /// <summary>
        /// Screen annotation to be associated with this action. In a conforming file, target elements should be indirect objects from a page's annotation array.<para/>Required if OP is present.
        /// </summary>
        public ScreenAnnotationElement EntryAN {
            get {
                // Passing true asks GetElement to treat AN as an indirect reference, which matches
                // the validation rule that flags a direct screen annotation.
                if (mEntryAN == null) mEntryAN = GetElement<ScreenAnnotationElement>("AN", true, null);
                return mEntryAN;
            }
            set { mEntryAN = SetElement("AN", true, null, value); }
        }
        /// <summary>
        /// Operation to be performed:<para/>
        /// •0 – Play the rendition.<para/>
        /// •1 – Stop; pause all renditions (including multimedia renditions) in the interactive display area of the screen annotation. (To pause a single rendition, a JavaScript action must be used.)<para/>
        /// •2 – Resume; resume any existing stopped rendition in the interactive display area of the screen annotation. (To resume a single rendition, a JavaScript action must be used.)<para/>
        /// •3 – Play if stopped; start new renditions in the interactive display area of the screen annotation; continue any that were stopped with OP 1.<para/>
        /// •4 – Stop and discard; discard all renditions, even if stopped with OP 1, resulting in a blank interactive display area.<para/>
        /// Default: 0.
        /// </summary>
        public int? EntryOP {
            // A null result means OP is absent, and readers then apply the default of 0 (play). It
            // is not stored as zero.
            get { return GetNum("OP"); }
            set { SetNum("OP", value); }
        }
        /// <summary>
        /// A document-level JavaScript action to be performed synchronously before the rendition is played.
        /// </summary>
        public Element EntryJS {
            get {
                if (mEntryJS == null) {
                    // The raw atom is kept so that a string value is wrapped as it stands, while a
                    // reference to a stream goes through GetElement and gets the stream wrapper.
                    var atom = DictAtom["JS"];
                    var resolved = Host.Resolve(atom);
                    if (resolved != null) {
                        // A plain string script is wrapped as a generic Element around the
                        // unresolved atom. Callers must check Atom for StringAtom rather than
                        // expect a StreamElement.
                        if (resolved is StringAtom) mEntryJS = new Element(atom, Host);
                        else mEntryJS = GetElement<StreamElement>("JS", true, null);
                    }
                }
                return mEntryJS;
            }
            set {
                // The order of these tests matters. A string atom must be caught before the
                // StreamElement test, and null falls through to the last branch, which removes JS.
                if (value != null && value.Atom is StringAtom) mEntryJS = SetElement("JS", false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement) mEntryJS = SetElement("JS", true, null, value as StreamElement);
                else if (value != null) mEntryJS = SetElement("JS", true, ElementFactories.AutodetectFactory, value);
                else mEntryJS = SetElement<Element>("JS", false, null, null);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RenditionElement mEntryR;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ScreenAnnotationElement mEntryAN;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryJS;
        /// <summary>
        /// Initializes a new instance of the RenditionActionElement class, and assigns the provided Doc's RenditionActionElement Class factory to it.
        /// </summary>
        public RenditionActionElement() : base() {
        }
        /// <summary>
        /// Initializes a new instance of the RenditionActionElement class, and assigns it to an existing atom.
        /// </summary>
        public RenditionActionElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("Unable to assign atom.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionActionElement class, and assigns it to an existing IndirectObject.
        /// </summary>
        public RenditionActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Unable to assign indirect object.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionActionElement class stemming from an existing relation.
        /// </summary>
        public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves Indirect unchanged, so only the explicit options force the element to
            // be indirect or direct before Create.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Format a deep copy of this element and any elements it contains.
        /// </summary>
        public override Object Clone() {
            return Element.Clone(this, this.Indirect);
        }
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // R, AN, OP and JS are each required only with or without another entry, so only S
            // is listed. The validation below only reports S as missing.
            entries.AddRange(new String[] { "S", });
        }
        /// <summary>
        /// Gets the PDF version one or more entries was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            // Entries known to the base class keep the base version. Only names the base reports
            // as None are looked up here.
            if (version != PDFVersion.None) return version;
            switch (entry) {
                case "S":
                    version = PDFVersion.PDF10;
                    break;
                case "R":
                    version = PDFVersion.PDF10;
                    break;
                case "AN":
                    version = PDFVersion.PDF10;
                    break;
                case "OP":
                    version = PDFVersion.PDF10;
                    break;
                case "JS":
                    version = PDFVersion.PDF10;
                    break;
            }
            return version;
        }

        /// <summary>
        /// Validate against the PDF 1.7 specification.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // Start returning false ends validation at once, and finally still runs Finish, so
                // every Start is balanced even on an early return.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set for the whole walk and always cleared in finally, so an
                // exception cannot leave a stale context attached.
                ValidationContext = validation;

                validation.Start("S");
                var S = this.EntryS;
                if (S == null) validation.ReportMissingRequiredEntry();
                // Only the exact name Rendition is accepted. A null S was already reported as
                // missing, so it is not reported a second time.
                if (S != "Rendition" && S != null) validation.ReportIncorrectEntryValue(S);

                validation.Start("R");
                {
                    var itm = this.EntryR;
                    if (itm != null) itm.Validate(validation);
                }

                validation.Start("AN");
                {
						var itm = this.EntryAN;
						if (itm != null && itm is ScreenAnnotationElement) {
							// A screen annotation held directly rather than by reference is
							// reported but still validated.
							if (itm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
							itm.Validate(validation);
						}
					}

                validation.Start("OP");
                var OP = this.EntryOP;
                // A null OP fails both lifted comparisons, so an absent entry passes. A present
                // value must lie between 0 and 4 inclusive.
                if (OP < 0) validation.ReportIncorrectEntryValue(OP.ToString());
                if (OP > 4) validation.ReportIncorrectEntryValue(OP.ToString());

                validation.Start("JS");
                {
                    var itm = this.EntryJS;
                    // Reading Text forces the string to decode, so a malformed string throws here
                    // and is reported through the catch.
                    if (itm?.Atom is StringAtom) _ = ((StringAtom)itm.Atom).Text;
                    if (itm != null) itm.Validate(validation);
                }
            } catch (System.Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Cached wrappers are dropped so the next get reads the dictionary again.
            mEntryR = null;
            mEntryAN = null;
            mEntryJS = null;
        }
    }
}
