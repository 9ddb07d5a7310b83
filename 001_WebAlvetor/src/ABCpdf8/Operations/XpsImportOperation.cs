/*
 * Imports pages into a Doc from an XPS file, or from another document type by having an external
 * application print it to XPS first. Import hands the path to the native document's ImportXps
 * method while a callback sentry is active. ImportAny sends .xps and .oxps paths straight to
 * Import; for other files it gets an XPS output path, runs the print step, imports the result and
 * then deletes that file. A bit mask records which applications are kept running between calls,
 * and mApps tracks the running processes; Dispose closes them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Operations
{
    /// <summary>
    /// Operation to import pages in an XPS document.
    /// </summary>
    [Category("Component"), Description("Operation to import pages in an XPS document.")]
    public sealed class XpsImportOperation : Operation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mPassword;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ImportApplicationType mApp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mAppFolder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mDocNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mEnableMacros;

        /// <summary>
        /// Bit mask of applications marked for reuse, one bit per application type as produced by
        /// AppBit; an application whose enum value is 2 is held as bit value 4.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mReusesApp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MSOfficeRunningApps mApps;

        /// <summary>
        /// XpsImportOperation constructor.
        /// </summary>
        [Category("Settings"), Description("XpsImportOperation constructor.")]
        public XpsImportOperation() : base()
        {
            // Until Application is set, ImportAny prints through the shell association of the file
            // type.
            mApp = ImportApplicationType.ShellAssociation;
        }
        /// <summary>
        /// The password needed to read the source.
        /// </summary>
        [Category("Settings"), Description("The password needed to read the source.")]
        public string Password { get { return mPassword; } set { mPassword = value; } }
        /// <summary>
        /// The application that prints the document to XPS when ImportAny is called.
        /// </summary>
        [Category("Settings"), Description("The application that prints the document to XPS when ImportAny is called.")]
        public ImportApplicationType Application { get { return mApp; } set { mApp = value; } }
        /// <summary>
        /// The folder of the application for printing documents to XPS when using ImportAny.
        /// </summary>
        [Category("Settings"), Description("The folder of the application for printing documents to XPS when using ImportAny.")]
        public string ApplicationFolder { get { return mAppFolder; } set { mAppFolder = value; } }
        /// <summary>
        ///  Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
        /// </summary>
        [Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
        public bool EnableMSOfficeMacros { get { return mEnableMacros; } set { mEnableMacros = value; } }
        /// <summary>
        /// The document number for ImportAny, e.g. the Excel Worksheet number.
        /// </summary>
        [Category("Settings"), Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
        public int DocNumber { get { return mDocNumber; } set { mDocNumber = value; } }
        /// <summary>
        /// XpsImportOperation destructor.
        /// </summary>
        [Category("Settings"), Description("XpsImportOperation destructor.")]
        ~XpsImportOperation()
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings"), Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            // Tracked application processes are closed before base disposal; this also runs from
            // the finalizer, where disposing is false.
            mApps.Close();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.
        /// </summary>
        [Category("Settings"), Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
        public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
        {
            if (reuse)
            {
                // Only Word, Excel and PowerPoint can be marked for reuse; any other type returns
                // false and leaves the mask unchanged.
                if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint)
                {
                    mReusesApp |= AppBit(app);
                    return true;
                }
            }
            else
            {
                // Turning reuse off always terminates the application, even when its bit was not
                // set; true is returned only if the bit was cleared.
                KillApplication(app);
                int bit = AppBit(app);
                if ((mReusesApp & bit) == bit)
                {
                    mReusesApp &= ~bit;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whether an application is to be kept running and reused.
        /// </summary>
        [Category("Settings"), Description("Whether an application is to be kept running and reused.")]
        public bool ReusesApplication(ImportApplicationType app)
        {
            int bit = AppBit(app);
            return ((mReusesApp & bit) == bit);
        }
        /// <summary>
        /// Whether an application is running.
        /// </summary>
        [Category("Settings"), Description("Whether an application is running.")]
        public bool ApplicationIsRunning(ImportApplicationType app)
        {
            return mApps.AppIsRunning((int)app);
        }
        /// <summary>
        /// Terminate a running application.
        /// </summary>
        [Category("Operation"), Description("Terminate a running application.")]
        public bool KillApplication(ImportApplicationType app)
        {
            return mApps.CloseApp((int)app);
        }
        /// <summary>
        /// Import an XPS document.
        /// </summary>
        [Category("Operation"), Description("Import an XPS document.")]
        public void Import(Doc doc, string path)
        {
            // The path is passed by reference, so it may be replaced with the form used for the
            // native call.
            XPath.DemandRead(ref path);

            var callback = new CallbackData(this, doc.ObjectSoup);
            // Image and image-mask processing is marked non-cancellable for this import.
            callback.SetNonCancellable(ProcessingSourceType.Image);
            callback.SetNonCancellable(ProcessingSourceType.ImageMask);
            var op = new OperationSentry(callback.Callback);

            string parameters = op.GetParameterString(path);

            string err;
            // err is null on success; a non-null value is turned into an exception only after the
            // keep-alive calls below.
            doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameters, out err);
            // The sentry, callback data and Doc are kept reachable until the native call returns,
            // so the garbage collector cannot reclaim them while native code may still use them.
            op.KeepAlive();
            callback.KeepAlive();
            GC.KeepAlive(doc);
            if (err != null) throw PDFException.Create(err);
        }
        /// <summary>
        /// Import a document by converting it to XPS.
        /// </summary>
        [Category("Operation"), Description("Import a document by converting it to XPS.")]
        public void ImportAny(Doc doc, string path)
        {
            // 15500 is the default timeout passed on to the print step.
            ImportAny(doc, path, 15500);
        }
        /// <summary>
        /// Import a document by converting it to XPS.
        /// </summary>
        [Category("Operation"), Description("Import a document by converting it to XPS.")]
        public void ImportAny(Doc doc, string path, int timeout)
        {
            // Zero and negative timeouts are rejected before any file or process work starts.
            if (timeout <= 0) throw PDFException.Create("Timeout must be larger than 0 seconds.");

            // Files that are already XPS or OXPS need no conversion and are imported directly.
            if (Utilities.HasFileExtension(path, SystemCmds.XpsFileExtension, ".oxps"))
            {
                Import(doc, path);
                return;
            }

            string msg;
            string cmdOut;
            string pid;

            // When mApps yields an application file for mApp, the print runs through it in mode 2
            // and writes to the output path returned in cmdOut; on error that application is
            // closed before the exception is thrown.
            string appFile = mApps.GetApp((int)mApp, out cmdOut);
            if (appFile != null)
            {
                pid = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, cmdOut, SystemCmds.XpsFileExtension, string.Empty, mPassword, appFile, mDocNumber, mEnableMacros, out msg);
                if (msg != null)
                {
                    mApps.CloseApp((int)mApp);
                    throw PDFException.Create(msg);
                }
            }
            else
            {
                // Otherwise the executable name is resolved. With no known name the folder stays
                // empty. With ApplicationFolder set, the name is joined to it and the file must
                // exist. Without it, GetAppFolder is tried first and then GetMSOfficeFolder, and
                // the method throws when both return null.
                string folder = MSOfficeUtils.GetAppFileName((MSOfficeAppType)mApp);
                if (folder == null) folder = string.Empty;
                else if (mAppFolder != null)
                {
                    folder = Path.Combine(mAppFolder, folder);
                    if (!FileUtils.FileExists(folder)) throw PDFException.Create("The application cannot be found.");
                }
                else if (MSOfficeUtils.GetAppFolder(folder, ref folder) == null && MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)mApp, ref folder) == null) throw PDFException.Create("A printer to XPS application needs to installed.");

                // The temporary file is created and disposed at once only to get a unique .xps
                // path for the print output.
                TempFile temp = new TempFile(SystemCmds.XpsFileExtension);
                cmdOut = temp.Path;
                temp.Dispose();

                // Mode 1 is passed when the application is marked for reuse, and 0 otherwise.
                pid = XUtils.PrintToXps(doc.mDoc, (ReusesApplication(mApp) ? 1 : 0), timeout, path, cmdOut, SystemCmds.XpsFileExtension, folder, mPassword, string.Empty, mDocNumber, mEnableMacros, out msg);
                // A non-empty pid means a process was started. On error that process is closed; on
                // success it is recorded with its output path, so a later ImportAny can find it
                // through GetApp.
                if (!string.IsNullOrEmpty(pid))
                {
                    if (msg != null)
                    {
                        MSOfficeRunningApps.CloseApp(pid);
                        throw PDFException.Create(msg);
                    }
                    else mApps.AddApp((int)mApp, pid, cmdOut);
                }
                else if (msg != null) throw PDFException.Create(msg);
            }

            // The XPS output is imported the same way as a file passed in directly.
            try
            {
                Import(doc, cmdOut);
            }
            finally
            {
                // The output file is deleted even if the import throws, on both the
                // tracked-application and the new-process paths.
                TempFile.DeleteFile(cmdOut);
            }
        }
        /// <summary>
        /// The application installation folder.
        /// </summary>
        [Category("Operation"), Description("The application installation folder.")]
        public static string GetApplicationFolder(ImportApplicationType app)
        {
            // Returns null when no executable name is known for the application; otherwise it
            // returns the first non-null result of the two folder lookups.
            string appFile = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
            if (appFile == null) return null;

            string folder = null;

            return MSOfficeUtils.GetAppFolder(appFile, ref folder) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref folder);
        }
        /// <summary>
        /// Shifts 1 left by the enum value, so value 3 gives 8. C# uses only the low five bits of
        /// the shift count, so a value of 32 would give bit 1 again.
        /// </summary>
        private static int AppBit(ImportApplicationType a)
        {
            return 1 << (int)a;
        }

        /// <summary>
        /// Passes a callback to the base handler only when its native function pointer is not null.
        /// </summary>
        private sealed class CallbackData : Operation.CallbackData
        {
            public CallbackData(XpsImportOperation op, ObjectSoup soup) : base(op, soup)
            {
            }
            public override void Callback(GFunc cb, IntPtr data)
            {
                if (!cb.IsNull) base.Callback(cb, data);
            }
        }
    }
}
