using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// A visible page within the document.
	/// </summary>
	[Category("Component"), Description("A visible page within the document.")]
	public class Page : IndirectObject
	{
		//
		#region Defaults
		//

		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{}

		//
		#endregion
		//
		#region Public Properties
		//

		/// <summary>
		/// The parent of this page.
		/// </summary>
		[Category("Settings"), Description("The parent of this page.")]
		public Pages Parent
		{
			get
			{
				// Returns null for a page outside an object soup, or when the Parent ID does not
				// resolve to a Pages node.
				return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
			}
		}

		/// <summary>
		/// The number of degrees to rotate the page before display. Should be a multiple of 90.
		/// </summary>
		[Category("Settings"), Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
			}
			set
			{
				// The value is stored as given, with no check for a multiple of 90.
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The page number (one is the first page).
		/// </summary>
		[Category("Settings"), Description("The page number (one is the first page).")]
		public int PageNumber
		{
			get
			{
				var doc = Doc;
				if (doc == null)
					return 0;

				// Returns 0 for a page that is not attached to a document.
				return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID));
			}
		}

		//
		#endregion
		//
		#region Public Member Functions
		//

		/// <summary>
		/// Gets all the named separations referenced by the page.
		/// </summary>
		[Category("Settings"), Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations()
		{
			string text = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(text, ",");
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		[Category("Settings"), Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers()
		{
			string text = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(text), mObjects);
		}

		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		[Category("Settings"), Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations()
		{
			string text = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(text), mObjects);
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		[Category("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			int[] dummy;
			Recolor(newSpace, convertAnnotations, false, out dummy);
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		[Category("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			int[] ids;
			Recolor(newSpace, convertAnnotations, true, out ids);
			recoloredPixMaps = PixMap.MakeArray(ids, mObjects);
		}

		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
		{
			if (mObjects == null)
				throw PDFException.Create(kCannotModifyMuSoup);

			int intsoup_id;
			// A colour space not yet in this soup is added first, so the native recolor always
			// receives an ID that is valid in this soup.
			if (!mObjects.Contains(newSpace))
				intsoup_id = mObjects.Add(newSpace);
			else
				intsoup_id = newSpace.ID;

			var flags = ABCpdf14.Operations.RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			var parms = ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string res_str = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, intsoup_id, flags, parms);
			GC.KeepAlive(this);

			// Null unless IDs were requested and the native call returned a result string.
			recoloredPixMapIDs = (res_str != null && getRecoloredPixMapIDs) ? Utilities.StringToIntArray(res_str) : null;
		}

		/// <summary>
		/// Replaces the content stream of a page containing text to one containing glyph outlines.
		/// </summary>
		[Category("Operation"), Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText()
		{
			if (mObjects == null)
				throw PDFException.Create(kCannotModifyMuSoup);

			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
			GC.KeepAlive(this);
		}

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}
		#endregion
	}

	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[Category("Component"), Description("A Pages node within the document.")]
	public class Pages : IndirectObject
	{
		//
		#region Defaults
		//

		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{}

		//
		#endregion
		//
		#region Public Properties
		//

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[Category("Settings"), Description("The parent of this node.")]
		public Pages Parent
		{
			get
			{
				return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
			}
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[Category("Settings"), Description("The number of visible pages under this node.")]
		public int Count
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0));
			}
		}

		//
		#endregion
		//
		#region Public Member Functions
		//

		/// <summary>
		/// Gets all the visible Page objects under this node.
		/// </summary>
		[Category("Settings"), Description("Gets all the visible Page objects under this node.")]
		public Page[] GetPageArray()
		{
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		//
		#endregion
		//
		#region Internal Functions
		//

		internal List<Page> GetDescendantPageList()
		{
			var list = new List<Page>();
			var chain = new List<int>();
			GetDescendantPageList(list, chain);
			return list;
		}

		void GetDescendantPageList(List<Page> list, List<int> chain)
		{
			if (mObjects == null) return;
			var id = ID;
			// The chain records every node already visited. A cyclic or shared page tree therefore
			// stops instead of recursing forever, and each node is expanded at most once.
			if (chain.LastIndexOf(id) >= 0) return;
			chain.Add(id);
			var kids = GetKidIDArray();

			if (kids == null)
				return;
			for (var i = 0; i < kids.Length; i++)
				if (kids[i] != id)
				{
					var indObject = mObjects[kids[i]];
					var page = indObject as Page;
					if (page != null)
						list.Add(page);
					else
					{
						var pages = indObject as Pages;
						// Kids that are neither a Page nor a Pages node are ignored.
						if (pages != null)
							pages.GetDescendantPageList(list, chain);
					}
				}
		}

		internal int[] GetKidIDArray()
		{
			string text = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(text);
		}

		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			foreach (var page in GetDescendantPageList())
				page.Recolor(newSpace, convertAnnotations);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			var ids = new List<int>();
			foreach (var page in GetDescendantPageList())
			{
				int[] dummy;
				// Each page reports the image IDs it recolored. A page returning no result string
				// gives a null array, which is skipped.
				page.Recolor(newSpace, convertAnnotations, true, out dummy);
				if (dummy != null)
					ids.AddRange(dummy);
			}

			var array = ids.ToArray();

			ids.Clear();
			// Images shared by several pages appear more than once, so the IDs are sorted and
			// duplicates dropped. For example, {7,3,7} becomes {3,7}. With one or zero IDs nothing
			// needs removing.
			if (array.Length > 1)
			{
				Array.Sort(array);
				var last = array[0];
				ids.Add(last);
				for (var i = 1; i < array.Length; i++)
					if (array[i] != last)
					{
						last = array[i];
						ids.Add(last);
					}
				array = ids.ToArray();
				ids.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(array, mObjects);
		}
		#endregion
	}

	/// <summary>
	/// A bitmap based image.
	/// </summary>
	[Category("Component"), Description("A bitmap based image.")]
	public class PixMap : StreamObject
	{
		//
		#region Defaults
		//

		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{}

		NPixMap NativePixMap()
		{
			// A new native view over the same stream object is created on each access. Every
			// property reads current data and nothing is cached.
			return new NPixMap(mStreamObj);
		}

		//
		#endregion
		//
		#region Public Properties
		//

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the image in pixels.")]
		public int Width
		{
			get { return XUtils.KeepAlive(this, NativePixMap().Width); }
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[Category("Settings"), Description("The height of the image in pixels.")]
		public int Height
		{
			get { return XUtils.KeepAlive(this, NativePixMap().Height); }
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[Category("Settings"), Description("The number of color components for each pixel.")]
		public int Components
		{
			get { return XUtils.KeepAlive(this, NativePixMap().Components); }
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[Category("Settings"), Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
			get { return XUtils.KeepAlive(this, NativePixMap().BitsPerComponent); }
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[Category("Settings"), Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType
		{
			get { return (ColorSpaceType) XUtils.KeepAlive(this, NativePixMap().ColorSpaceType); }
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[Category("Settings"), Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace
		{
			get
			{
				return mObjects != null ? mObjects[XUtils.KeepAlive(this, NativePixMap().ColorSpaceID)] as ColorSpace : null;
			}
			set
			{
				// Setting the colour space it already has is a no-op, before any orphan or
				// component check runs.
				if (Object.Equals(value, ColorSpace)) return;
				if (mObjects == null)
					throw PDFException.Create(kCannotChangeReferenceOrphan);
				int intsoup_id;
				// The colour space is added to this soup before the component check. A mismatch
				// throws after the add has already happened.
				if (!mObjects.Contains(value))
					intsoup_id = mObjects.Add(value);
				else
					intsoup_id = value.ID;
				// The new colour space must have as many components per pixel as the image data.
				// For example, a 3-component image cannot take a 4-component space.
				if (value.Components != Components)
					throw PDFException.Create(kBadImageColorSpace);
				NativePixMap().SetColorSpaceID(intsoup_id);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[Category("Settings"), Description("Whether this image is a one bit image mask.")]
		public bool ImageMask
		{
			get { return XUtils.KeepAlive(this, NativePixMap().ImageMask); }
		}

		//
		#endregion
		//
		#region Public Member Functions
		//

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			NativePixMap().SetAlpha(alpha);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		[Category("Settings"), Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			NativePixMap().SetChromakey(chromakey);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		[Category("Settings"), Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			NativePixMap().ToGrayscale();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[Category("Settings"), Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if (mObjects == null) throw PDFException.Create(kImageMustBeInDoc); NativePixMap().Realize(Doc.mDoc);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			if (mObjects == null)
				throw PDFException.Create(kImageMustBeInDoc);

			// A rendering intent of -1 means no explicit intent was given, as opposed to the
			// overload below.
			ObjectUtils.Recolor(NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			if (mObjects == null)
				throw PDFException.Create(kImageMustBeInDoc);

			ObjectUtils.Recolor(NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int) intent, false);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		void Vectorize(bool aType)
		{
			// Private, and only reachable from inside this class.
			if (mObjects == null) throw PDFException.Create(kImageMustBeInDoc); NativePixMap().Vectorize(Doc.mDoc, aType);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		[Category("Settings"), Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if (mObjects == null)
				throw PDFException.Create(kImageMustBeInDoc);

			NativePixMap().Resample(Doc.mDoc, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			// Interpolation.Auto is used when the caller gives no interpolation mode.
			Resize(width, height, Interpolation.Auto);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			if (mObjects == null)
				throw PDFException.Create(kImageMustBeInDoc);

			NativePixMap().Resize(Doc.mDoc, width, height, (int) interpolation, false);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG compresses the image.
		/// </summary>
		[Category("Settings"), Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			NativePixMap().CompressJpeg(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// CCITT compresses the image.
		/// </summary>
		[Category("Settings"), Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			NativePixMap().CompressCcitt();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		[Category("Settings"), Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			NativePixMap().CompressJpx(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JBIG2 compresses the image.
		/// </summary>
		[Category("Settings"), Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			NativePixMap().CompressJbig2();
			GC.KeepAlive(this);
		}

		//
		#endregion
		//
		#region Internal Functions
		//

		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
		}
		#endregion
	}
}
