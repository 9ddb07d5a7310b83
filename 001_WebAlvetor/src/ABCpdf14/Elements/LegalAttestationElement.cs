using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Legal Attestation Dictionary.
    /// </summary>
    public class LegalAttestationElement : Element
    {
        /// <summary>
        /// Standard Constructor.
        /// </summary>
        public LegalAttestationElement()
        {
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom">Source underlying atom.</param>
        /// <param name="host">Host object.</param>
        public LegalAttestationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj">Source object.</param>
        public LegalAttestationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Relation.</param>
        /// <param name="options">Creation options.</param>
        public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            
            if (options == CreationOptions.Direct)
                Indirect = false;
            
            // With Default, Indirect keeps whatever value the element already had.
            Create(relation.Host);
        }

        /// <summary>
        /// Element assignment.
        /// </summary>
        /// <param name="atom">Source underlying atom.</param>
        /// <param name="host">Host object.</param>
        /// <returns>Successful assignment.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom is accepted. Any other atom type makes Assign fail, and the
            // atom and object constructors then throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>Copy.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Version Required.
        /// </summary>
        /// <param name="entry">PDF entry name.</param>
        /// <returns>Version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answer takes priority. This table is used only when the base class
            // returns zero.
            PDFVersion r = base.GetEntryVersion(entry);
            if (r != 0)
                return r;
            
            // A null name skips every comparison and returns the zero from the base class.
            if (entry != null)
            {
                // These checks have no else, but each compares against a different name, so at
                // most one matches. A name not listed here returns zero.
                if (entry == am.bkj(1513008997))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008981))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008909))
                    r = PDFVersion.PDF10;
                // This entry and the two other entries marked the same way are valid from PDF 1.0
                // but flagged as deprecated in PDF 2.0. All the other entries simply need PDF 1.0.
                if (entry == am.bkj(1513008914))
                    r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                if (entry == am.bkj(1513008353))
                    r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                if (entry == am.bkj(1513008347))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008973))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008295))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008265))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008953))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008229))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008195))
                    r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                if (entry == am.bkj(1513008170))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008189))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008131))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008145))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008372))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008615))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008629))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008603))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008275))
                    r = PDFVersion.PDF10;
                if (entry == am.bkj(1513008553))
                    r = PDFVersion.PDF10;
            }
            return r;
        }

        /// <summary>
        /// Element validation.
        /// </summary>
        /// <param name="validation">Validation handler.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // This is set after the base validation, and the finally block always clears it.
                ValidationContext = validation;
                validation.Start(am.bkj(1513008997));
                // Each value is read but never checked against a range, and none is reported as
                // missing, so every entry in this dictionary is optional. Each read still runs
                // inside the try block, so a failure while reading is reported through
                // ReportException.
                int? entryJavaScriptActions = EntryJavaScriptActions;
                validation.Start(am.bkj(1513008981));
                int? entryLaunchActions = EntryLaunchActions;
                validation.Start(am.bkj(1513008909));
                int? entryURIActions = EntryURIActions;
                validation.Start(am.bkj(1513008914));
                int? entryMovieActions = EntryMovieActions;
                validation.Start(am.bkj(1513008353));
                int? entrySoundActions = EntrySoundActions;
                validation.Start(am.bkj(1513008347));
                int? entryHideAnnotationActions = EntryHideAnnotationActions;
                validation.Start(am.bkj(1513008973));
                int? entryGoToRemoteActions = EntryGoToRemoteActions;
                validation.Start(am.bkj(1513008295));
                int? entryAlternateImages = EntryAlternateImages;
                validation.Start(am.bkj(1513008265));
                int? entryExternalStreams = EntryExternalStreams;
                validation.Start(am.bkj(1513008953));
                int? entryTrueTypeFonts = EntryTrueTypeFonts;
                validation.Start(am.bkj(1513008229));
                int? entryExternalRefXobjects = EntryExternalRefXobjects;
                validation.Start(am.bkj(1513008195));
                int? entryExternalOPIdicts = EntryExternalOPIdicts;
                validation.Start(am.bkj(1513008170));
                int? entryNonEmbeddedFonts = EntryNonEmbeddedFonts;
                validation.Start(am.bkj(1513008189));
                int? entryDevDepGS_OP = EntryDevDepGS_OP;
                validation.Start(am.bkj(1513008131));
                int? entryDevDepGS_HT = EntryDevDepGS_HT;
                validation.Start(am.bkj(1513008145));
                int? entryDevDepGS_TR = EntryDevDepGS_TR;
                validation.Start(am.bkj(1513008372));
                int? entryDevDepGS_UCR = EntryDevDepGS_UCR;
                validation.Start(am.bkj(1513008615));
                int? entryDevDepGS_BG = EntryDevDepGS_BG;
                validation.Start(am.bkj(1513008629));
                int? entryDevDepGS_FL = EntryDevDepGS_FL;
                validation.Start(am.bkj(1513008603));
                int? entryAnnotations = EntryAnnotations;
                validation.Start(am.bkj(1513008275));
                bool? entryOptionalContent = EntryOptionalContent;
                validation.Start(am.bkj(1513008553));
                string entryAttestation = EntryAttestation;
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        
        /// <summary>
        /// Describes what JavaScript actions are used in the document.
        /// </summary>
        public int? EntryJavaScriptActions { get { return GetNum(am.bkj(1513008997)); } set { SetNum(am.bkj(1513008997), value); } }
        /// <summary>
        /// Describes what Launch actions are used in the document.
        /// </summary>
        public int? EntryLaunchActions { get { return GetNum(am.bkj(1513008981)); } set { SetNum(am.bkj(1513008981), value); } }
        /// <summary>
        /// Describes what URI actions are used in the document.
        /// </summary>
        public int? EntryURIActions { get { return GetNum(am.bkj(1513008909)); } set { SetNum(am.bkj(1513008909), value); } }
        /// <summary>
        /// Describes what Movie actions are used in the document.
        /// </summary>
        public int? EntryMovieActions { get { return GetNum(am.bkj(1513008914)); } set { SetNum(am.bkj(1513008914), value); } }
        /// <summary>
        /// Describes what Sound actions are used in the document.
        /// </summary>
        public int? EntrySoundActions { get { return GetNum(am.bkj(1513008353)); } set { SetNum(am.bkj(1513008353), value); } }
        /// <summary>
        /// Describes what annotation hiding actions are used in the document.
        /// </summary>
        public int? EntryHideAnnotationActions { get { return GetNum(am.bkj(1513008347)); } set { SetNum(am.bkj(1513008347), value); } }
        /// <summary>
        /// Describes what go to remote actions are used in the document.
        /// </summary>
        public int? EntryGoToRemoteActions { get { return GetNum(am.bkj(1513008973)); } set { SetNum(am.bkj(1513008973), value); } }
        /// <summary>
        /// Describes what alternate images are used in the document.
        /// </summary>
        public int? EntryAlternateImages { get { return GetNum(am.bkj(1513008295)); } set { SetNum(am.bkj(1513008295), value); } }
        /// <summary>
        /// Describes what external streams are used in the document’s content.
        /// </summary>
        public int? EntryExternalStreams { get { return GetNum(am.bkj(1513008265)); } set { SetNum(am.bkj(1513008265), value); } }
        /// <summary>
        /// Describes what true type fonts are used in the document.
        /// </summary>
        public int? EntryTrueTypeFonts { get { return GetNum(am.bkj(1513008953)); } set { SetNum(am.bkj(1513008953), value); } }
        /// <summary>
        /// Describes what external reference XObjects are used in the document.
        /// </summary>
        public int? EntryExternalRefXobjects { get { return GetNum(am.bkj(1513008229)); } set { SetNum(am.bkj(1513008229), value); } }
        /// <summary>
        /// Describes what external Open Prepress Interface (OPI) dictionaries are used in the document.
        /// </summary>
        public int? EntryExternalOPIdicts { get { return GetNum(am.bkj(1513008195)); } set { SetNum(am.bkj(1513008195), value); } }
        /// <summary>
        /// Describe what non-embedded fonts are used in the document.
        /// </summary>
        public int? EntryNonEmbeddedFonts { get { return GetNum(am.bkj(1513008170)); } set { SetNum(am.bkj(1513008170), value); } }
        /// <summary>
        /// Describes what overprint graphics state parameters are used in the document.
        /// </summary>
        public int? EntryDevDepGS_OP { get { return GetNum(am.bkj(1513008189)); } set { SetNum(am.bkj(1513008189), value); } }
        /// <summary>
        /// Describes what halftone device dependant graphics state parameter are used in the document.
        /// </summary>
        public int? EntryDevDepGS_HT { get { return GetNum(am.bkj(1513008131)); } set { SetNum(am.bkj(1513008131), value); } }
        /// <summary>
        /// Describes what transfer function device dependant graphics state parameters are used in the document.
        /// </summary>
        public int? EntryDevDepGS_TR { get { return GetNum(am.bkj(1513008145)); } set { SetNum(am.bkj(1513008145), value); } }
        /// <summary>
        /// Describes undercolor removal device dependant graphics state parameters are used in the document.
        /// </summary>
        public int? EntryDevDepGS_UCR { get { return GetNum(am.bkj(1513008372)); } set { SetNum(am.bkj(1513008372), value); } }
        /// <summary>
        /// Describes black generation device dependant graphics state parameters are used in the document.
        /// </summary>
        public int? EntryDevDepGS_BG { get { return GetNum(am.bkj(1513008615)); } set { SetNum(am.bkj(1513008615), value); } }
        /// <summary>
        /// Describes flatness device dependant graphics state parameters are used in the document.
        /// </summary>
        public int? EntryDevDepGS_FL { get { return GetNum(am.bkj(1513008629)); } set { SetNum(am.bkj(1513008629), value); } }
        /// <summary>
        /// Describes what total annotations are used in the document.
        /// </summary>
        public int? EntryAnnotations { get { return GetNum(am.bkj(1513008603)); } set { SetNum(am.bkj(1513008603), value); } }
        /// <summary>
        /// Indicates whether optional content was used anywhere in the document.
        /// </summary>
        public bool? EntryOptionalContent { get { return GetBool(am.bkj(1513008275)); } set { SetBool(am.bkj(1513008275), value); } }
        /// <summary>
        /// Typed free text description, optionally provided by the declarant (author of the assertion).
        /// </summary>
        public string EntryAttestation { get { return GetString(am.bkj(1513008553)); } set { SetString(am.bkj(1513008553), value); } }

        /// <summary>
        /// Clear element's cache entries.
        /// </summary>
        public override void ClearCache()
        {
            // This class has no cached fields, and every property reads through to the dictionary.
            // Only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
