using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents a view parameter dictionary.
    /// </summary>
    public class ViewParamsElement : Element
    {
        ///<summary>
        ///Constructor.
        ///</summary>
        public ViewParamsElement()
        {
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="atom">An atom.</param>
        ///<param name="host">An object.</param>
        public ViewParamsElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="obj">An object.</param>
        public ViewParamsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="relation">An element.</param>
        ///<param name="options">Element creation options. If direct or indirect, the existing indirectness of any value is overridden.</param>
        public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns a PDF value to an element.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An object.</param>
        ///<returns>
        ///true if the value is compatible with the element.
        ///</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed first, and the value must also be a dictionary;
            // anything else makes the constructors throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        ///<summary>
        ///Clones the object.
        ///</summary>
        public override object Clone()
        { return Clone<ViewParamsElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both the instance and the data entries are reported as required for this dictionary.
            entries.AddRange(new string[]{am.bkj(1512998352), am.bkj(1512998307)});
        }
        /// <summary>
        /// Gets the minimum version required for an entry.
        /// </summary>
        /// <param name="entry">An entry name.</param>
        ///<returns>
        ///A version constant or None if the entry is valid for any version.
        ///</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;
            // Both entries first appear with the PDF 1.7 extension level 3 rich-media features, so
            // neither is valid earlier.
            if (entry == am.bkj(1512998352) || entry == am.bkj(1512998307))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">A validation.</param>
        public override void Validate(Validation validation)
        {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512998352));
                RichMediaInstanceElement EntryInstance;
                EntryInstance = this.EntryInstance;
                if (EntryInstance == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryInstance != null)
                {
                    // The instance must be an indirect object; a direct value has no reference and
                    // is reported before its own validation runs.
                    if (EntryInstance.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    EntryInstance.Validate(validation);
                }
                validation.Start(am.bkj(1512998307));
                Element EntryData;
                EntryData = this.EntryData;
                // A string value needs no further checks; a stream or other element is validated
                // below.
                if (EntryData != null && EntryData.Atom is StringAtom)
                {
                    string s = ((StringAtom)EntryData.Atom).Text;
                }
                if (EntryData != null && EntryData != null)
                    EntryData.Validate(validation);
            }
            catch (Exception exception) {
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, the rich media instance associated with this view parameter.
        /// </summary>
        protected RichMediaInstanceElement mEntryInstance;
        /// <summary>
        /// If existence, the rich media instance associated with this view parameter.
        /// </summary>
        public RichMediaInstanceElement EntryInstance
        {
            get
            { 
                if (mEntryInstance == null)
                    mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkj(1512998352), true, null);
                return mEntryInstance;
            }
            set { mEntryInstance = SetElement<RichMediaInstanceElement>(am.bkj(1512998352), true, null, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, optional data buffer to be used by the viewer player to store its state.  
        /// </summary>
        protected Element mEntryData;
        /// <summary>
        /// If existence, optional data buffer to be used by the viewer player to store its state.  
        /// </summary>
        public Element EntryData
        {
            get
            { 
                if (mEntryData == null)
                {
                    Atom entry = DictAtom[am.bkj(1512998307)];
                    // The entry is resolved so that a referenced string is treated as a string;
                    // anything that is not a string is read as a stream element.
                    Atom obj = Host.Resolve(entry);
                    if (obj != null)
                    {
                        if (obj is StringAtom)
                            mEntryData = new Element(entry, Host);
                        else mEntryData = GetElement<StreamElement>(am.bkj(1512998307), true, null);
                    }
                }
                return mEntryData;
            }
            set
            {
                // A string is stored directly, a stream always indirectly, and any other element
                // indirectly through the autodetect factory; null removes the entry.
                if (value != null && value.Atom is StringAtom)
                    mEntryData = SetElement<Element>(am.bkj(1512998307), false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement)
                    mEntryData = SetElement<StreamElement>(am.bkj(1512998307), true, null, value as StreamElement);
                else if (value != null)
                    mEntryData = SetElement<Element>(am.bkj(1512998307), true, ElementFactories.AutodetectFactory, value);
                else mEntryData = SetElement<Element>(am.bkj(1512998307), false, null, null);
            }
        }

        ///<summary>
        ///Clears cache. Used in test.
        ///</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached entries are cleared so the next access reads the dictionary again.
            mEntryInstance = null;
            mEntryData = null;
        }
    }
}
