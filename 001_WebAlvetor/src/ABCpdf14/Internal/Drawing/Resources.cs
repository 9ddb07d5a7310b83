/*
 * Maps images (by UniqueID) and brushes to ResourceInfo records. Each record holds an int ID and
 * two per-owner dictionaries of image and pattern strings. AddResource registers a key the first
 * time it is seen and returns the stored record on later calls. FindResource only looks up,
 * returning null when the key is absent. ClearImages drops one owner's entries from every image
 * record but keeps the records themselves.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed class Resources
	{
		public readonly Doc Doc;

		public SortedDictionary<Canvas.AlphaConstruct, int> FillAlphaMap;
		public SortedDictionary<Canvas.AlphaConstruct, int> StrokeAlphaMap;

		public Dictionary<NFont, Canvas.FontUse> FontUseMap = new Dictionary<NFont, Canvas.FontUse>();

		private Dictionary<UniqueID, ResourceInfo> imageResources = new Dictionary<UniqueID, ResourceInfo>();

		private Dictionary<BrushV, ResourceInfo> brushResources = new Dictionary<BrushV, ResourceInfo>();

		private Resources()
		{
		}

		public Resources(Doc doc)
		{
			Doc = doc;
		}

		/// <summary>
		/// The id is used only when the image is new. A later call with a different id returns the
		/// first record with its original ID.
		/// </summary>
		public ResourceInfo AddResource(UniqueID image, int id)
		{
			ResourceInfo resourceInfo = null;
			imageResources.TryGetValue(image, out resourceInfo);
			if (resourceInfo == null)
			{
				resourceInfo = new ResourceInfo(id);
				imageResources[image] = resourceInfo;
			}
			return resourceInfo;
		}

		/// <summary>
		/// Same first-wins rule as the image overload, kept in a separate map keyed by the brush
		/// object.
		/// </summary>
		public ResourceInfo AddResource(BrushV brush, int id)
		{
			ResourceInfo resourceInfo = null;
			brushResources.TryGetValue(brush, out resourceInfo);
			if (resourceInfo == null)
			{
				resourceInfo = new ResourceInfo(id);
				brushResources[brush] = resourceInfo;
			}
			return resourceInfo;
		}

		public ResourceInfo FindResource(UniqueID image)
		{
			ResourceInfo value = null;
			imageResources.TryGetValue(image, out value);
			return value;
		}

		public ResourceInfo FindResource(BrushV brush)
		{
			ResourceInfo value = null;
			brushResources.TryGetValue(brush, out value);
			return value;
		}

		/// <summary>
		/// Only image records are touched; brush records keep their owner entries. Removing an
		/// owner that is not present does nothing.
		/// </summary>
		public void ClearImages(int owner)
		{
			foreach (ResourceInfo value in imageResources.Values)
			{
				value.Images.Remove(owner);
				value.Patterns.Remove(owner);
			}
		}

		public class ResourceInfo
		{
			public int ID;

			/// <summary>
			/// Keyed by owner int, the same key ClearImages removes by.
			/// </summary>
			public Dictionary<int, string> Images = new Dictionary<int, string>();

			public Dictionary<int, string> Patterns = new Dictionary<int, string>();

			public ResourceInfo(int id)
			{
				ID = id;
			}
		}
	}
}
