/*
 * Describes a page's Contents, which is either one stream or several streams read as one, together
 * with the page or pages using it and their resources. The constructor pulls the indirect objects
 * out of the validation objects. NewContentStream and NewResourceResolver then supply the parser's
 * input and resource lookup. The static AddPageId records owning pages both here and for
 * ContentStreamData.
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
		public ContentsData(IndirectObject container, ValidationObject[] vObjs, int pageId, IndirectObject pageResourceContainer, string pageResourcesPath, DictAtom pageResources)
		{
			Container = container;
			// vObjs must not be null; Objects is a parallel array in the same order.
			Objects = new IndirectObject[vObjs.Length];
			for (int i = 0; i < Objects.Length; i++)
				Objects[i] = vObjs[i].Object;
			VObjs = vObjs;
			PageId = pageId;
			PageIdList = null;
			// A null container gives 0, which later makes the resolver report Container's ID
			// instead.
			PageResourcesId = pageResourceContainer == null ? 0 : pageResourceContainer.ID;
			PageResourcesPath = pageResourcesPath;
			PageResources = pageResources;
		}
		public ContentStream NewContentStream(PdfAValidator validator, Action<IndirectObject> preMap)
		{
			ContentStream result;
			// Exactly one stream is wrapped directly. Zero or several go through the concatenated
			// stream, which receives preMap as HasDecompressed instead of having it called here.
			if (Objects.Length == 1)
			{
				var obj = Objects[0];
				var success = obj.GetStreamRawData(out var rawDataPtr, out var rawDataLength);
				preMap(obj);
				if (!success)
				{
					validator.ReportStreamRawDataFailure(obj);
					return null;
				}
				result = new ContentStreamData.UnmanagedContentStream(VObjs[0], rawDataPtr, rawDataLength);
			}
			else
			{
				result = new UnmanagedConcatenatedStream(Objects, VObjs) { HasDecompressed = preMap, };
			}
			result.Validator = validator;
			return result;
		}
		private sealed class UnmanagedConcatenatedStream : WebAlvetor.ABCpdf12.Internal.Render.UnmanagedConcatenatedStream, IValidationContentStream
		{
			ValidationObject[] mVObjs;
			public UnmanagedConcatenatedStream(IndirectObject[] objs, ValidationObject[] vObjs)
				: base(objs)
			{
				mVObjs = vObjs;
			}
			/// <summary>
			/// Gives the validation object for whichever part the concatenated reader is currently
			/// in.
			/// </summary>
			public ValidationObject CurrentValidationObject => mVObjs[CurrentObjectIndex];
		}
		public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj)
		{
			if (PageResources != null && PageResources.Count > 0)
				return new ResourceResolver(resolveObj, PageResources, PageResourcesId, PageResourcesPath, null);
			return new EmptyResolver(resolveObj, PageResourcesId != 0 ? PageResourcesId : Container.ID);
		}
		public bool AddPageId(int pageId)
		{
			return AddPageId(ref PageId, ref PageIdList, pageId);
		}
		/// <summary>
		/// Keeps the first page in firstPageId and creates the list only when a second distinct
		/// page arrives. It returns true only when the count grows from none to one or from one to
		/// two. From 0, adding 5 gives true; 5 again gives false; 7 gives list [5,7] and true; 9 is
		/// appended and gives false.
		/// </summary>
		internal static bool AddPageId(ref int firstPageId, ref List<int> pageIdList, int pageId)
		{
			if (firstPageId == pageId) return false;
			if (firstPageId == 0)
			{
				firstPageId = pageId;
				return true;
			}
			if (pageIdList == null)
			{
				pageIdList = new List<int>();
				pageIdList.Add(firstPageId);
				pageIdList.Add(pageId);
				return true;
			}
			else if (pageIdList.IndexOf(pageId) < 0)
			{
				pageIdList.Add(pageId);
			}
			return false;
		}
		public sealed class ValidationComparer
		{
			ContentsData mData;
			public ValidationComparer(ref ContentsData data)
			{
				mData = data;
			}
			public bool EqualTo(ContentsData other)
			{
				return Equal(mData, other);
			}
			public static bool Equal(ContentsData x, ContentsData y)
			{
				// The same array instance is equal outright. Otherwise the lengths and each native
				// pointer must match in order. Container and page IDs are not compared.
				if (!ReferenceEquals(x.Objects, y.Objects))
				{
					if (x.Objects == null || y.Objects == null || x.Objects.Length != y.Objects.Length)
						return false;
					for (int i = 0; i < x.Objects.Length; i++)
					{
						if (x.Objects[i].mIndirectObject != y.Objects[i].mIndirectObject)
							return false;
					}
				}
				return Atom.NativeSame(x.PageResources, y.PageResources);
			}
		}
	}
}
