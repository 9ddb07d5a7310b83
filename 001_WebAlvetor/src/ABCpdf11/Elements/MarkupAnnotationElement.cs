using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Encapsulates an MarkupAnnotation Dictionary.
    /// </summary>
    public class MarkupAnnotationElement : AnnotationElement
    {

        #region ## Internal Classes

        /// <summary>
        /// Holds a factory per type in a static field, so it is shared by all instances.
        /// </summary>
        private static class FactoryCache
        {
            public static Element.Factory Factory;
        }

        #endregion

        #region ## Internal Variables

        /// <summary>
        /// Fast access to the Entry. [Optional; PDF 1.3]. A pop-up annotation for entering or editing the text associated with this annotation.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PopUpAnnotationElement mEntryPopup;
        /// <summary>
        /// Fast access to the Entry. [Optional; PDF 1.5]. A rich text string that shall be displayed in the pop-up window when the user opens it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected                 Element mEntryRC;
        /// <summary>
        /// Fast access to the Entry. [Required if ReplyTo; PDF 1.5]. The annotation to which this annotation is a reply. 
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected      AnnotationElement mEntryIRT;
        /// <summary>
        /// Fast access to the Entry. [Optional; PDF 1.7 ExtensionLevel 3]. A dictionary containing supplementary data that a conforming processor can optionally use to control the appearance of the annotation on the output medium.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected      ExternalDataElement mEntryExData;

        #endregion

        #region ## Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupAnnotationElement"/> class.
        /// </summary>
        public MarkupAnnotationElement()
        {
            // Annotations default to indirect, so every constructor chaining through this one
            // starts indirect unless the options say Direct.
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupAnnotationElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MarkupAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupAnnotationElement"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MarkupAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupAnnotationElement"/> class.
        /// </summary>
        /// <param name="relation">The Relation.</param>
        /// <param name="options">Indirectness to use for Element. Default uses the default for the derived type. </param>
        public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region ## Element Members

        /// <summary>
        /// Deep-clones the element.
        /// </summary>
        /// <returns>Cloned Element.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512964490),
            });
        }

        /// <summary>
        /// Gets the PDFVersion of the entry.
        /// </summary>
        /// <param name="entry">The Dictionary entry.</param>
        /// <returns>The PDF version in which the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            // Entries are compared one after another with no early exit, so if two names matched,
            // the later line would win.
            if (entry == am.bkj(1512964490)) result = PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991442)) result = PDFVersion.PDF11;
            if (entry == am.bkj(1512993931)) result = PDFVersion.PDF13;
            if (entry == am.bkj(1512993915)) result = PDFVersion.PDF15;
            if (entry == am.bkj(1512991744)) result = PDFVersion.PDF15;
            if (entry == am.bkj(1513005791)) result = PDFVersion.PDF15;
            if (entry == am.bkj(1513005781)) result = PDFVersion.PDF15;
            if (entry == am.bkj(1513010644)) result = PDFVersion.PDF16;
            if (entry == am.bkj(1513011063)) result = PDFVersion.PDF17;
            return result;
        }

        /// <summary>
        /// Checks the validity of the element.
        /// </summary>
        /// <param name="validation">The Validation environment.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                // Base annotation checks run first; the entries below are only those added by
                // markup annotations.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                var entry_Subtype = this.EntrySubtype;
                // The required-entry check is repeated here even though the subtype is inherited,
                // so a missing subtype is reported under this element.
                if (entry_Subtype == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512991442));
                var entry_T = this.EntryT;
                validation.Start(am.bkj(1512993931));
                var entry_Popup = this.EntryPopup;
                if (entry_Popup != null)
                {
                    if (entry_Popup.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry_Popup.Validate(validation);
                }
                validation.Start(am.bkj(1512993915));
                var entry_RC = this.EntryRC;
                // Reading the text only exercises the string access; the result is discarded.
                if (entry_RC != null && entry_RC.Atom is StringAtom) { var s = ((StringAtom)entry_RC.Atom).Text; }
                if (entry_RC != null && entry_RC != null) entry_RC.Validate(validation);
                validation.Start(am.bkj(1512991744));
                var entry_CreationDate = this.EntryCreationDate;
                validation.Start(am.bkj(1513005791));
                var entry_IRT = this.EntryIRT;
                if (entry_IRT != null)
                {
                    if (entry_IRT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry_IRT.Validate(validation);
                }
                validation.Start(am.bkj(1513005781));
                var entry_Subj = this.EntrySubj;
                validation.Start(am.bkj(1513010644));
                var entry_RT = this.EntryRT;
                // Any name other than the two accepted reply types is reported; an absent value
                // passes.
                if (entry_RT != null && entry_RT != am.bkj(1512987189) && entry_RT != am.bkj(1513012268)) validation.ReportIncorrectEntryValue(entry_RT);
                validation.Start(am.bkj(1513011063));
                var entry_ExData = this.EntryExData;
                // Extension data is validated recursively without an indirectness check, unlike
                // the popup and reply target above.
                if (entry_ExData != null) entry_ExData.Validate(validation);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ## Entry Properties

        /// <summary>
        /// Gets or sets the EntryT Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.1]. The text label that shall be displayed in the title bar of the annotation's pop-up window when open and active. This entry shall identify the user who added the annotation.
        /// </summary>
        public string EntryT
        {
            get { return GetString(am.bkj(1512991442)); }
            set { SetString(am.bkj(1512991442), value); }
        }

        /// <summary>
        /// Gets or sets the EntryPopup Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.3]. A pop-up annotation for entering or editing the text associated with this annotation.
        /// </summary>
        public PopUpAnnotationElement EntryPopup
        {
            get
            {
                if (mEntryPopup == null) mEntryPopup = GetElement<PopUpAnnotationElement>(am.bkj(1512993931), true, null);
                return mEntryPopup;
            }
            set { mEntryPopup = SetElement<PopUpAnnotationElement>(am.bkj(1512993931), true, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryRC Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.5]. A rich text string that shall be displayed in the pop-up window when the user opens it.
        /// </summary>
        public Element EntryRC
        {
            get
            {
                if (mEntryRC == null)
                {
                    // Resolves the link by hand so the atom type can be inspected before choosing
                    // a wrapper: a string gets a plain Element, anything else is read as a text
                    // stream.
                    var link = DictAtom[am.bkj(1512993915)];
                    var atom = Host.Resolve(link);
                    // A missing or unresolvable entry leaves the cache null, so the next read
                    // tries again.
                    if (atom != null)
                    {
                        if (atom is StringAtom) mEntryRC = new Element(link, Host);
                        else mEntryRC = GetElement<TextStreamElement>(am.bkj(1512993915), true, null);
                    }
                }
                return mEntryRC;
            }
            set
            {
                // A string value is stored directly, a text stream is stored as an indirect
                // object, and null removes the entry.
                if (value != null && value.Atom is StringAtom) mEntryRC = SetElement<Element>(am.bkj(1512993915), false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryRC = SetElement<TextStreamElement>(am.bkj(1512993915), true, null, value as TextStreamElement);
                else if (value != null) mEntryRC = SetElement<Element>(am.bkj(1512993915), true, ElementFactories.AutodetectFactory, value);
                else mEntryRC = SetElement<Element>(am.bkj(1512993915), false, null, null);
            }
        }

        /// <summary>
        /// Gets or sets the EntryCreationDate Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.5]. The date and time when the annotation was created.
        /// </summary>
        public string EntryCreationDate
        {
            get { return GetString(am.bkj(1512991744)); }
            set { SetString(am.bkj(1512991744), value); }
        }

        /// <summary>
        /// Gets or sets the EntryIRT Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Required if ReplyTo; PDF 1.5]. The annotation to which this annotation is a reply. 
        /// </summary>
        public AnnotationElement EntryIRT
        {
            get
            {
                // Autodetect lets the reply target wrap as whichever annotation subtype its
                // dictionary declares.
                if (mEntryIRT == null) mEntryIRT = GetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory);
                return mEntryIRT;
            }
            set { mEntryIRT = SetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// Gets or sets the EntrySubj Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.5]. Text representing a short description of the subject being addressed by the annotation.
        /// </summary>
        public string EntrySubj
        {
            get { return GetString(am.bkj(1513005781)); }
            set { SetString(am.bkj(1513005781), value); }
        }

        /// <summary>
        /// Gets or sets the EntryRT Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; meaningful only if IRT; PDF 1.6]. A name specifying the relationship (the “reply type”) between this annotation and one specified by IRT.
        /// </summary>
        public string EntryRT
        {
            get { return GetName(am.bkj(1513010644)); }
            set { SetName(am.bkj(1513010644), value); }
        }

        /// <summary>
        /// Gets or sets the EntryExData Entry of the <see cref="MarkupAnnotationElement"/> dictionary. [Optional; PDF 1.7 ExtensionLevel 3]. A dictionary containing supplementary data that a conforming processor can optionally use to control the appearance of the annotation on the output medium.
        /// </summary>
        public ExternalDataElement EntryExData
        {
            get
            {
                if (mEntryExData == null) mEntryExData = GetElement<ExternalDataElement>(am.bkj(1513011063), false, null);
                return mEntryExData;
            }
            set { mEntryExData = SetElement<ExternalDataElement>(am.bkj(1513011063), false, null, value); }
        }

        #endregion

        #region ## Cache Methods

        /// <summary>
        /// Clears all the internal batched up changes. Forces changes to be applied to atoms.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryPopup = null;
            mEntryRC = null;
            mEntryIRT = null;
            mEntryExData = null;
        }

        #endregion
    }
}
