using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// RenderMode (PDF 1.0-2.0) Element. 
    /// </summary>
    public class RenderModeElement : Element
    {
        /// <summary>
        /// AC items and FC values are both built by autodetection, because their items can be of
        /// any PDF type.
        /// </summary>
        static class Delegates
        {
            public static readonly Element.Factory F = ElementFactories.AutodetectFactory;
            public static readonly Element.Factory DAutodetectFactory = ElementFactories.AutodetectFactory;
        }

        // child element fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryAC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryFC;

        /// <summary>
        /// Constructs an unattached RenderMode. 
        /// </summary>
        public RenderModeElement()
        {
        }

        /// <summary>
        /// Constructs and attaches a RenderMode from an existing Atom and IndirectObject.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">The IndirectObject containing the Atom.</param>
        public RenderModeElement(Atom atom, IndirectObject host) : this()
        {
            // Only a dictionary atom is accepted; anything else gives an ArgumentException.
            if (Assign(atom, host)) return;
            throw new ArgumentException(Helpers.GetString("NotDerivedFromTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RenderMode to an existing low level IndirectObject.
        /// </summary>
        /// <param name="obj">An existing low level IndirectObject.</param>
        public RenderModeElement(IndirectObject obj) : this()
        {
            if (Assign(obj)) return;
            throw new ArgumentException(Helpers.GetString("NotTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RenderMode to an existing Element.
        /// </summary>
        /// <param name="relation">An attached Element.</param>
        /// <param name="options">Creation options: Default, Direct, or Indirect.</param>
        public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The relation must be attached; its Host decides where the new dictionary is created.
            Create(relation.Host);
        }

        /// <summary>
        /// Low level constructor initialization.
        /// Do not override.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">The IndirectObject containing the Atom.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both the base assignment and the dictionary check must pass for the element to count
            // as attached.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Implementation of ICloneable.Clone.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public override object Clone()
        {
            return Element.Clone<RenderModeElement>(this, Indirect);
        }

        /// <summary>
        /// Adds to the specified list those entries required when starting indirect context.
        /// </summary>
        /// <param name="entries">The list of strings to which is added.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is the only required entry this class adds to the list built by the base
            // class.
            entries.AddRange(new string[] { "Subtype" });
        }
        /// <summary>
        /// Returns the minimum PDF version for specifications of this entry.
        /// </summary>
        /// <param name="entry">The entry name in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Only entries the base leaves undefined fall through to this switch.
            if (result != Element.PDFVersionNotDefined)
                return result;
            switch (entry)
            {
                case "Type":
                    result = PDFVersion.PDF10;
                    break;
                case "Subtype":
                    result = PDFVersion.PDF10;
                    break;
                case "AC":
                    result = PDFVersion.PDF10;
                    break;
                case "FC":
                    result = PDFVersion.PDF10;
                    break;
                case "O":
                    result = PDFVersion.PDF10;
                    break;
                case "CV":
                    result = PDFVersion.PDF10;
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

                // Type
                validation.Start("Type");
                var entryType = EntryType;
                // Type is optional, so a null value is accepted; any value other than RenderMode
                // is reported.
                switch (entryType)
                {
                    case "RenderMode":
                        break;
                    default:
                        if (null != entryType)
                            validation.ReportIncorrectEntryValue(entryType);
                        break;
                }
                // Subtype
                validation.Start("Subtype");
                var entrySubtype = EntrySubtype;
                // A missing Subtype is reported once; the default case skips null so it is not
                // reported twice.
                if (entrySubtype == null)
                    validation.ReportMissingRequiredEntry();
                switch (entrySubtype)
                {
                    case "Head":
                        break;
                    case "Section":
                        break;
                    case "Paragraph":
                        break;
                    case "TableCell":
                        break;
                    case "Figure":
                        break;
                    case "Reference":
                        break;
                    case "BibEntry":
                        break;
                    case "BlockQuote":
                        break;
                    case "PageHeader":
                        break;
                    case "PageFooter":
                        break;
                    case "Page":
                        break;
                    case "PageNumber":
                        break;
                    case "Table":
                        break;
                    case "List":
                        break;
                    case "ListItem":
                        break;
                    case "Signature":
                        break;
                    // Subtype must be one of the names listed above; any other name is reported as
                    // an incorrect value.
                    default:
                        if (null != entrySubtype)
                            validation.ReportIncorrectEntryValue(entrySubtype);
                        break;
                }
                // AC
                validation.Start("AC");
                var entryAC = EntryAC;
                if (entryAC != null)
                {
                    var countJ = entryAC.Count;
                    try
                    {
                        // Items see the parent context only while the loop runs; finally resets it
                        // even when an item throws.
                        mEntryAC.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryAC[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryAC.ValidationContext = null; }
                }

                // FC
                validation.Start("FC");
                var objFC = EntryFC;
                // A name value for FC is accepted only when it is TS; other names are reported as
                // incorrect.
                if (objFC != null && objFC.Atom is NameAtom)
                {
                    var value = ((NameAtom)objFC.Atom).Text;
                    switch (value)
                    {
                        case "TS":
                            break;
                        default:
                            if (null != value)
                                validation.ReportIncorrectEntryValue(value);
                            break;
                    }
                }
                // An array form is recognised by the generic type of the cached element rather
                // than by its atom, and its items are then validated one by one.
                if (objFC != null && objFC.GetType().IsGenericType && objFC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    var arrayFC = (IList<Element>)objFC;
                    if (arrayFC != null)
                    {
                        var countFC = arrayFC.Count;
                        for (var j = 0; j < countFC; j++)
                        {
                            var elementJ = arrayFC[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                }
                // O
                validation.Start("O");
                // O and CV are read but have no value checks here; an entry of the wrong type
                // shows up only if reading it throws.
                var entryO = EntryO;
                // CV
                validation.Start("CV");
                var entryCV = EntryCV;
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
        /// Gets or sets the Type element.
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// Gets or sets the Subtype element.
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }
        /// <summary>
        /// Gets or sets the AC element.
        /// </summary>
        public ArrayElement<Element> EntryAC
        {
            get
            {
                if (mEntryAC == null) mEntryAC = GetArrayElement<Element>("AC", false, false, false, Delegates.F);
                return mEntryAC;
            }
            set { mEntryAC = SetArrayElement<Element>("AC", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the FC element.
        /// </summary>
        public Element EntryFC
        {
            get
            {
                if (mEntryFC == null)
                {
                    // The raw value is kept for the name case, so a reference stays tied to its
                    // host object.
                    Atom vatom = DictAtom["FC"];
                    Atom atom = Host.Resolve(vatom);
                    if (atom != null)
                    {
                        // Only a name or an array is cached; a value of any other type leaves the
                        // cache null, so each read looks again.
                        if (atom is NameAtom)
                            mEntryFC = new Element(vatom, Host);
                        else if (atom is ArrayAtom)
                            mEntryFC = GetArrayElement<Element>("FC", false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryFC;
            }
            set
            {
                // A name value is stored as a plain element; any other non-null value is passed on
                // as an array.
                if (value != null && value.Atom is NameAtom)
                {
                    mEntryFC = SetElement<Element>("FC", false, Delegates.DAutodetectFactory, value);
                }
                else if (value != null)
                    mEntryFC = SetArrayElement<Element>("FC", false, false, false, Delegates.DAutodetectFactory, value as ArrayElement<Element>);
                else if (value != null)
                    mEntryFC = SetElement<Element>("FC", false, Delegates.DAutodetectFactory, value);
                else
                    mEntryFC = SetElement<Element>("FC", false, null, null);
            }
        }
        /// <summary>
        /// Gets or sets the O entry.
        /// </summary>
        public double? EntryO
        {
            get { return GetReal("O"); }
            set { SetReal("O", value); }
        }
        /// <summary>
        /// Gets or sets the CV entry.
        /// </summary>
        public double? EntryCV
        {
            get { return GetReal("CV"); }
            set { SetReal("CV", value); }
        }
        /// <summary>
        /// Clear element cache to reflect state of element dictionary.
        /// Overrides Element.ClearCache().
        /// Used to force recreation of cached child elements.
        /// </summary>
        public override void ClearCache() // RenderModeElement
        {
            // Both cached children are dropped after the base cache is cleared, so the next read
            // rebuilds them from the dictionary.
            base.ClearCache();
            mEntryAC = null;
            mEntryFC = null;
        }
    }
}
