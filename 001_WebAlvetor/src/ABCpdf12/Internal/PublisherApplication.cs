using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.MSOfficeValues;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// Represents Publisher.
	/// </summary>
	internal sealed class PublisherApplication : BaseApplication, IMSOfficeApplication
	{
		/// <summary>
		/// Late-bound automation object for Publisher; Quit sets it to null.
		/// </summary>
		private DispatcherObject publisher;
		private IntPtr hWnd;

		/// <summary>
		/// Start Publisher.
		/// </summary>
		/// <param name="bootOptions">The boot options.</param>
		public PublisherApplication( ApplicationBootOptions bootOptions ) : base( bootOptions )
		{
			// Disabled items are purged both before start-up and after the window is found.
			Helpers.PurgeDisabledItems( MSOfficeAppType.Publisher );
			this.publisher = new DispatcherObject( FESR.Adq );
			// Macros are forced off immediately after launch, before any document can be opened.
			DisableMacros();
			DispatcherObject settings = this.publisher.GetProp( FESR.Adr );
			settings.SetProp( OfficePrefs.Diagnostics, Settings.IsDiagnosticMode );
			// A fresh GUID caption makes this instance's window distinguishable from any other
			// Publisher window, so its handle and process id can be found.
			string marker = Guid.NewGuid().ToString();
			settings.SetProp( OfficePrefs.WindowCaption, marker );
			this.hWnd = Helpers.FindHWndByCaptionPart( marker );
			if ( this.hWnd == System.IntPtr.Zero ) throw PDFException.Create(FESR.Ads);
			uint pid;
			SafePInvoke.GetWindowThreadProcessId( this.hWnd, out pid );
			// A zero process id means the owning process could not be resolved, and start-up
			// fails.
			if ( pid == 0U ) throw PDFException.Create(FESR.Adt);
			this.Pid = (int)pid;
			// The window stays visible only in diagnostic mode.
			if ( !Settings.IsDiagnosticMode )
				SafePInvoke.ShowWindow( this.hWnd, SafePInvoke.ShowWindowCommand.Hide );
			Helpers.PurgeDisabledItems( MSOfficeAppType.Publisher );
		}

		/// <summary>
		/// Returns the SyncRoot for this instance.
		/// </summary>
		public object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// Enables macros
		/// </summary>
		public void EnableMacros()
		{
			this.publisher.SetProp( OfficePrefs.AutomationSecurity, MsoAutomationSecurity.msoAutomationSecurityLow );
		}

		/// <summary>
		/// Disables macros.
		/// </summary>
		public void DisableMacros()
		{
			this.publisher.SetProp( OfficePrefs.AutomationSecurity, MsoAutomationSecurity.msoAutomationSecurityForceDisable );
		}

		/// <summary>
		/// Opens a document.
		/// </summary>
		/// <param name="fileName">The file to open.</param>
		/// <param name="password">The password, if one is required.</param>
		/// <param name="exportFormat">The eventual export format, which may
		/// determine how the document should be opened.</param>
		/// <returns>
		/// The document that was opened.
		/// </returns>
		public IMSOfficeDocument OpenDocument( string fileName, string password, int exportFormat )
		{
			// The password argument is not used for Publisher documents.
			return new OpenedDocument( this, fileName, exportFormat );
		}

		/// <summary>
		/// Close.
		/// </summary>
		public void Quit()
		{
			// Guarded so repeated calls quit and dispose only once.
			if ( this.publisher != null )
			{
				this.publisher.Call( FESR.Adu );
				this.publisher.Dispose();
				this.publisher = null;
			}
		}

		/// <summary>
		/// Determines whether there are open documents.
		/// </summary>
		/// <returns>
		/// True if there are open documents; otherwise, false.
		/// </returns>
		public bool HasOpenDocuments()
		{
			// Always reports no open documents.
			return false;
		}

		/// <summary>
		/// Initializes the SmoothRide wrapper.
		/// </summary>
		/// <returns>
		/// The initialized SmoothRide wrapper.
		/// </returns>
		private Helpers.SmoothRide SmoothWrapper()
		{
			return NewSmoothRide( MSOfficeAppType.Publisher, this.hWnd );
		}

		/// <summary>
		/// Test whether a particular extension can be handled.
		/// </summary>
		/// <param name="e">The extension.</param>
		/// <returns>
		/// True if it can be handled.
		/// </returns>
		public static bool CanHandleExtension( string e )
		{
			// Only one extension is accepted, compared without regard to case.
			return e.Equals( FESR.Adv, StringComparison.OrdinalIgnoreCase );
		}

		/// <summary>
		/// Wraps a Publisher document.
		/// </summary>
		private sealed class OpenedDocument : IMSOfficeDocument
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DispatcherObject document;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private PublisherApplication app;

			/// <summary>
			/// Initialize.
			/// </summary>
			/// <param name="app">The app the document is bound to.</param>
			/// <param name="path">The document's path.</param>
			/// <param name="exportFormat">The export format (how the document was opened).</param>
			public OpenedDocument( PublisherApplication app, string path, int exportFormat )
			{
				this.app = app;
				bool partialFailure = false;
				Helpers.SmoothRide smooth = this.app.SmoothWrapper();
				Uri docPath = new Uri( path );
				// For UNC paths owned pop-ups are ignored while the document opens.
				if ( docPath.IsUnc ) smooth.IgnoreOwnedPopup = true;
				try
				{
					smooth.Init();
					// Set once Init has succeeded, so a failure in the open call leads to
					// DisposeWithDelay instead of Dispose.
					partialFailure = true;
					this.document = app.publisher.GetObjectCall( FESR.Adx, path, true, false, PbSaveOption.pbDoNotSaveChanges );
					partialFailure = false;
				}
				catch ( Exception ) { throw; }
				finally { if ( partialFailure ) smooth.DisposeWithDelay(); else smooth.Dispose(); }
			}

			/// <summary>
			/// Exports the document to a PDF.
			/// </summary>
			/// <param name="pdf">The target PDF.</param>
			/// <param name="options">Advanced export options.</param>
			public PostProcessInfo Export( string pdf, ExportOptions options )
			{
				bool partialFailure = false;
				Helpers.SmoothRide smooth = this.app.SmoothWrapper();
				try
				{
					smooth.Init();
					// Same pattern as the constructor: any failure during the export call sends
					// the wrapper to DisposeWithDelay.
					partialFailure = true;
					// Arguments are positional; each optional value comes from the application's
					// parameters with the default shown, and -1 or true/false stand in when none
					// is set.
					this.document.Call( FESR.Ady,
						options.PublisherFormat,
						pdf,
						app.GetParameter<PbFixedFormatIntent>( FESR.Adz, PbFixedFormatIntent.pbIntentPrinting ),
						this.app.GetParameter( FESR.Ae0, true ),
						this.app.GetParameter( FESR.Ae1, -1 ),
						this.app.GetParameter( FESR.Ae2, -1 ),
						this.app.GetParameter( FESR.Ae3, -1 ),
						this.app.GetParameter( FESR.Ae4, -1 ),
						this.app.GetParameter( FESR.Ae5, -1 ),
						this.app.GetParameter( FESR.Ae6, -1 ),
						this.app.GetParameter( FESR.Ae7, -1 ),
						this.app.GetParameter( FESR.Ae8, false ),
						this.app.GetParameter<PbPrintStyle>( FESR.Ae9, PbPrintStyle.pbPrintStyleDefault ),
						this.app.GetParameter( FESR.Aea, true ),
						this.app.GetParameter( FESR.Aeb, true ),
						this.app.GetParameter( FESR.Aec, false )
						);
					partialFailure = false;
				}
				catch ( Exception ) { throw; }
				finally { if ( partialFailure ) smooth.DisposeWithDelay(); else smooth.Dispose(); }
				// No post-processing information is produced for Publisher exports.
				return null;
			}

			/// <summary>
			/// Release the document.
			/// </summary>
			public void Dispose()
			{
				// Guarded so a second Dispose does nothing.
				if ( this.document != null )
				{
					this.document.Call( FESR.Aed );
					this.document = null;
				}
			}
		}
	}
}
