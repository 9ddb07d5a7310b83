/*
 * Shrinks a loaded PDF in place, driven by the flags and events of the operation object it is
 * given. Compact runs the steps in a fixed order. First it prunes image XObjects and fonts that
 * page and form content never uses. Then it can merge duplicate images and recompress them by
 * resolution and color class, unembed fonts that have a substitute, and Flate-compress streams
 * that are raw or ASCII-encoded. Last, it invalidates the pages recorded as touched. Images that
 * share a soft mask with a Matte are grouped so they resize to one size and are restored together
 * if any member fails.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Execs;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// Every setting read and every processing or processed event raised goes through the operation
	/// passed to the constructor.
	/// </summary>
	internal sealed class ReduceSizeInternal
	{
		private ReduceSizeOperation op;

		public ReduceSizeInternal(ReduceSizeOperation op)
		{
			this.op = op;
		}

		/// <summary>
		/// Resource pruning runs first and page invalidation last, so invalidation sees every page
		/// that the complex-font step recorded.
		/// </summary>
		public void Compact()
		{
			// The list is replaced on each call, and the complex-font step is handed this same
			// list to fill.
			op.Warnings = new List<string>();

			// remove unused objects
			if (op.RemoveUnusedImages || op.RemoveUnusedFonts)
			{
				// A single visited set is shared by all pages, so a form XObject used by several
				// pages, or reached again through nested forms, is filtered only once.
				HashSet<int> processed = new HashSet<int>();
				foreach (int pageNumber in op.PageContents.PageXml.Keys)
				{
					// The page is selected first so that Doc.Page gives the ID used for the object
					// soup lookup.
					op.PageContents.Doc.PageNumber = pageNumber;
					IndirectObject pageObject = op.PageContents.Doc.ObjectSoup[op.PageContents.Doc.Page];
					FilterResources(pageObject, op.RemoveUnusedImages, op.RemoveUnusedFonts, processed);
				}
			}

			// compress
			SortedDictionary<int, bool> invalidatedPages = new SortedDictionary<int, bool>();
			// invalidatedPages is only filled by the complex-font step. Being sorted, it hands
			// pages to InvalidatePages in ascending order.
			if (op.CompressImages || op.RefactorImages)
				CompressImages();
			if (op.UnembedSimpleFonts || op.UnembedComplexFonts)
			{
				// Both font passes work on the one array fetched here, and the simple pass always
				// runs before the composite pass.
				FontObject[] fonts = op.PageContents.Doc.ObjectSoup.Catalog.GetFonts();
				if (op.UnembedSimpleFonts)
					SimpleFonts(fonts);
				if (op.UnembedComplexFonts)
					CompositeFonts(fonts, invalidatedPages);
			}
			if (op.CompressStreams)
				CompressStreams();

			// invalidate affected pages
			InvalidatePages(invalidatedPages);
		}

		// unused resources

		private void FilterResources(IndirectObject obj, bool removeUnusedImages, bool removeUnusedFonts, ISet<int> processed)
		{
			if (obj == null || processed.Contains(obj.ID))
				return;
			processed.Add(obj.ID);

			// check type
			Page page = obj as Page;
			FormXObject form = obj as FormXObject;
			if (obj == null && form == null)
				return;

			// check for some resources
			DictAtom objDict = obj.Resolve(Atom.GetItem(obj.Atom, "Resources")) as DictAtom;
			// Objects without a Resources dictionary of their own are left untouched.
			if (objDict == null)
				return;
			DictAtom xobjs = obj.Resolve(Atom.GetItem(objDict, "XObject")) as DictAtom;
			// xkeys starts as every XObject name, and names are struck out as the content uses
			// them. An empty XObject dictionary is treated the same as a missing one.
			HashSet<string> xkeys = xobjs == null ? null : new HashSet<string>(xobjs.Keys);
			if (xkeys != null && xkeys.Count == 0)
				xkeys = null;
			// fkeys gathers the XObject names that the content does use, as candidates for
			// recursion. It exists only when there are XObjects to check.
			HashSet<string> fkeys = xkeys == null ? null : new HashSet<string>();
			// The Font dictionary is only read when font removal is requested, so ffkeys stays
			// null otherwise.
			DictAtom fonts = !removeUnusedFonts ? null : obj.Resolve(Atom.GetItem(objDict, "Font")) as DictAtom;
			HashSet<string> ffkeys = fonts == null ? null : new HashSet<string>(fonts.Keys);
			if (ffkeys != null && ffkeys.Count == 0)
				ffkeys = null;
			// The method continues when XObjects exist even if image removal is off, because used
			// forms still have to be recursed into for their fonts and images.
			if (xkeys == null && ffkeys == null)
				return;

			// content
			byte[] data = page != null ? page.GetContentData() : null;
			if (form != null)
			{
				// The first call, with a null buffer, supplies the decompressed length used to
				// size the array. The second call fills the array.
				data = new byte[form.CopyDecompressedData(null, 0, int.MaxValue)];
				form.CopyDecompressedData(data, 0, int.MaxValue);
			}
			ArrayAtom array = ArrayAtom.FromContentStream(data);

			// handle images
			if (xkeys != null)
			{
				// Each Do operator's name operand marks that XObject as used. For example, content
				// that runs /Im1 Do and /Fm1 Do, with keys Im1, Im2 and Fm1, leaves xkeys holding
				// only Im2 and fkeys holding Im1 and Fm1.
				foreach (Tuple<string, int> tuple in OpAtom.Find(array, new string[] { "Do" }))
				{
					NameAtom na = OpAtom.GetParameter(array, tuple.Item2) as NameAtom;
					if (na != null)
					{
						xkeys.Remove(na.Text);
						fkeys.Add(na.Text);
					}
				}
				// Unused names are only deleted when image removal was requested. Otherwise xkeys
				// is used just for bookkeeping.
				if (removeUnusedImages)
					foreach (string xkey in xkeys)
						xobjs.Remove(xkey);
			}

			// handle fonts
			if (ffkeys != null)
			{
				// For each Tf operator, the first operand is taken as the font resource name. Any
				// Font key never named by a Tf is removed from the dictionary.
				foreach (Tuple<string, int> tuple in OpAtom.Find(array, new string[] { "Tf" }))
				{
					Atom[] parameters = OpAtom.GetParameters(array, tuple.Item2);
					if (parameters != null)
					{
						NameAtom na = (NameAtom)parameters[0];
						ffkeys.Remove(na.Text);
					}
				}
				foreach (string ffkey in ffkeys)
					fonts.Remove(ffkey);
			}

			// recurse
			if (fkeys != null)
			{
				// Only used names that resolve to form XObjects are descended into. Images among
				// them are skipped.
				foreach (string fkey in fkeys)
				{
					IndirectObject fobj = obj.ResolveObj(Atom.GetItem(xobjs, fkey));
					if (fobj is FormXObject)
						FilterResources(fobj, removeUnusedImages, removeUnusedFonts, processed);
				}
			}
		}

		// images

		private void CompressImages()
		{
			// A separate image operation over the same page contents gathers each image, together
			// with its renditions, which carry page ID and DPI.
			ImageOperation io = new ImageOperation(op.PageContents.Doc);
			io.PageContents = op.PageContents;
			ICollection<ImageProperties> props = io.GetImageProperties();

			// cull images
			IDictionary<int, ProcessingObjectEventArgs> approvedImages = FilterImages(io, props);

			// refactor images
			if (op.RefactorImages)
			{
				// Masks are made shared first, then duplicate images are merged. From here on, the
				// reduced list returned by NestImages replaces props.
				RelateImages(io, props);
				props = NestImages(io, props);
			}

			// compress images
			if (op.CompressImages)
			{
				// create tasks
				IDictionary<int, ImageCompressionTask> tasks = ConstructCompressionTasks(io, props, approvedImages);

				// compress the remaining images
				CompressCompressionTasks(tasks, approvedImages);
			}
		}

		/// <summary>
		/// Raises a processing event for each image. A cancelled image is stored with a null value,
		/// and so are its Mask and SMask. An approved image stores its event args so the tag can be
		/// returned later. IDs missing from the dictionary, such as masks of approved images, are
		/// treated as allowed by later steps.
		/// </summary>
		private IDictionary<int, ProcessingObjectEventArgs> FilterImages(ImageOperation io, ICollection<ImageProperties> props)
		{
			SortedDictionary<int, ProcessingObjectEventArgs> d = new SortedDictionary<int, ProcessingObjectEventArgs>();
			foreach (ImageProperties i in props)
			{
				// test image
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(i.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
				op.OnProcessingObject(e);
				if (e.Cancel)
				{
					// don't handle this image
					d[i.PixMap.ID] = null;

					// also unavailable to caller
					if (i.PixMap.Mask != null)
						d[i.PixMap.Mask.ID] = null;
					if (i.PixMap.SMask != null)
						d[i.PixMap.SMask.ID] = null;
				}
				else
				{
					// handle this image
					d[i.PixMap.ID] = e;
				}
			}
			return d;
		}

		/// <summary>
		/// Runs one pass over stencil masks and one over soft masks. Each mask is bucketed by hash
		/// key, and when a mask equals one already recorded in its bucket, the image is pointed at
		/// the recorded object. Duplicate masks therefore end up as one shared object.
		/// </summary>
		private void RelateImages(ImageOperation io, ICollection<ImageProperties> props)
		{
			// collect existing relationships
			foreach (bool mask in new bool[] { true, false })
			{
				// collect group members
				SortedDictionary<int, List<PixMap>> d = new SortedDictionary<int, List<PixMap>>();
				foreach (ImageProperties i in props)
				{
					// get property
					bool is_group = false;
					PixMap pm = mask ? i.PixMap.Mask : i.PixMap.SMask;
					if (pm != null)
					{
						// The key only narrows the search. The full Atom and Data comparison below
						// decides whether two masks truly match.
						int key = KeyForMaskOrSMask(pm);

						// test for existing collection
						List<PixMap> l = null;
						if (d.TryGetValue(key, out l))
						{
							// identify matches, if present
							foreach (PixMap i2 in l)
							{
								if (i2.Equals(pm, ComparisonType.Atom | ComparisonType.Data))
								{
									// apply RECORDED mask or smask
									if (mask) i.PixMap.Mask = i2; else i.PixMap.SMask = i2;

									// stop looking
									break;
								}
							}
						}
						else
							d[key] = new List<PixMap>();

						// record reference
						if (!is_group)
							d[key].Add(pm);
					}
				}
			}
		}

		/// <summary>
		/// Merges images that are equal by dictionary and data. The first image seen in each hash
		/// bucket is kept. Each duplicate's renditions move onto the kept image, and references to
		/// the duplicate in each affected page's XObject resources are pointed at the kept image's
		/// ID.
		/// </summary>
		private ICollection<ImageProperties> NestImages(ImageOperation io, ICollection<ImageProperties> props)
		{
			// merge dupes into nests of renditions
			List<ImageProperties> final = new List<ImageProperties>();

			// bucket images by key
			SortedDictionary<int, List<ImageProperties>> organization = new SortedDictionary<int, List<ImageProperties>>();

			// track page content refs
			ISet<Atom> refs;
			// Caches each page's XObject resource atoms so that a page is scanned once, however
			// many duplicates it places.
			SortedDictionary<int, ISet<Atom>> node = new SortedDictionary<int, ISet<Atom>>();

			// handle images
			Doc doc = op.PageContents.Doc;
			ObjectSoup soup = doc.ObjectSoup;
			foreach (ImageProperties i in props)
			{
				// check if unique
				bool is_product = false;
				// Despite the variable name, this holds the hash key from KeyForMaskOrSMask, not a
				// width.
				int nominalWidth = KeyForMaskOrSMask(i.PixMap);
				List<ImageProperties> props2 = null;
				if (organization.TryGetValue(nominalWidth, out props2))
				{
					// compare to this list
					foreach (ImageProperties i2 in props2)
					{
						// not unique
						if (i2.PixMap.Equals(i.PixMap, ComparisonType.Atom | ComparisonType.Data))
						{
							// merge renditions
							foreach (ImageRendition rendition in i.Renditions)
							{
								// lookup page references
								refs = null;
								if (!node.TryGetValue(rendition.PageID, out refs))
								{
									// An ID that does not resolve to a page caches an empty set,
									// so nothing is redirected for that rendition.
									Page page = soup[rendition.PageID] as Page;
									if (page != null)
										refs = page.GetResourcesByType("XObject", true, true, true, true, null);
									else
										refs = new HashSet<Atom>();
									node[rendition.PageID] = refs;
								}

								// redirect matching refs
								foreach (Atom atom in refs)
								{
									RefAtom ra = atom as RefAtom;
									// For example, if image 12 duplicates kept image 7, every
									// RefAtom with ID 12 in that page's resources becomes 7.
									if (ra != null && ra.ID == i.PixMap.ID)
										ra.ID = i2.PixMap.ID;
								}

								// copy rendition
								i2.Renditions.Add(rendition);
							}
							is_product = true;
							break;
						}
					}
				}
				else
					organization[nominalWidth] = new List<ImageProperties>();

				// keep unique ones
				if (!is_product)
				{
					// Each unique image goes into the returned list and into its bucket, so later
					// equal images can merge into it.
					final.Add(i);
					organization[nominalWidth].Add(i);
				}
			}

			// return new list
			return final;
		}

		/// <summary>
		/// Writes into the PixMap's info entries before hashing, so calling it changes the image's
		/// stored info. The returned hash serves only as a bucket key.
		/// </summary>
		private static int KeyForMaskOrSMask(PixMap pm)
		{
			// clear annotations
			pm.SetInfo("ABCpdf.LightweightKey", string.Empty);

			// only consider widths
			if (pm.GetInfo("ABCpdf.Annotated").Contains("Masked"))
				pm.SetInfo("ABCpdf.Annotated", pm.GetInfo("ImageWidth"));

			return pm.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
		}

		private IDictionary<int, ImageCompressionTask> ConstructCompressionTasks(ImageOperation io, ICollection<ImageProperties> props, IDictionary<int, ProcessingObjectEventArgs> approvedImages)
		{
			// palettization check
			bool test_palettization_tolerance = op.PalettizationTolerance > 1.525902189669642E-05;

			// result
			SortedDictionary<int, ImageCompressionTask> d = new SortedDictionary<int, ImageCompressionTask>();

			// groups needing consistent sizes
			HashSet<ImageCompressionTaskGroup> lockedGroups = new HashSet<ImageCompressionTaskGroup>();
			foreach (ImageProperties item in props)
			{
				// lowest resolution over all renditions
				double dpiX = double.MaxValue;
				double dpiY = double.MaxValue;
				foreach (ImageRendition rendition in item.Renditions)
				{
					if (rendition.DpiX < dpiX)
						dpiX = rendition.DpiX;
					if (rendition.DpiY < dpiY)
						dpiY = rendition.DpiY;
				}

				// setup
				ColorSpaceType cs = item.PixMap.ColorSpaceType;
				// The classes are tested in order: stencil mask, palette or special color space,
				// multi-component color, multi-bit single-component gray, then 1-bit. An image
				// matching none of them gets no task.
				bool m = item.PixMap.ImageMask;
				bool p = m || cs == ColorSpaceType.Indexed || cs == ColorSpaceType.Pattern || cs == ColorSpaceType.DeviceN || cs == ColorSpaceType.None;
				bool c = item.PixMap.Components > 1;
				bool g = item.PixMap.Components == 1 && item.PixMap.BitsPerComponent > 1;
				bool b = item.PixMap.Components == 1 && item.PixMap.BitsPerComponent == 1;

				// choose options
				ImageCompressionTask t = null;
				if (m)
					// stencil mask
					t = new ImageCompressionTask(item.PixMap, dpiX, dpiY, op.MonochromeImageDpi, op.MonochromeImageCompression, op.MonochromeImageQuality, 1);
				else if (p)
					// palette or special color space
					t = new ImageCompressionTask(item.PixMap, CompressionType.Flate, 100, 0);
				else if (c)
				{
					// color
					t = new ImageCompressionTask(item.PixMap, dpiX, dpiY, op.ColorImageDpi, op.ColorImageCompression, op.ColorImageQuality, 0);

					// Color images also get a bitonal task as a fallback, which DoIt uses if the
					// image proves black and white within the tolerance.
					if (test_palettization_tolerance)
					{
						t.PalettizationTolerance = op.PalettizationTolerance;
						t.PalettizationTask = new ImageCompressionTask(item.PixMap, dpiX, dpiY, op.MonochromeImageDpi, op.MonochromeImageCompression, op.MonochromeImageQuality, 1);
					}
				}
				else if (g)
					// grayscale
					t = new ImageCompressionTask(item.PixMap, dpiX, dpiY, op.GrayImageDpi, op.GrayImageCompression, op.GrayImageQuality, 0);
				else if (b)
					// bitonal
					t = new ImageCompressionTask(item.PixMap, dpiX, dpiY, op.MonochromeImageDpi, op.MonochromeImageCompression, op.MonochromeImageQuality, 1);
				if (t != null)
					d[item.PixMap.ID] = t;

				// soft mask must match its image
				PixMap m2 = item.PixMap.SMask;
				if (m2 != null)
				{
					// An image with a soft mask loses its stencil Mask here, so only the soft-mask
					// branch applies to it.
					item.PixMap.Mask = null;

					// test image
					ImageCompressionTask t2 = null;
					d.TryGetValue(m2.ID, out t2);
					// A soft mask shared by several images gets one task, created the first time
					// it is seen.
					if (t2 == null)
					{
						if (t == null)
							throw PDFException.Create("Computing default image for SMask (ID=" + m2.ID + ") failed.");

						// The soft mask's effective DPI is scaled to the image task's width. For
						// example, image dpiX 300, task width 500 and an SMask 1000 px wide give
						// 600 dpi. At a gray target of 150 that yields 250 px, which the merge
						// below then raises to 500.
						double ns1 = (dpiX / t.Width) * m2.Width;
						double ns2 = (dpiY / t.Height) * m2.Height;

						// The soft mask is resampled to at least 8 bits per component.
						t2 = new ImageCompressionTask(m2, ns1, ns2, op.GrayImageDpi, op.GrayImageCompression, op.GrayImageQuality, Math.Max(8, m2.BitsPerComponent));
						d[m2.ID] = t2;
					}

					// merge dimensions
					t2.Width = Math.Max(t2.Width, t.Width);
					t2.Height = Math.Max(t2.Height, t.Height);

					// drop all-zero mattes
					if (m2.Matte != null)
					{
						// says if one of these values is non-zero
						bool smaskRemovable = false;
						// The loop stops at the first Matte entry whose absolute value exceeds the
						// small threshold. If no entry does, the Matte is cleared: [0 0 0] is
						// cleared, while [0 0.5 0] is kept.
						foreach (Atom atom in m2.Matte)
						{
							smaskRemovable = Math.Abs(Atom.GetDouble(m2.Resolve(atom))) > 0.00001525902189669642;
							if (smaskRemovable)
								break;
						}
						if (!smaskRemovable)
							m2.Matte = null;
					}

					// merge these two images into a group that must keep mutually consistent sizes
					if (m2.Matte != null)
					{
						// find existing group
						ImageCompressionTaskGroup newGroup = t2.Group;
						if (newGroup == null)
						{
							// create new group as needed
							newGroup = new ImageCompressionTaskGroup();
							t2.Group = newGroup;
						}
						t.Group = newGroup;

						// associate into new group
						newGroup.Dependencies.Add(t2);
						newGroup.Dependencies.Add(t);

						// for final (below) size propagation
						lockedGroups.Add(newGroup);

						// don't palettize
						t.PalettizationTolerance = 0;
						t.PalettizationTask = null;
					}
				}

				// stencil mask must be at least as large as its image
				m2 = m2 != null ? null : item.PixMap.Mask;
				if (m2 != null)
				{
					// test image
					ImageCompressionTask t2 = null;
					d.TryGetValue(m2.ID, out t2);
					if (t2 == null)
					{
						// Tasks from the fixed-size constructor carry no TargetDPI, so the
						// monochrome DPI alone is used for them.
						double targetDPI = op.MonochromeImageDpi;
						if (t.TargetDPI.HasValue)
							targetDPI = Math.Max(targetDPI, t.TargetDPI.Value);
						t2 = new ImageCompressionTask(m2, dpiX, dpiY, targetDPI, op.MonochromeImageCompression, op.MonochromeImageQuality, 1);
						d[m2.ID] = t2;
					}

					// merge dimensions
					t2.Width = Math.Max(t2.Width, t.Width);
					t2.Height = Math.Max(t2.Height, t.Height);
				}
			}

			// align sizes within groups
			foreach (ImageCompressionTaskGroup grid in lockedGroups)
			{
				// check availability
				int w = 0;
				int h = 0;
				bool ignoreGrid = false;
				foreach (ImageCompressionTask task in grid.Dependencies)
				{
					ProcessingObjectEventArgs ev = null;
					if (approvedImages.TryGetValue(task.PixMap.ID, out ev) && ev == null)
					{
						ignoreGrid = true;
						break;
					}
					w = Math.Max(w, task.Width);
					h = Math.Max(h, task.Height);
				}

				// propagate sizes
				foreach (ImageCompressionTask task in grid.Dependencies)
				{
					if (ignoreGrid)
						approvedImages[task.PixMap.ID] = null;
					else
					{
						task.Width = w;
						task.Height = h;
					}
				}
			}

			// result
			return d;
		}

		/// <summary>
		/// Runs the tasks in ascending image ID order. Cancelled IDs are skipped. Exceptions from
		/// compression are caught and only recorded as a failure, so one bad image does not stop
		/// the rest.
		/// </summary>
		private void CompressCompressionTasks(IDictionary<int, ImageCompressionTask> imageTasks, IDictionary<int, ProcessingObjectEventArgs> approvedImages)
		{
			// handle tasks
			foreach (KeyValuePair<int, ImageCompressionTask> tp in imageTasks)
			{
				// check availability
				ProcessingObjectEventArgs approval = null;
				if (approvedImages.TryGetValue(tp.Key, out approval))
				{
					// user disallowed processing?
					if (approval == null)
						continue;
				}

				// compress
				bool ok = true;
				ImageCompressionTask t = tp.Value;
				ImageCompressionTaskGroup group = t.Group;
				try
				{
					// Start returns false once the group has finished, for example after an
					// earlier rollback. The throw then marks this member failed without touching
					// its image.
					if (group != null && !group.Start(t.PixMap.ID))
						throw new Exception("Start failed due to identity error");
					t.DoIt();
				}
				catch (Exception)
				{
					ok = false;
				}

				// atomic restore
				try
				{
					// Finish runs whether or not compression succeeded. A failure rolls back every
					// member already processed in the group.
					if (group != null)
						group.Finish(ok);
				}
				catch (Exception)
				{
					ok = false;
				}

				// report progress
				if (approval != null)
				{
					ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(tp.Value.PixMap, ok);
					e.Tag = approval.Tag;
					op.OnProcessedObject(e);
				}
			}
		}

		private void CompressStreams()
		{
			List<StreamObject> objs = new List<StreamObject>();
			ObjectSoup soup = op.PageContents.Doc.ObjectSoup;

			// collect all streams
			int soupCount = soup.Count;
			// Streams are gathered by index up to the count taken at the start, then compressed in
			// a second pass.
			for (int i = 0; i < soupCount; i++)
			{
				StreamObject stream = soup.GetStreamObjectOfType(i, null);
				if (stream != null)
					objs.Add(stream);
			}

			// snap-compress all but already Flated and unknown streams
			foreach (StreamObject stream in objs)
			{
				CompressionType[] comps = stream.Compressions;
				CompressionType comp = comps.Length == 0 ? CompressionType.None : comps[0];
				// Only the first filter is checked. Streams whose first filter is none or an ASCII
				// encoding are Flate-compressed, and all other streams are left as they are.
				if (comp == CompressionType.None || comp == CompressionType.Ascii85 || comp == CompressionType.AsciiHex)
					stream.CompressFlate();
			}
		}

		/// <summary>
		/// Only the keys are used. The bool values are ignored.
		/// </summary>
		private void InvalidatePages(IDictionary<int, bool> pages)
		{
			foreach (KeyValuePair<int, bool> page in pages)
				op.PageContents.InvalidatePage(page.Key);
		}

		// fonts

		private void SimpleFonts(FontObject[] simpleFonts)
		{
			// Handles every font from the catalog, not just simple ones. Fonts whose Unembed info
			// starts with the marker checked here, and composite identity fonts, are skipped
			// without any events.
			Doc doc = op.PageContents.Doc;
			foreach (FontObject fo in simpleFonts)
			{
				// skip weird fonts
				if (doc.GetInfo(fo.ID, "Unembed").StartsWith("NYI", StringComparison.Ordinal))
					continue;
				if (fo.IsComposite && fo.IsIdentity)
					continue;

				// check availability
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(fo, new ProcessingInfo(ProcessingSourceType.Font));
				op.OnProcessingObject(e);
				// A cancelled font is skipped and raises no processed event.
				if (e.Cancel)
					continue;

				// leave symbolic simple fonts embedded
				if (fo.IsComposite || !((fo.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic))
				{
					// A null candidate means no language information is gathered here.
					string substitute = FindSubstituteFont(fo.BaseFont, op.UnembedUnusualFonts, null);
					if (substitute != null)
					{
						if (substitute != fo.BaseFont)
						{
							// record the substitute name
							doc.SetInfo(fo.ID, "ContentSubstitution", substitute);
						}

						// A font is only unembedded when a substitute name was found. The name is
						// recorded only when it differs from the font's base name.
						fo.UnembedFont();
					}
				}

				// report progress
				ProcessedObjectEventArgs e2 = new ProcessedObjectEventArgs(fo, true);
				e2.Tag = e.Tag;
				op.OnProcessedObject(e2);
			}
		}

		private void CompositeFonts(FontObject[] fonts, IDictionary<int, bool> touchedPages)
		{
			// add pages for metrics
			op.PageContents.AddPages();

			// implementation
			new UnembedComplexFonts(op, fonts, touchedPages) { Warnings = op.Warnings }
				.Unembed();
		}

		// font substitution

		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
		{
			// fast path for non-problem fonts
			switch (name != null ? name.Length : -1)
			{
				case 7:
					// The first character separates the three 7-character names in the table.
					switch (name[0])
					{
						case 'C':
							if (name == "Calibri")
								return "Carlito-Regular";
							break;
						case 'A':
							if (name == "ArialMT")
								return "LiberationSans";
							break;
						case 'G':
							if (name == "Georgia")
								return "LiberationSans";
							break;
					}
					break;
				case 10:
					if (name == "Arial,Bold")
						return "LiberationSans";
					break;
				case 12:
					if (name == "Arial-BoldMT")
						return "LiberationSans";
					break;
				case 17:
					if (name == "TimesNewRomanPSMT")
						return "LiberationSerif";
					break;
				case 14:
					// The third character separates the four 14-character names in the table.
					switch (name[2])
					{
						case 'i':
							if (name == "Arial-ItalicMT")
								return "LiberationSans";
							break;
						case 'l':
							if (name == "Calibri,Italic")
								return "Carlito-Regular";
							break;
						case 'm':
							if (name == "Cambria,Italic")
								return "Caladea-Regular";
							break;
						case 'o':
							if (name == "Georgia,Italic")
								return "LiberationSans";
							break;
					}
					break;
				case 18:
					if (name == "Arial-BoldItalicMT")
						return "LiberationSans";
					break;
				case 5:
					if (name == "Arial")
						return "LiberationSans";
					break;
				case 11:
					if (name == "ArialNarrow")
						return "LiberationSans";
					break;
				case 13:
					if (name == "TimesNewRoman")
						return "LiberationSerif";
					break;
				case 19:
					if (name == "Arial-ItalicMT,Bold")
						return "LiberationSans";
					break;
				case 25:
					if (name == "Arial-ItalicMT,BoldItalic")
						return "LiberationSans";
					break;
			}

			// manage unusual fonts?
			if (allowUnusualFonts)
			{
				if (name == null) return null;
				bool i = name.EndsWith(",Italic");
				bool b = i || name.EndsWith(",Bold");
				bool m = i || name.EndsWith("-Oblique");
				// Any of the three suffixes sends the name to the normalized installed-font
				// search, which returns null when nothing matches.
				if ((i || b) || m)
					return FindSubstituteFont(name);
				return name;
			}

			// ask system
			XFont[] fonts = XFont.FindByName(name);
			if (fonts.Length == 0)
				return null;

			// also manage unusual family
			foreach (XFont font in fonts)
			{
				if (font.Symbolic)
					return null;
			}

			// file available languages
			if (outCandidate != null)
			{
				// Double-byte languages from all matches are merged into the candidate. The first
				// list found is assigned directly, and later additions copy it first. For example,
				// a font with [x, y] then one with [y, z] leaves the candidate with a new list [x,
				// y, z], while the first font's list is unchanged.
				List<LanguageType> languages = null;
				for (int i = 0; i < fonts.Length; i++)
				{
					IList<LanguageType> languages2 = fonts[i].SupportedDoubleByteLanguages;
					if (languages2 != null && languages2.Count > 0)
					{
						if (languages != null || outCandidate.DoubleByteLanguages != null)
						{
							for (int j = 0; j < languages2.Count; j++)
							{
								if (!(languages ?? outCandidate.DoubleByteLanguages).Contains(languages2[j]))
								{
									if (languages == null)
									{
										languages = new List<LanguageType>(outCandidate.DoubleByteLanguages);
										outCandidate.DoubleByteLanguages = languages;
									}

									// capture
									languages.Add(languages2[j]);
								}
							}
						}
						else
							outCandidate.DoubleByteLanguages = languages2;
					}
				}
			}

			// same
			return name;
		}

		/// <summary>
		/// Removes the letter pairs and lowercases the name on both sides, then returns the
		/// PostScript name of the first installed font with a matching normalized name, or null if
		/// there is none. For example, Foo-BoldMT becomes foo-bold and matches an installed name
		/// Foo-Bold.
		/// </summary>
		public static string FindSubstituteFont(string name)
		{
			name = name
				.Replace("MT", string.Empty)
				.Replace("PS", string.Empty)
				.Replace("PSMT", string.Empty)
				.ToLowerInvariant();
			foreach (XFont font in XFont.FindAll())
			{
				foreach (string name2 in font.Names)
				{
					string t = name2
						.Replace("MT", string.Empty)
						.Replace("PS", string.Empty)
						.Replace("PSMT", string.Empty)
						.ToLowerInvariant();
					if (t == name)
						return font.PostScriptName;
				}
			}
			return null;
		}

		// implementation details

		internal sealed class ImageCompressionTask
		{
			/// <summary>
			/// Width and Height are the target pixel size. Resize is only applied when they differ
			/// from the image's current size.
			/// </summary>
			public int Width;
			public int Height;
			public int ImageQuality = 75;
			public PixMap PixMap;
			public CompressionType Compression;
			/// <summary>
			/// A value of 0 leaves the bit depth unchanged. Any other value is passed to
			/// PixMap.Resample after decompression.
			/// </summary>
			public int Resample;
			public double? TargetDPI;
			/// <summary>
			/// JPEG is swapped for Flate when the target area is at most 14*14 = 196 pixels: 14x14
			/// uses Flate, while 15x14, at 210 pixels, uses JPEG.
			/// </summary>
			public int MinimumJpegSize = 14;
			public double PalettizationTolerance;
			public ImageCompressionTask PalettizationTask;
			public ImageCompressionTaskGroup Group;

			public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample)
			{
				// setup
				Width = pixMap.Width;
				Height = pixMap.Height;
				PixMap = pixMap;
				Compression = targetCompression;
				ImageQuality = targetQuality;
				Resample = resample;
			}

			/// <summary>
			/// Each dimension is downscaled only when it is over 4 px, the target is below the
			/// source DPI and that DPI is known. The result is truncated, with a floor of 4. For
			/// example, 1200 px at 300 dpi with a 150 target gives 600, while 10 px at 300 dpi with
			/// a 72 target gives 2.4, raised to 4.
			/// </summary>
			public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample)
			{
				// setup
				Width = pixMap.Width;
				if (Width > 4 && targetDpi < dpiX && dpiX != double.MaxValue)
				{
					double analogousWidth = (Width * targetDpi) / dpiX;
					if (analogousWidth < Width)
						Width = (int)Math.Max(analogousWidth, 4);
				}
				Height = pixMap.Height;
				if (Height > 4 && targetDpi < dpiY && dpiY != double.MaxValue)
				{
					double analogousHeight = (Height * targetDpi) / dpiY;
					if (analogousHeight < Height)
						Height = (int)Math.Max(analogousHeight, 4);
				}

				// setup
				PixMap = pixMap;
				Compression = targetCompression;
				ImageQuality = targetQuality;
				Resample = resample;
				TargetDPI = targetDpi;
			}

			/// <summary>
			/// The palettization task wraps the same PixMap object. When the image proves black and
			/// white, its bitonal settings compress the converted data in place of this task's
			/// settings.
			/// </summary>
			public void DoIt()
			{
				// optionally, try palettization to achieve a much smaller result
				if (PalettizationTask != null && TryPalettization())
					// if successful, handle alternative approach
					PalettizationTask.DoOrdinaryIt();
				else
					// handle original treatment
					DoOrdinaryIt();
			}

			/// <summary>
			/// Resolves an ICC profile to its alternate space and only acts on DeviceRGB. A clone
			/// is added to the soup, converted to gray and tested against the tolerance. On
			/// success, the clone is reduced to 1 bit and its dictionary and data are copied back.
			/// The clone is always removed from the soup and disposed, even when an exception
			/// occurs.
			/// </summary>
			private bool TryPalettization()
			{
				// DeviceRGB colors can be adapted to grayscale as special case
				ColorSpaceType cs = PixMap.ColorSpaceType;
				if (cs == ColorSpaceType.ICCBased)
					cs = PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				if (cs == ColorSpaceType.DeviceRGB)
				{
					// copy
					PixMap tp = null;
					try
					{
						tp = (PixMap)PixMap.Clone();
						PixMap.Soup.Add(tp);

						// standard prenormalization
						if (cs == ColorSpaceType.DeviceCMYK)
							tp.Recolor(new ColorSpace(tp.Soup, ColorSpaceType.DeviceRGB));

						// try grayscale condensation
						if (tp.IsGrayscale(0))
						{
							// is it possible to fit in indexed palette?
							tp.Recolor(new ColorSpace(tp.Soup, ColorSpaceType.DeviceGray));
							if (tp.IsBlackAndWhite(PalettizationTolerance))
							{
								// finish condensation
								tp.Resample(1);
								PixMap.Atom = tp.Atom.Clone();
								PixMap.SetData(tp);

								// report that the image was so treated
								return true;
							}
						}
					}
					finally
					{
						if (tp != null)
						{
							if (tp.Soup != null)
								tp.Soup.Remove(tp);

							// cleanup wayward copy
							tp.Dispose();
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Each case re-encodes only when the image is not already under exactly that single
			/// filter. JPEG and JPX also re-encode at any quality below 100.
			/// </summary>
			private void DoOrdinaryIt()
			{
				// setup
				if (PixMap.Width != Width || PixMap.Height != Height)
					PixMap.Resize(Width, Height);
				CompressionType cmp = Compression;
				if (cmp == CompressionType.Jpeg && (Width * Height) <= (MinimumJpegSize * MinimumJpegSize))
					cmp = CompressionType.Flate;

				// check type
				CompressionType[] compressions = PixMap.Compressions;
				bool already = compressions.Length == 1 && compressions[0] == Compression;

				// handle type
				switch (cmp)
				{
					case CompressionType.Ascii85:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressAscii85();
						}
						break;
					case CompressionType.AsciiHex:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressAsciiHex();
						}
						break;
					case CompressionType.Flate:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressFlate();
						}
						break;
					case CompressionType.Ccitt:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressCcitt();
						}
						break;
					case CompressionType.Jpeg:
						if (!already || ImageQuality < 100)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressJpeg(ImageQuality);
						}
						break;
					case CompressionType.Jpx:
						if (!already || ImageQuality < 100)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressJpx(ImageQuality);
						}
						break;
					case CompressionType.RunLength:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressRunLength();
						}
						break;
					case CompressionType.Jbig2:
						if (!already)
						{
							PixMap.Decompress();
							if (Resample > 0)
								PixMap.Resample(Resample);
							PixMap.CompressJbig2();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Binds tasks that must change together. The first Start snapshots a clone of each
		/// member's PixMap, in Dependencies order. Any failure restores them all, and the group
		/// ends once every distinct member has succeeded.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup
		{
			public List<ImageCompressionTask> Dependencies;
			private List<PixMap> rollback;
			private HashSet<int> identities;
			private HashSet<int> processed;
			private bool finished;

			public ImageCompressionTaskGroup()
			{
				Dependencies = new List<ImageCompressionTask>();
				rollback = null;
				identities = null;
				processed = null;
				finished = false;
			}

			/// <summary>
			/// An ID outside the group throws, which the caller treats as a failure for that task.
			/// </summary>
			public bool Start(int id)
			{
				if (finished)
					return false;

				// create rollback cache, if necessary
				if (rollback == null)
				{
					rollback = new List<PixMap>();
					identities = new HashSet<int>();
					processed = new HashSet<int>();
					foreach (ImageCompressionTask task in Dependencies)
					{
						if (task.PixMap != null)
							identities.Add(task.PixMap.ID);
						rollback.Add(task.PixMap != null ? (PixMap)task.PixMap.Clone() : null);
					}
				}

				// check sanity
				if (!identities.Contains(id))
					throw new ArgumentException();

				// status
				processed.Add(id);

				// inform of success
				return true;
			}

			/// <summary>
			/// Success only commits once every distinct member ID has been started, so earlier
			/// members stay revertible until the last one succeeds.
			/// </summary>
			public void Finish(bool ok)
			{
				if (finished)
					return;

				// undo
				if (!ok)
				{
					Rollback();
					return;
				}

				// check status
				if (identities.Count == processed.Count)
					Commit();
			}

			/// <summary>
			/// Marking the group finished makes any later Start return false and any later Finish
			/// do nothing.
			/// </summary>
			public void Commit()
			{
				if (finished)
					return;

				// discard working copies
				if (rollback != null)
					rollback.Clear();

				// stop
				finished = true;
			}

			public void Rollback()
			{
				if (finished)
					return;
				// Restoring the dictionary atom and the data reverts the image, with each task
				// matched to its clone by list position.
				if (rollback != null && rollback.Count == Dependencies.Count)
				{
					for (int i = 0; i < Dependencies.Count; i++)
					{
						ImageCompressionTask t = Dependencies[i];
						PixMap pm = rollback[i];
						if (t.PixMap != null && pm != null)
						{
							t.PixMap.Atom = pm.Atom;
							t.PixMap.SetData(pm);
						}
					}
				}

				// discard working copies
				if (rollback != null)
					rollback.Clear();

				// stop
				finished = true;
			}
		}
	}
}
