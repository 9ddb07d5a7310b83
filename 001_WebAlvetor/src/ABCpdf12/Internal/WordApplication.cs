/*
 * Drives one Word automation instance for document conversion. The constructor starts Word through
 * ApplicationBootstrapper, turns off alerts, forces macros off, and finds Word's top window and
 * process ID by giving the window a unique caption. OpenDocument builds an MSWordDocument, which
 * opens one file through the shared wordApp and later exports it with ExportAsFixedFormat; for PDF
 * output it first gathers form fields and command URIs. Both the open and the export run between
 * Init and Dispose of a SmoothRide tied to the window handle found at start-up. Quit closes Word
 * and releases wordApp, after which documents can no longer be opened or counted.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed partial class WordApplication : BaseApplication, IMSOfficeApplication
	{
		/// <summary>
		/// COM dispatcher for the running Word instance; Quit sets it to null, so every member that
		/// uses it must run before Quit.
		/// </summary>
		private DispatcherObject wordApp;
		/// <summary>
		/// Top-level window of this Word instance, found by caption in the constructor and passed
		/// to each SmoothRide through NewSmoothRide.
		/// </summary>
		private IntPtr myHwnd;

		public WordApplication(ApplicationBootOptions bootOptions) : base(bootOptions)
		{
			wordApp = new ApplicationBootstrapper(
				"Word.Application",
				MSOfficeAppType.Word,
				MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).WordExe,
				bootOptions).Bootstrap();

			// Alerts are off and visibility follows diagnostic mode, so in normal runs Word works
			// hidden and without dialogs.
			wordApp.SetProp("DisplayAlerts", MSOfficeValues.WdAlertLevel.wdAlertsNone);
			wordApp.SetProp("Visible", Settings.IsDiagnosticMode);
			wordApp.SetProp("Interactive", true);

			// Macros start forced off; EnableMacros sets AutomationSecurity to low and is the only
			// way shown to turn them back on.
			DisableMacros();

			// A fresh GUID as the caption makes the window title unique, so FindHWndByCaptionPart
			// picks this instance even when other Word windows are open.
			string captionPart = Guid.NewGuid().ToString();
			wordApp.SetProp("Caption", captionPart);
			myHwnd = Helpers.FindHWndByCaptionPart(captionPart);
			// If no window matches, Word is shut down before throwing so the started process is
			// not left running; the same happens below when no process ID comes back.
			if (myHwnd == IntPtr.Zero)
			{
				Quit();
				throw PDFException.Create(Internal.TranslatedTextId.TechZEXCEL);
			}

			uint myPid = 0;
			SafePInvoke.GetWindowThreadProcessId(myHwnd, out myPid);
			Debug.Assert(myPid != 0);
			if (myPid == 0)
			{
				Quit();
				throw PDFException.Create(Internal.TranslatedTextId.TechZEXCEL); 
			}
			// Pid is taken from the process that owns the found window.
			Pid = (int)myPid;

			Helpers.PurgeDisabledItems(MSOfficeAppType.Word);
		}

		/// <summary>
		/// Returns the application itself, so callers that lock on SyncRoot serialize on this one
		/// Word instance.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public void EnableMacros()
		{
			wordApp.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
		}

		public void DisableMacros()
		{
			wordApp.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
		}

		public IMSOfficeDocument OpenDocument(string path, string fileAccess, int timeout)
		{
			return MSWordDocument.Open(this, path, fileAccess, timeout);
		}

		public void Quit()
		{
			if (wordApp != null)
			{
				// The False first argument is Word's SaveChanges flag, so open documents are
				// discarded; the null check makes a second Quit do nothing.
				wordApp.Call("Quit" /* NO TRANSLATE */, MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing);
				wordApp.Dispose();
				wordApp = null;
			}
		}

		public bool HasOpenDocuments()
		{
			// Counts Word's Documents collection; calling this after Quit throws because wordApp
			// is then null.
			return wordApp.GetProp("Documents" /* NO TRANSLATE */).Count > 0;
		}

		private Helpers.SmoothRide NewSmoothRide()
		{
			return NewSmoothRide(MSOfficeAppType.Word, myHwnd);
		}

		private sealed partial class MSWordDocument : IMSOfficeDocument, IDisposable
		{
			/// <summary>
			/// Opens path in Word and keeps the result in currentDocument; path must parse as an
			/// absolute Uri, because new Uri throws on a relative path.
			/// </summary>
			public MSWordDocument(WordApplication parent, string path, string fileAccess, int timeout, bool ignoreConversionsOnTimeout = false)
			{
				this.parent = parent;

				DispatcherObject docs = null;
				Helpers.SmoothRide smoothRide = parent.NewSmoothRide();
                // For UNC paths the SmoothRide is told to ignore owned popups.
                if (new Uri(path).IsUnc)
                {
                    smoothRide.IgnoreOwnedPopup = true;
                }

                // This value is passed to Open as the ReadOnly argument: True by default, False
                // when Word's major version is 15 or more unless ignoreConversionsOnTimeout is
                // set. For example, version 16 with the default flag opens the file read-write.
                object version = MSOfficeValues.True;
				if (!ignoreConversionsOnTimeout && MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).MajorVersion >= 15)
				{
					version = MSOfficeValues.False;
				}

				// Becomes true only after Init succeeds and returns to false only after the open
				// completes; the finally block uses it to pick DisposeWithDelay for an interrupted
				// call over plain Dispose. If Init itself throws, plain Dispose runs.
				bool isOperationAbortedEx = false;
				object x;

				try
				{
					smoothRide.Init();
					isOperationAbortedEx = true;
					docs = parent.wordApp.GetProp("Documents" /* NO TRANSLATE */);
					if (docs == null)
					{
						throw PDFException.Create(Internal.TranslatedTextId.TechZEXCEL); 
					}
					this.currentDocument = docs.GetObjectCall("Open" /* NO TRANSLATE */,
						path,                 // FileName
						MSOfficeValues.False, // ConfirmConversions
						version,              // ReadOnly
						MSOfficeValues.False, // AddToRecentFiles
						fileAccess ?? "",     // PasswordDocument
						MSOfficeValues.Missing, // PasswordTemplate
						MSOfficeValues.True,  // Revert
						MSOfficeValues.Missing, // WritePasswordDocument
						MSOfficeValues.Missing, // WritePasswordTemplate
						MSOfficeValues.Missing, // Format
						MSOfficeValues.Missing, // Encoding
						MSOfficeValues.Missing, // Visible
						MSOfficeValues.False,   // OpenAndRepair
						MSOfficeValues.Missing, // DocumentDirection
						MSOfficeValues.True,    // NoEncodingDialog
						MSOfficeValues.Missing  // XMLTransform
						);
					x = currentDocument == null ? null : currentDocument.GetPropValue("Name" /* NO TRANSLATE */);
					isOperationAbortedEx = false;
				}
				catch (Exception localEx)
				{
					// A failure is wrapped as a document-load error only when an
					// OperationAbortedEx popup was recorded and the file was opened read-write;
					// every other failure propagates unchanged.
					if (smoothRide.PopupsSeen.Contains(Helpers.SmoothRide.Popup.OperationAbortedEx) && version == MSOfficeValues.False)
					{
						throw new Exception(Internal.TranslatedTextId.MSO_ERROR_DOCUMENT_LOAD, localEx);
					}

					throw;
				}
				finally
				{
					if (isOperationAbortedEx)
					{
						smoothRide.DisposeWithDelay();
					}
					else
					{
						smoothRide.Dispose();
					}

					// The Documents collection is released whether or not the open succeeded; only
					// the opened document is kept.
					if (docs != null)
					{
						docs.Dispose();
					}
				}

				// A document whose Name is null or empty counts as a failed open: it is released,
				// currentDocument is cleared, and the exception text includes the path.
				if (x == null || string.IsNullOrEmpty(x.ToString()))
				{
					if (currentDocument != null)
					{
						currentDocument.Dispose();
						currentDocument = null; 
					}
					throw PDFException.Create(Internal.TranslatedTextId.TechZEXCEL + path + Internal.TranslatedTextId.TechCOLZ); 
				}
			}

			/// <summary>
			/// Exports the open document to path in the format given by options. The returned
			/// PostProcessInfo is non-null only for PDF output, and an exception follows if no file
			/// exists at path afterwards.
			/// </summary>
			public PostProcessInfo Export(string path, ExportOptions options)
			{
				PostProcessInfo result = null;
				bool isOperationAbortedEx = false;

				Helpers.SmoothRide smoothRide = parent.NewSmoothRide();
				try
				{
					smoothRide.Init();
					isOperationAbortedEx = true;

					if (options.Format == WordFormat.PDF)
					{
						try
						{
							DispatcherObject activeDocument = parent.wordApp.GetProp("ActiveDocument" /* NO TRANSLATE */);
							if (activeDocument != null)
							{
								activeDocument.Call("ClosePane" /* NO TRANSLATE */);
							}
						}
						catch
						{
							// this might not exist - this is just best effort to block the surveying the user prompt from showing later
						}

						result = new PostProcessInfo();

						DispatcherObject saveSettings = null;
						object prevSaveValue = null;
						try
						{
							try
							{
								// Reads a Value setting and forces it to false while form data is
								// gathered, unless it already holds false. If any step fails,
								// saveSettings is cleared so the finally block restores nothing.
								saveSettings = currentDocument.GetProp("Saved" /* NO TRANSLATE */).GetProp("Settings" /* NO TRANSLATE */);
								prevSaveValue = saveSettings.GetPropValue("Value" /* NO TRANSLATE */);
								if (!(prevSaveValue is bool) || ((bool)prevSaveValue))
								{
									saveSettings.SetProp("Value" /* NO TRANSLATE */, false);
								}
							}
							catch
							{
								saveSettings = null;
							}

							// When the PDF save will append form fields itself, they are not
							// collected here; the same flag goes to GetCommandUris. A failure in
							// either step leaves that field of result unset and the export
							// continues.
							var addAnnotationsAfter = WillPdfSaveAppendFormFields();
							try
							{
								if (options.AddForms && !addAnnotationsAfter)
								{
									result.Annotations = GetFormFields();
								}
							}
							catch (Exception)
							{
							}

							try
							{
								if (parent.Settings.UseCommandUris)
								{
									result.CommandUris = GetCommandUris(addAnnotationsAfter);
								}
							}
							catch (Exception)
							{
							}
						}
						finally
						{
							if (saveSettings != null)
							{
								// The previous value is written back only when the code above
								// changed it, that is, when it was not a bool holding false.
								if (!(prevSaveValue is bool) || ((bool)prevSaveValue))
								{
									try
									{
										saveSettings.SetProp("Value" /* NO TRANSLATE */, prevSaveValue);
									}
									catch
									{
									}
								}
							}
						}
					}

					// Each argument except the last goes through parent.GetParameter, keyed by the
					// argument name with the shown default as second argument. For example, Range
					// defaults to the whole document and From and To default to 0.
					currentDocument.Call("ExportAsFixedFormat" /* NO TRANSLATE */,
						path, // OutputFileName
						options.WordFormat, // ExportFormat
						parent.GetParameter("OpenAfterExport", false), // OpenAfterExport
						parent.GetParameter<MSOfficeValues.WdExportOptimizeFor>("OptimizeFor", options.WordOptimizeFor), // OptimizeFor
						parent.GetParameter<MSOfficeValues.WdExportRange>("Range", MSOfficeValues.WdExportRange.wdExportAllDocument), // Range
						parent.GetParameter("From", 0), // From
						parent.GetParameter("To", 0), // To
						parent.GetParameter<MSOfficeValues.WdExportItem>("Item", options.WordItem), // Item
						parent.GetParameter("IncludeDocProps", false), // IncludeDocProps
						parent.GetParameter("KeepIRM", false), // KeepIRM
						parent.GetParameter<MSOfficeValues.WdExportCreateBookmarks>("CreateBookmarks", options.WordCreateBookmarks), // CreateBookmarks
						parent.GetParameter("DocStructureTags", true), // DocStructureTags
						parent.GetParameter("BitmapMissingFonts", false), // BitmapMissingFonts
						parent.GetParameter("UseISO19005_1", options.MakeIso19005_1), // UseISO19005_1
						MSOfficeValues.Missing // FixedFormatExtClassPtr
						);
					isOperationAbortedEx = false;
				}
				finally
				{
					if (isOperationAbortedEx)
					{
						smoothRide.DisposeWithDelay();
					}
					else
					{
						smoothRide.Dispose();
					}
				}

				// The output file's existence is the final success test; a missing file throws
				// only after the SmoothRide has been disposed.
				if (!System.IO.File.Exists(path))
				{
					throw PDFException.Create(Internal.TranslatedTextId.TechLS1); 
				}

				return result;
			}

			/// <summary>
			/// Closes the document without saving (False is Close's SaveChanges flag) and releases
			/// it; a second call does nothing because the field is cleared.
			/// </summary>
			public void Dispose()
			{
				if (currentDocument != null)
				{
					currentDocument.Call("Close" /* NO TRANSLATE */, MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing);
					currentDocument.Dispose();
					currentDocument = null;
				}
			}

			/// <summary>
			/// The Word document opened by the constructor; null after a failed name check or after
			/// Dispose.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DispatcherObject currentDocument;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private WordApplication parent;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool mustRevert = false;

			/// <summary>
			/// Sort key for document text ranges. CompareTo orders by numeric story type, then
			/// index, then text length, and ignores itemType. For example, with equal story types,
			/// indexes 3 and 5 put index 3 first; with equal indexes as well, the shorter text
			/// sorts first.
			/// </summary>
			internal struct Range : IComparable<Range>
			{
				public enum ItemType
				{
					HEADER_FOOTER,
					REGULAR,
					FOOTNOTE
				}

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public MSOfficeValues.WdStoryType storyType;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int index;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public ItemType itemType;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int textLength;

				public int CompareTo(Range other)
				{
					if ((int)storyType < (int)other.storyType)
					{
						return -1;
					}
					if ((int)storyType > (int)other.storyType)
					{
						return 1;
					}
					var result = index.CompareTo(other.index);
					if (result != 0)
					{
						return result;
					}
					return textLength.CompareTo(other.textLength);
				}
			}
		}

		#region CanHandleExtension

		/// <summary>
		/// Compares against extensions that include the leading dot and ignores case, so ".DOCX" is
		/// accepted; ext must not be null.
		/// </summary>
		public static bool CanHandleExtension(string ext)
		{
			return ext.Equals(".docx", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".doc", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".docm", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".rtf", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".dot", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".dotm", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".dotx", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".odt", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".mht", StringComparison.OrdinalIgnoreCase);
		}

		#endregion
	}
}
