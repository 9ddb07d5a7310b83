/*
 * Imports the frames of a Flash movie into the PDF document set in Doc. Import loads a SwfMovie
 * from a file or stream, throws a PDFException if loading reports an error, and then hands the
 * movie to Render. Render walks the frames. For each frame it raises a multi-frame processing
 * event, stops once the info's frame number is null, and sends frames inside the render core's
 * range to RenderFrame. RenderFrame raises a per-frame event, may build a reverse transform for a
 * new form XObject, and calls the nested RenderState. RenderState's RenderOperation reads this
 * operation's private settings each time it is asked, so fields changed between frames apply to
 * later frames.
 */
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.FlashEngine;
using SWFEnum = WebAlvetor.FlashEngine.SwfData;
using IOType = WebAlvetor.ABCpdf14.Internal.ObjectType;
using XUtils = WebAlvetor.ABCpdf14.Internal.XUtils;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations {

	#region SwfImportOperation

	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[Category("Component"), Description("Operation to import frames in a Flash movie.")]
	public sealed partial class SwfImportOperation : Operation {

		#region ctor/dtor

		/// <summary>
		/// SwfImportOperation constructor.
		/// </summary>
		[Category("Settings"), Description("SwfImportOperation constructor.")]
		public SwfImportOperation() {
			// The defaults are to reset regions to the stage bounds on every frame and to use
			// ExactFit scaling. Settings left null count as unset, so RenderOperation's Has*
			// checks report false for them.
			_resetRegions = true;
			_contentScaleMode = WebAlvetor.ABCpdf9.ContentScaleMode.ExactFit;
		}
		
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// References are released only on explicit disposal, but the base class is disposed in
			// both cases.
			if (disposing) {
				_doc = null;
				_backgroundRegion = null;
				_clipRegion = null;
				_contentRegion = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region public properties

		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[Category("Settings"), Description("The target PDF Document.")]
		public Doc Doc {
			get { return _doc; }
			set { _doc = value; } 
		}

		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[Category("Settings"), Description("The time-out for script execution.")]
		public System.TimeSpan? Timeout {
			// A null timeout makes RenderOperation.HasTimeout false. A set value is unwrapped only
			// through TimeoutValue.
			get { return _timeout; }
			set { _timeout = value; } 
		}

		/// <summary>
		/// The background region.
		/// </summary>
		[Category("Settings"), Description("The background region.")]
		public XRect BackgroundRegion {
			// While ResetRegions is true, this value is overwritten with the stage bounds in each
			// loop iteration and again in RenderFrame. A caller's value therefore only lasts when
			// ResetRegions is false.
			get { return _backgroundRegion; }
			set { _backgroundRegion = value; } 
		}

		/// <summary>
		/// The clip region.
		/// </summary>
		[Category("Settings"), Description("The clip region.")]
		public XRect ClipRegion {
			get { return _clipRegion; }
			set { _clipRegion = value; } 
		}

		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[Category("Settings"), Description("Whether to reset regions to frame bounds before importing a frame.")]
		public bool ResetRegions {
			// When true, both Render and RenderFrame replace the background and clip regions with
			// the movie's stage bounds before each frame.
			get { return _resetRegions; }
			set { _resetRegions = value; } 
		}

		/// <summary>
		/// The content alignment.
		/// </summary>
		[Category("Settings"), Description("The content alignment.")]
		public ContentAlign? ContentAlign {
			// When not null, the value is cast numerically to the Flash engine's StageAlign in
			// ContentAlignValue.
			get { return _contentAlign; }
			set { _contentAlign = value; } 
		}

		/// <summary>
		/// The content scale mode.
		/// </summary>
		[Category("Settings"), Description("The content scale mode.")]
		public ContentScaleMode? ContentScaleMode {
			// When not null, the value is cast numerically to the Flash engine's ScaleMode in
			// ContentScaleModeValue.
			get { return _contentScaleMode; }
			set { _contentScaleMode = value; } 
		}

		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[Category("Settings"), Description("The parameters for initializing the SWF machine.")]
		public SwfParameters Parameters {
			// Applied to the SWF machine only once, just before the first frame whose processing
			// event was not cancelled.
			get { return _parameters; }
			set { _parameters = value; } 
		}

		#endregion

		#region utils

		/// <summary>
		/// Converts to the engine's rectangle using the left and bottom edges as its origin. A null
		/// input gives null.
		/// </summary>
		private static RefRectD ToRect(XRect rect) {
			if (rect == null) {
				return null;
			}
			DirectRect direct = rect.DirectRect;
			return new RefRectD(direct.Left, direct.Bottom, direct.Width, direct.Height);
		}

		/// <summary>
		/// Converts back through SetRect(x, y, width, height). A null input gives null.
		/// </summary>
		private static XRect ToRect(RefRectD rect) {
			if (rect == null) {
				return null;
			}
			XRect xrect = new XRect();
			xrect.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
			return xrect;
		}

		#endregion

		#region public methods

		#region Import (file, stream)

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation"), Description("Import Flash movie frames.")]
		public void Import(string path) {
			// If the loader reports an error, it is thrown as a PDFException and nothing is
			// rendered.
			string error;
			SwfMovie movie = SwfMovie.FromFile(path, out error);
			if (error != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
			Render(movie);
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation"), Description("Import Flash movie frames.")]
		public void Import(Stream stream, string url) {
			// The url is passed to the loader together with the stream. Errors are handled as in
			// the file overload.
			string error;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out error);
			if (error != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
			Render(movie);
		}

		#endregion

		#endregion

		#region private methods

		#region Render

		private void Render(SwfMovie movie) {
			// Page ID -1, a form XObject target and no stream, xobject, region or transform. With
			// these values RenderFrame falls back to Doc.Rect and Doc.Transform and may take the
			// reverse-transform path.
			Render(movie, -1, IOType.FormXObject, null, null, null, null, SwfImportOptions.None);
		}

		private void Render(SwfMovie movie, int pageID, IOType type, StreamObject stream, IndirectObject xobject, XRect region, XTransform transform, SwfImportOptions importOptions) {
			// One RenderState serves the whole movie, so the render core and its state persist
			// across frames.
			RenderState renderCore = new RenderState(this, movie);
			ProcessingInfo info = CreateProcessingInfo(ref renderCore);
			// Tracks whether Parameters have already been applied, so they are applied at most
			// once per Render call.
			bool first = false;
			while (true) {
				if (_resetRegions) {
					RefRectD rect = renderCore.GetFlashMachine().StageBounds;
					_backgroundRegion = ToRect(rect);
					_clipRegion = ToRect(rect);
				}
				// Handlers receive a null object and the multi-frame info. They can cancel this
				// frame or set a Tag that is copied to the matching processed event.
				ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(null, info);
				OnProcessingObject(processing);
				// The loop ends only here, once the info carries no frame number after the event
				// has been raised.
				if (info.FrameNumber == null) {
					break;
				}
				// A cancelled frame gets no rendering and no processed event, but the loop still
				// moves on to the next info.
				if (!processing.Cancel) {
					if (!first) {
						first = true;
						if (_parameters != null) {
							_parameters.ApplyTo(renderCore.GetFlashMachine());
						}
					}
					IndirectObject newObject = null;
					// Frames outside the render core's range still raise a processed event, with a
					// null object and handled set to false.
					if (renderCore.InFrameRange(info.FrameNumber.Value)) {
						newObject = RenderFrame(ref renderCore, info, pageID, type, stream, xobject, region, transform, importOptions);
					}
					ProcessedObjectEventArgs processed = new ProcessedObjectEventArgs(newObject, newObject != null);
					processed.Tag = processing.Tag;
					OnProcessedObject(processed);
				}
				// The next iteration's info is derived from the current one and keeps the frame
				// count.
				info = info.CloneForFrame(ProcessingSourceType.MultiFrameImage, null, info.FrameCount, false);
			}
		}

		/// <summary>
		/// Builds the starting info: frame 1, the movie's frame count and frame rate, and the stage
		/// bounds as X, Y, Width and Height.
		/// </summary>
		private ProcessingInfo CreateProcessingInfo(ref RenderState renderCore) {
			ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			info.SetFrameNumber(1);
			SwfMovie movie = renderCore.GetMovie();
			info.SetFrameCount(movie.FrameCount);
			info.SetFrameRate(movie.FrameRate.Float);
			RefRectD rect = renderCore.GetFlashMachine().StageBounds;
			info.SetX(rect.X);
			info.SetY(rect.Y);
			info.SetWidth(rect.Width);
			info.SetHeight(rect.Height);
			return info;
		}

		private IndirectObject RenderFrame(ref RenderState renderCore, ProcessingInfo frameInfo, int pageID, IOType type, StreamObject stream, IndirectObject xobject, XRect region, XTransform transform, SwfImportOptions importOptions) {
			if (_resetRegions) {
				// reset regions to stage bounds
				RefRectD rectFrame = renderCore.GetFlashMachine().StageBounds;
				_backgroundRegion = ToRect(rectFrame);
				_clipRegion = ToRect(rectFrame);
			}

			IndirectObject newObject = null;
			
			// The multi-frame info is wrapped in an ImageFrame info that starts unhandled and
			// carries the render core's background color as a color string.
			frameInfo = new ProcessingInfo(ProcessingSourceType.ImageFrame, frameInfo);
			frameInfo.SetHandled(false);
			frameInfo.SetBackgroundColor(XUtils.ToXColorString(renderCore.GetBackgroundColor()));

			ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(null, frameInfo);
			OnProcessingObject(processing);
			if (!processing.Cancel) {
				// Doc is needed only for frames that are not cancelled. A cancelled frame never
				// reaches this check.
				if (_doc == null) {
					throw new System.NullReferenceException(Local.GetString(1512986194));
				}
				try {
					// The frame info stays set on the render core only for this render. The
					// finally block clears it even when rendering throws.
					renderCore.SetFrameInfo(frameInfo);
					// With no region, both region and transform come from the document, and any
					// transform passed in is replaced.
					if (region == null) {
						region = _doc.Rect;
						transform = _doc.Transform;
					}

					SwfPreRenderData preRenderData = new SwfPreRenderData();
					MatrixD transformMatrix = null;
					// The reverse transform is used only when rendering into a new form XObject,
					// with no target stream or xobject.
					if (stream == null && xobject == null && type == IOType.FormXObject) {
						// reverse region transform on self-imported movie clips
						DirectRect dr = region.DirectRect;
						double unscaleX, unscaleY;
						// If GetScale returns false, no matrix is built and the region and
						// transform are used unchanged.
						if (SwfUtils.GetScale(dr.Width, dr.Height, out unscaleX, out unscaleY)) {
							if (transform == null) {
								// Example: with unscale factors of 2 and 2 and a region at left
								// 10, bottom 20, the matrix is (0.5, 0, 0, 0.5, 10, 20). The
								// content is rendered into a region twice as large at the origin
								// and mapped back to the original place.
								transformMatrix = new MatrixD(1 / unscaleX, 0, 0, 1 / unscaleY, dr.Left, dr.Bottom);
							} else {
								// The existing transform's six elements are followed by a
								// translate and a scale. If the result is not very invertible, the
								// matrix is dropped and rendering uses the original region and
								// transform.
								double[] m = transform.Elements;
								transformMatrix = new MatrixD(m[0], m[1], m[2], m[3], m[4], m[5]);
								transformMatrix.Translate(dr.Left, dr.Bottom);
								transformMatrix.Scale(1 / unscaleX, 1 / unscaleY);
								if (!transformMatrix.IsVeryInvertible) {
									transformMatrix = null;
								}
							}
							// The region moves to the origin, scaled by the unscale factors, and
							// the transform is cleared. preRenderData records the scale and the
							// negated offset of the original region.
							if (transformMatrix != null) {
								transform = null;
								region = new XRect(); region.SetRect(0, 0, dr.Width * unscaleX, dr.Height * unscaleY);
								preRenderData.HasTransform = true;
								preRenderData.ScaleX = unscaleX; preRenderData.ScaleY = unscaleY;
								preRenderData.TranslateX = -dr.Left; preRenderData.TranslateY = -dr.Bottom;
							}
						}
					}

					// Returns the new object or null. preRenderData is passed by reference, so the
					// render core may read and update it.
					newObject = renderCore.Render(
						_doc, ToRect(_backgroundRegion), ToRect(_clipRegion), pageID,
						type, stream, xobject, region, transform, importOptions, 
						ref preRenderData
					);

					// The six matrix entries are stored in the row order 00, 01, 10, 11, 20, 21 in
					// the new object's dictionary. This is done only when an object was produced
					// and a matrix was kept.
					if (newObject != null && transformMatrix != null) {
						// apply the reverse transform
						ArrayAtom arrayCM = new ArrayAtom();
						arrayCM.Add(transformMatrix.Matrix00);
						arrayCM.Add(transformMatrix.Matrix01);
						arrayCM.Add(transformMatrix.Matrix10);
						arrayCM.Add(transformMatrix.Matrix11);
						arrayCM.Add(transformMatrix.Matrix20);
						arrayCM.Add(transformMatrix.Matrix21);
						((DictAtom)newObject.Atom)[Local.GetString(1512977176)] = arrayCM;
					}
				} finally {
					renderCore.SetFrameInfo(null);
				}
				// This processed event carries a null object. Its handled flag reflects whether
				// rendering produced an object.
				ProcessedObjectEventArgs processed = new ProcessedObjectEventArgs(null, (newObject != null));
				processed.Tag = processing.Tag;
				OnProcessedObject(processed);
			}
			return newObject;
		}
				
		#endregion

		#region RenderState

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private partial struct RenderState {
			/// <summary>
			/// The render core is generic over the two nested structs. It calls back into
			/// RenderOperation for settings and events, and uses RenderInfo for processing info.
			/// </summary>
			private SwfRenderCore<RenderState.RenderInfo, RenderState.RenderOperation> _renderCore;
			private KeyValueList<Doc, SwfPdfRenderer> _renderers;

			public RenderState(SwfImportOperation parent, SwfMovie movie) {
				_renderCore = new SwfRenderCore<RenderState.RenderInfo, RenderState.RenderOperation>(new RenderState.RenderOperation(parent), movie);
				_renderers = new KeyValueList<Doc, SwfPdfRenderer>();
			}

			/// <summary>
			/// Bridges the render core to this operation. Each property reads the parent's field at
			/// call time rather than a copy taken at construction.
			/// </summary>
			internal struct RenderOperation : WebAlvetor.ABCpdf14.Internal.IOperation<RenderInfo> {
				private SwfImportOperation _parent;
				public RenderOperation(SwfImportOperation parent) {
					_parent = parent;
				}
				public bool HasTimeout {
					get { return _parent._timeout != null; }
				}
				public System.TimeSpan TimeoutValue {
					// The cast throws for a null timeout, so this value is meaningful only when
					// HasTimeout is true. The same holds for the other *Value pairs.
					get { return (System.TimeSpan)_parent._timeout; }
				}
				public bool HasContentScaleMode {
					get { return _parent._contentScaleMode != null; }
				}
				public SWFEnum.ScaleMode ContentScaleModeValue {
					get { return (SWFEnum.ScaleMode)_parent._contentScaleMode; }
				}
				public bool HasContentAlign {
					get { return _parent._contentAlign != null; }
				}
				public SWFEnum.StageAlign ContentAlignValue {
					get { return (SWFEnum.StageAlign)_parent._contentAlign; }
				}
				public Argb? DefaultBackgroundColor {
					get { return _parent._defaultBackgroundColor; }
				}
				/// <summary>
				/// Reports the content region's left and top edges together with its size. When no
				/// content region is set, it outputs zeros and returns false.
				/// </summary>
				public bool GetRegion(out double x, out double y, out double width, out double height) {
					if (_parent._contentRegion == null) {
						x = y = width = height = 0;
						return false;
					}
					DirectRect r = _parent._contentRegion.DirectRect;
					x = r.Left; y = r.Top;
					width = r.Width; height = r.Height;
					return true;
				}
				/// <summary>
				/// Maps the engine's object to this document's object by ID. The handler's Tag is
				/// returned so that the render core can pass it back in OnProcessedObject.
				/// </summary>
				public object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject o, RenderInfo renderInfo) {
					ProcessingObjectEventArgs processingObject = new ProcessingObjectEventArgs(o == null ? null : _parent.Doc.ObjectSoup[o.ID], renderInfo.ProcessingInfo);
					_parent.OnProcessingObject(processingObject);
					return processingObject.Tag;
				}
				public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject o, bool handled, object tag) {
					ProcessedObjectEventArgs processedObject = new ProcessedObjectEventArgs(o == null ? null : _parent.Doc.ObjectSoup[o.ID], handled);
					processedObject.Tag = tag;
					_parent.OnProcessedObject(processedObject);
				}
				/// <summary>
				/// Creates info of the requested source type. It is chained to the previous info
				/// when there is one and stands alone otherwise.
				/// </summary>
				public RenderInfo NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType sourceType, RenderInfo prevInfo) {
					return new RenderInfo(prevInfo.ProcessingInfo == null ? new ProcessingInfo((ProcessingSourceType)sourceType) : new ProcessingInfo((ProcessingSourceType)sourceType, prevInfo.ProcessingInfo));
				}
			}

			/// <summary>
			/// Wraps a ProcessingInfo for the render core. The setters forward to it and would fail
			/// on a wrapper whose IsNull is true.
			/// </summary>
			internal struct RenderInfo : WebAlvetor.ABCpdf14.Internal.IProcessingInfo {
				public readonly ProcessingInfo ProcessingInfo;
				public RenderInfo(ProcessingInfo processingInfo) {
					ProcessingInfo = processingInfo;
				}
				public bool IsNull {
					get { return ProcessingInfo == null; }
				}
				public void SetX(double? x) {
					this.ProcessingInfo.SetX(x);
				}
				public void SetY(double? y) {
					this.ProcessingInfo.SetY(y);
				}
				public void SetWidth(double? width) {
					this.ProcessingInfo.SetWidth(width);
				}
				public void SetHeight(double? height) {
					this.ProcessingInfo.SetHeight(height);
				}
				public void SetBackgroundColor(string backgroundColor) {
					this.ProcessingInfo.SetBackgroundColor(backgroundColor);
				}
			}
		}

		#endregion

		#endregion

		#region private fields
		
		private Doc	_doc;
		private System.TimeSpan?	_timeout;
		private XRect					_backgroundRegion;
		private XRect					_clipRegion;
		private bool					_resetRegions;
		private XRect					_contentRegion;
		private ContentAlign?			_contentAlign;
		private ContentScaleMode?		_contentScaleMode;
		private Argb? _defaultBackgroundColor;
		private SwfParameters			_parameters;

		#endregion
	}

	#endregion

	#region SwfParameters

	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings"), Description("Parameters for initializing the SWF machine.")]
	public sealed class SwfParameters {

		#region public properties

		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings"), Description("The stage width in twips when the scale mode is NoScale.")]
		public double? StageWidth {
			get { return _stageWidth; }
			set { _stageWidth = value; } 
		}

		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings"), Description("The stage height in twips when the scale mode is NoScale.")]
		public double? StageHeight {
			get { return _stageHeight; }
			set { _stageHeight = value; } 
		}

		/// <summary>
		/// The stage alignment.
		/// </summary>
		[Category("Settings"), Description("The stage alignment.")]
		public ContentAlign? StageAlign {
			get { return _stageAlign; }
			set { _stageAlign = value; } 
		}

		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[Category("Settings"), Description("The stage scale mode.")]
		public ContentScaleMode? StageScaleMode {
			get { return _stageScaleMode; }
			set { _stageScaleMode = value; } 
		}

		/// <summary>
		/// The Flash variables.
		/// </summary>
		[Category("Settings"), Description("The Flash variables.")]
		public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> FlashVars {
			get { return _flashVars; }
			set { _flashVars = value; } 
		}

		#endregion

		#region methods

		/// <summary>
		/// Applies only the settings that are set. Width and height apply only when
		/// TryGetWithinPositiveInt32 accepts the value. Alignment and scale mode are cast
		/// numerically to the engine's enums, and Flash variables are applied last.
		/// </summary>
		internal void ApplyTo(SwfMachine machine) {
			double swfWidth;
			if (SwfUtils.TryGetWithinPositiveInt32(this._stageWidth, out swfWidth)) {
				machine.SetStageNoScaleWidth(swfWidth);
			}
			if (SwfUtils.TryGetWithinPositiveInt32(this._stageHeight, out swfWidth)) {
				machine.SetStageNoScaleHeight(swfWidth);
			}
			if (_stageAlign != null) {
				machine.StageAlign = (WebAlvetor.FlashEngine.SwfData.StageAlign)_stageAlign;
			}
			if (_stageScaleMode != null) {
				machine.ScaleMode = (WebAlvetor.FlashEngine.SwfData.ScaleMode)_stageScaleMode;
			}
			if (_flashVars != null) {
				SwfUtils.ApplyFlashVars(machine, _flashVars);
			}
		}

		#endregion

		#region private fields

		private double? _stageWidth;
		private double? _stageHeight;
		private ContentAlign? _stageAlign;
		private ContentScaleMode? _stageScaleMode;
		private System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> _flashVars;
		
		#endregion
	}

	#endregion
}
