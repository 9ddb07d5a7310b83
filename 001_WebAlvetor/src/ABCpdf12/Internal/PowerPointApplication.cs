/*
 * Drives a PowerPoint instance through COM automation to convert presentations. The constructor
 * starts the instance, turns off alerts and macros, then finds its main window by setting the
 * caption to a fresh GUID, and takes the process id from that window. The window handle scopes
 * each SmoothRide wrapped around an automation call. OpenDocument returns a nested
 * PowerPointDocument that opens the file read-only and later saves it in the requested format.
 * Quit closes the instance and releases the automation object.
 */
using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.MSOfficeValues.PpAlertLevel;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.MSOfficeValues.MsoTriState;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.Helpers;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.MSOfficeValues;

namespace WebAlvetor.ABCpdf12.Internal;

internal sealed class PowerPointApplication : BaseApplication, IMSOfficeApplication
{
    /// <summary>
    /// Automation object for the running instance; it is null after Quit.
    /// </summary>
    private DispatcherObject application_;

    /// <summary>
    /// Main window handle found by caption and passed to every SmoothRide.
    /// </summary>
    private IntPtr appHWnd_;

    public PowerPointApplication(ApplicationBootOptions options) : base(options)
    {
        // Disabled-item purging runs both before start-up and again after the window is found.
        PurgeDisabledItems(MSOfficeAppType.PowerPoint);
        application_ = new DispatcherObject("PowerPoint.Application");
        application_.SetProp("DisplayAlerts", ppAlertsNone);
        if (Settings.IsDiagnosticMode)
        {
            application_.SetProp("Visible", msoTrue);
        }
        DisableMacros();
        // A new GUID makes the caption unique, so FindHWndByCaptionPart matches this instance's
        // window even when other copies are running.
        string s = Guid.NewGuid().ToString();
        application_.SetProp("Caption", s);
        appHWnd_ = FindHWndByCaptionPart(s);
        if (appHWnd_ == IntPtr.Zero)
        {
            throw PDFException.Create("Unable to find PowerPoint HWND.");
        }
        // The process that owns the window becomes Pid; a result of zero means the id could not be
        // found.
        uint lpdwProcessId = 0;
        SafePInvoke.GetWindowThreadProcessId(appHWnd_, out lpdwProcessId);
        if (lpdwProcessId == 0)
        {
            throw PDFException.Create("Couldn't determine PowerPoint PID.");
        }
        Pid = (int)lpdwProcessId;
        // In diagnostic mode the window stays visible; otherwise it is hidden right after the
        // lookup.
        if (!Settings.IsDiagnosticMode)
        {
            SafePInvoke.ShowWindow(appHWnd_, SafePInvoke.ShowWindowCommand.Hide);
        }
        PurgeDisabledItems(MSOfficeAppType.PowerPoint);
    }

    public object SyncRoot => this;

    /// <summary>
    /// Macros stay force-disabled from construction until this method is called.
    /// </summary>
    public void EnableMacros()
    {
        application_.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
    }

    public void DisableMacros()
    {
        application_.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
    }

    /// <summary>
    /// A password causes an exception instead of being ignored.
    /// </summary>
    public IMSOfficeDocument OpenDocument(string path, string password, int flags)
    {
        if (password != null)
        {
            throw PDFException.Create("Specifying a password is not supported for PowerPoint documents.");
        }
        return new PowerPointDocument(this, path, flags);
    }

    /// <summary>
    /// A second call does nothing, because the field is set to null after Quit and Dispose.
    /// </summary>
    public void Quit()
    {
        if (application_ != null)
        {
            application_.Call("Quit");
            application_.Dispose();
            application_ = null;
        }
    }

    public bool HasOpenDocuments()
    {
        return application_.GetProp("Presentations").Count > 0;
    }

    private Helpers.SmoothRide CreateSmoothRide()
    {
        return NewSmoothRide(MSOfficeAppType.PowerPoint, appHWnd_);
    }

    /// <summary>
    /// Matching ignores case but expects the leading dot: ".PPTX" matches and "pptx" does not.
    /// Fourteen extensions are accepted, covering web pages, legacy and OOXML presentations, shows
    /// and templates with their macro-enabled forms, and OpenDocument presentations.
    /// </summary>
    public static bool CanHandleExtension(string extension)
    {
        if (!extension.Equals(".htm", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".html", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".ppt", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".pps", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".pot", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".ppsx", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".potx", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".pptm", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".ppsm", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".potm", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".odp", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".otp", StringComparison.OrdinalIgnoreCase))
        {
            return extension.Equals(".fodp", StringComparison.OrdinalIgnoreCase);
        }
        return true;
    }

    private sealed class PowerPointDocument : IMSOfficeDocument, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DispatcherObject presentation_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PowerPointApplication owner_;

        public PowerPointDocument(PowerPointApplication owner, string path, int flags)
        {
            owner_ = owner;
            DispatcherObject presentations = null;
            bool pending = false;
            Helpers.SmoothRide smoothRide = owner_.CreateSmoothRide();
            // new Uri(path) requires an absolute path or URI. For a UNC path, the SmoothRide
            // ignores owned pop-ups.
            if (new Uri(path).IsUnc)
            {
                smoothRide.IgnoreOwnedPopup = true;
            }
            // pending is true only while the automation calls are running. If they throw, the
            // SmoothRide is disposed with a delay instead of at once, and the Presentations
            // collection is released either way.
            try
            {
                smoothRide.Init();
                pending = true;
                presentations = owner.application_.GetProp("Presentations");
                if (presentations == null)
                {
                    throw PDFException.Create("Can't access the Presentations collection.");
                }
                // Open arguments: read-only, not untitled, no window.
                presentation_ = presentations.GetObjectCall("Open", path, msoTrue, msoFalse, msoFalse);
                pending = false;
            }
            finally
            {
                if (pending)
                {
                    smoothRide.DisposeWithDelay();
                }
                else
                {
                    smoothRide.Dispose();
                }
                presentations?.Dispose();
            }
        }

        /// <summary>
        /// Saves the presentation in options.PowerPointFormat with TrueType fonts embedded, using
        /// the same SmoothRide and pending pattern as opening. No post-processing data is produced,
        /// so the result is null.
        /// </summary>
        public PostProcessInfo Export(string path, ExportOptions options)
        {
            bool pending = false;
            Helpers.SmoothRide smoothRide = owner_.CreateSmoothRide();
            try
            {
                smoothRide.Init();
                pending = true;
                presentation_.Call("SaveAs", path, options.PowerPointFormat, msoTrue);
                pending = false;
            }
            finally
            {
                if (pending)
                {
                    smoothRide.DisposeWithDelay();
                }
                else
                {
                    smoothRide.Dispose();
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the presentation once; the field is set to null so later calls skip Close.
        /// </summary>
        public void Dispose()
        {
            if (presentation_ != null)
            {
                presentation_.Call("Close");
                presentation_ = null;
            }
        }
    }
}
