/*
 * Shrinks a PDF document in place according to the switches and settings of a ReduceSizeOperation.
 * Compact first deduplicates and recompresses images, then unembeds simple and composite fonts,
 * then Flate-compresses streams with weak or no compression, and finally invalidates every page
 * recorded as changed. For images, one ImageCompressionTask is built per pixmap and per mask.
 * Tasks whose pixmap and soft mask must share a size, or roll back together, are tied by an
 * ImageCompressionTaskGroup. A per-image dictionary of processing-event arguments carries user
 * cancellations from the start events to the finish events.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>
	/// Size reduction class.
	/// </summary>
	internal sealed class ReduceSizeInternal {
		/// <summary>
		/// Reduce size operation.
		/// </summary>
		private ReduceSizeOperation Operation;

		/// <summary>
		/// Construction.
		/// </summary>
		/// <param name="op">Resize operation.</param>
		public ReduceSizeInternal(ReduceSizeOperation op) {
			// The operation supplies every setting, the page contents and its document, and the
			// processing events, so it must be fully configured before Compact runs.
			Operation = op;
		}

		/// <summary>
		/// Reduce the size of the document.
		/// </summary>
		public void Compact() {
			// The complex-font step fills this with the IDs of pages it changes, and
			// InvalidatePages reads only the keys; a SortedDictionary keeps page IDs unique and in
			// ascending order.
			SortedDictionary<int, bool> unembeddedObjs = new SortedDictionary<int, bool>();
			
			// Images go first, so the stream pass below only Flate-compresses image streams that
			// the image pass left uncompressed or with LZW or run-length.
			if (Operation.CompressImages || Operation.RefactorImages) {
				// It's important to compact BEFORE halving images, otherwise the identity checks
				// won't match substitute images.
				this.CompactImages();
			}
			if (Operation.UnembedSimpleFonts || Operation.UnembedComplexFonts) {
				// The font list is fetched once and shared by both unembedding passes, so the
				// simple pass has already processed any fonts the complex pass later sees.
				FontObject[] fonts = Operation.PageContents.Doc.ObjectSoup.Catalog.GetFonts();
				if (Operation.UnembedSimpleFonts) {
					this.UnembedSimpleFonts(fonts);
				}
				// Only this pass rewrites page content, so it alone adds entries to
				// unembeddedObjs.
				if (Operation.UnembedComplexFonts) {
					this.UnembedComplexFonts(fonts, unembeddedObjs);
				}
			}
			// The switch is a plain property on the operation, with no link to the image or font
			// switches.
			if (Operation.CompressStreams) {
				CompactStreams();
			}

			// All kinds of clipping can happen after unembedding fonts.
			this.InvalidatePages(unembeddedObjs);
		}

		/// <summary>
		/// Compact images.
		/// </summary>
		private void CompactImages() {
			// A helper operation over the same document and page contents is used only to gather
			// each image's properties and its renditions on pages.
			ImageOperation op = new ImageOperation(Operation.PageContents.Doc);
			op.PageContents = Operation.PageContents;
			ICollection<ImageProperties> properties = op.GetImageProperties();
			// This runs before pairing and merging, so every image, duplicates included, gets its
			// own processing event and possible cancellation.
			IDictionary<int, ProcessingObjectEventArgs> cancellations = this.ProcessImages(op, properties);

			// Masks are shared first, so that images whose mask references now match are more
			// likely to compare equal when whole images are merged.
			if (Operation.RefactorImages) {
				/* Identify image pairs:
				 *   - same color data.
				 *   - same mask data. */
				this.DetectPairs(op, properties);

				/* Identify similar images. */
				properties = this.AdvanceCompaction(op, properties);
			}
			// If refactoring ran, properties now holds only the first image of each identical set,
			// and that entry has gathered the renditions of every image merged into it.
			if (Operation.CompressImages) {
				/* Associate pages with images and mask data. */
				IDictionary<int, ImageCompressionTask> tasks = this.CollectTasks(op, properties, cancellations);

				/* Make any necessary adjustments. */
				this.ExecuteTasks(tasks, cancellations);
			}
		}

		/// <summary>
		/// Raise processing events for images.
		/// </summary>
		private IDictionary<int, ProcessingObjectEventArgs> ProcessImages(ImageOperation op, ICollection<ImageProperties> properties) {
			// Each value is the event's arguments, or null when the handler cancelled. A key that
			// is missing, as for a mask that is not itself a listed image, means no event was
			// raised, and the image counts as not cancelled.
			SortedDictionary<int, ProcessingObjectEventArgs> cancellations = new SortedDictionary<int, ProcessingObjectEventArgs>();
			foreach (ImageProperties props in properties) {
				ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(
					props.PixMap, new ProcessingInfo(ProcessingSourceType.Image)
				);

				Operation.OnProcessingObject(args);
				cancellations[props.PixMap.ID] = args.Cancel ? null : args;
			}
			return cancellations;
		}

		/// <summary>
		/// Identify image pairs.
		/// </summary>
		/// <param name="op">Image operation.</param>
		/// <param name="properties">Image properties.</param>
		private void DetectPairs(ImageOperation op, ICollection<ImageProperties> properties) {
			// The first pass shares hard masks (Mask) and the second shares soft masks (SMask),
			// with a fresh hash table for each pass so the two kinds are never matched with each
			// other.
			foreach(bool mask in new bool[]{ true, false }) {
				SortedDictionary<int, List<PixMap>> largest = new SortedDictionary<int, List<PixMap>>();
				int largestHash;
				PixMap otherPixMap;

				// Coarse comparisons based on hashing.
				foreach (ImageProperties props in properties) {
					// When no earlier equal mask is found, the mask stays on its image and becomes
					// the one later images share.
					otherPixMap = mask ? props.PixMap.Mask : props.PixMap.SMask;
					if (otherPixMap != null) {
						largestHash = CreateHash(otherPixMap);
						List<PixMap> list = null;
						// Buckets are keyed by hash, so equal hashes only narrow the search; the
						// full atom-and-data comparison below decides whether two masks are the
						// same.
						if (largest.TryGetValue(largestHash, out list)) {
							foreach (PixMap pixMap in list) {
								// On a match the image is pointed at the earlier, equal mask
								// object, so its own copy is no longer referenced from this image.
								if (pixMap.Equals(otherPixMap, ComparisonType.Atom | ComparisonType.Data)) {
									if (mask) {
										props.PixMap.Mask = pixMap;
									} else {
										props.PixMap.SMask = pixMap;
									}
									break;
								}
							}
						}
						else {
							largest[largestHash] = new List<PixMap>();
						}

						// The mask is added to the bucket whether or not a match was found, so a
						// bucket may hold several equal masks.
						largest[largestHash].Add(otherPixMap);
					}
				}
			}
		}

		/// <summary>
		/// Merge identical images.
		/// </summary>
		/// <param name="op">Image operation.</param>
		/// <param name="properties">Image properties.</param>
		/// <returns>Unique images.</returns>
		private ICollection<ImageProperties> AdvanceCompaction(ImageOperation op, ICollection<ImageProperties> properties) {
			// Holds one entry for each set of identical images, the first met, in input order;
			// that list is what gets compressed later.
			List<ImageProperties> result = new List<ImageProperties>();
			SortedDictionary<int, List<ImageProperties>> largest = new SortedDictionary<int, List<ImageProperties>>();
			// Caches each page's XObject resource atoms by page ID, so a page with several merged
			// images is only looked up once. A rendition whose page ID is not a Page gets an empty
			// set, and nothing is rewritten for it.
			SortedDictionary<int, ISet<Atom>> resources = new SortedDictionary<int, ISet<Atom>>();
			ObjectSoup soup = Operation.PageContents.Doc.ObjectSoup;
			int largestHash;
			bool hit;

			foreach (ImageProperties props in properties) {
				hit = false;
				largestHash = CreateHash(props.PixMap);
				List<ImageProperties> list = null;
				// Two images merge only if their hashes match and the full atom-and-data
				// comparison also succeeds.
				if (largest.TryGetValue(largestHash, out list)) {
					foreach (ImageProperties other in list) {
						if (other.PixMap.Equals(props.PixMap, ComparisonType.Atom | ComparisonType.Data)) {
							foreach (ImageRendition rendition in props.Renditions) {
								// Update page.
								ISet<Atom> pageResources = null;
								// For example, if images 5 and 9 are identical and 9 is drawn on
								// page 3, every reference to 9 in page 3's XObject resources
								// becomes a reference to 5.
								if (!resources.TryGetValue(rendition.PageID, out pageResources)) {
									Page page = soup[rendition.PageID] as Page;
									if (page != null) {
										pageResources = page.GetResourcesByType("XObject", true, true, true, true, null);
									}
									else {
										pageResources = new HashSet<Atom>();
									}
									resources[rendition.PageID] = pageResources;
								}
								foreach (Atom atom in pageResources) {
									RefAtom refAtom = atom as RefAtom;
									if (refAtom != null) {
										if (refAtom.ID == props.PixMap.ID) {
											refAtom.ID = other.PixMap.ID;
										}
									}
								}
								// The rendition moves to the kept image, so the minimum-DPI scan
								// in CollectTasks also covers pages where the duplicate was drawn.
								other.Renditions.Add(rendition);
							}
							hit = true;
							break;
						}
					}
				}
				else {
					largest[largestHash] = new List<ImageProperties>();
				}

				// A duplicate is neither returned nor added to the bucket, so later images are
				// compared only with kept images.
				if (!hit) {
					result.Add(props);
					largest[largestHash].Add(props);
				}
			}

			return result;
		}

		/// <summary>
		/// Create a hash code.
		/// </summary>
		/// <param name="pixMap">Pix map.</param>
		/// <returns>The hash.</returns>
		private static int CreateHash(PixMap pixMap) {
			// This writes to the pixmap before hashing, so the hash and the later Equals calls
			// also see these updated info values. It blanks "RecodeTime" and, where "RecodeName"
			// contains "SmallerFile", replaces it with the "GenerationLoss" value.
			pixMap.SetInfo("RecodeTime", string.Empty);
			if (pixMap.GetInfo("RecodeName").Contains("SmallerFile")) {
				pixMap.SetInfo("RecodeName", pixMap.GetInfo("GenerationLoss"));
			}
			// Uses the same comparison flags as the Equals calls in DetectPairs and
			// AdvanceCompaction, so each hash bucket matches the test used inside it.
			return pixMap.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
		}

		/// <summary>
		/// Collect image tasks and group.
		/// </summary>
		private IDictionary<int, ImageCompressionTask> CollectTasks(ImageOperation op, ICollection<ImageProperties> properties, IDictionary<int, ProcessingObjectEventArgs> cancellations) {
			// Keyed by pixmap ID, so a mask shared by several images gets one task. That task is
			// enlarged to the largest size any of those images asks for.
			SortedDictionary<int, ImageCompressionTask> result = new SortedDictionary<int, ImageCompressionTask>();
			HashSet<ImageCompressionTaskGroup> groups = new HashSet<ImageCompressionTaskGroup>();
			ImageCompressionTask task, subsubmask;
			PixMap submask;
			bool alpha, separate, lossy, halftone;
			double minDpiX, minDpiY;
			ColorSpaceType colorSpaceType;
			// Palettization is only tried when the tolerance is above one step in 16 bits,
			// 1/65535.
			bool tolerable = Operation.PalettizationTolerance > 1.0/65535;

			foreach (ImageProperties props in properties) {
				// The lowest DPI among an image's renditions sets the target size, so the largest
				// on-page rendition keeps enough pixels. For example, renditions at 300 and 600
				// DPI with a 150 DPI target give a minimum of 300, which halves the width. With no
				// renditions the minimum stays double.MaxValue, and the size is left as it is.
				minDpiX = double.MaxValue;
				minDpiY = double.MaxValue;
				foreach (ImageRendition rendition in props.Renditions) {
					if (rendition.DpiX < minDpiX) {
						minDpiX = rendition.DpiX;
					}
					if (rendition.DpiY < minDpiY) {
						minDpiY = rendition.DpiY;
					}
				}

				colorSpaceType = props.PixMap.ColorSpaceType;
				// Images in these color spaces are only re-encoded with Flate at full size and
				// quality 100, because resampling or lossy coding would change their color index
				// or component values.
				separate = (
					!props.PixMap.ImageMask && (
						colorSpaceType == ColorSpaceType.None || colorSpaceType == ColorSpaceType.Indexed ||
						colorSpaceType == ColorSpaceType.Pattern || colorSpaceType == ColorSpaceType.DeviceN ||
						colorSpaceType == ColorSpaceType.Separation
				 	)
				);
				// The branches are tried in order: image mask, then these special color spaces,
				// then images with more than one component (color settings), then single-component
				// images with more than one bit (gray settings), then one-bit images (monochrome
				// settings). Anything else gets no task.
				alpha = props.PixMap.Components > 1;
				lossy = props.PixMap.Components == 1 && props.PixMap.BitsPerComponent > 1;
				halftone = props.PixMap.Components == 1 && props.PixMap.BitsPerComponent == 1;

				task = null;
				// Image masks, like one-bit images, use the monochrome settings with a resample
				// value of 1.
				if (props.PixMap.ImageMask) {
					task = new ImageCompressionTask(
						props.PixMap,
						minDpiX,
						minDpiY,
						Operation.MonochromeImageDpi,
						Operation.MonochromeImageCompression,
						Operation.MonochromeImageQuality,
						1
					);
				} else if (separate) {
					task = new ImageCompressionTask(
						props.PixMap,
						CompressionType.Flate,
						100,
						0
					);
				} else if (alpha) {
					task = new ImageCompressionTask(
						props.PixMap,
						minDpiX,
						minDpiY,
						Operation.ColorImageDpi,
						Operation.ColorImageCompression,
						Operation.ColorImageQuality,
						0
					);
					// The fallback task uses monochrome settings; DoIt uses it only if the color
					// image turns out to be black and white within the tolerance.
					if (tolerable) {
						task.PalettizationTolerance = Operation.PalettizationTolerance;
						task.PalettizationTask = new ImageCompressionTask(
							props.PixMap,
							minDpiX,
							minDpiY,
							Operation.MonochromeImageDpi,
							Operation.MonochromeImageCompression,
							Operation.MonochromeImageQuality,
							1
						);
					}
				} else if (lossy) {
					task = new ImageCompressionTask(
						props.PixMap,
						minDpiX,
						minDpiY,
						Operation.GrayImageDpi,
						Operation.GrayImageCompression,
						Operation.GrayImageQuality,
						0
					);
				} else if (halftone) {
					task = new ImageCompressionTask(
						props.PixMap,
						minDpiX,
						minDpiY,
						Operation.MonochromeImageDpi,
						Operation.MonochromeImageCompression,
						Operation.MonochromeImageQuality,
						1
					);
				}

				if (task != null) {
					result[props.PixMap.ID] = task;
				}

				// With a soft mask present, any hard mask reference is dropped, and the soft mask
				// gets a gray-settings task that starts at this image's target size.
				submask = props.PixMap.SMask;
				if (submask != null) {
					props.PixMap.Mask = null;

					subsubmask = null;
					// A soft mask shared by several images keeps one task, grown to the largest
					// target width and height among them.
					result.TryGetValue(submask.ID, out subsubmask);
					if (subsubmask == null) {
						subsubmask = new ImageCompressionTask(
							submask,
							task.Width,
							task.Height,
							Operation.GrayImageCompression,
							Operation.GrayImageQuality,
							0
						);
						result[submask.ID] = subsubmask;
					}
					subsubmask.Width = Math.Max(subsubmask.Width, task.Width);
					subsubmask.Height = Math.Max(subsubmask.Height, task.Height);

					// A soft mask with a Matte entry must stay the same size as its parent image,
					// so the two tasks join one group. They are resized together below, and they
					// commit or roll back together in ExecuteTasks.
					if (submask.Matte != null) {
						ImageCompressionTaskGroup group = subsubmask.Group;
						if (group == null) {
							group = new ImageCompressionTaskGroup();
							subsubmask.Group = group;
						}
						
						task.Group = group;
						group.Dependencies.Add(subsubmask);
						group.Dependencies.Add(task);
						groups.Add(group);
					}
				}
				
				// A hard mask is only considered when the image has no soft mask; it is compressed
				// with monochrome settings at the largest target size among the images that use
				// it.
				submask = submask != null ? null : props.PixMap.Mask;
				if (submask != null) {
					subsubmask = null;
					result.TryGetValue(submask.ID, out subsubmask);
					if (subsubmask == null) {
						subsubmask = new ImageCompressionTask(
							submask,
							task.Width,
							task.Height,
							Operation.MonochromeImageCompression,
							Operation.MonochromeImageQuality,
							1
						);
						result[submask.ID] = subsubmask;
					}
					subsubmask.Width = Math.Max(subsubmask.Width, task.Width);
					subsubmask.Height = Math.Max(subsubmask.Height, task.Height);
				}
			}

			// If any member of a group was cancelled, every member is marked cancelled; otherwise
			// every member is set to the largest width and height in the group. For example, tasks
			// of 400x300 and 500x200 both become 500x300.
			foreach (ImageCompressionTaskGroup group in groups) {
				int maxWidth = 0, maxHeight = 0;
				bool cancelled = false;
				ProcessingObjectEventArgs args;

				foreach (ImageCompressionTask subtask in group.Dependencies) {
					args = null;
					// Only an entry that is present and null counts as a cancellation; a missing
					// entry does not.
					if (cancellations.TryGetValue(subtask.PixMap.ID, out args) && args == null) {
						cancelled = true;
						break;
					}
					maxWidth = Math.Max(maxWidth, subtask.Width);
					maxHeight = Math.Max(maxHeight, subtask.Height);
				}
				foreach (ImageCompressionTask subtask in group.Dependencies) {
					if (cancelled) {
						cancellations[subtask.PixMap.ID] = null;
					}
					else {
						subtask.Width = maxWidth;
						subtask.Height = maxHeight;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Execute tasks.
		/// </summary>
		/// <param name="tasks">Tasks.</param>
		/// <param name="cancellations">Processing event arguments, null where cancelled.</param>
		private void ExecuteTasks(IDictionary<int, ImageCompressionTask> tasks, IDictionary<int, ProcessingObjectEventArgs> cancellations) {
			foreach (KeyValuePair<int, ImageCompressionTask> kv in tasks) {
				ProcessingObjectEventArgs args = null;
				// A task runs when its pixmap has no entry (no event was raised) or its entry
				// holds live arguments; a null entry means cancelled.
				if (!cancellations.TryGetValue(kv.Key, out args) || args != null) {
					bool ok = true;
					ImageCompressionTask task = kv.Value;
					ImageCompressionTaskGroup group = task.Group;
					try {
						// Start returns false once the group has committed or rolled back, so the
						// throw sends the task to the failure path without changing its pixmap.
						if (group != null && !group.Start(task.PixMap.ID)) {
							throw new Exception("Internal error");
						}
						task.DoIt();
					}
					catch (Exception) {
						ok = false;
					}
					try {
						if (group != null) {
							group.Finish(ok);
						}
					}
					catch (Exception) {
						ok = false;
					}

					// The finished event is raised only for images that had a processing event,
					// and it carries the Tag the handler set on the start event.
					if (args != null) {
						ProcessedObjectEventArgs peArgs = new ProcessedObjectEventArgs(kv.Value.PixMap, ok);
						peArgs.Tag = args.Tag;
						Operation.OnProcessedObject(peArgs);
					}
				}
			}
		}

		/// <summary>
		/// Find the best substitute unembedded font for document viewing, and type
		/// overriden to simple where possible.
		/// </summary>
		/// <param name="name">Font name.</param>
		/// <param name="allowUnusualFonts">True, where unusual fonts are allowed.</param>
		/// <param name="outCandidate">Candidate.</param>
		/// <returns>Device font name.</returns>
		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate) {
			// The length switch, plus the character at index 5 where several names share a length,
			// picks one exact-match candidate from the fixed name table. A name in the table
			// returns its mapped device font without any installed-font lookup.
			if (name != null) {
				switch (name.Length) {
					case 10:
						if (name == "CourierNew") {
							return "Courier";
						}
						break;
					case 14:
						switch (name[5]) {
							case 'U':
								if (name == "ArialUnicodeMS") {
									return "Courier";
								}
								break;
							case 'M':
								if (name == "ArialMT,Italic") {
									return "Helvetica-Oblique";
								}
								break;
							case 'e':
								if (name == "CourierNewBold") {
									return "Courier";
								}
								break;
						}
						break;
					case 18:
						if (name == "TimesNewRoman,Bold") {
							return "Times-Roman";
						}
						break;
					case 24:
						if (name == "TimesNewRoman,BoldItalic") {
							return "Times-Roman";
						}
						break;
					case 17:
						switch (name[5]) {
							case 'U':
								if (name == "ArialUnicode,Bold") {
									return "Times-Roman";
								}
								break;
							case 'B':
								if (name == "ArialBlack,Italic") {
									return "Helvetica";
								}
								break;
							case 'e':
								if (name == "CourierNew,Italic") {
									return "Courier-Oblique";
								}
								break;
						}
						break;
					case 15:
						if (name == "ArialBlack,Bold") {
							return "Helvetica-Bold";
						}
						break;
					case 19:
						if (name == "ArialUnicodeMS,Bold") {
							return "Helvetica-Bold";
						}
						break;
					case 5:
						if (name == "Arial") {
							return "Helvetica";
						}
						break;
					case 11:
						if (name == "CourierBold") {
							return "Courier-Bold";
						}
						break;
					case 21:
						if (name == "CourierNew,BoldItalic") {
							return "Courier-BoldOblique";
						}
						break;
					case 7:
						if (name == "Courier") {
							return "Courier";
						}
						break;
				}
			}
			// If the name is null and no table entry matched, FindByName below receives null.
			if (allowUnusualFonts) {
				if (name == null) return null;
				bool narrow = name.EndsWith("Narrow");
				bool black = narrow || name.EndsWith("Black");
				bool condensed = narrow || name.EndsWith("Condensed");
				if (black || condensed) {
					return FindSubstituteFont(name);
				} else {
					return name;
				}
			} else {
				// Otherwise a name is kept only if an installed font has that name, and null is
				// returned when none does, which leaves a simple font embedded.
				XFont[] xFonts = XFont.FindByName(name);
				if (xFonts.Length != 0) {
					// Simple fonts can't work with Unicode character sets, so update the candidate.
					if (outCandidate != null) {
						List<LanguageType> compoundLanguages = null;
						IList<LanguageType> languages = null;
						for (int i = 0; i < xFonts.Length; i++) {
							languages = xFonts[i].SupportedDoubleByteLanguages;
							if (languages != null && languages.Count > 0) {
								// The candidate's double-byte languages become the union over all
								// matched fonts. The first non-empty list is assigned directly,
								// and it is copied into a new list before the first new language
								// is added, so the list taken from the font itself is never
								// modified.
								if (compoundLanguages != null || outCandidate.DoubleByteLanguages != null) {
									for (int j = 0; j < languages.Count; j++) {
										if (!(compoundLanguages ?? outCandidate.DoubleByteLanguages).Contains(languages[j])) {
											if (compoundLanguages == null) {
												compoundLanguages = new List<LanguageType>(outCandidate.DoubleByteLanguages);
												outCandidate.DoubleByteLanguages = compoundLanguages;
											}
											compoundLanguages.Add(languages[j]);
										}
									}
								}
								else {
									outCandidate.DoubleByteLanguages = languages;
								}
							}
						}
					}
					return name;
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// Find the best substitute unembedded font for document viewing.
		/// </summary>
		/// <param name="name">Font name.</param>
		/// <returns>Device font name.</returns>
		public static string FindSubstituteFont(string name) {
			// "MT", "PS" and "Std" are removed and the result is lowercased on both sides of the
			// comparison, so "ArialMT" and "Arial" both become "arial". The first installed font
			// with any matching name gives its PostScript name.
			name = name.Replace("MT", string.Empty).Replace("PS", string.Empty).Replace("Std", string.Empty).ToLowerInvariant();
			
			IList<XFont> xFonts = XFont.FindAll();
			foreach(XFont xFont in xFonts) {
				foreach(string xName in xFont.Names) {
					if (xName.Replace("MT", string.Empty).Replace("PS", string.Empty).Replace("Std", string.Empty).ToLowerInvariant() == name) {
						return xFont.PostScriptName;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Invalidate all modified pages - they must be regenerated.
		/// </summary>
		/// <param name="pages">Modified pages.</param>
		private void InvalidatePages(IDictionary<int, bool> pages) {
			foreach (KeyValuePair<int, bool> kv in pages) {
				Operation.PageContents.InvalidatePage(kv.Key);
			}
		}

		/// <summary>
		/// Unembed simple fonts.
		/// </summary>
		private void UnembedSimpleFonts(FontObject[] fonts) {
			Doc doc = Operation.PageContents.Doc;
			foreach (FontObject font in fonts) {
				// A font is handled only if it is not composite and its "Type" info does not
				// already start with "NotEmbedded".
				if (!font.IsComposite && !doc.GetInfo(font.ID, "Type").StartsWith("NotEmbedded", StringComparison.Ordinal)) {
					ProcessingObjectEventArgs e0 = new ProcessingObjectEventArgs(
						font,
						new ProcessingInfo(ProcessingSourceType.Font)
					);
					Operation.OnProcessingObject(e0);
					if (!e0.Cancel) {
						// Symbolic fonts are passed over but still get a finished event; a
						// substitute found for a nonsymbolic font leads to unembedding.
						if ((font.Flags & FontObject.FontFlags.Symbolic) == 0) {
							string substitute = FindSubstituteFont(font.BaseFont, Operation.UnembedUnusualFonts, null);
							/* Can only use for nonsymbolic fonts as we don't know about encoding. */
							if (substitute != null) { 
								// "Replace" is set only when the substitute differs, for example
								// "Arial" mapped to "Helvetica"; a name that maps to itself is
								// simply unembedded.
								if (substitute != font.BaseFont) {
									doc.SetInfo(font.ID, "Replace", substitute);
								}
								font.UnembedFont();
							}
						}
						// The event reports success whether or not the font was actually
						// unembedded.
						ProcessedObjectEventArgs e1 = new ProcessedObjectEventArgs(font, true);
						e1.Tag = e0.Tag;
						Operation.OnProcessedObject(e1);
					}
				}
			}
		}

		/// <summary>
		/// Unembed complex fonts.
		/// </summary>
		private void UnembedComplexFonts(FontObject[] fonts, IDictionary<int, bool> pages) {
			// Page contents are loaded before unembedding, and the changed page IDs come back
			// through pages for InvalidatePages.
			Operation.PageContents.AddPages();
			UnembedComplexFonts unembed = new UnembedComplexFonts(Operation, fonts, pages);
			unembed.Unembed();
		}

		/// <summary>
		/// Compact streams.
		/// </summary>
		private void CompactStreams() {
			int count, i;
			List<StreamObject> streams = new List<StreamObject>();
			ObjectSoup soup = Operation.PageContents.Doc.ObjectSoup;
			StreamObject stream;

			count = soup.Count;
			// All stream objects are gathered first and compressed afterwards, so compression
			// never runs during the index walk over the soup.
			for(i = 0; i < count; i++) {
				stream = soup.GetStreamObjectOfType(i, null);
				if (stream != null) {
					streams.Add(stream);
				}
			}

			foreach (StreamObject so in streams) {
				CompressionType[] compressions = so.Compressions;
				// Only the first filter is checked. Streams with no filter, or with LZW or
				// run-length first, are recompressed with Flate, and all others keep their
				// encoding.
				CompressionType compression = compressions.Length >= 1 ? compressions[0] : CompressionType.None;
				if (compression == CompressionType.None ||
					compression == CompressionType.Lzw ||
					compression == CompressionType.RunLength) {
					so.CompressFlate();
				}
			}
		}

		/// <summary>
		/// Image compression task.
		/// </summary>
		internal sealed class ImageCompressionTask {
			/// <summary>
			/// Target pixel size; DoItForReal resizes the pixmap when this differs from its current
			/// size.
			/// </summary>
			public int Width;
			public int Height;
			public PixMap PixMap;
			public CompressionType Compression;
			public int ImageQuality = 75;
			public int Resample;
			/// <summary>
			/// Side length in pixels below which JPEG is not worth it: images of 14x14 = 196 pixels
			/// or fewer are stored with Flate instead.
			/// </summary>
			public int MinimumJpegSize = 14;
			public double PalettizationTolerance;
			public ImageCompressionTask PalettizationTask;
			public ImageCompressionTaskGroup Group;

			/// <summary>
			/// Construction.
			/// </summary>
			/// <param name="pixMap">Pix map.</param>
			/// <param name="width">Target width.</param>
			/// <param name="height">Target height.</param>
			/// <param name="targetCompression">Compression type.</param>
			/// <param name="targetQuality">Image quality.</param>
			/// <param name="resample">Resample factor.</param>
			public ImageCompressionTask(PixMap pixMap, int width, int height, CompressionType targetCompression, int targetQuality, int resample) {
				this.Width = width;
				this.Height = height;
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
			}

			/// <summary>
			/// Construction.
			/// </summary>
			/// <param name="pixMap">Pix map.</param>
			/// <param name="targetCompression">Compression type.</param>
			/// <param name="targetQuality">Image quality.</param>
			/// <param name="resample">Resample factor.</param>
			public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample) {
				this.Width = pixMap.Width;
				this.Height = pixMap.Height;
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
			}

			/// <summary>
			/// Construction.
			/// </summary>
			/// <param name="pixMap">Pix map.</param>
			/// <param name="dpiX">Actual DPI in X axis.</param>
			/// <param name="dpiY">Actual DPI in Y axis.</param>
			/// <param name="targetDpi">Target DPI.</param>
			/// <param name="targetCompression">Compression type.</param>
			/// <param name="targetQuality">Image quality.</param>
			/// <param name="resample">Resample factor.</param>
			public ImageCompressionTask(
				PixMap pixMap, double dpiX, double dpiY,
				double targetDpi, CompressionType targetCompression, int targetQuality, int resample) {
				this.Width = pixMap.Width;
				// Images are only shrunk, never enlarged, and only when wider than 4 pixels, and
				// the result is never below 4. For example, 2000 pixels at 300 DPI with a 72 DPI
				// target gives 480, while 10 pixels at 600 DPI would give 1, so the width stays
				// 10.
				if (this.Width > 4 && targetDpi < dpiX) {
					double w = this.Width * targetDpi / dpiX;
					if (w < this.Width && (int)w >= 4) {
						this.Width = (int)w;
					}
				}
				this.Height = pixMap.Height;
				if (this.Height > 4 && targetDpi < dpiY) {
					double h = this.Height * targetDpi / dpiY;
					if (h < this.Height && (int)h >= 4) {
						this.Height = (int)h;
					}
				}
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
			}

			/// <summary>
			/// Do it.
			/// </summary>
			public void DoIt() {
				// When palettization succeeds the pixmap is already gray and resampled, so the
				// monochrome fallback task compresses it in place of this task's own settings.
				if (PalettizationTask != null && TryPalettization()) {
					PalettizationTask.DoItForReal();
				} else {
					this.DoItForReal();
				}
			}

			/// <summary>
			/// Palettize and try greyscale.
			/// </summary>
			private bool TryPalettization() {
				ColorSpaceType alternate = PixMap.ColorSpaceType;
				if (alternate == ColorSpaceType.ICCBased) {
					alternate = PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				}
				// Only images whose color space, or whose ICC profile's alternate, is DeviceRGB
				// are tried.
				if (alternate == ColorSpaceType.DeviceRGB) {
					PixMap clone = null;
					try {
						clone = (PixMap)PixMap.Clone();
						// The clone is added to the soup so that it can be recolored against it.
						// The finally block removes and disposes of it on every path, including
						// success, where its atom and data have already been copied back.
						PixMap.Soup.Add(clone);
						if (alternate == ColorSpaceType.DeviceCMYK) {
							clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceRGB));
						}
						if (clone.IsGrayscale(0)) {
							clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceGray));
							// The image must be exactly grayscale (tolerance 0) before the
							// black-and-white test uses the configured tolerance.
							if(clone.IsBlackAndWhite(PalettizationTolerance)) {
								clone.Resample(1);
								PixMap.Atom = clone.Atom.Clone();
								PixMap.SetData(clone);
								return true;
							}
						}
					}
					finally {
						if (clone != null) {
							if (clone.Soup != null) {
								clone.Soup.Remove(clone);
							}
							clone.Dispose();
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Do it for real.
			/// </summary>
			private void DoItForReal() {
				// Resizing happens before any recompression, so every branch below encodes the new
				// size.
				if (PixMap.Width != Width || PixMap.Height != Height) {
					PixMap.Resize(Width, Height);
				}

				// Downgrade jpeg for small images.
				CompressionType effectiveCompression = Compression;
				// For example, a 14x14 JPEG task is written with Flate, while 15x14 (210 pixels)
				// stays JPEG.
				if (effectiveCompression == CompressionType.Jpeg &&
					Width * Height <= MinimumJpegSize * MinimumJpegSize) {
					effectiveCompression = CompressionType.Flate;
				}
				CompressionType[] existingCompression = PixMap.Compressions;
				// This compares against the requested compression, not the effective one, so a
				// downgraded small JPEG image is re-encoded with Flate even when it already had
				// JPEG alone.
				bool unchangedCompression = existingCompression.Length == 1 && existingCompression[0] == this.Compression;

				switch (effectiveCompression) {
					case CompressionType.Ascii85:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressAscii85();
						}
						break;
					case CompressionType.AsciiHex:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressAsciiHex();
						}
						break;
					case CompressionType.Flate:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressFlate();
						}
						break;
					case CompressionType.Ccitt:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressCcitt();
						}
						break;
					case CompressionType.Jpeg:
						// Lossy formats are re-encoded below quality 100 even if their filter is
						// unchanged, and they are never resampled; lossless formats are left alone
						// when their filter already matches.
						if (!unchangedCompression || ImageQuality < 100) {
							PixMap.Decompress();
							PixMap.CompressJpeg(ImageQuality);
						}
						break;
					case CompressionType.Jpx:
						if (!unchangedCompression || ImageQuality < 100) {
							PixMap.Decompress();
							PixMap.CompressJpx(ImageQuality);
						}
						break;
					case CompressionType.RunLength:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressRunLength();
						}
						break;
					case CompressionType.Jbig2:
						if (!unchangedCompression) {
							PixMap.Decompress();
							if (Resample > 0) {
								PixMap.Resample(Resample);
							}
							PixMap.CompressJbig2();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Image compression task group.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup {
			/// <summary>
			/// Member tasks in the order they were added; the backups are index-aligned with this
			/// list.
			/// </summary>
			public List<ImageCompressionTask> Dependencies;
			private List<PixMap> Backups;
			/// <summary>
			/// Started holds every member pixmap ID once the first Start runs, and Finished gathers
			/// the IDs that have begun. When the two sets are the same size, every member has run.
			/// </summary>
			private HashSet<int> Started;
			private HashSet<int> Finished;
			private bool Committed;

			/// <summary>
			/// Construction.
			/// </summary>
			public ImageCompressionTaskGroup() {
				Dependencies = new List<ImageCompressionTask>();
				Backups = null;
				Started = null;
				Finished = null;
				Committed = false;
			}

			/// <summary>
			/// Start change.
			/// </summary>
			/// <param name="id">Pix map ID.</param>
			/// <returns>True, if no commits have happened.</returns>
			public bool Start(int id) {
				if (Committed) {
					return false;
				}
				// The first Start clones every member before anything changes, so a rollback can
				// restore the atoms and data of all of them.
				if (Backups == null) {
					Backups = new List<PixMap>();
					Started = new HashSet<int>();
					Finished = new HashSet<int>();
					foreach (ImageCompressionTask task in Dependencies) {
						if (task.PixMap != null) {
							Started.Add(task.PixMap.ID);
						}
						Backups.Add(task.PixMap != null ? (PixMap)task.PixMap.Clone() : null);
					}
				}
				// Starting with an ID outside the group is an error.
				if (!Started.Contains(id)) {
					throw new ArgumentException();
				}
				Finished.Add(id);
				return true;
			}

			/// <summary>
			/// Finish change.
			/// </summary>
			/// <param name="ok">True, if change OK.</param>
			public void Finish(bool ok) {
				if (Committed) {
					return;
				}
				// The first failure restores every member, even ones that already succeeded, and
				// closes the group, so later members fail at Start and report failure.
				if (!ok) {
					Rollback();
				}
				else if (Started.Count == Finished.Count) {
					Commit();
				}
			}

			/// <summary>
			/// Commit changes.
			/// </summary>
			public void Commit() {
				if (Committed) {
					return;
				}
				if (Backups != null) {
					Backups.Clear();
				}
				Committed = true;
			}

			/// <summary>
			/// Roll back changes.
			/// </summary>
			public void Rollback() {
				if (Committed) {
					return;
				}
				// Restoring relies on the backups lining up with Dependencies by index, so it is
				// skipped if the counts differ.
				if (Backups != null && Backups.Count == Dependencies.Count) {
					for (int i = 0; i < Dependencies.Count; i++) {
						ImageCompressionTask task = Dependencies[i];
						PixMap backup = Backups[i];
						if (task.PixMap != null && backup != null) {
							task.PixMap.Atom = backup.Atom;
							task.PixMap.SetData(backup);
						}
					}
				}
				if (Backups != null) {
					Backups.Clear();
				}
				// A rolled-back group is also marked committed, so Start refuses any later member
				// and no further changes are made.
				Committed = true;
			}
		}
	}
}
