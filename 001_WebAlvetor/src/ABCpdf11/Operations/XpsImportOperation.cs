/*
 * Defines a rectangle helper and an operation that imports XPS pages into a document, converting
 * other file types to XPS first. Import passes a parameter string to a native method and answers
 * native queries for annotation and bold settings through a nested callback. ImportAny imports
 * .xps or .oxps files directly; other files are printed to a temporary XPS file by an external
 * application and then imported. A started application can be recorded in runningApps and reused,
 * if its reuse bit is set, until it is killed or the operation is disposed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Objects;
using MSOfficeUtils = WebAlvetor.ABCpdf14.Internal.MSOfficeUtils;
using MSOfficeRunningApps = WebAlvetor.ABCpdf14.Internal.MSOfficeRunningApps;
using FileUtils = WebAlvetor.ABCpdf14.Internal.FileUtils;
using MSOfficeAppType = WebAlvetor.ABCpdf14.Internal.MSOfficeAppType;
using XUtils = WebAlvetor.ABCpdf14.Internal.XUtils;
using Utilities = WebAlvetor.ABCpdf14.Internal.Utilities;
using XPath = WebAlvetor.ABCpdf14.Internal.XPath;
using SafeUtils = WebAlvetor.ABCpdf14.Internal.SafeUtils;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Keeps two unordered corners and derives the sides on demand, so callers may pass the corners
	/// in any order. Top is the larger y, so y grows upward.
	/// </summary>
	[DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
	internal struct XRectStruct
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double x1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double y1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double x2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double y2;

		/// <summary>
		/// Copies the raw corner fields, keeping their stored order.
		/// </summary>
		public XRectStruct(XRectStruct copy)
		{
			this.x1 = copy.x1;
			this.x2 = copy.x2;
			this.y1 = copy.y1;
			this.y2 = copy.y2;
		}

		/// <summary>
		/// Stores Left and Top as the first corner and Right and Bottom as the second.
		/// </summary>
		public XRectStruct(WebAlvetor.ABCpdf11.Objects.XRect copy)
		{
			this.x1 = copy.Left;
			this.x2 = copy.Right;
			this.y1 = copy.Top;
			this.y2 = copy.Bottom;
		}

		public double Left
		{
			get
			{
				return Math.Min(this.x1, this.x2);
			}
		}

		public double Right
		{
			get
			{
				return Math.Max(this.x1, this.x2);
			}
		}

		public double Top
		{
			get
			{
				return Math.Max(this.y1, this.y2);
			}
		}

		public double Bottom
		{
			get
			{
				return Math.Min(this.y1, this.y2);
			}
		}

		public double Width
		{
			get
			{
				return this.Right - this.Left;
			}
		}

		public double Height
		{
			get
			{
				return this.Top - this.Bottom;
			}
		}

		/// <summary>
		/// Prints the raw corners in stored order (x1, y1, x2, y2), not the normalized sides.
		/// </summary>
		public string ToString(string format)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(this.x1.ToString(format));
			stringBuilder.Append(", ");
			stringBuilder.Append(this.y1.ToString(format));
			stringBuilder.Append(", ");
			stringBuilder.Append(this.x2.ToString(format));
			stringBuilder.Append(", ");
			stringBuilder.Append(this.y2.ToString(format));
			return stringBuilder.ToString();
		}

		[Category("Settings")]
		[Description("Set the sides of the rectangle.")]
		public void SetSides(double x1, double y1, double x2, double y2)
		{
			this.x1 = x1;
			this.x2 = x2;
			this.y1 = y1;
			this.y2 = y2;
		}

		[Category("Settings")]
		[Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRectStruct rect)
		{
			// Uses strict comparisons, so rectangles that only share an edge or corner still count
			// as intersecting.
			return !(this.Left > rect.Right || this.Right < rect.Left || this.Top < rect.Bottom || this.Bottom > rect.Top);
		}

		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public void Union(XRectStruct rect)
		{
			this.Union(rect, true);
		}

		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public void Union(XRectStruct rect, bool ignoreNoArea)
		{
			if (ignoreNoArea)
			{
				if (!rect.HasArea)
				{
					return;
				}
				if (!HasArea)
				{
					// Copies the whole argument, so a zero-area receiver does not pull the result
					// toward its own position.
					this = rect;
					return;
				}
			}
			double top = Math.Max(this.Top, rect.Top);
			double bottom = Math.Min(this.Bottom, rect.Bottom);
			double left = Math.Min(this.Left, rect.Left);
			double right = Math.Max(this.Right, rect.Right);
			// SetSides takes x1, y1, x2, y2, so passing left, bottom, right, top stores a
			// normalized rectangle.
			this.SetSides(left, bottom, right, top);
		}

		[Category("Settings")]
		[Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
		public void Intersect(XRectStruct rect)
		{
			double rectLeft = rect.Left;
			double rectBottom = rect.Bottom;
			double rectRight = rect.Right;
			double rectTop = rect.Top;
			double left = this.Left;
			double right = this.Right;
			double bottom = this.Bottom;
			double top = this.Top;
			// Clamps each side to the other rectangle. Example: (0,0)-(10,10) with (5,5)-(20,20)
			// gives (5,5)-(10,10).
			this.x1 = Math.Max(left, Math.Min(rectLeft, rectRight));
			this.x2 = Math.Min(right, Math.Max(rectLeft, rectRight));
			this.y1 = Math.Max(bottom, Math.Min(rectBottom, rectTop));
			this.y2 = Math.Min(top, Math.Max(rectBottom, rectTop));
			// For disjoint ranges, such as x from 0 to 10 against 20 to 30, x1 becomes 20 and x2
			// becomes 10. The result collapses to zero width at 10 instead of a reversed
			// rectangle.
			if (this.x1 > this.x2)
			{
				this.x1 = this.x2;
			}
			if (this.y1 > this.y2)
			{
				this.y1 = this.y2;
			}
		}

		/// <summary>
		/// Returns the fraction of this rectangle's area covered by the argument. Example: a 10 by
		/// 10 rectangle meeting the argument in a 5 by 5 square gives 25 / 100 = 0.25.
		/// </summary>
		public double Overlap(XRectStruct rect)
		{
			double area = this.Area;
			// A near-zero area returns 0 so the division below never divides by zero.
			if (area < 1.401298464324817E-45)
			{
				return 0.0;
			}
			// Works on a copy so this rectangle is not changed by Intersect.
			XRectStruct xRectStruct = new XRectStruct(this);
			xRectStruct.Intersect(rect);
			return xRectStruct.Area / area;
		}

		/// <summary>
		/// Returns the positive gap between the rectangles along one axis, or 0 when their ranges
		/// overlap or touch on that axis. Example: vertical with r1 spanning y 0 to 2 and r2
		/// spanning y 5 to 9 gives 5 - 2 = 3.
		/// </summary>
		public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2)
		{
			if (vertical)
			{
				if (r1.Top < r2.Bottom || r1.Bottom > r2.Top)
				{
					if (!(r1.Bottom > r2.Top))
					{
						return r2.Bottom - r1.Top;
					}
					return r1.Bottom - r2.Top;
				}
			}
			if (!vertical)
			{
				if (r1.Left > r2.Right || r1.Right < r2.Left)
				{
					if (!(r2.Left > r1.Right))
					{
						return r1.Left - r2.Right;
					}
					return r2.Left - r1.Right;
				}
			}
			return 0.0;
		}

		[Category("Settings")]
		[Description("Determine if the rectangle encloses any area.")]
		public bool HasArea
		{
			get
			{
				// Both width and height must exceed a tiny threshold, so a line or a point has no
				// area.
				return Math.Abs(this.Width) > 1.401298464324817E-45 && Math.Abs(this.Height) > 1.401298464324817E-45;
			}
		}

		[Category("Settings")]
		[Description("Determine the area of the rectangle.")]
		public double Area
		{
			get
			{
				return Math.Abs(this.Width) * Math.Abs(this.Height);
			}
		}
	}

	[Category("Component")]
	[Description("Operation to import pages in an XPS document.")]
	public sealed class XpsImportOperation : Operation
	{
		[Category("Settings")]
		[Description("The types of annotations.")]
		[Flags]
		public enum AnnotationFlags : int
		{
			[Category("Settings")]
			[Description("No annotation.")]
			None = 0,
			[Category("Settings")]
			[Description("Link annotation that points to a page in the same document.")]
			InternalLink = 1,
			[Category("Settings")]
			[Description("Link annotation that links to an external resource (e.g. URL).")]
			ExternalLink = 2
		}

		private sealed class ImportCallbackData : Operation.CallbackData
		{
			public ImportCallbackData(XpsImportOperation operation, ObjectSoup soup) : base(operation, soup)
			{
			}

			/// <summary>
			/// A null function marks a settings query from native code. The first int at data
			/// selects the setting, and the answer is written just after that int. Selector 0 gets
			/// the annotation flags as an int, selector 1 gets the bold width as a double, and
			/// other selectors are left unanswered.
			/// </summary>
			public override void Callback(GFunc func, IntPtr data)
			{
				if (func.IsNull)
				{
					switch (SafeUtils.Marshal_ReadInt32(data))
					{
						case 0:
							SafeUtils.Marshal_WriteInt32(data, Marshal.SizeOf(typeof(int)), (int)((XpsImportOperation)_processor).addAnnotations);
							return;
						case 1:
							SafeUtils.Marshal_WriteDouble(data, Marshal.SizeOf(typeof(int)), ((XpsImportOperation)_processor).boldWidth);
							return;
						default:
							return;
					}
				}
				base.Callback(func, data);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XpsImportOperation.AnnotationFlags addAnnotations;

		/// <summary>
		/// Sent to native code through the callback, selector 1.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double boldWidth = 1.0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string password;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImportApplicationType application;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string applicationFolder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int docNumber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool enableMSOfficeMacros;

		/// <summary>
		/// Bit set of applications to keep running, one bit per ImportApplicationType as made by
		/// ApplicationBit.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int reusedApplications;

		/// <summary>
		/// Tracks started applications and the XPS path each one writes, keyed by the application's
		/// int value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MSOfficeRunningApps runningApps;

		[Category("Settings")]
		[Description("XpsImportOperation constructor.")]
		public XpsImportOperation()
		{
			this.application = ImportApplicationType.ShellAssociation;
		}

		[Category("Settings")]
		[Description("The types of annotations to be added.")]
		public XpsImportOperation.AnnotationFlags AddAnnotations
		{
			get
			{
				return this.addAnnotations;
			}
			set
			{
				this.addAnnotations = value;
			}
		}

		[Category("Settings")]
		[Description("The percentage of boldness to apply when creating a synthetic bold style.")]
		public double BoldWidth
		{
			get
			{
				return this.boldWidth;
			}
			set
			{
				this.boldWidth = value;
			}
		}

		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}

		[Category("Settings")]
		[Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get
			{
				return this.application;
			}
			set
			{
				this.application = value;
			}
		}

		[Category("Settings")]
		[Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get
			{
				return this.applicationFolder;
			}
			set
			{
				this.applicationFolder = value;
			}
		}

		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get
			{
				return this.enableMSOfficeMacros;
			}
			set
			{
				this.enableMSOfficeMacros = value;
			}
		}

		[Category("Settings")]
		[Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get
			{
				return this.docNumber;
			}
			set
			{
				this.docNumber = value;
			}
		}

		[Category("Settings")]
		[Description("XpsImportOperation destructor.")]
		~XpsImportOperation()
		{
			this.Dispose(false);
		}

		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Closes tracked applications on both explicit disposal and finalization.
			this.runningApps.Close();
			base.Dispose(disposing);
		}

		private static int ApplicationBit(ImportApplicationType app)
		{
			// Example: an enum value of 2 maps to bit 4.
			return 1 << (int)app;
		}

		[Category("Settings")]
		[Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			// Only the three listed application types can be marked for reuse. Any other type
			// returns false and leaves the set unchanged.
			if (reuse)
			{
				if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint)
				{
					this.reusedApplications = (this.reusedApplications | XpsImportOperation.ApplicationBit(app));
					return true;
				}
			}
			else
			{
				// Turning reuse off always closes the application first. It returns true only if
				// the reuse bit had been set.
				this.KillApplication(app);
				int bit = XpsImportOperation.ApplicationBit(app);
				if ((this.reusedApplications & bit) == bit)
				{
					this.reusedApplications = (this.reusedApplications & ~bit);
					return true;
				}
			}
			return false;
		}

		[Category("Settings")]
		[Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			int bit = XpsImportOperation.ApplicationBit(app);
			return (this.reusedApplications & bit) == bit;
		}

		[Category("Settings")]
		[Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return this.runningApps.AppIsRunning((int)app);
		}

		[Category("Operation")]
		[Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return this.runningApps.CloseApp((int)app);
		}

		[Category("Operation")]
		[Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			// Checks read access to the path before any native work starts; the path is passed by
			// reference.
			XPath.DemandRead(ref path);
			ImportCallbackData callbackData = new ImportCallbackData(this, doc.ObjectSoup);
			// Image and image-mask processing is marked as not cancellable for this import.
			callbackData.SetNonCancellable(ProcessingSourceType.Image);
			callbackData.SetNonCancellable(ProcessingSourceType.ImageMask);
			OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
			string parameterString = operationSentry.GetParameterString(path);
			string error = null;
			// The native import reports failure through the error string rather than by throwing.
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, parameterString, out error);
			// Keeps the sentry and the callback object reachable until the native call returns, so
			// the delegate can still be called back.
			operationSentry.KeepAlive();
			callbackData.KeepAlive();
			GC.KeepAlive(doc);
			if (error != null)
			{
				throw PDFException.Create(error);
			}
		}

		[Category("Operation")]
		[Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			// Uses a fixed default timeout.
			this.ImportAny(doc, path, 15500);
		}

		[Category("Operation")]
		[Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			// A zero or negative timeout fails at once with the timed-out error.
			if (timeout <= 0)
			{
				throw PDFException.Create("@TimedOut:Timeout waiting for XPS print to complete.");
			}
			if (Utilities.HasFileExtension(path, new string[] { ".xps", ".oxps" }))
			{
				this.Import(doc, path);
				return;
			}
			string xpsPath;
			// Returns the running application for the selected type, if any, plus the XPS path it
			// was started with.
			string runningApp = this.runningApps.GetApp((int)this.application, out xpsPath);
			string error;
			string appId;
			if (runningApp != null)
			{
				// Mode 2 prints through the already running application to its recorded XPS path.
				// On failure that application is closed so the next call starts a fresh one.
				appId = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, xpsPath, "XpsDocWrite", string.Empty, this.password, runningApp, this.docNumber, this.enableMSOfficeMacros, out error);
				if (error != null)
				{
					this.runningApps.CloseApp((int)this.application);
					throw PDFException.Create(error);
				}
			}
			else
			{
				// Resolves the executable: an unknown type uses an empty name, an explicit folder
				// must contain the file, and otherwise two folder lookups are tried before
				// failing.
				string appFileName = MSOfficeUtils.GetAppFileName((MSOfficeAppType)this.application);
				if (appFileName == null)
				{
					appFileName = string.Empty;
				}
				else if (this.applicationFolder != null)
				{
					appFileName = System.IO.Path.Combine(this.applicationFolder, appFileName);
					if (!FileUtils.FileExists(appFileName))
					{
						throw PDFException.Create("The installed MS Office version is incompatible with this application.");
					}
				}
				else if (MSOfficeUtils.GetAppFolder(appFileName, ref appFileName) == null && MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)this.application, ref appFileName) == null)
				{
					throw PDFException.Create("MS Office has not been correctly installed. Please rerun the setup program to correct this problem.");
				}
				// The temp file is created and disposed only to get a fresh .xps path for the
				// printer to write.
				TempFile tempFile = new TempFile(".xps");
				xpsPath = tempFile.Path;
				tempFile.Dispose();
				// Mode 1 asks for the started process to stay running when reuse is on for this
				// type, and mode 0 otherwise.
				appId = XUtils.PrintToXps(doc.mDoc, this.ReusesApplication(this.application) ? 1 : 0, timeout, path, xpsPath, "XpsDocWrite", appFileName, this.password, string.Empty, this.docNumber, this.enableMSOfficeMacros, out error);
				// A returned application id means a process was started. On error it is closed; on
				// success it is recorded with its XPS path so later calls can reuse it.
				if (!string.IsNullOrEmpty(appId))
				{
					if (error != null)
					{
						MSOfficeRunningApps.CloseApp(appId);
						throw PDFException.Create(error);
					}
					this.runningApps.AddApp((int)this.application, appId, xpsPath);
				}
				else if (error != null)
				{
					throw PDFException.Create(error);
				}
			}
			try
			{
				this.Import(doc, xpsPath);
			}
			finally
			{
				// The XPS output is deleted whether or not the import succeeds. A reused
				// application keeps the recorded path name for its next print.
				TempFile.DeleteFile(xpsPath);
			}
		}

		[Category("Operation")]
		[Description("The application installation folder.")]
		public static string GetApplicationFolder(ImportApplicationType app)
		{
			// Returns null for an application type with no known file name, otherwise the first
			// folder found by the two lookups, or null.
			string appFileName = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app);
			if (appFileName == null)
			{
				return null;
			}
			string folder = null;
			return MSOfficeUtils.GetAppFolder(appFileName, ref folder) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref folder);
		}
	}
}
