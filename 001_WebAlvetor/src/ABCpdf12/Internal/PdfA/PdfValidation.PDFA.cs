/*
 * Defines the PDF/UA conformer, a base class that holds conformance flags as four 64-bit words,
 * and the resolvers that look up named page resources during validation. Flags are set through bit
 * masks fetched from NValidation per conformity name. IsNull tells whether any flag outside the
 * KeepDocModDate mask is set. The resolvers find a resource by type and name in a resources
 * dictionary. They cache each type's sub-dictionary and owner ID and defer to a parent resolver
 * when a type or name is missing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.ABCpdf12.Internal.Render;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
    internal sealed class PdfUAConformer : PdfAssociationConformer
    {
        /// <summary>
        /// FinishCreate runs first because it builds the delegate that InvokeDelegate returns. Each
        /// argument then switches on a related pair of conformity flags.
        /// </summary>
        public PdfUAConformer(Doc doc, bool hasDocXMP, bool hasFont) : base(doc)
        {
            FinishCreate();

            if (hasDocXMP)
            {
                SetFlag(PdfAConformityName.HasDocXMP, true);
                SetFlag(PdfAConformityName.DocXMPFromInfo, true);
            }
            if (hasFont)
            {
                SetFlag(PdfAConformityName.EmbedFont, true);
                SetFlag(PdfAConformityName.FontHasToUnicode, true);
            }
        }

        public override String GetIdentificationType()
        {
            return StringTable.Get(-1438727056);
        }
        /// <summary>
        /// Returns a fixed part value; this method, like the amendment, correction and conformance
        /// ones, sets spec to null.
        /// </summary>
        public override string GetIdentificationPart(out string spec)
        {
            spec = null;
            return StringTable.Get(-1438952737);
        }
        /// <summary>
        /// PDF/UA has no amendment, correction or conformance value here, so these return null.
        /// </summary>
        public override string GetIdentificationAmd(out string spec)
        {
            spec = null;
            return null;
        }
        public override string GetIdentificationCorr(out string spec)
        {
            spec = null;
            return null;
        }
        public override string GetIdentificationConformance(out string spec)
        {
            spec = null;
            return null;
        }
    }
    /// <summary>
    /// The KeepDocModDate masks are static, so they load once for all instances on the first IsNull
    /// that sees a set flag.
    /// </summary>
    internal abstract class PdfAssociationConformer : PdfConformer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool _masksLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static long _mask0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static long _mask1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static long _mask2;
        protected long _unmanagedFlags0;
        protected long _unmanagedFlags1;
        protected long _unmanagedFlags2;
        protected long _unmanagedFlags3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfAssociationConformer.VaryingVariables _variables;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _errors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _messages;

        public PdfAssociationConformer(Doc doc) : base(doc)
        {
        }
        public void FinishCreate()
        {
            this._variables = new PdfAssociationConformer.VaryingVariables(this);
        }
        public override long UnmanagedFlags0 => _unmanagedFlags0;
        public override long UnmanagedFlags1 => _unmanagedFlags1;
        public override long UnmanagedFlags2 => _unmanagedFlags2;
        public override long UnmanagedFlags3 => _unmanagedFlags3;

        public bool IsNull
        {
            get
            {
                if (!_masksLoaded)
                {
                    // All-zero flags count as empty without loading the masks.
                    if (_unmanagedFlags0 == 0 && _unmanagedFlags1 == 0 && _unmanagedFlags2 == 0 && _unmanagedFlags3 == 0)
                        { return true; }
                    long[] masks = new long[3];
                    int count = NValidation.GetConformityFlag(PdfAConformityName.KeepDocModDate, masks, masks.Length);
                    if (count > 0) { _mask0 = masks[0]; }
                    if (count > 1) { _mask1 = masks[1]; }
                    if (count > 2) { _mask2 = masks[2]; }
                    _masksLoaded = true;
                }
                // True when every set bit in words 0 to 2 lies inside the loaded masks and word 3
                // is zero. For example, word 0 equal to mask 0 with the rest zero gives true.
                return (_unmanagedFlags0 & ~_mask0) == 0 && (_unmanagedFlags1 & ~_mask1) == 0 && (_unmanagedFlags2 & ~_mask2) == 0 && (_unmanagedFlags3 & -1) == 0;
            }
        }

        /// <summary>
        /// Both lists must be assigned before ReportError or ReportMessage runs, because those
        /// calls add to them directly.
        /// </summary>
        public List<string> Errors { get => _errors; set => _errors = value; }
        public List<string> Messages { get => _messages; set => _messages = value; }

        /// <summary>
        /// Sets or clears the name's mask bits in as many words as NValidation returned, up to
        /// three. A count of 0 leaves all flags unchanged, and word 3 is never touched.
        /// </summary>
        public void SetFlag(PdfAConformityName name, bool value)
        {
            long[] masks = new long[3];
            int count = NValidation.GetConformityFlag(name, masks, masks.Length);
            if (count <= 0) { return; }
            if (value) { _unmanagedFlags0 |= masks[0]; }
            else { _unmanagedFlags0 &= ~masks[0]; }
            if (count <= 1) { return; }
            if (value) { _unmanagedFlags1 |= masks[1]; }
            else { _unmanagedFlags1 &= ~masks[1]; }
            if (count <= 2) { return; }
            if (value) { _unmanagedFlags2 |= masks[2]; }
            else { _unmanagedFlags2 &= ~masks[2]; }
        }
        /// <summary>
        /// Checks the licence on every read, and needs FinishCreate to have run first.
        /// </summary>
        public override ManagedResourceManager.InvokeDelegate InvokeDelegate { get { CheckLicense(); return _variables.Invoke; } }
        [StructLayout(LayoutKind.Auto)]
        private struct VaryingVariables
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly ManagedResourceManager.InvokeDelegate Invoke;
            public VaryingVariables(PdfConformer c) { Invoke = new ManagedResourceManager.InvokeDelegate(c.Invoke); }
        }
        private void AddError(string s) { _errors.Add(s); }
        private void AddMessage(string s) { _messages.Add(s); }
        public override void ReportError(string message) { AddError(message); }
        public override void ReportMessage(string message) { AddMessage(message); }
        private static void CheckLicense()
        {
            if(!NSettings.LicenseIsPro()) { throw PDFException.Create(StringTable.Get(-1438726925)); }
        }
    }
    internal abstract class ResolverBase : Render.ResourceResolver
    {
        private ResolveObjDelegate _resolveObj;

        public abstract int Id { get; }
        public abstract string Path { get; }
        public abstract DictAtom Resources { get; }
        protected ResolverBase(ResolveObjDelegate resolveObj)
        {
            this._resolveObj = resolveObj;
        }
        /// <summary>
        /// Switches to the resolver for obj's own resources. NewLocalResolver returns null when
        /// there is no parent, so ?? keeps this resolver instead. The reversal carries no tag, and
        /// UnsetIndependentObject does nothing.
        /// </summary>
        public override Render.ResourceResolver SetIndependentObject(IndirectObject obj, out IndependentObjectReversal reversal)
        {
            reversal = new IndependentObjectReversal(this, null);
            return NewLocalResolver(_resolveObj, obj, null) ?? this;
        }
        protected override void UnsetIndependentObject(object tag)
        {
        }
        protected override IndirectObject ResolveObject(ref Atom obj)
        {
            return ResolveObject(_resolveObj, ref obj);
        }
        /// <summary>
        /// Replaces obj with the resolved atom and returns its indirect object. When the delegate
        /// finds nothing, it returns null and obj holds the delegate's output.
        /// </summary>
        private static IndirectObject ResolveObject(ResolveObjDelegate resolveObj, ref Atom obj)
        {
            bool added = false;
            ValidationObject vobj = resolveObj(obj, out obj, ref added);
            if (vobj == null)
                { return null; }
            obj = vobj.Atom;
            return vobj.Object;
        }
        /// <summary>
        /// Reads one entry of the entity's dictionary. A non-dictionary entity or a null-resolved
        /// entry keeps parent. An empty or non-dictionary value gives parent, or an EmptyResolver
        /// for the entity when there is no parent. A direct dictionary is tagged with the entity's
        /// ID and the entry's key as path. An indirect one is tagged with its own object ID and no
        /// path.
        /// </summary>
        public static ResolverBase NewLocalResolver(ResolveObjDelegate resolveObj, IndirectObject entity, ResourceResolver parent)
        {
            DictAtom dict = entity.Atom as DictAtom;
            if (dict == null)
                { return parent; }

            Atom originalResources = dict[StringTable.Get(-1438950921)];
            IndirectObject objectResources = ResolveObject(resolveObj, ref originalResources);
            if (PdfValidator.IsNullResolved(originalResources))
                { return parent; }

            dict = originalResources as DictAtom;
            if (dict == null || dict.Count <= 0)
            {
                if (parent != null)
                    { return parent; }
                return new EmptyResolver(resolveObj, entity.ID);
            }

            if (objectResources == null)
                { return new ResourceResolver(resolveObj, dict, entity.ID, StringTable.Get(-1438950921), parent); }
            else
                { return new ResourceResolver(resolveObj, dict, objectResources.ID, null, parent); }
        }

        /// <summary>
        /// Resolves original into output and returns its validation object; addDependency is passed
        /// by reference so the callee can update it.
        /// </summary>
        public delegate ValidationObject ResolveObjDelegate(Atom original, out Atom output, ref bool addDependency);
    }
    internal sealed class ResourceResolver : ResolverBase
    {
        private ResourceResolver.IdResources _resources;
        /// <summary>
        /// Per resource type: the cached sub-dictionary and the ID and path that own it, indexed by
        /// the type's integer value.
        /// </summary>
        private ResourceResolver.IdResources[] _byType;
        private ResourceResolver _parent;

        public ResourceResolver(ResolveObjDelegate resolveObj, DictAtom dict, int id, string path, ResourceResolver parent) : base(resolveObj)
        {
            _resources.Dict = dict;
            _resources.Id = id;
            _resources.Path = path;
            this._parent = parent;
        }

        public override int Id => _resources.Id;
        public override string Path => _resources.Path;
        public override DictAtom Resources => _resources.Dict;

        /// <summary>
        /// Looks up nameStr under type, filling the per-type cache on the first request for each
        /// type.
        /// </summary>
        protected override Atom GetAtom(ResourceType type, string nameStr, out ResourcePath origin)
        {
            int typeID = (int)type;
            DictAtom subDict;
            if (_byType == null)
            {
                // The first call sizes the cache to at least 8 slots, or typeID + 1 if larger. For
                // example, type 10 gives 11 slots and type 3 gives 8. Later calls grow it by
                // copying into a larger array.
                _byType = new ResourceResolver.IdResources[Math.Max(8, typeID + 1)]; subDict = null;
            }
            else if (typeID >= _byType.Length)
            {
                ResourceResolver.IdResources[] newArr = new ResourceResolver.IdResources[typeID + 1];
                Array.Copy(_byType, newArr, _byType.Length);
                _byType = newArr; subDict = null;
            }
            else { subDict = _byType[typeID].Dict; }

            string typeName = null;
            if (subDict == null)
            {
                // A non-zero ID with no cached dictionary marks an earlier failed lookup for this
                // type. The call goes straight to the parent, or reports the owner with no
                // resource.
                if (_byType[typeID].Id != 0)
                {
                    if (_parent != null)
                        { return _parent.GetAtom(type, nameStr, out origin); }
                    origin = new ResourcePath(_byType[typeID].Id, _byType[typeID].Path, null);
                    return null;
                }

                typeName = ResourceTypeToString(type);
                Atom atomResTypes = _resources.Dict[typeName];
                IndirectObject indResTypes = ResolveObject(ref atomResTypes);
                subDict = atomResTypes as DictAtom;
                if (subDict == null)
                {
                    if (_parent != null)
                        { return _parent.GetAtom(type, nameStr, out origin); }
                    // Stores the owner ID and path as the failed-lookup marker, so later requests
                    // for this type skip the dictionary.
                    origin = new ResourcePath(_byType[typeID].Id = _resources.Id, _byType[typeID].Path = _resources.Path, null);
                    return null;
                }

                // An indirect sub-dictionary is credited to its own object; a direct one to the
                // resources owner and its path.
                if (indResTypes != null)
                { _byType[typeID].Id = indResTypes.ID; }
                else { _byType[typeID].Id = _resources.Id; _byType[typeID].Path = _resources.Path; }

                _byType[typeID].Dict = subDict;
            }

            Atom originalResource = subDict[nameStr];
            // A name absent here is looked up in the parent before being reported as missing.
            if (originalResource == null && _parent != null)
                { return _parent.GetAtom(type, nameStr, out origin); }

            int resID = _byType[typeID].Id;
            string resPath = _byType[typeID].Path;
            // The origin names the resource type only when the name was found. typeName is null
            // when the sub-dictionary came from the cache, so it is computed again.
            origin = new ResourcePath(resID, resPath, (originalResource == null) ? null : (typeName ?? ResourceTypeToString(type)));

            return originalResource;
        }
    }
}
