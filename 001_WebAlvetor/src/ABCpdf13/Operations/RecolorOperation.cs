using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Objects;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Operation to recolor pages in a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation
	{
		/// <summary>
		/// Defaults are: annotations converted, 64 samples, empty profile paths, relative
		/// colorimetric intent, intent changes allowed, and black preservation off.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf13.Objects.ColorSpace _destination;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _convertAnnotations = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _type0SampleCount = 64;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _iccGray = "";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _iccRgb = "";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _iccCmyk = "";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _iccOutput = "";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf13.Objects.RenderingIntent _renderingIntent = RenderingIntent.RelativeColorimetric;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _allowIntentChanges = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf13.XRendering.BlackPreservation preserveKOptions = XRendering.BlackPreservation.Intent;

		/// <summary>
		/// This flag is merged with preserveKOptions through CombinePreserveK into a single encoded
		/// value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _preserveK = false;
		/// <summary>
		/// The map is created on first GetPipe and released in Dispose. Null means none exists yet
		/// or it has been disposed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PipeMap _pipeMap = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceUpdate _update = ColorSpaceUpdate.ComponentsAndSpace;

		/// <summary>
		/// RecolorOperation constructor.
		/// </summary>
		[Category("Settings")]
		[Description("RecolorOperation constructor.")]
		public RecolorOperation() {}
		/// <summary>
		/// RecolorOperation destructor.
		/// </summary>
		[Category("Settings")]
		[Description("RecolorOperation destructor.")]
		~RecolorOperation() { Dispose(false); }
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// This also runs from the finalizer with disposing false. In that case the native map
			// is still deleted, but the pipes are not detached. Clearing the field lets a later
			// GetPipe build a fresh map.
			if (_pipeMap != null) { _pipeMap.Dispose(disposing); _pipeMap = null; }
			base.Dispose(disposing);
		}
		/// <summary>
		/// Gets a color conversion pipe from the source color space to the destination color space.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public Pipe GetPipe(Page page, Atom source)
		{
			// The map is created lazily. DestinationColorSpace must already be set, because its
			// Atom is read.
			if (_pipeMap == null) { _pipeMap = new PipeMap(); }
			return _pipeMap.GetPipe(this, page, source, _destination.Atom);
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotations are to be recolored.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations
		{
			get { return _convertAnnotations; }
			set { _convertAnnotations = value; }
		}
		/// <summary>
		/// Gets or sets the number of type0 function samples to generate (between 64 and 1000).
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
		public int Type0SampleCount
		{
			get { return _type0SampleCount; }
			// The value is clamped to 64..1000. For example, 10 becomes 64, 5000 becomes 1000, and
			// 200 is kept.
			set { _type0SampleCount = Math.Max(64, Math.Min(value, 1000)); }
		}
		/// <summary>
		/// Gets or sets the destination ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the destination ColorSpace.")]
		public WebAlvetor.ABCpdf13.Objects.ColorSpace DestinationColorSpace
		{
			get { return _destination; }
			set { _destination = value; }
		}
		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public string IccGray
		{
			get { return _iccGray; }
			set { _iccGray = value; }
		}
		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public string IccRgb
		{
			get { return _iccRgb; }
			set { _iccRgb = value; }
		}
		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk
		{
			get { return _iccCmyk; }
			set { _iccCmyk = value; }
		}
		/// <summary>
		/// The path to the default ICC output color profile (for destination profile).
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default ICC output color profile (for destination profile).")]
		public string IccOutput
		{
			get { return _iccOutput; }
			set { _iccOutput = value; }
		}
		/// <summary>
		/// Gets or sets the default rendering intent.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the default rendering intent.")]
		public WebAlvetor.ABCpdf13.Objects.RenderingIntent RenderingIntent
		{
			get { return _renderingIntent; }
			set { _renderingIntent = value; }
		}
		/// <summary>
		/// Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
		public bool AllowIntentChanges
		{
			get { return _allowIntentChanges; }
			set { _allowIntentChanges = value; }
		}
		/// <summary>
		/// Indicates how to preserve black during CMYK to CMYK recoloring operations.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates how to preserve black during CMYK to CMYK recoloring operations.")]
		public WebAlvetor.ABCpdf13.XRendering.BlackPreservation PreserveKOptions
		{
			get { return preserveKOptions; }
			set { preserveKOptions = value; }
		}
		/// <summary>
		/// Turns on or off Black Preservation. (See PreserveKOptions.)
		/// </summary>
		[Category("Settings")]
		[Description("Turns on or off Black Preservation. (See PreserveKOptions.)")]
		public bool PreserveK
		{
			get { return _preserveK; }
			set { _preserveK = value; }
		}
		/// <summary>
		/// Recolors a document.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors a document.")]
		public void Recolor(Doc doc) { Recolor(doc.ObjectSoup.Catalog.Pages); }
		/// <summary>
		/// Recolors a page.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors a page.")]
		public void Recolor(Page page)
		{
			// Validation happens before anything is added to the soup.
			if (_destination == null) { throw WebAlvetor.ABCpdf14.PDFException.Create("no colorspace in recolor operation"); }
			ObjectSoup soup = page.mObjects;
			if (soup == null) { throw WebAlvetor.ABCpdf14.PDFException.Create("no object soup in page"); }
			// The destination is added only if the soup lacks it, so repeated calls reuse the same
			// ID.
			var colorID = (soup.Contains(_destination)) ? _destination.ID : soup.Add(_destination);
			var flags = GetFlags();
			var cb = new CallbackData(this, soup);
			var sentry = new OperationSentry(cb.Callback);
			var str = GetString(sentry.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, colorID, flags, str);
			// These calls keep the sentry, callback data and page reachable until InvokeMethod
			// returns. The call receives the callback only as an encoded string, which holds no
			// reference the GC can follow.
			sentry.KeepAlive();
			cb.KeepAlive();
			GC.KeepAlive(page);
		}
		/// <summary>
		/// Recolors the pages referenced by a Pages IndirectObjects.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages)
		{
			if (_destination == null) { throw WebAlvetor.ABCpdf14.PDFException.Create("no colorspace in recolor operation"); }
			List<Page> l = pages.GetDescendantPageList();
			// An empty page list returns without adding the destination anywhere.
			if (l.Count <= 0) { return; }
			// Every page is checked before any page is recolored, so a missing soup fails with
			// nothing changed.
			foreach (Page page in l) { if (page.mObjects == null) { throw WebAlvetor.ABCpdf14.PDFException.Create("no object soup in page"); } }
			var flags = GetFlags();
			var cb = new CallbackData(this);
			var sentry = new OperationSentry(cb.Callback);
			var arg = sentry.GetCallbackDataString();
			// Zero means not yet resolved. The destination is added once, to the first page's
			// soup, and that ID is reused for every later page.
			int colorID = 0;
			foreach (Page page in l)
			{
				var soup = page.mObjects;
				if (colorID == 0)
				{
					colorID = soup.Contains(_destination) ? _destination.ID : soup.Add(_destination);
				}
				// Before each call, the callback data is pointed at the soup of the page being
				// processed.
				cb.SetSoup(soup);
				var str = GetString(arg);
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, colorID, flags, str);
				GC.KeepAlive(page);
			}
			sentry.KeepAlive();
			cb.KeepAlive();
		}
		private string GetString(string cb)
		{
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(_iccGray, _iccRgb, _iccCmyk, _iccOutput, (int)_renderingIntent, WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK((int)preserveKOptions, _preserveK), cb, _type0SampleCount, (int)_update, _convertAnnotations, _allowIntentChanges);
		}
		private int GetFlags()
		{
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
		}

		/// <summary>
		/// This is a handle to a native conversion pipe owned by the operation's PipeMap. It
		/// becomes unusable once the operation is disposed.
		/// </summary>
		public sealed class Pipe
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal RecolorOperation _op;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _index;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal NColorPipe _nPipe;
			internal Pipe(RecolorOperation op, int index, NColorPipe nPipe)
			{
				_op = op; _index = index; _nPipe = nPipe;
			}
			private NColorPipe GetPipe()
			{
				// This throws once Dispose(true) has detached this pipe or the operation's map is
				// gone.
				if (_op == null || _op._pipeMap == null)
				{
					throw new ObjectDisposedException(typeof(RecolorOperation).FullName);
				}
				return _nPipe;
			}
			public void ConvertColor(double[] from, double[] to)
			{
				// KeepAlive stops the operation, and so its map, from being finalized
				// mid-conversion. The component count written must equal to.Length exactly. A
				// larger array also throws, and it throws after the conversion has written into
				// it.
				var l = GetPipe().ConvertColor(from, to); GC.KeepAlive(_op);
				if (l != to.Length)
				{
					throw new ArgumentException($"The conversion produced {l} color components but the destination array holds {to.Length}.");
				}
			}
		}
		/// <summary>
		/// This caches one Pipe wrapper per distinct native pipe, so equal requests return the same
		/// instance.
		/// </summary>
		internal sealed class PipeMap
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NColorPipeMap _pipeMap;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Pipe> _pipes;
			public PipeMap()
			{
				_pipeMap = NColorPipeMap.New();
				_pipes = new List<Pipe>();
			}
			public void Dispose(bool disposing)
			{
				// The managed pipe list is touched only when disposing, since from the finalizer
				// other managed objects may already be finalized.
				if (disposing && _pipes != null)
				{
					foreach (var pipe in _pipes) { pipe._op = null; }
					_pipes = null;
				}
				if (!_pipeMap.IsNull) { _pipeMap.Delete(); _pipeMap = default(NColorPipeMap); }
			}
			public Pipe GetPipe(RecolorOperation op, Page page, Atom source, Atom destination)
			{
				// Design: I think we need to lock here for safety, but it does impact performance.
				lock (this)
				{
					if (_pipeMap.IsNull || _pipes == null)
					{
						throw new ObjectDisposedException(GetType().FullName);
					}
					// Only the profiles, intent and black preservation are encoded. Sample count,
					// annotation and intent-change settings do not affect pipes.
					var str = WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodePipeParameters(op._iccGray, op._iccRgb, op._iccCmyk, op._iccOutput, (int)op._renderingIntent, WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK((int)op.preserveKOptions, op._preserveK));
					var nPipe = page.GetColorPipe(_pipeMap, str, source, destination);
					// Null is returned when the page yields no pipe for this source and
					// destination pair.
					if (nPipe.IsNull) { return null; }
					var index = _pipes.FindIndex(v => v._nPipe == nPipe);
					// New wrappers are appended, so each index equals the wrapper's position in
					// the list.
					if (index < 0) { index = _pipes.Count; _pipes.Add(new Pipe(op, index, nPipe)); }
					var pipe = _pipes[index];
					return pipe;
				}
			}
		}
	}
}
