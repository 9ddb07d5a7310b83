/*
 * Starts a PowerPoint instance through late-bound dispatch, with alerts off and macros
 * force-disabled. It sets a random caption so it can find the instance's window, which gives the
 * process id, and hides the window unless diagnostic mode is on. OpenDocument returns a nested
 * wrapper that opens the presentation read-only and without a window. Its Export saves through
 * SaveAs with TrueType fonts embedded. Each open and save runs inside a SmoothRide for this
 * window, which is disposed with a delay when the call throws. Quit closes the application and
 * drops the dispatch object, after which HasOpenDocuments and OpenDocument can no longer use it.
 */
using System;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class PowerPointApplication : BaseApplication, IMSOfficeApplication {

		private DispatcherObject _dtoApp;
		private IntPtr _hWnd;

		public PowerPointApplication(ApplicationBootOptions bootOptions)
			: base(bootOptions)
		{
			// The disabled-items purge runs both before launch and again once setup is complete.
			MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.PowerPoint);

			_dtoApp = new DispatcherObject("PowerPoint.Application");
			_dtoApp.SetProp("DisplayAlerts", MSOfficeValues.PpAlertLevel.ppAlertsNone);

			if (Settings.IsDiagnosticMode) {
				_dtoApp.SetProp("Visible", MSOfficeValues.MsoTriState.msoTrue);
			}

			DisableMacros();

			// A fresh GUID caption makes the window title unique, so FindHWndByCaptionPart finds
			// this instance's window and not another running copy. A zero handle is reported as a
			// window-open timeout.
			string caption = Guid.NewGuid().ToString();
			_dtoApp.SetProp("Caption", caption);

			_hWnd = MSOfficeDetails.Helpers.FindHWndByCaptionPart(caption);
			if (_hWnd == IntPtr.Zero) {
				throw PDFException.Create("BaseApplication_WindowOpenTimeout");
			}
			uint pid = 0;
			// Maps the window to its owning process id. A result of 0 means the lookup failed, and
			// the constructor throws.
			SafePInvoke.GetWindowThreadProcessId((IntPtr)_hWnd, out pid);
			if (pid == 0) {
				throw PDFException.Create("MSOffice_GetProcessId");
			}
			Pid = (int)pid;

			if (!Settings.IsDiagnosticMode) {
				// hide the window
				SafePInvoke.ShowWindow((IntPtr)_hWnd, SafePInvoke.ShowWindowCommand.Hide);
			}

			MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.PowerPoint);
		}

		public object SyncRoot { get { return this; } }

		public void EnableMacros() {
			_dtoApp.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
		}

		public void DisableMacros() {
			_dtoApp.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
		}

		public IMSOfficeDocument OpenDocument(string filename, string password, int timeout) {
			// Any non-null password throws, including an empty string, so only unprotected
			// presentations can be opened.
			if (password != null) {
				throw PDFException.Create("Bad_MS_Password");
			}

			return new PowerPointDocument(this, filename, timeout);
		}

		/// <summary>
		/// The method can be called more than once: after the first call _dtoApp is null, so later
		/// calls do nothing.
		/// </summary>
		public void Quit() {
			if (_dtoApp != null) {
				_dtoApp.Call("Quit");
				_dtoApp.Dispose();
				_dtoApp = null;
			}
		}

		public bool HasOpenDocuments() {
			// True when the Presentations collection contains at least one open presentation.
			DispatcherObject dtoPresentations = _dtoApp.GetProp("Presentations");
			return dtoPresentations.Count > 0;
		}

		// ---------------------------------------------------------------- //

		private Helpers.SmoothRide NewSmoothRide() {
			// Binds the shared SmoothRide helper to the PowerPoint app type and this instance's
			// window handle.
			return NewSmoothRide(MSOfficeAppType.PowerPoint, _hWnd);
		}

		// ---------------------------------------------------------------- //

		public static bool CanHandleExtension(string extension) {
			// The comparison ignores case but needs the leading dot, so "PPTX" fails while ".PPTX"
			// matches. A null extension throws a NullReferenceException.
			return extension.Equals(".pps", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".ppt", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pot", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".potx", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".potm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".ppsm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pptm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".ppsx", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pps", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".potm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".potx", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pptm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".ppsm", StringComparison.OrdinalIgnoreCase) ||
				extension.Equals(".ppsx", StringComparison.OrdinalIgnoreCase);
		}


		// ---------------------------------------------------------------- //

		private sealed class PowerPointDocument : IMSOfficeDocument {

			/// <summary>
			/// The open presentation. It is set to null by Dispose, so a second Dispose does
			/// nothing.
			/// </summary>
			private DispatcherObject _dto;
			private readonly PowerPointApplication _app;

			public PowerPointDocument(PowerPointApplication pa, string fn, int timeout) {
				_app = pa;

				DispatcherObject dtoDoc = null;
				bool needDelay = false;
				Helpers.SmoothRide sr = _app.NewSmoothRide();
				// Paths that Uri parses as UNC ask the SmoothRide to ignore owned popups. A
				// relative path makes the Uri constructor throw UriFormatException.
				if (new System.Uri(fn).IsUnc) sr.IgnoreOwnedPopup = true;
				try {
					sr.Init();
					// needDelay becomes true only after Init succeeds and is cleared once Open
					// returns. The finally block therefore uses DisposeWithDelay only when the
					// Presentations lookup or Open threw after Init.
					needDelay = true;
					dtoDoc = pa._dtoApp.GetProp("Presentations");
					if (dtoDoc == null) {
						throw PDFException.Create("MSOffice_AccessNull", "Presentations");
					}
					_dto = dtoDoc.GetObjectCall("Open", fn, MSOfficeValues.MsoTriState.msoTrue, MSOfficeValues.MsoTriState.msoFalse, MSOfficeValues.MsoTriState.msoFalse);
					needDelay = false;
				} finally {
					if (needDelay) sr.DisposeWithDelay(); else sr.Dispose();
					// The Presentations collection is always disposed. Only the opened
					// presentation is kept in _dto.
					if (dtoDoc != null) dtoDoc.Dispose();
				}
			}

			public PostProcessInfo Export(string path, ExportOptions options) {
				bool needDelay = false;
				Helpers.SmoothRide sr = _app.NewSmoothRide();
				try {
					sr.Init();
					// The same needDelay pattern as the constructor: a delayed dispose happens
					// only if SaveAs throws after Init succeeded.
					needDelay = true;
					_dto.Call("SaveAs", path, options.PowerPointFormat, MSOfficeValues.MsoTriState.msoTrue);
					needDelay = false;
				} finally {
					if (needDelay) sr.DisposeWithDelay(); else sr.Dispose();
				}
				// A null result means there are no annotations or command URIs to post-process.
				return null;
			}

			public void Dispose() {
				if (_dto != null) {
					_dto.Call("Close");
					_dto = null;
				}
			}
		} // end of PowerPointDocument
	} // end of PowerPointApplication

}
