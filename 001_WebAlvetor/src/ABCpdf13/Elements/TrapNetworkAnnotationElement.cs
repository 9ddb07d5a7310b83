using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
namespace WebAlvetor.ABCpdf13.Elements {
public class TrapNetworkAnnotationElement : AnnotationElement {
#if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected ArrayElement<Element> mEntryVersion = null;
    #if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected AtomicArrayElement<string> mEntryAnnotStates = null;
    #if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected ArrayElement<FontElement> mEntryFontFauxing = null;
    #region Construction

    /// <summary>
    /// Create a <see cref="TrapNetworkAnnotationElement"/>.
    /// </summary>
    public TrapNetworkAnnotationElement() {Indirect = true;}

    /// <summary>
    /// Create a <see cref="TrapNetworkAnnotationElement"/> from an <see cref="Atom"/> in a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the _object.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the _object.</param>
    public TrapNetworkAnnotationElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Create a <see cref="TrapNetworkAnnotationElement"/> from a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">The <see cref="IndirectObject"/> containing the _object.</param>
    public TrapNetworkAnnotationElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Create a <see cref="TrapNetworkAnnotationElement"/> from an element.
    /// </summary>
    /// <param name="relation">An element in the _object containing this element.</param>
    /// <param name="options">Options describing how the _object will be created, including direct, indirect and inheritable.</param>
    public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
        return Element.Clone<TrapNetworkAnnotationElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] {am.bkj(1512964490), am.bkj(1513008093), am.bkj(1512991578), am.bkj(1513016255)});
    }

    /// <summary>
    /// Get the minimum version of PDF that requires a specified entry or value.
    /// </summary>
    /// <param name="entry">The name of the entry</param>
    /// <returns>The minimum version of PDF that requires the entry.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != 0) return version;
        if (entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513008093)) version = PDFVersion.PDF14;
        else if (entry == am.bkj(1512991578)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513016255)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513016205)) version = PDFVersion.PDF10;
        return version;
    }

    /// <summary>
    /// The <c>EntryLastModified</c> entry.
    /// </summary>
    public string EntryLastModified {
        get { 
            return GetString(am.bkj(1513008093));
        } set {
            SetString(am.bkj(1513008093), value);
        }
    }

    /// <summary>
    /// The <c>EntryVersion</c> entry.
    /// </summary>
    public ArrayElement<Element> EntryVersion {
        get {
            if (mEntryVersion == null) {
                mEntryVersion = GetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory);
            }
            return mEntryVersion;
        } set {
            mEntryVersion = SetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory, value);
        }
    }

    /// <summary>
    /// The <c>EntryAnnotStates</c> entry.
    /// </summary>
    public IList<string> EntryAnnotStates {
        get {
            if (mEntryAnnotStates == null) {
                mEntryAnnotStates = GetAtomicArrayElement<string>(am.bkj(1513016255), false, AtomicTypes.Names);
            }
            return mEntryAnnotStates;
        } set {
            mEntryAnnotStates = SetAtomicArrayElement<string>(am.bkj(1513016255), AtomicTypes.Names, mEntryAnnotStates, value);
        }
    }

    /// <summary>
    /// The <c>EntryFontFauxing</c> entry.
    /// </summary>
    public ArrayElement<FontElement> EntryFontFauxing {
        get {
            if (mEntryFontFauxing == null) {
                mEntryFontFauxing = GetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory);
            }
            return mEntryFontFauxing;
        } set {
            mEntryFontFauxing = SetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory, value);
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
                validation.Start(am.bkj(1512964490));
                text = EntrySubtype;
                if (text == null) validation.ReportMissingRequiredEntry();
                if (!((text == am.bkj(1513009294)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                validation.Start(am.bkj(1513008093));
                string s_EntryLastModified = EntryLastModified;
                ArrayElement<Element> arrayEle;
                validation.Start(am.bkj(1512991578));
                arrayEle = EntryVersion;
                if (arrayEle != null) {
                    int index, count = arrayEle.Count;
                    try {
                        mEntryVersion.ValidationContext = ValidationContext;
                        for (index = 0; index < count; ++index) {
                            Element element = arrayEle[index];
                            if (element != null) element.Validate(validation);
                        }
                    } finally {
                        mEntryVersion.ValidationContext = null;
                    }
                }
                IList<string> arrayAtomic;
                validation.Start(am.bkj(1513016255));
                arrayAtomic = EntryAnnotStates;
                if (arrayAtomic != null) {
                    int index, count = arrayAtomic.Count;
                    try {
                        mEntryAnnotStates.ValidationContext = ValidationContext;
                        for (index = 0; index < count; ++index) {
                            string value = arrayAtomic[index];
                        }
                    } finally {
                        mEntryAnnotStates.ValidationContext = null;
                    }
                }
                ArrayElement<FontElement> arrayEle2;
                validation.Start(am.bkj(1513016205));
                arrayEle2 = EntryFontFauxing;
                if (arrayEle2 != null) {
                    int index, count = arrayEle2.Count;
                    try {
                        mEntryFontFauxing.ValidationContext = ValidationContext;
                        for (index = 0; index < count; ++index) {
                            FontElement element = arrayEle2[index];
                            if (element != null) element.Validate(validation);
                        }
                    } finally {
                        mEntryFontFauxing.ValidationContext = null;
                    }
                }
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
        mEntryVersion = null;
        mEntryAnnotStates = null;
        mEntryFontFauxing = null;
    }
}
}
