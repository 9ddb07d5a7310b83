using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// This class represents the optional content properties dictionary.
    /// 
    /// The following rules informally specify the recommended structure of the contents of the optional content properties dictionary
    /// and are completely compatible with the presentational capabilities of this specification:
    ///     A given block of content in a document is tyically under the control of exactly one optional content group,
    ///     which controls its visibility according to the on and off states of the group in the default configuration.
    ///     If constructs are needed that use more than an on/off expression to determine the visibility of content
    ///     (for example, to display the content only if two or more layers are on),
    ///     that function is performed by an optional content membership dictionary (OCMD, see Table 96).
    ///         Note ( 5 ) One possible application of optional content is to provide different language versions of the same message or visual identity.
    ///         The use of optional content allows conditional visibility to be used to control the appearance of
    ///         the logo or other image in different language versions of the document.
    ///         In general, the appropriate approach is to define one optional content group for each language supported and
    ///         to use the memberships in OCMDs with the AnyOn visibility policy to make the OCGs come under the control of the OCMDs.
    ///     Therefore the optional content properties dictionary typically has an OCGs array consisting only of optional content group dictionaries,
    ///     one for each piece of optional content in the document.
    /// </summary>
    public class OptionalContentPropertiesElement : Element
    {
        /// <summary>
        /// Contains one optional content group (OCG) dictionary for every distinct optional content group in the document.
        /// Applications and processors should provide a mechanism by which the document's optional content can be changed by the user.
        /// Applications can automatically configure the optional content based on the user environment.
        /// If a name is duplicated among the entries in this array, the application or processor should only preserve one entry and discard the rest.
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
            get
            {
                // The second argument is true here, unlike the membership OCGs array, and the
                // array is cached until ClearCache runs.
                return mEntryOCGs ?? (mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(PdfName.OCGs, true, false, false, null));
            }
            set
            {
                mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(PdfName.OCGs, true, false, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

        /// <summary>
        /// The optional content configuration dictionary specifying the default visibility states of the entries in the OCGs array.
        /// This configuration dictionary should be used when initializing a viewer application; 
        /// it may also be used to reset the states when using a viewer.
        /// </summary>
        public OptionalContentConfigElement EntryD
        {
            get
            {
                // The default configuration is cached after the first read; a missing D gives
                // null, which Validate reports.
                return mEntryD ?? (mEntryD = GetElement<OptionalContentConfigElement>(PdfName.D, false, null));
            }
            set
            {
                mEntryD = SetElement<OptionalContentConfigElement>(PdfName.D, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentConfigElement mEntryD;

        /// <summary>
        /// An array of alternative optional content configuration dictionaries
        /// that can be used to present the user with choices as to what configurations of the optional content 
        /// should be shown on the viewer application.
        /// </summary>
        public ArrayElement<OptionalContentConfigElement> EntryConfigs
        {
            get
            {
                // Configs is optional and cached in the same way as the other entries.
                return mEntryConfigs ?? (mEntryConfigs = GetArrayElement<OptionalContentConfigElement>(PdfName.Configs, false, false, false, null));
            }
            set
            {
                mEntryConfigs = SetArrayElement<OptionalContentConfigElement>(PdfName.Configs, false, false, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;

        // CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptionalContentPropertiesElement()
        {
        }

        /// <summary>
        /// Constructor to initialize an instance from an atom and the host.
        /// </summary>
        public OptionalContentPropertiesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Res.Exceptions.wkOptionalContentPropertiesElement);
        }

        /// <summary>
        /// Constructor to initialize an instance from a minimal indirect object.
        /// </summary>
        public OptionalContentPropertiesElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Res.Exceptions.wkOptionalContentPropertiesElement);
        }

        /// <summary>
        /// Constructor to create a new OptionalContentProperties object in the PDF document of the passed element.
        /// </summary>
        /// <param name="relation">An element relative to which the new content will be created.</param>
        /// <param name="options">The creation options.</param>
        public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct keep whatever Indirect value the base class
            // starts with.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a non empty atom and its host to this instance.
        /// </summary>
        /// <returns>Returns true on success, false if the atom is of an incompatible type or does not conform.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // A non-dictionary atom is rejected even after a successful base assignment.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Creates a new element of the same type with clones of all the contents. The clone will be indirect.
        /// </summary>
        public override object Clone()
        {
            return Clone<OptionalContentPropertiesElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // OCGs and D are required; Configs is optional.
            entries.AddRange(new string[] { PdfName.OCGs, PdfName.D });
        }

        /// <summary>
        /// Get a minimum required PDF version for the entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version from the base class overrides the mapping below.
            if (ver != PDFVersion.None) return ver;
            if (entry == PdfName.OCGs || entry == PdfName.D || entry == PdfName.Configs) return PDFVersion.PDF10;
            return ver;
        }

        /// <summary>
        /// Validate this element against a set of rules and constraints defined by the passed validation information.
        /// Validation results are reported to the Validate Started/Finished events.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(PdfName.OCGs);
                var ocgs = EntryOCGs;
                // A missing OCGs array is reported and its checks are skipped; the D and Configs
                // checks still run.
                if (ocgs == null) validation.ReportMissingRequiredEntry();
                if (ocgs != null)
                {
                    var cnt = ocgs.Count;
                    try
                    {
                        // The array context is scoped to the loop by the finally block, so it
                        // cannot outlive this pass.
                        mEntryOCGs.ValidationContext = ValidationContext;
                        for (int k = 0; k < cnt; k++)
                        {
                            var ocg = ocgs[k];
                            if (ocg != null)
                            {
                                ocg.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start(PdfName.D);
                var d = EntryD;
                // A missing D is reported, and an existing D is validated in full.
                if (d == null) validation.ReportMissingRequiredEntry();
                if (d != null)
                {
                    d.Validate(validation);
                }

                validation.Start(PdfName.Configs);
                var configs = EntryConfigs;
                // The optional configurations are validated one by one, and null items are
                // skipped.
                if (configs != null)
                {
                    var cnt = configs.Count;
                    try
                    {
                        mEntryConfigs.ValidationContext = ValidationContext;
                        for (int k = 0; k < cnt; k++)
                        {
                            var config = configs[k];
                            if (config != null)
                            {
                                config.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryConfigs.ValidationContext = null;
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception is reported against the properties element, and the entries after
                // it go unchecked.
                validation.ReportException(this, x);
            }
            finally
            {
                // Cleared and finished on every exit path, matching the Start above.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryOCGs = null;
            mEntryD = null;
            mEntryConfigs = null;
        }
    }
}
