/*
 * Imports frames of a SWF movie into a PDF document. Import loads the movie from a file or stream
 * and turns any load error text into a PDFException. ImportFrames then loops, raising
 * ProcessingObject so handlers can choose a frame or cancel, and renders each chosen frame through
 * SwfState. The render core reads the operation's settings (timeout, scale mode, alignment,
 * region, background color) through OperationAdapter and reports the objects it creates back as
 * events. SwfParameters are applied to the machine once, just before the first frame that is not
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[Category("Component")]
	[Description("Operation to import frames in a Flash movie.")]
	public sealed partial class SwfImportOperation: Operation
	{
		#region Fields

		/// <summary>
		/// Target document; ImportFrame throws when this is null at render time, and the adapter
		/// also resolves reported objects through its ObjectSoup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Doc? doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] TimeSpan? timeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect? backgroundRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect? clipRegion;
		/// <summary>
		/// When true, both backgroundRegion and clipRegion are overwritten with the stage bounds
		/// before every frame, so values set through the properties do not survive an import.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool resetRegions;
		/// <summary>
		/// Read only by OperationAdapter.GetRegion; when null the render core is told no region is
		/// set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect? region;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ContentAlign? contentAlign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ContentScaleMode? contentScaleMode;
		/// <summary>
		/// Passed on unchanged through OperationAdapter.DefaultBackgroundColor.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Argb? defaultBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfParameters? parameters;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// <see cref="SwfImportOperation"/> constructor.
		/// </summary>
		[Category("Settings")]
		[Description("SwfImportOperation constructor.")]
		public SwfImportOperation()
		{
			// By default the regions follow the movie's stage bounds on each frame.
			this.resetRegions = true;
			this.contentScaleMode = WebAlvetor.ABCpdf13.ContentScaleMode.ExactFit; // We want content to fill rectangle, despite Flash Player defaults
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Only the document and rectangle references are dropped; timeout, alignment, scale
			// mode and parameters keep their values.
			if (disposing)
			{
				this.doc = null;
				this.backgroundRegion = null;
				this.clipRegion = null;
				this.region = null;
			}
			base.Dispose(disposing);
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[Category("Settings")]
		[Description("The target PDF Document.")]
		public Doc? Doc
		{
			get { return this.doc; }
			set { this.doc = value; }
		}
		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[Category("Settings")]
		[Description("The time-out for script execution.")]
		public TimeSpan? Timeout
		{
			get { return this.timeout; }
			set { this.timeout = value; }
		}
		/// <summary>
		/// The background region.
		/// </summary>
		[Category("Settings")]
		[Description("The background region.")]
		public XRect? BackgroundRegion
		{
			get { return this.backgroundRegion; }
			set { this.backgroundRegion = value; }
		}
		/// <summary>
		/// The clip region.
		/// </summary>
		[Category("Settings")]
		[Description("The clip region.")]
		public XRect? ClipRegion
		{
			get { return this.clipRegion; }
			set { this.clipRegion = value; }
		}
		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to reset regions to frame bounds before importing a frame.")]
		public bool ResetRegions
		{
			get { return this.resetRegions; }
			set { this.resetRegions = value; }
		}
		/// <summary>
		/// The content alignment.
		/// </summary>
		[Category("Settings")]
		[Description("The content alignment.")]
		public ContentAlign? ContentAlign
		{
			get { return this.contentAlign; }
			set { this.contentAlign = value; }
		}
		/// <summary>
		/// The content scale mode.
		/// </summary>
		[Category("Settings")]
		[Description("The content scale mode.")]
		public ContentScaleMode? ContentScaleMode
		{
			get { return this.contentScaleMode; }
			set { this.contentScaleMode = value; }
		}
		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[Category("Settings")]
		[Description("The parameters for initializing the SWF machine.")]
		public SwfParameters? Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		/// <summary>
		/// Converts to the render core's rectangle using the bottom-left corner as origin, e.g.
		/// left 10, bottom 20, width 100, height 50 gives RefRectD(10, 20, 100, 50); null maps to
		/// null.
		/// </summary>
		static RefRectD? ToRefRect(XRect? rect)
		{
			if (rect == null)
				return null;
			DirectRect direct = rect.DirectRect;
			return new RefRectD(direct.Left, direct.Bottom, direct.Width, direct.Height);
		}
		/// <summary>
		/// Converts back by passing X, Y, Width and Height straight to SetRect; null maps to null.
		/// </summary>
		static XRect? ToXRect(RefRectD? rect)
		{
			if (rect == null)
				return null;
			XRect? result = new XRect();
			result.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
			return result;
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation")]
		[Description("Import Flash movie frames.")]
		public void Import(string? path)
		{
			string? text;
			// A non-null out text signals a load failure and is raised as a PDFException before
			// any frame is touched.
			SwfMovie movie = SwfMovie.FromFile(path, out text);
			if (text != null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(text);
			ImportMovie(movie);
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation")]
		[Description("Import Flash movie frames.")]
		public void Import(Stream? stream, string? url)
		{
			string text;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out text);
			if (text != null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(text);
			ImportMovie(movie);
		}

		void ImportMovie(SwfMovie? movie)
		{
			// Id -1 with no stream, target, rect or transform, so ImportFrame falls back to the
			// document's Rect and Transform and may take the fast FormXObject path.
			ImportFrames(movie, -1, ObjectType.FormXObject, null, null, null, null, SwfImportOptions.None);
		}

		void ImportFrames(SwfMovie? movie, int id, ObjectType objectType, StreamObject? stream, IndirectObject? target, XRect? rect, XTransform? transform, SwfImportOptions options)
		{
			// A fresh state per import, holding the render core built for this operation and
			// movie.
			SwfState state = new SwfState(this, movie);

			// The first pass proposes frame 1 along with the movie's frame count, rate and stage
			// bounds.
			ProcessingInfo? info = CreateProcessingInfo(ref state);

			// Makes sure parameters are applied only once, and only if at least one frame gets
			// past the cancel check.
			bool applied = false;
			while (true)
			{
				// Reset happens before the event, and ImportFrame resets again, so with
				// resetRegions set, region changes made by a handler do not reach the render.
				if (this.resetRegions)
				{
					RefRectD? stageBounds = state.GetMachine().StageBounds;
					this.backgroundRegion = ToXRect(stageBounds);
					this.clipRegion = ToXRect(stageBounds);
				}
				ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(null, info);
				this.OnProcessingObject(processing);

				// The loop exits only when FrameNumber has no value after the handlers have run.
				long? frame = info.FrameNumber;
				if (!frame.HasValue)
					break;
				// A cancelled pass imports nothing and raises no ProcessedObject, but the loop
				// still moves on to the next clone.
				if (!processing.Cancel)
				{
					if (!applied)
					{
						applied = true;
						this.parameters?.ApplyTo(state.GetMachine());
					}

					IndirectObject? result = null;

					frame = info.FrameNumber;
					// If the machine cannot reach the frame, result stays null and the processed
					// event reports failure.
					if (state.GotoFrame(frame.Value))
					{
						result = ImportFrame(ref state, info, id, objectType, stream, target, rect, transform, options);
					}

					var processed = new ProcessedObjectEventArgs(result, result != null);
					// The handler's Tag is carried over so the processed event can be matched to
					// its processing event.
					processed.Tag = processing?.Tag;
					this.OnProcessedObject(processed);
				}
				// Each pass continues from a clone of the previous info of type ImageFrame that
				// keeps the frame count.
				info = info.CloneForFrame(ProcessingSourceType.ImageFrame, null, info.FrameCount, false);
			}
		}

		/// <summary>
		/// Info sent with the first ProcessingObject event; position and size come from the
		/// machine's stage bounds, not from the document.
		/// </summary>
		ProcessingInfo CreateProcessingInfo(ref SwfState state)
		{
			ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			info.SetFrameNumber(1);

			SwfMovie movie = state.GetMovie();
			info.SetFrameCount(movie.FrameCount);
			info.SetFrameRate(movie.FrameRate.Float);

			RefRectD stageBounds = state.GetMachine().StageBounds;
			info.SetX(stageBounds.X);
			info.SetY(stageBounds.Y);
			info.SetWidth(stageBounds.Width);
			info.SetHeight(stageBounds.Height);

			return info;
		}

		/// <summary>
		/// Raises its own ProcessingObject and ProcessedObject pair for the frame, then renders it
		/// into the document; returns null when cancelled or when nothing was rendered.
		/// </summary>
		IndirectObject? ImportFrame(ref SwfState state, ProcessingInfo info, int id, ObjectType objectType, StreamObject? stream, IndirectObject? target, XRect? rect, XTransform? transform, SwfImportOptions options)
		{
			if (this.resetRegions)
			{
				RefRectD stageBounds = state.GetMachine().StageBounds;
				this.backgroundRegion = ToXRect(stageBounds);
				this.clipRegion = ToXRect(stageBounds);
			}

			IndirectObject? result = null;

			// A child info of type ImageFrame built from the loop's info, with handled cleared and
			// the frame's background color added.
			info = new ProcessingInfo(ProcessingSourceType.ImageFrame, info);
			info.SetHandled(false);
			info.SetBackgroundColor(XUtils.ToXColorString(state.GetBackgroundColor()));
			ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(null, info);
			this.OnProcessingObject(processing);
			if (!processing.Cancel)
			{
				Doc? document = this.Doc;
				// Document is checked only after the frame's event, so a handler can still supply
				// it.
				if (document == null)
					throw new NullReferenceException(am.W3Q);
				try
				{
					// The info is attached to the state only for the duration of the render; the
					// finally block detaches it even if Render throws.
					state.SetProcessingInfo(info);

					// With no rect given, both rect and transform come from the document,
					// replacing any transform passed in.
					if (rect == null)
					{
						rect = document.Rect;
						transform = document.Transform;
					}

					SwfPreRenderData preRender;
					preRender = default;

					MatrixD? matrix = null;
					//
					// Take advantage of fast mode if possible
					//
					if (stream == null && target == null && objectType == ObjectType.FormXObject)
					{
						// Fast mode needs a new FormXObject with no given stream or target, and
						// GetScale must succeed for the area's size; otherwise the frame renders
						// with rect and transform as they are.
						DirectRect area = rect.DirectRect;
						if (SwfUtils.GetScale(area.Width, area.Height, out double scaleX, out double scaleY))
						{
							if (transform == null)
							{
								// E.g. area at (50, 30) sized 200x100 with both scales 2 gives
								// matrix (0.5, 0, 0, 0.5, 50, 30), mapping the 400x200 scaled
								// drawing back onto the area.
								matrix = new MatrixD(1f / scaleX, 0, 0, 1f / scaleY, area.Left, area.Bottom);
							}
							else
							{
								// With a transform, its six elements are combined with the area
								// offset and inverse scale; a matrix that is not very invertible
								// cancels fast mode and keeps the original rect and transform.
								double[] elements = transform.Elements;
								matrix = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
								matrix.Translate(area.Left, area.Bottom);
								matrix.Scale(1 / scaleX, 1 / scaleY);
								if (!matrix.IsVeryInvertible)
									matrix = null;
							}
							if (matrix != null)
							{
								// The render then draws at scaled size from the origin with no
								// transform; preRender records the scale and the negated offset
								// for the render core.
								transform = null;
								rect = new XRect();
								rect.SetRect(0, 0, scaleX * area.Width, scaleY * area.Height);
								preRender.HasTransform = true;
								preRender.ScaleX = scaleX;
								preRender.ScaleY = scaleY;
								preRender.TranslateX = -area.Left;
								preRender.TranslateY = -area.Bottom;
							}
						}
					}
					// Regions are converted at each render, so the values reset above are the ones
					// used.
					result = state.Render(document, ToRefRect(this.backgroundRegion), ToRefRect(this.clipRegion), id, objectType, stream, target, rect, transform, options, ref preRender);

					if (result != null)
					{
						if (matrix != null)
						{
							// The fast-mode matrix is written into the new object's dictionary as
							// six numbers in the order 00, 01, 10, 11, 20, 21, only when the
							// render returned an object.
							ArrayAtom array = new ArrayAtom();
							array.Add(matrix.Matrix00);
							array.Add(matrix.Matrix01);
							array.Add(matrix.Matrix10);
							array.Add(matrix.Matrix11);
							array.Add(matrix.Matrix20);
							array.Add(matrix.Matrix21);
							((DictAtom)result.Atom)[am.W5Q] = array;
						}
					}
				}
				finally
				{
					state.SetProcessingInfo(null);
				}
				// Reports success for this frame without passing the object itself.
				var processed = new ProcessedObjectEventArgs(null, (result != null));
				processed.Tag = processing.Tag;
				this.OnProcessedObject(processed);
			}
			return result;
		}

		#endregion Methods

		[StructLayout(LayoutKind.Auto)]
		partial struct SwfState
		{
			/// <summary>
			/// Render core that drives the movie, calling back into the operation through
			/// OperationAdapter.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfRenderCore<ProcessingInfoAdapter, OperationAdapter> renderCore;
			/// <summary>
			/// Maps each target Doc to its SwfPdfRenderer.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] KeyValueList<Doc, SwfPdfRenderer> renderers;

			public SwfState(SwfImportOperation operation, SwfMovie movie)
			{
				this.renderCore = new SwfRenderCore<ProcessingInfoAdapter, OperationAdapter>(new OperationAdapter(operation), movie);
				this.renderers = new KeyValueList<Doc, SwfPdfRenderer>();
			}

			/// <summary>
			/// Exposes the operation's private settings and events to the render core; each Value
			/// member may only be read when the matching Has member is true, as it dereferences the
			/// nullable.
			/// </summary>
			internal struct OperationAdapter : IOperation<ProcessingInfoAdapter>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfImportOperation operation;

				public OperationAdapter(SwfImportOperation operation)
				{
					this.operation = operation;
				}

				public bool HasTimeout => operation.timeout != null;
				public TimeSpan TimeoutValue => operation.timeout!.Value;
				public bool HasContentScaleMode => operation.contentScaleMode != null;
				/// <summary>
				/// Enum values are cast directly, so ContentScaleMode and ContentAlign must share
				/// underlying numbers with SwfData's enums.
				/// </summary>
				public SwfData.ScaleMode ContentScaleModeValue => (SwfData.ScaleMode)operation.contentScaleMode!.Value;
				public bool HasContentAlign => operation.contentAlign != null;
				public SwfData.StageAlign ContentAlignValue => (SwfData.StageAlign)operation.contentAlign!.Value;
				public Argb? DefaultBackgroundColor => operation.defaultBackgroundColor;

				/// <summary>
				/// Returns false with all zeros when no region is set; unlike ToRefRect this
				/// reports the rectangle's top edge.
				/// </summary>
				public bool GetRegion(out double left, out double top, out double width, out double height)
				{
					if (operation.region == null)
					{
						left = 0f;
						top = 0f;
						width = 0f;
						height = 0f;
						return false;
					}
					var area = operation.region.DirectRect;
					left = area.Left;
					top = area.Top;
					width = area.Width;
					height = area.Height;
					return true;
				}
				public object? OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject? obj, ProcessingInfoAdapter adapter)
				{
					// The render core's object is looked up by ID in the operation's document; the
					// handler's Tag is returned so the core can hand it back to OnProcessedObject.
					ProcessingObjectEventArgs processingObjectEventArgs = new ProcessingObjectEventArgs(obj == null ? null : this.operation.Doc.ObjectSoup[obj.ID], adapter.info);
					this.operation.OnProcessingObject(processingObjectEventArgs);
					return processingObjectEventArgs.Tag;
				}
				public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject? obj, bool successful, object? tag)
				{
					ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(obj == null ? null : this.operation.Doc.ObjectSoup[obj.ID], successful);
					e.Tag = tag;
					this.operation.OnProcessedObject(e);
				}
				public ProcessingInfoAdapter NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType type, ProcessingInfoAdapter adapter)
				{
					// Chains a new info from the adapter's info when present, otherwise starts a
					// fresh one of the given type.
					return new ProcessingInfoAdapter(adapter.info == null ? new ProcessingInfo((ProcessingSourceType)type) : new ProcessingInfo((ProcessingSourceType)type, adapter.info));
				}
			}
			/// <summary>
			/// Lets the render core write position, size and background color into a
			/// ProcessingInfo; the setters dereference info, so callers must check IsNull first.
			/// </summary>
			internal struct ProcessingInfoAdapter : IProcessingInfo
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] public readonly ProcessingInfo? info;

				public ProcessingInfoAdapter(ProcessingInfo? info)
				{
					this.info = info;
				}
				public bool IsNull => info == null;
				public void SetX(double? value)
				{
					this.info!.SetX(value);
				}
				public void SetY(double? value)
				{
					this.info!.SetY(value);
				}
				public void SetWidth(double? value)
				{
					this.info!.SetWidth(value);
				}
				public void SetHeight(double? value)
				{
					this.info!.SetHeight(value);
				}
				public void SetBackgroundColor(string? value)
				{
					this.info!.SetBackgroundColor(value);
				}
			}
		}
	}

	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings")]
	[Description("Parameters for initializing the SWF machine.")]
	public sealed class SwfParameters
	{
		/// <summary>
		/// Width and height are kept as doubles but applied only when TryGetWithinPositiveInt32
		/// accepts them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? stageWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? stageHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ContentAlign? stageAlign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ContentScaleMode? stageScaleMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IEnumerable<KeyValuePair<string, object>>? flashVars;

		#region Constructors

		/// <summary>
		/// <see cref="SwfParameters"/> constructor.
		/// </summary>
		public SwfParameters()
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings")]
		[Description("The stage width in twips when the scale mode is NoScale.")]
		public double? StageWidth
		{
			get { return this.stageWidth; }
			set { this.stageWidth = value; }
		}
		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings")]
		[Description("The stage height in twips when the scale mode is NoScale.")]
		public double? StageHeight
		{
			get { return this.stageHeight; }
			set { this.stageHeight = value; }
		}
		/// <summary>
		/// The stage alignment.
		/// </summary>
		[Category("Settings")]
		[Description("The stage alignment.")]
		public ContentAlign? StageAlign
		{
			get { return this.stageAlign; }
			set { this.stageAlign = value; }
		}
		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[Category("Settings")]
		[Description("The stage scale mode.")]
		public ContentScaleMode? StageScaleMode
		{
			get { return this.stageScaleMode; }
			set { this.stageScaleMode = value; }
		}
		/// <summary>
		/// The Flash variables.
		/// </summary>
		[Category("Settings")]
		[Description("The Flash variables.")]
		public IEnumerable<KeyValuePair<string, object> >? FlashVars
		{
			get { return this.flashVars; }
			set { this.flashVars = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Called once from ImportFrames before the first frame is rendered; each setting is
		/// applied only when present, in the order width, height, alignment, scale mode, then Flash
		/// variables.
		/// </summary>
		internal void ApplyTo(SwfMachine? machine)
		{
			double value;
			if (SwfUtils.TryGetWithinPositiveInt32(this.stageWidth, out value))
				machine.SetStageNoScaleWidth(value);
			if (SwfUtils.TryGetWithinPositiveInt32(this.stageHeight, out value))
				machine.SetStageNoScaleHeight(value);
			if (this.stageAlign != null)
				machine.StageAlign = (SwfData.StageAlign)this.stageAlign.Value;
			if (this.stageScaleMode != null)
				machine.ScaleMode = (SwfData.ScaleMode)this.stageScaleMode.Value;
			if (this.flashVars != null)
				SwfUtils.ApplyFlashVars(machine, this.flashVars);
		}

		#endregion Methods
	}
}
