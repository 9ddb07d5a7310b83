/*
 * Describes one content-like stream queued for validation: its definition, validation object,
 * owning pages, fallback resources and colour handling. NewContentStream wraps the stream's raw
 * bytes as parser input. NewResourceResolver picks where named resources are looked up, and it
 * never returns null. The nested comparer tests two entries for the same definition and native
 * object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct ContentStreamData
	{
		public DictDef Def;
		public ValidationObject VObj;
		public int PageId;
		public List<int> PageIdList;
		public int FallbackResourcesId;
		public string FallbackResourcesPath;
		public DictAtom FallbackResources;
		public PdfColorProcessing UseColor;
		public ContentStreamData(DictDef def, ValidationObject vObj, int pageId, int fallbackResourcesId, string fallbackResourcesPath, DictAtom fallbackResources, PdfColorProcessing useColor)
		{
			Def = def;
			VObj = vObj;
			PageId = pageId;
			PageIdList = null;
			FallbackResourcesId = fallbackResourcesId;
			FallbackResourcesPath = fallbackResourcesPath;
			FallbackResources = fallbackResources;
			UseColor = useColor;
		}
		public ContentStream NewContentStream(PdfAValidator validator, Action<IndirectObject> preMap)
		{
			// preMap receives the object whether or not raw data was obtained, and before any
			// failure is reported; on failure the caller gets null.
			var success = VObj.Object.GetStreamRawData(out var rawDataPtr, out var rawDataLength);
			preMap(VObj.Object);
			if (!success)
			{
				validator.ReportStreamRawDataFailure(VObj.Object);
				return null;
			}
			return new UnmanagedContentStream(VObj, rawDataPtr, rawDataLength) { Validator = validator };
		}
		internal sealed class UnmanagedContentStream : WebAlvetor.ABCpdf12.Internal.Render.UnmanagedContentStream, IValidationContentStream
		{
			ValidationObject mVObj;
			public UnmanagedContentStream(ValidationObject vObj, IntPtr rawData, uint rawDataLength)
				: base(vObj.Object, rawData, rawDataLength)
			{
				mVObj = vObj;
			}
			public ValidationObject CurrentValidationObject => mVObj;
		}
		public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj)
		{
			ResourceResolver forContentStreamFallbackResourcesResolver = null;
			switch (Def.Type)
			{
				case PdfObjectType.ContentStream:
				case PdfObjectType.FormXObject:
				case PdfObjectType.Type3GlyphDescription:
				case PdfObjectType.AlphaTransparencyGroupXObject:
				case PdfObjectType.LuminosityTransparencyGroupXObject:
					// A null FallbackResources makes the lifted comparison false, so null and
					// empty dictionaries are treated alike.
					if (FallbackResources?.Count > 0)
					{
						forContentStreamFallbackResourcesResolver = new ResourceResolver(
							resolveObj, FallbackResources, FallbackResourcesId, FallbackResourcesPath, null
						);
						// A plain content stream uses only the fallback resources. The other kinds
						// build a local resolver from the object itself, handing it the fallback
						// resolver, which may be null.
						if (Def.Type == PdfObjectType.ContentStream)
							return forContentStreamFallbackResourcesResolver;
					}
					var resolver = Def.Type == PdfObjectType.ContentStream ? null : ResolverBase.NewLocalResolver(
						resolveObj, VObj.Object, forContentStreamFallbackResourcesResolver
					);
					// When no resolver could be built, an EmptyResolver keyed by the stream's own
					// ID is used instead.
					return resolver ?? (ResolverBase)new EmptyResolver(resolveObj, VObj.Object.ID);
				case PdfObjectType.TilingPattern:
					// Tiling patterns resolve only through their own resources and ignore the
					// fallback resources.
					var patternResolver = ResolverBase.NewLocalResolver(resolveObj, VObj.Object, null);
					return patternResolver ?? (ResolverBase)new EmptyResolver(resolveObj, VObj.Object.ID);
			}
			// Any other type gets no resources. The ID reported is the fallback resources' ID if
			// nonzero, else the stream's own.
			return new EmptyResolver(resolveObj, FallbackResourcesId != 0 ? FallbackResourcesId : VObj.Object.ID);
		}
		public bool AddPageId(int pageId)
		{
			return ContentsData.AddPageId(ref PageId, ref PageIdList, pageId);
		}
		public sealed class ValidationComparer
		{
			ContentStreamData mData;
			/// <summary>
			/// Stores a copy of the struct, so later changes to the caller's entry do not affect
			/// comparisons.
			/// </summary>
			public ValidationComparer(ref ContentStreamData data)
			{
				mData = data;
			}
			public bool EqualTo(ContentStreamData other)
			{
				return
				(
					ReferenceEquals(mData.Def, other.Def) &&
					IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object) &&
					Atom.NativeSame(mData.FallbackResources, other.FallbackResources)
				);
			}
			/// <summary>
			/// Like EqualTo but ignoring fallback resources, so the same stream reached with
			/// different resources still matches.
			/// </summary>
			public bool StreamEqualTo(ContentStreamData other)
			{
				return (
					ReferenceEquals(mData.Def, other.Def) &&
					IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object)
				);
			}
		}
	}
}
