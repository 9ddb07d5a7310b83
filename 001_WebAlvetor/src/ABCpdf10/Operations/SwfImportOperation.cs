/*
 * Turns the frames of a Flash movie into PDF objects in a target Doc. Import loads a SwfMovie from
 * a file or stream and passes it to Render, which builds one Renderer and loops over frames,
 * raising processing and processed events around each one and applying Parameters once.
 * ImportFrame picks the target rectangle, may build a placement matrix, and asks the Renderer to
 * draw. The nested Ops struct exposes this operation's settings to the render core and routes its
 * object events back here, while FrameInfo wraps a ProcessingInfo for the core.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.FlashEngine;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Atoms;
using System.IO;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[Category("Component")]
	[Description("Operation to import frames in a Flash movie.")]
	public sealed partial class SwfImportOperation : Operation
	{
		/// <summary>
		/// ImportFrame throws if this is still null when a frame that was not cancelled is about to
		/// be rendered.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Doc doc;
		/// <summary>
		/// Null means no time-out; Ops.HasTimeout reports whether one was set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		TimeSpan? timeout;
		/// <summary>
		/// While resetRegions is true, the background and clip regions are replaced with the stage
		/// bounds before each frame, so values set by callers hold only when resetting is off.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect bgRegion;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect clipRegion;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool resetRegions;
		/// <summary>
		/// Read only by Ops.GetRegion, where null makes it report no region.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect region;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		ContentAlign? contentAlign;
		/// <summary>
		/// Null makes Ops.HasContentScaleMode report false; the constructor starts it at ExactFit.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		ContentScaleMode? contentScaleMode;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Argb? defaultBackgroundColor;
		/// <summary>
		/// Applied to the SWF machine once, just before the first frame that is not cancelled.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		SwfParameters props;

		/// <summary>
		/// SwfImportOperation constructor.
		/// </summary>
		[Category("Settings")]
		[Description("SwfImportOperation constructor.")]
		public SwfImportOperation()
		{
			resetRegions = true;
			contentScaleMode = WebAlvetor.ABCpdf10.ContentScaleMode.ExactFit;
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Only the reference fields are cleared; the nullable settings, Parameters and the
			// time-out keep their values.
			if (disposing)
			{
				doc = null;
				bgRegion = null;
				clipRegion = null;
				region = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[Category("Settings")]
		[Description("The target PDF Document.")]
		public Doc Doc
		{
			get
			{
				return doc;
			}
			set
			{
				doc = value;
			}
		}

		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[Category("Settings")]
		[Description("The time-out for script execution.")]
		public TimeSpan? Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}

		/// <summary>
		/// The background region.
		/// </summary>
		[Category("Settings")]
		[Description("The background region.")]
		public XRect BackgroundRegion
		{
			get
			{
				return bgRegion;
			}
			set
			{
				bgRegion = value;
			}
		}

		/// <summary>
		/// The clip region.
		/// </summary>
		[Category("Settings")]
		[Description("The clip region.")]
		public XRect ClipRegion
		{
			get
			{
				return clipRegion;
			}
			set
			{
				clipRegion = value;
			}
		}

		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to reset regions to frame bounds before importing a frame.")]
		public bool ResetRegions
		{
			get
			{
				return resetRegions;
			}
			set
			{
				resetRegions = value;
			}
		}

		/// <summary>
		/// The content alignment.
		/// </summary>
		[Category("Settings")]
		[Description("The content alignment.")]
		public ContentAlign? ContentAlign
		{
			get
			{
				return contentAlign;
			}
			set
			{
				contentAlign = value;
			}
		}

		/// <summary>
		/// The content scale mode.
		/// </summary>
		[Category("Settings")]
		[Description("The content scale mode.")]
		public ContentScaleMode? ContentScaleMode
		{
			get
			{
				return contentScaleMode;
			}
			set
			{
				contentScaleMode = value;
			}
		}

		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[Category("Settings")]
		[Description("The parameters for initializing the SWF machine.")]
		public SwfParameters Parameters
		{
			get
			{
				return props;
			}
			set
			{
				props = value;
			}
		}

		/// <summary>
		/// Null passes through. The RefRectD takes X from the left edge and Y from the bottom edge,
		/// so left 10, bottom 20, width 100, height 50 becomes (10, 20, 100, 50); the overload
		/// below reverses this through SetRect.
		/// </summary>
		static RefRectD ConvertRect(XRect rect)
		{
			if (rect == null)
			{
				return null;
			}
			DirectRect r = rect.DirectRect;
			return new RefRectD(r.Left, r.Bottom, r.Width, r.Height);
		}

		static XRect ConvertRect(RefRectD rect)
		{
			if (rect == null)
			{
				return null;
			}
			XRect xr = new XRect();
			xr.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
			return xr;
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation")]
		[Description("Import Flash movie frames.")]
		public void Import(String path)
		{
			// SwfMovie reports a load failure through the out string rather than by throwing, so a
			// non-null message becomes a PDFException before any rendering starts.
			String exception;
			SwfMovie movie = SwfMovie.FromFile(path, out exception);
			if (exception != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(exception);
			}
			Render(movie);
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation")]
		[Description("Import Flash movie frames.")]
		public void Import(Stream stream, String url)
		{
			String exception;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out exception);
			if (exception != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(exception);
			}
			Render(movie);
		}

		void Render(SwfMovie movie)
		{
			// With no target stream, object, rectangle or transform, ImportFrame falls back to the
			// document's Rect and Transform and may build a placement matrix; page is -1 and no
			// import options are set.
			Render(movie, -1, ObjectType.FormXObject, null, null, null, null, SwfImportOptions.None);
		}

		void Render(SwfMovie movie, int page, ObjectType type, StreamObject stream, IndirectObject obj, XRect r, XTransform xform, SwfImportOptions opts)
		{
			// One Renderer serves every frame; it is passed by ref so later calls act on this
			// value and not on copies of it.
			Renderer ops = new Renderer(this, movie);
			ProcessingInfo pi = GetImportInfo(ref ops);
			// Set on the first frame that is not cancelled, so Parameters reach the machine only
			// once.
			bool applied = false;
			for (;;)
			{
				if (resetRegions)
				{
					RefRectD bounds = ops.GetMachine().StageBounds;
					bgRegion = ConvertRect(bounds);
					clipRegion = ConvertRect(bounds);
				}
				// Handlers see the frame info before any object exists; they may cancel this frame
				// or attach a Tag, which is copied to the matching processed event.
				ProcessingObjectEventArgs poea = new ProcessingObjectEventArgs((IndirectObject)null, pi);
				OnProcessingObject(poea);
				// The loop ends only when the info carries no frame number; a cancelled frame
				// still moves on to the clone at the bottom.
				if (pi.FrameNumber == null)
				{
					break;
				}
				if (!poea.Cancel)
				{
					if (!applied)
					{
						applied = true;
						if (props != null)
						{
							props.ApplyTo(ops.GetMachine());
						}
					}
					IndirectObject io = null;
					// A frame that fails ValidateFrame is not rendered, but it still gets a
					// processed event that reports failure with a null object.
					if (ops.ValidateFrame(pi.FrameNumber.Value))
					{
						io = ImportFrame(ref ops, pi, page, type, stream, obj, r, xform, opts);
					}
					ProcessedObjectEventArgs pdea = new ProcessedObjectEventArgs(io, io != null);
					pdea.Tag = poea.Tag;
					OnProcessedObject(pdea);
				}
				pi = pi.CloneForFrame(ProcessingSourceType.ImageFrame, null, pi.FrameCount, false);
			}
		}

		/// <summary>
		/// Starts at frame 1, takes the frame count and rate from the movie, and takes position and
		/// size from the machine's stage bounds.
		/// </summary>
		ProcessingInfo GetImportInfo(ref Renderer ops)
		{
			ProcessingInfo pi = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			pi.SetFrameNumber(1);
			SwfMovie movie = ops.GetMovie();
			pi.SetFrameCount(movie.FrameCount);
			pi.SetFrameRate(movie.FrameRate.Float);
			RefRectD bounds = ops.GetMachine().StageBounds;
			pi.SetX(bounds.X);
			pi.SetY(bounds.Y);
			pi.SetWidth(bounds.Width);
			pi.SetHeight(bounds.Height);
			return pi;
		}

		IndirectObject ImportFrame(ref Renderer ops, ProcessingInfo pi, int page, ObjectType type, StreamObject stream, IndirectObject obj, XRect r, XTransform xform, SwfImportOptions opts)
		{
			if (resetRegions)
			{
				RefRectD rd = ops.GetMachine().StageBounds;
				bgRegion = ConvertRect(rd);
				clipRegion = ConvertRect(rd);
			}
			IndirectObject io = null;
			// Per-frame info of type ImageFrame, built from the caller's info. Handled starts
			// false, and the background colour is the renderer's, formatted as an XColor string.
			pi = new ProcessingInfo(ProcessingSourceType.ImageFrame, pi);
			pi.SetHandled(false);
			pi.SetBackgroundColor(XUtils.ToXColorString(ops.GetBackgroundColor()));
			ProcessingObjectEventArgs poea = new ProcessingObjectEventArgs((IndirectObject)null, pi);
			OnProcessingObject(poea);
			// If this is cancelled, rendering and the processed event are both skipped, and null
			// is returned.
			if (!poea.Cancel)
			{
				// Checked only after the handlers could cancel, so a cancelled frame needs no Doc.
				if (doc == null)
				{
					throw new NullReferenceException(am.bkj(1512986194));
				}
				try
				{
					// The info stays attached only while the frame renders; the finally block
					// detaches it even if rendering throws.
					ops.SetProcessingInfo(pi);
					// With no rectangle given, both the rectangle and the transform come from the
					// document, replacing any transform passed in.
					if (r == null)
					{
						r = doc.Rect;
						xform = doc.Transform;
					}
					SwfPreRenderData rde = default(SwfPreRenderData);
					MatrixD m = null;
					// A placement matrix is considered only when the target is a FormXObject and
					// no stream or indirect object was passed.
					if (stream == null && obj == null && type == ObjectType.FormXObject)
					{
						double scaleX;
						double scaleY;
						DirectRect targetRect = r.DirectRect;
						// When GetScale yields factors, the frame is drawn into a scaled box at
						// the origin, and m maps that box back onto the target. For example, a 300
						// x 150 target at left 100, bottom 200, with scale 2 and 2 and no
						// transform, gives a 600 x 300 box and m = (0.5, 0, 0, 0.5, 100, 200).
						if (SwfUtils.GetScale(targetRect.Width, targetRect.Height, out scaleX, out scaleY))
						{
							if (xform == null)
							{
								m = new MatrixD(1.0 / scaleX, 0.0, 0.0, 1.0 / scaleY, targetRect.Left, targetRect.Bottom);
							}
							else
							{
								// With a transform, m starts from its six elements, and then the
								// translation and inverse scale are applied. A result that is not
								// very invertible is dropped, so the frame keeps the original
								// rectangle and transform.
								double[] elements = xform.Elements;
								m = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
								m.Translate(targetRect.Left, targetRect.Bottom);
								m.Scale(1.0 / scaleX, 1.0 / scaleY);
								if (!m.IsVeryInvertible)
								{
									m = null;
								}
							}
							if (m != null)
							{
								// The transform now lives in m, so it is cleared. rde carries the
								// scale and the offset that moves the target's lower-left corner
								// to the origin.
								xform = null;
								r = new XRect();
								r.SetRect(0.0, 0.0, targetRect.Width * scaleX, targetRect.Height * scaleY);
								rde.HasTransform = true;
								rde.ScaleX = scaleX;
								rde.ScaleY = scaleY;
								rde.TranslateX = -targetRect.Left;
								rde.TranslateY = -targetRect.Bottom;
							}
						}
					}
					// Regions are converted back to RefRectD for each frame; null regions stay
					// null.
					io = ops.RenderFrame(doc, ConvertRect(bgRegion), ConvertRect(clipRegion), page, type, stream, obj, r, xform, opts, ref rde);
					// The matrix is stored only when rendering produced an object and a matrix was
					// built; its six entries are written row by row.
					if (io != null && m != null)
					{
						ArrayAtom cm = new ArrayAtom();
						cm.Add(m.Matrix00);
						cm.Add(m.Matrix01);
						cm.Add(m.Matrix10);
						cm.Add(m.Matrix11);
						cm.Add(m.Matrix20);
						cm.Add(m.Matrix21);
						((DictAtom)io.Atom)[am.bkj(1512977176)] = cm;
					}
				}
				finally
				{
					ops.SetProcessingInfo(null);
				}
				ProcessedObjectEventArgs pdea = new ProcessedObjectEventArgs(null, io != null);
				pdea.Tag = poea.Tag;
				OnProcessedObject(pdea);
			}
			return io;
		}

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		partial struct Renderer
		{
			/// <summary>
			/// Per-import render state: the core drives the movie through the Ops callbacks and
			/// FrameInfo records, and renderers is a list of SwfPdfRenderer keyed by Doc, created
			/// empty.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			SwfRenderCore<FrameInfo, Ops> core;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			KeyValueList<Doc, SwfPdfRenderer> renderers;

			public Renderer(SwfImportOperation owner, SwfMovie movie)
			{
				core = new SwfRenderCore<FrameInfo, Ops>(new Ops(owner), movie);
				renderers = new KeyValueList<Doc, SwfPdfRenderer>();
			}

			/// <summary>
			/// Holds only the owner reference, so every copy of this struct reads the owner's
			/// current fields.
			/// </summary>
			internal struct Ops : IOperation<FrameInfo>
			{
				[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
				SwfImportOperation owner;
				public Ops(SwfImportOperation owner)
				{
					this.owner = owner;
				}

				public bool HasTimeout
				{
					get
					{
						return owner.timeout.HasValue;
					}
				}

				/// <summary>
				/// Reading this when HasTimeout is false throws InvalidOperationException, as
				/// Nullable.Value does.
				/// </summary>
				public TimeSpan TimeoutValue
				{
					get
					{
						return owner.timeout.Value;
					}
				}

				public bool HasContentScaleMode
				{
					get
					{
						return owner.contentScaleMode.HasValue;
					}
				}

				/// <summary>
				/// The cast maps by numeric value, so the two scale mode enums must keep matching
				/// values; the alignment cast below depends on the same rule.
				/// </summary>
				public SwfData.ScaleMode ContentScaleModeValue
				{
					get
					{
						return (SwfData.ScaleMode) owner.contentScaleMode.Value;
					}
				}

				public bool HasContentAlign
				{
					get
					{
						return owner.contentAlign.HasValue;
					}
				}

				public SwfData.StageAlign ContentAlignValue
				{
					get
					{
						return (SwfData.StageAlign) owner.contentAlign.Value;
					}
				}

				public Argb? DefaultBackgroundColor
				{
					get
					{
						return owner.defaultBackgroundColor;
					}
				}

				/// <summary>
				/// Reports the region as left, top, width and height, using the top edge where
				/// ConvertRect uses the bottom. With no region it returns false with all four set
				/// to zero.
				/// </summary>
				public bool GetRegion(out double left, out double top, out double width, out double height)
				{
					if (owner.region == null)
					{
						left = 0;
						top = 0;
						width = 0;
						height = 0;
						return false;
					}
					DirectRect r = owner.region.DirectRect;
					left = r.Left;
					top = r.Top;
					width = r.Width;
					height = r.Height;
					return true;
				}

				/// <summary>
				/// Maps the core's object to the owner document's object with the same ID, so
				/// owner.Doc must be set whenever io is not null. It returns the handler's Tag,
				/// which OnProcessedObject below copies onto the processed event.
				/// </summary>
				public object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject io, FrameInfo i)
				{
					ProcessingObjectEventArgs poea = new ProcessingObjectEventArgs(
						io == null ? null : owner.Doc.ObjectSoup[io.ID],
						i.Info
					);
					owner.OnProcessingObject(poea);
					return poea.Tag;
				}

				public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject io, bool success, object tag)
				{
					ProcessedObjectEventArgs pdea = new ProcessedObjectEventArgs(
						io == null ? null : owner.Doc.ObjectSoup[io.ID],
						success
					);
					pdea.Tag = tag;
					owner.OnProcessedObject(pdea);
				}

				/// <summary>
				/// Builds on the previous info when there is one and otherwise starts fresh; the
				/// source type is cast across namespaces by numeric value.
				/// </summary>
				public FrameInfo NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType sourceType, FrameInfo from)
				{
					return new FrameInfo(
						from.Info == null 
						? new ProcessingInfo((ProcessingSourceType) sourceType) 
						: new ProcessingInfo((ProcessingSourceType) sourceType, from.Info)
					);
				}
			}

			/// <summary>
			/// IsNull reports a missing info; each setter forwards to Info and throws
			/// NullReferenceException when Info is null.
			/// </summary>
			internal struct FrameInfo : IProcessingInfo
			{
				[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
				public readonly ProcessingInfo Info;
				public FrameInfo(ProcessingInfo info)
				{
					Info = info;
				}

				public bool IsNull
				{
					get
					{
						return Info == null;
					}
				}

				public void SetX(double? value)
				{
					Info.SetX(value);
				}

				public void SetY(double? value)
				{
					Info.SetY(value);
				}

				public void SetWidth(double? value)
				{
					Info.SetWidth(value);
				}

				public void SetHeight(double? value)
				{
					Info.SetHeight(value);
				}

				public void SetBackgroundColor(String value)
				{
					Info.SetBackgroundColor(value);
				}
			}
		}
	}
}
