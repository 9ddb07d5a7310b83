/*
 * Imports pages into a Doc from an XPS file, and can first turn other documents into XPS by having
 * an external application print them. Import passes the path to the native ImportXps method and
 * answers its setting requests with the annotation flags and bold width held on the operation.
 * ImportAny sends XPS and OXPS paths straight to Import. For other files it either reuses a cached
 * running application or finds an application file and calls PrintToXps, then imports the printed
 * file and deletes it. A bit mask records which applications should stay running, and runningApps
 * holds their ids and output paths.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Operation to import pages in an XPS document.")]
	public sealed class XpsImportOperation : Operation
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double boldWidth = 1d;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AnnotationFlags annotationFlags;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string password = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ImportApplicationType application;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string applicationFolder;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int docNumber = 0;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool enableMacros = false;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int reuseMask = 0;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private MSOfficeRunningApps runningApps;

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation constructor.")]
		public XpsImportOperation()
		{
			this.application = ImportApplicationType.ShellAssociation;
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The types of annotations to be added.")]
		public AnnotationFlags AddAnnotations 
		{
			get { return this.annotationFlags; }
			set { this.annotationFlags = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The percentage of boldness to apply when creating a synthetic bold style.")]
		public double BoldWidth 
		{
			get { return this.boldWidth; }
			set { this.boldWidth = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get { return this.application; }
			set { this.application = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get { return this.applicationFolder; }
			set { this.applicationFolder = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return this.enableMacros; }
			set { this.enableMacros = value; }
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get { return this.docNumber; }
			set { this.docNumber = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation destructor.")]
		~XpsImportOperation()
		{
			// Passes false to tell the base Dispose that it is running from the finalizer;
			// runningApps is still closed on this path.
			this.Dispose(false);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Closes the cached applications before the base class releases its own resources, so
			// processes kept for reuse stop when the operation goes.
			this.runningApps.Close();
			base.Dispose(disposing);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			// Turning reuse on succeeds only for Word, Excel and PowerPoint; any other type falls
			// through to return false and leaves the mask unchanged.
			if (reuse)
			{
				if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint)
				{
					this.reuseMask |= AppMask(app);
					return true;
				}
			}
			else
			{
				// Turning reuse off kills the application whether or not its bit was set, and
				// returns true only if the bit had been set. For example, with a mask of 0b0110
				// and an app value of 2, bit 4 is cleared, leaving 0b0010, and the method returns
				// true.
				this.KillApplication(app);
				int mask = AppMask(app);
				if ((this.reuseMask & mask) == mask)
				{
					this.reuseMask &= ~mask;
					return true;
				}
			}
			return false;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			int mask = AppMask(app);
			// A type whose bit was never set gives false; the equality test is exact because each
			// mask has a single bit.
			return (this.reuseMask & mask) == mask;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return this.runningApps.AppIsRunning((int)app);
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return this.runningApps.CloseApp((int)app);
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			// The path is passed by ref, so the value used below is whatever DemandRead leaves in
			// it.
			XPath.DemandRead(ref path);
			ImportCallbackData data = new ImportCallbackData(this, doc.ObjectSoup);
			// Work on images and image masks is marked non-cancellable for this import.
			data.SetNonCancellable(ProcessingSourceType.Image);
			data.SetNonCancellable(ProcessingSourceType.ImageMask);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
			String param = sentry.GetParameterString(path);
			String errorString;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, param, out errorString);
			// Keeps the sentry, the callback data and the doc reachable until the native call has
			// returned, so the garbage collector cannot reclaim the delegate while native code may
			// still call it.
			sentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(doc);
			// The native call reports failure as a string rather than an exception; it becomes a
			// PDFException only after the objects above have been kept alive.
			if (errorString != null)
            {
				throw PDFException.Create(errorString);
            }
		}
		private sealed class ImportCallbackData : Operation.CallbackData
		{
			public ImportCallbackData(XpsImportOperation a, ObjectSoup b) : base(a, b) { }
			/// <summary>
			/// A null function means the native side is asking for a setting. The int at b chooses
			/// which one, and the answer is written just after that int: selector 0 gets the
			/// annotation flags as an int, and selector 1 gets the bold width as a double. Any
			/// other selector is left unanswered, and non-null functions go to the base handler.
			/// </summary>
			public override void Callback(GFunc a, IntPtr b)
			{
				if (a.IsNull)
				{
					switch (SafeUtils.Marshal_ReadInt32(b))
					{
						case 0: SafeUtils.Marshal_WriteInt32(b, (int)System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), (int)(int)((XpsImportOperation)base._processor).annotationFlags); return;
						case 1: SafeUtils.Marshal_WriteDouble(b, (int)System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), (double)((XpsImportOperation)base._processor).boldWidth); return;
					}
				}
				else base.Callback(a, b);
			}
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			// Uses a timeout of 15500.
			this.ImportAny(doc, path, 15500);
		}
		
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			// A zero or negative timeout is rejected before any file or application is touched.
			if (timeout <= 0)
				throw PDFException.Create(Local.GetText(0x5a4a745d));

			// Files already in XPS or OXPS format are imported directly, with no application
			// involved.
			if (Utilities.HasFileExtension(path, new string[] { ".xps", ".oxps" }))
            {
				this.Import(doc, path);
				return;
            }

			String id;
			// Returns the id of a cached process for the current Application, or null if there is
			// none, and gives that process's output path in appPath.
			id = runningApps.GetApp((int)application, out String appPath);
			String returnedAppId;
			String errors;
			if (id != null)	//reuse app
			{
				// Reuse mode 2 passes the cached id and an empty application file name; the output
				// goes to the cached appPath.
				returnedAppId = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, appPath, Local.GetText(0x5a494779), string.Empty, password, id, docNumber, enableMacros, out errors);
				if (errors != null)	//if there's an error, kill the app
				{
					// On error the cached application is closed, so the next call starts a fresh
					// one.
					runningApps.CloseApp((int)application);
					throw PDFException.Create(errors);
				}
			}
			else
			{
				// If no file name is known, an empty string is used. If ApplicationFolder is set,
				// the file must exist there. Otherwise the application folder is tried first and
				// then the Office folder, and an error is thrown if both lookups return null.
				string appVerion = MSOfficeUtils.GetAppFileName((MSOfficeAppType)application);
				if (appVerion == null) appVerion = string.Empty;
				else if (applicationFolder != null)
                {
					appVerion = System.IO.Path.Combine(applicationFolder, appVerion);
					if (!FileUtils.FileExists(appVerion)) throw PDFException.Create(Local.GetText(0x5a73806d));
                }
				else if (MSOfficeUtils.GetAppFolder(appVerion, ref appVerion) == null
				&& MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)application, ref appVerion) == null)
					throw PDFException.Create(Local.GetText(0x5b46ab61));

				// The TempFile is disposed at once and only its path is kept, as the target for
				// the printed XPS.
				TempFile f = new TempFile(".xps");
				appPath = f.Path;
				f.Dispose();
				// Mode 1 is used when reuse is enabled for this application, and mode 0 otherwise.
				returnedAppId = XUtils.PrintToXps(doc.mDoc, this.ReusesApplication(application) ? 1 : 0, timeout, path, appPath, 
					Local.GetText(0x5a494779), appVerion, password, string.Empty, docNumber, enableMacros, out errors);
				// A non-empty id means a process was left running. If there are errors, it is
				// closed before the throw; otherwise it is cached with its output path.
				if (!String.IsNullOrEmpty(returnedAppId))	//we have a running app that we can cache
				{
					if (errors != null)
					{
						MSOfficeRunningApps.CloseApp(returnedAppId);	//must manually close created processes before throwing
						throw PDFException.Create(errors);
					}
					runningApps.AddApp((int)application, returnedAppId, appPath);
				}
				else if (errors != null) throw PDFException.Create(errors);
			}
			// The finally block deletes the XPS whether Import succeeds or throws; for a reused
			// application this is the cached path, which is written again on the next call.
			try
			{
				this.Import(doc, appPath);
			}
			finally
			{
				TempFile.DeleteFile(appPath);
			}
        }

        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("The application installation folder.")]
        public static string GetApplicationFolder(ImportApplicationType app)
		{
			// Returns null when no file name is known for the type; otherwise tries the
			// application folder and then the Office folder.
			String appVersion = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
			if (appVersion == null) return null;
			String path = null;
			return (MSOfficeUtils.GetAppFolder(appVersion, ref path) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref path));
		}
		
		private static int AppMask(ImportApplicationType a)
		{
			// Each type maps to a single bit; for example, a type with value 3 gives 8.
			return 1 << (int)a;
		}

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The types of annotations.")]
        [Flags]
		public enum AnnotationFlags : int
		{
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("No annotation.")]
			None = 0,
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Link annotation that points to a page in the same document.")]
			InternalLink = 0x1,
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Link annotation that links to an external resource (e.g. URL).")]
			ExternalLink = 0x2
		}
	}
}
