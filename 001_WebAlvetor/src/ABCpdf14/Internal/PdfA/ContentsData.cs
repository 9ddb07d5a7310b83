/*
 * Describes the contents of one page: one or more stream objects, the validation objects for them,
 * the page ids that use them and the page's resources. The constructor builds Objects from the
 * validation objects in the same order. The concatenated stream depends on that order when it maps
 * its current position back to a validation object. NewContentStream decompresses a single stream
 * at once but leaves several to a concatenated stream. NewResourceResolver picks the page
 * resources or an empty resolver. The static AddPageId holds the page-tracking rules that
 * ContentStreamData also uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct ContentsData
{
    public IndirectObject Container;
    public IndirectObject[] Objects;
    public ValidationObject[] VObjs;
    public int PageId;
    public List<int> PageIdList;
    public int PageResourcesId;
    public string PageResourcesPath;
    public DictAtom PageResources;

    public ContentsData(IndirectObject container, ValidationObject[] vobjList, int pageId, IndirectObject pageResourcesObj, string pageResourcesPath, DictAtom pageResources)
    {
        Container = container;
        // Objects[i] is always vobjList[i].Object, which keeps the two arrays index-aligned.
        Objects = new IndirectObject[vobjList.Length];
        for (int i = 0; i < Objects.Length; ++i)
            Objects[i] = vobjList[i].Object;
        VObjs = vobjList;
        PageId = pageId;
        PageIdList = null;
        // Zero stands for no resources object. NewResourceResolver then uses the container's id
        // instead.
        PageResourcesId = pageResourcesObj == null ? 0 : pageResourcesObj.ID;
        PageResourcesPath = pageResourcesPath;
        PageResources = pageResources;
    }

    [SuppressMessage("Style", "IDE0270:Use coalesce expression", Justification = "<Pending>")]
    public ContentStream NewContentStream(PdfAValidator validator, Func<bool?, IndirectObject, DecompressedStream, DecompressedStream> getOrHasDecompressed)
    {
        ContentStream stream;
        // Any count other than one, zero included, goes through the concatenated stream.
        // Decompression there is left to the delegate it is given.
        if (Objects.Length != 1)
            stream = new UnmanagedConcatenatedStream(Objects, VObjs) { GetOrHasDecompressed = getOrHasDecompressed };
        else
        {
            IndirectObject obj = Objects[0];
            // A single stream is decompressed now. If that fails it is reported, and no stream is
            // returned.
            DecompressedStream decompressed = getOrHasDecompressed(false, obj, null);
            if (decompressed == null)
            {
                validator.ReportStreamRawDataFailure(obj);
                return null;
            }
            stream = new ContentStreamData.UnmanagedContentStream(VObjs[0], decompressed.Data, decompressed.Size);
        }
        stream.Validator = validator;
        return stream;
    }

    [SuppressMessage("Style", "IDE0270:Use coalesce expression", Justification = "<Pending>")]
    public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj)
        => (PageResources != null && PageResources.Count > 0) ? new ResourceResolver(resolveObj, PageResources, PageResourcesId, PageResourcesPath) : new EmptyResolver(resolveObj, (PageResourcesId != 0) ? PageResourcesId : Container.ID);

    public bool AddPageId(int v)
        => AddPageId(ref PageId, ref PageIdList, v);

    /// <summary>
    /// Returns true only when the set of pages grows from none to one or from one to two, and false
    /// otherwise, even when the list gains a new id. Trace: id 0, add 5 gives id 5 and true. Add 5
    /// again gives false. Add 7 creates [5, 7] and gives true. Add 9 makes [5, 7, 9] and gives
    /// false. Adding 0 while id is still 0 returns false at the first test.
    /// </summary>
    internal static bool AddPageId(ref int id, ref List<int> list, int v)
    {
        if (id == v)
            return false;
        if (id == 0)
        {
            id = v;
            return true;
        }

        if (list == null)
        {
            list = new List<int>();
            list.Add(id);
            list.Add(v);
            return true;
        }

        // Keeps the list free of duplicates by a linear search.
        if (list.IndexOf(v) < 0)
            list.Add(v);
        return false;
    }

    private sealed class UnmanagedConcatenatedStream : WebAlvetor.ABCpdf14.Internal.Render.UnmanagedConcatenatedStream, IValidationContentStream
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationObject[] mValidationObjects;

        public UnmanagedConcatenatedStream(IndirectObject[] objs, ValidationObject[] vObjArr)
            : base(objs) => mValidationObjects = vObjArr;

        public ValidationObject CurrentValidationObject
            => mValidationObjects[CurrentObjectIndex];
    }

    public sealed class ValidationComparer
    {
        private ContentsData mData;

        public ValidationComparer(ref ContentsData v)
            => mData = v;

        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "<Pending>")]
        public bool EqualTo(ContentsData v)
            => Equal(mData, v);

        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "<Pending>")]
        public static bool Equal(ContentsData v0, ContentsData v1)
        {
            // The same array instance, or both null, skips the element checks.
            if (v0.Objects != v1.Objects)
            {
                if (v0.Objects == null || v1.Objects == null || v0.Objects.Length != v1.Objects.Length)
                    return false;
                for (int i = 0; i < v0.Objects.Length; ++i)
                {
                    // Elements are compared by their native handle, not by wrapper identity.
                    // Container and page ids are not part of equality.
                    if (v0.Objects[i].mIndirectObject != v1.Objects[i].mIndirectObject)
                        return false;
                }
            }
            return Atom.NativeSame(v0.PageResources, v1.PageResources);
        }
    }
}
