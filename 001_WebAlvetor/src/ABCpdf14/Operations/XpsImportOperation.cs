using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Operations
{
#pragma warning disable 1591

    [Category("Component")]
	[Description("Operation to import pages in an XPS document.")]
	public sealed partial class XpsImportOperation : Operation
    {
		#region Members and Properties

		/// <summary>The content type that the printing application is asked for (a hidden string).</summary>
		internal static readonly string ContentType = am.bkj(1512980541);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AnnotationFlags _annotations = AnnotationFlags.None;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _boldWidth = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _password = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImportApplicationType _app = ImportApplicationType.ShellAssociation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _folder = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _document = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _enableMacros = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _appReuse = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MSOfficeRunningApps _appRunning;

        /// <summary>
        /// The types of annotations to be added.
        /// </summary>
        [Flags]
		[Category("Settings")]
		[Description("The types of annotations.")]
		public enum AnnotationFlags
		{
            /// <summary>
            /// No annotation.
            /// </summary>
            [Category("Settings")]
            [Description("No annotation.")]
            None = 0,
            /// <summary>
            /// Link annotation that points to a page in the same document.
            /// </summary>
            [Category("Settings")]
            [Description("Link annotation that points to a page in the same document.")]
            InternalLink = 1 << 0,
            /// <summary>
            /// Link annotation that links to an external resource (e.g. URL).
            /// </summary>
            [Category("Settings")]
            [Description("Link annotation that links to an external resource (e.g. URL).")]
            ExternalLink = 1 << 1,
            /// <summary>
            /// Link annotations of both kinds.
            /// </summary>
            [Category("Settings")]
            [Description("Link annotations of both kinds.")]
            Link = InternalLink | ExternalLink,
            /// <summary>
            /// Widget annotations for the form fields.
            /// </summary>
            [Category("Settings")]
            [Description("Widget annotations for the form fields.")]
            WidgetAnnotation = 1 << 2
		}
		/// <summary>
		/// The types of annotations.
		/// </summary>
		[Category("Settings")]
		[Description("The types of annotations to be added.")]
		public AnnotationFlags AddAnnotations
		{
			get { return _annotations; }
			set { _annotations = value; }
		}

		/// <summary>
		/// The percentage of boldness to apply when creating a synthetic bold style.
		/// </summary>
		[Category("Settings")]
		[Description("The percentage of boldness to apply when creating a synthetic bold style.")]
		public double BoldWidth
		{
			get { return _boldWidth; }
			set { _boldWidth = value; }
		}

		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// The application that prints the document to XPS when ImportAny is called.
		/// </summary>
		[Category("Settings")]
		[Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get { return _app; }
			set { _app = value; }
		}

		/// <summary>
		/// The folder of the application for printing documents to XPS when using ImportAny.
		/// </summary>
		[Category("Settings")]
		[Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get { return _folder; }
			set { _folder = value; }
		}

		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return _enableMacros; }
			set { _enableMacros = value; }
		}

		/// <summary>
		/// The document number for ImportAny, e.g. the Excel Worksheet number.
		/// </summary>
		[Category("Settings")]
		[Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get { return _document; }
			set { _document = value; }
		}

		#endregion

		#region Constructors and Destructor

        /// <summary>
        /// XpsImportOperation constructor.
        /// </summary>
		[Category("Settings")]
		[Description("XpsImportOperation constructor.")]
		public XpsImportOperation() : base()
		{
			_app = ImportApplicationType.ShellAssociation;
		}

        /// <summary>
        /// XpsImportOperation destructor.
        /// </summary>
		[Category("Settings")]
		[Description("XpsImportOperation destructor.")]
		~XpsImportOperation()
		{
			Dispose(false);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Closes any applications kept running for reuse, on both explicit disposal and
			// finalization, before the base operation releases its own state.
			_appRunning.Close();
			base.Dispose(disposing);
		}

        /// <summary>
        /// Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.
        /// </summary>
        [Category("Settings")]
		[Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			if (reuse)
			{
				if (app == ImportApplicationType.MicrosoftWord
					|| app == ImportApplicationType.MicrosoftExcel
					|| app == ImportApplicationType.MicrosoftPowerPoint)
				{
					// Only Word, Excel and PowerPoint can be marked for reuse; any other
					// application type falls through and returns false without changing the flags.
					_appReuse |= AppTypeToFlag(app);
					return true;
				}
			}
			else
			{
				// Turning reuse off always terminates the application first, even when it was
				// never flagged for reuse, so the return value reports only whether the flag was
				// set.
				KillApplication(app);
				int flag = AppTypeToFlag(app);
				if ((_appReuse & flag) == flag)
				{
					_appReuse &= ~flag;
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Whether an application is to be kept running and reused.
        /// </summary>
        [Category("Settings")]
		[Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			// Each application type owns one bit, so reuse of several applications can be tracked
			// at once in a single int.
			int flag = AppTypeToFlag(app);
			return (_appReuse & flag) == flag;
		}

        /// <summary>
        /// Whether an application is running.
        /// </summary>
        [Category("Settings")]
		[Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return _appRunning.AppIsRunning((int)app);
		}

        /// <summary>
        /// Terminate a running application.
        /// </summary>
        [Category("Operation")]
		[Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return _appRunning.CloseApp((int)app);
		}

        /// <summary>
        /// Import an XPS document.
        /// </summary>
        [Category("Operation")]
		[Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			XPath.DemandRead(ref path);
			// Image and image mask processing are marked non-cancellable, so the callback cannot
			// abort the import partway through those sources.
			CallbackData cb = new CallbackData(this, doc.ObjectSoup);
			cb.SetNonCancellable(ProcessingSourceType.Image);
			cb.SetNonCancellable(ProcessingSourceType.ImageMask);

			OperationSentry sentry = new OperationSentry(cb.Callback);
			string args = sentry.GetParameterString(path);
            string err;
			// The native import reports failure through err rather than by throwing, so the check
			// after the keep-alive calls decides whether to raise.
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, args, out err);

			// The sentry, callback data and document must stay reachable until the native call
			// returns, because native code calls back into them during the import.
			sentry.KeepAlive();
			cb.KeepAlive();
			GC.KeepAlive(doc);
			if (err != null)
			{
                throw PDFException.Create(err);
			}
		}

        /// <summary>
        /// Import a document by converting it to XPS.
        /// </summary>
        [Category("Operation")]
		[Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			// Default timeout of 15500 for the application to print the file to XPS.
			ImportAny(doc, path, 15500);
		}
        /// <summary>
        /// Import a document by converting it to XPS.
        /// </summary>
        [Category("Operation")]
		[Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			// Zero or negative timeouts are rejected before any application is started.
			if (timeout <= 0)
				throw PDFException.Create(AccString.Bad_ArgumentOutOfRange);
			
			// Files that are already XPS or OpenXPS skip the printing step entirely.
			if (Utilities.HasFileExtension(path, new string[] { Extn.XPS, Extn.OpenXPS }))
			{
				this.Import(doc, path);
				return;
			}
			string appPath = null;
            string err;
            // A non-null result means an application kept from an earlier call is still running;
            // appPath then receives the XPS output path registered for it.
            string app = _appRunning.GetApp((int)_app, out appPath);
			string 
                xps;
			if (app != null)
			{
				xps = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, appPath, XpsImportOperation.ContentType, string.Empty, _password, app, _document, _enableMacros, out err);
				if (err != null)
				{
                    // A failed print closes the reused application, so the next call starts a
                    // fresh process.
                    _appRunning.CloseApp((int)_app);
                    throw PDFException.Create(err);
                }
			}
			else
			{
				// With no known executable name, an empty command line is passed, leaving the
				// choice of application to the printing step.
				string cmdLine = MSOfficeUtils.GetAppFileName((MSOfficeAppType)_app);
				if (cmdLine == null)
				{
					cmdLine = string.Empty;
				}
				else if (_folder != null)
				{
					// An explicit ApplicationFolder must contain the executable; it is not
					// searched for elsewhere.
					cmdLine = Path.Combine(_folder, cmdLine);
					if (!FileUtils.FileExists(cmdLine))
						throw PDFException.Create(AccString.Bad_ContainingFolder);
				}
				else
				{
					// The application's own folder is tried first, then the Office installation
					// folder; failing both means Office is treated as not installed.
					if (MSOfficeUtils.GetAppFolder(cmdLine, ref cmdLine) == null &&
						MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)_app, ref cmdLine) == null)
						throw PDFException.Create(AccString.Bad_NoMSOffice);
				}

				// The temporary file is only used to reserve a unique .xps path; it is disposed at
				// once so the application can write to that path.
				TempFile tempFile = new TempFile(Extn.XPS);
				appPath = tempFile.Path;
				tempFile.Dispose();
				// Here the result is an identifier for the started process, which is stored so the
				// process can be closed or reused later.
				xps = XUtils.PrintToXps(doc.mDoc, (ReusesApplication(_app) ? 1 : 0) /* reuse application setting */, timeout, path, appPath, XpsImportOperation.ContentType, cmdLine, _password, string.Empty, _document, _enableMacros, out err);
				if (!string.IsNullOrEmpty(xps))
				{
					if (err != null)
					{
						// A process was started but printing failed, so it is closed here instead
						// of being kept for reuse.
						MSOfficeRunningApps.CloseApp(xps);
						throw PDFException.Create(err);
					}
					// Store the application process if needed later
					_appRunning.AddApp((int)_app, xps, appPath);
				}
				else if (err != null)
				{
					throw PDFException.Create(err);
				}
			}
			// The intermediate XPS file is deleted whether the import succeeds or throws.
			try
			{
                this.Import(doc, appPath);
            }
			finally
			{
				TempFile.DeleteFile(appPath);
			} 
        }

        /// <summary>
        /// The application installation folder.
        /// </summary>
        [Category("Operation")]
        [Description("The application installation folder.")]
        public static string GetApplicationFolder(ImportApplicationType app)
		{
			string fileName = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
			if (fileName == null)
			{
				return null;
			}

			string path = null;
			// The same lookup order as ImportAny: the application's own folder, then the Office
			// folder; null when neither is found.
			return MSOfficeUtils.GetAppFolder(fileName, ref path) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref path);
		}

		#endregion
		
		#region Locals

		private static int AppTypeToFlag(ImportApplicationType a)
		{
			// Shifts by the enum value, so an application type of 31 or more would not map to a
			// distinct bit.
			return (1 << (int)a);
		}

        private sealed class CallbackData : Operation.CallbackData
        {
            #region Constructors

            public CallbackData(XpsImportOperation p, ObjectSoup s) : base(p, s)
            {
            }

            #endregion

            #region Methods

            public override void Callback(GFunc id, IntPtr data)
            {
                if (id.IsNull)
                {
                    // A null function id marks a settings query: the first int of the buffer picks
                    // the setting, and the answer is written straight after that int.
                    switch (SafeUtils.Marshal_ReadInt32(data))
                    {
                        case 0:	// AddAnnots
                            SafeUtils.Marshal_WriteInt32(data, Marshal.SizeOf(typeof(int)), (int)((XpsImportOperation)_processor)._annotations);
                            break;
                        case 1:	// BoldWidth
                            SafeUtils.Marshal_WriteDouble(data, Marshal.SizeOf(typeof(int)), ((XpsImportOperation)_processor)._boldWidth);
                            break;
                    }
                    return;
                }
                base.Callback(id, data);
            }

            #endregion
        }
        #endregion

#pragma warning restore 1591
    }	// End of XpsImportOperation
	
}
