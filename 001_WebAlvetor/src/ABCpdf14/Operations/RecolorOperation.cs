namespace WebAlvetor.ABCpdf14.Operations {
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

[Category("Component"), Description("Operation to recolor pages in a document.")]
public sealed class RecolorOperation : Operation {

	// nested classes

	#region Pipe (sealed class)
	/// <summary>Allows to convert colors by using the color profile pipeline obtained via RecolorOperation.GetPipe.</summary>
	public sealed class Pipe {

		// internal fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RecolorOperation _op;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NColorPipe _nPipe;

		// other private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _index;

		// constructors
		internal Pipe(RecolorOperation op, int index, NColorPipe nPipe) {
			_op = op;
			_index = index;
			_nPipe = nPipe;
		}

		private NColorPipe GetNativePipe() {
			RecolorOperation op = _op;
			// A null _op or _pipeMap means the owning operation has been disposed, so the native
			// pipe may already be freed.
			if (op == null || op._pipeMap == null) {
				throw new ObjectDisposedException(typeof(RecolorOperation).FullName);
			}
			return _nPipe;
		}

		/// <summary>Uses the color profile pipeline of this object to convert a color from one color space to one or more color spaces.</summary>
		/// <param name="from">The components values of the source color. The values are in [0, 1] and the number of components required is specified by the input color space of the pipeline.</param>
		/// <param name="to">An array to write back the output color components values. The values are in [0, 1]. The number of components may vary during processing but the function will never output more than to.Length components.</param>
		public void ConvertColor(double[]/*!*/ from, double[]/*!*/ to) {
			NColorPipe nPipe = GetNativePipe();
			int n = nPipe.ConvertColor(from, to);
			// Keeps the operation reachable until the native call returns, so its finalizer cannot
			// free the pipe map mid-conversion.
			GC.KeepAlive(_op);
			// A count above to.Length is rejected, so the array must be at least as large as the
			// output space; e.g. CMYK output needs to.Length of 4 or more.
			if (n > to.Length) {
				throw new ArgumentException($"The number of output components (returned: {n}; expected: {to.Length}) is incorrect for this color space conversion.");
			}
		}
	}
	#endregion

	#region PipeMap (sealed class)
	/// <summary>
	/// Caches one wrapper per distinct native pipe, so repeated GetPipe calls for the same
	/// conversion return the same Pipe instance.
	/// </summary>
	internal sealed class PipeMap {

		// private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NColorPipeMap _colorPipeMap;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Pipe>/*!*/ _pipes;

		// constructors
		public PipeMap() {
			_colorPipeMap = NColorPipeMap.New();
			_pipes = new List<Pipe>();
		}

		// methods
		public void Dispose(bool disposing) {
			List<Pipe> pipes = _pipes;
			// Wrappers are detached only on explicit disposal; from the finalizer they are left
			// alone, since they may already be collected.
			if (disposing && pipes != null) {
				foreach (Pipe pipe in pipes) {
					// Clearing _op makes any later ConvertColor on a handed-out Pipe throw
					// ObjectDisposedException.
					pipe._op = null;
				}
				_pipes = null;
			}
			// The native map is freed on both paths, finalizer included, and reset so a second
			// Dispose does nothing.
			if (!_colorPipeMap.IsNull) {
				_colorPipeMap.Delete();
				_colorPipeMap = default(NColorPipeMap);
			}
		}

		// internal methods
		public Pipe GetPipe(RecolorOperation/*!*/ op, Page page, Atom source, Atom destination) {
			// Locking guards the list and native map against concurrent GetPipe calls on one
			// operation.
			lock (this) {
				if (_colorPipeMap.IsNull || _pipes == null) {
					throw new ObjectDisposedException(GetType().FullName);
				}
				// The key holds only profile, intent and black-preservation settings, so changing
				// them yields a different pipe, while pipes already handed out keep the old
				// settings.
				string model = EncodePipeParameters(op._iccGray, op._iccRgb, op._iccCmyk, op._iccOutput, (int)op._renderingIntent, CombinePreserveK((int)op._preserveKOptions, op._preserveK));
				NColorPipe nPipe = page.GetColorPipe(_colorPipeMap, model, source, destination);
				var pipes = _pipes;
				// A null native pipe means no conversion is available, and nothing is cached for
				// it.
				if (nPipe.IsNull) {
					return null;
				}
				// Dedupes by native pipe identity, so the index stored in each Pipe equals its
				// list position.
				int n = pipes.FindIndex((p)=>{ return nPipe.Equals(p._nPipe); });
				if (n < 0) {
					n = pipes.Count;
					pipes.Add(new Pipe(op, n, nPipe));
				}
				return pipes[n];
			}
		}
	}
	#endregion

	// private and protected fields
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorSpace _destinationColorSpace;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _convertAnnotations = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _type0SampleCount = 64;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String _iccGray = "";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String _iccRgb = "";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String _iccCmyk = "";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String _iccOutput = "";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RenderingIntent _renderingIntent = RenderingIntent.RelativeColorimetric;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _allowIntentChanges = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private XRendering.BlackPreservation _preserveKOptions = XRendering.BlackPreservation.Intent;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _preserveK;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorSpaceUpdate _colorSpaceUpdate = ColorSpaceUpdate.ComponentsAndSpace;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PipeMap _pipeMap;

	//public constructor
	[Category("Settings"), Description("RecolorOperation constructor.")]
	public RecolorOperation() {
	}

	//public destructor
	[Category("Settings"), Description("RecolorOperation destructor.")]
	~RecolorOperation() {
		//the object has been orphaned, we should free memory
		Dispose(false);
	}

	//methods
	[Category("Settings"), Description("Dispose of the Operation.")]
	protected override void Dispose(bool disposing) {
		// Nulling the field after disposing makes repeated Dispose calls harmless.
		if (_pipeMap != null) {
			_pipeMap.Dispose(disposing);
			_pipeMap = null;
		}
		base.Dispose(disposing);
	}

	/// <summary>Gets a Pipe instance to convert colors between the given exported (source) and destination color space according to the other settings of the RecolorOperation.
	/// This resource may be worth caching as there can be a performance cost in obtaining it the first time.
	/// Invalidate it after changing any of the resource's properties.</summary>
	[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
	public Pipe GetPipe(Page page, Atom source) {
		PipeMap pipeMap = _pipeMap;
		if (pipeMap == null) {
			// The map is created lazily, without a lock, so two threads on a fresh operation may
			// each create one.
			_pipeMap = pipeMap = new PipeMap();
		}
		// Throws NullReferenceException if DestinationColorSpace has not been set.
		return pipeMap.GetPipe(this, page, source, _destinationColorSpace.Atom);
	}

	//public properties
	[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
	public bool ConvertAnnotations {
		get {
			return _convertAnnotations;
		}
		set {
			_convertAnnotations = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
	public int Type0SampleCount {
		get {
			return _type0SampleCount;
		}
		set {
			// Clamps into [64, 1000]; e.g. 10 becomes 64 and 5000 becomes 1000.
			_type0SampleCount = Math.Max(64, Math.Min(value, 1000));
		}
	}

	//public properties
	[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
	public ColorSpace DestinationColorSpace {
		get {
			return _destinationColorSpace;
		}
		set {
			_destinationColorSpace = value;
		}
	}

	//public properties
	[Category("Settings"), Description("The path to the default Gray ICC color profile.")]
	public String IccGray {
		get {
			return _iccGray;
		}
		set {
			_iccGray = value;
		}
	}

	//public properties
	[Category("Settings"), Description("The path to the default RGB ICC color profile.")]
	public String IccRgb {
		get {
			return _iccRgb;
		}
		set {
			_iccRgb = value;
		}
	}

	//public properties
	[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
	public String IccCmyk {
		get {
			return _iccCmyk;
		}
		set {
			_iccCmyk = value;
		}
	}

	//public properties
	[Category("Settings"), Description("The path to the default ICC output color profile (for destination profile).")]
	public String IccOutput {
		get {
			return _iccOutput;
		}
		set {
			_iccOutput = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Gets or sets the default rendering intent.")]
	public RenderingIntent RenderingIntent {
		get {
			return _renderingIntent;
		}
		set {
			_renderingIntent = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
	public bool AllowIntentChanges {
		get {
			return _allowIntentChanges;
		}
		set {
			_allowIntentChanges = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Indicates how to preserve black during CMYK to CMYK recoloring operations.")]
	public XRendering.BlackPreservation PreserveKOptions {
		get {
			return _preserveKOptions;
		}
		set {
			_preserveKOptions = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Turns on or off Black Preservation. (See PreserveKOptions.)")]
	public bool PreserveK {
		get {
			return _preserveK;
		}
		set {
			_preserveK = value;
		}
	}

	[Category("Operation"), Description("Recolors a document.")]
	public void Recolor(Doc doc) {
		Recolor(doc.ObjectSoup.Catalog.Pages);
	}

	[Category("Operation"), Description("Recolors a page.")]
	public void Recolor(Page page) {
		ColorSpace cs = _destinationColorSpace;
		if (cs == null) {
			// A destination space is required before any page is touched.
			throw PDFException.Create("ABCpdf0501");
		}
		ObjectSoup objectSoup = page.mObjects;
		if (objectSoup == null) {
			throw PDFException.Create("ABCpdf0109");
		}
		int num;
		// The colour space must live in the page's soup so its ID can be passed to native code; an
		// existing member is reused, not added twice.
		if (!objectSoup.Contains(cs)) {
			num = objectSoup.Add(cs);
		} else {
			num = cs.ID;
		}
		int flags = GetOperationFlags();
		Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
		OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
		String cb = GetParameters(sentry.GetCallbackDataString());
		// The sentry and callback data must outlive the native call, because native code calls
		// back through the string encoding the sentry.
		GC.KeepAlive(page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, num, flags, cb));
		sentry.KeepAlive();
		callbackData.KeepAlive();
		GC.KeepAlive(page);
	}

	[Category("Operation"), Description("Recolors the pages referenced by a Pages IndirectObjects.")]
	public void Recolor(Pages pages) {
		ColorSpace cs = _destinationColorSpace;
		if (cs == null) {
			throw PDFException.Create("ABCpdf0501");
		}
		List<Page> pageList = pages.GetDescendantPageList();
		// Nothing to do for an empty tree, so the destination space is not added to the soup.
		if (pageList.Count == 0) {
			return;
		}
		// All pages are checked before any is recoloured, so a detached page fails the call
		// without leaving the document half converted.
		foreach (Page page in pageList) {
			if (page.mObjects == null) {
				throw PDFException.Create("ABCpdf0109");
			}
		}
		int flags = GetOperationFlags();
		Operation.CallbackData callbackData = new Operation.CallbackData(this);
		OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
		String cbdata = sentry.GetCallbackDataString();
		int num = 0;
		foreach (Page page in pageList) {
			ObjectSoup objectSoup = page.mObjects;
			// The destination ID is resolved once from the first page, which assumes every page
			// shares that page's soup.
			if (num == 0) {
				if (!objectSoup.Contains(cs)) {
					num = objectSoup.Add(cs);
				} else {
					num = cs.ID;
				}
			}
			// Callbacks report objects against the soup of the page currently being processed.
			callbackData.SetSoup(objectSoup);
			String cb = GetParameters(cbdata);
			GC.KeepAlive(page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, num, flags, cb));
			GC.KeepAlive(page);
		}
		sentry.KeepAlive();
		callbackData.KeepAlive();
	}

	//private methods
	private String GetParameters(String callbackData) {
		return EncodeParameters(_iccGray, _iccRgb, _iccCmyk, _iccOutput, (int)_renderingIntent, CombinePreserveK((int)_preserveKOptions, _preserveK), callbackData, _type0SampleCount, (int)_colorSpaceUpdate, _convertAnnotations, _allowIntentChanges);
	}

	//private methods
	private int GetOperationFlags() {
		return GetFlags(false);
	}

	internal static int CombinePreserveK(int preserveKOpt, bool preserveK) {
		// Bit 0x100 is reserved for the on/off switch; it is cleared from the options and set only
		// when preserveK is true.
		return (preserveKOpt & ~0x100) | (preserveK ? 0x100 : 0);
	}

	//internal methods
	internal static String EncodeParameters(String iccGray, String iccRGB, String iccCMYK, String iccOutput, int intent, int preserveK, String callbackData, int type0SampleCount, int recolorSimilarSpace, bool convertAnnotations, bool allowIntentChanges) {
		// The field order is a positional contract with native parsing: callback data, sample
		// count, update mode, annotations flag, intent-changes flag, then the pipe fields.
		return String.Join(XSep.CS, new String[]{
			callbackData ?? "",
			(type0SampleCount <= 0 ? 64 : type0SampleCount).ToString(),
			recolorSimilarSpace.ToString(),
			convertAnnotations ? "1" : "",
			allowIntentChanges ? "1" : "",
			EncodePipeParameters(iccGray, iccRGB, iccCMYK, iccOutput, intent, preserveK)
		});
	}

	//internal methods
	internal static String EncodePipeParameters(String iccGray, String iccRGB, String iccCMYK, String iccOutput, int intent, int preserveK) {
		// The escape buffer is created on first use and reused across the four profile paths.
		char[] esc = null;
		return String.Join(XSep.CS, new String[]{
			EscapeParameter(iccGray, ref esc),
			EscapeParameter(iccRGB, ref esc),
			EscapeParameter(iccCMYK, ref esc),
			EscapeParameter(iccOutput, ref esc),
			intent.ToString(),
			preserveK.ToString()
		});
	}

	//internal methods
	internal static int GetFlags(bool getRecoloredPixMapIDs) {
		return getRecoloredPixMapIDs ? 1 : 0;
	}

	internal static String EscapeParameter(String s, ref char[] escArr) {
		// Null paths become empty fields; '|' is escaped so a path cannot break the field layout.
		return (s == null) ? "" : Utilities.EscapeString(s, '|', ref escArr);
	}
}
}

//End of Namespace WebAlvetor.ABCpdf14.Operations
