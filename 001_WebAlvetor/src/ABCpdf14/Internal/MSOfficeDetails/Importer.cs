/*
 * Converts a file to PDF or XPS through a pooled MS Office application, reads the result into an
 * IDoc, and then adds form fields, comments, links and bookmarks from the post-process info the
 * conversion returns. Import checks its inputs, builds a Settings object and calls ExportPDF.
 * ExportPDF runs StateObject.Convert on its own thread under the read timeout and loads the output
 * file. For PDF output, Import then adjusts the root info chain and embeds fonts before
 * PostProcess runs. StyleRange saves and restores the Color, Underline and Bold of Office ranges,
 * and Settings seeds each import's options from static defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	static partial class Importer
	{
		#region Entry points
		/// <summary>
		/// Checks run before any Office application is taken from the pool, so a bad path, a
		/// timeout of zero or less, or an unhandled file type fails without cost.
		/// </summary>
		public static void Import(IDoc doc, string path, IReadOptions options)
		{
			if (String.IsNullOrEmpty(path))
				throw PDFException.Create(NStr.dfU + path);
			if (options.Timeout <= 0)
				throw PDFException.Create(NStr.dfT);
			if (!MSOfficeApplicationPool.Instance.CanHandleFile(path))
				throw PDFException.Create(NStr.dfQ + path + NStr.dfN);
			ISettings settings = new Settings();
			if (NSettings.GetPrefInt(NStr.dfM) != 0)
				settings.IsDiagnosticMode = true;
			PostProcessInfo postProcessInfo;
			var format = ExportPDF(
				doc,
				path,
				options,
				settings,
				out postProcessInfo
			);
			// This fix-up and font embedding apply only to PDF output; XPS output skips them,
			// though PostProcess still runs for both.
			if (format == MSOfficeValues.FileFormat.Pdf)
			{
				int root = doc.GetInfoInt(doc.Root, NStr.dfL);
				if (root != 0)
				{
					int first = doc.GetInfoInt(root, NStr.dfK);
					int firstParent = (first == 0 ? 0 : doc.GetInfoInt(root, NStr.dfJ));
					// current stays 0 when there is no parent entry or it already equals first,
					// and root is nonzero here, so the walk below is skipped in both cases.
					int current = (firstParent == 0 || firstParent == first ? 0 : doc.GetInfoInt(first, NStr.dfs));
					if (current == root)
					{
						// Follows the NStr.dfn links from first for as long as each object's
						// NStr.dfs entry points back to root. first ends on the last such object,
						// which is then written under NStr.dfJ if it differs.
						while (true)
						{
							int next = doc.GetInfoInt(first, NStr.dfn);
							if (next == 0)
								break;
							first = next;
							current = doc.GetInfoInt(first, NStr.dfs);
							if (current != root)
								break;
						}
						if (first != firstParent)
							doc.SetInfo(root, NStr.dfJ, first);
					}
				}
				FontEmbedder.EmbedFontsInAllPages(doc, NStr.dfk, true);
			}
			if (postProcessInfo != null)
				PostProcess(doc, postProcessInfo, options);
		}

		/// <summary>
		/// Only a dead application process leads to another try, at most five in all; any other
		/// failure throws at once.
		/// </summary>
		static MSOfficeValues.FileFormat ExportPDF(IDoc doc, string path, IReadOptions readOptions, ISettings options, out PostProcessInfo postProcessInfo)
		{
			ApplicationBootOptions options2 = new ApplicationBootOptions(options);
			options2.Timeout = readOptions.Timeout;
			options2.PreferDCOMLaunch = NSettings.GetPrefInt(NStr.dfI) != 0;
			for (int i = 0; i < 5; i++)
			{
				object syncObject = null;
				bool took = false;
				StateObject state = new StateObject(path, readOptions);
				try
				{
					// If GetAppForFile sets syncObject, this thread has entered its monitor and
					// must call Monitor.Exit on it. Both finally blocks below do this.
					state.Application = MSOfficeApplicationPool.Instance.GetAppForFile(path, options2, ref syncObject);
					if (state.Application == null)
						throw PDFException.Create(NStr.dfF + path + NStr.dfN);
					if (!String.IsNullOrEmpty(readOptions.Password) && state.Application is PowerPointApplication)
						throw PDFException.Create(NStr.dfz);
					if (!state.Application.ProcessIsAlive())
					{
						MSOfficeApplicationPool.Instance.DisposeApp(state.Application);
						continue;
					}
					// took becomes true only after the process is known to be alive, so
					// LeaveApplication is never called for an application that was disposed and
					// skipped.
					took = true;
					bool succeeded = false;
					try
					{
						// Join returns false if the timeout runs out first; the thread is not
						// stopped and may still write to state afterwards.
						Thread conversionThread = new Thread(state.Convert);
						conversionThread.Start();
						succeeded = conversionThread.Join(readOptions.Timeout);
						if (state.Failure != null)
						{
							// A conversion that ended with an exception is not treated as a
							// timeout, so the application is not disposed in the finally block,
							// only the exception is raised.
							succeeded = true;
							throw PDFException.Create(NStr.dfy + state.Failure.Message, state.Failure);
						}
						if (!succeeded)
							throw PDFException.Create(NStr.dfx);
					}
					finally
					{
						if (!succeeded)
							MSOfficeApplicationPool.Instance.DisposeApp(state.Application);
						if (syncObject != null)
						{
							Monitor.Exit(syncObject);
							// The monitor is released as soon as conversion ends, before the
							// output is loaded. Clearing syncObject stops the outer finally from
							// exiting the monitor a second time.
							syncObject = null;
						}
					}

					MSOfficeValues.FileFormat format = state.GetExportResult().Format;
					switch (format)
					{
						case MSOfficeValues.FileFormat.Pdf:
							// PDF output is read from the detached temp file, while XPS output
							// below is read by its path.
							string loadError = doc.ReadPDFDoc(state.TempFile.Detach(), null, true, readOptions);
							if (loadError != null)
								throw PDFException.Create(loadError);
							break;
						case MSOfficeValues.FileFormat.Xps:
							doc.ReadXPSDoc(state.TempFile.Path, readOptions);
							break;
						default:
							throw PDFException.Create(NStr.dfw);
					}
					postProcessInfo = state.PostProcessInfo;
					return format;
				}
				finally
				{
					if (syncObject != null)
						Monitor.Exit(syncObject);
					if (took)
						state.LeaveApplication();
				}
			}
			throw PDFException.Create(NStr.dfv + path + NStr.dfN);
		}

		/// <summary>
		/// Runs two passes over every page. The first builds the check boxes, combo boxes and text
		/// fields. The second replaces command-URI link annotations with comments, links, bookmarks
		/// or fields. Annotations that end up unassigned are removed only after the original page
		/// is restored.
		/// </summary>
		static void PostProcess(IDoc doc, PostProcessInfo postProcess, IReadOptions readOptions)
		{
			AnnotationMakingSet annotationMakingSet = new AnnotationMakingSet(false);
			FieldNameCache fieldNameCache = new FieldNameCache(readOptions.MakeFieldNamesUnique);
			int startPage = doc.Page;
			try
			{
				if (postProcess.Annotations != null && postProcess.Annotations.Count > 0)
				{
					AnnotationBuilder.CheckBoxAppearance checkBoxAppearance = null;
					int pages = doc.PageCount;
					for (int pageNumber = 1; pageNumber <= pages; pageNumber++)
					{
						doc.PageNumber = pageNumber;
						// The page object is fetched only for the first annotation found on the
						// page and is then reused for the rest.
						int page = 0;
						foreach (AnnotationsWithPosition annotationMaker in postProcess.Annotations)
						{
							if (annotationMaker.PageNumber != pageNumber || annotationMaker.Rect == null)
								continue;
							if (annotationMaker.CheckBox != null)
							{
								if (page == 0)
									page = doc.Page;
								if (checkBoxAppearance == null)
									checkBoxAppearance = new AnnotationBuilder.CheckBoxAppearance(doc);
								// Rects are converted with the page's MediaBox height, so they are
								// relative to the current page.
								int annotation = AnnotationBuilder.MakeCheckBox(doc, annotationMaker.Rect.ToPdfRectString(doc.MediaBox.Height), page, fieldNameCache.GetName(annotationMaker.CheckBox.Name), annotationMaker.CheckBox.IsChecked, checkBoxAppearance);
								annotationMakingSet.AddAnnotationToPage(page, annotation);
							}
							else if (annotationMaker.DropDownList != null)
							{
								if (page == 0)
									page = doc.Page;
								annotationMakingSet.AddAnnotationToPage(page, AnnotationBuilder.MakeComboBox(doc, annotationMaker.Rect.ToPdfRectString(doc.MediaBox.Height), annotationMaker.DropDownList.FontSize, page, fieldNameCache.GetName(annotationMaker.DropDownList.Name), annotationMaker.DropDownList.Entries));
							}
							else if (annotationMaker.TextField != null)
							{
								if (page == 0)
									page = doc.Page;
								annotationMakingSet.AddAnnotationToPage(page, AnnotationBuilder.MakeTextField(doc, page, annotationMaker.Rect.ToPdfRectString(doc.MediaBox.Height), annotationMaker.TextField.FontSize, fieldNameCache.GetName(annotationMaker.TextField.Name), annotationMaker.TextField.Value));
							}
						}
					}
				}
				CommandUriCollection commandUris = postProcess.CommandUris;
				// Maps a command-URI id to a one-slot array holding the comment made for it, or to
				// null when only a bookmark was made. The map is cleared for each page, so a run
				// of same-id links never spans pages.
				SortedDictionary<int, int[]> bugdets = new SortedDictionary<int, int[]>();
				if (commandUris != null && commandUris.Count > 0)
				{
					int pages = doc.PageCount;
					for (int pageNumber = 1; pageNumber <= pages; pageNumber++)
					{
						doc.PageNumber = pageNumber;
						bugdets.Clear();
						int page = doc.Page;
						int annotsCount = doc.GetInfoInt(page, NStr.dfW);
						for (int i = 0; i < annotsCount; i++)
						{
							// The index is formatted with the invariant culture so the key always
							// uses plain digits.
							int annotation = doc.GetInfoInt(page, NStr.dfV + i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + NStr.dfS);
							if (annotation != 0 && doc.GetInfo(annotation, NStr.dfR) == NStr.dfq)
							{
								string uriString = doc.GetInfo(annotation, NStr.dfP);
								if (CommandUri.IsCommandUri(uriString))
								{
									int uid = CommandUri.IDFromString(uriString);
									int[] buget;
									// A later link with an id already seen on this page belongs to
									// the same run. Its rect is added to the run's comment, if one
									// was made, instead of creating new annotations.
									if (bugdets.TryGetValue(uid, out buget))
									{
										// A run of links with the same URL.
										if (!annotationMakingSet.HasAnnotationForPage(annotation))
										{
											if (buget != null && buget[0] != 0)
												AnnotationBuilder.MakeCommentIncludeRect(doc, buget[0], doc.GetInfo(annotation, NStr.dfO));
											annotationMakingSet.RemovePage(annotation);
										}
									}
									else
									{
										CommandUri commandUri = commandUris[uid];
										string rect = doc.GetInfo(annotation, NStr.dfO);
										if (commandUri.Annotations.Comment != null)
										{
											int id = AnnotationBuilder.MakeComment(doc, rect, commandUri.Annotations.Comment.Author, NStr.dfo, commandUri.Annotations.Comment.Text, commandUri.Annotations.Comment.Date);
											annotationMakingSet.AddLinkToPage(page, id);
											// Only comments and bookmarks register the id. A URI
											// with neither is handled as a first occurrence each
											// time it appears.
											bugdets.TryGetValue(uid, out buget);
											if (buget == null)
												bugdets[uid] = buget = new int[1];
											buget[0] = id;
										}
										if (commandUri.Uri != null)
										{
											int id = AnnotationBuilder.MakeUriLink(doc, rect, commandUri.Uri);
											annotationMakingSet.AddLinkToPage(page, id);
										}
										if (commandUri.Annotations.FileLink != null)
										{
											int id = AnnotationBuilder.MakeFileLink(doc, rect, commandUri.Annotations.FileLink);
											annotationMakingSet.AddLinkToPage(page, id);
										}
										if (commandUri.Annotations.Bookmark != null)
										{
											BookmarkBuilder.MakeAndAddBookmark(doc, rect, commandUri.Annotations.Bookmark, page);
											if (!bugdets.ContainsKey(uid))
												bugdets.Add(uid, null);
										}
										if (commandUri.Annotations.TextField != null)
										{
											int id = AnnotationBuilder.MakeTextField(doc, page, rect, commandUri.Annotations.TextField.FontSize, fieldNameCache.GetName(commandUri.Annotations.TextField.Name), String.Empty);
											annotationMakingSet.AddAnnotationToPage(page, id);
										}
										annotationMakingSet.RemovePage(annotation);
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Importing via COM changes the page to the end, even if PageNumber reset. Must ensure original restored.
				doc.Page = startPage;
			}

			annotationMakingSet.RemoveUnassigned(doc);
		}
		#endregion // Entry points

		#region Private data & impl
		partial struct FieldNameCache
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			readonly bool makeUnique;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int makeUniqueIndex;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			readonly List<string> names;

			public FieldNameCache(bool makeUnique)
			{
				this.makeUnique = makeUnique;
				this.makeUniqueIndex = 0;
				this.names = !this.makeUnique ? null : new List<string>();
			}
		}

		sealed partial class StateObject
		{
			readonly string sourcePath;
			readonly IReadOptions readOptions;
			ExportOptions exportOptions;
			public IMSOfficeApplication Application;
			/// <summary>
			/// TempFile, PostProcessInfo and Failure are written on the conversion thread and read
			/// by ExportPDF after Join, hence volatile.
			/// </summary>
			public volatile TempFile TempFile;
			public volatile PostProcessInfo PostProcessInfo;
			public volatile Exception Failure;
			bool isConverting;

			public StateObject(string sourcePath, IReadOptions readOptions)
			{
				this.sourcePath = sourcePath;
				this.readOptions = readOptions;
			}
		}

		partial struct AnnotationMakingSet
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			readonly List<KeyValuePair<int, int>> pageAndAnnotation;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<int> annotationsToCommentToLinks;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<int> links;
			/// <summary>
			/// The bool argument is not read; it only gives the struct a constructor that creates
			/// the three lists.
			/// </summary>
			public AnnotationMakingSet(bool dummy)
			{
				this.pageAndAnnotation = new List<KeyValuePair<int, int>>();
				this.links = new List<int>();
				this.annotationsToCommentToLinks = new List<int>();
			}
		}

		#endregion // Private data & impl
	}

	#region StyleRange

	sealed class StyleRange
	{
		public DispatcherObject Range;
		public object Color;
		public object Underline;
		public object Bold;

		public bool IsUndefined
		{
			// The casts require each value to be a boxed int. If any of the three equals 9999999,
			// Save splits the range instead of keeping it.
			get { return (int)Color == 9999999 || (int)Underline == 9999999 || (int)Bold == 9999999; }
		}

		/// <summary>
		/// Saves a fresh range taken from NStr.dfC of the one passed in, collecting results into a
		/// new list.
		/// </summary>
		public static List<StyleRange> Save(DispatcherObject range)
		{
			return Save(range.GetProp(NStr.dfC), new List<StyleRange>());
		}

		public static List<StyleRange> Save(DispatcherObject range, List<StyleRange> ranges)
		{
			using (DispatcherObject font = range.GetProp(NStr.dfD))
			{
				StyleRange r = new StyleRange();
				r.Range = range;
				r.Color = font.GetPropValue(NStr.dfE);
				r.Underline = font.GetPropValue(NStr.dfF);
				r.Bold = font.GetPropValue(NStr.dfG);
				// The range is halved by its NStr.dfH and NStr.dfI positions and each half is
				// saved recursively. For example, s=10 and e=15 give m=2, so the halves are 10 to
				// 12 and 12 to 15. A span shorter than 2 gives m below 1 and is dropped without an
				// entry.
				if (r.IsUndefined)
				{
					int s = (int)range.GetPropValue(NStr.dfH);
					int e = (int)range.GetPropValue(NStr.dfI);
					int m = (e - s) / 2;
					if (m < 1)
						return ranges;
					DispatcherObject r0 = range.GetProp(NStr.dfC);
					r0.Call(NStr.dfO, s, s + m);
					Save(r0, ranges);
					DispatcherObject r1 = range.GetProp(NStr.dfC);
					r1.Call(NStr.dfO, s + m, e);
					Save(r1, ranges);
				}
				else
				{
					ranges.Add(r);
				}
			}
			return ranges;
		}

		/// <summary>
		/// Writes each saved Color, Underline and Bold back, disposes each range, then empties the
		/// list so the ranges cannot be restored twice.
		/// </summary>
		public static void Restore(List<StyleRange> ranges)
		{
			for (int i = 0; i < ranges.Count; ++i)
			{
				StyleRange r = ranges[i];
				using (DispatcherObject font = r.Range.GetProp(NStr.dfD))
				{
					font.SetProp(NStr.dfE, r.Color);
					font.SetProp(NStr.dfF, r.Underline);
					font.SetProp(NStr.dfG, r.Bold);
				}
				r.Range.Dispose();
			}
			ranges.Clear();
		}
	}

	#endregion // StyleRange

	#region Settings class
	sealed class Settings : ISettings
	{
		bool ISettings.PreferDCOMLaunch
		{
			get { return this.preferDCOMLaunch; }
			set { this.preferDCOMLaunch = value; }
		}
		/// <summary>
		/// Each instance copies the static default when it is constructed, so changing a static
		/// affects only Settings objects created afterwards.
		/// </summary>
		bool preferDCOMLaunch = PreferDCOMLaunch;
		public static bool PreferDCOMLaunch = false;

		/// <summary>
		/// Unlike the other statics, this one has no per-instance copy in ISettings.
		/// </summary>
		public static bool UseCommandUris = true;

		bool ISettings.IsDiagnosticMode
		{
			get { return this.isDiagnosticMode; }
			set { this.isDiagnosticMode = value; }
		}
		bool isDiagnosticMode = IsDiagnosticMode;
		public static bool IsDiagnosticMode = false;

		bool ISettings.ForceRotLaunching
		{
			get { return this.forceRotLaunching; }
			set { this.forceRotLaunching = value; }
		}
		bool forceRotLaunching = ForceRotLaunching;
		public static bool ForceRotLaunching = false;
	}

	#endregion // Settings class

	#region AnnotationMaker
	sealed class TextField
	{
		public string Name;
		public string Value;
		public float FontSize;
	}
	#endregion // AnnotationMaker
}
