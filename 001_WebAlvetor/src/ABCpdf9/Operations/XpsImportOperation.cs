/*
 * Imports an XPS file into a Doc through a native method, and imports other files by first having
 * an external application print them to a temporary XPS file. Applications can be kept running
 * between calls: a bit per application type in mApplicationReuseFlags selects reuse, and
 * mRunningApps keeps each kept process's id together with the XPS path it writes to. When
 * ImportAny finds a kept process, it prints through that process; otherwise it locates the
 * application file, prints with a new process and records the process if one was kept. Dispose
 * closes every process still held in mRunningApps.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Permissions;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

#endregion

namespace WebAlvetor.ABCpdf9.Operations {
	/// <summary>
	/// Operation to import an XPS document.
	/// </summary>
	[ CategoryAttribute( "Component" ), DescriptionAttribute( "Operation to import pages in an XPS document." ) ]
	public sealed class XpsImportOperation : Operation {
		#region Constructor etc

		/// <summary>
		/// Handed to the print step in ImportAny so the application can open a protected source.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mPassword = null;
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private ImportApplicationType mApp = ImportApplicationType.ShellAssociation;
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mAppFolder = null;
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private int mDocNumber = 0;
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mEnableMSOfficeMacros = false;
    /// <summary>
    /// One bit per ImportApplicationType, set by AppFlag, marking which applications stay running
    /// after a print.
    /// </summary>
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private int mApplicationReuseFlags = 0;
    /// <summary>
    /// Maps an application type, as an int, to its kept process id and its XPS output path;
    /// ImportAny reads and fills it and Dispose closes it.
    /// </summary>
    [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private MSOfficeRunningApps mRunningApps;

		/// <summary>XpsImportOperation constructor.</summary>
		[ CategoryAttribute( "Settings" ), DescriptionAttribute( "XpsImportOperation constructor." ) ]
    public XpsImportOperation() {}
    /// <summary>The password needed to read the source.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The password needed to read the source.")]
		public string Password {
			get { return mPassword; }
			set { mPassword = value; }
		}
    /// <summary>The application that prints the document to XPS when ImportAny is called.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application {
			get { return mApp; }
			set { mApp = value; }
		}
    /// <summary>The folder of the application for printing documents to XPS when using ImportAny.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder {
			get { return mAppFolder; }
			set { mAppFolder = value; }
		}
    /// <summary>Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros {
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}
    /// <summary>The document number for ImportAny, e.g. the Excel Worksheet number.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber {
			get { return mDocNumber; }
			set { mDocNumber = value; }
		}
		/// <summary>XpsImportOperation destructor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("XpsImportOperation destructor.")]
		~XpsImportOperation() { Dispose(false); }
		/// <summary>Dispose of the Operation.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
      // Kept processes are closed on both the Dispose and the finalizer path, before the base
      // operation is released.
      mRunningApps.Close();
      base.Dispose(disposing);
		}
    /// <summary>Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
    public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
    {
      // Reuse can only be turned on for Word, Excel and PowerPoint; for any other type the call
      // returns false and changes nothing.
      if (reuse)
      {
        if ((app == ImportApplicationType.MicrosoftWord) || (app == ImportApplicationType.MicrosoftExcel) || (app == ImportApplicationType.MicrosoftPowerPoint)) {
          mApplicationReuseFlags |= AppFlag(app);
          return true;
        }
      }
      else
      {
        // The application is terminated before its bit is checked, so turning reuse off stops a
        // running process even when reuse was never on; true is returned only if the bit was set.
        KillApplication(app);
        int flag = AppFlag(app);
        if ((mApplicationReuseFlags & flag) == flag)
		    {
          mApplicationReuseFlags &= ~flag;
          return true;
        }
      }
      return false;
    }
    /// <summary>Whether an application is to be kept running and reused.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Whether an application is to be kept running and reused.")]
    public bool ReusesApplication(ImportApplicationType app)
		{
      int flag = AppFlag(app);
      // AppFlag shifts 1 by the enum value, so a type with value 2 tests bit 4.
      return ((mApplicationReuseFlags & flag) == flag);
    }
    /// <summary>Whether an application is running.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Whether an application is running.")]
    public bool ApplicationIsRunning(ImportApplicationType app)
    {
      return mRunningApps.AppIsRunning((int) app);
    }
    /// <summary>Terminate a running application.</summary>
    [CategoryAttribute("Operation"), DescriptionAttribute("Terminate a running application.")]
    public bool KillApplication(ImportApplicationType app)
    {
      return mRunningApps.CloseApp((int) app);
    }
		#endregion

    #region Callback

    /// <summary>
    /// Callback wrapper that drops calls carrying a null function before handing the rest to the
    /// base class.
    /// </summary>
    private new sealed class CallbackData : Operation.CallbackData
    {
      public CallbackData(XpsImportOperation owner, ObjectSoup soup): base(owner, soup) {}

      public override void Callback(GFunc func, IntPtr data) 
      {
        if (func.IsNull) return;
        base.Callback(func, data);
      }
    }
    #endregion

		#region Import

    /// <summary>Import an XPS document.</summary>
    [CategoryAttribute("Operation"), DescriptionAttribute("Import an XPS document.")]
    public void Import(Doc doc, string path) 
		{
      // Read access to the path is checked before any native work, and the path is passed by
      // reference so that later steps use the value after the check.
      XPath.DemandRead(ref path);
      CallbackData callback = new CallbackData(this, doc.ObjectSoup);
      // Image and image-mask processing are marked as not cancellable through the callback.
      callback.SetNonCancellable(ProcessingSourceType.Image);
      callback.SetNonCancellable(ProcessingSourceType.ImageMask);
      OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(callback.Callback));
      string parameters = sentry.GetParameterString(path);
      string returns = null;
      // The native import reports failure by giving back a non-null message, which is turned into
      // an exception below.
      doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameters, out returns);
      // These calls hold the sentry, callback and document until the native call has returned, so
      // the delegate handed to native code is not collected while in use.
      sentry.KeepAlive();
      callback.KeepAlive();
      GC.KeepAlive(doc);
      if (returns != null) throw PDFException.Create(returns);
    }
    /// <summary>Import a document by converting it to XPS.</summary>
    [CategoryAttribute("Operation"), DescriptionAttribute("Import a document by converting it to XPS.")]
    public void ImportAny(Doc doc, string path) 
		{
      // Uses a default timeout of 15500 for the print step.
      ImportAny(doc, path, 15500);
    }
    /// <summary>Import a document by converting it to XPS.</summary>
    [CategoryAttribute("Operation"), DescriptionAttribute("Import a document by converting it to XPS.")]
    public void ImportAny(Doc doc, string path, int timeout) 
		{
      // A timeout below 1 is rejected before any file or process work starts.
      if (timeout < 1) throw PDFException.Create(Msg.INVALID_ARGUMENT);

      // Files that already have an XPS or OXPS extension skip the print step and are imported
      // directly.
      if (Utilities.HasFileExtension(path, XpsUtils.XPS, XpsUtils.OXPS))
      {
        Import(doc, path);
        return;
      }

      string xpsPath;
      string error;
      // A non-null id means a kept process exists for the selected application, and xpsPath is
      // then the output path registered with it.
      string appId = mRunningApps.GetApp((int)mApp, out xpsPath);

      if (appId != null)
      {
        // Mode 2 prints through the kept process. On error that process is closed, so the next
        // call starts a new one.
        XUtils.PrintToXps(doc.mDoc, 2, timeout, path, xpsPath, XpsUtils.APPID, string.Empty, mPassword, appId, mDocNumber, mEnableMSOfficeMacros, out error);
        if (error != null)
        {
          mRunningApps.CloseApp((int) mApp);
          throw PDFException.Create(error);
        }
      }
      else
      {
        // A null file name means the selected type has no known application file, and an empty
        // name is handed to the print step.
        string appFile = MSOfficeUtils.GetAppFileName((MSOfficeAppType) mApp);
        if (appFile == null)
          appFile = string.Empty;
        else
        {
          // An explicit folder must hold the application file; otherwise the application's own
          // folder is searched first and the Office folder second, and finding neither is an
          // error.
          if (mAppFolder != null) {
            appFile = Path.Combine(mAppFolder, appFile);
            if (!FileUtils.FileExists(appFile)) throw PDFException.Create(Msg.FILE_NOT_FOUND);
          }
          else if (MSOfficeUtils.GetAppFolder(appFile, ref appFile) == null && MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType) mApp, ref appFile) == null)
            throw PDFException.Create(Msg.MSOFFICE_NOT_FOUND);
        }
        // The temp file is created and disposed only to obtain a fresh path; the print step writes
        // the XPS there.
        TempFile tempFile = new TempFile(XpsUtils.XPS);
        xpsPath = tempFile.Path;
        tempFile.Dispose();
        // Mode 1 asks for the process to be kept when reuse is enabled for this application and
        // mode 0 when it is not; a non-empty return is the id of the kept process.
        appId = XUtils.PrintToXps(doc.mDoc, ReusesApplication(mApp) ? 1 : 0, timeout, path, xpsPath, XpsUtils.APPID, appFile, mPassword, string.Empty, mDocNumber, mEnableMSOfficeMacros, out error);
        if (!string.IsNullOrEmpty(appId))
        {
          if (error != null) {
            // A kept process whose print failed is closed by its id before the error is thrown, so
            // it is never registered.
            MSOfficeRunningApps.CloseApp(appId);
            throw PDFException.Create(error);
          }
          // Registering the id with this xpsPath lets the next ImportAny take the kept-process
          // branch and write to the same path.
          mRunningApps.AddApp((int) mApp, appId, xpsPath);
        }
        else if (error != null)
          throw PDFException.Create(error);
      }

      // The XPS file is deleted even when the import throws; in reuse mode the same path is
      // written again on the next call.
      try { Import(doc, xpsPath); }
      finally { TempFile.DeleteFile(xpsPath); }
    }
    /// <summary>The application installation folder.</summary>
    [CategoryAttribute("Operation"), DescriptionAttribute("The application installation folder.")]
    public static string GetApplicationFolder(ImportApplicationType app) {
      // Returns null for types without an application file; otherwise returns the first non-null
      // result of the application folder lookup and then the Office folder lookup.
      string name = MSOfficeUtils.GetAppFileName((MSOfficeAppType) app);
      if (name == null) return null;
      string path = null;
      return (MSOfficeUtils.GetAppFolder(name, ref path) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType) app, ref path));
    }
		#endregion
    
    #region Helper methods

    private static int AppFlag(ImportApplicationType a)
    {
      // Maps an application type to its reuse bit, for example value 3 gives 8.
      return 1 << (int) a;
    }

    #endregion
	}
}
