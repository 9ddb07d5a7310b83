/*
 * Shrinks the PDF document held by a ReduceSizeOperation by running the passes its flags select.
 * The passes purge unused images and fonts, merge duplicate images and masks, downsample and
 * recompress images, unembed fonts, and Flate-compress streams. Compact runs them in a fixed
 * order. The image pass first raises a processing event for each image, then builds one
 * ImageCompressionTask per image or mask object ID and runs the tasks in ID order. An image whose
 * soft mask has a non-black Matte is tied to that mask in an ImageCompressionTaskGroup, which
 * snapshots the members and restores them all if any step fails. Pages touched by complex-font
 * unembedding collect in a dirty map and are invalidated at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Operations {
	/// <summary>
	/// One instance serves one reduction. Every pass reads its settings and document from op and
	/// adds its warnings to op.Warnings.
	/// </summary>
	internal sealed class ReduceSizeInternal {
		private ReduceSizeOperation op;
		/// <summary>
		/// Taken from XSettings.Log once, in the constructor. When it is null, every log call is
		/// skipped, because each append is guarded by a null check.
		/// </summary>
		private StringBuilder mLog;

		/// <summary>
		/// Private, so an instance cannot be created without an operation.
		/// </summary>
		private ReduceSizeInternal() {
		}

		public ReduceSizeInternal(ReduceSizeOperation op) {
			this.op = op;
			this.mLog = XSettings.Log;
			if (this.mLog != null) {
				this.mLog.AppendLine(am.bkj(1513044651));
			}
		}

		/// <summary>
		/// Order matters here. Purging runs first, so the image pass never sees resources that were
		/// just removed. Stream compression runs after the image and font passes, so it also covers
		/// streams they rewrote. Warnings is replaced by a new list on each call.
		/// </summary>
		public void Compact() {
			this.op.Warnings = new List<string>();
			if (this.op.RemoveUnusedImages || this.op.RemoveUnusedFonts) {
				if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513044656)}{this.op.RemoveUnusedImages}{am.bkj(1513044626)}{this.op.RemoveUnusedFonts}"); };
				var purger = new ResourcePurger();
				purger.PurgeImages = this.op.RemoveUnusedImages;
				purger.PurgeFonts = this.op.RemoveUnusedFonts;
				// Setting PageNumber changes the document's current page, and that page's Page
				// object is then scanned. The document stays on the last scanned page afterwards.
				foreach (int key in this.op.PageContents.PageXml.Keys) {
					this.op.PageContents.Doc.PageNumber = key;
					var page = (Page)this.op.PageContents.Doc.ObjectSoup[this.op.PageContents.Doc.Page];
					purger.Scan(page);
				}
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044583));
					foreach (var kv in purger._infos) { this.mLog.AppendLine($"{am.bkj(1513044548)}{kv.Key}{am.bkj(1513044563)}{kv.Value.ToStringDbg()}"); }
				}
				// Purge runs only after every page has been scanned, so it acts on usage gathered
				// across the whole page set.
				purger.Purge();
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044525));
				}
			}
			{
				// Only UnembedComplexFonts fills this map, and only its keys are read later, as
				// page numbers. The sorted map makes InvalidatePages walk them in ascending order.
				// If no complex-font pass runs, the map stays empty.
				var dirty = new SortedDictionary<int, bool>();
				if (this.op.CompressImages || this.op.RefactorImages) {
					if (this.mLog != null) {
						this.mLog.AppendLine(am.bkj(1513044533));
					}
					this.StartImages();
					if (this.mLog != null) {
						this.mLog.AppendLine(am.bkj(1513044502));
					}
				}
				{
					if (this.op.UnembedSimpleFonts || this.op.UnembedComplexFonts) {
						// The font array is fetched once and shared by both unembed passes. The
						// complex pass therefore sees fonts the simple pass has already
						// unembedded.
						var fonts = this.op.PageContents.Doc.ObjectSoup.Catalog.GetFonts();
						if (this.op.UnembedSimpleFonts) {
							if (this.mLog != null) {
								this.mLog.AppendLine(am.bkj(1513044976));
							}
							this.UnembedSimpleFonts(fonts);
							if (this.mLog != null) {
								this.mLog.AppendLine(am.bkj(1513044945));
							}
						}
						if (this.op.UnembedComplexFonts) {
							if (this.mLog != null) {
								this.mLog.AppendLine(am.bkj(1513044919));
							}
							this.UnembedComplexFonts(fonts, dirty);
							if (this.mLog != null) {
								this.mLog.AppendLine(am.bkj(1513044885));
							}
						}
					}
					if (this.op.CompressStreams) {
						if (this.mLog != null) {
							this.mLog.AppendLine(am.bkj(1513044808));
						}
						this.Compress();
						if (this.mLog != null) {
							this.mLog.AppendLine(am.bkj(1513044808));
						}
					}
					// Runs even when no font pass ran. With an empty map it does nothing.
					this.InvalidatePages(dirty);
				}
			}
		}

		#region Images

		/// <summary>
		/// Events are raised over the full image list before duplicates are merged, so
		/// cancellations are recorded for every object ID. RemoveDuplicateImages returns the
		/// shortened list that compression then uses. images2 maps an object ID to its event, with
		/// null marking a cancelled object.
		/// </summary>
		private void StartImages() {
			var iop = new ImageOperation(this.op.PageContents.Doc);
			iop.PageContents = this.op.PageContents;
			var images = iop.GetImageProperties();

			var images2 = this.EventProcessingObjects(iop, images);
			if (this.op.RefactorImages) {
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044778));
				}
				this.FindDuplicateMasks(iop, images);
				images = this.RemoveDuplicateImages(iop, images);
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044747));
				}
			}
			if (this.op.CompressImages) {
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044201));
				}
				var compTasks = this.CompressImages(iop, images, images2);
				this.ProcessImages(compTasks, images2);
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044174));
				}
			}
		}

		/// <summary>
		/// Each image raises OnProcessingObject. A cancelled image stores null under its own ID and
		/// under its Mask and SMask IDs, and ProcessImages skips those IDs. An ID with no entry at
		/// all, such as a mask of an image that was not cancelled, is still processed, just without
		/// events.
		/// </summary>
		private IDictionary<int, ProcessingObjectEventArgs> EventProcessingObjects(ImageOperation iop, ICollection<ImageProperties> images) {
			var dicEvents = new SortedDictionary<int, ProcessingObjectEventArgs>();
			foreach (var image in images) {
				var ev = new ProcessingObjectEventArgs(image.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
				this.op.OnProcessingObject(ev);
				if (ev.Cancel) {
					// Entries are overwritten freely. If two images share a mask and one of them
					// is cancelled, the mask's entry stays null, because a non-cancelled image
					// only writes its own ID.
					dicEvents[image.PixMap.ID] = null;
					if (image.PixMap.Mask != null) {
						dicEvents[image.PixMap.Mask.ID] = null;
					}
					if (image.PixMap.SMask != null) {
						dicEvents[image.PixMap.SMask.ID] = null;
					}
				} else {
					dicEvents[image.PixMap.ID] = ev;
				}
			}
			return dicEvents;
		}

		/// <summary>
		/// Makes two passes over the images, each with a fresh hash map. The first pass reads and
		/// reassigns Mask, and the second SMask. When a mask equals one seen earlier, the image is
		/// pointed at that earlier object, so later stages see one shared mask object.
		/// </summary>
		private void FindDuplicateMasks(ImageOperation iop, ICollection<ImageProperties> images) {
			foreach (bool doSMask in new bool[] { true, false }) {
				var dic = new SortedDictionary<int, List<PixMap>>();
				foreach (var image in images) {
					bool found = false;
					var obj = doSMask ? image.PixMap.Mask : image.PixMap.SMask;
					if (obj != null) {
						// The hash only picks a bucket. The Equals call with atom and data
						// comparison confirms a true match, since different maps can share a hash.
						int hash = ReduceSizeInternal.GetPixelMapHash(obj);
						List<PixMap> objs = null;
						if (dic.TryGetValue(hash, out objs)) {
							foreach (var obj2 in objs) {
								if (obj2.Equals(obj, ComparisonType.Atom | ComparisonType.Data)) {
									if (doSMask) {
										image.PixMap.Mask = obj2;
									} else {
										image.PixMap.SMask = obj2;
									}
									break;
								}
							}
						} else {
							dic[hash] = new List<PixMap>();
						}

						if (!found) {
							dic[hash].Add(obj);
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first image of each set of equal images. For each later duplicate, every
		/// reference to its ID on its renditions' pages is repointed to the kept image's ID. Its
		/// renditions are then moved onto the kept entry, so CompressImages takes the lowest DPI
		/// across all uses of the merged image.
		/// </summary>
		private ICollection<ImageProperties> RemoveDuplicateImages(ImageOperation iop, ICollection<ImageProperties> images) {
			var imagesNew = new List<ImageProperties>();
			var dic = new SortedDictionary<int, List<ImageProperties>>();
			var dicRefs = new SortedDictionary<int, ISet<Atom>>();
			var soup = this.op.PageContents.Doc.ObjectSoup;
			foreach (var pmap in images) {
				bool found = false;
				int hash = ReduceSizeInternal.GetPixelMapHash(pmap.PixMap);
				List<ImageProperties> candid = null;
				if (dic.TryGetValue(hash, out candid)) {
					foreach (var candidMap in candid) {
						if (candidMap.PixMap.Equals(pmap.PixMap, ComparisonType.Atom | ComparisonType.Data)) {
							foreach (ImageRendition rend in pmap.Renditions) {
								ISet<Atom> refs = null;
								// Each page's resource references are collected once and cached by
								// page ID. A page ID that does not resolve to a Page gets an empty
								// set, so nothing on it is rewritten.
								if (!dicRefs.TryGetValue(rend.PageID, out refs)) {
									var page = soup[rend.PageID] as Page;
									if (page != null) {
										refs = page.GetResourcesByType(am.bkj(1512967730), true, true, true, true, null);
									} else {
										refs = new HashSet<Atom>();
									}
									dicRefs[rend.PageID] = refs;
								}
								foreach (var atom in refs) {
									var refAtom = atom as RefAtom;
									// The RefAtom is changed in place, so the page's resources
									// then point at the kept image instead of the duplicate.
									if (refAtom != null && refAtom.ID == pmap.PixMap.ID) {
										refAtom.ID = candidMap.PixMap.ID;
									}
								}
								// The rendition is added for every page it appears on, even when
								// that page had no matching reference.
								candidMap.Renditions.Add(rend);
							}
							found = true;
							break;
						}
					}
				} else {
					dic[hash] = new List<ImageProperties>();
				}
				if (!found) {
					imagesNew.Add(pmap);
					dic[hash].Add(pmap);
				}
			}

			return imagesNew;
		}

		/// <summary>
		/// Writes to the pixel map's info entries before hashing, so calling it changes the object
		/// as well as reading it. Equals comparisons made afterwards see the same adjusted state.
		/// </summary>
		private static int GetPixelMapHash(PixMap pixMap) {
			pixMap.SetInfo(am.bkj(1512987176), string.Empty);
			if (pixMap.GetInfo(am.bkj(1512987195)).Contains(am.bkj(1512987189))) {
				pixMap.SetInfo(am.bkj(1512987195), pixMap.GetInfo(am.bkj(1512987149)));
			}
			return pixMap.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
		}

		/// <summary>
		/// Picks one task per image by its kind, then adds tasks for its soft mask or mask, and
		/// finally equalises the sizes inside each Matte group. The source DPI is the smallest
		/// rendition DPI. For example, an image drawn at 300 dpi on one page and 150 dpi on another
		/// uses 150, so downsampling keeps enough detail for its largest use.
		/// </summary>
		private IDictionary<int, ReduceSizeInternal.ImageCompressionTask> CompressImages(ImageOperation iop, ICollection<ImageProperties> images, IDictionary<int, ProcessingObjectEventArgs> evs) {
			// Tolerances at or below this tiny epsilon count as zero, which turns palettization
			// off.
			var palettization = this.op.PalettizationTolerance > 1.5259021896696422e-05;
			var comps = new SortedDictionary<int, ReduceSizeInternal.ImageCompressionTask>();
			var groups = new HashSet<ReduceSizeInternal.ImageCompressionTaskGroup>();
			foreach (var image in images) {
				// These stay at double.MaxValue when an image has no renditions. The task
				// constructor then leaves the size unchanged.
				var candidDpiX = double.MaxValue;
				var candidDpiY = double.MaxValue;
				foreach (ImageRendition rend in image.Renditions) {
					if (rend.DpiX < candidDpiX) {
						candidDpiX = rend.DpiX;
					}
					if (rend.DpiY < candidDpiY) {
						candidDpiY = rend.DpiY;
					}
				}
				var space = image.PixMap.ColorSpaceType;
				bool monochrome = image.PixMap.ImageMask;
				// The branches are tested in order. Image masks come first, then the listed
				// palette-like spaces, which always get lossless Flate at quality 100 with no
				// resampling. Then come multi-component colour, gray with more than one bit, and
				// finally 1-bit single-component images. The resample argument is 1 for the
				// monochrome cases and 0 otherwise.
				bool indexed = space == ColorSpaceType.None || space == ColorSpaceType.Indexed || space == ColorSpaceType.Pattern || space == ColorSpaceType.DeviceN;
				bool color = image.PixMap.Components > 1;
				bool gray = image.PixMap.Components == 1 && image.PixMap.BitsPerComponent > 1;
				bool monochrome1 = image.PixMap.Components == 1 && image.PixMap.BitsPerComponent == 1;
				ReduceSizeInternal.ImageCompressionTask task = null;
				if (monochrome) {
					task = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, candidDpiX, candidDpiY, this.op.MonochromeImageDpi, this.op.MonochromeImageCompression, this.op.MonochromeImageQuality, 1, this.mLog);
				} else if (indexed) {
					task = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, CompressionType.Flate, 100, 0, this.mLog);
				} else if (color) {
					task = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, candidDpiX, candidDpiY, this.op.ColorImageDpi, this.op.ColorImageCompression, this.op.ColorImageQuality, 0, this.mLog);
					// A colour image also gets a monochrome fallback task. DoIt runs that fallback
					// instead when TryBitonal finds the image is effectively black and white.
					if (palettization) {
						task.PalettizationTolerance = this.op.PalettizationTolerance;
						task.PalettizationTask = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, candidDpiX, candidDpiY, this.op.MonochromeImageDpi, this.op.MonochromeImageCompression, this.op.MonochromeImageQuality, 1, this.mLog);
					}
				} else if (gray) {
					task = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, candidDpiX, candidDpiY, this.op.GrayImageDpi, this.op.GrayImageCompression, this.op.GrayImageQuality, 0, this.mLog);
				} else if (monochrome1) {
					task = new ReduceSizeInternal.ImageCompressionTask(image.PixMap, candidDpiX, candidDpiY, this.op.MonochromeImageDpi, this.op.MonochromeImageCompression, this.op.MonochromeImageQuality, 1, this.mLog);
				}

				if (task != null) {
					comps[image.PixMap.ID] = task;
				}
				// When a soft mask exists, any plain Mask is dropped, so only one kind of mask is
				// kept. A soft mask shared by several images gets a single task, found again
				// through comps by its ID.
				var pixMap = image.PixMap.SMask;
				if (pixMap != null) {
					image.PixMap.Mask = null;
					ReduceSizeInternal.ImageCompressionTask smaskTask = null;
					comps.TryGetValue(pixMap.ID, out smaskTask);
					if (smaskTask == null) {
						if (task == null) {
							// Raised when none of the branches above made a task for the image,
							// because the soft mask's DPI is derived from the image task's width.
							throw PDFException.Create($"{am.bkj(1513036455)}{pixMap.ID}{am.bkj(1513036421)}");
						}
						// This rescales the image's DPI to the mask's own pixel grid. Example: a
						// 2000-px image at 300 dpi with a 150 target gives task.Width 1000. A
						// 500-px mask then gets 300 / 1000 * 500 = 150 dpi.
						var tDpiX = candidDpiX / task.Width * pixMap.Width;
						var tDpiY = candidDpiY / task.Height * pixMap.Height;
						smaskTask = new ReduceSizeInternal.ImageCompressionTask(pixMap, tDpiX, tDpiY, this.op.GrayImageDpi, this.op.GrayImageCompression, this.op.GrayImageQuality, Math.Max(8, pixMap.BitsPerComponent), this.mLog);
						comps[pixMap.ID] = smaskTask;
					}
					// The mask is never made smaller than its image's target. In the example
					// above, a 500-px mask task is widened to 1000 px.
					smaskTask.Width = Math.Max(smaskTask.Width, task.Width);
					smaskTask.Height = Math.Max(smaskTask.Height, task.Height);
					// If every Matte component is within the epsilon of zero, the Matte is
					// removed. Only a non-black Matte ties the image to the mask.
					if (pixMap.Matte != null) {
						bool nonBlackMatte = false;
						foreach(var atom in pixMap.Matte) {
							nonBlackMatte = Math.Abs(Atom.GetDouble(pixMap.Resolve(atom))) > 1.5259021896696422e-05;
							if (nonBlackMatte) {
								break;
							}
						}
						if (!nonBlackMatte) {
							pixMap.Matte = null;
						}
					}
					// The PDF rules for a Matte require the image and its soft mask to keep
					// matching dimensions, so both tasks join one group, whose sizes are made
					// equal below. Palettization is switched off so that the image goes through
					// DoIt2's resize to the shared size.
					if (pixMap.Matte != null) {
						var group = smaskTask.Group;
						if (group == null) {
							group = new ReduceSizeInternal.ImageCompressionTaskGroup();
							smaskTask.Group = group;
						}
						task.Group = group;
						group.Dependencies.Add(smaskTask);
						group.Dependencies.Add(task);
						groups.Add(group);

						task.PalettizationTolerance = 0;
						task.PalettizationTask = null;
					}
				}
				// A plain Mask is considered only when there is no soft mask.
				pixMap = (pixMap != null ? null : image.PixMap.Mask);
				if (pixMap != null) {
					ReduceSizeInternal.ImageCompressionTask maskTask = null;
					comps.TryGetValue(pixMap.ID, out maskTask);
					if (maskTask == null) {
						// A new mask task targets at least the image's own target DPI, so the mask
						// is not downsampled more than the image it covers.
						var targetDpi = this.op.MonochromeImageDpi;
						if (task.TargetDPI != null) {
							targetDpi = Math.Max(targetDpi, task.TargetDPI.Value);
						}
						maskTask = new ReduceSizeInternal.ImageCompressionTask(pixMap, candidDpiX, candidDpiY, targetDpi, this.op.MonochromeImageCompression, this.op.MonochromeImageQuality, 1, this.mLog);
						comps[pixMap.ID] = maskTask;
					}
					maskTask.Width = Math.Max(maskTask.Width, task.Width);
					maskTask.Height = Math.Max(maskTask.Height, task.Height);
				}
			}
			// If any member of a group is cancelled, every member is marked null, so none of them
			// is processed. Otherwise every member gets the largest width and height found.
			// Example: members of 800x600 and 1000x750 both become 1000x750.
			foreach (var group in groups) {
				var maxWidth = 0;
				var maxHeight = 0;
				var aborted = false;
				foreach (var dep in group.Dependencies) {
					ProcessingObjectEventArgs ev = null;
					if (evs.TryGetValue(dep.PixMap.ID, out ev)
						&& ev == null) {
						aborted = true;
						break;
					}
					maxWidth = Math.Max(maxWidth, dep.Width);
					maxHeight = Math.Max(maxHeight, dep.Height);
				}
				foreach (var dep in group.Dependencies) {
					if (aborted) {
						evs[dep.PixMap.ID] = null;
					} else {
						dep.Width = maxWidth;
						dep.Height = maxHeight;
					}
				}
			}
			return comps;
		}

		/// <summary>
		/// Runs the tasks in ascending object ID order and skips IDs marked null. For a grouped
		/// task, the first Start call snapshots every member. A failure in DoIt or Finish sets ok
		/// to false, which rolls back all members. Once a group has committed or rolled back, Start
		/// returns false, so any later member throws, is not run, and is reported as failed.
		/// </summary>
		private void ProcessImages(IDictionary<int, ReduceSizeInternal.ImageCompressionTask> comps, IDictionary<int, ProcessingObjectEventArgs> evs) {
			foreach (var kv in comps) {
				if (this.mLog != null) {
					this.mLog.AppendLine(am.bkj(1513044140));
				}
				ProcessingObjectEventArgs ev = null;
				if (!evs.TryGetValue(kv.Key, out ev) || ev != null) {
					var ok = true;
					var task = kv.Value;
					var group = task.Group;
					try {
						if (group != null && !group.Start(task.PixMap.ID)) {
							throw new Exception(am.bkj(1512987164));
						}
						if (this.mLog != null) {
							this.mLog.AppendLine($"{am.bkj(1513044068)}{task.ToStringDbg()}");
						}
						task.DoIt();
					} catch (Exception) {
						ok = false;
					}
					try {
						if (group != null) {
							if (this.mLog != null) {
								this.mLog.AppendLine(am.bkj(1513044086));
							}
							group.Finish(ok);
						}
					} catch (Exception) {
						ok = false;
					}
					// Only objects that had a processing event get a processed event, carrying the
					// same Tag. Masks without their own entry get none.
					if (ev != null) {
						var doev = new ProcessedObjectEventArgs(kv.Value.PixMap, ok);
						doev.Tag = ev.Tag;
						this.op.OnProcessedObject(doev);
					}
					if (this.mLog != null) {
						this.mLog.AppendLine(am.bkj(1513044013));
					}
				} else {
					if (this.mLog != null) {
						this.mLog.AppendLine(am.bkj(1513044099));
					}
				}
			}
		}

		#endregion Images

		#region Fonts

		/// <summary>
		/// Skips fonts whose info value starts with the checked prefix, and composite fonts with
		/// Identity encoding. Of the rest, only composite or non-symbolic fonts are unembedded, and
		/// only when FindSubstituteFont returns a name. The base font is renamed when that name
		/// differs. The processed event reports success even when the font was left embedded.
		/// </summary>
		private void UnembedSimpleFonts(FontObject[] fonts) {
			var doc = this.op.PageContents.Doc;
			foreach (var font in fonts) {
				if (doc.GetInfo(font.ID, am.bkj(1512977069)).StartsWith(am.bkj(1512987561), StringComparison.Ordinal)) {
					continue;
				}
				if ((font.IsComposite && font.IsIdentity)) {
					continue;
				}
				var evs = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
				this.op.OnProcessingObject(evs);
				if (!evs.Cancel) {
					if ((font.IsComposite || !((font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic))) {
						var candidName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, this.op.UnembedUnusualFonts, null);
						if (candidName != null) {
							if (candidName != font.BaseFont) {
								doc.SetInfo(font.ID, am.bkj(1512977122), candidName);
							}
							font.UnembedFont();
						}
					}
					var doev = new ProcessedObjectEventArgs(font, true);
					doev.Tag = evs.Tag;
					this.op.OnProcessedObject(doev);
				}
			}
		}

		/// <summary>
		/// AddPages runs before the unembedder is built. The unembedder receives the dirty map to
		/// record the pages it changes, and shares op.Warnings, so its warnings land in the
		/// operation's list.
		/// </summary>
		private void UnembedComplexFonts(FontObject[] fonts, IDictionary<int, bool> dirty) {
			this.op.PageContents.AddPages();
			var ucf = new UnembedComplexFonts(this.op, fonts, dirty);
			ucf.Warnings = this.op.Warnings;
			ucf.Unembed();
		}

		/// <summary>
		/// A fixed table of exact names is checked first, and several names map to the same result.
		/// Next, with unusual fonts allowed, a name without one of the checked endings is returned
		/// unchanged, while a name with one goes to the installed-font lookup. Otherwise the name
		/// is returned only if XFont finds it and none of the matches is symbolic.
		/// </summary>
		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate) {
			if (name == am.bkj(1512987579)) return am.bkj(1512986715);
			if (name == am.bkj(1512987545)) return am.bkj(1512986709);
			if (name == am.bkj(1512987489)) return am.bkj(1512986687);
			if (name == am.bkj(1512987467)) return am.bkj(1512986626);
			if (name == am.bkj(1512987479)) return am.bkj(1512987112);
			if (name == am.bkj(1512987427)) return am.bkj(1512987128);
			if (name == am.bkj(1512987528)) return am.bkj(1512987072);
			if (name == am.bkj(1512987446)) return am.bkj(1512987093);
			if (name == am.bkj(1512986848)) return am.bkj(1512987057);
			if (name == am.bkj(1512986868)) return am.bkj(1512987015);
			if (name == am.bkj(1512986814)) return am.bkj(1512986986);
			if (name == am.bkj(1512986759)) return am.bkj(1512987003);
			if (name == am.bkj(1512986726)) return am.bkj(1512987072);
			if (name == am.bkj(1512987417)) return am.bkj(1512987093);
			if (name == am.bkj(1512986742)) return am.bkj(1512987072);
			if (name == am.bkj(1512986835)) return am.bkj(1512987093);
			if (allowUnusualFonts) {
				// A null name returns null here rather than reaching EndsWith.
				if (name == null) return null;
				bool b1 = (name.EndsWith(am.bkj(1512979815)));
				bool b2 = (b1 || name.EndsWith(am.bkj(1512979865)));
				bool b3 = (b1 || name.EndsWith(am.bkj(1512979861)));
				if (!(b2 || b3)) {
					return name;
				}
				return ReduceSizeInternal.FindSubstituteFont(name);
			} else {
				var fonts = XFont.FindByName(name);
				if (fonts.Length == 0) {
					return null; // Not found
				}
				foreach (var font in fonts) {
					if (font.Symbolic) {
						return null; // Symbolic might be a problem
					}
				}
				if (outCandidate != null) {
					List<LanguageType> candidTypes = null;
					for (int fi = 0; fi < fonts.Length; fi++) {
						var types = fonts[fi].SupportedDoubleByteLanguages;
						if (types != null && types.Count > 0) {
							// Merges each font's double-byte languages into outCandidate without
							// duplicates. The first non-empty list is assigned by reference, and a
							// copy is made before the first addition, so a font's own list is
							// never changed. Example: font A has [J] and font B has [J, K]. A's
							// list is assigned, then B causes a copy of [J] to which K is added,
							// giving [J, K].
							if (candidTypes != null || outCandidate.DoubleByteLanguages != null) {
								for (int li = 0; li < types.Count; li++) {
									if (!(candidTypes ?? outCandidate.DoubleByteLanguages).Contains(types[li])) {
										if (candidTypes == null) {
											candidTypes = new List<LanguageType>(outCandidate.DoubleByteLanguages);
											outCandidate.DoubleByteLanguages = candidTypes;
										}
										candidTypes.Add(types[li]);
									}
								}
							} else {
								outCandidate.DoubleByteLanguages = types;
							}
						}
					}
				}
				return name; // Found
			}
		}

		/// <summary>
		/// Removes three substrings from the name and lower-cases it, then compares it against
		/// every name of every installed font normalised the same way. It returns the PostScript
		/// name of the first match, or null when there is none.
		/// </summary>
		public static string FindSubstituteFont(string name) {
			name = name.Replace(am.bkj(1512986946), string.Empty).Replace(am.bkj(1512964991), string.Empty).Replace(am.bkj(1512986970), string.Empty).ToLowerInvariant();
			var fonts = XFont.FindAll();
			foreach (var font in fonts) {
				var names = font.Names;
				foreach (var fname in names) {
					if (fname.Replace(am.bkj(1512986946), string.Empty).Replace(am.bkj(1512964991), string.Empty).Replace(am.bkj(1512986970), string.Empty).ToLowerInvariant() == name) {
						return font.PostScriptName;
					}
				}
			}
			return null;
		}

		#endregion Fonts

		#region Compress

		/// <summary>
		/// Stream objects are gathered into a list before any work, because the temporary clones
		/// added to and removed from the soup would otherwise change the indexes being walked.
		/// </summary>
		private void Compress() {
			var streamObjects = new List<StreamObject>();
			var soup = this.op.PageContents.Doc.ObjectSoup;
			int c = soup.Count;
			for (int i = 0; i < c; i++) {
				var obj = soup.GetStreamObjectOfType(i, null);
				if (obj != null) {
					streamObjects.Add(obj);
				}
			}
			var comped = this.op.PageContents.CompressedObjectIDs;
			foreach (var streamObject in streamObjects) {
				// Recompression applies only to streams that are already compressed and not listed
				// in CompressedObjectIDs. A filter of Unknown, CCITT, JPEG, JPX or JBIG2 rules it
				// out.
				if (this.op.RecompressStreams && !comped.Contains(streamObject.ID) && streamObject.Compressed) {
					var okToModify = true;
					foreach (var value in streamObject.Compressions) {
						if (value == CompressionType.Unknown || value == CompressionType.Ccitt || value == CompressionType.Jpeg || value == CompressionType.Jpx || value == CompressionType.Jbig2) {
							okToModify = false;
						}
						if (!okToModify) {
							break;
						}
					}
					if (okToModify) {
						// The clone is added to the soup only while it is decompressed and
						// Flate-compressed, and is removed before disposal. The original takes the
						// clone's atom and data only if the result is shorter.
						using (var clone = (StreamObject)streamObject.Clone()) {
							soup.Add(clone);
							clone.Decompress();
							clone.CompressFlate();
							if (clone.Length < streamObject.Length) {
								streamObject.Atom = clone.Atom;
								streamObject.SetData(clone.GetData());
							}
							soup.Remove(clone);
						}
					}
				}
				// A stream with no filters counts as None. Any stream whose first filter is None,
				// Null or Unknown is then Flate-compressed.
				CompressionType comp = (streamObject.Compressions.Length != 0) ? streamObject.Compressions[0] : CompressionType.None;
				if (comp == CompressionType.None || comp == CompressionType.Null || comp == CompressionType.Unknown) {
					streamObject.CompressFlate();
				}
			}
		}

		#endregion Compress

		private void InvalidatePages(IDictionary<int, bool> dirty) {
			foreach (KeyValuePair<int, bool> kv in dirty) {
				this.op.PageContents.InvalidatePage(kv.Key);
			}
		}

		#region	ImageCompressionTask

		/// <summary>
		/// Public fields, because CompressImages and the group pass change Width, Height, Group and
		/// the palettization fields after construction.
		/// </summary>
		internal sealed class ImageCompressionTask {
			public System.Int32 Width;
			public System.Int32 Height;
			public PixMap PixMap;
			public CompressionType Compression;
			public System.Int32 ImageQuality = 75;
			public System.Int32 Resample;
			public double? TargetDPI;
			/// <summary>
			/// DoIt2 switches JPEG to Flate when the target pixel count is at most this value
			/// squared, which is 196 by default.
			/// </summary>
			public System.Int32 MinimumJpegSize = 14;
			public System.Double PalettizationTolerance;
			public ImageCompressionTask PalettizationTask;
			public ImageCompressionTaskGroup Group;

			public System.Text.StringBuilder mLog;

			private ImageCompressionTask() {
			}

			/// <summary>
			/// Keeps the original size and leaves TargetDPI null. The mask setup in CompressImages
			/// then falls back to the monochrome DPI.
			/// </summary>
			public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample, System.Text.StringBuilder log) {
				this.Width = pixMap.Width;
				this.Height = pixMap.Height;
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
				this.mLog = log;
			}

			/// <summary>
			/// Downsamples only when the size is above 4 px, the target is below the source DPI,
			/// and the source DPI is known. It never enlarges and never goes below 4 px. Example:
			/// width 1001 at 300 dpi with a 150 target gives 500.5, truncated to 500.
			/// </summary>
			public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample, System.Text.StringBuilder log) {
				this.Width = pixMap.Width;
				if (this.Width > 4 && targetDpi < dpiX && dpiX != double.MaxValue) {
					var w = (this.Width * targetDpi) / dpiX;
					if (w < this.Width) {
						this.Width = (int)Math.Max(w, 4d);
					}
				}
				this.Height = pixMap.Height;
				if (this.Height > 4 && targetDpi < dpiY && dpiY != double.MaxValue) {
					var h = (this.Height * targetDpi) / dpiY;
					if (h < this.Height) {
						this.Height = (int)Math.Max(h, 4d);
					}
				}
				this.PixMap = pixMap;
				this.Compression = targetCompression;
				this.ImageQuality = targetQuality;
				this.Resample = resample;
				this.TargetDPI = targetDpi;
				this.mLog = log;
			}

			public string ToStringDbg() {
				return $"{am.bkj(1513031463)}{am.bkj(1513031425)}{Width}{am.bkj(1512983197)}{am.bkj(1513031442)}{Height}{am.bkj(1512983197)}{am.bkj(1513030892)}{(this.PixMap != null ? this.PixMap.ID.ToString() : am.bkj(1512991438))}{am.bkj(1512983197)}{am.bkj(1513030910)}{Compression}{am.bkj(1512983197)}{am.bkj(1513030861)}{ImageQuality}{am.bkj(1512983197)}{am.bkj(1513030865)}{Resample}{am.bkj(1512983197)}{am.bkj(1513030817)}{(this.TargetDPI != null ? ((double)this.TargetDPI).ToString($"{am.bkj(1513030838)}") : am.bkj(1512991438))}{am.bkj(1512983197)}{am.bkj(1513030797)}{PalettizationTolerance}{am.bkj(1512983197)}{am.bkj(1513030767)}{(this.PalettizationTask != null ? am.bkj(1513030772) : am.bkj(1512991438))}{am.bkj(1512983197)}{am.bkj(1513030721)}{MinimumJpegSize}{am.bkj(1512983197)}{am.bkj(1513030696)}{(this.Group != null ? this.Group.ToStringDbg() : am.bkj(1512991438))}{am.bkj(1512988447)}";
			}

			/// <summary>
			/// Takes the bitonal path when it succeeds, and otherwise its own compression. A source
			/// that was already compressed is cloned first, and its data and atom are restored if
			/// the new result is larger. An uncompressed source is always replaced.
			/// </summary>
			public void DoIt() {
				if (this.PalettizationTask != null && this.TryBitonal()) {
					this.PalettizationTask.DoIt2();
				} else {
					using (var clone = this.PixMap.Compressed ? (PixMap)this.PixMap.Clone() : null) {
						this.DoIt2();
						if (clone != null && this.PixMap.Length > clone.Length) {
							this.PixMap.SetData(clone.GetData());
							this.PixMap.Atom = clone.Atom;
						}
					}
				}
			}

			/// <summary>
			/// Only DeviceRGB images qualify, either directly or as an ICC profile's alternate
			/// space. The work is done on a clone in the soup. The original takes the clone's data
			/// only if the clone is grayscale and then black and white within the tolerance. The
			/// clone is always removed and disposed in finally.
			/// </summary>
			private bool TryBitonal() {
				var colorSpaceType = this.PixMap.ColorSpaceType;
				if (colorSpaceType == ColorSpaceType.ICCBased) {
					colorSpaceType = this.PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				}
				if (colorSpaceType == ColorSpaceType.DeviceRGB) {
					PixMap clone = null;
					try {
						clone = (PixMap)this.PixMap.Clone();
						this.PixMap.Soup.Add(clone);
						if (clone.IsGrayscale()) {
							clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceGray));
							if (clone.IsBlackAndWhite(this.PalettizationTolerance)) {
								clone.Resample(1);
								this.PixMap.Atom = clone.Atom.Clone();
								this.PixMap.SetData(clone);
								return true;
							}
						}
					} finally {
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
			/// Logs a resize failure and continues, so compression still runs at the current size.
			/// For JPEG and JPX, the image is re-encoded even when it already uses that filter,
			/// whenever the quality is below 100. Compression types not listed in the switch leave
			/// the data as it is.
			/// </summary>
			private void DoIt2() {
				if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513030693)}{this.PixMap.ID}"); }
				if (this.PixMap.Width != this.Width || this.PixMap.Height != this.Height) {
					if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513030662)}{Width}{am.bkj(1513030677)}{Height}"); }
					try {
						this.PixMap.Resize(this.Width, this.Height);
					} catch (Exception ex) {
						if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513031139)}{ex.Message}{am.bkj(1512982719)}"); }
					}
				}
				CompressionType compression = this.Compression;
				if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513031111)}{compression}"); }
				// Example: 14x14 = 196 pixels is at most 196, so Flate is used. 15x14 = 210 pixels
				// keeps JPEG.
				if (compression == CompressionType.Jpeg && this.Width * this.Height <= MinimumJpegSize * MinimumJpegSize) {
					if (this.mLog != null) { this.mLog.AppendLine($"{am.bkj(1513031087)}{this.Width * this.Height}{am.bkj(1513031062)}{MinimumJpegSize * MinimumJpegSize}"); }
					compression = CompressionType.Flate;
				}
				var compares = this.PixMap.Compressions;
				var alreadyCompressed = compares.Length == 1 && compares[0] == this.Compression;
				switch (compression) {
					case CompressionType.Ascii85:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressAscii85();
						}
						break;
					case CompressionType.AsciiHex:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressAsciiHex();
						}
						break;
					case CompressionType.Flate:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressFlate();
						}
						break;
					case CompressionType.Ccitt:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressCcitt();
						}
						break;
					case CompressionType.Jpeg:
						if (!alreadyCompressed || this.ImageQuality < 100) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressJpeg(this.ImageQuality);
						}
						break;
					case CompressionType.Jpx:
						if (!alreadyCompressed || this.ImageQuality < 100) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressJpx(this.ImageQuality);
						}
						break;
					case CompressionType.RunLength:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressRunLength();
						}
						break;
					case CompressionType.Jbig2:
						if (!alreadyCompressed) {
							this.PixMap.Decompress();
							if (this.Resample > 0) {
								this.PixMap.Resample(this.Resample);
							}
							this.PixMap.CompressJbig2();
						}
						break;
				}
				if (this.mLog != null) { this.mLog.AppendLine(am.bkj(1513031039)); }
			}
		}
		#endregion ImageCompressionTask

		#region ImageCompressionTaskGroup
		/// <summary>
		/// Members are added by CompressImages. Snapshots are taken lazily on the first Start.
		/// mCommited becomes true after either Commit or Rollback, and after that Start returns
		/// false and Finish, Commit and Rollback do nothing.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup {
			public List<ImageCompressionTask> Dependencies;
			List<PixMap> mDependencyPixMaps;
			HashSet<int> mDependencyPixMapIds;
			HashSet<int> mStartedDependencyPixMapIds;
			bool mCommited;

			public ImageCompressionTaskGroup() {
				this.Dependencies = new List<ImageCompressionTask>();
				this.mDependencyPixMaps = null;
				this.mDependencyPixMapIds = null;
				this.mStartedDependencyPixMapIds = null;
				this.mCommited = false;
			}

			public string ToStringDbg() {
				return $"{am.bkj(1513031002)}{am.bkj(1513030968)}{(Dependencies != null ? Dependencies.Count : 0)}{am.bkj(1513030925)}{am.bkj(1513030941)}{(this.mDependencyPixMaps != null ? this.mDependencyPixMaps.Count : 0)}{am.bkj(1513030925)}{am.bkj(1513044717)}{(this.mDependencyPixMapIds != null ? string.Join(am.bkj(1512964991), this.mDependencyPixMapIds) : am.bkj(1512991438))}{am.bkj(1513044733)}{am.bkj(1513044683)}{(this.mStartedDependencyPixMapIds != null ? string.Join(am.bkj(1512964991), this.mStartedDependencyPixMapIds) : am.bkj(1512991438))}{am.bkj(1513044733)}{am.bkj(1513044699)}{this.mCommited}{am.bkj(1512988447)}";
			}

			/// <summary>
			/// The first call clones every member's PixMap in Dependencies order, with null
			/// placeholders, so the snapshots line up by position. An ID that is not a member
			/// throws ArgumentException, which ProcessImages treats as a failure.
			/// </summary>
			public bool Start(int id) {
				if (this.mCommited) {
					return false;
				}
				if (this.mDependencyPixMaps == null) {
					this.mDependencyPixMaps = new List<PixMap>();
					this.mDependencyPixMapIds = new HashSet<int>();
					this.mStartedDependencyPixMapIds = new HashSet<int>();
					foreach (var dependency in this.Dependencies) {
						if (dependency.PixMap != null) {
							this.mDependencyPixMapIds.Add(dependency.PixMap.ID);
						}
						this.mDependencyPixMaps.Add(dependency.PixMap != null ? (PixMap)dependency.PixMap.Clone() : null);
					}
				}
				if (!this.mDependencyPixMapIds.Contains(id)) {
					throw new ArgumentException();
				}
				this.mStartedDependencyPixMapIds.Add(id);
				return true;
			}

			/// <summary>
			/// Commits only once every distinct member ID has started. Both sets drop duplicates,
			/// so a task listed twice counts once.
			/// </summary>
			public void Finish(bool ok) {
				if (this.mCommited) {
					return;
				}
				if (!ok) {
					this.Rollback();
				} else if (this.mDependencyPixMapIds.Count == this.mStartedDependencyPixMapIds.Count) {
					this.Commit();
				}
			}

			/// <summary>
			/// Drops the snapshots, so the work done can no longer be undone.
			/// </summary>
			public void Commit() {
				if (this.mCommited) {
					return;
				}
				if (this.mDependencyPixMaps != null) {
					this.mDependencyPixMaps.Clear();
				}
				this.mCommited = true;
			}

			/// <summary>
			/// Restores each member's atom and data from its snapshot, pairing them by position. After this
			/// the group counts as finished, and Start returns false.
			/// </summary>
			public void Rollback() {
				if (this.mCommited) {
					return;
				}
				int i = 0;
				// If Start was never called there are no snapshots, so nothing is restored, yet
				// the group is still marked finished.
				if (this.mDependencyPixMaps != null && this.mDependencyPixMaps.Count == this.Dependencies.Count) {
					foreach (var dependency in Dependencies) {
						var pixMap = this.mDependencyPixMaps[i++];
						if (dependency.PixMap != null && pixMap != null) {
							dependency.PixMap.Atom = pixMap.Atom;
							dependency.PixMap.SetData(pixMap);
						}
					}
				}
				if (this.mDependencyPixMaps != null) {
					this.mDependencyPixMaps.Clear();
				}
				this.mCommited = true;
			}
		}
		#endregion ImageCompressionTaskGroup
	}
}
