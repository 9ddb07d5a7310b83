/*
 * Holds settings for a Flash engine, and imports XPS pages into a Doc, converting other formats to
 * XPS first through an external application. SwfParameters copies only the settings that have
 * values onto a SwfMachine when ApplyTo is called. XpsImportOperation.Import passes the path to
 * the native document as a parameter string, along with a callback sentry. ImportAny either
 * imports the file directly, or prints the source to a temporary XPS file and then imports that
 * file. Reused applications are tracked by a bitmask and recorded in the apps field, and apps is
 * closed in Dispose.
 */
using System;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf7.Operations {
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Parameters for initializing the SWF machine.")]
	public sealed class SwfParameters {
		public SwfParameters() {
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage width in twips when the scale mode is NoScale.")]
		public double? StageWidth {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage height in twips when the scale mode is NoScale.")]
		public double? StageHeight {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage alignment.")]
		public ContentAlign? StageAlign {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The stage scale mode.")]
		public ContentScaleMode? StageScaleMode {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Flash variables.")]
		public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.String, System.Object>> FlashVars {
			get;
			set;
		}
		/// <summary>
		/// Each setting is applied only when it has a value, so anything left null keeps the
		/// machine's current value. FlashVars are applied last.
		/// </summary>
		internal void ApplyTo(WebAlvetor.FlashEngine.SwfMachine machine) {
			double size;
			// Width and height are applied only when SwfUtils.TryGetWithinPositiveInt32 accepts
			// them, so a null or rejected value leaves that dimension untouched. The same size
			// variable is reused for both checks.
			if (SwfUtils.TryGetWithinPositiveInt32(StageWidth, out size)) {
				machine.SetStageNoScaleWidth(size);
			}
			if (SwfUtils.TryGetWithinPositiveInt32(StageHeight, out size)) {
				machine.SetStageNoScaleHeight(size);
			}
			if (StageAlign != null) {
				// The cast maps by underlying numeric value, so each ContentAlign member lands on
				// the SwfData.StageAlign member with the same number. The same holds for the
				// scale-mode cast below.
				machine.StageAlign = (WebAlvetor.FlashEngine.SwfData.StageAlign)StageAlign.GetValueOrDefault();
			}
			if (StageScaleMode != null) {
				machine.ScaleMode = (WebAlvetor.FlashEngine.SwfData.ScaleMode)StageScaleMode.GetValueOrDefault();
			}
			if (FlashVars != null) {
				SwfUtils.ApplyFlashVars(machine, FlashVars);
			}
		}
	}
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Operation to import pages in an XPS document.")]
	public sealed class XpsImportOperation : Operation {
		string password;
		/// <summary>
		/// Holds one bit per ImportApplicationType, at position (int)app. A set bit means ImportAny
		/// prints with reuse mode 1 for that application.
		/// </summary>
		int applicationFlags;
		/// <summary>
		/// Records applications started by ImportAny, together with their process ids and temporary
		/// paths. GetApp reads from it and Dispose closes it.
		/// </summary>
		MSOfficeRunningApps apps;
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation constructor.")]
		public XpsImportOperation() {
			this.Application = ImportApplicationType.ShellAssociation;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public string Password {
			get {
				return this.password;
			}
			set {
				this.password = value;
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber {
			get;
			set;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation destructor.")]
		~XpsImportOperation() {
			this.Dispose(false);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			this.apps.Close();
			base.Dispose(disposing);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse) {
			if (reuse) {
				if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint) {
					applicationFlags |= 1 << (int)app;
					return true;
				}
				return false;
			}
			KillApplication(app);
			var appFlag = 1 << (int)app;
			if ((applicationFlags & appFlag) == appFlag) {
				applicationFlags &= ~appFlag;
				return true;
			}
			return false;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app) {
			// For example, an enum value of 3 gives the mask 1 << 3 = 8. The result is true only
			// when bit 8 is set in applicationFlags.
			var appFlag = 1 << (int)app;
			return (applicationFlags & appFlag) == appFlag;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app) {
			return this.apps.AppIsRunning((int)app);
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app) {
			return this.apps.CloseApp((int)app);
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import an XPS document.")]
		public void Import(Doc doc, string path) {
			// DemandRead takes the path by ref, so the path it returns is the one sent on to the
			// native import.
			XPath.DemandRead(ref path);
			var callback = new CallbackData(this, doc.ObjectSoup);
			// Progress callbacks for images and image masks are marked as non-cancellable, so
			// those steps cannot be stopped midway.
			callback.SetNonCancellable(ProcessingSourceType.Image);
			callback.SetNonCancellable(ProcessingSourceType.ImageMask);
			var sentry = new OperationSentry(new OperationCallbackDelegate(callback.Callback));
			string parameters = sentry.GetParameterString(path);
			string err = null;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameters, out err);
			// These calls keep the sentry, the callback and the document reachable until the
			// native call has returned, so that the delegate the native code calls back is not
			// collected partway through.
			sentry.KeepAlive();
			callback.KeepAlive();
			System.GC.KeepAlive(doc);
			if (err != null) {
				throw PDFException.Create(err);
			}
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path) {
			// Uses a fixed default timeout of 15500 in the same units as the three-argument
			// overload.
			ImportAny(doc, path, 15500);
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout) {
			// A zero or negative timeout is rejected before any file or process is touched.
			if (timeout <= 0) {
				throw PDFException.Create(am.bkj(1512980573));
			}
			// Files with either of these two extensions are already in the target format, so they
			// go straight to Import without any conversion.
			if (Utilities.HasFileExtension(path, new string[] { am.bkj(1512967398), am.bkj(1512967421) })) {
				Import(doc, path);
			} else {
				string tempPath, err;
				// A non-null command line means an application recorded in apps is available to
				// print to tempPath.
				string cmdLine = this.apps.GetApp((int)Application, out tempPath);
				if (cmdLine != null) {
					// Mode 2 prints through the recorded command line. If printing fails, that
					// application is closed before the error is raised.
					var pid = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, tempPath, am.bkj(1512980541), string.Empty, this.password, cmdLine, DocNumber, EnableMSOfficeMacros, out err);
					if (err != null) {
						this.apps.CloseApp((int)Application);
						throw PDFException.Create(err);
					}
				} else {
					// Resolves the application file in this order: with no known file name, an
					// empty string is used. Otherwise ApplicationFolder is used if set, and the
					// file must exist there. Otherwise the application's own folder is looked up,
					// then the Office folder, and an error is thrown if both lookups fail.
					string appFile = MSOfficeUtils.GetAppFileName((MSOfficeAppType)Application);
					if (appFile == null) {
						appFile = string.Empty;
					} else if (ApplicationFolder != null) {
						appFile = System.IO.Path.Combine(ApplicationFolder, appFile);
						if (!FileUtils.FileExists(appFile)) {
							throw PDFException.Create(am.bkj(1512980497));
						}
					} else if (MSOfficeUtils.GetAppFolder(appFile, ref appFile) == null && MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)Application, ref appFile) == null) {
						throw PDFException.Create(am.bkj(1512980911));
					}
					// The TempFile is disposed straight away; only its path is kept, as the print
					// target.
					using (var temp = new TempFile(am.bkj(1512967398))) {
						tempPath = temp.Path;
					}
					// Mode 1 asks for the process to be kept running when reuse is enabled for
					// this application. Mode 0 does not.
					var mode = ReusesApplication(Application) ? 1 : 0;
					var pid = XUtils.PrintToXps(doc.mDoc, mode, timeout, path, tempPath, am.bkj(1512980541), appFile, this.password, string.Empty, DocNumber, EnableMSOfficeMacros, out err);
					// A returned process id means a process was started. On error that process is
					// closed; on success it is recorded with its temporary path, so later calls
					// can find it through GetApp.
					if (!string.IsNullOrEmpty(pid)) {
						if (err != null) {
							MSOfficeRunningApps.CloseApp(pid);
							throw PDFException.Create(err);
						}
						this.apps.AddApp((int)Application, pid, tempPath);
					} else if (err != null) {
						throw PDFException.Create(err);
					}
				}
				// The temporary XPS file is deleted whether or not Import succeeds.
				try {
					Import(doc, tempPath);
				} finally {
					TempFile.DeleteFile(tempPath);
				}
			}
		}
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("The application installation folder.")]
		public static string GetApplicationFolder(ImportApplicationType app) {
			var nm = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
			if (nm == null) {
				return null;
			}
			string path = null;
			return MSOfficeUtils.GetAppFolder(nm, ref path) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref path);
		}
		private sealed class CallbackData : Operation.CallbackData {
			public CallbackData(XpsImportOperation op, Objects.ObjectSoup soup) : base(op, soup) {
			}
			/// <summary>
			/// Callbacks that carry a null function are dropped. Only non-null ones are forwarded
			/// to the base handler.
			/// </summary>
			public override void Callback(GFunc gfunc, System.IntPtr voidedData) {
				if (!gfunc.IsNull) {
					base.Callback(gfunc, voidedData);
					return;
				}
			}
		}
	}
}
