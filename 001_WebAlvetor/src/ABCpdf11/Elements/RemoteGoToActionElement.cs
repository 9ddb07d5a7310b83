using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// RemoteGoToAction Element. 
    /// </summary>
    public class RemoteGoToActionElement : ActionElement
    {
        /// <summary>
        /// F is built as a file specification, while D uses autodetection because its value may be
        /// a name, string or destination array.
        /// </summary>
        static class Delegates
        {
            public static readonly Element.Factory F = ElementFactories.FileSpecificationFactory;
            public static readonly Element.Factory DAutodetectFactory = ElementFactories.AutodetectFactory;
        }

        // child element fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DestinationElement mEntrySD;

        /// <summary>
        /// Constructs an unattached RemoteGoToAction. 
        /// </summary>
        public RemoteGoToActionElement()
        {
        }

        /// <summary>
        /// Constructs and attaches a RemoteGoToAction from an existing Atom and IndirectObject.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">The IndirectObject containing the Atom.</param>
        public RemoteGoToActionElement(Atom atom, IndirectObject host) : this()
        {
            // Construction fails with an exception when Assign rejects the atom, so a constructed
            // instance is always attached.
            if (Assign(atom, host)) return;
            throw new ArgumentException(Helpers.GetString("NotDerivedFromTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RemoteGoToAction to an existing low level IndirectObject.
        /// </summary>
        /// <param name="obj">An existing low level IndirectObject.</param>
        public RemoteGoToActionElement(IndirectObject obj) : this()
        {
            if (Assign(obj)) return;
            throw new ArgumentException(Helpers.GetString("NotTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RemoteGoToAction to an existing Element.
        /// </summary>
        /// <param name="relation">An attached Element.</param>
        /// <param name="options">Creation options: Default, Direct, or Indirect.</param>
        public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only explicit Direct or Indirect options change the setting; Default keeps the
            // current value.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Implementation of ICloneable.Clone.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public override object Clone()
        {
            return Element.Clone<RemoteGoToActionElement>(this, Indirect);
        }

        /// <summary>
        /// Adds to the specified list those entries required when starting indirect context.
        /// </summary>
        /// <param name="entries">The list of strings to which is added.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S, F and D are added after the base entries, so the required list keeps the base
            // entries first.
            entries.AddRange(new string[] { "S", "F", "D" });
        }
        /// <summary>
        /// Returns the minimum PDF version for specifications of this entry.
        /// </summary>
        /// <param name="entry">The entry name in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Base-class versions take precedence; this switch covers only entries the base does
            // not define.
            if (result != Element.PDFVersionNotDefined)
                return result;
            switch (entry)
            {
                case "S":
                    result = PDFVersion.PDF10;
                    break;
                case "F":
                    result = PDFVersion.PDF10;
                    break;
                case "D":
                    result = PDFVersion.PDF10;
                    break;
                case "NewWindow":
                    result = PDFVersion.PDF12;
                    break;
                case "SD":
                    // SD is the only entry here that needs PDF 2.0.
                    result = PDFVersion.PDF20;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Internal validation mechanism for validating a document.
        /// Do not call directly.
        /// </summary>
        /// <param name="validation">A Validation instance.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation); // version and extension
                ValidationContext = validation; // permit child element validation

                // S
                validation.Start("S");
                var entryS = EntryS;
                // A missing S is reported here, and the null check in the default case stops it
                // being reported a second time as a wrong value.
                if (entryS == null)
                    validation.ReportMissingRequiredEntry();
                switch (entryS)
                {
                    // GoToR is the only accepted action type; any other non-null value is reported
                    // as incorrect.
                    case "GoToR":
                        break;
                    default:
                        if (null != entryS)
                            validation.ReportIncorrectEntryValue(entryS);
                        break;
                }
                // F
                validation.Start("F");
                var objF = EntryF;
                // F is required; when it is absent, only the missing entry is reported and no
                // child validation runs.
                if (objF == null)
                    validation.ReportMissingRequiredEntry();
                if (objF != null)
                    objF.Validate(validation);
                // D
                validation.Start("D");
                var objD = EntryD;
                if (objD == null)
                    validation.ReportMissingRequiredEntry();
                if (objD != null && objD.Atom is NameAtom)
                {
                    var value = ((NameAtom)objD.Atom).Text;
                }
                if (objD != null && objD.Atom is StringAtom)
                {
                    var value = ((StringAtom)objD.Atom).Text;
                }
                // D is validated in whichever form it was read: name, string or destination.
                if (objD != null)
                    objD.Validate(validation);
                // NewWindow
                validation.Start("NewWindow");
                var entryNewWindow = EntryNewWindow;
                // SD
                validation.Start("SD");
                var objSD = EntrySD;
                if (objSD != null)
                    objSD.Validate(validation);
            }
            catch (System.Exception exception)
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
        /// Gets or sets the F element.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>("F", false, Delegates.F);
                return mEntryF;
            }
            set { mEntryF = SetElement<FileSpecificationElement>("F", false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the D element.
        /// </summary>
        public Element EntryD
        {
            get
            {
                // D is resolved only on first access; the raw value is kept so an indirect
                // reference stays attached to its host.
                if (mEntryD == null)
                {
                    Atom vatom = DictAtom["D"];
                    Atom atom = Host.Resolve(vatom);
                    // An absent D leaves the cache null, so every read retries the lookup until a
                    // value exists.
                    if (atom != null)
                    {
                        if (atom is NameAtom)
                            mEntryD = new Element(vatom, Host);
                        else if (atom is StringAtom)
                            mEntryD = new Element(vatom, Host);
                        else
                            mEntryD = GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory); // destination array
                    }
                }
                return mEntryD;
            }
            set
            {
                // Names and strings are stored as plain elements, while destination values keep
                // their destination type.
                if (value != null && value.Atom is NameAtom)
                {
                    mEntryD = SetElement<Element>("D", false, Delegates.DAutodetectFactory, value);
                }
                else if (value != null && value.Atom is StringAtom)
                {
                    mEntryD = SetElement<Element>("D", false, Delegates.DAutodetectFactory, value);
                }
                else if (value is DestinationElement)
                {
                    mEntryD = SetElement<DestinationElement>("D", false, Delegates.DAutodetectFactory, value as DestinationElement);
                }
                else if (value != null)
                    mEntryD = SetElement<Element>("D", false, Delegates.DAutodetectFactory, value);
                else
                    mEntryD = SetElement<Element>("D", false, null, null);
            }
        }
        /// <summary>
        /// A flag specifying whether to open the destination document in a new window.
        /// </summary>
        public bool? EntryNewWindow
        {
            get { return GetBool("NewWindow"); }
            set { SetBool("NewWindow", value); }
        }
        /// <summary>
        /// Gets or sets the SD element.
        /// </summary>
        public DestinationElement EntrySD
        {
            get
            {
                // SD is built without a factory, unlike F and D.
                if (mEntrySD == null) mEntrySD = GetElement<DestinationElement>("SD", false, null);
                return mEntrySD;
            }
            set { mEntrySD = SetElement<DestinationElement>("SD", false, null, value); }
        }
        /// <summary>
        /// Clear element cache to reflect state of element dictionary.
        /// Overrides Element.ClearCache().
        /// Used to force recreation of cached child elements.
        /// </summary>
        public override void ClearCache() // RemoteGoToActionElement
        {
            // Base state is cleared before the three cached children, so every getter rereads its
            // entry afterwards.
            base.ClearCache();
            mEntryF = null;
            mEntryD = null;
            mEntrySD = null;
        }
    }
}
