/*
 * Imports the pages of an XPS document into a Doc, and can also import other document types by
 * having an external application print them to a temporary XPS file first. Import sets up a
 * callback delegator and a sentry, passes a parameter string to the native ImportXps method, and
 * turns any returned error into a PDFException. ImportAny either hands files with an XPS-type
 * extension straight to Import, or takes an application already held in apps or locates one on
 * disk. It then prints to a temporary path, imports that file and deletes it. The app_reuse
 * bitmask, set through EnableApplicationReuse, decides how PrintToXps is asked to launch an
 * application; a launched application whose path comes back without error is recorded in apps,
 * which disposal closes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf10.Operations
{
	using PDFException = WebAlvetor.ABCpdf14.PDFException;

	[Category("Component")]
	[Description("Operation to import pages in an XPS document.")]
	public sealed class XpsImportOperation : Operation
	{
		///////////////////////////////////////////////////////////////////
		// Publicly exposed members, complete with comments.
		///////////////////////////////////////////////////////////////////

		////////////////
		// Settings
		////////////////
		[Category("Settings")]
		[Description("The types of annotations to be added.")]
		public AnnotationFlags AddAnnotations
		{
			get { return add_annotations; }
			set { add_annotations = value; }
		}
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get { return password; }
			set { password = value; }
		}
		[Category("Settings")]
		[Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get { return app_type; }
			set { app_type = value; }
		}
		[Category("Settings")]
		[Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get { return app_folder; }
			set { app_folder = value; }
		}
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return enable_macros; }
			set { enable_macros = value; }
		}
		[Category("Settings")]
		[Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get { return doc_no; }
			set { doc_no = value; }
		}
		/// <summary>
		/// The values are single bits, so InternalLink | ExternalLink (3) requests both kinds;
		/// Delegator hands the combined value to the native import.
		/// </summary>
		[Flags, Category("Settings")]
		[Description("The types of annotations.")]
		public enum AnnotationFlags
		{
			[Category("Settings")]
			[Description("No annotation.")]
			None = 0,
			[Category("Settings")]
			[Description("Link annotation that points to a page in the same document.")]
			InternalLink = 1,
			[Category("Settings")]
			[Description("Link annotation that links to an external resource (e.g. URL).")]
			ExternalLink = 2,
		}
		[Category("Settings"), Description("XpsImportOperation constructor.")]
		public XpsImportOperation() {
		}
		[Category("Settings"), Description("XpsImportOperation destructor.")]
		~XpsImportOperation() {
			// The finalizer passes false, but Dispose closes the held applications whether or not
			// disposing is true.
			Dispose(false);
		}
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			apps.Close();
			base.Dispose(disposing);
		}
		[Category("Settings"), Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			// Reuse can only be switched on for Word, Excel and PowerPoint; any other type returns
			// false. Switching off kills the application first, then returns true only if its bit
			// had been set.
			if (reuse)
			{
				if (app == ImportApplicationType.MicrosoftWord
					|| app == ImportApplicationType.MicrosoftExcel
					|| app == ImportApplicationType.MicrosoftPowerPoint)
				{
					// For example, a type whose value is 2 sets bit 4, leaving the bits of other
					// types unchanged.
					app_reuse |= app_flags(app);
					return true;
				}
			}
			else
			{
				KillApplication(app);
				int app_flag = app_flags(app);
				if ((app_reuse & app_flag) == app_flag)
				{
					app_reuse &= ~app_flag;
					return true;
				}
			}
			return false;
		}
		[Category("Settings"), Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			int app_flag = app_flags(app);
			return (app_reuse & app_flag) == app_flag;
		}
		[Category("Settings"), Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return apps.AppIsRunning((int)app);
		}
		[Category("Operation"), Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return apps.CloseApp((int)app);
		}
		///////////////////////////////////////////////////////////////////
		[Category("Operation"), Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			// The path is passed by ref, so everything below uses the value DemandRead leaves in
			// it.
			XPath.DemandRead(ref path);

			Delegator delegator = new Delegator(this, doc.ObjectSoup);
			// Image and image mask processing are marked non-cancellable on the delegator before
			// the sentry wraps its Callback.
			delegator.SetNonCancellable(ProcessingSourceType.Image);
			delegator.SetNonCancellable(ProcessingSourceType.ImageMask);
			OperationSentry ms = new OperationSentry(
				new OperationCallbackDelegate(delegator.Callback));

			// The sentry builds the parameter string that carries the path to the native call;
			// error stays null unless the native side reports one.
			string parameter = ms.GetParameterString(path);
			string error = null;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameter, out error);

			// These calls keep the sentry, delegator and doc reachable until the native call has
			// returned, so the callback target cannot be collected while native code may still
			// call it.
			ms.KeepAlive();
			delegator.KeepAlive();
			GC.KeepAlive(doc);

			if(error != null)
			{
				throw PDFException.Create(error);
			}
		}
		[Category("Operation"), Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			ImportAny(doc, path, 15500);
		}
		[Category("Operation"), Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			// The timeout must be positive; the two-argument overload passes 15500.
			if (timeout <= 0)
			{
				throw PDFException.Create(LocalResources.GetStringByID(1512980573));
			}
			// Files with either of these two extensions are imported directly, without any
			// conversion.
			if (Utilities.HasFileExtension(path, new string[] { LocalResources.GetStringByID(1512967398), LocalResources.GetStringByID(1512967421) }))
			{
				Import(doc, path);
				return;
			}

			string exec_path, error, temp_path;
			// When apps already holds an application for app_type, GetApp returns it together with
			// the temporary path recorded for it; otherwise it returns null.
			string app = apps.GetApp((int)app_type, out temp_path);
			if (app != null)
			{
				// Mode 2 is used with an application that is already held. On error that
				// application is closed, so a later call will look one up again.
				exec_path = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, temp_path, LocalResources.GetStringByID(1512980541), string.Empty, password, app, doc_no, enable_macros, out error);
				if (error != null)
				{
					apps.CloseApp((int)app_type);
					throw PDFException.Create(error);
				}
			}
			else
			{
				// With no held application, the executable name is looked up; an unknown type
				// leaves it empty. An explicit app_folder must contain the file. Otherwise the
				// application's own folder is tried, then the Office folder, and if both return
				// null an exception is thrown.
				app = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app_type);
				if (app == null)
				{
					app = string.Empty;
				}
				else if (app_folder != null)
				{
					app = System.IO.Path.Combine(app_folder, app);
					if (!FileUtils.FileExists(app))
					{
						throw PDFException.Create(LocalResources.GetStringByID(1512980497));
					}
				}
				else if (MSOfficeUtils.GetAppFolder(app, ref app) == null
					&& MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app_type, ref app) == null)
				{
					throw PDFException.Create(LocalResources.GetStringByID(1512980911));
				}

				// The TempFile only supplies a path; that path is kept after the block, passed to
				// PrintToXps as the output location and imported afterwards.
				using (TempFile temp = new TempFile(LocalResources.GetStringByID(1512967398)))
				{
					temp_path = temp.Path;
				}

				// Mode 1 is used when reuse is enabled for app_type, otherwise 0. A non-empty
				// exec_path identifies a launched process: on error it is closed, otherwise it is
				// recorded in apps with its temporary path so GetApp can return it next time.
				exec_path = XUtils.PrintToXps(doc.mDoc, ReusesApplication(app_type) ? 1 : 0, timeout, path, temp_path, LocalResources.GetStringByID(1512980541), app, password, string.Empty, doc_no, enable_macros, out error);
				if (!string.IsNullOrEmpty(exec_path))
				{
					if (error != null)
					{
						MSOfficeRunningApps.CloseApp(exec_path);
						throw PDFException.Create(error);
					}
					else
					{
						apps.AddApp((int)app_type, exec_path, temp_path);
					}
				}
				else if (error != null)
				{
					throw PDFException.Create(error);
				}
			}

			// The finally block deletes the temporary XPS file even when Import throws.
			try
			{
				Import(doc, temp_path);
			}
			finally
			{
				TempFile.DeleteFile(temp_path);
			}
		}
		[Category("Operation"), Description("The application installation folder.")]
		public static string GetApplicationFolder(ImportApplicationType app)
		{
			// Returns null for a type without a known executable; otherwise returns the
			// application's own folder, falling back to the Office folder through ??.
			string exec = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
			if (exec == null)
			{
				return null;
			}
			string result = null;
			return MSOfficeUtils.GetAppFolder(exec, ref result) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref result);
		}
		/////////////////////////////////////////////////
		/////////////////////////////////////////////////
		sealed class Delegator : Operation.CallbackData
		{
		public Delegator(XpsImportOperation op, WebAlvetor.ABCpdf10.Objects.ObjectSoup a)
			: base(op, a) 
		{
		}
		/// <summary>
		/// A non-null function goes to the base handling. A null one whose first int in data is 0
		/// is answered by writing the annotation flags as an int at offset sizeof(int), which is 4
		/// bytes.
		/// </summary>
		public override void Callback(GFunc g, nint data)
		{
			if (!g.IsNull)
			{
				base.Callback(g, data);
			}
			else if (SafeUtils.Marshal_ReadInt32(data) == 0)
			{
				SafeUtils.Marshal_WriteInt32(data, Marshal.SizeOf(typeof(int)), (int)((XpsImportOperation)_processor).add_annotations);
			}
		}
		}

		static int app_flags(ImportApplicationType a)
		{
			// One bit per application type value, for example value 3 gives 8, so several types
			// can share one int mask.
			return 1 << (int)a;
		}
		// Properties...
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		AnnotationFlags add_annotations;	// Flags: combination of none, internal and external link annotations to add
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string password;					// The password required if source is (DOC)[X], (XLS)[X], (PPT)X, (RTF), (CSV), (TXT), (XPS), (OXPS)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ImportApplicationType app_type = ImportApplicationType.ShellAssociation;	// Type of MS Office application for document conversion
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string app_folder;					// Installation folder for MS Office application
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int doc_no;							// Document number e.g. Excel worksheet
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool enable_macros;					// Whether to enable MS Office macros

		// These variables are used to establish whether MS Office applications should not be closed...
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int app_reuse;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		MSOfficeRunningApps apps;
	}
}
