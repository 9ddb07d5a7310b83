/*
 * Models an import-data action: an action dictionary whose type entry must equal one fixed name
 * and which must carry a file specification. EntryF wraps the file key through the
 * file-specification factory and caches the wrapper until a setter or ClearCache replaces it.
 * Validate checks the type entry first and then the file entry, validating the file specification
 * it finds.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    
    public class ImportDataActionElement : ActionElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        
        /// <summary>
        /// Unlike the image element, this constructor leaves the Indirect setting to the base
        /// class.
        /// </summary>
        public ImportDataActionElement() : 
                base()
        {
        }
        public ImportDataActionElement(Atom atom, IndirectObject host) : 
                this()
        {
            if ((this.Assign(atom, host) == false))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public ImportDataActionElement(IndirectObject obj) : 
                this()
        {
            if ((this.Assign(obj) == false))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Indirect is settled from the options before Create runs; with Default the base class's
        /// setting stays. The relation is dereferenced for its host, so it must be non-null.
        /// </summary>
        public ImportDataActionElement(Element relation, CreationOptions options = (CreationOptions.Default)) : 
                this()
        {
            if ((options == CreationOptions.Indirect))
            {
                this.Indirect = true;
            }
            if ((options == CreationOptions.Direct))
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }
        /// <summary>
        /// The copy keeps this element's current direct or indirect mode.
        /// </summary>
        public override object Clone()
        {
            return WebAlvetor.ABCpdf14.Elements.Element.Clone<ImportDataActionElement>(this, this.Indirect);
        }
        /// <summary>
        /// Adds the key read through EntryS and the key read through EntryF after the base class's
        /// keys.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                        am.bkj(1512988249),
                        am.bkj(1512980394)});
        }
        /// <summary>
        /// Both of this class's keys need PDF 1.0; any other key returns default(PDFVersion) unless
        /// the base class already knows it.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retVal = base.GetEntryVersion(entry);
            if ((retVal != default(PDFVersion)))
            {
                return retVal;
            }
            if ((entry == am.bkj(1512988249)))
            {
                retVal = PDFVersion.PDF10;
            }
            else
            {
                if ((entry == am.bkj(1512980394)))
                {
                    retVal = PDFVersion.PDF10;
                }
            }
            return retVal;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if ((validation.Start(this) == false))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                // An absent type gets only the missing-entry report; a present type other than the
                // one fixed name is reported as it stands.
                string actionType = this.EntryS;
                if ((actionType == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (((actionType != am.bkj(1512993061))
                            && (actionType != null)))
                {
                    validation.ReportIncorrectEntryValue(actionType);
                }
                validation.Start(am.bkj(1512980394));
                // The file specification is required. When it is present it is validated, and any
                // exception from that is caught below.
                FileSpecificationElement file = this.EntryF;
                if ((file == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if ((file != null))
                {
                    file.Validate(validation);
                }
            }
            catch (Exception exception)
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
        /// Lazy cache built through the file-specification factory. The setter stores whatever
        /// SetElement returns.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if ((this.mEntryF == null))
                {
                    this.mEntryF = this.GetElement<FileSpecificationElement>(am.bkj(1512980394), false, Factories.mEntryF);
                }
                return this.mEntryF;
            }
            set
            {
                this.mEntryF = this.SetElement<FileSpecificationElement>(am.bkj(1512980394), false, Factories.mEntryF, value);
            }
        }
        /// <summary>
        /// Resets the cached file wrapper after the base cache, so the next EntryF read wraps the
        /// dictionary again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryF = null;
        }
        private class Factories
        {
            public static Element.Factory mEntryF = ElementFactories.FileSpecificationFactory;
        }
    }
}
