/*
 * Converts an Office file into the PDF document: a pooled Office application exports it to PDF or
 * XPS on a worker thread, the exported file is read back, and form fields, comments, links and
 * bookmarks are rebuilt. Import checks the input and calls ExportAndRead. ExportAndRead takes an
 * application and a pool lock, runs AppAndImport on a thread bounded by the read timeout, and
 * releases the lock before reading the export. For PDF output Import then rewires the AcroForm
 * field chain and embeds fonts. DoPostProc walks every page twice, first placing recorded form
 * fields, then replacing command links, and queues every change in an AnnotationTracker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails {
	/// <summary>
	/// Imports Microsoft Office documents by exporting them to PDF or XPS
	/// and post processing the result.
	/// </summary>
	internal static partial class Importer {
		/// <summary>
		/// Export the file using a Microsoft Office application and read the
		/// result into the document.
		/// </summary>
		private static MSOfficeValues.FileFormat ExportAndRead(IDoc mainDoc, string filepath, 
			IReadOptions readOptions, ISettings settings, out PostProcessInfo postProcInfo) {
			AppAndImport appAndImport;
			ApplicationBootOptions bootOptions = new ApplicationBootOptions(settings);
			bootOptions.Timeout = readOptions.Timeout;
		    // The PreferDCOMLaunch preference counts as true for any nonzero value.
		    bootOptions.PreferDCOMLaunch = NSettings.GetPrefInt("PreferDCOMLaunch") != 0;
			// Retry loop for reviving a disposed application

			for (int iRetry = 0; iRetry < 5; iRetry++) {
				// The pool may set this to a monitor this thread holds. Every path must exit it
				// exactly once, which is why both finally blocks test it and the inner one nulls
				// it.
				object poolLockObj = null;
				// Set only once the process is known to be alive, so a dead application that is
				// disposed and retried is not also terminated.
				bool mustTerminateApp = false;
				// A fresh AppAndImport for each attempt, so no state from a failed attempt carries
				// over.
				appAndImport = new AppAndImport(filepath, readOptions);
				try {
					// Create/return an application
					appAndImport.msOfficeApp = MSOfficeApplicationPool.Instance.GetAppForFile(filepath, bootOptions, ref poolLockObj);
					if (appAndImport.msOfficeApp == null) {
						throw PDFException.Create("Error: No Microsoft Office application is installed for handling " + filepath + "!");
					}
					// A password-protected PowerPoint file is refused before any export starts.
					if (!string.IsNullOrEmpty(readOptions.Password) && appAndImport.msOfficeApp is PowerPointApplication) {
						throw PDFException.Create("Reading password protected PowerPoint documents in not supported!");
					}
					// Check if app is unusable
					if (!appAndImport.msOfficeApp.ProcessIsAlive()) {
						// The outer finally still runs on continue, so the pool lock is released
						// before the next attempt.
						MSOfficeApplicationPool.Instance.DisposeApp(appAndImport.msOfficeApp);
						// For loop will retry
						continue;
					}
					mustTerminateApp = true;

					bool joined = false;
					try {
						// Running the export on its own thread lets Join give up after
						// readOptions.Timeout even while the Office call is still blocked.
						Thread thread = new Thread(appAndImport.Run);
						thread.Start();

						// The export runs in a worker thread

						joined = thread.Join(readOptions.Timeout);
						// A worker error counts as joined, so the app is not disposed from the
						// pool below; it is still terminated by the outer finally because
						// mustTerminateApp is set.
						if (appAndImport.exception != null) {
							joined = true;
							throw PDFException.Create("Microsoft Office application threw an error with the message: " + appAndImport.exception.Message, appAndImport.exception);
						}
						if (!joined) {
							throw PDFException.Create("Microsoft Office application operation exceeded the time limit.");
						}
					} finally {
						// Only a timeout gets here unjoined, and the worker may still be using the
						// application.
						if (!joined) {
							// Do not reuse app, it might be in unspecified state
							MSOfficeApplicationPool.Instance.DisposeApp(appAndImport.msOfficeApp);
						}
						// The lock is released as soon as the export ends, before the exported
						// file is read; nulling it stops the outer finally from exiting it again.
						if (poolLockObj != null) {
							Monitor.Exit(poolLockObj);
							poolLockObj = null;
						}
					}

					// The export format decides which reader takes the temp file; any other format
					// is treated as an internal error.
					switch (appAndImport.GetExportOptions().Format) {
						case MSOfficeValues.FileFormat.Pdf:
							// The document must be detached and output stream closed before PDF is read!
							string errorStr = mainDoc.ReadPDFDoc(appAndImport.exportedTempFile.Detach(), null, true, readOptions);
							// ReadPDFDoc reports failure through a non-null string rather than an
							// exception.
							if (errorStr != null) {
								throw PDFException.Create(errorStr);
							}
							break;
						case MSOfficeValues.FileFormat.Xps:
							mainDoc.ReadXPSDoc(appAndImport.exportedTempFile.Path, readOptions);
							break;
						default:
							throw PDFException.Create("Invalid state");
					}
				} finally {
					// Covers the early exits: no application, a PowerPoint password, a dead
					// process, or an exception before the inner try.
					if (poolLockObj != null) {
						Monitor.Exit(poolLockObj);
					}
					if (mustTerminateApp) {
						appAndImport.TerminateApp();
					}
				}
				// Reached only after a successful read. postProcInfo is whatever the worker
				// recorded and may be null.
				postProcInfo = appAndImport.postProcInfo;
				return appAndImport.GetExportOptions().Format;
			}
			// This should not happen, all retries failed
			throw PDFException.Create("Failed to create/start Microsoft Office " + filepath + "!");
		}

		/// <summary>
		/// Post process for form fields, comments, links and bookmarks.
		/// </summary>
		private static void DoPostProc(IDoc mainDoc, PostProcessInfo postProcInfo, IReadOptions readOptions) {
			int annot;
			// Per page, maps a command id to the comment it produced (slot 0), or to null when
			// only a bookmark was made. A key being present means the command was already built on
			// this page.
			SortedDictionary<int, int[]> commandProcessed = new SortedDictionary<int, int[]>();
			AnnotationTracker tracker = new AnnotationTracker(false);
			FieldNamer fieldNamer = new FieldNamer(readOptions.MakeFieldNamesUnique);
			// Both passes move mainDoc.PageNumber, so the current page is restored in finally.
			int savedPage = mainDoc.Page;
			try {

				// Process form field markup
				if(postProcInfo.Annotations != null && postProcInfo.Annotations.Count > 0) {
				    AnnotationBuilder.CheckBoxAppearance checkBoxAppearanc = null;
					for (int pageNum = 1, cntPages = mainDoc.PageCount; pageNum <= cntPages; pageNum++) {
						mainDoc.PageNumber = pageNum;
						
						// Page object id, fetched only when the page has a field to add.
						int page = 0;
						foreach (AnnotationsWithPosition indicator in postProcInfo.Annotations) {

							if (indicator.PageNumber != pageNum)
								continue;
							// An indicator without a position cannot be placed and is dropped.
							if (indicator.Rect == null) {
								continue;
							}

							// Each indicator yields at most one field: a check box first, then a
							// drop-down list, then a text field.
							if(indicator.CheckBox != null) {
								if (page == 0) page = mainDoc.Page;
								// One check box appearance is built on first use and shared by
								// every check box.
								if(checkBoxAppearanc == null) checkBoxAppearanc = new AnnotationBuilder.CheckBoxAppearance(mainDoc);
								// The rect is flipped against the media box height because Rect
								// measures from the top.
								int field = AnnotationBuilder.MakeCheckBox(mainDoc, indicator.Rect.ToPdfRectString(mainDoc.MediaBox.Height), page, fieldNamer.NewName(indicator.CheckBox.Name), indicator.CheckBox.IsChecked, checkBoxAppearanc);
								tracker.AddField(page, field);
							} else if (indicator.DropDownList != null) {
								if (page == 0) page = mainDoc.Page;
								tracker.AddField(page, AnnotationBuilder.MakeComboBox(mainDoc, indicator.Rect.ToPdfRectString(mainDoc.MediaBox.Height), indicator.DropDownList.FontSize, page, fieldNamer.NewName(indicator.DropDownList.Name), indicator.DropDownList.Entries));
							} else if (indicator.TextField != null) {
								if (page == 0) page = mainDoc.Page;
								tracker.AddField(page, AnnotationBuilder.MakeTextField(mainDoc, page, indicator.Rect.ToPdfRectString(mainDoc.MediaBox.Height), indicator.TextField.FontSize, fieldNamer.NewName(indicator.TextField.Name), indicator.TextField.Value));
							}
						}

					}
				}

				// Process command links
				CommandUriCollection commands = postProcInfo.CommandUris;
				if (commands != null && commands.Count > 0) {
					for (int pageNum = 1, cntPages = mainDoc.PageCount; pageNum <= cntPages; pageNum++) {
						mainDoc.PageNumber = pageNum;
						// Command ids are deduplicated per page only, so a command already seen on
						// another page is built again here.
						commandProcessed.Clear();

						int page = mainDoc.Page;
						int cntAnnots = mainDoc.GetInfoInt(page, "Annots.Count");
						for (annot = 0; annot < cntAnnots; annot++) {
							// Entries whose Sub gives 0, and annotations that are not links, are
							// skipped.
							int annotId = mainDoc.GetInfoInt(page, "Annots[" + annot.ToString(NumberFormatInfo.InvariantInfo) + "].Sub");
							if (annotId == 0)
								continue;
							if (mainDoc.GetInfo(annotId, "Subtype") != "/Link")
								continue;

							string link = mainDoc.GetInfo(annotId, "URI");
							// Only links with a command URI are converted; ordinary links are left
							// as they are.
							if (CommandUri.IsCommandUri(link)) {
								int commandId = CommandUri.IDFromString(link);

								// Has a command run already?
								int[] progCmdLinks;
								// A repeated command on the same page builds nothing new: the link
								// is merged into the existing comment, if there is one, and then
								// removed.
								if (commandProcessed.TryGetValue(commandId, out progCmdLinks)) {
									// IsRemoved keeps the same link from being merged and removed
									// twice.
									if(!tracker.IsRemoved(annotId)) {
										// Edit comment
										if (progCmdLinks != null && progCmdLinks[0] != 0) {
											AnnotationBuilder.MakeCommentIncludeRect(mainDoc, progCmdLinks[0], mainDoc.GetInfo(annotId, "Subj"));
										}
										tracker.Remove(annotId);
									}
								} else {
									int newAnnot;
									// commands is indexed by the id decoded from the link URI.
									CommandUri commandUriSet = commands[commandId];
									string annotSubject = mainDoc.GetInfo(annotId, "Subj");
									// One command can yield several results at once (a comment, a
									// URI link, a file link, a bookmark and a text field), each
									// built from the link's Subj value.
									if(commandUriSet.Annotations.Comment != null) {
										newAnnot = AnnotationBuilder.MakeComment(mainDoc, annotSubject, commandUriSet.Annotations.Comment.Author, "No comment text!", commandUriSet.Annotations.Comment.Text, commandUriSet.Annotations.Comment.Date);
										tracker.AddAnnot(page, newAnnot);
										// Remember the comment for later links with the same command
										commandProcessed.TryGetValue(commandId, out progCmdLinks);
										// Only a comment or a bookmark records the command id. A
										// command with just a URI, file link or text field is
										// built again for each of its links on the page.
										if(progCmdLinks == null)
											commandProcessed[commandId] = progCmdLinks = new int[1];
										progCmdLinks[0] = newAnnot;
									}

									if(commandUriSet.Uri != null) {
										// Create URLLink if target is a URL
										newAnnot = AnnotationBuilder.MakeUriLink(mainDoc, annotSubject, commandUriSet.Uri);
										tracker.AddAnnot(page, newAnnot);
									}

									if(commandUriSet.Annotations.FileLink != null) {
										// Create file link if target is a file
										newAnnot = AnnotationBuilder.MakeFileLink(mainDoc, annotSubject, commandUriSet.Annotations.FileLink);
										tracker.AddAnnot(page, newAnnot);
									}

									if(commandUriSet.Annotations.Bookmark != null) {
										// Create Bookmark if target is a slide
										BookmarkBuilder.MakeAndAddBookmark(mainDoc, annotSubject, commandUriSet.Annotations.Bookmark, page);
										// A null entry marks the command as done with no comment
										// to extend.
										if (!commandProcessed.ContainsKey(commandId)) {
											commandProcessed.Add(commandId, null);
										}
									}

									if(commandUriSet.Annotations.TextField != null) {
										// Create text field
										newAnnot = AnnotationBuilder.MakeTextField(mainDoc, page, annotSubject, commandUriSet.Annotations.TextField.FontSize, fieldNamer.NewName(commandUriSet.Annotations.TextField.Name), string.Empty);
										tracker.AddField(page, newAnnot);
									}
									// Annotation is converted, remove it
									tracker.Remove(annotId);
								}
							}
						}
					}
				}

			} finally {
				mainDoc.Page = savedPage;
			}
			// Tracked additions and removals are applied only after the page is restored, and only
			// when both passes finished without an exception.
			tracker.Apply(mainDoc);
		}

		/// <summary>
		/// Import document and optionally post process markup.
		/// </summary>
		public static void Import(IDoc mainDoc, string filepath, IReadOptions readOptions) {
			if (string.IsNullOrEmpty(filepath)) {
				throw PDFException.Create("Error: Filename argument is missing: " + filepath);
			}
			// A positive timeout is required because it bounds the worker thread join in
			// ExportAndRead.
			if(readOptions.Timeout <= 0) {
				throw PDFException.Create("Error: Can not import using infinite ReadOptions.Timeout value!");
			}
			if (!MSOfficeApplicationPool.Instance.CanHandleFile(filepath)) {
				throw PDFException.Create("Error: No file importer supports file " + filepath + "!");
			}
			// Settings start from the static defaults in Settings; the IsDiagnosticMode preference
			// can only switch diagnostics on.
			ISettings settings = new Settings();
			if(NSettings.GetPrefInt("IsDiagnosticMode") != 0) {
				settings.IsDiagnosticMode = true;
			}
			PostProcessInfo postProcInfo;
			MSOfficeValues.FileFormat exportedFormat = ExportAndRead(mainDoc, filepath, readOptions, settings, out postProcInfo);
			if (exportedFormat == MSOfficeValues.FileFormat.Pdf) {
				// We imported PDF, clean up extra Root->Field->Next->...
				int root = mainDoc.GetInfoInt(mainDoc.Root, "Root");
				if(root != 0) {
					int acroForm = mainDoc.GetInfoInt(root, "AcroForm");
					int acroFormField = acroForm == 0 ? 0 : mainDoc.GetInfoInt(root, "AcroForm.Fields[0]");
					// next1 is the object that the first field's Next entry points to. The cleanup
					// runs only when that object is root, and only when the first field is not the
					// AcroForm itself.
					int next1 = acroFormField == 0 || acroFormField == acroForm ? 0 : mainDoc.GetInfoInt(acroForm, "Fields[0].Next.Sub");
					if (next1 == root) {
						// Follows Fields[0].Next.Next while each step still points back to root,
						// stopping at a 0 link. Fields[0] is then set to the object reached
						// whenever it differs from the original first field.
						do {
							int next2 = mainDoc.GetInfoInt(acroForm, "Fields[0].Next.Next");
							if (next2 == 0) {
								break;
							}
							acroForm = next2;
							next1 = mainDoc.GetInfoInt(acroForm, "Fields[0].Next.Sub");
						} while (next1 == root);
						if (acroForm != acroFormField) {
							mainDoc.SetInfo(root, "AcroForm.Fields[0]", acroForm);
						}
					}
				}
				// Runs only for PDF exports.
				FontEmbedder.EmbedFontsInAllPages(mainDoc, "Doc.Form.AutoRegenerate", true);
			}

		    if (postProcInfo != null) {
				DoPostProc(mainDoc, postProcInfo, readOptions);
			}
		}

		/// <summary>
		/// Creates field names, optionally made unique.
		/// </summary>
		private partial struct FieldNamer {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool makeUnique;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int nameCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<string> usedNames;

			public FieldNamer(bool makeUnique) {
				this.makeUnique = makeUnique;
				nameCount = 0;
				// The list of used names is created only when names must be unique.
				usedNames = !this.makeUnique ? null : new List<string>();
			}
		}

		/// <summary>
		/// Collects added fields and annotations and converted links.
		/// </summary>
		private partial struct AnnotationTracker {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<KeyValuePair<int, int>> pageAnnots;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<int> fields;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<int> removedAnnots;

			/// <summary>
			/// Structs cannot declare a parameterless constructor here, so a dummy parameter is
			/// taken and ignored. default(AnnotationTracker) would leave all three lists null.
			/// </summary>
			public AnnotationTracker(bool unused) {
				pageAnnots = new List<KeyValuePair<int, int>>();
				fields = new List<int>();
				removedAnnots = new List<int>();
			}
		}

		/// <summary>
		/// Runs the export of a file in a Microsoft Office application.
		/// </summary>
		private sealed partial class AppAndImport {
			private string filePath;
			private IReadOptions readOptions;
			private ExportOptions exportOptions;
			public IMSOfficeApplication msOfficeApp;
			/// <summary>
			/// Written by the worker thread and read by the caller after Join, hence volatile.
			/// </summary>
			public volatile TempFile exportedTempFile;
			public volatile PostProcessInfo postProcInfo;
			/// <summary>
			/// Set by the worker when the export fails; ExportAndRead rethrows it wrapped in a
			/// PDFException.
			/// </summary>
			public volatile Exception exception;
			private bool terminated;

			public AppAndImport(string filePath, IReadOptions readOptions) {
				this.filePath = filePath;
				this.readOptions = readOptions;
			}
		}
	}
}
