/*
 * Shrinks a PDF document held by a ReduceSizeOperation through a fixed chain of stages, each
 * switched on by flags on mOp. The stages remove unused images and fonts, merge identical masks
 * and images, recompress images, unembed fonts and recompress streams, then invalidate pages
 * touched by complex font work. Compact is the entry point and calls the stages in that order. For
 * images, PreWrapExisting lets subscribers cancel each image, Analyze turns every image and its
 * masks into an ImageCompressionTask keyed by PixMap ID, and ReduceImageSize runs those tasks in
 * ascending ID order. An SMask with real Matte values and its parent image share an
 * ImageCompressionTaskGroup, so they end at one size and are restored together if either fails.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Text;
using ComparisonType = WebAlvetor.ABCpdf14.Objects.ComparisonType;

namespace WebAlvetor.ABCpdf14.Operations
{
	#region ReduceSizeInternal
	/// <summary>
	/// Holds the operation and log for one Compact run; the only usable constructor is the one
	/// taking the operation.
	/// </summary>
	sealed class ReduceSizeInternal
	{
		#region private

		//Why no member documentation? This is a private class.

		ReduceSizeOperation mOp;
		/// <summary>
		/// Null when logging is off; every write checks for null, and the same builder is passed
		/// into each task so task output lands in the same log.
		/// </summary>
		StringBuilder mLog;

		ReduceSizeInternal()
		{
		}

		/// <summary>
		/// Describes the target for one pixmap: final pixel size, compression, quality and a
		/// resample value. DoIt applies all of it in place on PixMap.
		/// </summary>
		internal sealed class ImageCompressionTask
		{
			/// <summary>
			/// Target size in pixels; Analyze may raise it afterwards so that masks are never
			/// smaller than their parent image.
			/// </summary>
			public int Width;
			public int Height;
			public PixMap PixMap;
			public CompressionType Compression;
			public int ImageQuality = 75;
			/// <summary>
			/// Passed to PixMap.Resample before compressing when greater than zero; zero skips that
			/// call.
			/// </summary>
			public int Resample;
			/// <summary>
			/// Stays null when the constructor without DPI arguments was used.
			/// </summary>
			public double? TargetDPI;
			public double PalettizationTolerance;
			/// <summary>
			/// Alternate task that DoIt runs instead when the image is RGB and tests as black and
			/// white within PalettizationTolerance.
			/// </summary>
			public ImageCompressionTask PalettizationTask;
			/// <summary>
			/// Side length in pixels; Convert uses Flate instead of JPEG for any image whose pixel
			/// count is at most this value squared, which is 196 at the default of 14.
			/// </summary>
			public int MinimumJpegSize = 14;
			/// <summary>
			/// Shared with the SMask or parent task when the two must end at one size; null
			/// otherwise.
			/// </summary>
			public ImageCompressionTaskGroup Group;
			public StringBuilder mLog;

			ImageCompressionTask()
			{
			}

			/// <summary>
			/// Keeps the pixmap's own width and height, so Convert only recompresses and never
			/// resizes.
			/// </summary>
			public ImageCompressionTask(
				PixMap pixMap,
				CompressionType targetCompression,
				int targetQuality,
				int resample,
				StringBuilder log
				)
			{
				Width = pixMap.Width;
				Height = pixMap.Height;
				PixMap = pixMap;
				Compression = targetCompression;
				ImageQuality = targetQuality;
				Resample = resample;
				mLog = log;
			}

			/// <summary>
			/// Scales each side down by targetDpi divided by the current DPI, never below 4 pixels.
			/// A side stays unchanged when it is 4 pixels or fewer, when the target is not below
			/// the current DPI, or when the DPI is double.MaxValue, which Analyze passes when an
			/// image has no renditions.
			/// </summary>
			public ImageCompressionTask(
				PixMap pixMap,
				double dpiX,
				double dpiY,
				double targetDpi,
				CompressionType targetCompression,
				int targetQuality,
				int resample,
				StringBuilder log
				)
			{
				Width = pixMap.Width;
				// Example: Width 1000, dpiX 300, targetDpi 150 gives 500. Width 10, dpiX 600,
				// targetDpi 72 gives 1.2, which is raised to 4.
				if (Width > 4 && targetDpi < dpiX && dpiX != double.MaxValue)
				{
					double würm = Width * targetDpi / dpiX;
					if (würm < Width)
						Width = (int)Math.Max(würm, 4);
				}
				Height = pixMap.Height;
				// Height follows the same rule as Width, using dpiY.
				if (Height > 4 && targetDpi < dpiY && dpiY != double.MaxValue)
				{
					double läus = Height * targetDpi / dpiY;
					if (läus < Height)
						Height = (int)Math.Max(läus, 4);
				}
				PixMap = pixMap;
				Compression = targetCompression;
				ImageQuality = targetQuality;
				Resample = resample;
				TargetDPI = targetDpi;
				mLog = log;
			}

			#region Debug helpers

			/// <summary>
			/// Used only to write task state into the log.
			/// </summary>
			public string ToStringDbg()
			{
				return $"[" +
					$"Width: {Width}, " +
					$"Height: {Height}, " +
					$"PixMap ID: {(PixMap != null ? PixMap.ID.ToString() : "null")}, " +
					$"Compression: {Compression}, " +
					$"ImageQuality: {ImageQuality}, " +
					$"Resample: {Resample}, " +
					$"TargetDPI: {(TargetDPI != null ? TargetDPI.Value.ToString("#0.##") : "null")}, " +
					$"PalettizationTolerance: {PalettizationTolerance}, " +
					$"PalettizationTask: {(PalettizationTask != null ? $"<PalettizationTask>" : "null")}, " +
					$"MinimumJpegSize: {MinimumJpegSize}, " +
					$"Group: {(Group != null ? Group.ToStringDbg() : "null")}" +
					$"]";
			}

			#endregion

			/// <summary>
			/// If the palettization check succeeds, the grayscale pixmap is handed to
			/// PalettizationTask and the normal path is skipped. Otherwise the image is converted,
			/// and if it was compressed before and came out larger, its previous data and atom are
			/// put back.
			/// </summary>
			public void DoIt()
			{
				if (PalettizationTask != null && MakePixMapGrayscaleFromRgb())
				{
					PalettizationTask.Convert();
					return;
				}

				// The clone is taken before Convert because Convert changes PixMap in place. It is
				// null for uncompressed images, so those keep the converted result whatever its
				// size, and the using block disposes the clone.
				using (PixMap original = PixMap.Compressed ? (PixMap)PixMap.Clone() : null)
				{
					Convert();

					// Restores both data and atom, so the filter entries in the atom still match
					// the bytes.
					if (original != null && PixMap.Length > original.Length)
					{
						PixMap.SetData(original.GetData());
						PixMap.Atom = original.Atom;
					}
				}
			}

			/// <summary>
			/// Works only on DeviceRGB, either direct or as the alternate space of an ICC profile.
			/// A clone is tested; if it is black and white within the tolerance, it is recolored to
			/// DeviceGray and resampled with 1, then its atom and data replace those of PixMap and
			/// the method returns true.
			/// </summary>
			bool MakePixMapGrayscaleFromRgb()
			{
				ColorSpaceType type = PixMap.ColorSpaceType;
				if (type == ColorSpaceType.ICCBased)
					type = PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				if (type == ColorSpaceType.DeviceRGB)
				{
					PixMap pixMap = null;
					try
					{
						pixMap = (PixMap)PixMap.Clone();
						// The clone joins the same soup while it is being worked on; the finally
						// block removes it and disposes it on every path, including the success
						// return and exceptions.
						PixMap.Soup.Add(pixMap);
						if (pixMap.IsBlackAndWhite(PalettizationTolerance))
						{
							pixMap.Recolor(new ColorSpace(pixMap.Soup, ColorSpaceType.DeviceGray));
							pixMap.Resample(1);
							// The atom is cloned because the clone it comes from is disposed in
							// the finally block.
							PixMap.Atom = pixMap.Atom.Clone();
							PixMap.SetData(pixMap);
							return true;
						}
					}
					finally
					{
						if (pixMap != null)
						{
							if (pixMap.Soup != null)
								pixMap.Soup.Remove(pixMap);
							pixMap.Dispose();
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Resizes first when the target size differs, then compresses as the switch selects. A
			/// failed resize is logged and swallowed, so compression still runs at the original
			/// size.
			/// </summary>
			void Convert()
			{
				if (mLog != null)
				{
					mLog.AppendLine($"    Image.ID {PixMap.ID}");
				}

				if (PixMap.Width != Width || PixMap.Height != Height)
				{
					if (mLog != null)
					{
						mLog.AppendLine($"      Resize {Width}, {Height}");
					}
					try
					{
						PixMap.Resize(Width, Height);
					}
					catch (Exception x)
					{
						if (mLog != null)
						{
							mLog.AppendLine($"      Exception: {x.Message}!!");
						}
					}
				}

				CompressionType compression = Compression;
				if (mLog != null)
				{
					mLog.AppendLine($"      Compress: {compression}");
				}
				// Example: a 10 by 19 image has 190 pixels, which is not above 196, so it gets
				// Flate even when JPEG was requested.
				if (compression == CompressionType.Jpeg && Width * Height <= MinimumJpegSize * MinimumJpegSize)
				{
					if (mLog != null)
					{
						mLog.AppendLine($"      Pixels {Width * Height} < {MinimumJpegSize * MinimumJpegSize}, no going JPEG");
					}
					compression = CompressionType.Flate;
				}

				CompressionType[] currentCompressions = PixMap.Compressions;
				// True only when the stream has exactly one filter and it equals the requested
				// Compression.
				bool alreadyCompressed = currentCompressions.Length == 1 && currentCompressions[0] == Compression;

				// Each case decompresses, resamples when Resample is positive, then encodes.
				// Lossless targets skip all of this when alreadyCompressed is true; Jpeg and Jpx
				// still re-encode at ImageQuality whenever it is below 100.
				switch (compression)
				{
					case CompressionType.Ascii85:
						if (!alreadyCompressed)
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
						if (!alreadyCompressed)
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
						if (!alreadyCompressed)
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
						if (!alreadyCompressed)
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
						if (!alreadyCompressed || ImageQuality < 100)
						{
							PixMap.Decompress();
							if (Resample > 0)
							{
								PixMap.Resample(Resample);
							}
							PixMap.CompressJpeg(ImageQuality);
						}
						break;
					case CompressionType.Jpx:
						if (!alreadyCompressed || ImageQuality < 100)
						{
							PixMap.Decompress();
							if (Resample > 0)
							{
								PixMap.Resample(Resample);
							}
							PixMap.CompressJpx(ImageQuality);
						}
						break;
					case CompressionType.RunLength:
						if (!alreadyCompressed)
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
						if (!alreadyCompressed)
						{
							PixMap.Decompress();
							if (Resample > 0)
							{
								PixMap.Resample(Resample);
							}
							PixMap.CompressJbig2();
						}
						break;
				}

				if (mLog != null)
				{
					mLog.AppendLine($"      Done!");
				}
			}
		}

		/// <summary>
		/// Ties together an SMask that has Matte values and its parent image, which must end at the
		/// same size. If one member fails, the whole group's atoms and data are restored from the
		/// backups taken at the first Start.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup
		{
			/// <summary>
			/// Several parents can share one SMask, so its task may be added more than once; the ID
			/// set built in Start counts each pixmap once.
			/// </summary>
			public List<ImageCompressionTask> Dependencies;

			/// <summary>
			/// Clones that match Dependencies by index, taken once at the first Start and used only
			/// by Rollback.
			/// </summary>
			List<PixMap> mBackups;
			/// <summary>
			/// Distinct PixMap IDs of all members, checked against the IDs recorded in mCompleted
			/// to decide when the group can commit.
			/// </summary>
			HashSet<int> mPixMaps;
			HashSet<int> mCompleted;
			/// <summary>
			/// Once true, Start returns false and Finish, Commit and Rollback do nothing.
			/// </summary>
			bool mFinalized;

			public ImageCompressionTaskGroup()
			{
				Dependencies = new List<ImageCompressionTask>();
				mBackups = null;
				mPixMaps = null;
				mCompleted = null;
				mFinalized = false;
			}

			#region Debug helpers

			public string ToStringDbg()
			{
				return $"[" +
					$"Dependencies: {(Dependencies != null ? Dependencies.Count : 0)}," +
					$"Backups: {(mBackups != null ? mBackups.Count : 0)}," +
					$"Expected PixMaps: {(mPixMaps != null ? string.Join(", ", mPixMaps) : "null")}," +
					$"Completed: {(mCompleted != null ? string.Join(", ", mCompleted) : "null")}," +
					$"Finalized: {mFinalized}" +
					$"]";
			}

			#endregion

			/// <summary>
			/// The first call snapshots every member; later calls only record the ID. An ID that is
			/// not a member throws ArgumentException. After finalization the method returns false,
			/// and ReduceImageSize treats that as a failure.
			/// </summary>
			public bool Start(int id)
			{
				if (mFinalized)
					return false;

				if (mBackups == null)
				{
					mBackups = new List<PixMap>();
					mPixMaps = new HashSet<int>();
					mCompleted = new HashSet<int>();
					foreach (ImageCompressionTask task in Dependencies)
					{
						if (task.PixMap != null)
							mPixMaps.Add(task.PixMap.ID);
						mBackups.Add(task.PixMap != null ? (PixMap)task.PixMap.Clone() : null);
					}
				}
				if (!mPixMaps.Contains(id))
					throw new ArgumentException();

				mCompleted.Add(id);

				return true;
			}

			/// <summary>
			/// Any failure rolls back the whole group. Success commits only when every distinct
			/// member has started. Example: for SMask 7 and image 9, Start(7) and Finish(true)
			/// leave 1 of 2; Start(9) and Finish(true) reach 2 of 2 and commit.
			/// </summary>
			public void Finish(bool ok)
			{
				if (mFinalized)
					return;

				if (!ok)
				{
					Rollback();
					return;
				}

				if (mPixMaps.Count == mCompleted.Count)
				{
					Commit();
				}
			}

			/// <summary>
			/// Keeps the current results and drops the backups.
			/// </summary>
			public void Commit()
			{
				if (mFinalized)
					return;

				if (mBackups != null)
					mBackups.Clear();
				mFinalized = true;
			}

			/// <summary>
			/// Restores each member's atom and data from its backup, matched by index, and then
			/// finalizes. Members that have not run yet then fail in Start and are reported as not
			/// ok.
			/// </summary>
			public void Rollback()
			{
				if (mFinalized)
					return;

				// Skips restoring when no snapshot exists or its count does not match
				// Dependencies.
				if (mBackups != null && mBackups.Count == Dependencies.Count)
				{
					for (int i = 0; i < Dependencies.Count; i++)
					{
						ImageCompressionTask task = Dependencies[i];
						PixMap backup = mBackups[i];
						if (task.PixMap != null && backup != null)
						{
							task.PixMap.Atom = backup.Atom;
							task.PixMap.SetData(backup);
						}
					}
				}

				if (mBackups != null)
					mBackups.Clear();
				mFinalized = true;
			}
		}

		/// <summary>
		/// Takes the log from XSettings.Log when the object is built, so a log set later is not
		/// used by this instance.
		/// </summary>
		public ReduceSizeInternal(ReduceSizeOperation op)
		{
			mOp = op;
			mLog = XSettings.Log;
			if (mLog != null)
			{
				mLog.AppendLine(@"ReduceSizeInternal.ctr()");
			}
		}

		/// <summary>
		/// Stages run in a fixed order: purge, images, fonts, streams, then page invalidation.
		/// Warnings is reset first because UnembedComplexFonts adds to that same list.
		/// </summary>
		public void Compact()
		{
			mOp.Warnings = new List<string>();

			if (mOp.RemoveUnusedImages || mOp.RemoveUnusedFonts)
			{

				if (mLog != null)
				{
					mLog.AppendLine($"RemoveUnusedImages: {mOp.RemoveUnusedImages}"+
						$"  RemoveUnusedFonts: {mOp.RemoveUnusedFonts}");
				}

				ResourcePurger purger = new ResourcePurger();
				purger.PurgeImages = mOp.RemoveUnusedImages;
				purger.PurgeFonts = mOp.RemoveUnusedFonts;
				// Setting Doc.PageNumber makes Doc.Page return that page's object ID. This changes
				// the document's current page as a side effect.
				foreach (int i in mOp.PageContents.PageXml.Keys)
				{
					mOp.PageContents.Doc.PageNumber = i;
					Page page = (Page)mOp.PageContents.Doc.ObjectSoup[mOp.PageContents.Doc.Page];
					purger.Scan(page);
				}

				if (mLog != null)
				{
					mLog.AppendLine($"  Resource(s) per page:");
					foreach (var keyVal in  purger._infos)
					{
						mLog.AppendLine($"    {keyVal.Key} --> {keyVal.Value.ToStringDbg()}");
					}
				}

				// Purge runs only after every page listed in PageXml has been scanned.
				purger.Purge();

				if (mLog != null)
				{
					mLog.AppendLine($"");
				}

			}

			// Filled by UnembedComplexFonts and read at the end by InvalidatePages; it stays empty
			// when complex fonts are not unembedded.
			SortedDictionary<int, bool> complexFontIds = new SortedDictionary<int, bool>();

			//
			// All image processing starts here.
			//

			if (mOp.CompressImages || mOp.RefactorImages)
			{

				if (mLog != null)
				{
					mLog.AppendLine($"ImageProcessing()");
				}
				ImageProcessing();
				if (mLog != null)
				{
					mLog.AppendLine($"/ImageProcessing()");
				}
			}

			if (mOp.UnembedSimpleFonts || mOp.UnembedComplexFonts)
			{
				// The font list is gathered once and shared by both unembedding passes, simple
				// fonts first.
				FontObject[] fontList = mOp.PageContents.Doc.ObjectSoup.Catalog.GetFonts();

				if (mOp.UnembedSimpleFonts)
				{
					if (mLog != null)
					{
						mLog.AppendLine($"FontProcessingUnembedSimpleFonts(fontList);");
					}
					FontProcessingUnembedSimpleFonts(fontList);
					if (mLog != null)
					{
						mLog.AppendLine($"/FontProcessingUnembedSimpleFonts(fontList);");
					}
				}

				if (mOp.UnembedComplexFonts)
				{
					if (mLog != null)
					{
						mLog.AppendLine($"FontProcessingUnembedComplexFonts(fontList);");
					}
					FontProcessingUnembedComplexFonts(fontList, complexFontIds);
					if (mLog != null)
					{
						mLog.AppendLine($"/FontProcessingUnembedComplexFonts(fontList);");
					}
				}
			}

			if (mOp.CompressStreams)
			{
				if (mLog != null)
				{
					mLog.AppendLine($"StreamProcessing()");
				}
				StreamProcessing();
				if (mLog != null)
				{
					mLog.AppendLine($"StreamProcessing()");
				}
			}

			InvalidatePages(complexFontIds);
		}

		//
		// All image processing goes from here
		//

		void ImageProcessing()
		{
			ImageOperation RefactoringOp = new ImageOperation(mOp.PageContents.Doc);
			RefactoringOp.PageContents = mOp.PageContents;

			// The image list is gathered once; PreWrapExisting then sees the images before any
			// merging, so cancel decisions use their original IDs.
			ICollection<ImageProperties> imagePropertiesList = RefactoringOp.GetImageProperties();

			var progressNotifiers = PreWrapExisting(RefactoringOp, imagePropertiesList);

			if (mOp.RefactorImages)
			{
				if (mLog != null)
				{
					mLog.AppendLine($"  Refactor()");
				}
				Refactor(RefactoringOp, imagePropertiesList);
				// Runs after Refactor, so the duplicate comparison sees the atoms with their
				// updated Mask and SMask references.
				imagePropertiesList = RemoveDuplicates(RefactoringOp, imagePropertiesList);
				if (mLog != null)
				{
					mLog.AppendLine($"  /Refactor()");
				}
			}

			if (mOp.CompressImages) 
			{
				if (mLog != null)
				{
					mLog.AppendLine($"  ReduceImageSize()");
				}
				// Tasks are built from the list with duplicates removed, so each merged image is
				// compressed once, using the renditions of every copy.
				var compressionTasks = Analyze(RefactoringOp, imagePropertiesList, progressNotifiers);
				ReduceImageSize(compressionTasks, progressNotifiers);
				if (mLog != null)
				{
					mLog.AppendLine($"  /ReduceImageSize()");
				}
			}
		}

		/// <summary>
		/// Raises OnProcessingObject for each image. A cancelled image gets a null entry, and so do
		/// its Mask and SMask IDs; ReduceImageSize skips any ID with a null entry. An image that is
		/// not cancelled keeps its args, so their Tag can be passed on to OnProcessedObject.
		/// </summary>
		IDictionary<int, ProcessingObjectEventArgs> PreWrapExisting(ImageOperation refactoringOp, ICollection<ImageProperties> imagePropertiesList)
		{
			var processingObjectEventArgs = new SortedDictionary<int, ProcessingObjectEventArgs>();

			foreach (ImageProperties imageProperties in imagePropertiesList)
			{
				ProcessingObjectEventArgs processingObjectEventArg = new ProcessingObjectEventArgs(imageProperties.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
				mOp.OnProcessingObject(processingObjectEventArg);
				if (processingObjectEventArg.Cancel)
				{
					processingObjectEventArgs[imageProperties.PixMap.ID] = null;
					if (imageProperties.PixMap.Mask != null)
						processingObjectEventArgs[imageProperties.PixMap.Mask.ID] = null;
					if (imageProperties.PixMap.SMask != null)
						processingObjectEventArgs[imageProperties.PixMap.SMask.ID] = null;
				}
				else
				{
					processingObjectEventArgs[imageProperties.PixMap.ID] = processingObjectEventArg;
				}
			}

			return processingObjectEventArgs;
		}

		/// <summary>
		/// Makes two passes, one over Mask and one over SMask. Each pass buckets masks by hash and,
		/// on an exact match of atom and data, points the image at the first equal mask already
		/// seen. The mask examined is added to its bucket either way.
		/// </summary>
		void Refactor(ImageOperation refactoringOp, ICollection<ImageProperties> imagePropertiesList)
		{
			foreach (bool isMask in new bool[] { true, false })
			{
				SortedDictionary<int, List<PixMap>> restructureBag = new SortedDictionary<int, List<PixMap>>();
				foreach (ImageProperties imageProperties in imagePropertiesList)
				{
					bool retry = false;

					PixMap pixMap = isMask ? imageProperties.PixMap.Mask : imageProperties.PixMap.SMask;
					if (pixMap != null)
					{
						int pixMapHash = HashImageData(pixMap);
						List<PixMap> found = null;
						// The hash only selects a bucket; Equals confirms the match, so two
						// different masks with the same hash are never merged.
						if (restructureBag.TryGetValue(pixMapHash, out found))
						{
							foreach (PixMap toSearch in found)
							{
								if (toSearch.Equals(pixMap, ComparisonType.Atom | ComparisonType.Data))
								{
									if (isMask)
									{
										imageProperties.PixMap.Mask = toSearch;
									}
									else
									{
										imageProperties.PixMap.SMask = toSearch;
									}
									break;
								}
							}
						}
						else
						{
							restructureBag[pixMapHash] = new List<PixMap>();
						}

						if (!retry)
							restructureBag[pixMapHash].Add(pixMap);
					}
				}
			}
		}

		/// <summary>
		/// An image equal in atom and data to an earlier one is dropped from the list. Every page
		/// that renders it has its XObject references rewritten to the earlier image's ID, and its
		/// renditions are moved across. The survivors are returned in input order.
		/// </summary>
		private ICollection<ImageProperties> RemoveDuplicates(ImageOperation refactoringOp, ICollection<ImageProperties> imagePropertiesList)
		{

			List<ImageProperties> winners = new List<ImageProperties>();
			var processed = new SortedDictionary<int, List<ImageProperties>>();
			var usedOnPage = new SortedDictionary<int, ISet<Atom>>();

			foreach (ImageProperties imageProperties in imagePropertiesList)
			{
				bool duplicateFound = false;

				int pixMapHash = HashImageData(imageProperties.PixMap);

				List<ImageProperties> found = null;
				if (processed.TryGetValue(pixMapHash, out found))
				{
					foreach (var x in found)
					{
						if (x.PixMap.Equals(imageProperties.PixMap, ComparisonType.Atom | ComparisonType.Data))
						{
							foreach (ImageRendition ext in imageProperties.Renditions)
							{

								ISet<Atom> xObjectAtoms = null;
								// Resources are fetched once per page ID and cached, because many
								// duplicates can sit on the same page.
								if (!usedOnPage.TryGetValue(ext.PageID, out xObjectAtoms))
								{
									// A page ID that does not resolve to a Page gets an empty set,
									// so nothing is rewritten for it.
									var page = mOp.PageContents.Doc.ObjectSoup[ext.PageID] as Page; 
									if (page != null)
										xObjectAtoms = page.GetResourcesByType("XObject", true, true, true, true, null);
									else
										xObjectAtoms = new HashSet<Atom>();
									usedOnPage[ext.PageID] = xObjectAtoms;
								}
								foreach (Atom id in xObjectAtoms)
								{
									RefAtom refAtom = id as RefAtom;
									if (refAtom != null && refAtom.ID == imageProperties.PixMap.ID)
									{
										refAtom.ID = x.PixMap.ID;
									}
								}
								// Moving the renditions means Analyze takes the lowest DPI over
								// every place either copy appears.
								x.Renditions.Add(ext);
							}
							duplicateFound = true;
							break;
						}
					}
				}
				else
				{
					processed[pixMapHash] = new List<ImageProperties>();
				}

				if (!duplicateFound)
				{
					winners.Add(imageProperties);
					processed[pixMapHash].Add(imageProperties);
				}
			}

			return winners;
		}

		/// <summary>
		/// Changes info on the pixmap itself before hashing: it sets ZZCompressionWhiteList, and
		/// for DeviceCMYK it replaces ZZColorSpaceName with the ZZColorSpace value. Callers use the
		/// hash only as a bucket key and confirm with Equals.
		/// </summary>
		private static int HashImageData(PixMap pixMap)
		{
			pixMap.SetInfo("ZZCompressionWhiteList", string.Empty);
			if (pixMap.GetInfo("ZZColorSpaceName").Contains("DeviceCMYK"))
			{
				pixMap.SetInfo("ZZColorSpaceName", pixMap.GetInfo("ZZColorSpace"));
			}

			return pixMap.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
		}

		/// <summary>
		/// Builds a task per image, keyed by PixMap ID, plus tasks for its SMask or clipping Mask.
		/// Groups are then given one common size. A mask shared by several images gets a single
		/// task, sized to the largest of them.
		/// </summary>
		IDictionary<int, ImageCompressionTask> Analyze(ImageOperation refactoringOp, ICollection<ImageProperties> imagePropertiesList, IDictionary<int, ProcessingObjectEventArgs> processingObjectEventArgs)
		{
			// Palettization tasks are attached only when the tolerance exceeds this small
			// threshold.
			bool palettize = mOp.PalettizationTolerance > 1.5259021896696422e-05;

			var result = new SortedDictionary<int, ImageCompressionTask>();

			var compressionGroups = new HashSet<ImageCompressionTaskGroup>();

			foreach (ImageProperties imageProperties in imagePropertiesList)
			{

				// Keeps the lowest DpiX and DpiY over all renditions. With no renditions both stay
				// double.MaxValue, and the task then keeps the original size.
				double highestRenditionDpiX = double.MaxValue, highestRenditionDpiY = double.MaxValue;
				foreach (ImageRendition dpi in imageProperties.Renditions)
				{
					if (dpi.DpiX < highestRenditionDpiX)
						highestRenditionDpiX = dpi.DpiX;
					if (dpi.DpiY < highestRenditionDpiY)
						highestRenditionDpiY = dpi.DpiY;
				}

				ColorSpaceType colorSpaceType = imageProperties.PixMap.ColorSpaceType;
				bool imageMask = imageProperties.PixMap.ImageMask;
				// Categories are tried in order: image mask, then high fidelity (no color space,
				// Indexed, Pattern or DeviceN, kept as Flate at quality 100 with no resample),
				// then multi-channel color, then single-channel gray deeper than 1 bit, then
				// 1-bit. An image that matches none of them gets no task.
				bool isHighFidelity = !imageMask && (colorSpaceType == ColorSpaceType.None || colorSpaceType == ColorSpaceType.Indexed || colorSpaceType == ColorSpaceType.Pattern || colorSpaceType == ColorSpaceType.DeviceN);
				bool isMultiChannel = imageProperties.PixMap.Components > 1;
				bool isBitmappedContone = imageProperties.PixMap.Components == 1 && imageProperties.PixMap.BitsPerComponent > 1;
				bool isBitmapped = imageProperties.PixMap.Components == 1 && imageProperties.PixMap.BitsPerComponent == 1;

				ImageCompressionTask task = null;

				if (imageMask)
				{
					task = new ImageCompressionTask(imageProperties.PixMap, highestRenditionDpiX, highestRenditionDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, mLog);
				}
				else if (isHighFidelity)
				{
					task = new ImageCompressionTask(imageProperties.PixMap, CompressionType.Flate, 100, 0, mLog);
				}
				else if (isMultiChannel)
				{
					task = new ImageCompressionTask(imageProperties.PixMap, highestRenditionDpiX, highestRenditionDpiY, mOp.ColorImageDpi, mOp.ColorImageCompression, mOp.ColorImageQuality, 0, mLog);

					if (palettize)
					{
						task.PalettizationTolerance = mOp.PalettizationTolerance;
						// The alternate task uses the monochrome DPI, compression and quality and
						// resamples with 1, matching the grayscale clone that
						// MakePixMapGrayscaleFromRgb produces.
						task.PalettizationTask = new ImageCompressionTask(imageProperties.PixMap, highestRenditionDpiX, highestRenditionDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, mLog);
					}
				}
				else if (isBitmappedContone)
				{
					task = new ImageCompressionTask(imageProperties.PixMap, highestRenditionDpiX, highestRenditionDpiY, mOp.GrayImageDpi, mOp.GrayImageCompression, mOp.GrayImageQuality, 0, mLog);
				}
				else if (isBitmapped)
				{
					task = new ImageCompressionTask(imageProperties.PixMap, highestRenditionDpiX, highestRenditionDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, mLog);
				}

				if (task != null)
				{
					result[imageProperties.PixMap.ID] = task;
				}

				PixMap associatedAlphaTransparency = imageProperties.PixMap.SMask;
				if (associatedAlphaTransparency != null)
				{
					// When an SMask is present the image's Mask entry is cleared, and the
					// clipping-mask branch below is skipped for it.
					imageProperties.PixMap.Mask = null;
					ImageCompressionTask associatedTask = null;
					result.TryGetValue(associatedAlphaTransparency.ID, out associatedTask);
					if (associatedTask == null)
					{
						// Reached when the parent fell into no category, so there is no size to
						// tie the SMask to.
						if (task == null)
							throw PDFException.Create($"SMask '{associatedAlphaTransparency.ID}' image processing task not found");

						// Scales the parent's DPI to the SMask's own resolution using the parent's
						// target width. Example: 300 dpi, task width 500 and SMask width 1000 give
						// 600.
						double dpiX = highestRenditionDpiX / task.Width * associatedAlphaTransparency.Width;
						double dpiY = highestRenditionDpiY / task.Height * associatedAlphaTransparency.Height;

						// The SMask is resampled to at least 8, whatever its own BitsPerComponent
						// is below that.
						associatedTask = new ImageCompressionTask(associatedAlphaTransparency, dpiX, dpiY, mOp.GrayImageDpi, mOp.GrayImageCompression, mOp.GrayImageQuality, Math.Max(8, associatedAlphaTransparency.BitsPerComponent), mLog);
						result[associatedAlphaTransparency.ID] = associatedTask;
					}
					// The SMask is never smaller than its parent's target, and when it is shared
					// it grows to the largest parent.
					associatedTask.Width = Math.Max(associatedTask.Width, task.Width);
					associatedTask.Height = Math.Max(associatedTask.Height, task.Height);

					if (associatedAlphaTransparency.Matte != null)
					{
						bool hasTrueMatteValues = false;
						foreach (Atom matteAtom in associatedAlphaTransparency.Matte)
						{
							// Stops at the first Matte entry whose magnitude exceeds the
							// threshold. If none does, Matte is removed and no group is formed.
							hasTrueMatteValues = Math.Abs(Atom.GetDouble(associatedAlphaTransparency.Resolve(matteAtom))) > 1.5259021896696422e-05;
							if (hasTrueMatteValues)
								break;
						}

						if (!hasTrueMatteValues)
						{
							associatedAlphaTransparency.Matte = null;
						}
					}

					// Ties the SMask and its parent into one group and turns off palettization for
					// the parent, so both tasks follow the shared sizing.
					if (associatedAlphaTransparency.Matte != null)
					{
						ImageCompressionTaskGroup group = associatedTask.Group;

						if (group == null)
						{
							group = new ImageCompressionTaskGroup();
							associatedTask.Group = group;
						}

						task.Group = group;

						group.Dependencies.Add(associatedTask);
						group.Dependencies.Add(task);

						compressionGroups.Add(group);

						task.PalettizationTolerance = 0;
						task.PalettizationTask = null;
					}
				}

				PixMap clippingMask = (associatedAlphaTransparency != null) ? null : imageProperties.PixMap.Mask;
				if (clippingMask != null)
				{
					ImageCompressionTask clippingTask = null;
					result.TryGetValue(clippingMask.ID, out clippingTask);
					if (clippingTask == null)
					{
						// Starts from the monochrome DPI and raises it to the parent's target DPI
						// when that is higher, so the mask keeps at least the parent's resolution.
						double dpi = mOp.MonochromeImageDpi;
						if (task.TargetDPI != null)
						{
							dpi = Math.Max(dpi, task.TargetDPI.Value);
						}

						clippingTask = new ImageCompressionTask(clippingMask, highestRenditionDpiX, highestRenditionDpiY, dpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, mLog);
						result[clippingMask.ID] = clippingTask;
					}
					clippingTask.Width = Math.Max(clippingTask.Width, task.Width);
					clippingTask.Height = Math.Max(clippingTask.Height, task.Height);
				}
			}

			// Gives every member the largest width and height in the group. If any member's image
			// was cancelled, all members are marked null instead, so the whole group is skipped
			// together.
			foreach (ImageCompressionTaskGroup group in compressionGroups)
			{
				int width = 0, height = 0;
				bool skip = false;

				foreach (ImageCompressionTask task in group.Dependencies)
				{
					ProcessingObjectEventArgs processingObject = null;
					if (processingObjectEventArgs.TryGetValue(task.PixMap.ID, out processingObject))
					{
						if (processingObject == null)
						{
							skip = true;
							break;
						}
					}

					width = Math.Max(width, task.Width);
					height = Math.Max(height, task.Height);
				}

				foreach (ImageCompressionTask task in group.Dependencies)
				{
					if (skip)
					{
						processingObjectEventArgs[task.PixMap.ID] = null;
					}
					else
					{
						task.Width = width;
						task.Height = height;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Runs the tasks in ascending PixMap ID order. Entries marked null are skipped. An
		/// exception from Start, DoIt or Finish marks the task not ok. Only images that have event
		/// args get OnProcessedObject, so mask tasks raise no event.
		/// </summary>
		void ReduceImageSize(IDictionary<int, ImageCompressionTask> compressionTasks, IDictionary<int, ProcessingObjectEventArgs> processingObjectEventArgs)
		{
			foreach (var compressionTask in compressionTasks)
			{
				if (mLog != null)
				{
					mLog.AppendLine($"      --------");
				}

				ProcessingObjectEventArgs q = null;
				if (processingObjectEventArgs.TryGetValue(compressionTask.Key, out q) && q == null)
				{
					if (mLog != null)
					{
						mLog.AppendLine($"        X skipped!");
					}
					continue;
				}

				bool ok = true;
				var c = compressionTask.Value;
				ImageCompressionTaskGroup group = c.Group;
				try
				{
					// A false result means the group was already rolled back or committed, so this
					// member must not change its size alone.
					if (group != null && !group.Start(c.PixMap.ID))
						throw new Exception("ImageCompressionUnitGroup output dimensions already decided");

					if (mLog != null)
					{
						mLog.AppendLine($"      {c.ToStringDbg()}");
					}
					c.DoIt();
				}
				catch (Exception)
				{
					ok = false;
				}

				try
				{
					if (group != null)
					{
						if (mLog != null)
						{
							mLog.AppendLine($"      Finish()");
						}
						group.Finish(ok);
					}
				}
				catch (Exception)
				{
					ok = false;
				}
				// The Tag from the processing event is copied, so subscribers can match the
				// processed event to their earlier one.
				if (q != null)
				{
					ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(compressionTask.Value.PixMap, ok);
					e.Tag = q.Tag;
					mOp.OnProcessedObject(e);
				}

				if (mLog != null)
				{
					mLog.AppendLine($"      --------");
				}
			}
		}

		/// <summary>
		/// Skips fonts whose ZZCompressFontsInfo starts with "emb", composite identity fonts, and
		/// fonts cancelled by a subscriber. Composite or non-symbolic fonts are unembedded when a
		/// substitute is found, and the new name is recorded only when it differs. Every font not
		/// skipped is reported as processed with true, unembedded or not.
		/// </summary>
		void FontProcessingUnembedSimpleFonts(FontObject[] fontList)
		{
			string extraInfo;
			Doc doc = mOp.PageContents.Doc;
			foreach (FontObject font in fontList)
			{
				extraInfo = doc.GetInfo(font.ID, "ZZCompressFontsInfo");
				if (extraInfo.StartsWith("emb", StringComparison.Ordinal))
					continue;

				if (font.IsComposite && font.IsIdentity)
					continue; //excluded

				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
				mOp.OnProcessingObject(e);
				if (e.Cancel)
					continue;

				if (font.IsComposite || (font.Flags & FontObject.FontFlags.Symbolic) != FontObject.FontFlags.Symbolic)
				{
					string bestDesktopFont = FindSubstituteFont(
							font.BaseFont,
							mOp.UnembedUnusualFonts,
							null); // null means simple font

					if (bestDesktopFont != null)
					{
						if (bestDesktopFont != font.BaseFont)
							doc.SetInfo(font.ID, "ZZCompressFontsNewName", bestDesktopFont);
						font.UnembedFont();
					}
				}

				ProcessedObjectEventArgs e2 = new ProcessedObjectEventArgs(font, true);
				e2.Tag = e.Tag;
				mOp.OnProcessedObject(e2);
			}
		}

		void FontProcessingUnembedComplexFonts(FontObject[] fontList, IDictionary<int, bool> complexFontIds)
		{
			// Pages are added to PageContents before the complex font pass runs, and the pass
			// shares the operation's Warnings list.
			mOp.PageContents.AddPages();
			new UnembedComplexFonts(mOp, fontList, complexFontIds) { Warnings = mOp.Warnings }.Unembed();
		}

		/// <summary>
		/// Collects every stream object first and then processes the list. Recompression is tried
		/// only when RecompressStreams is set, the ID is not in CompressedObjectIDs and the stream
		/// is compressed. It is skipped if any filter is Unknown, CCITT, JPEG, JPX or JBIG2.
		/// Afterwards any stream whose first filter is None, Unknown or Flate gets CompressFlate.
		/// </summary>
		void StreamProcessing()
		{
			var list = new List<StreamObject>();
			var streamObjectOfTypeSearchPattern = mOp.PageContents.Doc.ObjectSoup;
			{
				int count = streamObjectOfTypeSearchPattern.Count;
				for (int i = 0; i < count; i++)
				{
					StreamObject streamObject = streamObjectOfTypeSearchPattern.GetStreamObjectOfType(i, null);
					if (streamObject != null)
					{
						list.Add(streamObject);
					}
				}
			}
			HashSet<int> compressedObjectIDs = mOp.PageContents.CompressedObjectIDs;
			foreach (StreamObject streamObject in list)
			{
				if (mOp.RecompressStreams && !compressedObjectIDs.Contains(streamObject.ID) && streamObject.Compressed)
				{
					bool flag = true;
					foreach (CompressionType compressionType in streamObject.Compressions)
					{
						if (compressionType == CompressionType.Unknown || compressionType == CompressionType.Ccitt || compressionType == CompressionType.Jpeg || compressionType == CompressionType.Jpx || compressionType == CompressionType.Jbig2)
						{
							flag = false;
						}
						if (!flag)
						{
							break;
						}
					}
					if (flag)
					{
						// The trial runs on a clone that is added to the soup and removed again;
						// the stream takes the clone's atom and data only if the result is
						// strictly shorter.
						using (StreamObject streamObject2 = (StreamObject)streamObject.Clone())
						{
							streamObjectOfTypeSearchPattern.Add(streamObject2);
							streamObject2.Decompress();
							streamObject2.CompressFlate();
							if (streamObject2.Length < streamObject.Length)
							{
								streamObject.Atom = streamObject2.Atom;
								streamObject.SetData(streamObject2.GetData());
							}
							streamObjectOfTypeSearchPattern.Remove(streamObject2);
						}
					}
				}
				CompressionType[] compressions = streamObject.Compressions;
				CompressionType compressionType2 = ((compressions.Length != 0) ? compressions[0] : CompressionType.None);
				if (compressionType2 == CompressionType.None || compressionType2 == CompressionType.Unknown || compressionType2 == CompressionType.Flate)
				{
					streamObject.CompressFlate();
				}
			}
		}

		/// <summary>
		/// Iterates in ascending key order, because the dictionary passed in from Compact is a
		/// SortedDictionary.
		/// </summary>
		void InvalidatePages(IDictionary<int, bool> complexFontIds)
		{
			foreach (var kv in complexFontIds)
			{
				mOp.PageContents.InvalidatePage(kv.Key);
			}
		}

		#endregion

		/// <summary>
		/// Find a substitute font name for the supplied font, or null if no suitable font is available.
		/// </summary>
		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
		{
			// Maps standard base font names. Hyphenated style names become comma forms, comma
			// forms collapse to the family, Arial maps to Helvetica and TimesNewRoman to Times.
			// Example: "Arial-Bold" gives "Helvetica,Bold", while "Helvetica,Bold" gives
			// "Helvetica".
			switch (name)
			{
				case "Courier":
				case "Courier,Bold":
				case "Courier,Italic":
				case "Courier,BoldItalic":
					return "Courier";
				case "Courier-Bold":
					return "Courier,Bold";
				case "Courier-Oblique":
					return "Courier,Italic";
				case "Courier-BoldOblique":
					return "Courier,BoldItalic";
				case "Helvetica":
				case "Helvetica,Bold":
				case "Helvetica,Italic":
				case "Helvetica,BoldItalic":
					return "Helvetica";
				case "Helvetica-Bold":
					return "Helvetica,Bold";
				case "Helvetica-Oblique":
					return "Helvetica,Italic";
				case "Helvetica-BoldOblique":
					return "Helvetica,BoldItalic";
				case "Arial":
				case "Arial,Bold":
				case "Arial,Italic":
				case "Arial,BoldItalic":
					return "Helvetica";
				case "Arial-Bold":
					return "Helvetica,Bold";
				case "Arial-Oblique":
					return "Helvetica,Italic";
				case "Arial-BoldOblique":
					return "Helvetica,BoldItalic";
				case "Times":
				case "Times,Bold":
				case "Times,Italic":
				case "Times,BoldItalic":
					return "Times";
				case "Times-Bold":
					return "Times,Bold";
				case "Times-Italic":
					return "Times,Italic";
				case "Times-BoldItalic":
					return "Times,BoldItalic";
				case "TimesNewRoman":
				case "TimesNewRoman,Bold":
				case "TimesNewRoman,Italic":
				case "TimesNewRoman,BoldItalic":
					return "Times";
				case "TimesNewRoman-Bold":
					return "Times,Bold";
				case "TimesNewRoman-Italic":
					return "Times,Italic";
				case "TimesNewRoman-BoldItalic":
					return "Times,BoldItalic";
				case "Symbol":
					return "Symbol";
				case "ZapfDingbats":
					return "ZapfDingbats";
			}
			// Returns the name unchanged unless it ends in -Expanded, -ExtraLight or -DemiBold;
			// only those names are looked up among installed fonts, and a null name returns null.
			if (allowUnusualFonts)
			{
				if (name == null) return null;
				bool expanded = name.EndsWith("-Expanded");
				bool extraLight = expanded || name.EndsWith("-ExtraLight");
				bool demiBold = expanded || name.EndsWith("-DemiBold");
				if (!extraLight && !demiBold) return name;

				return FindSubstituteFont(name);
			}
			else
			{
				// Returns null when no installed font has this name or when any match is symbolic;
				// otherwise the name is returned unchanged.
				XFont[] fonts = XFont.FindByName(name);
				if (fonts.Length == 0) return null;
				{   // Bitmapped symbolic fonts are not useful
					foreach (XFont font in fonts)
						if (font.Symbolic) return null;
				}

				// Merges the double-byte languages of all matches into outCandidate without
				// repeats. The first list found is assigned directly; before anything is added, a
				// copy is made so that assigned list is never changed.
				if (outCandidate != null)
				{
					List<LanguageType> languageType = null;
					for (int i = 0; i < fonts.Length; i++)
					{
						IList<LanguageType> other = fonts[i].SupportedDoubleByteLanguages;
						if (other != null && other.Count > 0)
						{
							if (languageType != null || outCandidate.DoubleByteLanguages != null)
							{
								for (int j = 0; j < other.Count; j++)
								{
									if (!(languageType ?? outCandidate.DoubleByteLanguages).Contains(other[j]))
									{
										if (languageType == null)
										{
											languageType = new List<LanguageType>(outCandidate.DoubleByteLanguages);
											outCandidate.DoubleByteLanguages = languageType;
										}
										languageType.Add(other[j]);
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
		}

		/// <summary>
		/// Find an installed font with a name matching the supplied one, ignoring case, "MT", "PS" and commas,
		/// and return its PostScript name, or null if there is none.
		/// </summary>
		public static string FindSubstituteFont(string name)
		{
			// Removes "MT", commas and "PS", which is case-sensitive, and then lowercases.
			// Example: "ArialMT,Bold" becomes "arialbold".
			name = name.Replace("MT", string.Empty).Replace(",", string.Empty).Replace("PS", string.Empty).ToLowerInvariant();
			// Returns the PostScript name of the first installed font with any matching name,
			// checked in the order FindAll returns them.
			foreach (XFont font in XFont.FindAll())
			{
				foreach (string str in font.Names)
				{
					if (str.Replace("MT", string.Empty).Replace(",", string.Empty).Replace("PS", string.Empty).ToLowerInvariant() == name)
					{
						return font.PostScriptName;
					}
				}
			}
			return null;
		}
	}
	#endregion
}
