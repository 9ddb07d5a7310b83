/*
 * Imports frames of a Flash movie into a PDF document, one frame per pass of a loop. Import loads
 * the movie from a file or stream and hands it to ImportMovie, which drives a MovieRenderer
 * through ProcessingObject and ProcessedObject events. Handlers can choose the frame number,
 * cancel frames and carry a Tag from one event to the next. ImportFrame sizes the output
 * rectangle, works out a placement matrix and calls the renderer, using the Doc, regions, scale
 * and alignment settings held on the operation. The nested adapter structs let the generic render
 * core read those settings and raise the same events.
 */
namespace WebAlvetor.ABCpdf8.Operations {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf8.Atoms;
	using WebAlvetor.ABCpdf8.Objects;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.FlashEngine;

	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[
	Category("Component"),
	Description("Operation to import frames in a Flash movie."),
	]
	public sealed partial class SwfImportOperation : Operation {
		/// <summary>
		/// SwfImportOperation constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("SwfImportOperation constructor."),
		]
		public SwfImportOperation() 
		{
			// By default, regions are reset to the stage bounds before each frame, and content is
			// stretched to fit exactly.
			this.mResetRegions = true;
			this.mContentScaleMode = WebAlvetor.ABCpdf8.ContentScaleMode.ExactFit;
		}
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Operation."),
		]
		protected override void Dispose(bool disposing) {
			// The settings are cleared only when disposing, never from the finalizer.
			if (disposing) {
				this.mDoc = null;
				this.mBackgroundRegion = null;
				this.mClipRegion = null;
				this.mRegion = null;
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[
		Category("Settings"),
		Description("The target PDF Document."),
		]
		public Doc Doc {
			get { return this.mDoc; }
			set { this.mDoc = value; } 
		}
		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[
		Category("Settings"),
		Description("The time-out for script execution."),
		]
		public Nullable<TimeSpan> Timeout {
			get { return this.mTimeout; }
			set { this.mTimeout = value; } 
		}
		/// <summary>
		/// The background region.
		/// </summary>
		[
		Category("Settings"),
		Description("The background region."),
		]
		public XRect BackgroundRegion {
			get { return this.mBackgroundRegion; }
			set { this.mBackgroundRegion = value; } 
		}
		/// <summary>
		/// The clip region.
		/// </summary>
		[
		Category("Settings"),
		Description("The clip region."),
		]
		public XRect ClipRegion {
			get { return this.mClipRegion; }
			set { this.mClipRegion = value; } 
		}
		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether to reset regions to frame bounds before importing a frame."),
		]
		public bool ResetRegions {
			get { return this.mResetRegions; }
			set { this.mResetRegions = value; } 
		}
		/// <summary>
		/// The content alignment.
		/// </summary>
		[
		Category("Settings"),
		Description("The content alignment."),
		]
		public ContentAlign? ContentAlign {
			get { return this.mContentAlign; }
			set { this.mContentAlign = value; } 
		}
		/// <summary>
		/// The content scale mode.
		/// </summary>
		[
		Category("Settings"),
		Description("The content scale mode."),
		]
		public ContentScaleMode? ContentScaleMode {
			get { return this.mContentScaleMode; }
			set { this.mContentScaleMode = value; } 
		}
		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[
		Category("Settings"),
		Description("The parameters for initializing the SWF machine."),
		]
		public SwfParameters Parameters {
			get { return this.mParameters; }
			set { this.mParameters = value; } 
		}

		/// <summary>
		/// Uses the rectangle's left and bottom as the origin; a null rectangle stays null.
		/// </summary>
		private static RefRectD ToRefRect(XRect rect) {
			if (rect == null) {
				return null;
			}
			DirectRect direct = rect.DirectRect;
			return new RefRectD(direct.Left, direct.Bottom, direct.Width, direct.Height);
		}

		/// <summary>
		/// The RefRectD's x and y become the XRect origin, so a stage of 0, 0, 550, 400 becomes a
		/// 550 by 400 rectangle at the origin.
		/// </summary>
		private static XRect ToXRect(RefRectD rect) {
			if (rect == null) {
				return null;
			}
			XRect result = new XRect();
			result.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
			return result;
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[
		Category("Operation"),
		Description("Import Flash movie frames."),
		]
		public void Import(string path) {
			string error;
			// A non-null error is raised as a PDFException before any frame is processed, whatever
			// movie was returned.
			SwfMovie movie = SwfMovie.FromFile(path, out error);
			if (error != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
			this.ImportMovie(movie);
		}
		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[
		Category("Operation"),
		Description("Import Flash movie frames."),
		]
		public void Import(Stream stream, string url) {
			string error;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out error);
			if (error != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
			this.ImportMovie(movie);
		}

		private void ImportMovie(SwfMovie movie) {
			// These defaults (id -1, a form XObject, and no stream object, container, rect,
			// transform or options) make ImportFrame fall back to the document's Rect and
			// Transform. They also make the frame eligible for a placement matrix.
			this.ImportMovie(movie, -1, ObjectType.FormXObject, null, null, null, null, SwfImportOptions.None);
		}

		private void ImportMovie(SwfMovie movie, int id, ObjectType objectType, StreamObject streamObject, IndirectObject container, XRect rect, XTransform transform, SwfImportOptions options) {
			// MovieRenderer is a struct, so it is created once here and passed by ref everywhere;
			// calls on it then act on this instance, not on copies.
			SwfImportOperation.MovieRenderer renderer = new SwfImportOperation.MovieRenderer(this, movie);
			// The first pass asks for frame 1 and reports the frame count, frame rate and stage
			// bounds to event handlers.
			ProcessingInfo info = this.CreateProcessingInfo(ref renderer);
			bool parametersApplied = false;
			while (true) {
				// Resetting before the event lets a handler see the stage bounds and then adjust
				// the regions for this pass.
				if (this.mResetRegions) {
					RefRectD bounds = renderer.GetMachine().StageBounds;
					this.mBackgroundRegion = SwfImportOperation.ToXRect(bounds);
					this.mClipRegion = SwfImportOperation.ToXRect(bounds);
				}
				ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(null, info);
				OnProcessingObject(processingArgs);
				// The frame number is read after the event, so a handler can pick which frame to
				// import; a null number ends the loop.
				Int64? frameNumber = info.FrameNumber;
				if (frameNumber == null) {
					break;
				}
				if (!processingArgs.Cancel) {
					// Parameters are applied once, just before the first frame that is not
					// cancelled, so they take effect before any GotoFrame.
					if (!parametersApplied) {
						parametersApplied = true;
						if (this.mParameters != null) {
							this.mParameters.ApplyTo(renderer.GetMachine());
						}
					}
					IndirectObject result = null;
					frameNumber = info.FrameNumber;
					// A frame the renderer cannot reach gives a null result, which is reported as
					// unsuccessful rather than thrown.
					if (renderer.GotoFrame(frameNumber.Value)) {
						result = this.ImportFrame(ref renderer, info, id, objectType, streamObject, container, rect, transform, options);
					}
					ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(result, result != null);
					// The Tag set by the ProcessingObject handler is carried to the matching
					// ProcessedObject event.
					processedArgs.Tag = processingArgs.Tag;
					OnProcessedObject(processedArgs);
				}
				Int64? noFrame = null;
				// The copy is requested with a null frame number. The loop goes on only if
				// info.FrameNumber is non-null after the next ProcessingObject event.
				info = info.CloneForFrame(ProcessingSourceType.MultiFrameImage, noFrame, info.FrameCount, false);
			}
		}

		/// <summary>
		/// The root info holds frame 1, the movie's frame count and rate, and the stage bounds as
		/// x, y, width and height.
		/// </summary>
		private ProcessingInfo CreateProcessingInfo(ref SwfImportOperation.MovieRenderer renderer) {
			ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			info.SetFrameNumber(1L);
			SwfMovie movie = renderer.GetMovie();
			info.SetFrameCount(movie.FrameCount);
			info.SetFrameRate(movie.FrameRate.Float);
			RefRectD bounds = renderer.GetMachine().StageBounds;
			info.SetX(bounds.X);
			info.SetY(bounds.Y);
			info.SetWidth(bounds.Width);
			info.SetHeight(bounds.Height);
			return info;
		}

		private IndirectObject ImportFrame(ref SwfImportOperation.MovieRenderer renderer, ProcessingInfo info, int id, ObjectType objectType, StreamObject streamObject, IndirectObject container, XRect rect, XTransform transform, SwfImportOptions options) {
			// Regions are reset again, so the per-frame event below also sees the stage bounds
			// even if the movie-level handler changed them.
			if (this.mResetRegions) {
				RefRectD bounds = renderer.GetMachine().StageBounds;
				this.mBackgroundRegion = SwfImportOperation.ToXRect(bounds);
				this.mClipRegion = SwfImportOperation.ToXRect(bounds);
			}
			IndirectObject result = null;
			// Each frame gets a child info of type ImageFrame, marked unhandled and given the
			// movie's background colour as an XColor string.
			info = new ProcessingInfo(ProcessingSourceType.ImageFrame, info);
			info.SetHandled(false);
			info.SetBackgroundColor(WebAlvetor.ABCpdf14.Internal.XUtils.ToXColorString(renderer.GetBackgroundColor()));
			ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(null, info);
			OnProcessingObject(processingArgs);
			if (!processingArgs.Cancel) {
				// Checked only after the event, so a cancelled frame needs no Doc.
				if (this.mDoc == null) {
					throw new NullReferenceException(am.bkj(1512986194));
				}
				try {
					// The renderer sees the per-frame info only during the render; the finally
					// block clears it even when rendering throws.
					renderer.SetProcessingInfo(info);
					// With no rect given, the document's current Rect and Transform are used,
					// which is the case for every Import call.
					if (rect == null) {
						rect = this.mDoc.Rect;
						transform = this.mDoc.Transform;
					}
					DirectRect directRect;
					SwfPreRenderData preRender;
					preRender = new SwfPreRenderData();
					MatrixD matrix = null;
					// Only a standalone form XObject, with no stream object and no container, is
					// wrapped in a placement matrix.
					if (streamObject == null && container == null && objectType == ObjectType.FormXObject) {
						directRect = rect.DirectRect;
						double scaleX;
						double scaleY;
						// Example with no transform: a rect at left 10 and bottom 20, 100 wide and
						// 50 high, with scales of 2 and 2 gives the matrix 0.5, 0, 0, 0.5, 10, 20.
						// The frame is drawn into a 200 by 100 rect at the origin, so its far edge
						// maps to 200 times 0.5 plus 10, which is 110. If GetScale returns false,
						// no matrix is used.
						if (SwfUtils.GetScale(directRect.Width, directRect.Height, out scaleX, out scaleY)) {
							if (transform == null) {
								matrix = new MatrixD(1.0 / scaleX, 0.0, 0.0, 1.0 / scaleY, directRect.Left, directRect.Bottom);
							} else {
								double[] elements = transform.Elements;
								matrix = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
								matrix.Translate(directRect.Left, directRect.Bottom);
								matrix.Scale(1.0 / scaleX, 1.0 / scaleY);
								// A matrix that is not invertible enough is dropped, and the frame
								// is rendered into the original rect and transform without
								// pre-render scaling.
								if (!matrix.IsVeryInvertible) {
									matrix = null;
								}
							}
							if (matrix != null) {
								// Once the matrix carries the placement, the transform is cleared
								// and the rect becomes the scaled size at the origin. The
								// pre-render data records the same scales and the negated offsets.
								transform = null;
								rect = new XRect();
								rect.SetRect(0.0, 0.0, scaleX * directRect.Width, scaleY * directRect.Height);
								preRender.HasTransform = true;
								preRender.ScaleX = scaleX;
								preRender.ScaleY = scaleY;
								preRender.TranslateX = -directRect.Left;
								preRender.TranslateY = -directRect.Bottom;
							}
						}
					}
					// Regions are converted to RefRectD at call time, so unset regions are passed
					// as null.
					result = renderer.RenderSwf(this.mDoc, SwfImportOperation.ToRefRect(this.mBackgroundRegion), SwfImportOperation.ToRefRect(this.mClipRegion), id, objectType, streamObject, container, rect, transform, options, ref preRender);
					// A successful frame stores its matrix in its own dictionary as six numbers,
					// in the same order as the transform elements read above.
					if (result != null && matrix != null) {
						ArrayAtom matrixArray = new ArrayAtom();
						matrixArray.Add(matrix.Matrix00);
						matrixArray.Add(matrix.Matrix01);
						matrixArray.Add(matrix.Matrix10);
						matrixArray.Add(matrix.Matrix11);
						matrixArray.Add(matrix.Matrix20);
						matrixArray.Add(matrix.Matrix21);
						((DictAtom)result.Atom)[am.bkj(1512977176)] = matrixArray;
					}
				} finally {
					renderer.SetProcessingInfo((ProcessingInfo)null);
				}
				// This event reports success but passes no object. It is reached only when
				// rendering did not throw.
				ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(null, result != null);
				processedArgs.Tag = processingArgs.Tag;
				OnProcessedObject(processedArgs);
			}
			return result;
		}
		
		[StructLayout(LayoutKind.Auto)]
		private partial struct MovieRenderer {
			/// <summary>
			/// A generic render core, parameterised by the two adapter structs below, so it can
			/// read the operation's settings and raise its events.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfRenderCore<SwfImportOperation.MovieRenderer.ProcessingInfoWrapper, SwfImportOperation.MovieRenderer.OperationAdapter> mCore;
			/// <summary>
			/// PDF renderers keyed by Doc; the list starts empty.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private KeyValueList<Doc, SwfPdfRenderer> mRenderers;

			public MovieRenderer(SwfImportOperation operation, SwfMovie movie) {
				this.mCore = new SwfRenderCore<SwfImportOperation.MovieRenderer.ProcessingInfoWrapper, SwfImportOperation.MovieRenderer.OperationAdapter>(
					new SwfImportOperation.MovieRenderer.OperationAdapter(operation),
					movie
				);
				this.mRenderers = new KeyValueList<Doc, SwfPdfRenderer>();
			}

			/// <summary>
			/// Gives the render core read access to the operation's timeout, scale, alignment,
			/// background and region settings, and forwards the core's events to the operation.
			/// </summary>
			internal struct OperationAdapter : IOperation<SwfImportOperation.MovieRenderer.ProcessingInfoWrapper> {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private SwfImportOperation mOperation;

				public OperationAdapter(SwfImportOperation operation) {
					this.mOperation = operation;
				}

				public bool HasTimeout {
					get { return this.mOperation.mTimeout != null; }
				}
				
				/// <summary>
				/// Callers must check HasTimeout first, since reading Value of an empty nullable
				/// throws InvalidOperationException; the same applies to the two values below.
				/// </summary>
				public TimeSpan TimeoutValue {
					get { return this.mOperation.mTimeout.Value; }
				}
				
				public bool HasContentScaleMode {
					get { return this.mOperation.mContentScaleMode != null; }
				}
				
				/// <summary>
				/// The cast relies on ContentScaleMode and SwfData.ScaleMode sharing numeric
				/// values; the alignment cast below relies on the same thing.
				/// </summary>
				public SwfData.ScaleMode ContentScaleModeValue {
					get { return (SwfData.ScaleMode)this.mOperation.mContentScaleMode.Value; }
				}
				
				public bool HasContentAlign {
					get { return this.mOperation.mContentAlign != null; }
				}
				
				public SwfData.StageAlign ContentAlignValue {
					get { return (SwfData.StageAlign)this.mOperation.mContentAlign.Value; }
				}
				
				public Argb? DefaultBackgroundColor {
					get { return this.mOperation.mDefaultBackgroundColor; }
				}
				
				/// <summary>
				/// Returns false with all four outputs at zero when no region is set. Otherwise it
				/// reports the region's left, top, width and height.
				/// </summary>
				public bool GetRegion(out double x, out double y, out double width, out double height) {
					if (this.mOperation.mRegion == null) {
						x = 0.0;
						y = 0.0;
						width = 0.0;
						height = 0.0;
						return false;
					}
					DirectRect region = this.mOperation.mRegion.DirectRect;
					x = region.Left;
					y = region.Top;
					width = region.Width;
					height = region.Height;
					return true;
				}
				
				/// <summary>
				/// Objects from the core are mapped to this document's object soup by ID. The
				/// handler's Tag is returned so it can be passed to OnProcessedObject below.
				/// </summary>
				public object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, SwfImportOperation.MovieRenderer.ProcessingInfoWrapper info) {
					ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(
						(obj != null) ? this.mOperation.Doc.ObjectSoup[obj.ID] : null,
						info.Info
					);
					this.mOperation.OnProcessingObject(args);
					return args.Tag;
				}
				
				public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, bool successful, object tag) {
					ProcessedObjectEventArgs args = new ProcessedObjectEventArgs(
						(obj != null) ? this.mOperation.Doc.ObjectSoup[obj.ID] : null,
						successful
					);
					args.Tag = tag;
					this.mOperation.OnProcessedObject(args);
				}
				
				/// <summary>
				/// With no parent info, a root info of the given type is made; otherwise the new
				/// info is a child of the parent's.
				/// </summary>
				public SwfImportOperation.MovieRenderer.ProcessingInfoWrapper NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType sourceType, SwfImportOperation.MovieRenderer.ProcessingInfoWrapper parent) {
					return new SwfImportOperation.MovieRenderer.ProcessingInfoWrapper((parent.Info == null) ? new ProcessingInfo((ProcessingSourceType)sourceType) : new ProcessingInfo((ProcessingSourceType)sourceType, parent.Info));
				}
			}

			/// <summary>
			/// Lets the core set position, size and background colour on a ProcessingInfo. IsNull
			/// lets the core detect an absent info, since the setters dereference Info directly.
			/// </summary>
			internal struct ProcessingInfoWrapper : IProcessingInfo {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public readonly ProcessingInfo Info;
				
				public ProcessingInfoWrapper(ProcessingInfo info) {
					this.Info = info;
				}
				
				public bool IsNull {
					get { return this.Info == null; }
				}
				
				public void SetX(double? value) {
					this.Info.SetX(value);
				}
				
				public void SetY(double? value) {
					this.Info.SetY(value);
				}
				
				public void SetWidth(double? value) {
					this.Info.SetWidth(value);
				}
				
				public void SetHeight(double? value) {
					this.Info.SetHeight(value);
				}
				
				public void SetBackgroundColor(string value) {
					this.Info.SetBackgroundColor(value);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		/// <summary>
		/// Null means no script time-out; HasTimeout reports this to the core.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TimeSpan? mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mBackgroundRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mClipRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mResetRegions;
		/// <summary>
		/// Reported through GetRegion; while null, the core is told that no region is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentAlign? mContentAlign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentScaleMode? mContentScaleMode;
		/// <summary>
		/// Passed to the core as the default background colour; null when unset.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Argb? mDefaultBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfParameters mParameters;
	}
}
