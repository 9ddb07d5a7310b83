using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
namespace WebAlvetor.ABCpdf13.Elements {
public class TrapNetworkAppearanceStreamElement : FormXObjectElement {
#if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected AtomicArrayElement<string> mEntrySeparationColorNames = null;
    #if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected ArrayElement<Element> mEntryTrapRegions = null;
    #region Construction

    /// <summary>
    /// Create a <see cref="TrapNetworkAppearanceStreamElement"/>.
    /// </summary>
    public TrapNetworkAppearanceStreamElement() {Indirect = true;}

    /// <summary>
    /// Create a <see cref="TrapNetworkAppearanceStreamElement"/> from an <see cref="Atom"/> in a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the _object.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the _object.</param>
    public TrapNetworkAppearanceStreamElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Create a <see cref="TrapNetworkAppearanceStreamElement"/> from a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">The <see cref="IndirectObject"/> containing the _object.</param>
    public TrapNetworkAppearanceStreamElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Create a <see cref="TrapNetworkAppearanceStreamElement"/> from an element.
    /// </summary>
    /// <param name="relation">An element in the _object containing this element.</param>
    /// <param name="options">Options describing how the _object will be created, including direct, indirect and inheritable.</param>
    public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    #endregion

    /// <summary>
    /// Deep copy.
    /// </summary>
    /// <returns>A deep copy of the original.</returns>
    public override object Clone() {
        return Element.Clone<TrapNetworkAppearanceStreamElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] {am.bkj(1513016211)});
    }

    /// <summary>
    /// Get the minimum version of PDF that requires a specified entry or value.
    /// </summary>
    /// <param name="entry">The name of the entry</param>
    /// <returns>The minimum version of PDF that requires the entry.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != 0) return version;
        if (entry == am.bkj(1513016211)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513016169)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513016180)) version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
        else if (entry == am.bkj(1513016154)) version = PDFVersion.PDF10;
        return version;
    }

    /// <summary>
    /// The <c>EntryPCM</c> entry.
    /// </summary>
    public string EntryPCM {
        get { 
            return GetName(am.bkj(1513016211));
        } set {
            SetName(am.bkj(1513016211), value);
        }
    }

    /// <summary>
    /// The <c>EntrySeparationColorNames</c> entry.
    /// </summary>
    public IList<string> EntrySeparationColorNames {
        get {
            if (mEntrySeparationColorNames == null) {
                mEntrySeparationColorNames = GetAtomicArrayElement<string>(am.bkj(1513016169), false, AtomicTypes.Names);
            }
            return mEntrySeparationColorNames;
        } set {
            mEntrySeparationColorNames = SetAtomicArrayElement<string>(am.bkj(1513016169), AtomicTypes.Names, mEntrySeparationColorNames, value);
        }
    }

    /// <summary>
    /// The <c>EntryTrapRegions</c> entry.
    /// </summary>
    public ArrayElement<Element> EntryTrapRegions {
        get {
            if (mEntryTrapRegions == null) {
                mEntryTrapRegions = GetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory);
            }
            return mEntryTrapRegions;
        } set {
            mEntryTrapRegions = SetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory, value);
        }
    }

    /// <summary>
    /// The <c>EntryTrapStyles</c> entry.
    /// </summary>
    public string EntryTrapStyles {
        get { 
            return GetString(am.bkj(1513016154));
        } set {
            SetString(am.bkj(1513016154), value);
        }
    }

    /// <summary>
    /// Validates the _object against the PDF specification version reported by <see cref="Doc.Version">Doc.Version</see>.
    /// </summary>
    /// <param name="validation">A <see cref="Validation"/> object indicating how validation should be performed and where any reports should go.</param>
    public override void Validate(Validation validation) {
        try {
            if (validation.Start(this)) {
                base.Validate(validation);
                ValidationContext = validation;
                string text;
                validation.Start(am.bkj(1513016211));
                text = EntryPCM;
                if (text == null) validation.ReportMissingRequiredEntry();
                if (!((text == am.bkj(1512979277)) || (text == am.bkj(1512979282)) || (text == am.bkj(1512979234)) || (text == am.bkj(1513016107)) || (text == am.bkj(1513016123)) || (text == am.bkj(1512979336)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                IList<string> arrayAtomic;
                validation.Start(am.bkj(1513016169));
                arrayAtomic = EntrySeparationColorNames;
                if (arrayAtomic != null) {
                    int index, count = arrayAtomic.Count;
                    try {
                        mEntrySeparationColorNames.ValidationContext = ValidationContext;
                        for (index = 0; index < count; ++index) {
                            string value = arrayAtomic[index];
                        }
                    } finally {
                        mEntrySeparationColorNames.ValidationContext = null;
                    }
                }
                ArrayElement<Element> arrayEle;
                validation.Start(am.bkj(1513016180));
                arrayEle = EntryTrapRegions;
                if (arrayEle != null) {
                    int index, count = arrayEle.Count;
                    try {
                        mEntryTrapRegions.ValidationContext = ValidationContext;
                        for (index = 0; index < count; ++index) {
                            Element element = arrayEle[index];
                            if (element != null) element.Validate(validation);
                        }
                    } finally {
                        mEntryTrapRegions.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016154));
                string s_EntryTrapStyles = EntryTrapStyles;
            }
        } catch (Exception e) {
            validation.ReportException(this, e);
        } finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }

    /// <summary>
    /// Clear any cached _object data.
    /// </summary>
    public override void ClearCache() {
        base.ClearCache();
        mEntrySeparationColorNames = null;
        mEntryTrapRegions = null;
    }
}
}
