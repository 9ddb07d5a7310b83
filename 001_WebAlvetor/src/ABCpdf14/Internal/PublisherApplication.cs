/*
 * Drives a Publisher automation instance through DispatcherObject calls in order to open a
 * document and export it. The constructor starts the instance, turns macros off, tags it with a
 * new GUID so that its window handle and process id can be found, and hides the window outside
 * diagnostic mode. Each open and each export runs inside a SmoothRide created from that window
 * handle: it is initialised before the automation call and disposed after it, with a delayed
 * dispose if the call throws. Quit and the document's Dispose release their dispatcher objects and
 * set them to null, so repeat calls do nothing.
 */
using System;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class PublisherApplication : BaseApplication, IMSOfficeApplication
	{
		private DispatcherObject _publisher;

		private IntPtr _windowHandle;

		/// <summary>
		/// Locking on SyncRoot locks this instance itself.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public PublisherApplication(ApplicationBootOptions bootOptions)
			: base(bootOptions)
		{
			MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.Publisher);
			// Macros are disabled right after the instance is created, before any document can be
			// opened.
			_publisher = new DispatcherObject(am.bkj(1512572480));
			DisableMacros();
			DispatcherObject prop = _publisher.GetProp(am.bkj(1512572460));
			prop.SetProp(am.bkj(1512878891), Settings.IsDiagnosticMode);
			// A new GUID is written into a property of the object returned by GetProp, and the
			// window handle is then looked up by that GUID through FindHWndByCaptionPart, so the
			// property must be set before the lookup.
			string arg = Guid.NewGuid().ToString();
			prop.SetProp(am.bkj(1513020214), (object)arg);
			_windowHandle = MSOfficeDetails.Helpers.FindHWndByCaptionPart(arg);
			if (_windowHandle == IntPtr.Zero)
			{
				throw PDFException.Create(am.bkj(1512573975));
			}
			uint processId = 0u;
			SafePInvoke.GetWindowThreadProcessId(_windowHandle, out processId);
			if (processId == 0)
			{
				throw PDFException.Create(am.bkj(1512878281));
			}
			// The process id of the window's owner is stored in base.Pid.
			base.Pid = (int)processId;
			if (!Settings.IsDiagnosticMode)
			{
				SafePInvoke.ShowWindow(_windowHandle, SafePInvoke.ShowWindowCommand.Hide);
			}
			// Disabled items are purged again after startup, as well as before it.
			MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.Publisher);
		}

		public void EnableMacros()
		{
			_publisher.SetProp(am.bkj(1512878243), (object)MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
		}

		public void DisableMacros()
		{
			_publisher.SetProp(am.bkj(1512878243), (object)MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
		}

		public IMSOfficeDocument OpenDocument(string filename, string password, int timeout)
		{
			return new PublisherDocument(this, filename, timeout);
		}

		public void Quit()
		{
			if (_publisher != null)
			{
				_publisher.Call(am.bkj(1512878216));
				_publisher.Dispose();
				_publisher = null;
			}
		}

		public bool HasOpenDocuments()
		{
			return false;
		}

		private Helpers.SmoothRide CreateSmoothRide()
		{
			return NewSmoothRide(MSOfficeAppType.Publisher, _windowHandle);
		}

		/// <summary>
		/// The comparison ignores case, so an upper-case extension also matches.
		/// </summary>
		public static bool CanHandleExtension(string extension)
		{
			return extension.Equals(am.bkj(1512572467), StringComparison.OrdinalIgnoreCase);
		}

		private sealed class PublisherDocument : IMSOfficeDocument, IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DispatcherObject _document;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private PublisherApplication _owner;

			public PublisherDocument(PublisherApplication owner, string filename, int timeout)
			{
				_owner = owner;
				bool delayDispose = false;
				Helpers.SmoothRide smoothRide = _owner.CreateSmoothRide();
				// new Uri needs an absolute path or URI, so a relative filename throws before the
				// SmoothRide is initialised. For UNC paths the SmoothRide ignores owned popups.
				if (new Uri(filename).IsUnc)
				{
					smoothRide.IgnoreOwnedPopup = true;
				}
				try
				{
					smoothRide.Init();
					// delayDispose is true only while the automation call runs. If the call
					// throws, it stays true and the finally block calls DisposeWithDelay instead
					// of Dispose.
					delayDispose = true;
					// The opened document is kept in _document for later use by Export and
					// Dispose.
					_document = owner._publisher.GetObjectCall(am.bkj(1513005899), new object[] { filename, true, false, MSOfficeValues.PbSaveOption.pbDoNotSaveChanges });
					delayDispose = false;
				}
				finally
				{
					if (delayDispose)
					{
						smoothRide.DisposeWithDelay();
					}
					else
					{
						smoothRide.Dispose();
					}
				}
			}

			public PostProcessInfo Export(string path, ExportOptions options)
			{
				bool delayDispose = false;
				Helpers.SmoothRide smoothRide = _owner.CreateSmoothRide();
				try
				{
					smoothRide.Init();
					delayDispose = true;
					// The arguments are positional: the export format from options, the target
					// path, and then settings read through the owner's GetParameter, each passed
					// together with the default value shown.
					_document.Call(am.bkj(1512879090), new object[]
					{
						options.PublisherFormat,
						path,
						_owner.GetParameter<MSOfficeValues.PbFixedFormatIntent>(am.bkj(1513008678), MSOfficeValues.PbFixedFormatIntent.pbIntentPrinting),
						_owner.GetParameter(am.bkj(1512571208), true),
						_owner.GetParameter(am.bkj(1512571176), -1),
						_owner.GetParameter(am.bkj(1512571188), -1),
						_owner.GetParameter(am.bkj(1512571159), -1),
						_owner.GetParameter(am.bkj(1512572656), -1),
						_owner.GetParameter(am.bkj(1512879086), -1),
						_owner.GetParameter(am.bkj(1512879077), -1),
						_owner.GetParameter(am.bkj(1512572624), -1),
						_owner.GetParameter(am.bkj(1512572589), false),
						_owner.GetParameter<MSOfficeValues.PbPrintStyle>(am.bkj(1512572607), MSOfficeValues.PbPrintStyle.pbPrintStyleDefault),
						_owner.GetParameter(am.bkj(1512572556), true),
						_owner.GetParameter(am.bkj(1512572567), true),
						_owner.GetParameter(am.bkj(1512572540), false)
					});
					delayDispose = false;
				}
				finally
				{
					if (delayDispose)
					{
						smoothRide.DisposeWithDelay();
					}
					else
					{
						smoothRide.Dispose();
					}
				}
				// Export always returns null for the post-processing info.
				return null;
			}

			public void Dispose()
			{
				if (_document != null)
				{
					// A method is called on the document before its dispatcher object is released.
					// Setting _document to null makes a second Dispose do nothing.
					_document.Call(am.bkj(1512878947));
					_document.Dispose();
					_document = null;
				}
			}
		}
	}
}
