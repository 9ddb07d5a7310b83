/*
 * Holds what is needed to check one content-carrying stream: its definition, its validation
 * object, the page or pages that use it, fallback resources and a colour setting. A validator
 * calls NewContentStream to get decompressed data wrapped as a stream that knows its validation
 * object. It calls NewResourceResolver to pick where resource names are looked up. The nested
 * comparer tells whether two entries describe the same stream, and whether they also share the
 * same fallback resources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct ContentStreamData
{
    public DictDef Def;
    public ValidationObject VObj;
    public int PageId;
    /// <summary>
    /// Null while at most one distinct page id is known. Once a second distinct id arrives it holds
    /// every distinct id, starting with PageId.
    /// </summary>
    public List<int> PageIdList;
    /// <summary>
    /// Zero means there is no fallback resources object. The default branch of NewResourceResolver
    /// then falls back to the stream's own object id.
    /// </summary>
    public int FallbackResourcesId;
    public string FallbackResourcesPath;
    public DictAtom FallbackResources;
    public PdfColorProcessing UseColor;

    public ContentStreamData(DictDef def, ValidationObject vobj, int pageId, int fallbackResourcesId, string fallbackResourcesPath, DictAtom fallbackResources, PdfColorProcessing useColor)
    {
        Def = def;
        VObj = vobj;
        PageId = pageId;
        PageIdList = null;
        FallbackResourcesId = fallbackResourcesId;
        FallbackResourcesPath = fallbackResourcesPath;
        FallbackResources = fallbackResources;
        UseColor = useColor;
    }

    public ContentStream NewContentStream(PdfAValidator validator, Func<bool?, IndirectObject, DecompressedStream, DecompressedStream> getOrHasDecompressed)
    {
        // The delegate is called with a false flag and no existing stream. A null result means the
        // data could not be decompressed.
        DecompressedStream decompressed = getOrHasDecompressed(false, VObj.Object, null);
        if (decompressed == null)
        {
            // The failure is reported against the stream's object, and the caller gets null
            // instead of a stream.
            validator.ReportStreamRawDataFailure(VObj.Object);
            return null;
        }
        return new UnmanagedContentStream(VObj, decompressed.Data, decompressed.Size)
        {
            Validator = validator
        };
    }

    [SuppressMessage("Style", "IDE0270:Use coalesce expression", Justification = "<Pending>")]
    public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj)
    {
        ResourceResolver res = null;
        switch (Def.Type)
        {
            case PdfObjectType.ContentStream:
            case PdfObjectType.FormXObject:
            case PdfObjectType.Type3GlyphDescription:
            case PdfObjectType.AlphaTransparencyGroupXObject:
            case PdfObjectType.LuminosityTransparencyGroupXObject:
                // An empty fallback dictionary counts as absent, so no ResourceResolver is built
                // for it.
                if (FallbackResources != null && FallbackResources.Count > 0)
                {
                    res = new ResourceResolver(resolveObj, FallbackResources, FallbackResourcesId, FallbackResourcesPath);
                    // A page content stream has no local resources, so the fallback resolver is
                    // the answer.
                    if (Def.Type == PdfObjectType.ContentStream)
                        return res;
                }
                // Other kinds look for their own resources and pass the fallback resolver, or
                // null, along. If NewLocalResolver yields null, an EmptyResolver is returned even
                // when a fallback resolver was built.
                ResolverBase localRes = Def.Type == PdfObjectType.ContentStream ? null : ResolverBase.NewLocalResolver(resolveObj, VObj.Object, res);
                return localRes ?? new EmptyResolver(resolveObj, VObj.Object.ID);
            // A tiling pattern only ever looks at its own resources and never uses the fallback
            // dictionary.
            case PdfObjectType.TilingPattern:
                return ResolverBase.NewLocalResolver(resolveObj, VObj.Object, null) ?? new EmptyResolver(resolveObj, VObj.Object.ID);
            default:
                // For example, with FallbackResourcesId 12 the empty resolver reports id 12; with
                // 0 it reports the stream object's id.
                return new EmptyResolver(resolveObj, (FallbackResourcesId != 0) ? FallbackResourcesId : VObj.Object.ID);
        }
    }

    /// <summary>
    /// Uses the same rules as ContentsData.AddPageId on this entry's PageId and PageIdList.
    /// </summary>
    public bool AddPageId(int v)
        => ContentsData.AddPageId(ref PageId, ref PageIdList, v);

    internal sealed class UnmanagedContentStream : WebAlvetor.ABCpdf14.Internal.Render.UnmanagedContentStream, IValidationContentStream
    {
        private ValidationObject mCurrentValidationObject;

        public UnmanagedContentStream(ValidationObject vobj, IntPtr data, uint length)
            : base(vobj.Object, data, length)
            => mCurrentValidationObject = vobj;

        /// <summary>
        /// Fixed for the whole stream, because there is only ever one underlying object.
        /// </summary>
        public ValidationObject CurrentValidationObject
            => mCurrentValidationObject;
    }

    public sealed class ValidationComparer
    {
        private ContentStreamData mData;

        /// <summary>
        /// The struct is copied into the comparer, so later changes to the caller's entry are not
        /// seen.
        /// </summary>
        public ValidationComparer(ref ContentStreamData v)
            => mData = v;

        /// <summary>
        /// Same means the same definition instance, the same native stream object and the same
        /// native fallback resources dictionary.
        /// </summary>
        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "<Pending>")]
        public bool EqualTo(ContentStreamData v)
            => ReferenceEquals(mData.Def, v.Def)
            && IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object)
            && Atom.NativeSame(mData.FallbackResources, v.FallbackResources);

        /// <summary>
        /// Like EqualTo but ignores the fallback resources, so one stream reached with different
        /// resources still matches.
        /// </summary>
        public bool StreamEqualTo(ContentStreamData v)
            => ReferenceEquals(mData.Def, v.Def)
            && IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object);
    }
}
