/*
 * Checks PDF dictionaries against their dictionary definitions during PDF/A validation, then runs
 * extra checks for fonts, CMaps and embedded files. ValidateDict first handles a missing
 * dictionary and constraint signals. For stream-flagged definitions it queues the object again
 * under the generic stream definition and registers its content stream with the right resources.
 * For page-tree nodes it records resource independence and the page id. It then evaluates
 * definition signals and walks each declared item, resolving tree-inherited values through the
 * context's TreeScope. Page and Type3 font resources are stored in the context before each item is
 * validated. Undeclared keys are checked last, followed by per-type custom checks.
 * ValidateType1Font builds on HasStandardEncoding and CheckEmbeddedWidths, which call native glyph
 * routines with callback state objects.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;
using System.Linq;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        /// <summary>
        /// Problems are recorded through dictFormat and reported by returning false rather than by
        /// throwing. obj may be null; wherever an owner is needed, obj ?? parent is used, so parent
        /// stands in for a dictionary with no validation object of its own.
        /// </summary>
        private bool ValidateDict(FormatObjectDef<DictDef> dictFormat, PdfAClause clause, DictAtom dict, ValidationObject obj, ValidationObject parent)
        {
            // A null dict is reported only as a type error, and no other check runs for it.
            if (dict == null)
            {
                dictFormat.AddTypeError(this, clause);
                return false;
            }

            DictDef def = dictFormat.Def;
            if (def.Constraints != null)
            {
                string constraintError = null;
                // When ReportDisallowedSignal returns true, the method returns true at once, so
                // none of the item, key or custom checks below run for this dict. The error string
                // it fills in is not read afterwards.
                if (ReportDisallowedSignal<DictDef, AtomValue>(dictFormat, clause, new AtomValue(null), ref constraintError, def.Constraints, true))
                    return true;
            }

            bool result = true;
            // This is a reference comparison, so only the shared StreamDef instance takes this
            // branch. A PDF stream must be an indirect object, so a missing obj, or one that does
            // not wrap a StreamObject, fails here.
            if (object.ReferenceEquals(def, PdfAObjectDefinitions.StreamDef))
            {
                if (obj == null || !(obj.Object is StreamObject))
                {
                    dictFormat.AddErrorFormat(this, clause, FormatMessage(EncodedStrings.Get(1512827543), new object[] { def.TypeName }));
                    return false;
                }
                // After the stream is registered, control falls through to the item checks below.
                AddStream(obj);
            }
            else if ((def.DictFlags & DictFlags.StreamMask) != 0)
            {
                if (obj == null)
                {
                    // This error names the stream type, not def's own type. result becomes false,
                    // but the item checks still run.
                    dictFormat.AddErrorFormat(this, clause, FormatMessage(EncodedStrings.Get(1512827543), new object[] { PdfAObjectDefinitions.StreamDef.TypeName }));
                    result = false;
                }
                else
                {
                    ObjectAndAtom streamAtom = ObjectAndAtom.FromValidationObject(dict, obj);
                    obj.AddContext(new ValidationContext(PdfAObjectDefinitions.StreamDef, in streamAtom));
                    EnqueueValidation(obj);

                    Atom resources;
                    switch (def.Type)
                    {
                        case PdfObjectType.ContentStream:
                            // Page content streams take their page id and resources from the
                            // context. Those values were stored earlier by the Resources handling
                            // for page-tree nodes further down, while the page dictionary was
                            // being walked.
                            AddContentStream(def, obj, dictFormat.Context.PageId, dictFormat.Context.PageResourcesObject,
                                dictFormat.Context.PageResourcesPath, dictFormat.Context.PageResources as DictAtom, PdfColorProcessing.Color);
                            break;

                        case PdfObjectType.FormXObject:
                            // When the form XObject has its own Resources, they go into obj's
                            // list. MakeResourcesLists must run before ResourcesList is used. The
                            // page resources from the context are still passed to
                            // AddContentStream.
                            resources = Resolve(dict["Resources"], obj);
                            if (!IsNullResolved(resources))
                            {
                                obj.MakeResourcesLists(true);
                                obj.ResourcesList.Add(resources);
                            }
                            AddContentStream(def, obj, dictFormat.Context.PageId, dictFormat.Context.PageResourcesObject,
                                dictFormat.Context.PageResourcesPath, dictFormat.Context.PageResources as DictAtom, PdfColorProcessing.Color);
                            break;

                        case PdfObjectType.AlphaTransparencyGroupXObject:
                        case PdfObjectType.LuminosityTransparencyGroupXObject:
                            resources = Resolve(dict["Resources"], obj);
                            if (!IsNullResolved(resources))
                            {
                                obj.MakeResourcesLists(true);
                                obj.ResourcesList.Add(resources);
                            }
                            // Transparency groups pass page id 0 instead of the current page. The
                            // alpha kind is processed with PdfColorProcessing.None and the
                            // luminosity kind with PdfColorProcessing.Color.
                            AddContentStream(def, obj, 0, dictFormat.Context.PageResourcesObject,
                                dictFormat.Context.PageResourcesPath, dictFormat.Context.PageResources as DictAtom,
                                def.Type == PdfObjectType.AlphaTransparencyGroupXObject ? PdfColorProcessing.None : PdfColorProcessing.Color);
                            break;

                        case PdfObjectType.Type3GlyphDescription:
                            // With no Type3 font resources in the context, the glyph description
                            // falls back to the page resources. Otherwise the font's Resources,
                            // stored by the Type3Font handling below while the font dict was
                            // walked, are used together with their owner object and path.
                            if (IsNullResolved(dictFormat.Context.Type3FontResources))
                            {
                                AddContentStream(def, obj, 0, dictFormat.Context.PageResourcesObject,
                                    dictFormat.Context.PageResourcesPath, dictFormat.Context.PageResources as DictAtom, PdfColorProcessing.None);
                                break;
                            }
                            obj.MakeResourcesLists(false);
                            obj.ResourcesList.Add(dictFormat.Context.Type3FontResources);
                            AddContentStream(def, obj, 0, dictFormat.Context.Type3FontResourcesObject,
                                dictFormat.Context.Type3FontResourcesPath, dictFormat.Context.Type3FontResources as DictAtom, PdfColorProcessing.None);
                            break;

                        case PdfObjectType.TilingPattern:
                            // A tiling pattern always gets a resources list. When it has no
                            // Resources, _cache.EmptyResources is used instead of null. No page id
                            // or page resources are passed, so its content is not parsed against a
                            // page.
                            obj.MakeResourcesLists(true);
                            resources = Resolve(dict["Resources"], obj);
                            obj.ResourcesList.Add(!IsNullResolved(resources) ? resources : _cache.EmptyResources);
                            AddContentStream(def, obj, 0, null, null, null, PdfColorProcessing.Color);
                            break;
                    }
                }
            }

            PdfObjectType type = def.Type;
            // Page-tree nodes mark obj as resources-independent. Only a Page sets PageId, and only
            // while it is still 0, so the first page seen in this context keeps its id.
            if (type == PdfObjectType.Pages || type == PdfObjectType.Page || type == PdfObjectType.Template || type == PdfObjectType.NamedPage)
            {
                if (obj != null)
                {
                    obj.SetResourcesIndependent();
                    if (def.Type == PdfObjectType.Page && dictFormat.Context.PageId == 0)
                        dictFormat.Context.PageId = obj.Object.ID;
                }
            }

            KeyValuePair<string, ItemDef>[] itemDefs = def.ItemDefs;
            // && binds tighter than ||. An empty dict therefore enters this block only when def
            // has declared items; with only KeyDef or MappedDef and zero entries, everything is
            // skipped.
            if (itemDefs != null || (def.KeyDef != null || def.MappedDef != null) && dict.Count > 0)
            {
                FormatObjectDef<ObjectDef> format = dictFormat.ToDef();

                // Each definition signal is evaluated, and a true result is raised on obj or
                // parent. When Unoperate accepts the result and the signal's Def is an ItemRef,
                // the same dict is also validated as the referenced type.
                if (def.Signals != null)
                {
                    for (int i = 0; i < def.Signals.Length; i++)
                    {
                        DefSignal signal = def.Signals[i];
                        bool signalled = EvaluateDefSignal(dictFormat.Context, dictFormat.Object, dict, obj, parent, signal);
                        if (signalled)
                            RaiseSignal(dictFormat.Context, obj ?? parent, signal);

                        ItemRef itemRef = signal.Unoperate(signalled) ? signal.Def as ItemRef : null;
                        if (itemRef != null)
                        {
                            ObjectDef refDef = PdfAObjectDefinitions.GetDef(itemRef.Type);
                            ObjectAndAtom refAtom = ObjectAndAtom.FromValidationObject(dict, obj);
                            ValidationContext context = new ValidationContext(refDef, in refAtom);
                            // An object that has its own validation object gets the extra context
                            // and is queued for a later pass. A direct dict is validated at once
                            // under a child context whose direct parent is set, and that context
                            // is completed straight afterwards.
                            if (obj != null)
                            {
                                obj.AddContext(context);
                                EnqueueValidation(obj);
                            }
                            else
                            {
                                context.SetDirectParent(dictFormat.Context);
                                if (!ValidateObject(new FormatObjectDef(ref format, context), PdfAClause.None, dict, obj, obj ?? parent))
                                    result = false;
                                context.Complete();
                            }
                        }
                    }
                }

                // ts is null outside a page-tree walk. In that case every inherited item is marked
                // not in the document and skipped, as the switch below shows.
                TreeScope ts = dictFormat.Context.TreeScope;
                // count tracks how many declared keys are present in dict. The undeclared-key
                // check compares it with dict.Count.
                int count = 0;

                if (itemDefs != null)
                {
                    FormatObjectDef<ObjectDef> fd = format;
                    ValidationObject owner = obj ?? parent;
                    for (int i = 0; i < itemDefs.Length; i++)
                    {
                        string key = itemDefs[i].Key;
                        ItemDef id = itemDefs[i].Value;

                        ItemFlags iflags = id.Flags & ItemFlags.TreeInherited;

                        // The tree scope is cloned at most once per dict. After the first
                        // tree-child or inherited item, fd.Context no longer equals format.Context
                        // and the test fails. Items before that one keep using the original
                        // format, and values recorded with SetInherited afterwards go into the
                        // cloned scope that is handed to ValidateItem.
                        if (ts != null && object.ReferenceEquals(fd.Context, format.Context)
                            && (iflags == ItemFlags.TreeChildInherited || iflags == ItemFlags.TreeChildInheritedOnly
                                || (id.Flags & ItemFlags.IsTreeChild) != 0))
                        {
                            fd = new FormatObjectDef<ObjectDef>(format.Def,
                                format.Object,
                                format.Context.CloneTreeScope(),
                                format.Format,
                                format.FormatArg);
                        }

                        Atom atom = dict[key];
                        // A present key is counted even if it is skipped later because inDoc is
                        // false.
                        if (atom != null)
                            count++;
                        bool handled = false;
                        bool found = false;
                        bool contextResourcesIndependent = false;
                        Atom resolved = null;
                        ValidationObject rdo = null;
                        IndirectObject io = null;
                        string path = null;
                        bool inDoc = true;

                        // There are three inheritance modes. TreeChildInherited uses the dict's
                        // own value or the inherited one and records its own for descendants.
                        // TreeChildInheritedOnly only records its own value and is never validated
                        // here. TreeInherited reads an ancestor's value when its own is missing,
                        // without recording anything.
                        switch (iflags)
                        {
                            case ItemFlags.TreeChildInherited:
                                if (ts == null)
                                    inDoc = false;
                                else
                                {
                                    handled = true;
                                    // When ResolveObj returns a validation object, that object's
                                    // Atom becomes the resolved value. Direct results go through
                                    // SanitizeNullResolved, so the null test below decides between
                                    // the own value and the inherited one.
                                    rdo = ResolveObj(atom, owner, out resolved, ref contextResourcesIndependent);
                                    if (rdo != null)
                                        resolved = rdo.Atom;
                                    else
                                        resolved = SanitizeNullResolved(resolved);
                                    if (resolved == null)
                                        atom = resolved = ts.GetInherited(key, out io, out path, out rdo);
                                    else
                                    {
                                        if (rdo != null)
                                            io = rdo.Object;
                                        else
                                        {
                                            // A direct value is attributed to the object being
                                            // formatted, and its path is this entry's name, for
                                            // use in messages from descendants.
                                            io = fd.Object;
                                            path = FormatEntryName(ref fd, key);
                                        }
                                        fd.Context.TreeScope.SetInherited(key, resolved, io, path, rdo);
                                    }
                                    found = true;
                                }
                                break;

                            case ItemFlags.TreeChildInheritedOnly:
                                // inDoc is always false in this mode, so the loop continues before
                                // ValidateItem is reached and this key is only recorded for
                                // descendants.
                                inDoc = false;
                                if (ts != null)
                                {
                                    handled = true;
                                    rdo = ResolveObj(atom, owner, out resolved, ref contextResourcesIndependent);
                                    if (rdo != null)
                                        resolved = rdo.Atom;
                                    else
                                        resolved = SanitizeNullResolved(resolved);
                                    if (rdo != null)
                                    {
                                        io = rdo.Object;
                                        found = true;
                                    }
                                    else
                                    {
                                        io = fd.Object;
                                        if (resolved != null)
                                        {
                                            path = FormatEntryName(ref fd, key);
                                            found = true;
                                        }
                                    }
                                    // Only non-null values are recorded, so an absent key leaves
                                    // any value already in the scope untouched.
                                    if (resolved != null)
                                        fd.Context.TreeScope.SetInherited(key, resolved, io, path, rdo);
                                }
                                break;

                            case ItemFlags.TreeInherited:
                                // Unlike the two child modes, this mode never calls SetInherited;
                                // the value is only read.
                                if (ts == null)
                                    inDoc = false;
                                else
                                {
                                    handled = true;
                                    rdo = ResolveObj(atom, owner, out resolved, ref contextResourcesIndependent);
                                    if (rdo != null)
                                        resolved = rdo.Atom;
                                    else
                                        resolved = SanitizeNullResolved(resolved);
                                    if (resolved == null)
                                    {
                                        atom = resolved = ts.GetInherited(key, out io, out path, out rdo);
                                        found = true;
                                    }
                                    else if (rdo != null)
                                    {
                                        io = rdo.Object;
                                        found = true;
                                    }
                                    else
                                        io = fd.Object;
                                }
                                break;
                        }

                        // At most one SkipValidationSignal is raised per item, because the loop
                        // breaks at the first one whose Operate accepts !inDoc.
                        if (id.Signals != null)
                        {
                            for (int j = 0; j < id.Signals.Length; j++)
                            {
                                var s = id.Signals[j] as SkipValidationSignal;
                                if (s != null && s.Operate(!inDoc))
                                {
                                    RaiseSignal(dictFormat.Context, obj ?? parent, s);
                                    break;
                                }
                            }
                        }

                        // Keys that are not in the document skip both the resources bookkeeping
                        // and ValidateItem.
                        if (!inDoc)
                            continue;

                        // Resources of page-tree nodes and Type3 fonts are stored in the context
                        // before ValidateItem runs. Content streams reached synchronously while
                        // validating the children then see these resources.
                        switch (def.Type)
                        {
                            case PdfObjectType.Pages:
                            case PdfObjectType.Page:
                            case PdfObjectType.Template:
                            case PdfObjectType.NamedPage:
                                if (key == "Resources")
                                {
                                    // When the inheritance switch has not already resolved the
                                    // entry, it is resolved here in the same way.
                                    if (!handled)
                                    {
                                        rdo = ResolveObj(atom, owner, out resolved, ref contextResourcesIndependent);
                                        if (rdo != null)
                                            resolved = rdo.Atom;
                                        else
                                            resolved = SanitizeNullResolved(resolved);
                                        if (rdo != null)
                                        {
                                            io = rdo.Object;
                                            found = true;
                                        }
                                        else
                                            io = fd.Object;
                                    }
                                    // found is false for a direct or absent value, so the entry
                                    // name becomes the path. Inherited values keep the path that
                                    // came from the scope.
                                    if (!found)
                                    {
                                        found = true;
                                        path = FormatEntryName(ref fd, key);
                                    }
                                    // SetPageResources is called even when resolved is null. The
                                    // code below then reads PageResources back from the context.
                                    fd.Context.SetPageResources(io, path, resolved);

                                    if (obj != null || rdo != null)
                                    {
                                        // When no resources can be found, _cache.EmptyResources is
                                        // used, so both lists always receive a non-null entry.
                                        Atom r = !IsNullResolved(fd.Context.PageResources) ?
                                            fd.Context.PageResources : _cache.EmptyResources;

                                        if (obj != null)
                                        {
                                            obj.MakeResourcesLists(true); // All page dicts are ResourcesIndependent
                                            obj.PageResourcesList.Add(r);
                                            // obj gets the resources in both its page list and its
                                            // general list, while a separate resources object rdo
                                            // gets them only in its general list.
                                            obj.ResourcesList.Add(r);
                                        }
                                        if (rdo != null)
                                        {
                                            rdo.MakeResourcesLists(true);
                                            rdo.ResourcesList.Add(r);
                                        }
                                    }
                                }
                                break;
                            // Set up any context info we need for synchronous grandchildren
                            case PdfObjectType.Type3Font:
                                if (key == "Resources")
                                {
                                    if (!handled)
                                    {
                                        rdo = ResolveObj(atom, owner, out resolved, ref contextResourcesIndependent);
                                        if (rdo != null)
                                            resolved = rdo.Atom;
                                        else
                                            resolved = SanitizeNullResolved(resolved);
                                        if (rdo != null)
                                        {
                                            io = rdo.Object;
                                            found = true;
                                        }
                                        else
                                            io = fd.Object;
                                    }
                                    if (!found)
                                    {
                                        found = true;
                                        path = FormatEntryName(ref fd, key);
                                    }
                                    // This stores the font's own Resources, or an inherited value,
                                    // for the Type3GlyphDescription case of later glyph streams.
                                    fd.Context.SetType3FontResources(io, path, resolved);
                                }
                                break;
                        }
                        // Each declared item is validated with fd, which may carry the cloned tree
                        // scope, and with this dict and key as its direct parent.
                        if (!ValidateItem(true, new FormatItemDef(ref fd, key), id, atom, obj, parent, ref rdo,
                                dictFormat.Context, new DirectParent(dict, key, false), out ItemFlags itemFlags))
                        {
                            // With AbortIfInvalid set, the method returns false at once, and the
                            // remaining items and the custom checks are not run. A cloned context
                            // is completed first, because it belongs only to this dict.
                            if ((itemFlags & ItemFlags.AbortIfInvalid) != 0)
                            {
                                if (!object.ReferenceEquals(fd.Context, format.Context))
                                    fd.Context.Complete();
                                return false;
                            }
                            result = false;
                        }
                    }
                }

                if (def.KeyDef != null || def.MappedDef != null)
                {
                    // Example: a dict with 5 entries, 3 of them declared and present, gives count
                    // 3, so this loop runs and handles the other 2. Every entry is matched against
                    // itemDefs by a linear search, and declared keys are skipped.
                    if (dict.Count > count) // Unknown keys exist
                    {
                        // KeyDef's object definition is cast to NameDef, so it must be a name
                        // definition.
                        NameDef kd = def.KeyDef == null ? null : (NameDef)def.KeyDef.ObjectDef;
                        foreach (KeyValuePair<string, Atom> e in dict)
                        {
                            bool isItemKey = false;
                            if (itemDefs != null)
                            {
                                for (int j = 0; j < itemDefs.Length; j++)
                                {
                                    if (itemDefs[j].Key == e.Key)
                                    {
                                        isItemKey = true;
                                        break;
                                    }
                                }
                            }
                            if (isItemKey)
                                continue;

                            if (kd != null)
                            {
                                ObjectAndAtom keyAtom = new ObjectAndAtom(null, e.Value);
                                ValidationContext keyContext = dictFormat.Context.GetChild(kd, def.KeyDef.Flags, in keyAtom, false);
                                // The key itself is checked as a name under a child context. The
                                // key string is passed as the value and "Key '" plus the key forms
                                // the message prefix. The child context is completed afterwards.
                                if (!ValidateName(new FormatObjectDef<NameDef>(kd,
                                    dictFormat.Object,
                                    keyContext,
                                    dictFormat.EntryFormat, "Key '" + e.Key),
                                    clause, null, e.Key, null, obj ?? parent))
                                    result = false;
                                keyContext.Complete();
                            }

                            if (def.MappedDef != null)
                            {
                                ValidationObject rdo = null;
                                // The value of every undeclared key is checked against MappedDef.
                                // AbortIfInvalid ends the method here as well.
                                if (!ValidateItem(true, new FormatItemDef(ref format, e.Key), def.MappedDef, e.Value, obj, parent, ref rdo,
                                        dictFormat.Context, new DirectParent(dict, e.Key), out ItemFlags mappedFlags))
                                {
                                    if ((mappedFlags & ItemFlags.AbortIfInvalid) != 0)
                                        return false;
                                    result = false;
                                }
                            }
                        }
                    }
                }
            }

            // Without the CustomValidate flag, result is final. Types that are not listed in the
            // switch below also return result unchanged.
            if ((def.DictFlags & DictFlags.CustomValidate) == 0)
                return result;

            switch (def.Type)
            {
                case PdfObjectType.Type1Font:
                case PdfObjectType.MMType1Font:
                    if (!ValidateType1Font(ref dictFormat, dict, obj))
                        result = false;
                    break;
                case PdfObjectType.TrueTypeFont:
                    if (!ValidateFontCMap(ref dictFormat, dict, obj))
                        result = false;
                    break;
                case PdfObjectType.Type3Font:
                    if (!ValidateFontDifferences(ref dictFormat, dict, obj))
                        result = false;
                    break;
                case PdfObjectType.CMap:
                    if (!ValidateCMapSubType(ref dictFormat, dict, obj))
                        result = false;
                    break;
                case PdfObjectType.Type0Font:
                    if (!ValidateFontSet(ref dictFormat, dict))
                        result = false;
                    break;
                case PdfObjectType.EmbeddedFile:
                    if (!ValidateEmbeddedFile(ref dictFormat, dict, obj))
                        result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns true when "S" is a standard encoding name, or when it is a dict whose "CS" is a
        /// standard name with "Args" absent or empty. Otherwise, for Type1Font only, it checks
        /// whether the BaseFont name with any subset prefix removed is a standard font name.
        /// Example: a CS holding a standard name with a one-element Args returns false, without the
        /// BaseFont fallback. A non-standard CS also returns false at once.
        /// </summary>
        private bool HasStandardEncoding(ref FormatObjectDef<DictDef> format, DictAtom fontDict)
        {
            Atom encoding = Resolve(fontDict["S"], null);
            NameAtom name = encoding as NameAtom;
            if (name != null)
                return IsStandardEncodingName(name.Text);

            DictAtom dict = encoding as DictAtom;
            if (dict != null)
            {
                name = Resolve(dict["CS"], null) as NameAtom;
                if (name != null)
                {
                    if (!IsStandardEncodingName(name.Text))
                        return false;
                    ArrayAtom args = Resolve(dict["Args"], null) as ArrayAtom;
                    return args == null || !(args.Count > 0);
                }
            }

            // MMType1Font is excluded here, so only plain Type1 fonts get the standard-font-name
            // fallback.
            if (format.Def.Type != PdfObjectType.Type1Font)
                return false;
            NameAtom bf = Resolve(fontDict["BaseFont"], null) as NameAtom;
            return bf != null && IsStandardFontName(ContentProcessor.GetNonSubsetFontName(bf.Text));
        }

        /// <summary>
        /// Returns true when there is nothing to check or the check passes. It returns false when
        /// FirstChar or LastChar is outside 0..255, when W is too short for the range, or when the
        /// native width walk reports fewer glyphs than there are codes. Only Type1, MMType1 and
        /// TrueType definitions are checked; any other type returns true.
        /// </summary>
        private bool CheckEmbeddedWidths(ref FormatObjectDef<DictDef> format, DictAtom dict, ValidationObject c, DictAtom fontFile)
        {
            var state = new WidthsCheckState();
            state.Validator = this;
            int lastChar;
            ValidationObject fontProgram;
            Atom fontProgramAtom;
            bool resolveResult = false;
            switch (format.Def.Type)
            {
                case PdfObjectType.Type1Font:
                case PdfObjectType.MMType1Font:
                    fontProgram = ResolveObj(fontFile["CIDToGIDMap"], null, out fontProgramAtom, ref resolveResult);
                    break;
                case PdfObjectType.TrueTypeFont:
                    fontProgram = ResolveObj(fontFile[EncodedStrings.Get(1513007758)], null, out fontProgramAtom, ref resolveResult);
                    break;
                default:
                    return true;
            }
            // "Style" is tried only when the first entry is absent or null. A first entry that
            // resolves to a direct, non-null value ends the check with true.
            if (fontProgram == null)
            {
                if (!IsNullResolved(fontProgramAtom))
                    return true;
                resolveResult = false;
                fontProgram = ResolveObj(fontFile["Style"], null, out fontProgramAtom, ref resolveResult);
                if (fontProgram == null)
                    return true;
            }
            if (!(fontProgram.Object is StreamObject))
                return true;
            state.Widths = Resolve(dict["W"], null) as ArrayAtom;
            int widthsCount = state.Widths == null ? 0 : state.Widths.Count;
            // A missing or empty W array leaves nothing to compare, so the check passes.
            if (widthsCount <= 0) // We dont have any W widths to check here
                return true;
            var num = Resolve(dict["FirstChar"], null) as NumAtom;
            if (num == null)
                return true;
            state.FirstChar = num.Num;
            if (state.FirstChar < 0 || state.FirstChar >= 256)
                return false;   // Illegal font char range
            num = Resolve(dict["LastChar"], null) as NumAtom;
            if (num == null)
                return true;
            lastChar = num.Num;
            if (lastChar < 0 || lastChar >= 256)
                return false;   // Illegal font char range
            if (state.FirstChar > lastChar)
                return true;   // 'Widths' won't be used, so no point checking
            // Example: FirstChar 32 and LastChar 126 need 126 - 32 + 1 = 95 entries, so a W with
            // 90 entries fails.
            if (widthsCount < lastChar - state.FirstChar + 1)
                return false;
            // A direct font dict is identified by the formatted object's ID and name. A font with
            // its own validation object is identified by that object.
            AtomOrObject atomOrObject = c == null ?
                new AtomOrObject(dict, format.Object.ID, FormatObjectName(ref format)) :
                new AtomOrObject(c.Object);
            // The callback state needs the native int size to read the values the native code
            // passes back.
            state.IntSize = Marshal.SizeOf(typeof(int));
            int matchCount = lastChar - state.FirstChar + 1;
            state.FontWidths = _doc.mDoc.GetInfo(atomOrObject.AtomObjectId, "WIDTHS", _cache.Invoke);
            // GC.KeepAlive keeps _doc reachable until the native GetInfo call has returned.
            GC.KeepAlive(_doc);
            // When the last character of FontWidths has its low bit set, the characters before it
            // become GoodCids. A null or empty string, or a cleared bit, leaves GoodCids null.
            state.GoodCids = string.IsNullOrEmpty(state.FontWidths) || ((state.FontWidths[state.FontWidths.Length - 1] & 1) == 0) ?
                    null :
                    new HashSet<char>(state.FontWidths.Take(state.FontWidths.Length - 1));
            // Widths are walked for the single range FirstChar..LastChar through
            // state.OnGlyphWidth. Example: for 32..126, matchCount is 95, so a return of 94 fails.
            int realCount = contentStreamValidator.Page.GetEmbeddedGlyphWidths(contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, 1,
                new uint[] { (uint)state.FirstChar, (uint)lastChar }, 1, new ManagedDelegate(state.OnGlyphWidth));
            return realCount >= matchCount;
        }

        /// <summary>
        /// Runs only for PDF/A parts 1, 2 and 3. The font-descriptor checks apply to all of them,
        /// and the glyph-name checks apply only at the Part 2u/3u and Part 1a levels.
        /// </summary>
        private bool ValidateType1Font(ref FormatObjectDef<DictDef> format, DictAtom dict, ValidationObject c)
        {
            bool result;
            var state = new GlyphNamesCheckState();

            if (!IsPdfAPart2Or3 && !IsPdfAPart1)
                return true;

            result = true;
            DictAtom fontFile = Resolve(dict["FontDescriptor"], null) as DictAtom;
            int firstChar, lastChar;
            NumAtom numAtom;
            ValidationObject fontProgram;
            string name;
            Atom charset = null;

            if (fontFile != null)
            {
                charset = Resolve(fontFile["CharSet"], null);
                // In Part 1, a font descriptor whose FontName marks a subset font must have a
                // CharSet.
                if (IsPdfAPart1 && IsNullResolved(charset))
                {
                    var fontFileName = Resolve(fontFile["FontName"], null) as NameAtom;
                    if (fontFileName != null && ContentProcessor.FontNameIsSubset(fontFileName.Text))
                    {
                        format.AddErrorFormat(this, PdfAClause.Part1_3_5, "No 'CharSet' with subset font");
                        result = false;
                    }
                }
                // A width failure is reported under the Part 2 clause for parts 2 and 3, and under
                // the Part 1 clause otherwise.
                if (!CheckEmbeddedWidths(ref format, dict, c, fontFile))
                {
                    format.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_5 : PdfAClause.Part1_3_6, "Illegal font charset order");
                    result = false;
                }

                bool resolveResult = false;
                // The font program is looked up the same way as in CheckEmbeddedWidths: first
                // "CIDToGIDMap", then "Style" only when that entry is absent or null. It is
                // checked only when it is a stream.
                fontProgram = ResolveObj(fontFile["CIDToGIDMap"], null, out Atom fontProgramAtom, ref resolveResult);
                if (fontProgram == null && IsNullResolved(fontProgramAtom))
                {
                    resolveResult = false;
                    fontProgram = ResolveObj(fontFile["Style"], null, out _, ref resolveResult);
                }
                if (fontProgram != null && fontProgram.Object is StreamObject)
                    ValidateCMapStream(fontProgram.Atom as DictAtom, false);
            }

            if (!IsPdfAPart2uOr3u && !IsPdfAPart1a)
                return result;

            // Glyph names are checked only when there is no Encoding and neither
            // HasStandardEncoding nor the "S" name shows a standard encoding.
            if (!IsNullResolved(Resolve(dict["Encoding"], null)) || HasStandardEncoding(ref format, dict))
                return result;
            var nameAtom = Resolve(dict["S"], null) as NameAtom;
            if (nameAtom != null && IsStandardEncodingName(nameAtom.Text))
                return result;

            // NamesValid starts true. The Part 1 loop below clears it directly, and in the other
            // branch the state is handed to the native glyph-name callback.
            state.NamesValid = true;
            if (IsPdfAPart1)
            {
                // In the CharSet string, each '/' starts a glyph name. DecodeRegularNameUtf8
                // decodes the name that follows it and moves i past the name through its out
                // parameter. The first invalid name stops the scan.
                if (charset is StringAtom charsetString)
                {
                    char[] buffer = null;
                    name = charsetString.Text;
                    for (int i = 0; i < name.Length; i++)
                    {
                        if (name[i] == '/')
                        {
                            i++;
                            if (!IsValidGlyphName(ContentStream.DecodeRegularNameUtf8(name, i, name.Length - i, ref buffer, out i)))
                            {
                                state.NamesValid = false;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Here result becomes false without a message when FirstChar or LastChar is
                // outside 0..255. A null numAtom then skips the native call, as it does when
                // either value is missing.
                firstChar = 0;
                lastChar = 0;
                numAtom = Resolve(dict["FirstChar"], null) as NumAtom;
                if (numAtom != null)
                {
                    firstChar = numAtom.Num;
                    if (firstChar < 0 || firstChar >= 256)
                    {
                        result = false;
                        numAtom = null;
                    }
                    else
                    {
                        numAtom = Resolve(dict["LastChar"], null) as NumAtom;
                    }
                }

                if (numAtom != null)
                {
                    lastChar = numAtom.Num;
                    if (lastChar < 0 || lastChar >= 256)
                    {
                        result = false;
                        numAtom = null;
                    }
                    else if (firstChar > lastChar)
                        numAtom = null;   // 'Widths' won't be used, so no point checking
                }

                if (numAtom != null)
                {
                    AtomOrObject atomOrObject = c == null ?
                        new AtomOrObject(dict, format.Object.ID, FormatObjectName(ref format)) :
                        new AtomOrObject(c.Object);
                    state.IntSize = Marshal.SizeOf(typeof(int));
                    state.PointerSize = Marshal.SizeOf(typeof(IntPtr));
                    int matchCount = lastChar - firstChar + 1;
                    // The native call walks glyph names for FirstChar..LastChar. Example: 65..90
                    // needs 26 names, so fewer than 26 sets result to false without a message.
                    if (contentStreamValidator.Page.GetGlyphNames(contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object,
                        atomOrObject.Atom, (uint)firstChar, (uint)lastChar, new ManagedDelegate(state.OnGlyphName)) < matchCount)
                        result = false;
                }
            }

            // A message is added only when NamesValid is false, and it names "Encoding" as the
            // offending entry.
            if (!state.NamesValid)
            {
                format.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8,
                    FormatMessage("Illegal font charset '{0}'", new object[] { "Encoding" }));
                result = false;
            }

            return result;
        }
    }
}
