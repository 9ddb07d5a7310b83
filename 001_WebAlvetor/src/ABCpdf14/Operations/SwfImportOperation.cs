/*
 * Imports the frames of a Flash movie into a PDF document one at a time, and raises processing
 * events around each frame. The public Import overloads load a movie from a path or a stream,
 * throw if loading reports an error, and pass the movie to the internal Import. That loop starts
 * at frame 1, applies the SwfParameters once before the first frame that is not cancelled, and
 * calls ImportFrame for each frame the wrapper can go to. ImportFrame renders through
 * SwfRenderWrapper, which adapts this operation's settings and events to the generic render core.
 * BackgroundRegion and ClipRegion are state shared across frames, and they are overwritten from
 * the stage bounds while ResetRegions is true.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Operations {
/// <summary>
/// Operation to import frames in a Flash movie.
/// </summary>
[Category("Component")]
[Description("Operation to import frames in a Flash movie.")]
public sealed partial class SwfImportOperation : Operation {
	/// <summary>
	/// Read only by OperationWrapper.GetRegion; when it is null, the wrapper reports that no region
	/// is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect _regionRect;
	/// <summary>
	/// Passed unchanged to the render core through OperationWrapper.DefaultBackgroundColor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Argb? _defaultBackgroundColor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Doc doc;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TimeSpan? timeout;
	/// <summary>
	/// Converted by FromXRect and handed to RenderSwf for every frame; a value set by the caller
	/// survives only when resetRegions is false.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private XRect backgroundRegion;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private XRect clipRegion;
	/// <summary>
	/// When true, both regions are replaced with the stage bounds, both in the frame loop and again
	/// in ImportFrame.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool resetRegions;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ContentAlign? contentAlign;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ContentScaleMode? contentScaleMode;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SwfParameters swfParameters;

	/// <summary>
	/// <see cref="SwfImportOperation"/> constructor.
	/// </summary>
	[Category("Settings")]
	[Description("SwfImportOperation constructor.")]
	public SwfImportOperation() {
		// These defaults mean regions follow the stage bounds and the scale mode is non-null until
		// a caller clears it.
		this.resetRegions = true;
		this.contentScaleMode = WebAlvetor.ABCpdf14.ContentScaleMode.ExactFit;
	}

	/// <summary>
	/// Dispose of the Operation.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the Operation.")]
	protected override void Dispose(bool disposing) {
		// Only drops references; the render wrapper and its renderer cache live inside a single
		// Import call.
		if (disposing) {
			this.doc = null;
			this.backgroundRegion = null;
			this.clipRegion = null;
			this._regionRect = null;
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// The target PDF Document.
	/// </summary>
	[Category("Settings")]
	[Description("The target PDF Document.")]
	public Doc Doc {
		get { return this.doc; }
		set { this.doc = value; }
	}

	/// <summary>
	/// The time-out for script execution.
	/// </summary>
	[Category("Settings")]
	[Description("The time-out for script execution.")]
	public TimeSpan? Timeout {
		get { return this.timeout; }
		set { this.timeout = value; }
	}

	/// <summary>
	/// The background region.
	/// </summary>
	[Category("Settings")]
	[Description("The background region.")]
	public XRect BackgroundRegion {
		get { return this.backgroundRegion; }
		set { this.backgroundRegion = value; }
	}

	/// <summary>
	/// The clip region.
	/// </summary>
	[Category("Settings")]
	[Description("The clip region.")]
	public XRect ClipRegion {
		get { return this.clipRegion; }
		set { this.clipRegion = value; }
	}

	/// <summary>
	/// Whether to reset regions to frame bounds before importing a frame.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to reset regions to frame bounds before importing a frame.")]
	public bool ResetRegions {
		get { return this.resetRegions; }
		set { this.resetRegions = value; }
	}

	/// <summary>
	/// The content alignment.
	/// </summary>
	[Category("Settings")]
	[Description("The content alignment.")]
	public ContentAlign? ContentAlign {
		get { return this.contentAlign; }
		set { this.contentAlign = value; }
	}

	/// <summary>
	/// The content scale mode.
	/// </summary>
	[Category("Settings")]
	[Description("The content scale mode.")]
	public ContentScaleMode? ContentScaleMode {
		get { return this.contentScaleMode; }
		set { this.contentScaleMode = value; }
	}

	/// <summary>
	/// The parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings")]
	[Description("The parameters for initializing the SWF machine.")]
	public SwfParameters Parameters {
		get { return this.swfParameters; }
		set { this.swfParameters = value; }
	}

	/// <summary>
	/// The rect's lower-left corner (Left, Bottom) becomes the RefRectD origin; null passes through
	/// so the renderer receives no region.
	/// </summary>
	private static RefRectD FromXRect(XRect xrect) {
		if (xrect == null)
			return null;

		DirectRect directRect = xrect.DirectRect;
		return new RefRectD(
			directRect.Left, directRect.Bottom,
			directRect.Width, directRect.Height);
	}

	/// <summary>
	/// Treats X and Y as the origin passed to SetRect, the reverse of FromXRect; null stays null.
	/// </summary>
	private static XRect ToXRect(RefRectD rect) {
		if (rect == null)
			return null;

		XRect xrect = new XRect();
		xrect.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
		return xrect;
	}

	/// <summary>
	/// Import Flash movie frames.
	/// </summary>
	[Category("Operation")]
	[Description("Import Flash movie frames.")]
	public void Import(string path) {
		// A non-null error from loading becomes a PDFException before any frame or event is
		// processed.
		string error;
		SwfMovie movie = SwfMovie.FromFile(path, out error);

		if (error != null)
			throw PDFException.Create(error);

		this.Import(movie);
	}

	/// <summary>
	/// Import Flash movie frames.
	/// </summary>
	[Category("Operation")]
	[Description("Import Flash movie frames.")]
	public void Import(Stream stream, string url) {
		string error;
		SwfMovie movie = SwfMovie.FromStream(stream, url, out error);

		if (error != null)
			throw PDFException.Create(error);

		this.Import(movie);
	}

	/// <summary>
	/// Uses pageId -1, a FormXObject type and no stream, dictionary, rect or transform, so
	/// ImportFrame falls back to doc.Rect and doc.Transform for every frame.
	/// </summary>
	private void Import(SwfMovie movie) {
		this.Import(movie,
			-1, ObjectType.FormXObject, null, null, null, null,
			SwfImportOptions.None);
	}

	internal void Import(SwfMovie movie,
		int pageId, ObjectType streamTypeCode, StreamObject streamObj,
		IndirectObject dictObj, XRect rect, XTransform transform,
		SwfImportOptions options
	) {
		// The wrapper is a struct passed by ref so its render core and renderer cache persist
		// across all frames of this call.
		SwfRenderWrapper wrapper = new SwfRenderWrapper(this, movie);
		ProcessingInfo info = this.GetProcessingInfo(ref wrapper);
		bool parametersApplied = false;

		// Each pass raises a movie-level ProcessingObject event with a null object; the loop ends
		// only when the info carries no frame number.
		while (true) {
			// ImportFrame repeats this reset, so region changes made by a handler of this event
			// are overwritten while ResetRegions is true.
			if (this.resetRegions) {
				RefRectD stageBounds = wrapper.GetMachine().StageBounds;
				this.backgroundRegion = ToXRect(stageBounds);
				this.clipRegion = ToXRect(stageBounds);
			}

			ProcessingObjectEventArgs processingObjectEventArgs1 = new ProcessingObjectEventArgs(null, info);
			base.OnProcessingObject(processingObjectEventArgs1);

			// If we have reached the end of the frames, we are done.
			long? o = info.FrameNumber;
			if (!o.HasValue)
				break;

			// A cancelled frame is skipped without a processed event, but the loop still moves on
			// to the next info.
			if (!processingObjectEventArgs1.Cancel) {
				// Parameters are applied lazily, once, before the first frame that is not
				// cancelled; if every frame is cancelled they are never applied.
				if (!parametersApplied) {
					parametersApplied = true;
					if (this.swfParameters != null)
						this.swfParameters.ApplyTo(wrapper.GetMachine());
				}

				IndirectObject indirectObject = null;
				o = info.FrameNumber;
				// When GotoFrame fails, no import happens and the processed event reports a null
				// object with processed false.
				if (wrapper.GotoFrame(o.Value))
					indirectObject = this.ImportFrame(ref wrapper, info,
						pageId, streamTypeCode, streamObj, dictObj,
						rect, transform, options);

				ProcessedObjectEventArgs processedObjectEventArgs1 = new ProcessedObjectEventArgs(
					indirectObject, indirectObject != null);
				// Carrying the Tag over lets a handler match this processed event to its
				// processing event.
				processedObjectEventArgs1.Tag = processingObjectEventArgs1.Tag;
				base.OnProcessedObject(processedObjectEventArgs1);
			}

			// The next pass uses the cloned info, and termination depends on the clone eventually
			// having no FrameNumber.
			info = info.CloneForFrame(
				ProcessingSourceType.MultiFrameImage,
				null, info.FrameCount, false);
		}
	}

	/// <summary>
	/// Frame 1 and the movie's frame count and rate are recorded, along with the stage bounds; for
	/// example, a stage at 0,0 of 550 by 400 reports X 0, Y 0, Width 550 and Height 400.
	/// </summary>
	private ProcessingInfo GetProcessingInfo(ref SwfRenderWrapper wrapper) {
		ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);

		info.SetFrameNumber(1);

		SwfMovie movie = wrapper.GetMovie();
		info.SetFrameCount(movie.FrameCount);
		info.SetFrameRate(movie.FrameRate.Float);

		RefRectD stageBounds = wrapper.GetMachine().StageBounds;
		info.SetX(stageBounds.X);
		info.SetY(stageBounds.Y);
		info.SetWidth(stageBounds.Width);
		info.SetHeight(stageBounds.Height);

		return info;
	}

	private IndirectObject ImportFrame(
		ref SwfRenderWrapper wrapper, ProcessingInfo inFrameInfo,
		int pageId, ObjectType streamTypeCode, StreamObject streamObj,
		IndirectObject dictObj, XRect rect, XTransform transform,
		SwfImportOptions options
	) {
		if (this.resetRegions) {
			RefRectD stageBounds = wrapper.GetMachine().StageBounds;
			this.backgroundRegion = ToXRect(stageBounds);
			this.clipRegion = ToXRect(stageBounds);
		}

		IndirectObject indirectObject = null;

		// Per-frame info derives from the movie-level info, is marked unhandled, and carries the
		// wrapper's background color as an XColor string.
		ProcessingInfo outFrameInfo = new ProcessingInfo(ProcessingSourceType.ImageFrame, inFrameInfo);
		outFrameInfo.SetHandled(false);
		outFrameInfo.SetBackgroundColor(XUtils.ToXColorString(wrapper.GetBackgroundColor()));

		ProcessingObjectEventArgs processingObjectEventArgs1 = new ProcessingObjectEventArgs(null, outFrameInfo);
		base.OnProcessingObject(processingObjectEventArgs1);

		// On cancel, nothing is rendered, no processed event is raised and null is returned.
		if (!processingObjectEventArgs1.Cancel) {
			// Checked after the event, so a handler may still assign Doc.
			if (this.doc == null)
				throw new NullReferenceException("Doc not set.");

			try {
				// The finally clears this even when rendering throws, so stale info never leaks
				// into a later frame.
				wrapper.SetProcessingInfo(outFrameInfo);

				// Rect and transform are replaced together, so a transform supplied without a rect
				// is discarded.
				if (rect == null) {
					rect = this.doc.Rect;
					transform = this.doc.Transform;
				}

				SwfPreRenderData preRenderData = new SwfPreRenderData();
				double fScaleX, fScaleY;
				MatrixD xReverseMatrix = null;
				// The reverse-matrix path applies only when creating a new form XObject, not when
				// writing into an existing stream or dictionary.
				if (streamObj == null && dictObj == null &&
					streamTypeCode == ObjectType.FormXObject
				) {
					DirectRect directRect = rect.DirectRect;
					// When GetScale returns false, rendering uses the rect and transform
					// unchanged.
					if (SwfUtils.GetScale(directRect.Width, directRect.Height, out fScaleX, out fScaleY)) {
						// For example, with Left 100, Bottom 200 and scales sx, sy, the matrix is
						// [1/sx, 0, 0, 1/sy, 100, 200], which maps the scaled form back to the
						// target's position.
						if (transform == null)
							xReverseMatrix = new MatrixD(
								1.0 / fScaleX, 0.0, 0.0, 1.0 / fScaleY,
								directRect.Left, directRect.Bottom);
						else {
							// The transform is copied, then translated and scaled; if the result
							// is not well invertible, the original rect and transform are kept.
							double[] elements = transform.Elements;
							xReverseMatrix = new MatrixD(
								elements[0], elements[1], elements[2], elements[3],
								elements[4], elements[5]);
							xReverseMatrix.Translate(directRect.Left, directRect.Bottom);
							xReverseMatrix.Scale(1.0 / fScaleX, 1.0 / fScaleY);
							if (!xReverseMatrix.IsVeryInvertible)
								xReverseMatrix = null;
						}

						if (xReverseMatrix != null) {
							// nullify the transform
							transform = null;
							// special rectangle to get a no transform matrix
							rect = new XRect();
							rect.SetRect(0.0, 0.0, fScaleX * directRect.Width, fScaleY * directRect.Height);
							// special pre-render data
							// The negated offsets move the target's lower-left corner to the
							// origin, which matches the zero-based rect above.
							preRenderData = SwfPreRenderData.CreateTransform(fScaleX, fScaleY, -directRect.Left, -directRect.Bottom);
						}
					}
				}
				// preRenderData is passed by ref and stays default unless the reverse-matrix path
				// replaced it.
				indirectObject = wrapper.RenderSwf(
					this.doc, FromXRect(this.backgroundRegion), FromXRect(this.clipRegion),
					pageId, streamTypeCode, streamObj, dictObj, rect, transform,
					options, ref preRenderData);

				// XReverse is stored only when rendering produced an object and a reverse matrix
				// exists, with the six elements in 00, 01, 10, 11, 20, 21 order.
				if (indirectObject != null && xReverseMatrix != null) {
					ArrayAtom arrayAtom = new ArrayAtom();
					arrayAtom.Add(xReverseMatrix.Matrix00);
					arrayAtom.Add(xReverseMatrix.Matrix01);
					arrayAtom.Add(xReverseMatrix.Matrix10);
					arrayAtom.Add(xReverseMatrix.Matrix11);
					arrayAtom.Add(xReverseMatrix.Matrix20);
					arrayAtom.Add(xReverseMatrix.Matrix21);

					((DictAtom)indirectObject.Atom)[Keys.XReverse] = arrayAtom;
				}
			} finally {
				wrapper.SetProcessingInfo(null);
			}

			// Unlike the movie-level event, this one passes a null object and reports only whether
			// rendering succeeded.
			ProcessedObjectEventArgs processedObjectEventArgs1 = new ProcessedObjectEventArgs(
				null, indirectObject != null);
			processedObjectEventArgs1.Tag = processingObjectEventArgs1.Tag;
			base.OnProcessedObject(processedObjectEventArgs1);
		}

		// Null when the frame was cancelled or rendering returned nothing.
		return indirectObject;
	}

	[StructLayout(LayoutKind.Auto)]
	private partial struct SwfRenderWrapper {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfRenderCore<ProcessingInfoWrapper, OperationWrapper> renderCore;
		/// <summary>
		/// Holds renderers keyed by Doc, so frames rendered into the same document share one
		/// renderer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyValueList<Doc, SwfPdfRenderer> rendererCache;

		public SwfRenderWrapper(SwfImportOperation swfImportOperation, SwfMovie movie) {
			this.renderCore = new SwfRenderCore<ProcessingInfoWrapper, OperationWrapper>(
				new OperationWrapper(swfImportOperation),
				movie);
			this.rendererCache = new KeyValueList<Doc, SwfPdfRenderer>();
		}

		internal struct OperationWrapper : IOperation<ProcessingInfoWrapper> {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfImportOperation op;
			public OperationWrapper(SwfImportOperation op) {
				this.op = op;
			}
			/// <summary>
			/// Each Value property reads Nullable.Value, so the render core must check the matching
			/// Has property first.
			/// </summary>
			public bool HasTimeout { get { return this.op.timeout.HasValue; } }
			public TimeSpan TimeoutValue { get { return this.op.timeout.Value; } }
			public bool HasContentScaleMode { get { return this.op.contentScaleMode.HasValue; } }
			/// <summary>
			/// Casts by numeric value, so the members of ContentScaleMode and SwfData.ScaleMode
			/// must line up; the same holds for the alignment enums.
			/// </summary>
			public SwfData.ScaleMode ContentScaleModeValue { get { return (SwfData.ScaleMode)this.op.contentScaleMode.Value; } }
			public bool HasContentAlign { get { return this.op.contentAlign.HasValue; } }
			public SwfData.StageAlign ContentAlignValue { get { return (SwfData.StageAlign)this.op.contentAlign.Value; } }
			public Argb? DefaultBackgroundColor { get { return this.op._defaultBackgroundColor; } }
			/// <summary>
			/// Returns false with all outputs zero when no region rect is set.
			/// </summary>
			public bool GetRegion(out double x, out double y, out double width, out double height) {
				if (this.op._regionRect == null) {
					x = 0.0;
					y = 0.0;
					width = 0.0;
					height = 0.0;
					return false;
				}

				DirectRect r = this.op._regionRect.DirectRect;
				x = r.Left;
				// The region's y is taken from Top, unlike FromXRect, which uses Bottom.
				y = r.Top;
				width = r.Width;
				height = r.Height;
				return true;
			}
			/// <summary>
			/// The Tag set by the handler goes back to the core, which can hand it to
			/// OnProcessedObject.
			/// </summary>
			public object OnProcessingObject(IndirectObject atom, ProcessingInfoWrapper info) {
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(atom, info.ProcessingInfo);
				this.op.OnProcessingObject(e);

				return e.Tag;
			}
			public void OnProcessedObject(IndirectObject atom, bool processed, object tag) {
				ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(atom, processed);
				e.Tag = tag;

				this.op.OnProcessedObject(e);
			}
			/// <summary>
			/// A null inner info yields a fresh ProcessingInfo; otherwise the new info derives from
			/// the existing one.
			/// </summary>
			public ProcessingInfoWrapper NewProcessingInfo(ProcessingSourceType sourceType, ProcessingInfoWrapper info) {
				return new ProcessingInfoWrapper(info.ProcessingInfo == null ?
					new ProcessingInfo(sourceType) :
					new ProcessingInfo(sourceType, info.ProcessingInfo));
			}
		}

		/// <summary>
		/// The setters dereference ProcessingInfo without a check, so callers test IsNull first.
		/// </summary>
		internal struct ProcessingInfoWrapper : IProcessingInfo {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly ProcessingInfo ProcessingInfo;

			public ProcessingInfoWrapper(ProcessingInfo info) {
				this.ProcessingInfo = info;
			}

			public bool IsNull { get { return this.ProcessingInfo == null; } }
			public void SetX(double? x) { this.ProcessingInfo.SetX(x); }
			public void SetY(double? y) { this.ProcessingInfo.SetY(y); }
			public void SetWidth(double? width) { this.ProcessingInfo.SetWidth(width); }
			public void SetHeight(double? height) { this.ProcessingInfo.SetHeight(height); }
			public void SetBackgroundColor(string backgroundColor) { this.ProcessingInfo.SetBackgroundColor(backgroundColor); }
		}
	}
}
}
