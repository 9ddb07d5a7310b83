/*
 * Holds annotation data collected from office documents, keyed by command URIs that may point at
 * other entries, and boots an automation object for an office application. Booting either creates
 * the object from its ProgID, or starts the executable with a fresh temp file path on its command
 * line. In the second case it polls the Running Object Table until an entry whose display name is
 * that same file appears, and returns an object taken from it.
 */
using System;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails {
	class Annotations {
		public string FileLink;
		public string Bookmark;
		public Comment Comment;
		public TextField TextField;
		public CheckBox CheckBox;
		public DropDownList DropDownList;
	}
	sealed class AnnotationsWithPosition : Annotations {
		public Rect Rect;
		public int PageNumber;
	}
	/// <summary>
	/// SetUri stores either a real URI or a reference to another entry, and Unite later copies the
	/// referenced entry's content into this one.
	/// </summary>
	sealed class CommandUri {
		public enum ContentType {
			UriLink = 0,
			FileLink = 1,
			Comment = 2,
			Bookmark = 3,
			TextField = 4
		}
		String ___uri;
		int? ___childId;
		int ___id;
		Annotations ___annotations = new Annotations();
		public CommandUri(int id) {
			___id = id;
		}
		public String Uri {
			get {
				return (___uri);
			}
		}
		public Annotations Annotations {
			get {
				return (___annotations);
			}
		}

		/// <summary>
		/// Example: "command_uri_7" records child 7 and leaves the URI as it was; any other string
		/// replaces the URI.
		/// </summary>
		public void SetUri(string val) {
			if (IsCommandUri(val))
				___childId = IDFromString(val);
			else
				___uri = val;
		}

		/// <summary>
		/// Reading this with no child recorded throws, as Nullable.Value does.
		/// </summary>
		public int ChildID {
			get {
				return (___childId.Value);
			}
		}
		public int ID {
			get {
				return (___id);
			}
			set {
				___id = value;
			}
		}

		public static bool IsCommandUri(string uri) {
			return (uri != null && uri.StartsWith("command_uri_", StringComparison.Ordinal));
		}

		/// <summary>
		/// Skips the 12 characters of the command_uri_ prefix, the inverse of ToString; int.Parse
		/// throws if the rest is not an integer.
		/// </summary>
		public static int IDFromString(string str) {
			return (int.Parse(str.Substring(12), CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Fills only an empty target, so values already present win.
		/// </summary>
		static void Unite<T>(ref T targ, T src) where T : class {
			if (src != null && targ == null)
				targ = src;
		}

		public bool ContainsContent(ContentType type) {
			switch (type) {
				case ContentType.UriLink:
					return Uri != null;
				case ContentType.FileLink:
					return ___annotations.FileLink != null;
				case ContentType.Comment:
					return ___annotations.Comment != null;
				case ContentType.Bookmark:
					return ___annotations.Bookmark != null;
				case ContentType.TextField:
					return ___annotations.TextField != null;
			}
			return false;
		}

		/// <summary>
		/// The child is resolved first, so a chain collapses: if A points at B and B at C, B takes
		/// C's content before A takes B's. URI, file link and bookmark only fill gaps, and a
		/// child's comment replaces this one's. Text fields, check boxes and drop-down lists are
		/// not merged. Clearing the child id makes later calls do nothing.
		/// </summary>
		public void Unite(CommandUriCollection curis) {
			if (!___childId.HasValue) return;

			CommandUri link = curis[___childId.Value];
			link.Unite(curis);
			Unite(ref ___uri, link.___uri);
			Unite(ref Annotations.FileLink, link.Annotations.FileLink);
			Unite(ref Annotations.Bookmark, link.Annotations.Bookmark);
			if (link.Annotations.Comment != null)
				Annotations.Comment = link.Annotations.Comment;
			___childId = null;
		}

		public override string ToString() {
			return ("command_uri_" + ___id.ToString(CultureInfo.InvariantCulture));
		}
	}
	sealed class CheckBox {
		public string Name;
		public bool IsChecked;
	}
	/// <summary>
	/// Timeout is in milliseconds, counted by the polling loop in RunBootstrap.
	/// </summary>
	sealed class ApplicationBootOptions {
		public readonly ISettings Settings;
		public int Timeout;
		public bool PreferDCOMLaunch;
		public ApplicationBootOptions(ISettings settings) {
			this.Settings = settings;
			Timeout = 5000;
		}
	}
	sealed class ApplicationBootstrapper {
		string ___progId;
		MSOfficeAppType ___app;
		string ___exeLocation;
		ApplicationBootOptions ___bootOptions;
		public ApplicationBootstrapper(string progId, MSOfficeAppType app, string exeLocation, ApplicationBootOptions bootOptions) {
			this.___progId = progId;
			this.___app = app;
			this.___exeLocation = exeLocation;
			this.___bootOptions = bootOptions;
		}
		/// <summary>
		/// Failures in session zero without a loaded user profile are rewrapped with extra advice;
		/// the others are rethrown unchanged.
		/// </summary>
		public DispatcherObject Bootstrap() {
			try {
				return ClassicAspLiberator.Run(new System.Func<DispatcherObject>(RunBootstrap));
			} catch (Exception E) {
				if (EnvironmentDiagnostics.IsInSessionZero && !EnvironmentDiagnostics.HasLoadUserProfile)
					throw PDFException.Create("For workers restrictions see https://support.example/kb/article/abcpdf-and-com-automation/ " + E.Message, E);
				else
					throw;
			}
		}

		static string FullNormalize(string x) {
			return new FileInfo(x).FullName;
		}

		/// <summary>
		/// The marker file is written before the process starts, so it already exists when the
		/// application registers under that name.
		/// </summary>
		static string ResolveCWD(Process process, MSOfficeAppType app) {
			string hack = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), "09427401aed79a7f18904795e83bcdf3"));
			process.StartInfo.Arguments = "/RegServer /Embedding " + hack + " aae73cbd342f65bd681071fc6bd2dfb1";
			File.WriteAllText(hack, "8c9611e53237e18c438320fb4f08329a");
			Helpers.PurgeDisabledItems(app);
			process.Start();
			return (hack);
		}

		/// <summary>
		/// Plain ProgID creation is used unless ForceRotLaunching is set, or the code runs in
		/// session zero with a loaded profile and DCOM is not preferred.
		/// </summary>
		DispatcherObject RunBootstrap() {
			if (!___bootOptions.Settings.ForceRotLaunching)
				if (___bootOptions.PreferDCOMLaunch || !EnvironmentDiagnostics.IsInSessionZero || !EnvironmentDiagnostics.HasLoadUserProfile)
					return (new DispatcherObject(___progId));

			var timeout = ___bootOptions.Timeout;
			if (timeout < 0)
				throw new ArgumentException(String.Empty, "5869be23241b8f0e7214a5b8c49b842b");

			DispatcherObject dispatcher = null;
			string hack = null;
			Process p = null;
			try {
				p = new Process();
				p.StartInfo.FileName = ___exeLocation;
				hack = ResolveCWD(p, ___app);
				int n = 0, step;
				string normalizedPath = null;
				// Polls every 100 ms while the process lives. With the default 5000, the table is
				// checked 51 times, at n = 0, 100, … 5000, before the loop gives up. Math.Min
				// keeps n from overflowing.
				while (!p.HasExited) {
					dispatcher = FromHackFilePath(hack, ref normalizedPath);
					if (dispatcher != null)
						return (dispatcher);

					if (n >= timeout)
						break;
					step = Math.Min(100, int.MaxValue - n);
					Thread.Sleep(step);
					n += step;
				}
			} catch (COMException e) {
				// Only this COM error code is rewrapped, using an expanded environment string as
				// the message; other COM errors propagate.
				if (e.ErrorCode == unchecked((int) 0x8001010A)) {
					string installedFor = "other accounts";
					try {
						installedFor = SafeUtils.ExpandEnvironmentVariables("f675ae6b0e928f65a40738aa9253e9e8", installedFor);
					} catch {
					}
					throw PDFException.Create(installedFor, e);
				}
				throw;
			} finally {
				// The process is killed only when no object was found; the Process handle and
				// marker file are released either way, with errors ignored.
				if (p != null) {
					if (dispatcher == null) {
						try {
							if (!p.HasExited)
								p.Kill();
						} catch {
						}
					}
					p.Dispose();
				}
				if (hack != null) {
					try {
						File.Delete(hack);
					} catch {
					}
				}
			}
			// Reached when the process exited or the timeout passed without a match.
			throw new TimeoutException(String.Format(CultureInfo.InvariantCulture, "74c3bcce10a57b4d6ebe7cbb3ff8dd16", timeout));
		}
		/// <summary>
		/// text caches the normalized marker path across polls. A moniker matches only when its
		/// display name is an existing file whose full path equals it. The matching object is
		/// wrapped, a property is read, and a method is called with False and two Missing values.
		/// The property's value is returned, and the wrapper is disposed.
		/// </summary>
		static DispatcherObject FromHackFilePath(string _fullPath, ref string text) {
			IMoniker[] monikers = new IMoniker[1];
			IBindCtx ctx = null;
			IRunningObjectTable rot = null;
			IEnumMoniker enumMon = null;
			try {
				int hr = SafePInvoke.CreateBindCtx(0u, out ctx);
				if (HResult.Failed(hr))
					throw new COMException("Unable to create bind context.", hr);
				ctx.GetRunningObjectTable(out rot);
				rot.EnumRunning(out enumMon);
				// Next returns 0 only when it fetched an entry.
				while (enumMon.Next(1, monikers, IntPtr.Zero) == 0) {
					IMoniker m = monikers[0];
					if (m == null)
						break;
					m.GetDisplayName(ctx, null, out string hackName);
					if (!File.Exists(hackName)) {
						hackName = null;
					} else {
						if (text == null)
							text = FullNormalize(_fullPath);
						if (FullNormalize(hackName) != text)
							hackName = null;
					}
					if (hackName != null) {
						rot.GetObject(m, out object runningObject);
						DispatcherObject fundamental = DispatcherObject.FromValue(runningObject);
						using (fundamental) {
							if (fundamental == null)
								return (null);
							DispatcherObject settings = fundamental.GetProp("9db8d31e72505ecd576edb6199e211f6");
							fundamental.Call("8b41fcdd9d0a3b8f072b8dbd59ca404d", new object[] { MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing });
							return (settings);
						}
					}
					// Cleared before release so the finally does not release it again; a matched
					// moniker keeps its slot and is released there.
					monikers[0] = null;
					SafeUtils.Marshal_ReleaseComObject(m);
				}
			} finally {
				if (monikers[0] != null)
					SafeUtils.Marshal_ReleaseComObject(monikers[0]);
				if (enumMon != null)
					SafeUtils.Marshal_ReleaseComObject(enumMon);
				if (rot != null)
					SafeUtils.Marshal_ReleaseComObject(rot);
				if (ctx != null)
					SafeUtils.Marshal_ReleaseComObject(ctx);
			}
			return (null);
		}
	}
}
