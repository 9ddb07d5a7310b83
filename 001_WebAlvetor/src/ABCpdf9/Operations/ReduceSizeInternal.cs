/*
 * Shrinks a document in place, running up to three passes chosen by the owning operation's
 * switches: images are resized and recompressed, fonts are unembedded or swapped for installed
 * ones, and uncompressed or ASCII-encoded streams are Flate-compressed. For images, a handler
 * first sees each one through the operation's processing event and may cancel it. One
 * resize-and-compress task is then built per image and per mask, with each mask sized to at least
 * the images that use it. The tasks then run, and a processed event reports each result. Fonts get
 * the same processing/processed event pair, and a sorted ID set filled during complex-font
 * unembedding picks the pages invalidated at the end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf9;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations;

internal sealed class ReduceSizeInternal
{
	/// <summary>
	/// Holds the target pixel size, compression and quality for one PixMap. Nothing in the image
	/// changes until Compress is called, so OnCompress can still widen Width and Height after
	/// creation when a mask is shared.
	/// </summary>
	internal sealed class ImageCompressionTask
	{
		public int Width;

		public int Height;

		public PixMap PixMap;

		public CompressionType Compression;

		/// <summary>
		/// Passed to PixMap.Resample before lossless recompression when above zero. Monochrome and
		/// mask tasks use 1, other tasks use 0 for no resampling, and the JPEG and JPX paths ignore
		/// it.
		/// </summary>
		public int Resample;

		/// <summary>
		/// Quality handed to JPEG or JPX encoding; every constructor overwrites the 75 default, and
		/// the lossless targets ignore it.
		/// </summary>
		public int ImageQuality = 75;

		public ImageCompressionTask(PixMap pixMap, int width, int height, CompressionType targetCompression, int targetQuality, int resample)
		{
			Width = width;
			Height = height;
			PixMap = pixMap;
			Compression = targetCompression;
			ImageQuality = targetQuality;
			Resample = resample;
		}

		public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample)
		{
			Width = pixMap.Width;
			Height = pixMap.Height;
			PixMap = pixMap;
			Compression = targetCompression;
			ImageQuality = targetQuality;
			Resample = resample;
		}

		/// <summary>
		/// Scales each side by targetDpi over the image's lowest drawn DPI, but only when that
		/// makes the side smaller and leaves at least 4 pixels. Example: width 1000 at 300 dpi with
		/// target 150 gives 1000*150/300 = 500. Width 10 at 300 dpi with target 72 gives 2.4,
		/// truncated to 2, which is under 4, so 10 is kept.
		/// </summary>
		public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample)
		{
			Width = pixMap.Width;
			if (Width > 4 && targetDpi < dpiX)
			{
				double num = (double)Width * targetDpi / dpiX;
				if (num < (double)Width && (int)num >= 4)
				{
					Width = (int)num;
				}
			}
			Height = pixMap.Height;
			if (Height > 4 && targetDpi < dpiY)
			{
				double num2 = (double)Height * targetDpi / dpiY;
				if (num2 < (double)Height && (int)num2 >= 4)
				{
					Height = (int)num2;
				}
			}
			PixMap = pixMap;
			Compression = targetCompression;
			ImageQuality = targetQuality;
			Resample = resample;
		}

		/// <summary>
		/// Resizes first when the task size differs from the PixMap, then decompresses and
		/// recompresses to the target. Lossless targets are skipped when the image already has
		/// exactly that one filter. JPEG and JPX are redone below quality 100 even when already in
		/// that format, so the image is re-encoded at the requested quality. Lzw leaves the data as
		/// it is.
		/// </summary>
		public void Compress()
		{
			if (PixMap.Width != Width || PixMap.Height != Height)
			{
				PixMap.Resize(Width, Height);
			}
			CompressionType[] compressions = PixMap.Compressions;
			// True only for a single filter equal to the target; a chain of several filters counts
			// as different and forces recompression.
			bool isSameCompression = compressions.Length == 1 && compressions[0] == Compression;
			switch (Compression)
			{
			case CompressionType.RunLength:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressRunLength();
				}
				break;
			case CompressionType.Jbig2:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressJbig2();
				}
				break;
			case CompressionType.Lzw:
				break;
			case CompressionType.Ascii85:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressAscii85();
				}
				break;
			case CompressionType.AsciiHex:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressAsciiHex();
				}
				break;
			case CompressionType.Flate:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressFlate();
				}
				break;
			case CompressionType.Ccitt:
				if (!isSameCompression)
				{
					PixMap.Decompress();
					if (Resample > 0)
					{
						PixMap.Resample(Resample);
					}
					PixMap.CompressCcitt();
				}
				break;
			case CompressionType.Jpeg:
				if (!isSameCompression || ImageQuality < 100)
				{
					PixMap.Decompress();
					PixMap.CompressJpeg(ImageQuality);
				}
				break;
			case CompressionType.Jpx:
				if (!isSameCompression || ImageQuality < 100)
				{
					PixMap.Decompress();
					PixMap.CompressJpx(ImageQuality);
				}
				break;
			}
		}
	}

	private ReduceSizeOperation operation;

	public ReduceSizeInternal(ReduceSizeOperation op)
	{
		operation = op;
	}

	/// <summary>
	/// The stream pass runs after the image and font passes, so it also covers any stream they
	/// leave unfiltered or ASCII-encoded. Page invalidation comes last and uses the IDs gathered
	/// during complex-font unembedding.
	/// </summary>
	public void Compact()
	{
		// Filled only by CompactComplexFonts; when complex fonts are not unembedded it stays empty
		// and no page is invalidated.
		SortedDictionary<int, bool> sortedDictionary = new SortedDictionary<int, bool>();
		if (operation.CompressImages)
		{
			CompactImages();
		}
		if (operation.UnembedSimpleFonts || operation.UnembedComplexFonts)
		{
			// Fetched once from the catalog and shared by both font passes.
			FontObject[] fonts = operation.PageContents.Doc.ObjectSoup.Catalog.GetFonts();
			if (operation.UnembedSimpleFonts)
			{
				CompactSimpleFonts(fonts);
			}
			if (operation.UnembedComplexFonts)
			{
				CompactComplexFonts(fonts, sortedDictionary);
			}
		}
		if (operation.CompressStreams)
		{
			CompactStreams();
		}
		Invalidate(sortedDictionary);
	}

	/// <summary>
	/// The accepted map links the steps: built from the handler's answers, it is then read both
	/// while sizing matte groups and when choosing which tasks to run.
	/// </summary>
	private void CompactImages()
	{
		ImageOperation imageOperation = new ImageOperation(operation.PageContents.Doc);
		imageOperation.PageContents = operation.PageContents;
		ICollection<ImageProperties> imageProperties = imageOperation.GetImageProperties();
		IDictionary<int, ProcessingObjectEventArgs> accepted = OnProcessingObject(imageOperation, imageProperties);
		IDictionary<int, ImageCompressionTask> tasks = OnCompress(imageOperation, imageProperties, accepted);
		OnCompress(tasks, accepted);
	}

	/// <summary>
	/// Records one entry per image ID: the event args if the handler let the image through, or null
	/// if it set Cancel. A null entry means cancelled, while an absent ID, such as a mask not
	/// listed as an image, means no handler was asked.
	/// </summary>
	private IDictionary<int, ProcessingObjectEventArgs> OnProcessingObject(ImageOperation iop, ICollection<ImageProperties> images)
	{
		SortedDictionary<int, ProcessingObjectEventArgs> sortedDictionary = new SortedDictionary<int, ProcessingObjectEventArgs>();
		foreach (ImageProperties image in images)
		{
			ProcessingObjectEventArgs processingObjectEventArgs = new ProcessingObjectEventArgs(image.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
			operation.OnProcessingObject(processingObjectEventArgs);
			sortedDictionary[image.PixMap.ID] = (processingObjectEventArgs.Cancel ? null : processingObjectEventArgs);
		}
		return sortedDictionary;
	}

	/// <summary>
	/// Images are matched in order. Image masks and 1-bit single-component images take the
	/// monochrome settings. Images in None, Indexed, Pattern, DeviceN or Separation space are
	/// re-Flated at full size. Multi-component images take the colour settings, and multi-bit
	/// single-component images take the gray settings. Any other image gets no task. Soft masks and
	/// hard masks get their own tasks, grown to the largest target size of any image using them.
	/// </summary>
	private IDictionary<int, ImageCompressionTask> OnCompress(ImageOperation iop, ICollection<ImageProperties> images, IDictionary<int, ProcessingObjectEventArgs> accepted)
	{
		SortedDictionary<int, ImageCompressionTask> sortedDictionary = new SortedDictionary<int, ImageCompressionTask>();
		SortedDictionary<int, List<ImageCompressionTask>> sortedDictionary2 = new SortedDictionary<int, List<ImageCompressionTask>>();
		foreach (ImageProperties image in images)
		{
			// The lowest DPI across all renditions is used, so the image keeps enough pixels for
			// its largest placement. Example: renditions at 300 and 200 dpi with a 150 target
			// scale by 150/200. With no renditions the value stays double.MaxValue, the scaled
			// size drops under 4, and the original size is kept.
			double num = double.MaxValue;
			double num2 = double.MaxValue;
			foreach (ImageRendition rendition in image.Renditions)
			{
				if (rendition.DpiX < num)
				{
					num = rendition.DpiX;
				}
				if (rendition.DpiY < num2)
				{
					num2 = rendition.DpiY;
				}
			}
			ColorSpaceType colorSpaceType = image.PixMap.ColorSpaceType;
			// Images in these spaces skip resizing and lossy settings. Image masks are excluded
			// here because the monochrome branch takes them first.
			bool flag = !image.PixMap.ImageMask && (colorSpaceType == ColorSpaceType.None || colorSpaceType == ColorSpaceType.Indexed || colorSpaceType == ColorSpaceType.Pattern || colorSpaceType == ColorSpaceType.DeviceN || colorSpaceType == ColorSpaceType.Separation);
			bool num3 = image.PixMap.Components > 1;
			bool flag2 = image.PixMap.Components == 1 && image.PixMap.BitsPerComponent > 1;
			bool flag3 = image.PixMap.Components == 1 && image.PixMap.BitsPerComponent == 1;
			ImageCompressionTask imageCompressionTask = null;
			if (image.PixMap.ImageMask)
			{
				imageCompressionTask = new ImageCompressionTask(image.PixMap, num, num2, operation.MonochromeImageDpi, operation.MonochromeImageCompression, operation.MonochromeImageQuality, 1);
			}
			else if (flag)
			{
				imageCompressionTask = new ImageCompressionTask(image.PixMap, CompressionType.Flate, 100, 0);
			}
			else if (num3)
			{
				imageCompressionTask = new ImageCompressionTask(image.PixMap, num, num2, operation.ColorImageDpi, operation.ColorImageCompression, operation.ColorImageQuality, 0);
			}
			else if (flag2)
			{
				imageCompressionTask = new ImageCompressionTask(image.PixMap, num, num2, operation.GrayImageDpi, operation.GrayImageCompression, operation.GrayImageQuality, 0);
			}
			else if (flag3)
			{
				imageCompressionTask = new ImageCompressionTask(image.PixMap, num, num2, operation.MonochromeImageDpi, operation.MonochromeImageCompression, operation.MonochromeImageQuality, 1);
			}
			if (imageCompressionTask != null)
			{
				sortedDictionary[image.PixMap.ID] = imageCompressionTask;
			}
			PixMap smask = image.PixMap.SMask;
			if (smask != null)
			{
				// Mask is cleared whenever a soft mask exists.
				image.PixMap.Mask = null;
				ImageCompressionTask value = null;
				// A soft mask shared by several images gets one task. Each image raises that task
				// to at least its own target size and never shrinks it.
				sortedDictionary.TryGetValue(smask.ID, out value);
				if (value == null)
				{
					value = new ImageCompressionTask(smask, imageCompressionTask.Width, imageCompressionTask.Height, operation.GrayImageCompression, operation.GrayImageQuality, 0);
					sortedDictionary[smask.ID] = value;
				}
				value.Width = Math.Max(value.Width, imageCompressionTask.Width);
				value.Height = Math.Max(value.Height, imageCompressionTask.Height);
				// A matte soft mask is grouped with every parent image so they all end up the same
				// size. The mask's own task is added first when the group is created.
				if (smask.Matte != null)
				{
					List<ImageCompressionTask> value2 = null;
					sortedDictionary2.TryGetValue(smask.ID, out value2);
					if (value2 == null)
					{
						value2 = new List<ImageCompressionTask>();
						sortedDictionary2[smask.ID] = value2;
						value2.Add(value);
					}
					value2.Add(imageCompressionTask);
				}
			}
			// The hard mask is handled only when the image has no soft mask.
			smask = (smask != null) ? null : image.PixMap.Mask;
			if (smask != null)
			{
				ImageCompressionTask value3 = null;
				sortedDictionary.TryGetValue(smask.ID, out value3);
				if (value3 == null)
				{
					value3 = new ImageCompressionTask(smask, imageCompressionTask.Width, imageCompressionTask.Height, operation.MonochromeImageCompression, operation.MonochromeImageQuality, 1);
					sortedDictionary[smask.ID] = value3;
				}
				value3.Width = Math.Max(value3.Width, imageCompressionTask.Width);
				value3.Height = Math.Max(value3.Height, imageCompressionTask.Height);
			}
		}
		// For each matte group, if any member was cancelled by the handler, every member is marked
		// cancelled; otherwise all members get the group's largest width and height. Example:
		// parents at 400x300 and 500x200 with the mask at 500x300 all become 500x300.
		foreach (KeyValuePair<int, List<ImageCompressionTask>> item in sortedDictionary2)
		{
			int num4 = 0;
			int num5 = 0;
			bool flag4 = false;
			foreach (ImageCompressionTask item2 in item.Value)
			{
				if (accepted.TryGetValue(item2.PixMap.ID, out var value4) && value4 == null)
				{
					flag4 = true;
					break;
				}
				num4 = Math.Max(num4, item2.Width);
				num5 = Math.Max(num5, item2.Height);
			}
			foreach (ImageCompressionTask item3 in item.Value)
			{
				if (flag4)
				{
					accepted[item3.PixMap.ID] = null;
				}
				else
				{
					item3.Width = num4;
					item3.Height = num5;
				}
			}
		}
		return sortedDictionary;
	}

	/// <summary>
	/// Runs tasks whose ID was accepted or never offered to the handler, and skips cancelled IDs.
	/// An exception from Compress is caught and becomes a failed result, so the remaining images
	/// still run. The processed event is raised only for IDs that had processing args, and it
	/// carries their Tag.
	/// </summary>
	private void OnCompress(IDictionary<int, ImageCompressionTask> smap, IDictionary<int, ProcessingObjectEventArgs> accepted)
	{
		foreach (KeyValuePair<int, ImageCompressionTask> item in smap)
		{
			ProcessingObjectEventArgs value = null;
			if (!accepted.TryGetValue(item.Key, out value) || value != null)
			{
				bool flag = true;
				try
				{
					item.Value.Compress();
				}
				catch (Exception)
				{
					flag = false;
				}
				if (value != null)
				{
					ProcessedObjectEventArgs processedObjectEventArgs = new ProcessedObjectEventArgs(item.Value.PixMap, flag);
					processedObjectEventArgs.Tag = value.Tag;
					operation.OnProcessedObject(processedObjectEventArgs);
				}
			}
		}
	}

	/// <summary>
	/// Skips composite fonts and fonts whose looked-up info starts with a given prefix, then offers
	/// each remaining font to the handler. A non-symbolic font whose base name has a substitute is
	/// renamed when the name differs, then unembedded. Symbolic fonts and fonts with no substitute
	/// stay embedded but are still reported as successful.
	/// </summary>
	private void CompactSimpleFonts(FontObject[] fonts)
	{
		Doc doc = operation.PageContents.Doc;
		FontObject[] array = fonts;
		foreach (FontObject fontObject in array)
		{
			if (fontObject.IsComposite || doc.GetInfo(fontObject.ID, am.bkj(1512977069)).StartsWith(am.bkj(1512987561), StringComparison.Ordinal))
			{
				continue;
			}
			ProcessingObjectEventArgs processingObjectEventArgs = new ProcessingObjectEventArgs(fontObject, new ProcessingInfo(ProcessingSourceType.Font));
			operation.OnProcessingObject(processingObjectEventArgs);
			if (processingObjectEventArgs.Cancel)
			{
				continue;
			}
			if ((fontObject.Flags & FontObject.FontFlags.Symbolic) == 0)
			{
				string text = FindSubstituteFont(fontObject.BaseFont, operation.UnembedUnusualFonts, null);
				if (text != null)
				{
					if (text != fontObject.BaseFont)
					{
						doc.SetInfo(fontObject.ID, am.bkj(1512977122), text);
					}
					fontObject.UnembedFont();
				}
			}
			ProcessedObjectEventArgs processedObjectEventArgs = new ProcessedObjectEventArgs(fontObject, true);
			processedObjectEventArgs.Tag = processingObjectEventArgs.Tag;
			operation.OnProcessedObject(processedObjectEventArgs);
		}
	}

	/// <summary>
	/// Pages are added to PageContents before unembedding. The shared cache passed in is what later
	/// drives page invalidation.
	/// </summary>
	private void CompactComplexFonts(FontObject[] fonts, IDictionary<int, bool> cached)
	{
		operation.PageContents.AddPages();
		UnembedComplexFonts unembedComplexFonts = new UnembedComplexFonts(operation, fonts, cached);
		unembedComplexFonts.Unembed();
	}

	/// <summary>
	/// Streams are gathered into a list first and compressed afterwards. Only the first filter is
	/// checked: a stream with no filter or an ASCII filter first gets CompressFlate, and any other
	/// first filter leaves it alone.
	/// </summary>
	private void CompactStreams()
	{
		ObjectSoup objectSoup = operation.PageContents.Doc.ObjectSoup;
		List<StreamObject> list = new List<StreamObject>();
		int i = 0;
		for (int count = objectSoup.Count; i < count; i++)
		{
			if (objectSoup[i] is StreamObject item)
			{
				list.Add(item);
			}
		}
		foreach (StreamObject item2 in list)
		{
			CompressionType[] compressions = item2.Compressions;
			CompressionType compressionType = ((compressions.Length != 0) ? compressions[0] : CompressionType.None);
			if (compressionType == CompressionType.None || compressionType == CompressionType.AsciiHex || compressionType == CompressionType.Ascii85)
			{
				item2.CompressFlate();
			}
		}
	}

	private void Invalidate(IDictionary<int, bool> cached)
	{
		foreach (KeyValuePair<int, bool> item in cached)
		{
			operation.PageContents.InvalidatePage(item.Key);
		}
	}

	/// <summary>
	/// Returns a substitute base-font name or null. A known name is matched exactly by switching on
	/// length and then first character, so it is compared with at most one table entry, and mapped
	/// to a fixed replacement. Otherwise, with unusual fonts allowed, a name without any of three
	/// suffixes is kept as is, and a name with one is matched loosely against installed fonts.
	/// Without that permission, the name is kept only if an installed font has it.
	/// </summary>
	public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
	{
		if (name != null)
		{
			switch (name.Length)
			{
			case 10:
				switch (name[0])
				{
				case 'A':
					if (name == am.bkj(1512987528))
					{
						return am.bkj(1512987072);
					}
					break;
				case 'C':
					if (name == am.bkj(1512987579))
					{
						return am.bkj(1512986715);
					}
					break;
				}
				break;
			case 17:
				if (name == am.bkj(1512987545))
				{
					return am.bkj(1512986709);
				}
				break;
			case 15:
				if (name == am.bkj(1512987489))
				{
					return am.bkj(1512986687);
				}
				break;
			case 21:
				if (name == am.bkj(1512987467))
				{
					return am.bkj(1512986626);
				}
				break;
			case 5:
				if (name == am.bkj(1512987479))
				{
					return am.bkj(1512987112);
				}
				break;
			case 12:
				if (name == am.bkj(1512987427))
				{
					return am.bkj(1512987128);
				}
				break;
			case 16:
				if (name == am.bkj(1512987446))
				{
					return am.bkj(1512987093);
				}
				break;
			case 13:
				if (name == am.bkj(1512986848))
				{
					return am.bkj(1512987057);
				}
				break;
			case 20:
				if (name == am.bkj(1512986868))
				{
					return am.bkj(1512987015);
				}
				break;
			case 18:
				if (name == am.bkj(1512986814))
				{
					return am.bkj(1512986986);
				}
				break;
			case 24:
				if (name == am.bkj(1512986759))
				{
					return am.bkj(1512987003);
				}
				break;
			}
		}
		if (allowUnusualFonts)
		{
			if (name == null)
			{
				return null;
			}
			bool flag = name.EndsWith(am.bkj(1512979815));
			if (!((flag || name.EndsWith(am.bkj(1512979865))) | (flag || name.EndsWith(am.bkj(1512979861)))))
			{
				return name;
			}
			return FindSubstituteFont(name);
		}
		XFont[] array = XFont.FindByName(name);
		if (array.Length != 0)
		{
			if (outCandidate != null)
			{
				List<LanguageType> list = null;
				for (int i = 0; i < array.Length; i++)
				{
					IList<LanguageType> supportedDoubleByteLanguages = array[i].SupportedDoubleByteLanguages;
					if (supportedDoubleByteLanguages == null || supportedDoubleByteLanguages.Count <= 0)
					{
						continue;
					}
					// The first font with languages hands its list straight to outCandidate. After
					// that, the list is copied once into a new List and missing languages are
					// appended, so the earlier list is left unchanged. Example: fonts with {A} and
					// then {A,B} give {A,B}.
					if (list != null || outCandidate.DoubleByteLanguages != null)
					{
						for (int j = 0; j < supportedDoubleByteLanguages.Count; j++)
						{
							IList<LanguageType> list2 = list;
							if (!(list2 ?? outCandidate.DoubleByteLanguages).Contains(supportedDoubleByteLanguages[j]))
							{
								if (list == null)
								{
									list = new List<LanguageType>(outCandidate.DoubleByteLanguages);
									outCandidate.DoubleByteLanguages = list;
								}
								list.Add(supportedDoubleByteLanguages[j]);
							}
						}
						continue;
					}
					outCandidate.DoubleByteLanguages = supportedDoubleByteLanguages;
				}
			}
			return name;
		}
		return null;
	}

	/// <summary>
	/// Matches loosely by removing three looked-up substrings from both sides and comparing
	/// invariant lower case. It returns the PostScript name of the first installed font with a
	/// matching name, or null if none matches.
	/// </summary>
	public static string FindSubstituteFont(string name)
	{
		name = name.Replace(am.bkj(1512986946), string.Empty).Replace(am.bkj(1512964991), string.Empty).Replace(am.bkj(1512986970), string.Empty)
			.ToLowerInvariant();
		XFont[] array = XFont.FindAll();
		foreach (XFont xFont in array)
		{
			string[] names = xFont.Names;
			foreach (string text in names)
			{
				if (text.Replace(am.bkj(1512986946), string.Empty).Replace(am.bkj(1512964991), string.Empty).Replace(am.bkj(1512986970), string.Empty)
					.ToLowerInvariant() == name)
				{
					return xFont.PostScriptName;
				}
			}
		}
		return null;
	}
}
