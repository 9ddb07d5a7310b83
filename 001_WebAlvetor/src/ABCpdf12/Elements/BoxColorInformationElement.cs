/*
 * Gives a typed view over a PDF dictionary holding up to four sub-dictionaries, each exposed as a
 * BoxStyleElement under its own key: EntryCropBox, EntryBleedBox, EntryTrimBox and EntryArtBox.
 * Each property builds its wrapper through GetElement on first read and caches it in a matching
 * field until ClearCache runs or the setter replaces it. Validate visits the four keys in a fixed
 * order, each under its own Start scope, and hands every box that is present to
 * BoxStyleElement.Validate. The per-box rules therefore live in that class, not here.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
	
	public class BoxColorInformationElement : Element
    {
        public BoxColorInformationElement() { } 

        public BoxColorInformationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                // The constructor throws when Assign rejects the atom; the Assign override below
                // accepts dictionary atoms only.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public BoxColorInformationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect changes only for the explicit Indirect or Direct options; Default keeps the
            // current setting.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary test follows base.Assign, so it inspects the atom that was just
            // bound.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        public override object Clone()
        {
            return Element.Clone<BoxColorInformationElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion preturn = base.GetEntryVersion(entry);
            // The base answer is used first; each of the four box keys needs only PDF10.
            if (preturn != default(PDFVersion)) return preturn;
            if (entry == am.bkj(1512991417)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991371)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991386)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991380)) preturn = PDFVersion.PDF10;
            return preturn;
        }

                public override void Validate(Validation validation)
        {
            try
            { 
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is held only while the four boxes are checked and is reset in the
                // finally block.
                ValidationContext = validation;
        
                validation.Start(am.bkj(1512991417)); BoxStyleElement EntryCropBox = this.EntryCropBox;
                // A missing box is skipped without a report; a present box runs its own Start and
                // Finish cycle nested inside this element's scope.
                if (EntryCropBox != null) EntryCropBox.Validate(validation);
                
                validation.Start(am.bkj(1512991371)); BoxStyleElement EntryBleedBox = this.EntryBleedBox;
                if (EntryBleedBox != null) EntryBleedBox.Validate(validation);
                
                validation.Start(am.bkj(1512991386)); BoxStyleElement EntryTrimBox = this.EntryTrimBox;
                if (EntryTrimBox != null) EntryTrimBox.Validate(validation);
                
                validation.Start(am.bkj(1512991380)); BoxStyleElement EntryArtBox = this.EntryArtBox;
                if (EntryArtBox != null) EntryArtBox.Validate(validation);
                
                return;
            }
            catch (Exception everything) { validation.ReportException(this, everything); }
            finally { ValidationContext = null; validation.Finish(this); }       
        }

public BoxStyleElement EntryCropBox
{
    get
    {
        // When GetElement returns null the field stays null, so a missing box is looked up again
        // on every read.
        if (mEntryCropBox == null) mEntryCropBox = GetElement<BoxStyleElement>(am.bkj(1512991417), false, null);
        return mEntryCropBox;
    }
    // The return value of SetElement becomes the cached field, keeping the cache in step with what
    // was stored.
    set { mEntryCropBox = SetElement<BoxStyleElement>(am.bkj(1512991417), false, null, value); }
}

public BoxStyleElement EntryBleedBox
{
    get
    {
        // This follows the same lazy pattern as EntryCropBox, but under its own key and field.
        if (mEntryBleedBox == null) mEntryBleedBox = GetElement<BoxStyleElement>(am.bkj(1512991371), false, null);
        return mEntryBleedBox;
    }
    set { mEntryBleedBox = SetElement<BoxStyleElement>(am.bkj(1512991371), false, null, value); }
}

public BoxStyleElement EntryTrimBox
{
    get
    {
        if (mEntryTrimBox == null) mEntryTrimBox = GetElement<BoxStyleElement>(am.bkj(1512991386), false, null);
        return mEntryTrimBox;
    }
    set { mEntryTrimBox = SetElement<BoxStyleElement>(am.bkj(1512991386), false, null, value); }
}

public BoxStyleElement EntryArtBox
{
    get
    {
        if (mEntryArtBox == null) mEntryArtBox = GetElement<BoxStyleElement>(am.bkj(1512991380), false, null);
        return mEntryArtBox;
    }
    set { mEntryArtBox = SetElement<BoxStyleElement>(am.bkj(1512991380), false, null, value); }
}

        public override void ClearCache()
        {
            base.ClearCache();
            // All four cached wrappers are dropped, so later reads bind again to the dictionary's
            // current contents.
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
        }
        
	/// <summary>
	/// These are the backing caches for the four box properties; the attribute hides them from
	/// debugger views.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxStyleElement mEntryCropBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxStyleElement mEntryBleedBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxStyleElement mEntryTrimBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxStyleElement mEntryArtBox;
	}
}
