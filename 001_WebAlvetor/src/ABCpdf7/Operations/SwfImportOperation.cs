/*
 * Imports the frames of a Flash movie into a target PDF document, one frame at a time. Import
 * loads the movie from a file or a stream and hands it to a loop that raises ProcessingObject
 * before each frame. Handlers pick or cancel the frame through the shared ProcessingInfo, and the
 * loop then moves the player to that frame and renders it through ImportFrame. The nested
 * Callbacks struct reads settings such as regions, scale mode, alignment, time-out and background
 * color back for the render core, and forwards the core's events to the same ProcessingObject and
 * ProcessedObject events. The render state is a struct passed by ref so that every step works on
 * one shared copy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[Category("Component"), Description("Operation to import frames in a Flash movie.")]
	public sealed partial class SwfImportOperation : Operation {
	
		/// <summary>
		/// SwfImportOperation constructor.
		/// </summary>
		[Category("Settings"), Description("SwfImportOperation constructor.")]
		public SwfImportOperation() : base() {
			// By default the regions are reset to the stage bounds for each frame, and content is
			// stretched to fit unless another scale mode is set.
			mResetRegions = true;
			mContentScaleMode = WebAlvetor.ABCpdf7.ContentScaleMode.ExactFit;
		}
		
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// References are dropped only on explicit disposal.
			if (disposing) {
				mDoc = null;
				mBackgroundRegion = null;
				mClipRegion = null;
				mRegion = null;
			}
			base.Dispose (disposing);
		}
		
		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[Category("Settings"), Description("The target PDF Document.")]
		public Doc Doc { get { return mDoc; } set { mDoc = value; } }
		
		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[Category("Settings"), Description("The time-out for script execution.")]
		public TimeSpan? Timeout { get { return mTimeout; } set { mTimeout = value; } }
		
		/// <summary>
		/// The background region.
		/// </summary>
		[Category("Settings"), Description("The background region.")]
		public XRect BackgroundRegion { get { return mBackgroundRegion; } set { mBackgroundRegion = value; } }
		
		/// <summary>
		/// The clip region.
		/// </summary>
		[Category("Settings"), Description("The clip region.")]
		public XRect ClipRegion { get { return mClipRegion; } set { mClipRegion = value; } }
		
		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[Category("Settings"), Description("Whether to reset regions to frame bounds before importing a frame.")]
		public bool ResetRegions { get { return mResetRegions; } set { mResetRegions = value; } }
		
		/// <summary>
		/// The content alignment.
		/// </summary>
		[Category("Settings"), Description("The content alignment.")]
		public ContentAlign? ContentAlign { get { return mContentAlign; } set { mContentAlign = value; } }
		
		/// <summary>
		/// The content scale mode.
		/// </summary>
		[Category("Settings"), Description("The content scale mode.")]
		public ContentScaleMode? ContentScaleMode { get { return mContentScaleMode; } set { mContentScaleMode = value; } }
		
		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[Category("Settings"), Description("The parameters for initializing the SWF machine.")]
		public SwfParameters Parameters { get { return mParameters; } set { mParameters = value; } }
		
		/// <summary>
		/// Builds the RefRectD from left, bottom, width and height, so its origin is the
		/// bottom-left corner; null maps to null so that an unset region stays unset.
		/// </summary>
		private static RefRectD ToRefRect(XRect xr) {
			if (xr == null) {
				return null;
			}
			var xrDirect = xr.DirectRect;
			return new RefRectD(xrDirect.Left, xrDirect.Bottom, xrDirect.Width, xrDirect.Height);
		}
		
		/// <summary>
		/// The inverse of ToRefRect: X and Y become the origin passed to SetRect, and null stays
		/// null.
		/// </summary>
		private static XRect ToXRect(RefRectD rrd) {
			if (rrd == null) {
				return null;
			}
			var xr = new XRect();
			xr.SetRect(rrd.X, rrd.Y, rrd.Width, rrd.Height);
			return xr;
		}
		
		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation"), Description("Import Flash movie frames.")]
		public void Import(string path) {
			string message;
			SwfMovie movie = SwfMovie.FromFile(path, out message);
			// Any message from the loader counts as failure, even if a movie object was returned,
			// and nothing is imported.
			if (message != null) {
				throw PDFException.Create(message);
			}
			ImportMovie(movie);
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		[Category("Operation"), Description("Import Flash movie frames.")]
		public void Import(System.IO.Stream stream, string url) {
			string message;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out message);
			if (message != null) {
				throw PDFException.Create(message);
			}
			ImportMovie(movie);
		}

		private void ImportMovie(SwfMovie _swf) {
			// Whole-frame imports use index -1, a Form XObject result and no given stream, target
			// object, rectangle or transform, so ImportFrame falls back to the document's own
			// rectangle and transform.
			ImportMovie(_swf, -1, ObjectType.FormXObject, null, null, null, null, SwfImportOptions.None);
		}
		
		private void ImportMovie(SwfMovie _swf, int _q, ObjectType _r, StreamObject _s, IndirectObject _t, XRect _u, XTransform _v, SwfImportOptions _w) {
			ProcessingInfo info;
			ProcessingObjectEventArgs e;
			IndirectObject obj;
			var operation = new SwfRenderState(this, _swf);
			info = CreateProcessingInfo(ref operation);
			bool welcome = false;
			// The loop has no fixed count: it ends only when the info's frame number is null after
			// the ProcessingObject event, so handlers steer which frame comes next.
			while (true) {
				// Regions are set to the stage bounds before the event, so handlers see these
				// defaults for the frame and may change them.
				if (mResetRegions) {
					RefRectD sb = operation.GetPlayer().StageBounds;
					mBackgroundRegion = ToXRect(sb);
					mClipRegion = ToXRect(sb);
				}
				e  = new ProcessingObjectEventArgs(null, info);
				OnProcessingObject(e);
				if (info.FrameNumber == null) { break; }
				// A cancelled frame raises no ProcessedObject event here, but the loop still moves
				// on to the next info.
				if (!e.Cancel) {
					// SWF parameters are applied to the player once, just before the first frame
					// that is not cancelled.
					if (!welcome) {
						welcome = true;
						if (mParameters != null) {
							mParameters.ApplyTo(operation.GetPlayer());
						}
					}
					obj = null;
					// If the player cannot reach the frame, obj stays null and the ProcessedObject
					// event reports that nothing was processed.
					if (operation.GotoFrame(info.FrameNumber.Value)) {
						obj = ImportFrame(ref operation, info, _q, _r, _s, _t, _u, _v, _w);
					}
					ProcessedObjectEventArgs e2 = new ProcessedObjectEventArgs(obj, (obj != null));
					// The Tag that a handler set during ProcessingObject is handed back in
					// ProcessedObject, so the handler can pair the two events.
					e2.Tag = e.Tag;
					OnProcessedObject(e2);
				}
				info = info.CloneForFrame(ProcessingSourceType.ImageFrame, null, info.FrameCount, false);
			}
		}
		
		private ProcessingInfo CreateProcessingInfo(ref SwfRenderState _sro) {
			ProcessingInfo info;
			// Starts at frame 1 and carries the movie's frame count and rate, with the stage
			// bounds as position and size.
			info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			info.SetFrameNumber(1);
			SwfMovie swf = _sro.GetMovie();
			info.SetFrameCount(swf.FrameCount);
			info.SetFrameRate(swf.FrameRate.Float);
			RefRectD stageBounds = _sro.GetPlayer().StageBounds;
			info.SetX(stageBounds.X);
			info.SetY(stageBounds.Y);
			info.SetWidth(stageBounds.Width);
			info.SetHeight(stageBounds.Height);
			return info;
		}

		private IndirectObject ImportFrame(ref SwfRenderState _sro, ProcessingInfo _sx, int _q, ObjectType _r, StreamObject _s, IndirectObject _t, XRect _u, XTransform _v, SwfImportOptions _w) {
			// With ResetRegions on, this overwrites any region a handler set during the loop's
			// event, so the regions match the stage bounds again before this frame's own event.
			if (mResetRegions) {
				RefRectD sb = _sro.GetPlayer().StageBounds;
				mBackgroundRegion = ToXRect(sb);
				mClipRegion = ToXRect(sb);
			}
			IndirectObject result = null;
			// Handlers of this frame's ProcessingObject see an ImageFrame info derived from the
			// movie info, marked as not yet handled and carrying the frame's background color.
			_sx = new ProcessingInfo(ProcessingSourceType.ImageFrame, _sx);
			_sx.SetHandled(false);
			_sx.SetBackgroundColor(XUtils.ToXColorString(_sro.GetBackgroundColor()));
			ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(null, _sx);
			OnProcessingObject(e);
			// Cancelling here returns null without rendering and without a ProcessedObject event
			// from this method.
			if (!e.Cancel) {
				if (mDoc == null) { throw new NullReferenceException(am.bkj(1512986194)); }
				try {
					// Handing the info to the render state lets the core's callbacks report
					// against this frame; the finally block clears it even when rendering throws.
					_sro.SetProcessingInfo(_sx);
					// Both rectangle and transform come from the document only when no rectangle
					// is given; a given rectangle keeps the given transform, even when that
					// transform is null.
					if (_u == null) {
						_u = mDoc.Rect;
						_v = mDoc.Transform;
					}
					SwfPreRenderData preRenderData = new SwfPreRenderData();
					MatrixD displayMatrix = null;
					// If we're about to render SWF then throw a transform into the mix.
					// We then go on and adjust transform to pull the prepared data back into target space.
					if (_s == null && _t == null && _r == ObjectType.FormXObject) {
						var direct = _u.DirectRect;
						double scaleX, scaleY;
						// Example: a 200 by 100 rectangle at left 50 and bottom 40, with both
						// scale factors at 2, is rendered into a 400 by 200 rectangle at the
						// origin. The display matrix (0.5, 0, 0, 0.5, 50, 40) then maps (400, 200)
						// to (250, 140), the original top-right corner.
						if (SwfUtils.GetScale(direct.Width, direct.Height, out scaleX, out scaleY)) {
							if (_v == null) {
								displayMatrix = new MatrixD(1.0 / scaleX, 0.0, 0.0, 1.0 / scaleY, direct.Left, direct.Bottom);
							} else {
								// With a caller transform, the translation and the inverse scale
								// are appended to it; if the result is not well invertible,
								// prescaling is dropped and the frame renders with the original
								// rectangle and transform.
								var elements = _v.Elements;
								displayMatrix = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
								displayMatrix.Translate(direct.Left, direct.Bottom);
								displayMatrix.Scale(1.0 / scaleX, 1.0 / scaleY);
								if (!displayMatrix.IsVeryInvertible) {
									displayMatrix = null;
								}
							}
							if (displayMatrix != null) {
								// The transform now lives in the display matrix, so the render
								// itself gets no transform and a rectangle at the origin enlarged
								// by the scale factors.
								_v = null;
								_u = new XRect();
								_u.SetRect(0, 0, scaleX * direct.Width, scaleY * direct.Height);
								// The pre-render data tells the renderer to shift content by minus
								// left and minus bottom and to scale it, which is the inverse of
								// the display matrix.
								preRenderData.HasTransform = true;
								preRenderData.ScaleX = scaleX;
								preRenderData.ScaleY = scaleY;
								preRenderData.TranslateX = -direct.Left;
								preRenderData.TranslateY = -direct.Bottom;
							}
						}
					}
					// Regions are passed as bottom-left based RefRectD values, and null regions
					// stay null.
					result = _sro.Render(mDoc, ToRefRect(mBackgroundRegion), ToRefRect(mClipRegion), _q, _r, _s, _t, _u, _v, _w, ref preRenderData);
					// Undo the appended adjusting transform.
					if (result != null && displayMatrix != null) {
						// The six display matrix entries are stored in the result's dictionary, so
						// the stored form carries the mapping from the enlarged render back to the
						// target rectangle.
						var transformAtom = new ArrayAtom();
						transformAtom.Add(displayMatrix.Matrix00);
						transformAtom.Add(displayMatrix.Matrix01);
						transformAtom.Add(displayMatrix.Matrix10);
						transformAtom.Add(displayMatrix.Matrix11);
						transformAtom.Add(displayMatrix.Matrix20);
						transformAtom.Add(displayMatrix.Matrix21);
						var matrixKey = am.bkj(1512977176);
						((DictAtom)(object) result.Atom)[matrixKey] = transformAtom;
					}
				} finally {
					_sro.SetProcessingInfo(null);
				}
				// The event reports only whether a result exists; its object argument is null even
				// on success.
				ProcessedObjectEventArgs e2 = new ProcessedObjectEventArgs(null, (result != null));
				e2.Tag = e.Tag;
				OnProcessedObject(e2);
			}
			return result;
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		/// <summary>
		/// Null means no script time-out, which Callbacks reports through HasTimeout.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TimeSpan? mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mBackgroundRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mClipRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mResetRegions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mRegion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentAlign? mContentAlign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentScaleMode? mContentScaleMode;
		/// <summary>
		/// Read only through Callbacks, which hands it to the render core as the default background
		/// color.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Argb? mDefaultBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfParameters mParameters;
		
		[StructLayout(LayoutKind.Auto)]
		private partial struct SwfRenderState {
			
			/// <summary>
			/// Wraps the movie in a render core whose callbacks point back at this operation, plus
			/// an empty list of renderers keyed by document.
			/// </summary>
			public SwfRenderState(SwfImportOperation _sw, SwfMovie _swf) {
				mCore = new SwfRenderCore<InfoHolder, Callbacks>(new Callbacks(_sw), _swf);
				mRenderers = new KeyValueList<Doc, SwfPdfRenderer>();
			}
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfRenderCore<InfoHolder, Callbacks> mCore;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private KeyValueList<Doc, SwfPdfRenderer> mRenderers;
			
			/// <summary>
			/// Bridges the render core to the operation's settings and events. Each Value property
			/// reads the nullable field's Value, so it is valid only when the matching Has property
			/// is true. The enum casts convert by numeric value.
			/// </summary>
			internal struct Callbacks : IOperation<InfoHolder> {
				
				public Callbacks(SwfImportOperation _sw) {
					mOperation = _sw;
				}
				
				public bool HasTimeout { get { return mOperation.mTimeout != null; } }
				
				public TimeSpan TimeoutValue { get { return mOperation.mTimeout.Value; } }
				
				public bool HasContentScaleMode { get { return mOperation.mContentScaleMode != null; } }
				
				public SwfData.ScaleMode ContentScaleModeValue { get { return (SwfData.ScaleMode) mOperation.mContentScaleMode.Value; } }
				
				public bool HasContentAlign { get { return mOperation.mContentAlign != null; } }
				
				public SwfData.StageAlign ContentAlignValue { get { return (SwfData.StageAlign) mOperation.mContentAlign.Value; } }
				
				public Argb? DefaultBackgroundColor { get { return mOperation.mDefaultBackgroundColor; } }
				
				/// <summary>
				/// Reports the region as left, top, width and height; with no region every output
				/// is zero and the result is false.
				/// </summary>
				public bool GetRegion(out double _l, out double _t, out double _w, out double _h) {
					if (mOperation.mRegion == null) {
						_l = 0;
						_t = 0;
						_w = 0;
						_h = 0;
						return false;
					}
					var region = mOperation.mRegion.DirectRect;
					_l = region.Left;
					_t = region.Top;
					_w = region.Width;
					_h = region.Height;
					return true;
				}
				
				/// <summary>
				/// Objects from the core are mapped to objects of the operation's document by ID;
				/// the returned Tag lets the core pass it back to OnProcessedObject for the same
				/// object.
				/// </summary>
				public object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject _indObj, InfoHolder _proInfo) {
					ProcessingObjectEventArgs e = new ProcessingObjectEventArgs((_indObj != null) ? mOperation.Doc.ObjectSoup[_indObj.ID] : null, _proInfo.Info);
					mOperation.OnProcessingObject(e);
					return e.Tag;
				}

				public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject _indObj, bool _pro, object _tag) {
					ProcessedObjectEventArgs e2 = new ProcessedObjectEventArgs((_indObj != null) ? mOperation.Doc.ObjectSoup[_indObj.ID] : null, _pro);
					e2.Tag = _tag;
					mOperation.OnProcessedObject(e2);
				}

				/// <summary>
				/// A new info derives from the parent's info when there is one and otherwise starts
				/// fresh; the source type is cast by numeric value.
				/// </summary>
				public InfoHolder NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType _pst, InfoHolder _proInfo) {
					return new InfoHolder((_proInfo.Info == null) ? new ProcessingInfo((ProcessingSourceType) _pst) : new ProcessingInfo((ProcessingSourceType) _pst, _proInfo.Info));
				}
				
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private SwfImportOperation mOperation;
			}
			
			/// <summary>
			/// Lets the core fill in position, size and background color on a ProcessingInfo. The
			/// setters call straight through to Info, so they throw NullReferenceException on a
			/// holder whose IsNull is true.
			/// </summary>
			internal struct InfoHolder : IProcessingInfo {

				public InfoHolder(ProcessingInfo _proInfo) {
					Info = _proInfo;
				}
				
				public bool IsNull { get { return Info == null; } }

				public void SetX(double? _value) { Info.SetX(_value); }

				public void SetY(double? _value) { Info.SetY(_value); }

				public void SetWidth(double? _value) { Info.SetWidth(_value); }

				public void SetHeight(double? _value) { Info.SetHeight(_value); }

				public void SetBackgroundColor(string _value) { Info.SetBackgroundColor(_value); }

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public readonly ProcessingInfo Info;
			}
		}
	}
}
