/*
 * Wraps a dictionary atom as a typed element holding up to eight optional sub-elements, each
 * exposed through a property of its own element type and cached in a field on first read.
 * GetEntryVersion narrows the key by its length and first character before comparing strings, and
 * maps each of the eight keys to PDF10. Validate visits the eight entries in a fixed order,
 * reports nothing for an absent entry and passes each present one to its own Validate. ClearCache
 * resets all eight cache fields, so the next property reads build their wrappers again.
 */
using WebAlvetor.ABCpdf14.Operations;
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// RESERVED
    /// </summary>
    public class OptionalContentUsageElement : Element
    {
        /// <summary>
        /// RESERVED.
        /// </summary>
        public OptionalContentUsageElement() : base()
        {
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public OptionalContentUsageElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the atom, which covers any non-dictionary atom.
            if (this.Assign(atom, host)) return;
            throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="obj"></param>
        public OptionalContentUsageElement(IndirectObject obj) : this()
        {
            // A rejected indirect object also ends in ArgumentException.
            if (this.Assign(obj)) return;
            throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change the flag, and the parameterless
            // constructor sets none. The element is then created in relation.Host, which throws
            // for a null relation.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        // Methods
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only after base.Assign succeeds.
            return ((base.Assign(atom, host) && (this.Atom is DictAtom)));
        }

        public override object Clone()
        {
            // The copy is requested with this element's own Indirect flag.
            return Clone(this, this.Indirect);
        }

        // Methods
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base answer other than None is returned unchanged.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            // Keys are sorted by length and then by first character, so each key is compared with
            // at most one string. For example, a 4-character key starting with 'V' is compared
            // only with the key read by EntryView. Every match yields PDF10. A null
            // key skips the switch and returns the base answer.
            if (entry != null) switch (entry.Length)
                {
                    // Length 11 covers the keys read by EntryCreatorInfo and EntryPageElement, and
                    // the first character tells them apart.
                    case 11:
                        switch (entry[0])
                        { 
                            // A key that passes the length and first-character tests but differs
                            // from the compared string leaves v at None.
                            case 'C': if (entry == am.bkj(1513006093)) v = PDFVersion.PDF10;
                                break;
                            case 'P': if (entry == am.bkj(1513006099)) v = PDFVersion.PDF10;
                                break;
                        }
                        break;
                    // Length 4 covers the keys read by EntryZoom, EntryView and EntryUser. Any
                    // other first character falls through with v still None.
                    case 4:
                        switch (entry[0])
                        { 
                            case 'Z': if (entry == am.bkj(1513006541)) v = PDFVersion.PDF10;
                                break;
                            case 'V': if (entry == am.bkj(1512991901)) v = PDFVersion.PDF10;
                                break;
                            case 'U': if (entry == am.bkj(1513006552)) v = PDFVersion.PDF10;
                                break;
                        }
                        break;
                    // Lengths 8, 6 and 5 each hold a single key, read by EntryLanguage,
                    // EntryExport and EntryPrint, so one comparison is enough. For example, a
                    // 7-character key matches no case and returns None.
                    case 8: if (entry == am.bkj(1513006561)) v = PDFVersion.PDF10;
                        break;
                    case 6: if (entry == am.bkj(1513006576)) v = PDFVersion.PDF10;
                        break;
                    case 5: if (entry == am.bkj(1513006551)) v = PDFVersion.PDF10;
                        break;
                }
            // v is still None here unless a case matched, so a key that is unknown both to the
            // base and to this switch returns None.
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A declined Start returns at once, but the finally block still calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                this.ValidationContext = validation;

                // The entries are checked in this order, which differs from the grouping in
                // GetEntryVersion. Each follows the same steps: Start, read the property, then
                // Validate only when the value is present.
                validation.Start(am.bkj(1513006093));
                OptionalContentUsageCreatorElement __creatorValidationVal = this.EntryCreatorInfo;
                // An absent creator info is not reported. A present one runs its own Validate,
                // which reports any of its own required entries that are missing.
                if (__creatorValidationVal != null)
                    __creatorValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006561));
                OptionalContentUsageLanguageElement __languageValidationVal = this.EntryLanguage;
                // Every sub-element below is optional: absence is never reported, and only a
                // present element is validated.
                if (__languageValidationVal != null)
                    __languageValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006576));
                OptionalContentUsageExportElement __exportValidationVal = this.EntryExport;
                if (__exportValidationVal != null)
                    __exportValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006541));
                OptionalContentUsageZoomElement __zoomValidationVal = this.EntryZoom;
                if (__zoomValidationVal != null)
                    __zoomValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006551));
                OptionalContentUsagePrintElement __printValidationVal = this.EntryPrint;
                if (__printValidationVal != null)
                    __printValidationVal.Validate(validation);

                validation.Start(am.bkj(1512991901));
                OptionalContentUsageViewElement __viewValidationVal = this.EntryView;
                if (__viewValidationVal != null)
                    __viewValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006552));
                OptionalContentUsageUserElement __userValidationVal = this.EntryUser;
                if (__userValidationVal != null)
                    __userValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006099));
                OptionalContentUsagePageElement __pageElementValidationVal = this.EntryPageElement;
                // This is the last of the eight entries; a new entry needs its own Start, read and
                // Validate step here.
                if (__pageElementValidationVal != null)
                    __pageElementValidationVal.Validate(validation);

            }
            catch (Exception __validationException)
            {
                // An exception from a property getter skips all remaining entries and is reported
                // once against this element.
                validation.ReportException(this, __validationException);
            }
            finally
            {
                // The context is cleared before Finish, so no property read after validation sees
                // it set.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        // Properties
        /// <summary>
        /// Gets or sets the value of the /CreatorInfo entry.
        /// type: OptionalContentUsageCreatorElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageCreatorElement EntryCreatorInfo
        {
            get
            {
                // Each of the eight getters passes false and no factory to GetElement and caches
                // the result. A null result leaves the field null, so the next read calls
                // GetElement again.
                if (this.mEntryCreatorInfo == null)
                       this.mEntryCreatorInfo = this.GetElement<OptionalContentUsageCreatorElement>(am.bkj(1513006093), false, null);
                return this.mEntryCreatorInfo;
            }
            set
            {
                // Each setter stores what SetElement returns, so the cache follows the value just
                // written.
                this.mEntryCreatorInfo = this.SetElement(am.bkj(1513006093), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Language entry.
        /// type: OptionalContentUsageLanguageElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageLanguageElement EntryLanguage
        {
            get
            {
                if (this.mEntryLanguage == null)
                       this.mEntryLanguage = this.GetElement<OptionalContentUsageLanguageElement>(am.bkj(1513006561), false, null);
                return this.mEntryLanguage;
            }
            set
            {
                this.mEntryLanguage = this.SetElement(am.bkj(1513006561), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Export entry.
        /// type: OptionalContentUsageExportElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageExportElement EntryExport
        {
            get
            {
                if (this.mEntryExport == null)
                       this.mEntryExport = this.GetElement<OptionalContentUsageExportElement>(am.bkj(1513006576), false, null);
                return this.mEntryExport;
            }
            set
            {
                this.mEntryExport = this.SetElement(am.bkj(1513006576), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Zoom entry.
        /// type: OptionalContentUsageZoomElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageZoomElement EntryZoom
        {
            get
            {
                if (this.mEntryZoom == null)
                       this.mEntryZoom = this.GetElement<OptionalContentUsageZoomElement>(am.bkj(1513006541), false, null);
                return this.mEntryZoom;
            }
            set
            {
                this.mEntryZoom = this.SetElement(am.bkj(1513006541), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Print entry.
        /// type: OptionalContentUsagePrintElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsagePrintElement EntryPrint
        {
            get
            {
                if (this.mEntryPrint == null)
                       this.mEntryPrint = this.GetElement<OptionalContentUsagePrintElement>(am.bkj(1513006551), false, null);
                return this.mEntryPrint;
            }
            set
            {
                this.mEntryPrint = this.SetElement(am.bkj(1513006551), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /View entry.
        /// type: OptionalContentUsageViewElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageViewElement EntryView
        {
            get
            {
                if (this.mEntryView == null)
                       this.mEntryView = this.GetElement<OptionalContentUsageViewElement>(am.bkj(1512991901), false, null);
                return this.mEntryView;
            }
            set
            {
                this.mEntryView = this.SetElement(am.bkj(1512991901), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /User entry.
        /// type: OptionalContentUsageUserElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageUserElement EntryUser
        {
            get
            {
                if (this.mEntryUser == null)
                       this.mEntryUser = this.GetElement<OptionalContentUsageUserElement>(am.bkj(1513006552), false, null);
                return this.mEntryUser;
            }
            set
            {
                this.mEntryUser = this.SetElement(am.bkj(1513006552), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /PageElement entry.
        /// type: OptionalContentUsagePageElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsagePageElement EntryPageElement
        {
            get
            {
                // Keep this key identical to the one used in Validate, in GetEntryVersion and in
                // the setter below; all four places use the same key.
                if (this.mEntryPageElement == null)
                       this.mEntryPageElement = this.GetElement<OptionalContentUsagePageElement>(am.bkj(1513006099), false, null);
                return this.mEntryPageElement;
            }
            set
            {
                this.mEntryPageElement = this.SetElement(am.bkj(1513006099), false, null, value);
            }
        }

        /// <summary>
        /// RESERVED
        /// </summary>
        public override void ClearCache()
        {
            // Every cache field is reset after the base reset. A field left out would keep
            // returning a wrapper built before the clear.
            base.ClearCache();
            this.mEntryCreatorInfo = null;
            this.mEntryLanguage = null;
            this.mEntryExport = null;
            this.mEntryZoom = null;
            this.mEntryPrint = null;
            this.mEntryView = null;
            this.mEntryUser = null;
            this.mEntryPageElement = null;
        }

        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageCreatorElement mEntryCreatorInfo;
        /// <summary>
        /// Like the seven other fields, this one is filled lazily by its getter or setter, and null
        /// means not yet built.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageLanguageElement mEntryLanguage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageExportElement mEntryExport;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageZoomElement mEntryZoom;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsagePrintElement mEntryPrint;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageViewElement mEntryView;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageUserElement mEntryUser;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsagePageElement mEntryPageElement;
    }
}
