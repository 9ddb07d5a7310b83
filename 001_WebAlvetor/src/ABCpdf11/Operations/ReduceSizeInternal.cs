/*
 * Shrinks a PDF document according to the option flags of the owning ReduceSizeOperation. Compact
 * runs its stages in a fixed order: images, simple fonts, complex fonts, streams, and finally a
 * page invalidation driven by a dictionary that only the complex-font stage fills. The image stage
 * first raises a processing event per image to collect cancellations. When refactoring is on, it
 * merges identical masks, soft masks and images. When compression is on, it builds one
 * ImageCompressionTask per pixmap and runs the tasks in ascending object ID order. An image and
 * its soft mask that carries a non-zero matte share an ImageCompressionTaskGroup, which snapshots
 * every member so that a failure in one member restores all of them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Does the actual size-reduction work for a ReduceSizeOperation, reading every setting from it
	/// and raising its processing and processed events.
	/// </summary>
	internal sealed class ReduceSizeInternal
	{
		/// <summary>
		/// Source of all options, of the document via PageContents, and of the event hooks; it is
		/// set once in the constructor.
		/// </summary>
		private ReduceSizeOperation _owner;
		
		public ReduceSizeInternal(ReduceSizeOperation op)
		{
			this._owner = op;
		}

		public void Compact()
		{
			// Keys are handed to PageContents.InvalidatePage after every stage. Only
			// CompactComplexFonts receives this dictionary, so when complex fonts are not
			// unembedded, no page is invalidated.
			SortedDictionary<int, bool> recolored = new SortedDictionary<int, bool>();
			if (_owner.CompressImages || _owner.RefactorImages)
			{
				CompactImages();
			}
			if (_owner.UnembedSimpleFonts || _owner.UnembedComplexFonts)
			{
				Doc doc = _owner.PageContents.Doc;
				// The font list is read once and shared by both font stages, so the complex stage
				// sees the same font objects the simple stage may already have unembedded.
				FontObject[] fonts = doc.ObjectSoup.Catalog.GetFonts();
				if (_owner.UnembedSimpleFonts)
				{
					CompactSimpleFonts(fonts);
				}
				if (_owner.UnembedComplexFonts)
				{
					CompactComplexFonts(fonts, recolored);
				}
			}
			if (_owner.CompressStreams)
			{
				CompactStreams();
			}
			InvalidatePages(recolored);
		}

		private void CompactImages()
		{
			// Cancellations are gathered before refactoring, so the results dictionary is keyed by
			// the IDs the images had before any mask or image was merged. Deduplication shrinks
			// allFlavors, so duplicates get no task of their own.
			ImageOperation imageOperation = new ImageOperation(_owner.PageContents.Doc);
			imageOperation.PageContents = _owner.PageContents;
			ICollection<ImageProperties> allFlavors = imageOperation.GetImageProperties();
			IDictionary<int, ProcessingObjectEventArgs> results = CompactImagesOkayTrackingEarlyCancellation(imageOperation, allFlavors);
			if (_owner.RefactorImages)
			{
				ReplacePlaceholdersWithActualMaskAndSMask(imageOperation, allFlavors);
				allFlavors = DedupImages(imageOperation, allFlavors);
			}
			if (_owner.CompressImages)
			{
				IDictionary<int, ImageCompressionTask> tasks = CompactImagesCreateTasks(imageOperation, allFlavors, results);
				CompactImagesExecuteTasks(tasks, results);
			}
		}

		/// <summary>
		/// Returns a map from object ID to event args, where a null value means cancelled. A
		/// cancelled image also marks its Mask and SMask IDs as null so that their tasks are
		/// skipped too. Masks of images that are not cancelled get no entry at all; such tasks
		/// still run, but raise no processed event.
		/// </summary>
		private IDictionary<int, ProcessingObjectEventArgs> CompactImagesOkayTrackingEarlyCancellation(ImageOperation imageOperation, ICollection<ImageProperties> allFlavors)
		{
			SortedDictionary<int, ProcessingObjectEventArgs> results = new SortedDictionary<int, ProcessingObjectEventArgs>();
			foreach (ImageProperties properties in allFlavors)
			{
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(properties.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
				_owner.OnProcessingObject(e);
				if (e.Cancel)
				{
					results[properties.PixMap.ID] = null;
					if (properties.PixMap.Mask != null)
					{
						results[properties.PixMap.Mask.ID] = null;
					}
					if (properties.PixMap.SMask != null)
					{
						results[properties.PixMap.SMask.ID] = null;
					}
				}
				else
				{
					results[properties.PixMap.ID] = e;
				}
			}
			return results;
		}

		/// <summary>
		/// Runs two passes, masks first and then soft masks. Each pass buckets the pixmaps by hash
		/// and confirms candidates with an exact atom-and-data comparison. When a match is found,
		/// the image's Mask or SMask is pointed at the first equal pixmap, so later stages see one
		/// shared object.
		/// </summary>
		private void ReplacePlaceholdersWithActualMaskAndSMask(ImageOperation imageOperation, ICollection<ImageProperties> allFlavors)
		{
			bool[] masks = new bool[]
			{
				true,
				false
			};
			foreach (bool isMask in masks)
			{
				SortedDictionary<int, List<PixMap>> populated = new SortedDictionary<int, List<PixMap>>();
				foreach (ImageProperties imageProperties in allFlavors)
				{
					PixMap flavor = null;
					if ((flavor = (isMask ? imageProperties.PixMap.Mask : imageProperties.PixMap.SMask)) != null)
					{
						int hash = ComputeHashCode(flavor);
						List<PixMap> bucket = null;
						if (populated.TryGetValue(hash, out bucket))
						{
							foreach (PixMap pm in bucket)
							{
								if (pm.Equals(flavor, ComparisonType.Atom | ComparisonType.Data))
								{
									if (isMask)
									{
										imageProperties.PixMap.Mask = pm;
										break;
									}
									imageProperties.PixMap.SMask = pm;
									break;
								}
							}
						}
						else
						{
							populated[hash] = new List<PixMap>();
						}
						populated[hash].Add(flavor);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first image of each group of equal pixmaps and returns only those. For each
		/// later duplicate, every page's XObject resource reference to the duplicate's ID is
		/// rewritten to the kept ID. The duplicate's renditions are then moved onto the kept entry,
		/// so the minimum DPI in CompactImagesCreateTasks covers every use.
		/// </summary>
		private ICollection<ImageProperties> DedupImages(ImageOperation imageOperation, ICollection<ImageProperties> allFlavors)
		{
			List<ImageProperties> unique = new List<ImageProperties>();
			SortedDictionary<int, List<ImageProperties>> destination = new SortedDictionary<int, List<ImageProperties>>();
			// Caches the XObject resources per page ID, so each page is searched at most once. An
			// ID that is not a Page gets an empty set, and no references are rewritten for it.
			SortedDictionary<int, ISet<Atom>> pageResources = new SortedDictionary<int, ISet<Atom>>();
			ObjectSoup soup = _owner.PageContents.Doc.ObjectSoup;
			foreach (ImageProperties flavor in allFlavors)
			{
				bool matched = false;
				int hash = ComputeHashCode(flavor.PixMap);
				List<ImageProperties> bucket = null;
				if (destination.TryGetValue(hash, out bucket))
				{
					foreach (ImageProperties property in bucket)
					{
						if (property.PixMap.Equals(flavor.PixMap, ComparisonType.Atom | ComparisonType.Data))
						{
							foreach (ImageRendition rendition in flavor.Renditions)
							{
								ISet<Atom> atoms2 = null;
								if (!pageResources.TryGetValue(rendition.PageID, out atoms2))
								{
									Page page = soup[rendition.PageID] as Page;
									if (page != null)
									{
										atoms2 = page.GetResourcesByType(NameAtom.Create("XObject"), true, true, true, true, null);
									}
									else
									{
										atoms2 = new HashSet<Atom>();
									}
									pageResources[rendition.PageID] = atoms2;
								}
								foreach (Atom atom in atoms2)
								{
									RefAtom refAtom;
									if ((refAtom = (atom as RefAtom)) != null && refAtom.ID == flavor.PixMap.ID)
									{
										refAtom.ID = property.PixMap.ID;
									}
								}
								property.Renditions.Add(rendition);
							}
							matched = true;
							break;
						}
					}
				}
				else
				{
					destination[hash] = new List<ImageProperties>();
				}
				if (!matched)
				{
					unique.Add(flavor);
					destination[hash].Add(flavor);
				}
			}
			return unique;
		}

		/// <summary>
		/// Mutates the pixmap's info entries before hashing. One entry is cleared, and when the
		/// stored original hash contains ";#;" it is replaced by the stored best hash. The hash
		/// only picks a bucket, and collisions are settled by Equals with the same comparison
		/// flags.
		/// </summary>
		private static int ComputeHashCode(PixMap pm)
		{
			pm.SetInfo("X-PdfObjectFactory-ProcessedBy", string.Empty);
			if (pm.GetInfo("X-PdfObjectFactory-OriginalHash").Contains(";#;"))
			{
				pm.SetInfo("X-PdfObjectFactory-OriginalHash", pm.GetInfo("X-PdfObjectFactory-BestHash"));
			}
			return pm.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
		}

		/// <summary>
		/// Chooses settings per image. Image masks use the monochrome settings at 1 bit. None,
		/// Indexed, Pattern, DeviceN and Separation images are kept at full size and Flate-encoded
		/// at quality 100. Other images use the color settings if they have more than one
		/// component, the gray settings if they have one component of more than 1 bit, and the
		/// monochrome settings if they have one component of 1 bit. Mask and soft-mask tasks are
		/// then sized to their image, and grouped tasks are equalised.
		/// </summary>
		private IDictionary<int, ImageCompressionTask> CompactImagesCreateTasks(ImageOperation imageOperation, ICollection<ImageProperties> allFlavors, IDictionary<int, ProcessingObjectEventArgs> results)
		{
			SortedDictionary<int, ImageCompressionTask> tasks = new SortedDictionary<int, ImageCompressionTask>();
			HashSet<ImageCompressionTaskGroup> groups = new HashSet<ImageCompressionTaskGroup>();
			// Palettization is tried only when the tolerance exceeds this small threshold.
			bool palettizeColorTaskWhenNecessary = this._owner.PalettizationTolerance > 1.5259021896696422E-05;
			foreach (ImageProperties flavor in allFlavors)
			{
				// These are the smallest DPI values over all renditions. An image with no
				// renditions keeps MaxValue, and the task constructor then leaves its size
				// unchanged.
				double minDpiX = double.MaxValue;
				double minDpiY = double.MaxValue;
				foreach (ImageRendition rendition in flavor.Renditions)
				{
					if (rendition.DpiX < minDpiX)
					{
						minDpiX = rendition.DpiX;
					}
					if (rendition.DpiY < minDpiY)
					{
						minDpiY = rendition.DpiY;
					}
				}
				ColorSpaceType cs = flavor.PixMap.ColorSpaceType;
				bool mask = flavor.PixMap.ImageMask;
				bool normalized;
				if (mask)
				{
					normalized = false;
				}
				else
				{
					switch (cs)
					{
					case ColorSpaceType.None:
					case ColorSpaceType.Indexed:
					case ColorSpaceType.Pattern:
					case ColorSpaceType.DeviceN:
					case ColorSpaceType.Separation:
						normalized = true;
						break;
					default:
						normalized = false;
						break;
					}
				}
				bool forceFlate = normalized;
				bool handleAsColor = flavor.PixMap.Components > 1;
				bool handleAsGrayscale = flavor.PixMap.Components == 1 && flavor.PixMap.BitsPerComponent > 1;
				bool handleAsMonochrome = flavor.PixMap.Components == 1 && flavor.PixMap.BitsPerComponent == 1;
				ImageCompressionTask task = null;
				if (mask)
				{
					task = new ImageCompressionTask(flavor.PixMap, minDpiX, minDpiY, this._owner.MonochromeImageDpi, this._owner.MonochromeImageCompression, this._owner.MonochromeImageQuality, 1);
				}
				else if (forceFlate)
				{
					task = new ImageCompressionTask(flavor.PixMap, CompressionType.Flate, 100, 0);
				}
				else if (handleAsColor)
				{
					task = new ImageCompressionTask(flavor.PixMap, minDpiX, minDpiY, this._owner.ColorImageDpi, this._owner.ColorImageCompression, this._owner.ColorImageQuality, 0);
					if (palettizeColorTaskWhenNecessary)
					{
						task.PalettizationTolerance = this._owner.PalettizationTolerance;
						task.PalettizationTask = new ImageCompressionTask(flavor.PixMap, minDpiX, minDpiY, this._owner.MonochromeImageDpi, this._owner.MonochromeImageCompression, this._owner.MonochromeImageQuality, 1);
					}
				}
				else if (handleAsGrayscale)
				{
					task = new ImageCompressionTask(flavor.PixMap, minDpiX, minDpiY, this._owner.GrayImageDpi, this._owner.GrayImageCompression, this._owner.GrayImageQuality, 0);
				}
				else if (handleAsMonochrome)
				{
					task = new ImageCompressionTask(flavor.PixMap, minDpiX, minDpiY, this._owner.MonochromeImageDpi, this._owner.MonochromeImageCompression, this._owner.MonochromeImageQuality, 1);
				}
				if (task != null)
				{
					tasks[flavor.PixMap.ID] = task;
				}
				// A soft mask takes precedence, so the plain Mask is dropped, as in PDF, where
				// Mask is ignored when SMask is present.
				PixMap sMaskFlavor = flavor.PixMap.SMask;
				if (sMaskFlavor != null)
				{
					flavor.PixMap.Mask = null;
					ImageCompressionTask taskSMask = null;
					tasks.TryGetValue(sMaskFlavor.ID, out taskSMask);
					if (taskSMask == null)
					{
						// The soft mask's DPI is scaled by its size relative to the image's target
						// size. For example, with minDpiX 300, a task.Width of 1000 and a mask
						// width of 2000, dpiX = 300 / 1000 * 2000 = 600.
						double dpiX = minDpiX / (double)task.Width * (double)sMaskFlavor.Width;
						double dpiY = minDpiY / (double)task.Height * (double)sMaskFlavor.Height;
						taskSMask = new ImageCompressionTask(sMaskFlavor, dpiX, dpiY, this._owner.GrayImageDpi, this._owner.GrayImageCompression, this._owner.GrayImageQuality, Math.Max(8, sMaskFlavor.BitsPerComponent));
						tasks[sMaskFlavor.ID] = taskSMask;
					}
					// A mask is never made smaller than its image's target size. A mask shared by
					// several images keeps the largest of their sizes.
					taskSMask.Width = Math.Max(taskSMask.Width, task.Width);
					taskSMask.Height = Math.Max(taskSMask.Height, task.Height);
					// A matte whose entries are all within the threshold of zero is removed. Only
					// a soft mask with a real matte is grouped with its image.
					if (sMaskFlavor.Matte != null)
					{
						bool hasMatting = false;
						foreach (Atom matte in sMaskFlavor.Matte)
						{
							hasMatting = (Math.Abs(Atom.GetDouble(sMaskFlavor.Resolve(matte))) > 1.5259021896696422E-05);
							if (hasMatting)
							{
								break;
							}
						}
						if (!hasMatting)
						{
							sMaskFlavor.Matte = null;
						}
					}
					if (sMaskFlavor.Matte != null)
					{
						// The image and its matted soft mask join one group, so they get one
						// common size and succeed or roll back together. Palettization is switched
						// off for the grouped image.
						ImageCompressionTaskGroup group = taskSMask.Group;
						if (group == null)
						{
							group = new ImageCompressionTaskGroup();
							taskSMask.Group = group;
						}
						task.Group = group;
						group.Dependencies.Add(taskSMask);
						group.Dependencies.Add(task);
						groups.Add(group);
						task.PalettizationTolerance = 0.0;
						task.PalettizationTask = null;
					}
				}
				// The plain Mask is only used when there is no soft mask.
				PixMap maskFlavor = (sMaskFlavor == null) ? flavor.PixMap.Mask : null;
				if (maskFlavor != null)
				{
					ImageCompressionTask taskMask = null;
					tasks.TryGetValue(maskFlavor.ID, out taskMask);
					if (taskMask == null)
					{
						double dpiMonochrome = this._owner.MonochromeImageDpi;
						// The mask's target DPI is raised to at least the image's target DPI.
						// Forced-Flate tasks have no TargetDPI, so the monochrome DPI applies
						// unchanged.
						if (task.TargetDPI != null)
						{
							dpiMonochrome = Math.Max(dpiMonochrome, task.TargetDPI.Value);
						}
						taskMask = new ImageCompressionTask(maskFlavor, minDpiX, minDpiY, dpiMonochrome, this._owner.MonochromeImageCompression, this._owner.MonochromeImageQuality, 1);
						tasks[maskFlavor.ID] = taskMask;
					}
					taskMask.Width = Math.Max(taskMask.Width, task.Width);
					taskMask.Height = Math.Max(taskMask.Height, task.Height);
				}
			}
			// A group with any cancelled member has all of its members marked cancelled, so none
			// of them run. Otherwise every member gets the largest width and height in the group.
			// For example, an 800x600 image with a 1000x500 soft mask gives 1000x600 for both.
			foreach (ImageCompressionTaskGroup group2 in groups)
			{
				int width = 0;
				int height = 0;
				bool cancelGroup = false;
				foreach (ImageCompressionTask a in group2.Dependencies)
				{
					ProcessingObjectEventArgs considerThis = null;
					if (results.TryGetValue(a.PixMap.ID, out considerThis) && considerThis == null)
					{
						cancelGroup = true;
						break;
					}
					width = Math.Max(width, a.Width);
					height = Math.Max(height, a.Height);
				}
				foreach (ImageCompressionTask a2 in group2.Dependencies)
				{
					if (cancelGroup)
					{
						results[a2.PixMap.ID] = null;
					}
					else
					{
						a2.Width = width;
						a2.Height = height;
					}
				}
			}
			return tasks;
		}

		/// <summary>
		/// Tasks run in ascending ID order and cancelled entries are skipped. Any exception,
		/// including a group that has already failed, counts as failure. The group is then told the
		/// outcome, and a failure restores every member of the group. A processed event is raised
		/// only for objects that have stored event args, which echo back their Tag.
		/// </summary>
		private void CompactImagesExecuteTasks(IDictionary<int, ImageCompressionTask> tasks, IDictionary<int, ProcessingObjectEventArgs> results)
		{
			foreach (KeyValuePair<int, ImageCompressionTask> keyValuePair in tasks)
			{
				ProcessingObjectEventArgs considerThis = null;
				if (results.TryGetValue(keyValuePair.Key, out considerThis) && considerThis == null)
				{
					continue;
				}
				bool runningOk = true;
				ImageCompressionTask task = keyValuePair.Value;
				ImageCompressionTaskGroup group = task.Group;
				try
				{
					// Start returns false once the group has been committed or rolled back. The
					// throw routes that case into the same failure path.
					if (group != null && !group.Start(task.PixMap.ID))
					{
						throw new Exception("Working failure");
					}
					task.DoIt();
				}
				catch (Exception)
				{
					runningOk = false;
				}
				try
				{
					if (group != null)
					{
						group.Finish(runningOk);
					}
				}
				catch (Exception)
				{
					runningOk = false;
				}
				if (considerThis != null)
				{
					ProcessedObjectEventArgs eventArgs = new ProcessedObjectEventArgs(keyValuePair.Value.PixMap, runningOk);
					eventArgs.Tag = considerThis.Tag;
					this._owner.OnProcessedObject(eventArgs);
				}
			}
		}

		/// <summary>
		/// Skips fonts whose no-optimize info starts with "All", as well as composite fonts with
		/// identity encoding. For every other font a processing event is raised. A symbolic simple
		/// font is never unembedded but is still reported as processed successfully.
		/// </summary>
		private void CompactSimpleFonts(FontObject[] fonts)
		{
			Doc doc = this._owner.PageContents.Doc;
			foreach (FontObject font in fonts)
			{
				if (!doc.GetInfo(font.ID, "__X-ABCpdf-NoOptimize__").StartsWith("All", StringComparison.Ordinal))
				{
					if (!font.IsComposite || !font.IsIdentity)
					{
						ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
						this._owner.OnProcessingObject(e);
						if (!e.Cancel)
						{
							if (font.IsComposite || (font.Flags & FontObject.FontFlags.Symbolic) != FontObject.FontFlags.Symbolic)
							{
								string standard = FindSubstituteFont(font.BaseFont, this._owner.UnembedUnusualFonts, null);
								if (standard != null)
								{
									// When the substitute name differs from the font's own name,
									// it is stored on the font before its embedded data is
									// removed.
									if (standard != font.BaseFont)
									{
										doc.SetInfo(font.ID, "X-PdfObjectFactory-XpsResourceKey", standard);
									}
									font.UnembedFont();
								}
							}
							ProcessedObjectEventArgs eventArgs = new ProcessedObjectEventArgs(font, true);
							eventArgs.Tag = e.Tag;
							this._owner.OnProcessedObject(eventArgs);
						}
					}
				}
			}
		}

		private void CompactComplexFonts(FontObject[] fonts, IDictionary<int, bool> recolored)
		{
			// Pages are added to PageContents before the complex-font process is constructed and
			// run.
			this._owner.PageContents.AddPages();
			UnembedComplexFonts process = new UnembedComplexFonts(this._owner, fonts, recolored);
			process.Unembed();
		}

		/// <summary>
		/// Gathers every stream object first, and only then recompresses. A stream whose first
		/// filter is none, Flate or LZW is re-encoded with Flate; streams with any other first
		/// filter are left as they are.
		/// </summary>
		private void CompactStreams()
		{
			int count;
			List<StreamObject> streams = new List<StreamObject>();
			ObjectSoup soup = this._owner.PageContents.Doc.ObjectSoup;
			count = soup.Count;
			for (int i = 0; i < count; i++)
			{
				StreamObject candidate = soup.GetStreamObjectOfType(i, null);
				if (candidate != null)
				{
					streams.Add(candidate);
				}
			}
			foreach (StreamObject streamObject in streams)
			{
				CompressionType[] compressions = streamObject.Compressions;
				CompressionType current = (compressions.Length != 0) ? compressions[0] : CompressionType.None;
				if (current == CompressionType.None || current == CompressionType.Flate || current == CompressionType.Lzw)
				{
					streamObject.CompressFlate();
				}
			}
		}

		private void InvalidatePages(IDictionary<int, bool> recolored)
		{
			foreach (KeyValuePair<int, bool> keyValuePair in recolored)
			{
				this._owner.PageContents.InvalidatePage(keyValuePair.Key);
			}
		}

		/// <summary>
		/// Known names are mapped through the fixed table first. With allowUnusualFonts set, a name
		/// ending in neither BoldMT nor ItalicMT is returned unchanged, and the others are
		/// fuzzy-matched against installed fonts. Without it, the name itself is returned only if
		/// an installed font has that exact name, and null otherwise.
		/// </summary>
		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
		{
			switch (name)
			{
			case "Times-ItalicMT":
				return "Times-Italic";
			case "Courier-BoldOblique":
				return "Courier-BoldOblique";
			case "Arial-BoldItalicMT":
				return "Helvetica-BoldOblique";
			case "Arial,ItalicMT":
				return "Helvetica-Oblique";
			case "TimesNewRomanMT":
				return "Times-Roman";
			case "ArialUnicodeMS":
				return "Helvetica-BoldOblique";
			case "HelveticaBold":
				return "Helvetica-Bold";
			case "Arial-BoldMT":
				return "Arial-BoldMT";
			case "ComicSansMS":
				return "ComicSansMS";
			case "Arial-ItalicMT":
				return "Helvetica-Oblique";
			case "Times-Bold":
				return "Times-Bold";
			case "Helvetica":
				return "Helvetica";
			case "Courier":
				return "Courier";
			case "Arial":
				return "Helvetica";
			}
			if (allowUnusualFonts)
			{
				if (name == null) return null;
				bool hasBold = name.EndsWith("BoldMT");
				bool hasBoldItalic = hasBold || name.EndsWith("BoldItalicMT");
				bool hasItalic = hasBold || name.EndsWith("ItalicMT");
				if (!hasBoldItalic && !hasItalic)
				{
					return name;
				}
				return ReduceSizeInternal.FindSubstituteFont(name);
			}
			else
			{
				XFont[] fonts = XFont.FindByName(name);
				if (fonts.Length != 0)
				{
					if (outCandidate != null)
					{
						// Merges the double-byte languages of every matching font into the
						// candidate. The first non-empty list is assigned by reference. A later
						// list with new languages first causes a copy, so that the shared list is
						// never appended to.
						List<LanguageType> lt = null;
						for (int l = 0; l < fonts.Length; l++)
						{
							IList<LanguageType> other = fonts[l].SupportedDoubleByteLanguages;
							if (other != null && other.Count > 0)
							{
								if (lt != null || outCandidate.DoubleByteLanguages != null)
								{
									for (int m = 0; m < other.Count; m++)
									{
										if (!(lt ?? outCandidate.DoubleByteLanguages).Contains(other[m]))
										{
											if (lt == null)
											{
												lt = new List<LanguageType>(outCandidate.DoubleByteLanguages);
												outCandidate.DoubleByteLanguages = lt;
											}
											lt.Add(other[m]);
										}
									}
								}
								else
								{
									outCandidate.DoubleByteLanguages = other;
								}
							}
						}
					}
					return name;
				}
				return null;
			}
		}

		/// <summary>
		/// Normalises by removing hyphens, commas and "Italic" and lower-casing the result. For
		/// example, "Georgia-ItalicMT" becomes "georgiamt". The name is then compared with every
		/// name of each installed font, normalised the same way. Returns the PostScript name of the
		/// first match, or null.
		/// </summary>
		public static string FindSubstituteFont(string name)
		{
			name = name.Replace("-", string.Empty).Replace(",", string.Empty).Replace("Italic", string.Empty).ToLowerInvariant();
			foreach (XFont xFont in XFont.FindAll())
			{
				foreach (string match in xFont.Names)
				{
					if (match.Replace("-", string.Empty).Replace(",", string.Empty).Replace("Italic", string.Empty).ToLowerInvariant() == name)
					{
						return xFont.PostScriptName;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Holds the target size, codec, quality and bit depth for one pixmap. It also holds an
		/// optional fallback task that is used if the image turns out to be black and white, and
		/// the group it belongs to.
		/// </summary>
		internal sealed class ImageCompressionTask
		{
			/// <summary>
			/// Keeps the pixmap's current size and leaves TargetDPI null.
			/// </summary>
			public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample)
			{
				this.Width = pixMap.Width;
				this.Height = pixMap.Height;
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
			}

			/// <summary>
			/// Shrinks each dimension by targetDpi / dpi when the target is lower, never below 4
			/// pixels, and never touching dimensions of 4 or less. For example, a width of 1000 at
			/// 300 DPI with a target of 150 gives 500.
			/// </summary>
			public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample)
			{
				this.Width = pixMap.Width;
				if (this.Width > 4 && targetDpi < dpiX && dpiX != double.MaxValue)
				{
					double value = (double)this.Width * targetDpi / dpiX;
					if (value < (double)this.Width)
					{
						this.Width = (int)Math.Max(value, 4.0);
					}
				}
				this.Height = pixMap.Height;
				if (this.Height > 4 && targetDpi < dpiY && dpiY != double.MaxValue)
				{
					double value2 = (double)this.Height * targetDpi / dpiY;
					if (value2 < (double)this.Height)
					{
						this.Height = (int)Math.Max(value2, 4.0);
					}
				}
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
				this.TargetDPI = new double?(targetDpi);
			}

			/// <summary>
			/// If the palettization test turns the pixmap into 1-bit data, the monochrome fallback
			/// task compresses it instead of this task.
			/// </summary>
			public void DoIt()
			{
				if (this.PalettizationTask != null && this.TestPalettize())
				{
					this.PalettizationTask.Compact();
					return;
				}
				this.Compact();
			}

			/// <summary>
			/// Only RGB or CMYK images are tested, directly or as the alternate of an ICC profile.
			/// A clone is converted to RGB, then to gray if it is exactly grayscale, and is kept
			/// only if it is black and white within the tolerance. In that case the 1-bit result
			/// replaces the original's atom and data. The clone is removed from the soup and
			/// disposed whatever the outcome.
			/// </summary>
			private bool TestPalettize()
			{
				ColorSpaceType cs = this.PixMap.ColorSpaceType;
				if (cs == ColorSpaceType.ICCBased)
				{
					cs = this.PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				}
				if (cs == ColorSpaceType.DeviceRGB || cs == ColorSpaceType.DeviceCMYK)
				{
					PixMap clone = null;
					try
					{
						clone = (PixMap)this.PixMap.Clone();
						this.PixMap.Soup.Add(clone);
						if (cs == ColorSpaceType.DeviceCMYK)
						{
							clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceRGB));
						}
						if (clone.IsGrayscale(0.0))
						{
							clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceGray));
							if (clone.IsBlackAndWhite(this.PalettizationTolerance))
							{
								clone.Resample(1);
								this.PixMap.Atom = clone.Atom.Clone();
								this.PixMap.SetData(clone);
								return true;
							}
						}
					}
					finally
					{
						if (clone != null)
						{
							if (clone.Soup != null)
							{
								clone.Soup.Remove(clone);
							}
							clone.Dispose();
						}
					}
				}
				return false;
			}

			private void Compact()
			{
				// Resizing happens before any re-encoding, so the new codec works on the target
				// size.
				if (this.PixMap.Width != this.Width || this.PixMap.Height != this.Height)
				{
					this.PixMap.Resize(this.Width, this.Height);
				}
				CompressionType compression = this.Compression;
				// JPEG targets of at most 14x14 = 196 pixels fall back to Flate.
				if (compression == CompressionType.Jpeg && this.Width * this.Height <= this.MinimumJpegSize * this.MinimumJpegSize)
				{
					compression = CompressionType.Flate;
				}
				CompressionType[] curr = this.PixMap.Compressions;
				// Data already encoded with exactly the target codec as its only filter is left
				// alone. JPEG and JPX are still re-encoded when the quality is below 100.
				bool reuseData = curr.Length == 1 && curr[0] == this.Compression;
				switch (compression)
				{
				case CompressionType.None:
					break;
				case CompressionType.Ascii85:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						// A Resample of 0 keeps the bit depth. Monochrome tasks use 1, and soft
						// masks use at least 8.
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressAscii85();
						return;
					}
					break;
				case CompressionType.AsciiHex:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressAsciiHex();
						return;
					}
					break;
				case CompressionType.Flate:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressFlate();
						return;
					}
					break;
				case CompressionType.Ccitt:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressCcitt();
						return;
					}
					break;
				case CompressionType.Jpeg:
					if (!reuseData || this.ImageQuality < 100)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressJpeg(this.ImageQuality);
						return;
					}
					break;
				case CompressionType.Jpx:
					if (!reuseData || this.ImageQuality < 100)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressJpx(this.ImageQuality);
						return;
					}
					break;
				case CompressionType.RunLength:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressRunLength();
						return;
					}
					break;
				case CompressionType.Jbig2:
					if (!reuseData)
					{
						this.PixMap.Decompress();
						if (this.Resample > 0)
						{
							this.PixMap.Resample(this.Resample);
						}
						this.PixMap.CompressJbig2();
						return;
					}
					break;
				default:
					return;
				}
			}

			/// <summary>
			/// Target width in pixels, starting from the pixmap's width and possibly reduced by DPI
			/// or enlarged to match a related image.
			/// </summary>
			public int Width;

			public int Height;

			public PixMap PixMap;

			public CompressionType Compression;

			/// <summary>
			/// Bits per component to resample to before compressing; 0 leaves the bit depth as it
			/// is.
			/// </summary>
			public int Resample;

			/// <summary>
			/// Target DPI for resampled tasks; null for tasks built with the fixed-size
			/// constructor.
			/// </summary>
			public double? TargetDPI;

			public double PalettizationTolerance;

			public ReduceSizeInternal.ImageCompressionTask PalettizationTask;

			public ReduceSizeInternal.ImageCompressionTaskGroup Group;

			/// <summary>
			/// Side length below which a JPEG target becomes Flate.
			/// </summary>
			public int MinimumJpegSize = 14;

			public int ImageQuality = 75;
		}
		
		/// <summary>
		/// Couples tasks that must succeed or fail together. The first Start snapshots every
		/// member's pixmap. A failure in any member restores all of the snapshots, and success of
		/// every started member discards them. After either outcome the group is finished and
		/// refuses further starts.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup
		{
			public ImageCompressionTaskGroup()
			{
				this.Dependencies = new List<ReduceSizeInternal.ImageCompressionTask>();
				this._backups = null;
				this._mustBackup = null;
				this._backedUp = null;
				this._dead = false;
			}

			/// <summary>
			/// Returns false once the group is finished. An ID that belongs to no member throws an
			/// ArgumentException. Snapshots are cloned in Dependencies order, so Rollback can pair
			/// them with the members by index.
			/// </summary>
			public bool Start(int id)
			{
				if (this._dead)
				{
					return false;
				}
				if (this._backups == null)
				{
					this._backups = new List<PixMap>();
					this._mustBackup = new HashSet<int>();
					this._backedUp = new HashSet<int>();
					foreach (ReduceSizeInternal.ImageCompressionTask task in this.Dependencies)
					{
						if (task.PixMap != null)
						{
							this._mustBackup.Add(task.PixMap.ID);
						}
						this._backups.Add((task.PixMap != null) ? ((PixMap)task.PixMap.Clone()) : null);
					}
				}
				if (!this._mustBackup.Contains(id))
				{
					throw new ArgumentException();
				}
				this._backedUp.Add(id);
				return true;
			}

			/// <summary>
			/// On failure the group rolls back at once. On success it commits only when every
			/// member ID has been started, so earlier members keep their snapshots until the last
			/// one succeeds.
			/// </summary>
			public void Finish(bool ok)
			{
				if (this._dead)
				{
					return;
				}
				if (!ok)
				{
					this.Rollback();
					return;
				}
				if (this._mustBackup.Count == this._backedUp.Count)
				{
					this.Commit();
				}
			}

			public void Commit()
			{
				if (this._dead)
				{
					return;
				}
				if (this._backups != null)
				{
					this._backups.Clear();
				}
				this._dead = true;
			}

			/// <summary>
			/// Restores the atom and data of each member from the snapshot at the same index. This
			/// happens only when there is one snapshot per dependency.
			/// </summary>
			public void Rollback()
			{
				if (this._dead)
				{
					return;
				}
				if (this._backups != null && this._backups.Count == this.Dependencies.Count)
				{
					ReduceSizeInternal.ImageCompressionTask task;
					PixMap snapshot;
					for (int r = 0; r < this.Dependencies.Count; r++)
					{
						task = this.Dependencies[r];
						snapshot = this._backups[r];
						if (task.PixMap != null && snapshot != null)
						{
							task.PixMap.Atom = snapshot.Atom;
							task.PixMap.SetData(snapshot);
						}
					}
				}
				if (this._backups != null)
				{
					this._backups.Clear();
				}
				this._dead = true;
			}

			public List<ReduceSizeInternal.ImageCompressionTask> Dependencies;

			private List<PixMap> _backups;

			private HashSet<int> _mustBackup;

			private HashSet<int> _backedUp;

			/// <summary>
			/// Set by Commit or Rollback. Once it is set, Start fails and both Finish and a second
			/// Commit or Rollback do nothing.
			/// </summary>
			private bool _dead;
		}
	}
}
