/*
 * Collects the streams a PDF/A validation pass must check: content streams, form XObjects, plain
 * streams and metadata streams. It merges the PDF version and extension level seen across indirect
 * objects, checks the trailer file identifiers and encryption, and builds warning and error
 * messages for features above the target level. Each Add method searches its list with a
 * comparer's equality method. It then either appends a new entry or merges the new facts into the
 * existing one and stores that entry back at its index. Small backing-frame structs, check holders
 * and a cache hold the state used by the per-item checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        /// <summary>
        /// Keeps counts sorted by key. A missing key gives a negative search result whose
        /// complement is the insertion slot, so the new key starts at 1 there. For example, with
        /// keys [2, 5] and key 3 the search yields ~1, and the entry goes in at index 1. An
        /// existing key's count is raised in place through the ref to its value.
        /// </summary>
        private void IncrementCount(KeyValueList<int, int> counts, int key, bool flag)
        {
            int index = counts.BinarySearchForKey(key);
            if (index < 0)
            {
                counts.Insert(~index, key, 1);
            }
            else
            {
                ref int count = ref counts.GetValue(index);
                count = count + 1;
            }
        }
        /// <summary>
        /// Releases the raw data of every object's stream, then empties the list; an empty list
        /// returns at once.
        /// </summary>
        private static void ClearStreams(List<IndirectObject> objects)
        {
            if (objects.Count <= 0) { return; }
            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].ClearStreamRawData();
            }
            objects.Clear();
        }

        /// <summary>
        /// Records a content stream once, keyed by the comparer's EqualTo. A repeat sighting only
        /// merges in a new page id or a higher colour-processing level.
        /// </summary>
        private void AddContentStream(WebAlvetor.ABCpdf12.Internal.PdfValidation.DictDef def, ValidationObject obj, int pageId, IndirectObject owner, string path, DictAtom resources, PdfColorProcessing useColor)
        {
            // Colour processing is only tracked when a PDF/A part is targeted; otherwise it is
            // forced to None.
            if (!IsPdfAPart2Or3 && !IsPdfAPart1) { useColor = PdfColorProcessing.None; }
            ContentStreamData data = new ContentStreamData(def, obj, pageId, owner == null ? 0 : owner.ID, path, resources, useColor);
            // A null list means nothing is recorded yet, so -1 sends the call down the add path,
            // which creates the list.
            int index = _contentStreams == null ? -1 : _contentStreams.FindIndex(new Predicate<ContentStreamData>(new ContentStreamData.ValidationComparer(ref data).EqualTo));
            if (index < 0)
            {
                if (_contentStreams == null)
                {
                    _contentStreams = new List<ContentStreamData>();
                }
                _contentStreams.Add(data);
            }
            else
            {
                if (pageId != 0 || useColor != 0)
                {
                    data = _contentStreams[index];
                    // The non-short-circuit | makes both merges run: the page id is added, and the
                    // colour level is raised but never lowered. The assignment inside the
                    // comparison always yields true once it runs. The entry is written back only
                    // if either merge changed it.
                    if ((pageId != 0 && data.AddPageId(pageId)) | (useColor != 0 && data.UseColor < useColor && (data.UseColor = useColor) == useColor))
                    {
                        _contentStreams[index] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Same merge as AddContentStream for a form XObject, using the form XObject definition and
        /// page id 0 and matching by stream only. Unlike AddContentStream it expects
        /// _contentStreams to exist already.
        /// </summary>
        internal void AddDoFormXObject(ValidationObject obj, int ownerId, string path, DictAtom resources, PdfColorProcessing useColor)
        {
            if (!IsPdfAPart2Or3 && !IsPdfAPart1) { useColor = PdfColorProcessing.None; }
            ContentStreamData data = new ContentStreamData((WebAlvetor.ABCpdf12.Internal.PdfValidation.DictDef)PdfAObjectDefinitions.GetDef(PdfObjectType.FormXObject), obj, 0, ownerId, path, resources, useColor);
            int index = _contentStreams.FindIndex(new Predicate<ContentStreamData>(new ContentStreamData.ValidationComparer(ref data).StreamEqualTo));
            if (index < 0)
            {
                _contentStreams.Add(data);
            }
            else
            {
                // Only a higher colour level changes an existing entry; a duplicate with the same
                // or lower level is left as is.
                if (useColor != 0)
                {
                    data = _contentStreams[index];
                    if(data.UseColor < useColor)
                    {
                        data.UseColor = useColor;
                        _contentStreams[index] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each stream at most once; a duplicate under StreamEqualTo is ignored.
        /// </summary>
        private void AddStream(ValidationObject obj)
        {
            StreamData data = new StreamData(obj);
            int index = _streams.FindIndex(new Predicate<StreamData>(new StreamData.ValidationComparer(ref data).StreamEqualTo));
            if (index < 0)
            {
                _streams.Add(data);
            }
        }

        /// <summary>
        /// Resolves one entry of dict and records it only if it resolves to a stream object. A null
        /// dict, an unresolved entry or a non-stream value returns without change.
        /// </summary>
        private void AddMetadata(DictAtom dict, bool isDocLevel)
        {
            if (dict == null) { return; }
            bool added = false;
            ValidationObject metadata = ResolveObj(dict[StringTable.Get(-1438973883)], null, out Atom resolved, ref added);
            if (metadata == null || !(metadata.Object is StreamObject)) { return; }
            MetadataData data = new MetadataData(metadata, isDocLevel);
            int index = _metadataStreams.FindIndex(new Predicate<MetadataData>(new MetadataData.ValidationComparer(ref data).StreamEqualTo));
            if (index < 0)
            {
                _metadataStreams.Add(data);
            }
            else
            {
                MetadataData existing = _metadataStreams[index];
                // A stream first seen below the document level is promoted when it later appears
                // at the document level; it is never demoted.
                if (isDocLevel && !existing.IsDocLevel)
                {
                    existing.IsDocLevel = true;
                    _metadataStreams[index] = existing;
                }
            }
        }

        /// <summary>
        /// Raises the merged version to the highest seen, then applies the object's extension pair,
        /// where index 0 is a version and index 1 a level.
        /// </summary>
        private void MergeVersionAndCheckTrailer(IndirectObject obj)
        {
            Atom lastId, firstId;
            bool changed = false;
            int version = obj.Version;
            if (_version.MergedVersion < version) { _version.MergedVersion = version; changed = true; }
            int[] adbeExtLevel = obj.AdbeExtLevel;
            // A higher extension base version replaces the merged version and takes its level,
            // floored at -1. An equal base only raises the level. For example, merged 17 with
            // level 1 and a pair [17, 3] gives level 3.
            if (adbeExtLevel != null && _version.MergedVersion <= adbeExtLevel[0])
            {
                if (_version.MergedVersion < adbeExtLevel[0])
                {
                    _version.MergedVersion = adbeExtLevel[0];
                    _version.AdbeExtLevel = Math.Max(-1, adbeExtLevel[1]);
                    changed = true;
                }
                else if (_version.AdbeExtLevel < adbeExtLevel[1])
                {
                    _version.AdbeExtLevel = adbeExtLevel[1];
                    changed = true;
                }
            }
            // Effective flags are recomputed from the requested ones only when something changed
            // and _level is 0.
            if (changed && _level == 0) { _flags = (int)GetEffectiveFlags(_requestedFlags); }
            // More than two trailers or cross-reference streams means the file is no longer
            // treated as linearized.
            if (_trailerCount > 2 || _xrefStreamCount > 2) { _isLinearized = false; }
            bool hasEncrypt;
            // For versions 1.0 to 1.4 only the classic trailer supplies the IDs and encryption.
            // Later versions prefer the cross-reference stream ID and fall back to the trailer. A
            // linearized file takes its first ID from the first-page section.
            if (_version.MajorVersion == 1 && _version.MinorVersion >= 0 && _version.MinorVersion <= 4)
            {
                lastId = _trailerId;
                if (!_isLinearized) { firstId = lastId; hasEncrypt = _trailerHasEncrypt; } else { firstId = _firstPageTrailerId; hasEncrypt = _firstPageTrailerHasEncrypt; }
                if (_needsVersionCheckA) { ReportVersionEntry(StringTable.Get(-1438721093)); }
                if (_needsVersionCheckB) { ReportVersionEntry(StringTable.Get(-1438721032)); }
            }
            else
            {
                lastId = _xrefStreamId ?? _trailerId;
                if (!_isLinearized) { firstId = lastId; hasEncrypt = _xrefStreamHasEncrypt || _trailerHasEncrypt; } else { firstId = _firstPageXrefStreamId ?? _firstPageTrailerId; hasEncrypt = _firstPageXrefStreamHasEncrypt || _firstPageTrailerHasEncrypt; }
            }
            // Under any PDF/A part, a missing first ID and any encryption each raise a clause 1.3
            // error. A linearized file must also have a last ID that matches the first, checked by
            // native identity before Equals.
            if (IsPdfAPart2Or3 || IsPdfAPart1)
            {
                firstId = SanitizeNullResolved(Resolve(firstId, null));
                if (firstId == null) { AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, StringTable.Get(-1438721232)); }
                if (hasEncrypt) { AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, StringTable.Get(-1438721205)); }
                if (_isLinearized && firstId != null)
                {
                    lastId = SanitizeNullResolved(Resolve(lastId, null));
                    if (lastId == null) { AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, StringTable.Get(-1438721401)); }
                    else if (!Atom.NativeSame(firstId, lastId) && !firstId.Equals(lastId)) { AddClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_3 : PdfAClause.Part1_1_3, StringTable.Get(-1438721295)); }
                }
            }
        }
        /// <summary>
        /// isAbove reports whether spec exceeds the current level and version. A warning is also
        /// due under any PDF/A part, or when spec exceeds the highest known PDF version.
        /// </summary>
        private bool ShouldWarn(WebAlvetor.ABCpdf12.Internal.PdfValidation.PdfSpec spec, out bool isAbove)
        {
            isAbove = spec.Above(_level, _version);
            return isAbove || IsPdfAPart2Or3 || IsPdfAPart1 || spec.Above(PdfALevel.Pdf, PdfAObjectDefinitions.PdfVerMax);
        }

        /// <summary>
        /// Picks the message template from isAbove and from whether the feature is an entry.
        /// spec.ToString receives !isAbove to choose its wording.
        /// </summary>
        internal void AddWarningForUsing(WebAlvetor.ABCpdf12.Internal.PdfValidation.PdfSpec spec, string format, int id, string path, string feature, bool isEntry)
        {
            bool isAbove;
            if (!ShouldWarn(spec, out isAbove)) { return; }
            AddWarningFormat(format, id, path, FormatMessage(isAbove ? StringTable.Get(-1438726764) : StringTable.Get(-1438721416), isEntry ? StringTable.Get(-1438726737) : StringTable.Get(-1438726728), feature, spec.ToString(_level, !isAbove)));
        }

        /// <summary>
        /// Falls back to a default format when none is given; obj must be non-null because its ID
        /// is read.
        /// </summary>
        internal void AddTypeError(WebAlvetor.ABCpdf12.Internal.PdfValidation.ObjectDef def, string format, string path, PdfAClause clause, IndirectObject obj)
        {
            AddErrorFormat(clause, format ?? StringTable.Get(-1438726700), obj.ID, path, FormatMessage(StringTable.Get(-1438713839), def.TypeName));
        }

        /// <summary>
        /// Like AddWarningForUsing but with a single template per isAbove case and no entry choice.
        /// </summary>
        internal void AddWarningForContaining(WebAlvetor.ABCpdf12.Internal.PdfValidation.PdfSpec spec, string format, int id, string path, string feature)
        {
            bool isAbove;
            if (!ShouldWarn(spec, out isAbove)) { return; }
            AddWarningFormat(format, id, path, FormatMessage(isAbove ? StringTable.Get(-1438726685) : StringTable.Get(-1438726720), feature, spec.ToString(_level, !isAbove)));
        }

        internal static string GetFormat(string name)
        {
            return FormatMessage(StringTable.Get(-1438726864), name);
        }

        /// <summary>
        /// With a key, the key plus a fixed suffix fills the second slot; without one, that slot
        /// gets an empty string and a different lead text.
        /// </summary>
        internal static string GetEntryFormat(string format, string key)
        {
            if (key != null)
            {
                return FormatMessage(format, StringTable.Get(-1438934804), key + StringTable.Get(-1438726867), StringTable.Get(-1438726818));
            }
            return FormatMessage(format, StringTable.Get(-1438726844), string.Empty, StringTable.Get(-1438726818));
        }

        /// <summary>
        /// Sets format to the generic format for name and returns a separate message built from
        /// name.
        /// </summary>
        internal static string GetEntryFormat(out string format, string name)
        {
            format = GetFormat(name);
            return FormatMessage(StringTable.Get(-1438721761), name);
        }

        /// <summary>
        /// A null format builds both texts from name and fills format; otherwise format is reused
        /// with key and left unchanged.
        /// </summary>
        internal static string GetEntryFormat(ref string format, string key, string name)
        {
            if(format == null)
            {
                return GetEntryFormat(out format, name);
            }
            return GetEntryFormat(format, key);
        }

        /// <summary>
        /// Throws a PDFException unless the current licence is Pro.
        /// </summary>
        private static void CheckLicense()
        {
            if (!NSettings.LicenseIsPro())
            {
                throw PDFException.Create(StringTable.Get(-1438726796));
            }
        }

        private partial struct StringAtomBackingFrame : IAtomBacking
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private StringAtom _atom;
            public StringAtomBackingFrame(StringAtom atom) { this._atom = atom; }
        }

        /// <summary>
        /// Holds everything one format-item check needs: the validator, the format and item
        /// definitions, the atom and its original, the owning object, the flags, the context and
        /// the constraint list.
        /// </summary>
        private sealed class FormatItemCheck
        {
            private PdfAValidator _validator;
            private FormatItemDef _format;
            private WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef _def;
            private Atom _atom;
            private Atom _original;
            private ValidationObject _object;
            private WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemFlags _flags;
            private FormatContext _context;
            private List<WebAlvetor.ABCpdf12.Internal.PdfValidation.SignalConstraint> _constraints;
            public FormatItemCheck(PdfAValidator validator, ref FormatItemDef format, WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef def, Atom atom, Atom original, ValidationObject obj, WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemFlags flags, FormatContext context, List<WebAlvetor.ABCpdf12.Internal.PdfValidation.SignalConstraint> constraints)
            {
                _validator = validator;
                _format = format;
                _def = def;
                _atom = atom;
                _original = original;
                _object = obj;
                _flags = flags;
                _context = context;
                _constraints = constraints;
            }
        }

        /// <summary>
        /// Like FormatItemCheck but for checking a definition alone, so it carries no atoms, object
        /// or context.
        /// </summary>
        private sealed class FormatItemDefCheck
        {
            private PdfAValidator _validator;
            private FormatItemDef _format;
            private WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef _def;
            private WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemFlags _flags;
            private List<WebAlvetor.ABCpdf12.Internal.PdfValidation.SignalConstraint> _constraints;
            public FormatItemDefCheck(PdfAValidator validator, ref FormatItemDef format, WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef def, WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemFlags flags, List<WebAlvetor.ABCpdf12.Internal.PdfValidation.SignalConstraint> constraints)
            {
                _validator = validator;
                _format = format;
                _def = def;
                _flags = flags;
                _constraints = constraints;
            }
        }

        private partial struct NumAtomBackingFrame : IAtomBacking
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private NumAtom _atom;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IDictionary<double, WebAlvetor.ABCpdf12.Internal.PdfValidation.NumberDef.EnumDef> _enums;
            public NumAtomBackingFrame(NumAtom atom, IDictionary<double, WebAlvetor.ABCpdf12.Internal.PdfValidation.NumberDef.EnumDef> enums) { this._atom = atom; this._enums = enums; }
        }

        private partial struct NameAtomBackingFrame : IAtomBacking
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private NameAtom _atom;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IDictionary<string, WebAlvetor.ABCpdf12.Internal.PdfValidation.NameDef.EnumDef> _enums;
            public NameAtomBackingFrame(NameAtom atom, IDictionary<string, WebAlvetor.ABCpdf12.Internal.PdfValidation.NameDef.EnumDef> enums) { this._atom = atom; this._enums = enums; }
        }

        private partial struct AtomBackingFrame : IAtomBacking
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Atom _atom;
            public AtomBackingFrame(Atom atom) { this._atom = atom; }
        }

        /// <summary>
        /// Resolves definitions through the PDF/A object table and atoms through the validator.
        /// Inherited values come from the tree scope, and a null scope gives null; the extra
        /// outputs of the scope lookup are discarded.
        /// </summary>
        private sealed class TreeScopeResolver : WebAlvetor.ABCpdf12.Internal.PdfValidation.IResolver
        {
            private PdfAValidator _validator;
            private TreeScope _scope;
            public TreeScopeResolver(PdfAValidator validator, TreeScope scope) { _validator = validator; _scope = scope; }
            public WebAlvetor.ABCpdf12.Internal.PdfValidation.ObjectDef GetDef(PdfObjectType type) => PdfAObjectDefinitions.GetDef(type);
            public Atom Resolve(Atom name) => _validator.Resolve(name, null);
            public Atom GetInherited(string name)
            {
                if (_scope != null)
                {
                    return _scope.GetInherited(name, out IndirectObject obj, out string path, out ValidationObject vobj);
                }
                return null;
            }
        }

        /// <summary>
        /// Delegates bound once to the validator, so they are not rebuilt for each check.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        protected struct Cache
        {
            public readonly ManagedResourceManager.InvokeDelegate Invoke;
            public readonly ResolverBase.ResolveObjDelegate ResolveObj;
            public readonly List<WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef> DefList;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Atom _emptyResources;
            public Cache(PdfAValidator validator) { Invoke = new ManagedResourceManager.InvokeDelegate(validator.Invoke); ResolveObj = new ResolverBase.ResolveObjDelegate(validator.ResolveForResources); DefList = new List<WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef>(); _emptyResources = null; }
            /// <summary>
            /// Creates the empty dictionary on first read. Because Cache is a struct, the created
            /// value is kept only in the instance the getter runs on, and a copy creates its own.
            /// </summary>
            public Atom EmptyResources { get { if(_emptyResources == null) { _emptyResources = new DictAtom(); } return _emptyResources; } }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct DictBackingFrame
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _count;
        }

        /// <summary>
        /// Common checks a backing frame offers over its wrapped atom: emptiness, validity, message
        /// checks and a key check against a level and spec.
        /// </summary>
        private interface IAtomBacking
        {
            string Check();
            bool IsEmpty();
            bool IsValid();
            string Check(string format);
            bool Check(string key, PdfALevel level, WebAlvetor.ABCpdf12.Internal.PdfValidation.PdfSpec spec);
        }
    }
}
