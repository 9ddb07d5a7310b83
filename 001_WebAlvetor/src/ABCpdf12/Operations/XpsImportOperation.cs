/*
 * Imports XPS into a Doc through a native ImportXps call. ImportAny first converts other files to
 * a temporary XPS file by printing them through an application, then imports that file and deletes
 * it. During the import, a callback hands the annotation flags and bold width to native code when
 * asked, and image and image-mask events cannot be cancelled. Reuse choices for each application
 * are kept as bits in _reuseApps. _running tracks running application processes with their XPS
 * output paths and closes them on dispose.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;
using System.IO;

namespace WebAlvetor.ABCpdf12.Operations
{
    [Category("Component")]
    [Description("Operation to import pages in an XPS document.")]
    public sealed class XpsImportOperation : Operation
    {
        #region Constructors

        /// <summary>
        /// <para>XpsImportOp constructor.</para>
        /// </summary>
        [Category("Settings")]
        [Description("XpsImportOperation constructor.")]
        public XpsImportOperation()
            : base()
        {
            // By default the conversion application is chosen by shell association.
            _app = ImportApplicationType.ShellAssociation;
        }

        /// <summary>
        /// <para>XpsImportOp destructor.</para>
        /// </summary>
        [Category("Settings")]
        [Description("XpsImportOperation destructor.")]
        ~XpsImportOperation() => Dispose(false);

        /// <summary>
        /// <para>Dispose of the Operation.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            // Tracked application processes are closed here. Finalization also reaches this
            // through Dispose(false).
            _running.Close();
            base.Dispose(disposing);
        }
        #endregion

        #region Settings

        #region Annotations

        /// <summary>
        /// <para>The types of annotations.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The types of annotations.")]
        [Flags]
        public enum AnnotationFlags
        {
            /// <summary>
            /// <para>No annotation.</para>
            /// </summary>
            [Category("Settings")]
            [Description("No annotation.")]
            None = 0,
            /// <summary>
            /// <para>Link annotation that points to a page in the same document.</para>
            /// </summary>
            [Category("Settings")]
            [Description("Link annotation that points to a page in the same document.")]
            InternalLink = 1,
            /// <summary>
            /// <para>Link annotation that links to an external resource (e.g. URL).</para>
            /// </summary>
            [Category("Settings")]
            [Description("Link annotation that links to an external resource (e.g. URL).")]
            ExternalLink = 2
        }

        /// <summary>
        /// <para>The types of annotations to be added.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The types of annotations to be added.")]
        public AnnotationFlags AddAnnotations
        {
            // The import callback sends these flags to native code as an Int32 when it receives
            // selector 0.
            set { _anns = value; }
            get { return _anns; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        AnnotationFlags _anns;

        #endregion

        #region Bold

        /// <summary>
        /// <para>The percentage of boldness to apply when creating a synthetic bold style.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The percentage of boldness to apply when creating a synthetic bold style.")]
        public double BoldWidth
        {
            set { _boldWidth = value; }
            get { return _boldWidth; }
        }

        /// <summary>
        /// The default of 1 is used unless BoldWidth is set. The callback sends this value as a
        /// double when it receives selector 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double _boldWidth = 1d;

        #endregion

        #region Password

        /// <summary>
        /// <para>The password needed to read the source.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The password needed to read the source.")]
        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _password;
        #endregion

        #region Applications and Options

        /// <summary>
        /// <para>The application that prints the document to XPS when ImportAny is called.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The application that prints the document to XPS when ImportAny is called.")]
        public ImportApplicationType Application
        {
            set { _app = value; }
            get { return _app; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ImportApplicationType _app;

        /// <summary>
        /// <para>The folder of the application for printing documents to XPS when using ImportAny.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The folder of the application for printing documents to XPS when using ImportAny.")]
        public string ApplicationFolder
        {
            set { _appFolder = value; }
            get { return _appFolder; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _appFolder;

        /// <summary>
        /// <para>Whether to enable macros when opening MS Office documents.  This property is supported only for Word, Excel and Powerpoint.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
        public bool EnableMSOfficeMacros
        {
            set { _msOAutoProc = value; }
            get { return _msOAutoProc; }
        }

        /// <summary>
        /// Passed through as the final flag of every PrintToXps call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _msOAutoProc;

        /// <summary>
        /// <para>The document number for ImportAny, e.g. the Excel Worksheet number.</para>
        /// </summary>
        [Category("Settings")]
        [Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
        public int DocNumber
        {
            set { _docNum = value; }
            get { return _docNum; }
        }
        /// <summary>
        /// Passed through to PrintToXps as the document number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _docNum;

        #endregion

        #region Synchronous Application Processes

        /// <summary>
        /// Bit mask of applications whose processes are kept for reuse. GetAppFlag maps each
        /// application to the bit at the position of its enum value, so an enum value of 3 uses bit
        /// 8.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _reuseApps;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MSOfficeRunningApps _running;

        [Category("Settings")]
        [Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
        public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
        {
            // Reuse can be enabled only for Word, Excel and PowerPoint. Any other application
            // returns false and leaves the mask unchanged.
            if (reuse)
            {
                if (app == ImportApplicationType.MicrosoftWord
 || app == ImportApplicationType.MicrosoftExcel
 || app == ImportApplicationType.MicrosoftPowerPoint)
                {
                    _reuseApps |= GetAppFlag(app);
                    return true;
                }
            }
            else
            {
                // Disabling reuse first kills any running instance, even if reuse was never
                // enabled. It returns true only when the bit had been set and is now cleared.
                KillApplication(app);
                int flag = GetAppFlag(app);
                if ((_reuseApps & flag) == flag)
                {
                    _reuseApps &= ~flag;
                    return true;
                }
            }
            return false;
        }

        [Category("Settings")]
        [Description("Whether an application is to be kept running and reused.")]
        public bool ReusesApplication(ImportApplicationType app)
        {
            int flag = GetAppFlag(app);
            return ((_reuseApps & flag) == flag);
        }

        [Category("Settings")]
        [Description("Whether an application is running.")]
        public bool ApplicationIsRunning(ImportApplicationType app) => _running.AppIsRunning((int)app);

        [Category("Operation")]
        [Description("Terminate a running application.")]
        public bool KillApplication(ImportApplicationType app) => _running.CloseApp((int)app);

        #endregion

        #endregion

        #region Import

        [Category("Operation")]
        [Description("Import an XPS document.")]
        public void Import(Doc doc, string path)
        {
            // The path is passed by ref, so DemandRead may replace it before it is handed to the
            // native call.
            XPath.DemandRead(ref path);
            var callback = new CallbackDataVp(this, doc.ObjectSoup);
            // Image and image-mask processing events are marked non-cancellable, so handlers
            // cannot stop those objects.
            callback.SetNonCancellable(ProcessingSourceType.Image);
            callback.SetNonCancellable(ProcessingSourceType.ImageMask);
            OperationSentry sentry = new OperationSentry(callback.Callback);
            string param = sentry.GetParameterString(path);
            string err = null;
            // Any native error comes back in err. It is thrown only after the KeepAlive calls, so
            // the callback stays reachable until the native call has returned.
            doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, param, out err);
            sentry.KeepAlive();
            callback.KeepAlive();
            GC.KeepAlive(doc);
            if (err != null) throw PDFException.Create(err);
        }

        [Category("Operation")]
        [Description("Import a document by converting it to XPS.")]
        public void ImportAny(Doc doc, string path) => ImportAny(doc, path, 15500);

        [Category("Operation")]
        [Description("Import a document by converting it to XPS.")]
        public void ImportAny(Doc doc, string path, int timeout)
        {
            // A zero or negative timeout is rejected before any file or process work is done.
            if (timeout <= 0)
                throw PDFException.Create(Res.GetString(ResId.InvTimeout));

            // Files that already have either supported XPS extension are imported directly, with
            // no application or temporary file.
            if (Utilities.HasFileExtension(path, new string[] { PathMapping.xpsextn, PathMapping.jpsextn }))
            {
                Import(doc, path);
                return;
            }
            string appPath, xpsPath, processId;
            string timeoutErr;
            // GetApp returns a non-null id when a tracked process for the chosen application is
            // running. It also gives back that process's XPS output path.
            string execId = _running.GetApp((int)_app, out xpsPath);
            if (execId != null)
            {
                //reuse application 
                processId = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, xpsPath, PathMapping.xpsextn, string.Empty, _password, execId, _docNum, _msOAutoProc, out timeoutErr);
                if (timeoutErr != null)
                {
                    //timed-out application will not be reused
                    _running.CloseApp((int)_app);
                    throw PDFException.Create(timeoutErr);
                }
            }
            else
            {
                // Resolves the executable. An unknown application gives an empty path. With
                // ApplicationFolder set, the file must exist there. Otherwise the application's
                // own folder is searched, then the Office folder, and it throws if neither is
                // found.
                appPath = MSOfficeUtils.GetAppFileName((MSOfficeAppType)_app);
                if (appPath == null) appPath = string.Empty;
                else if (_appFolder != null)
                {
                    appPath = Path.Combine(_appFolder, appPath);
                    if (!FileUtils.FileExists(appPath)) throw PDFException.Create(Res.GetString(ResId.MSOfficeAppNotFound));
                }
                else if (MSOfficeUtils.GetAppFolder(appPath, ref appPath) == null
                         && MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)_app, ref appPath) == null)
                        throw PDFException.Create(Res.GetString(ResId.MSOfficeNotFound));
                // Only the temporary file's path is kept, as the XPS output target. The file at
                // that path is removed later by the finally block.
                using (TempFile nullTempFile = new TempFile(PathMapping.xpsextn))
                    xpsPath = nullTempFile.Path;

                // New processes get mode 1 when reuse is enabled for this application and mode 0
                // otherwise.
                processId = XUtils.PrintToXps(doc.mDoc, ReusesApplication(_app) ? 1 : 0, timeout, path, xpsPath, PathMapping.xpsextn, appPath, _password, string.Empty, _docNum, _msOAutoProc, out timeoutErr);
                // A non-empty process id means a process was left running. On timeout it is closed
                // by id and the error is thrown. Otherwise it is registered with its XPS path for
                // later reuse.
                if (!string.IsNullOrEmpty(processId))
                {
                    //added reused application
                    if (timeoutErr != null)
                    {
                        //timed-out application will not be reused
                        MSOfficeRunningApps.CloseApp(processId);
                        throw PDFException.Create(timeoutErr);
                    }
                    _running.AddApp((int)_app, processId, xpsPath);
                }
                else if (timeoutErr != null)
                    throw PDFException.Create(timeoutErr);
            }
            //open temp file
            try
            {
                // The finally block deletes the XPS file even when Import throws. This includes
                // the tracked output path of a reused process.
                Import(doc, xpsPath);
            }
            finally
            {
                TempFile.DeleteFile(xpsPath);
            }
        }

        [Category("Operation")]
        [Description("The application installation folder.")]
        public static string GetApplicationFolder(ImportApplicationType app)
        {
            string appFilePath;
            if ((appFilePath = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app)) == null) return null;
            string dir = null;
            // Returns null for an application with no known file name. Otherwise it tries the
            // application folder first and falls back to the Office folder through the
            // null-coalescing operator.
            return MSOfficeUtils.GetAppFolder(appFilePath, ref dir)?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref dir);
        }

        #endregion
        #region Private Members

        static int GetAppFlag(ImportApplicationType a) => (1 << (int)a);

        #region Callback

        sealed class CallbackDataVp : Operation.CallbackData
        {
            public CallbackDataVp(XpsImportOperation processor, ObjectSoup soup)
: base(processor, soup)
            {
            }
            /// <summary>
            /// Calls that carry a function are passed to the base callback. Otherwise the first
            /// Int32 in the data block is a selector. Selector 0 gets the annotation flags and
            /// selector 1 gets the bold width, each written at an offset of 4 bytes, just after the
            /// selector. Any other selector leaves the block untouched.
            /// </summary>
            public override void Callback(GFunc gfunc, IntPtr data)
            {
                if (!gfunc.IsNull)
                {
                    base.Callback(gfunc, data); return;
                }
                switch (SafeUtils.Marshal_ReadInt32(data))
                {
                    case 0:
                        SafeUtils.Marshal_WriteInt32(data,
      Marshal.SizeOf(typeof(Int32)), (int)((XpsImportOperation)_processor)._anns);
                        break;
                    case 1:
                        SafeUtils.Marshal_WriteDouble(data,
    Marshal.SizeOf(typeof(Int32)), ((XpsImportOperation)_processor)._boldWidth);
                        break;
                }
            }
        }

        #endregion
        #endregion
    }
}
