namespace WebAlvetor.ABCpdf11.Elements
{
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;

    /// <summary>
    /// A form field or the visual representation of an annotation.
    /// </summary>
    public class WidgetAnnotationElement : AnnotationElement
    {

#pragma warning disable 0649, 0169
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceCharacteristicsElement mEntryMK;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AnnotationAdditionalActionsElement mEntryAA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FieldElement mEntryParent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PaperMetaDataGenerationParametersElement mEntryPMD;
#pragma warning restore 0649, 0169

        /// <summary>
        /// Creates a an empty WidgetAnnotationElement.
        /// </summary>
        public WidgetAnnotationElement() : base()
        {
            this.Indirect = true;
        }

        /// <summary>
        /// Creates a WidgetAnnotationElement based on the given atom and parent.
        /// </summary>
        /// <param name="atom">An PDF atom.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public WidgetAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(Language.Strings._1512992882);
            }
        }

        /// <summary>
        /// Creates a WidgetAnnotationElement based on the given indirect object.
        /// </summary>
        /// <param name="obj">An indirect PDF object.</param>
        public WidgetAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(Language.Strings._1512992830);
            }
        }

        /// <summary>
        /// Create new WidgetAnnotationElement based on contents of passed Element.
        /// </summary>
        /// <param name="relation">The WidgetAnnotationElement to copy.</param>
        /// <param name="options">The creation options.</param>
        public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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

        /// <summary>
        /// Clone this WidgetAnnotationElement.
        /// </summary>
        /// <returns>A disconnected Clone of this WidgetAnnotationElement.</returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// The widget adds its own required keys to whatever the annotation base class already
        /// demands, so the list is cumulative across the hierarchy.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                Language.Strings._1512964490
            });
        }

        /// <summary>
        /// The minimum required viewer version for the given entry.
        /// </summary>
        /// <param name="entry">A required entry.</param>
        /// <returns>The minimum required viewer version for the given entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Precedence is base class first, then the merged field dictionary, then the widget's
            // own table. A version other than None from an earlier stage wins outright; for example,
            // if the base reports PDF15 for a key, the widget table is never consulted.
            PDFVersion result = base.GetEntryVersion(entry);
            // None means "no opinion", so only an entry unknown to the stage before falls through
            // to the next stage.
            if (result != PDFVersion.None)
            {
                return result;
            }
            // A widget may share its dictionary with a form field, so field keys are checked for
            // their versions before the widget-specific keys.
            FieldElement field = FieldElement;
            if (field != null)
            {
                result = field.GetEntryVersion(entry);
                if (result != PDFVersion.None)
                {
                    return result;
                }
            }
            // Keys not listed here keep the None result from the stages above.
            switch (entry)
            {
                case Language.Strings._1512964490:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512976456:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1513013795:
                    // This key is the only widget entry that needs an extension level rather than
                    // a base version. If it is present, documents are pushed to PDF17Extension3.
                    result = PDFVersion.PDF17Extension3;
                    break;
                case Language.Strings._1513020779:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512987307:
                    result = PDFVersion.PDF11;
                    break;
                case Language.Strings._1512990803:
                    result = PDFVersion.PDF12;
                    break;
                case Language.Strings._1512992600:
                    result = PDFVersion.PDF12;
                    break;
                case Language.Strings._1512991810:
                    result = PDFVersion.PDF10;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Validate element.
        /// </summary>
        /// <param name="validation">Validation data structure.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated, for example when
                // it has already been visited. Returning here still runs the finally block, so
                // Finish is always paired with Start.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only after the base class has finished, and it is
                // cleared in finally. Nested checks such as the Parent indirection report through
                // it while it is set.
                this.ValidationContext = validation;
                {
                    // The field side of a merged field/widget dictionary is validated first, so
                    // field-level problems are reported before widget-level ones.
                    FieldElement parent = FieldElement;
                    if (parent != null)
                    {
                        parent.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1512964490);
                {
                    string subtype = EntrySubtype;
                    // A missing subtype is reported as missing, and the switch below then sees
                    // null. The null guard in the default branch stops the same absence from also
                    // being reported as a wrong value.
                    if (subtype == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    switch (subtype)
                    {
                        case Language.Strings._1512976342:
                            break;
                        default:
                            if (subtype != null)
                            {
                                validation.ReportIncorrectEntryValue(subtype);
                            }
                            break;
                    }
                }
                validation.Start(Language.Strings._1512991810);
                {
                    string val = EntryH;
                    // H is optional, so null is accepted silently; only a name outside the five
                    // listed values is reported.
                    switch (val)
                    {
                        case Language.Strings._1512993842:
                            break;
                        case Language.Strings._1512993850:
                            break;
                        case Language.Strings._1512994265:
                            break;
                        case Language.Strings._1512964928:
                            break;
                        case Language.Strings._1512991442:
                            break;
                        default:
                            if (val != null)
                            {
                                validation.ReportIncorrectEntryValue(val);
                            }
                            break;
                    }
                }
                validation.Start(Language.Strings._1513020779);
                {
                    AppearanceCharacteristicsElement mk = EntryMK;
                    if (mk != null)
                    {
                        mk.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1512987307);
                {
                    ActionElement a = EntryA;
                    if (a != null)
                    {
                        a.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1512990803);
                {
                    AnnotationAdditionalActionsElement aa = EntryAA;
                    if (aa != null)
                    {
                        aa.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1512992600);
                {
                    BorderStyleElement bs = EntryBS;
                    if (bs != null)
                    {
                        bs.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1512976456);
                {
                    FieldElement parent = EntryParent;
                    if (parent != null)
                    {
                        // Parent must be stored as a reference, not inline. A null Ref means a
                        // direct dictionary, which is reported even though its contents are still
                        // validated below.
                        if (parent.Ref == null && this.ValidationContext != null)
                        {
                            ValidationContext.ReportNotIndirectObject();
                        }
                        parent.Validate(validation);
                    }
                }
                validation.Start(Language.Strings._1513013795);
                {
                    PaperMetaDataGenerationParametersElement pmd = EntryPMD;
                    if (pmd != null)
                    {
                        pmd.Validate(validation);
                    }
                }
            }
            catch (System.Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Attribute data - when this annotation is a form field, its attributes may be included in this dictionary.
        /// </summary>
        public FieldElement FieldElement
        {
            get
            {
                return GetFieldElement();
            }
        }

        /// <summary>
        /// Key - Rollover - the annotation's rollover appearance mode. Possible values are:
        /// <para>N - None (Default). There is no rollover effect.</para>
        /// <para>I -Invert. The annotation's down appearance stream, if any, shall be displayed instead of the normal appearance stream. If there is no down appearance, the normal appearance shall be displayed.</para>
        /// <para>O - Outline. The annotation's rollover appearance stream, as defined in its R entry, is displayed instead of the normal appearance stream. If there is no rollover appearance stream, the normal appearance shall be displayed.</para>
        /// <para>P - Push. The annotation's Alternate appearance stream, as defined in its A entry, shall be displayed instead of the normal appearance stream. If there is no alternate appearance stream, the normal appearance shall be displayed.</para>
        /// </summary>
        public string EntryH
        {
            get
            {
                return GetName(Language.Strings._1512991810);
            }
            set
            {
                SetName(Language.Strings._1512991810, value);
            }
        }

        /// <summary>
        /// Key - MK - an appearance characteristics dictionary to be used in constructing a dynamic appearance stream.
        /// </summary>
        public AppearanceCharacteristicsElement EntryMK
        {
            get
            {
                if (mEntryMK == null)
                {
                    // Getters cache the wrapper on first read. ClearCache must reset every field
                    // here, or stale wrappers survive changes to the underlying atom.
                    mEntryMK = GetElement<AppearanceCharacteristicsElement>(Language.Strings._1513020779, false, null);
                }
                return mEntryMK;
            }
            set
            {
                mEntryMK = SetElement<AppearanceCharacteristicsElement>(Language.Strings._1513020779, false, null, value);
            }
        }

        /// <summary>
        /// Key - A - Action associated with this widget annotation.
        /// </summary>
        public ActionElement EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    // The action subtype is not fixed, so the autodetect factory chooses the
                    // concrete action class from the stored dictionary.
                    mEntryA = GetElement<ActionElement>(Language.Strings._1512987307, false, ElementFactories.AutodetectFactory);
                }
                return mEntryA;
            }
            set
            {
                mEntryA = SetElement<ActionElement>(Language.Strings._1512987307, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Key - AA - An additional-actions dictionary defining the annotation's behaviour in response to various trigger events.
        /// </summary>
        public AnnotationAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null)
                {
                    mEntryAA = GetElement<AnnotationAdditionalActionsElement>(Language.Strings._1512990803, false, null);
                }
                AnnotationAdditionalActionsElement result = mEntryAA;
                if (result != null)
                {
                    // When this widget is tied to a field or has an owner, the wrapper is marked
                    // to accept four extra trigger keys, so validation of the additional-actions
                    // dictionary does not flag them. This set is replaced on every read, not
                    // merged.
                    if (FieldElement != null || this.Owner != null)
                    {
                        result.SomeEntriesOK = new System.Collections.Generic.HashSet<string>
                        {
                            Language.Strings._1512981740,
                            Language.Strings._1512980394,
                            Language.Strings._1512991402,
                            Language.Strings._1512994742
                        };
                    }
                }
                return result;
            }
            set
            {
                mEntryAA = SetElement<AnnotationAdditionalActionsElement>(Language.Strings._1512990803, false, null, value);
            }
        }

        /// <summary>
        /// Key - BS - A border style dictionary.
        /// </summary>
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                {
                    mEntryBS = GetElement<BorderStyleElement>(Language.Strings._1512992600, false, null);
                }
                return mEntryBS;
            }
            set
            {
                mEntryBS = SetElement<BorderStyleElement>(Language.Strings._1512992600, false, null, value);
            }
        }

        /// <summary>
        /// Key - Parent - The field to which this widget annotation is attached. Required if an associated field has more than one widget, optional if there is only one widget.
        /// </summary>
        public FieldElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
                {
                    // The second argument is true only for Parent, matching the rule enforced in
                    // Validate that this entry is an indirect reference.
                    mEntryParent = GetElement<FieldElement>(Language.Strings._1512976456, true, ElementFactories.FieldElementFromAtom);
                }
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement<FieldElement>(Language.Strings._1512976456, true, ElementFactories.FieldElementFromAtom, value);
            }
        }

        /// <summary>
        /// Key - PMD - Paper-metadata generation parameters.
        /// </summary>
        public PaperMetaDataGenerationParametersElement EntryPMD
        {
            get
            {
                if (mEntryPMD == null)
                {
                    mEntryPMD = GetElement<PaperMetaDataGenerationParametersElement>(Language.Strings._1513013795, false, null);
                }
                return mEntryPMD;
            }
            set
            {
                mEntryPMD = SetElement<PaperMetaDataGenerationParametersElement>(Language.Strings._1513013795, false, null, value);
            }
        }

        /// <summary>
        /// Clear cached elements.
        /// </summary>
        public override void ClearCache()
        {
            // The base cache is cleared first; each field reset below pairs with a lazily filled
            // getter above.
            base.ClearCache();
            mEntryMK = null;
            mEntryA = null;
            mEntryAA = null;
            mEntryBS = null;
            mEntryParent = null;
            mEntryPMD = null;
        }
    }

    /// <summary>
    /// The Windows launch parameters.
    /// </summary>
    public class WindowsLaunchParameterElement : Element
    {
        /// <summary>
        /// Create a WindowsLaunchParameterElement.
        /// </summary>
        public WindowsLaunchParameterElement()
        {
        }

        /// <summary>
        /// Creates a WindowsLaunchParameterElement based on the given atom and parent.
        /// </summary>
        /// <param name="atom">An PDF atom.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public WindowsLaunchParameterElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(Language.Strings._1512992882);
            }
        }

        /// <summary>
        /// Creates a WindowsLaunchParameterElement based on the given indirect object.
        /// </summary>
        /// <param name="obj">An indirect PDF object.</param>
        public WindowsLaunchParameterElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(Language.Strings._1512992830);
            }
        }

        /// <summary>
        /// Create new WindowsLaunchParameterElement based on contents of passed Element.
        /// </summary>
        /// <param name="relation">The WindowsLaunchParameterElement to copy.</param>
        /// <param name="options">The creation options.</param>
        public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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

        /// <summary>
        /// Assign atom to this element.
        /// </summary>
        /// <param name="atom">The Atom to assign.</param>
        /// <param name="host">The indirect object containing this element.</param>
        /// <returns>A value indicating whether the assignment succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only when the atom is a dictionary; anything else makes the atom
            // and indirect-object constructors throw.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Clone this WindowsLaunchParameterElement.
        /// </summary>
        /// <returns>A disconnected Clone of this WindowsLaunchParameterElement.</returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        /// <inheritdoc/>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                Language.Strings._1512980394
            });
        }

        /// <summary>
        /// The minimum required viewer version for the given entry.
        /// </summary>
        /// <param name="entry">A required entry.</param>
        /// <returns>The minimum required viewer version for the given entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
            {
                return result;
            }
            switch (entry)
            {
                case Language.Strings._1512980394:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512994389:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512994265:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512964928:
                    result = PDFVersion.PDF10;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Validate element.
        /// </summary>
        /// <param name="validation">Validation data structure.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                // F is the only required key here. D, O and P are only read, which exercises their
                // lookup under their own validation scope without any value check.
                validation.Start(Language.Strings._1512980394);
                {
                    string f = EntryF;
                    if (f == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }
                validation.Start(Language.Strings._1512994389);
                {
                    string d = EntryD;
                }
                validation.Start(Language.Strings._1512994265);
                {
                    string o = EntryO;
                }
                validation.Start(Language.Strings._1512964928);
                {
                    string p = EntryP;
                }
            }
            catch (System.Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// The file name of the application to be launched or the document to be opened or printed.
        /// </summary>
        public string EntryF
        {
            get
            {
                return GetString(Language.Strings._1512980394);
            }
            set
            {
                SetString(Language.Strings._1512980394, value);
            }
        }

        /// <summary>
        /// The default directory in which F is to be executed.
        /// </summary>
        public string EntryD
        {
            get
            {
                return GetString(Language.Strings._1512994389);
            }
            set
            {
                SetString(Language.Strings._1512994389, value);
            }
        }

        /// <summary>
        /// The operation to perform:
        /// <para>open - Open F using the application denoted by F, which should be an executable (.exe) file.</para>
        /// <para>print - Print F using the application denoted by F, which should be a document that can be printed (and an associated print command must be defined). The application does not have to be running to process this operation.</para>
        /// </summary>
        public string EntryO
        {
            get
            {
                return GetString(Language.Strings._1512994265);
            }
            set
            {
                SetString(Language.Strings._1512994265, value);
            }
        }

        /// <summary>
        /// A parameter string to be passed to the executable F if it is an application or to the application associated with the document file if it is a document.
        /// </summary>
        public string EntryP
        {
            get
            {
                return GetString(Language.Strings._1512964928);
            }
            set
            {
                SetString(Language.Strings._1512964928, value);
            }
        }

        /// <summary>
        /// Clear cached elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }

    /// <summary>
    /// An XObject.
    /// </summary>
    public class XObjectElement : Element
    {

#pragma warning disable 0649, 0169
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
#pragma warning restore 0649, 0169

        /// <summary>
        /// Create an XObject.
        /// </summary>
        public XObjectElement()
        {
            // XObjects default to indirect because their content is a stream, and streams cannot
            // be stored inline.
            Indirect = true;
        }

        /// <summary>
        /// Creates a XObjectElement based on the given atom and parent.
        /// </summary>
        /// <param name="atom">An PDF atom.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public XObjectElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(Language.Strings._1512992882);
            }
        }

        /// <summary>
        /// Creates a XObjectElement based on the given indirect object.
        /// </summary>
        /// <param name="obj">An indirect PDF object.</param>
        public XObjectElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(Language.Strings._1512992830);
            }
        }

        /// <summary>
        /// Create new XObjectElement based on contents of passed Element.
        /// </summary>
        /// <param name="relation">The XObjectElement to copy.</param>
        /// <param name="options">The creation options.</param>
        public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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

        /// <summary>
        /// Create the XObject as a stream.
        /// </summary>
        /// <param name="host">The indirect object containing this element.</param>
        protected override void Create(IndirectObject host)
        {
            // Create ignores the host's object type and always makes a new stream object in the
            // same soup. This keeps the Assign check below satisfied for newly created elements.
            Assign((IndirectObject)new StreamObject(host.Soup));
        }

        /// <summary>
        /// Assign atom to this element.
        /// </summary>
        /// <param name="atom">The Atom to assign.</param>
        /// <param name="host">The indirect object containing this element.</param>
        /// <returns>A value indicating whether the assignment succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment fails unless the wrapped object is a stream, so a plain dictionary cannot
            // be wrapped as an XObject.
            return base.Assign(atom, host) && this.Object is StreamObject;
        }

        /// <summary>
        /// Clone this XObjectElement.
        /// </summary>
        /// <returns>A disconnected Clone of this XObjectElement.</returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// The minimum required viewer version for the given entry.
        /// </summary>
        /// <param name="entry">A required entry.</param>
        /// <returns>The minimum required viewer version for the given entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
            {
                return result;
            }
            // Stream keys such as Length and Filter take their version from the stream wrapper
            // before the XObject's own table is used.
            StreamElement stream = this.StreamElement;
            if (stream != null)
            {
                result = stream.GetEntryVersion(entry);
                if (result != PDFVersion.None)
                {
                    return result;
                }
            }
            switch (entry)
            {
                case Language.Strings._1512978064:
                    result = PDFVersion.PDF10;
                    break;
                case Language.Strings._1512994759:
                    result = PDFVersion.PDF20;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Validate element.
        /// </summary>
        /// <param name="validation">Validation data structure.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                {
                    StreamElement stream = this.StreamElement;
                    if (stream != null)
                    {
                        stream.Validate(validation);
                    }
                    // A missing stream is reported as a missing required entry, checked after the
                    // non-null branch so that exactly one of the two paths runs.
                    if (stream == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }
                validation.Start(Language.Strings._1512978064);
                {
                    string type = EntryType;
                    // Type is optional; only a value other than the single accepted name is
                    // reported.
                    switch (type)
                    {
                        case Language.Strings._1512967730:
                            break;
                        default:
                            if (type != null)
                            {
                                validation.ReportIncorrectEntryValue(type);
                            }
                            break;
                    }
                }
                validation.Start(Language.Strings._1512994759);
                {
                    ArrayElement<FileSpecificationElement> af = EntryAF;
                    if (af != null)
                    {
                        int Count = af.Count;
                        try
                        {
                            // The array wrapper borrows this element's context for as long as its
                            // items are checked. It is reset in finally so the context does not
                            // outlive this call if an item throws.
                            this.mEntryAF.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < Count; ++i)
                            {
                                FileSpecificationElement e = af[i];
                                if (e != null)
                                {
                                    e.Validate(validation);
                                }
                            }
                        }
                        finally
                        {
                            this.mEntryAF.ValidationContext = null;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// The XObject stream.
        /// </summary>
        public StreamElement StreamElement
        {
            get
            {
                return GetStreamElement();
            }
        }

        /// <summary>
        /// Key - Type - XObject.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(Language.Strings._1512978064);
            }
            set
            {
                SetName(Language.Strings._1512978064, value);
            }
        }

        /// <summary>
        /// Key - AF - an array of file specifications referencing associated files. array.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                {
                    mEntryAF = GetArrayElement<FileSpecificationElement>(Language.Strings._1512994759, false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement<FileSpecificationElement>(Language.Strings._1512994759, false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// Clear cached elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAF = null;
        }
    }
}
