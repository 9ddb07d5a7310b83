/*
 * Supporting members of the PDF/A validator: they collect the objects it must check later and
 * format what it reports. Content streams, form XObjects, metadata and other streams go into
 * lists, with duplicates merged so each is validated once. On a repeat, page IDs, color-processing
 * needs and document-level marks accumulate on the stored entry. MergeVersion folds each object's
 * version and extension level into the running document version, then checks the identifier atoms
 * the PDF/A clauses require. The warning helpers use PdfSpec to decide whether a feature is
 * reportable, and the small value wrappers, item-state holders and a scope-aware IResolver support
 * the item checks.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;


namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
internal partial class PdfAValidator : PdfValidator
{

/// <summary>
/// Keeps counts sorted by key so every lookup is a binary search. A miss returns the complement of
/// the insertion point: with keys [2, 5], key 4 gives ~1, so 4 is inserted at position 1 with count
/// 1. A hit increments the stored count in place through the returned reference.
/// </summary>
private void AddCount(WebAlvetor.FlashEngine.KeyValueList<int, int> counts, int key, bool ignored)
{
    int index = counts.BinarySearchForKey(key);
    if (index < 0)
    {
        counts.Insert(~index, key, 1);
        return;
    }

    ref int count = ref counts.GetValue(index);
    count += 1;
    return;
}

/// <summary>
/// Disposes up to maxCount decompressed streams whose object IDs are absent from usedIds, and
/// subtracts the number released from the caller's maxCount. The scan runs from the end so RemoveAt
/// never shifts an entry not yet visited. With maxCount 2 and three unused entries, the last two
/// are released and maxCount ends at 0. Entries with no data stay in the list.
/// </summary>
private static void ReleaseUnusedStreams(System.Collections.Generic.List<PdfAValidator.StreamEntry> entries, WebAlvetor.FlashEngine.KeyValueList<int, int> usedIds, ref int maxCount)
{
    if (maxCount <= 0)
    {
        return;
    }

    int index = entries.Count;
    while (index > 0)
    {
        StreamEntry entry = entries[--index];
        if (entry.Data != null && usedIds.BinarySearchForKey(entry.Obj.ID) < 0)
        {
            entry.Data.Release = true;
            entry.Data.Dispose();
            entries.RemoveAt(index);
            if (--maxCount <= 0)
            {
                break;
            }
        }
    }
}

/// <summary>
/// Adds the stream once; StreamEqualTo decides what counts as the same stream.
/// </summary>
private void AddStream(ValidationObject vobj)
{
    StreamData data = new StreamData(vobj);
    if (streamInfos_.FindIndex(new System.Predicate<StreamData>(new StreamData.ValidationComparer(ref data).StreamEqualTo)) < 0)
    {
        streamInfos_.Add(data);
    }
}

/// <summary>
/// Queues a form XObject's content stream for later validation, with page ID 0 and the resources it
/// should fall back to. Only PDF/A validation keeps the requested color processing; otherwise it is
/// cleared to None. A repeat of a queued stream only raises its UseColor by numeric enum value, so
/// the strongest request made for it wins.
/// </summary>
internal void AddDoFormXObject(ValidationObject vobj, int fallbackResourcesId, string fallbackResourcesPath, WebAlvetor.ABCpdf14.Atoms.DictAtom fallbackResources, PdfColorProcessing useColor)
{
    if (!IsPdfAPart2Or3)
    {
        if (!IsPdfAPart1)
        {
            useColor = PdfColorProcessing.None;
        }
    }

    ContentStreamData data = new ContentStreamData((WebAlvetor.ABCpdf14.Internal.PdfValidation.DictDef)PdfAObjectDefinitions.GetDef(PdfObjectType.FormXObject), vobj, 0, fallbackResourcesId, fallbackResourcesPath, fallbackResources, useColor);
    int index = contentStreamData.FindIndex(new System.Predicate<ContentStreamData>(new ContentStreamData.ValidationComparer(ref data).StreamEqualTo));
    if (index < 0)
    {
        contentStreamData.Add(data);
        return;
    }

    if ((int)useColor != 0)
    {
        // ContentStreamData is copied out, changed and stored back. The contentStreamData[index] assignment is
        // what makes the change stick.
        data = contentStreamData[index];
        if ((int)data.UseColor < (int)useColor)
        {
            data.UseColor = useColor;
            contentStreamData[index] = data;
        }
    }
}

/// <summary>
/// Queues a page-level content stream. Unlike AddDoFormXObject, duplicates are found with EqualTo
/// rather than StreamEqualTo, and a repeat both adds the new page ID and raises UseColor. A null
/// resourcesObj is recorded as resource ID 0.
/// </summary>
private void AddContentStream(WebAlvetor.ABCpdf14.Internal.PdfValidation.DictDef def, ValidationObject vobj, int pageId, WebAlvetor.ABCpdf14.Objects.IndirectObject resourcesObj, string resourcesPath, WebAlvetor.ABCpdf14.Atoms.DictAtom resources, PdfColorProcessing useColor)
{
    if (!IsPdfAPart2Or3)
    {
        if (!IsPdfAPart1)
        {
            useColor = PdfColorProcessing.None;
        }
    }

    ContentStreamData data = new ContentStreamData(def, vobj, pageId, resourcesObj == null ? 0 : resourcesObj.ID, resourcesPath, resources, useColor);
    // contentStreamData is created lazily here, so it can be null on the first call.
    int index = contentStreamData == null ? -1 : contentStreamData.FindIndex(new System.Predicate<ContentStreamData>(new ContentStreamData.ValidationComparer(ref data).EqualTo));
    if (index < 0)
    {
        if (contentStreamData == null)
        {
            contentStreamData = new System.Collections.Generic.List<ContentStreamData>();
        }

        contentStreamData.Add(data);
        return;
    }

    if (pageId != 0 || (int)useColor != 0)
    {
        data = contentStreamData[index];
        // The non-short-circuit | makes both updates run. AddPageId reports whether the ID was
        // new; the right side raises UseColor only when the new value is larger, and its
        // assignment comparison is always true. The entry is written back only if either part
        // changed.
        if ((pageId != 0 && data.AddPageId(pageId)) | ((int)useColor != 0 && (int)data.UseColor < (int)useColor && (data.UseColor = useColor) == useColor))
        {
            contentStreamData[index] = data;
        }
    }
}

/// <summary>
/// Queues the metadata stream referenced from dict. It ignores a null dict, an entry that does not
/// resolve, and anything that is not a stream. A stream seen again is not added twice; instead
/// IsDocLevel becomes true once any caller marks it document-level, and this method never clears
/// it.
/// </summary>
private void AddMetadata(WebAlvetor.ABCpdf14.Atoms.DictAtom dict, bool isDocLevel)
{
    if (dict == null)
    {
        return;
    }

    bool isNew = false;
    WebAlvetor.ABCpdf14.Atoms.Atom resolved;
    ValidationObject vobj = ResolveObj(dict[am.bkj(1512990833)], null, out resolved, ref isNew);
    if (vobj == null || !(vobj.Object is WebAlvetor.ABCpdf14.Objects.StreamObject))
    {
        return;
    }

    MetadataData data = new MetadataData(vobj, isDocLevel);
    int index = metadataInfos_.FindIndex(new System.Predicate<MetadataData>(new MetadataData.ValidationComparer(ref data).StreamEqualTo));
    if (index < 0)
    {
        metadataInfos_.Add(data);
        return;
    }

    MetadataData existing = metadataInfos_[index];
    if (isDocLevel && !existing.IsDocLevel)
    {
        existing.IsDocLevel = true;
        metadataInfos_[index] = existing;
    }
}

/// <summary>
/// Folds one object's version into the running version, then checks the identifier atoms.
/// obj.AdbeExtLevel holds a base version at [0] and a level at [1]. If the base version is above
/// the merged version, both are adopted, with the level kept at -1 or above; if it is equal, only a
/// higher level is taken. For example, merged version 7 at level 1 with an extension of {7, 3}
/// keeps version 7 and raises the level to 3.
/// </summary>
private void MergeVersion(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
{
    int version = obj.Version;
    bool changed = false;
    if (version_.MergedVersion < version)
    {
        version_.MergedVersion = version;
        changed = true;
    }

    int[] extLevel = obj.AdbeExtLevel;
    if (extLevel != null && version_.MergedVersion <= extLevel[0])
    {
        if (version_.MergedVersion < extLevel[0])
        {
            version_.MergedVersion = extLevel[0];
            version_.AdbeExtLevel = System.Math.Max(-1, extLevel[1]);
            changed = true;
        }
        else if (version_.AdbeExtLevel < extLevel[1])
        {
            version_.AdbeExtLevel = extLevel[1];
            changed = true;
        }
    }

    if (changed)
    {
        // After a version change, the available flags are rebuilt from the required flags, but
        // only when pdfALevel_ holds its zero value.
        if ((int)pdfALevel_ == 0)
        {
            availableFlags_ = (int)this.AddVersionFlags((PdfValidationFlags)requiredFlags_);
        }
    }

    // If either counter exceeds 2, bTrailerIsSet is cleared, which makes lastId equal firstId
    // below and skips the comparison between them.
    if (xEntryNo > 2 || pdfLocationIdentifier > 2)
    {
        bTrailerIsSet = false;
    }

    WebAlvetor.ABCpdf14.Atoms.Atom lastId;
    bool idFlagged;
    WebAlvetor.ABCpdf14.Atoms.Atom firstId;
    // For major version 1 with minor 0 to 4, firstId is trailerDict and two extra warnings may be
    // issued; otherwise sigFlagsDict is preferred when present. In both branches lastId and
    // idFlagged come from a second atom and flag pair only while bTrailerIsSet holds.
    if (version_.MajorVersion == 1 && version_.MinorVersion >= 0 && version_.MinorVersion <= 4)
    {
        firstId = trailerDict;
        if (!bTrailerIsSet)
        {
            lastId = firstId;
            idFlagged = bEncryptSet;
        }
        else
        {
            lastId = encryptDict;
            idFlagged = bSigFlagsSet;
        }

        if (bSigFlagsExist)
        {
            AddPlainWarning(am.bkj(1512573875));
        }
        if (bNewWindowErrSet)
        {
            AddPlainWarning(am.bkj(1512573808));
        }
    }
    else
    {
        firstId = sigFlagsDict ?? trailerDict;
        if (!bTrailerIsSet)
        {
            lastId = firstId;
            idFlagged = bAllPagesRelatedErrSet || bEncryptSet;
        }
        else
        {
            lastId = allPagesRelatedDict ?? encryptDict;
            idFlagged = bAllPagesRelatedActionsErrSet || bSigFlagsSet;
        }
    }

    // Clause errors arise only when validating to a PDF/A part, under Part2_1_3 for parts 2 and 3
    // and Part1_1_3 otherwise. A lastId that resolves to null is an error, and so is a set
    // idFlagged. With bTrailerIsSet, a firstId that resolves to null ends the method after its
    // error. Two atoms that are neither natively the same nor Equals give a further error.
    if (IsPdfAPart2Or3 || IsPdfAPart1)
    {
        lastId = PdfValidator.SanitizeNullResolved(Resolve(lastId, null));
        if (lastId == null)
        {
            this.AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, am.bkj(1512573752));
        }
        if (idFlagged)
        {
            this.AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, am.bkj(1512573155));
        }
        if (bTrailerIsSet && lastId != null)
        {
            firstId = PdfValidator.SanitizeNullResolved(Resolve(firstId, null));
            if (firstId == null)
            {
                this.AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, am.bkj(1512573143));
                return;
            }
            if (!WebAlvetor.ABCpdf14.Atoms.Atom.NativeSame(lastId, firstId) && !lastId.Equals(firstId))
            {
                this.AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, am.bkj(1512573049));
            }
        }
    }
}

/// <summary>
/// The assignment inside the expression runs first, so aboveLevel is set on every call. A spec is
/// reportable when it lies above the current level and version, whenever a PDF/A part is being
/// validated, or when it lies above the highest PDF version in PdfAObjectDefinitions.
/// </summary>
private bool IsReportable(WebAlvetor.ABCpdf14.Internal.PdfValidation.PdfSpec spec, out bool aboveLevel)
{
    return (aboveLevel = spec.Above(pdfALevel_, version_)) || IsPdfAPart2Or3 || IsPdfAPart1 || spec.Above(PdfALevel.Pdf, PdfAObjectDefinitions.PdfVerMax);
}

/// <summary>
/// Adds a warning about a feature in use, if IsReportable allows it. The trailing text is chosen by
/// aboveLevel and by being, then filled with arg10 and the spec described relative to pdfALevel_.
/// </summary>
internal void AddWarningForUsing(WebAlvetor.ABCpdf14.Internal.PdfValidation.PdfSpec pdfSpec, string format, int arg0, string arg1, string arg10, bool being)
{
    bool aboveLevel;
    if (!this.IsReportable(pdfSpec, out aboveLevel))
    {
        return;
    }

    AddWarningFormat(format, arg0, arg1, FormatString(aboveLevel ? am.bkj(1512573380) : am.bkj(1512573424), being ? am.bkj(1512573327) : am.bkj(1512573360), arg10, pdfSpec.ToString(pdfALevel_, !aboveLevel)));
}

/// <summary>
/// Same as AddWarningForUsing but for a contained feature, with no being choice.
/// </summary>
internal void AddWarningForContaining(WebAlvetor.ABCpdf14.Internal.PdfValidation.PdfSpec pdfSpec, string format, int arg0, string arg1, string arg10)
{
    bool aboveLevel;
    if (!this.IsReportable(pdfSpec, out aboveLevel))
    {
        return;
    }

    AddWarningFormat(format, arg0, arg1, FormatString(aboveLevel ? am.bkj(1512573259) : am.bkj(1512573288), arg10, pdfSpec.ToString(pdfALevel_, !aboveLevel)));
}

/// <summary>
/// Reports obj.ID, using a default format when format is null and putting the definition's type
/// name into the last argument.
/// </summary>
internal void AddTypeError(WebAlvetor.ABCpdf14.Internal.PdfValidation.ObjectDef def, string format, string formatArg, PdfAClause clause, WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
{
    AddErrorFormat(clause, format ?? am.bkj(1512573316), obj.ID, formatArg, FormatString(am.bkj(1512827543), def.TypeName));
}

internal static string GetFormat(string typeName)
{
    return FormatString(am.bkj(1512573240), typeName);
}

/// <summary>
/// Sets outFormat to the plain type format and returns the entry format for the same type name.
/// </summary>
internal static string GetEntryFormat(out string outFormat, string typeName)
{
    outFormat = GetFormat(typeName);
    return FormatString(am.bkj(1512576351), typeName);
}

/// <summary>
/// Builds an entry format from an existing one. A non-null formatArg is inserted with a suffix; a
/// null formatArg uses a different lead text with an empty string in its place.
/// </summary>
internal static string GetEntryFormat(string format, string formatArg)
{
    if (formatArg != null)
    {
        return FormatString(format, am.bkj(1513025720), formatArg + am.bkj(1512573197), am.bkj(1512573214));
    }
    else
    {
        return FormatString(format, am.bkj(1512573204), string.Empty, am.bkj(1512573214));
    }
}

/// <summary>
/// When format is null it is filled in from typeName through the out overload; otherwise format is
/// left unchanged and formatArg is applied to it.
/// </summary>
internal static string GetEntryFormat(ref string format, string formatArg, string typeName)
{
    return format == null ? GetEntryFormat(out format, typeName) : GetEntryFormat(format, formatArg);
}

/// <summary>
/// Throws a PDFException unless NSettings.LicenseIsPro returns true.
/// </summary>
private static void RequireProLicense()
{
    if (!NSettings.LicenseIsPro())
    {
        throw PDFException.Create(am.bkj(1512574692));
    }
}

/// <summary>
/// Per-validator values built once: delegates bound to the validator's Invoke and ResolveObj, a
/// shared ItemDef list, and a lazily created empty dictionary.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
protected struct Cache
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Atoms.Atom emptyResources;

    public readonly WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate Invoke;

    public readonly ResolverBase.ResolveObjDelegate ResolveObj;

    public readonly System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef> DefList;

    public Cache(PdfAValidator validator)
    {
        this.Invoke = new WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate(validator.Invoke);
        this.ResolveObj = new ResolverBase.ResolveObjDelegate(validator.ResolveObj);
        this.DefList = new System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef>();
        this.emptyResources = null;
    }

    /// <summary>
    /// Creates the empty DictAtom on first read. Because Cache is a struct, the new dictionary
    /// stays cached only when this getter runs on the stored value; on a copy or a readonly field,
    /// creation repeats.
    /// </summary>
    public WebAlvetor.ABCpdf14.Atoms.Atom EmptyResources
    {
        get
        {
            if (this.emptyResources == null)
            {
                this.emptyResources = new WebAlvetor.ABCpdf14.Atoms.DictAtom();
            }

            return this.emptyResources;
        }
    }
}

private partial struct NumberValue : IValue
{
    /// <summary>
    /// The number atom being checked, with enums mapping numeric values to their EnumDef entries.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Atoms.NumAtom num;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IDictionary<double, WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef.EnumDef> enums;

    public NumberValue(WebAlvetor.ABCpdf14.Atoms.NumAtom num, System.Collections.Generic.IDictionary<double, WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef.EnumDef> enums)
    {
        this.num = num;
        this.enums = enums;
    }
}

private partial struct StringValue : IValue
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Atoms.StringAtom str;

    public StringValue(WebAlvetor.ABCpdf14.Atoms.StringAtom str)
    {
        this.str = str;
    }
}

/// <summary>
/// Pairs a stream object with its decompressed data; ReleaseUnusedStreams matches entries by Obj.ID
/// and disposes Data.
/// </summary>
private struct StreamEntry
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public WebAlvetor.ABCpdf14.Objects.IndirectObject Obj;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public DecompressedStream Data;

    public StreamEntry(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, DecompressedStream data)
    {
        this.Obj = obj;
        this.Data = data;
    }
}

private sealed partial class FormatItemCheck
{
    /// <summary>
    /// Context for checking one format item: the validator, the item's format and definition, its
    /// flags, and the signal constraints gathered for it.
    /// </summary>
    private PdfAValidator validator;

    private FormatItemDef formatItem;

    private WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef itemDef;

    private WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemFlags flags;

    private System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.SignalConstraint> constraints;

    public FormatItemCheck(PdfAValidator validator, ref FormatItemDef formatItem, WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef itemDef, WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemFlags flags, System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.SignalConstraint> constraints)
    {
        this.validator = validator;
        this.formatItem = formatItem;
        this.itemDef = itemDef;
        this.flags = flags;
        this.constraints = constraints;
    }
}

/// <summary>
/// Common view over wrapped values, so checks can describe a value and test whether it is defined,
/// deprecated, or supported at a given PDF/A level and spec.
/// </summary>
private interface IValue
{
    string Describe();

    bool IsDefined();

    bool IsDeprecated();

    string Describe(string typeName);

    bool IsSupported(string name, PdfALevel level, WebAlvetor.ABCpdf14.Internal.PdfValidation.PdfSpec spec);
}

private sealed partial class FormatItemState
{
    /// <summary>
    /// Holds the same context as FormatItemCheck, plus the atom under check, its entry, the owning
    /// ValidationObject and the current SignalResult.
    /// </summary>
    private PdfAValidator validator;

    private FormatItemDef formatItem;

    private WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef itemDef;

    private WebAlvetor.ABCpdf14.Atoms.Atom item;

    private WebAlvetor.ABCpdf14.Atoms.Atom entry;

    private ValidationObject vobj;

    private WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemFlags flags;

    private PdfAValidator.SignalResult state;

    private System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.SignalConstraint> constraints;

    public FormatItemState(PdfAValidator validator, ref FormatItemDef formatItem, WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemDef itemDef, WebAlvetor.ABCpdf14.Atoms.Atom item, WebAlvetor.ABCpdf14.Atoms.Atom entry, ValidationObject vobj, WebAlvetor.ABCpdf14.Internal.PdfValidation.ItemFlags flags, PdfAValidator.SignalResult state, System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.PdfValidation.SignalConstraint> constraints)
    {
        this.validator = validator;
        this.formatItem = formatItem;
        this.itemDef = itemDef;
        this.item = item;
        this.entry = entry;
        this.vobj = vobj;
        this.flags = flags;
        this.state = state;
        this.constraints = constraints;
    }
}

private partial struct NameValue : IValue
{
    /// <summary>
    /// The name atom being checked, with enums mapping name strings to their EnumDef entries.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Atoms.NameAtom name;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IDictionary<string, WebAlvetor.ABCpdf14.Internal.PdfValidation.NameDef.EnumDef> enums;

    public NameValue(WebAlvetor.ABCpdf14.Atoms.NameAtom name, System.Collections.Generic.IDictionary<string, WebAlvetor.ABCpdf14.Internal.PdfValidation.NameDef.EnumDef> enums)
    {
        this.name = name;
        this.enums = enums;
    }
}

/// <summary>
/// Exposes the validator's atom resolution and the PDF/A object definitions through IResolver, and
/// takes inherited values from a TreeScope.
/// </summary>
private sealed class ScopeResolver : WebAlvetor.ABCpdf14.Internal.PdfValidation.IResolver
{
    private PdfAValidator validator;

    private TreeScope scope;

    public ScopeResolver(PdfAValidator validator, TreeScope scope)
    {
        this.validator = validator;
        this.scope = scope;
    }

    public WebAlvetor.ABCpdf14.Internal.PdfValidation.ObjectDef GetDef(PdfObjectType type)
    {
        return PdfAObjectDefinitions.GetDef(type);
    }

    public WebAlvetor.ABCpdf14.Atoms.Atom Resolve(WebAlvetor.ABCpdf14.Atoms.Atom atom)
    {
        return this.validator.Resolve(atom, null);
    }

    /// <summary>
    /// Returns null when there is no scope; otherwise returns the scope's inherited value for key
    /// and discards where it came from.
    /// </summary>
    public WebAlvetor.ABCpdf14.Atoms.Atom GetInherited(string key)
    {
        if (this.scope != null)
        {
            WebAlvetor.ABCpdf14.Objects.IndirectObject obj;
            string path;
            ValidationObject vobj;

            return this.scope.GetInherited(key, out obj, out path, out vobj);
        }
        else
        {
            return null;
        }
    }
}

private partial struct AtomValue : IValue
{
    /// <summary>
    /// Wraps an arbitrary atom as an IValue.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Atoms.Atom atom;

    public AtomValue(WebAlvetor.ABCpdf14.Atoms.Atom atom)
    {
        this.atom = atom;
    }
}

}


}
