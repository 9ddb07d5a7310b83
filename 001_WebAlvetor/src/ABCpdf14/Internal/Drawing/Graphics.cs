/*
 * Records vector drawing, text and images as content operators in a Content buffer attached to a
 * Canvas, behind the IGraphics<FontCore> interface. Two states are kept apart: _gstate holds what
 * the caller asked for (transform, page unit and scale, clip, rendering hints), while _pstate plus
 * the _pstack of saved states hold what has already been written. Each drawing call goes through
 * the Fill overloads, GdipSetMatrixClip and TransformState, which write only the differences,
 * opening or closing save/restore containers as needed. Geometry is then streamed through
 * WriteMulti into the PathAdorner. Flush moves the buffered operators to the canvas. Only one
 * Graphics may be attached to a canvas: the constructor attaches it and Dispose detaches it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	internal sealed partial class Graphics : IGraphics<FontCore>, IDisposable {
		//Strongly Private
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] readonly Canvas					_c;
		/// <summary>
		/// Buffer of operators produced since the last flush. Flush writes it to the canvas and
		/// clears it, and its DrawCount decides whether there is anything to write.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Content							_pc;
		/// <summary>
		/// Text writer bound to the canvas and _pc. It is created by the first DrawString call and
		/// disposed in Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Canvas.StreamWrite				_sw;
		/// <summary>
		/// When not NaN, y values are flipped as _yConv - y - 0.5. NaN means no flip, and only then
		/// is _yOrigin read from the canvas.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double							_yConv;
		/// <summary>
		/// Canvas origin offset. While either origin is non-zero, it is appended to _workMatrix as
		/// a final translation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double							_xOrigin;
        /// <summary>
        /// Stays at its previous value whenever _yConv is a number, because CanvasChanged reads it
        /// only in the unflipped case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double                            _yOrigin;
        /// <summary>
        /// Resolution used by the Pixel and Display page units. A canvas value of zero or less
        /// falls back to 72, so those units then map one to one onto points.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double							_dpiX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double							_dpiY;
		/// <summary>
		/// Saved emitted states, one per BeginContainer, each holding a member reference. The list
		/// is created on the first save.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<ContentState>				_pstack;
		/// <summary>
		/// State already written to the content: clip, matrix, colours, alphas and stroke style. It
		/// is null once disposed or handed to another Graphics, which is what the disposed checks
		/// test.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ContentState						_pstate;
		/// <summary>
		/// State requested by the caller. Drawing calls compare it with _pstate and write only the
		/// differences.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] GraphicsState						_gstate;
		/// <summary>
		/// Cache that goes with the clip region in _gstate. It is passed to every operation on that
		/// region and refreshed when the clip object is replaced.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] RegionV.Cache						_regionCache;
		/// <summary>
		/// While _rootMatrixDirty is false, this is the transform still to be concatenated onto the
		/// emitted matrix to reach _workMatrix. The pre-multiplying transform calls keep it up to
		/// date.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] MatrixV							_rootMatrix;
		/// <summary>
		/// Set when _rootMatrix can no longer be kept in step cheaply. TransformState then derives
		/// the needed concatenation from the emitted and saved states instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool								_rootMatrixDirty;
		/// <summary>
		/// Complete mapping from world to canvas units: _gstate.Transform, then the page scale,
		/// then the origin translation. MatrixChanged rebuilds it in that order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] MatrixV							_workMatrix;
		/// <summary>
		/// Adorner chosen by the last pen setup, used for caps that a single line cap operator
		/// cannot express. Null selects the content's default adorner.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PathAdorner						_adorner;

		//Constructors
		public Graphics(Canvas canvas) {
			// A second Graphics cannot be attached while one is still attached to the canvas.
			if (canvas._g != null)
				throw new Exception(/*Cannot change Graphics while Canvas has a Graphics instance attached.*/am.GetString("ex.graphicsError"));
			_c = canvas;
			_pc = new Content();
			_gstate = new GraphicsState();
			// Origin, resolution and hints must be read before the work matrix is built from them
			// below.
			CanvasChanged();
			_workMatrix.Init();
			// The page scale goes onto the diagonal. With PageUnit Inch and PageScale 1, M00 and
			// M11 both become 72.
			GdipGetPageScale(out _workMatrix.M00, out _workMatrix.M11);
			if (!Use_yOrigin)
				_workMatrix.PostTranslate(_xOrigin, _yOrigin);
			// When no attached Graphics hands over its state, drawing starts from a fresh emitted
			// state. The root matrix is then the whole work matrix, because nothing has been
			// concatenated yet.
			if (canvas._g == null || !canvas._g.Flush(FlushIntentionT.Flush, this)) {
				_pstate = new ContentState();
				_rootMatrix	= _workMatrix;
			}
			else if (_pstate.Matrix.IsIdentity)
				_rootMatrix	= _workMatrix;
			else
				_rootMatrixDirty = true;
			// Attaching last means Dispose detaches only while the canvas still points at this
			// instance.
			canvas._g = this;
		}
		
		//Accessors
		public Content					Content										{ get { return _pc; } }
		/// <summary>
		/// The adorner set up for the current pen, or the content's default when the pen needed
		/// none.
		/// </summary>
		public PathAdorner              PathAdorner                                 { get { return _adorner != null ? _adorner : _pc.DefaultAdorner; } }

		
		//Methods
		internal void					CanvasChanged				                () {
			// Copies the canvas coordinate settings and hints. It does not rebuild _workMatrix,
			// which keeps the values built from the earlier origin and resolution.
			_yConv = _c.YConversion;
			_xOrigin = _c.OriginX;
			if (double.IsNaN(_yConv))
				_yOrigin = _c.OriginY;
			_dpiX = _c.HorzRes;
			if (_dpiX <= 0.0 || ExMath.DoubleIsZeroRelativeToOne(_dpiX))
				_dpiX = 72.0;
			_dpiY = _c.VertRes;
			if (_dpiY <= 0.0 || ExMath.DoubleIsZeroRelativeToOne(_dpiY))
				_dpiY = 72.0;
			_gstate.Interpolation = _c.InterpolationMode;
			_gstate.Smoothing = _c.SmoothingMode;
			_gstate.TextRendering = _c.TextRenderingHint;
		}
		
		/// <summary>
		/// Order matters here. The text writer is closed first, then pending content is written,
		/// the canvas is detached, and the remaining states are released. After this, _pstate is
		/// null, so drawing calls and Flush without a target throw ObjectDisposedException.
		/// </summary>
		public void						Dispose						() {
			//Flush any state on exit.
			if (_sw != null)
				_sw.Dispose();
			// Complete ends every open container before writing, so the saves and restores in the
			// written content balance.
			if (_pstate != null)
				Flush(FlushIntentionT.Complete);
			if (_c != null && _c._g == this)
				_c._g = null;
			// Containers still open at this point, for example when nothing was drawn and Flush
			// returned early, are popped here so their member references are released.
			if (_pstack != null)
				EndContainers(_pstack.Count);
			if (_pstate != null) {
				_pstate.DecMemberRef();
				_pstate = null;
			}
			_gstate.DecMemberRef(); _gstate = null;
		}
		
		public double					DpiX						{ get { return _dpiX; } }
		public double					DpiY						{ get { return _dpiY; } }
		
		public GraphicsUnitT			PageUnit					{
			get {
				// Returns the requested unit. The effect of the unit on coordinates comes from
				// GdipGetPageScale.
				return _gstate.PageUnit;
			}
			set {
				// World is refused because the page unit must name a physical or device unit that
				// GdipGetPageScale can convert to points.
				if (value == GraphicsUnitT.World) //Can't be World
					throw new InvalidEnumArgumentException(/*Invalid GraphicsUnitT value.*/am.GetString("ex.badEnum"));
				if (_gstate.PageUnit != value) {
					// A different unit changes the page scale inside _workMatrix, so the root can
					// no longer be tracked incrementally and the work matrix is rebuilt.
					_gstate.PageUnit = value;
					_rootMatrixDirty = true;
					MatrixChanged();
				}
			}
		}
		
		public double					PageScale					{
			get {
				return _gstate.PageScale;
			}
			set {
				// Rejects any value that GdipMath.IsPositive does not accept.
				if (!GdipMath.IsPositive(value))
					throw new ArgumentException();
				if (_gstate.PageScale != value) {
					// Like PageUnit, a new scale invalidates the tracked root and rebuilds the
					// work matrix.
					_gstate.PageScale = value;
					_rootMatrixDirty = true;
					MatrixChanged();
				}
			}
		}
		
		/// <summary>
		/// Returns the clip in world coordinates, or an infinite rectangle mapped back through the
		/// work matrix when there is no clip.
		/// </summary>
		public RectV					ClipBounds					{get {
			RightAngleMatrixV raxf = default(RightAngleMatrixV);
			// When the work matrix only scales, flips, swaps axes or translates, rectangles stay
			// rectangles and the inverse mapping of the clip bounds is exact.
			if (raxf.TryInit(ref _workMatrix))
				return raxf.InverseTransformRectExact(_gstate.Clip == null ? RegionV.NewInfiniteRect() : _gstate.ClipV.GetBounds(ref _regionCache));
			MatrixV temp	= _workMatrix;
			// With no clip, or a work matrix that cannot be inverted, the infinite rectangle is
			// mapped back instead of the region.
			if (_gstate.Clip == null || !temp.Invert())
				return _workMatrix.InverseTransformRect(RegionV.NewInfiniteRect());
			return _gstate.ClipV.GetBounds(ref _regionCache, ref temp);
		}}
		
		public RectV					VisibleClipBounds			{get {
			// Canvas bounds are brought into the same y direction as the clip region before the
			// intersection. For example, _yConv 800 with bounds y 0 and height 800 gives y -0.5.
			RectV c			= _c.Bounds;
			c.Y				= GdipGetYConvert(c.Y, c.Height);
			if (_gstate.Clip != null && !_gstate.ClipV.IsInfinite()) {
				RectV bounds = _gstate.ClipV.GetBounds(ref _regionCache);
				c.Intersect(bounds);
			}
			// The visible area found in canvas units is mapped back into world coordinates.
			return _workMatrix.InverseTransformRect(c);
		}}
		
		public bool						IsClipEmpty					{get {
			// A missing clip means no clipping, so only an existing region that is empty counts.
			return _gstate.Clip != null && _gstate.ClipV.IsEmpty();
		}}
		
		public bool						IsVisibleClipEmpty			{
			get {
				RectV cb		= _c.Bounds;
				// An empty canvas is never visible, whatever the clip. A missing clip with a
				// non-empty canvas is always visible.
				if (cb.IsEmpty)
					return true;
				if (_gstate.Clip == null)
					return false;
				if (_gstate.ClipV.IsEmpty())
					return true;
				cb.Y			= GdipGetYConvert(cb.Y, cb.Height);
				// Otherwise the answer depends on whether the clip region reaches the flipped
				// canvas bounds.
				return !_gstate.ClipV.IsVisible(ref _regionCache, cb);
			}
		}
		
		public InterpolationModeT		InterpolationMode			{
			get {
				return _gstate.Interpolation;
			}
			set {
				// Hints are stored in the requested state only. Nothing here writes them to the
				// content.
				_gstate.Interpolation = value;
			}
		}
		
		public SmoothingModeT			SmoothingMode				{
			get {
				return _gstate.Smoothing;
			}
			set {
				_gstate.Smoothing = value;
			}
		}
		
		public TextRenderingHintT		TextRenderingHint			{
			get {
				return _gstate.TextRendering;
			}
			set {
				_gstate.TextRendering = value;
			}
		}
		
		int IGraphics<FontCore>.		TextContrast				{
			get {
				// Only the contrast value 4 exists here; setting any other value throws.
				return 4;
			}
			set {
				if (value != 4)
					throw new NotSupportedException();
			}
		}

		CompositingQualityT IGraphics<FontCore>. CompositingQuality {
			get {
				// Only Default compositing quality exists here; setting any other value throws.
				return CompositingQualityT.Default;
			}
			set {
				if (value != CompositingQualityT.Default)
					throw new NotSupportedException();
			}
		}

		private IOp						GetFillOp						() {
			// Fill and stroke operations come from the canvas cache, so every Graphics on a canvas
			// shares the same instances.
			return _c.Cache.GraphicsCache.FillOp;
		}

		private IOp						GetStrokeOp						() {
			return _c.Cache.GraphicsCache.StrokeOp;
		}

		void IGraphics<FontCore>.		Flush							(FlushIntentionT a) {
			// Interface form of Flush. It never hands state over, and its result is dropped.
			Flush(a);
		}
		
		/// <summary>
		/// Writes the buffered operators to the canvas. With g given, the emitted state and the
		/// saved stack move to g and this instance is disposed, so g continues the same content
		/// without writing that state again. Only this handover returns true.
		/// </summary>
		public bool							Flush						(FlushIntentionT intention, Graphics g = null) {
			// A disposed instance throws, except when asked to hand over, where it just reports
			// that no handover happened.
			if (_pstate == null) {
				if (g == null)
					throw new ObjectDisposedException(/*Cannot access a disposed object.*/am.GetString("ex.badDispose"));
				return false;
			}
			// If nothing has been drawn since the last flush, nothing is written, no handover
			// happens and the containers stay open.
			if (_pc.DrawCount <= 0)
				return false;
			if (intention == FlushIntentionT.Complete)
				EndContainers(_pstack != null ? _pstack.Count : 0);
			_c.PrepareToWrite();
			_pc.WriteTo(_c);
			_pc.Clear();
			if (g != null) {
				// The state references are moved rather than copied, and cleared here, so Dispose
				// below does not release what g now owns.
				g._pstate = _pstate;
				_pstate = null;
				g._pstack = _pstack;
				_pstack = null;
				Dispose();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// v receives a copy of the clip. It is either mapped back to world coordinates, or, with
		/// doesNotTransform, only has the origin offset removed. v also holds a reference to the
		/// current RegionObj, which later SetClip or IntersectClip calls can adopt without copying.
		/// With no clip or an infinite clip, v is left as Init set it.
		/// </summary>
		public void							GetClip						(out GraphicsRegion v, bool doesNotTransform) {
			v = default(GraphicsRegion);
			v.Init();
			if (_gstate.Clip != null && !_gstate.ClipV.IsInfinite()) {
				v.Ref.Set(ref v.Cache, ref _gstate.Clip.Ref, ref _regionCache);
				if (!_gstate.ClipV.IsEmpty()) {
					if (doesNotTransform)
						v.Ref.V.Translate(ref v.Cache, -_xOrigin, double.IsNaN(_yConv) ? -_yOrigin : 0.0);
					else if (!_workMatrix.IsIdentity) {
						MatrixV temp = _workMatrix;
						temp.Invert();
						v.Ref.V.Transform(ref v.Cache, ref temp);
					}
				}
				// The shared region is completed before its reference count is raised, so every
				// holder sees finished data.
				_gstate.ClipV.Complete(ref _regionCache);
                _gstate.Clip.IncRef();
				v.RegionObj = _gstate.Clip;
			}
		}

		public void							SetClip						(in RectV rect) {
			// An empty clip replaced by an empty rectangle needs no work.
			if (_gstate.Clip != null && _gstate.ClipV.IsEmpty() && rect.IsEmpty)
				return;
			// A shared region may be held by a GraphicsRegion or a saved state. It is released and
			// replaced rather than edited in place.
			if (_gstate.Clip == null || _gstate.Clip.Shared) {
                if (_gstate.Clip != null) {
					_gstate.Clip.DecRef();
					_gstate.Clip = null;
				}
				// The new region starts in world coordinates and is then mapped into canvas units
				// by the work matrix.
				_gstate.Clip = new RegionObj(out _regionCache, rect);
				_gstate.ClipV.Transform(ref _regionCache, ref _workMatrix);
			}
			else
				_gstate.ClipV.Set(ref _regionCache, rect, ref _workMatrix, _gstate.Clip.CopiesOnChange);
		}

		public void							SetClip						(ref GraphicsPathV path) {
			if (_gstate.Clip != null && _gstate.ClipV.IsEmpty() && path.GetBounds().IsEmpty)
				return;
			if (_gstate.Clip == null || _gstate.Clip.Shared) {
				if (_gstate.Clip != null) {
					_gstate.Clip.DecRef();
					_gstate.Clip = null;
				}
				_gstate.Clip = new RegionObj(out _regionCache, ref path);
				_gstate.ClipV.Transform(ref _regionCache, ref _workMatrix);
			}
			else
				_gstate.ClipV.Set(ref _regionCache, ref path, ref _workMatrix, _gstate.Clip.CopiesOnChange);
		}

		public void							SetClip						(ref GraphicsRegion v, bool doesNotTransform) {
			// An infinite region means no clipping. A shared clip is simply dropped, and an
			// exclusive one is made infinite in place.
			if (v.Ref.V.IsInfinite()) {
				if (_gstate.Clip == null || _gstate.ClipV.IsInfinite())
					return;
				if (_gstate.Clip.Shared) {
					_gstate.Clip.DecRef();
					_gstate.Clip = null;
				}
				else
					_gstate.Clip.Ref.V.MakeInfinite(_gstate.Clip.CopiesOnChange);
				return;
			}
			// Fast path: if the region's stored transform, adjusted into this surface's space,
			// equals the transform that RegionObj already holds, that object is shared rather than
			// copied.
			if (v.RegionObj != null) {
				MatrixV temp;
				v.Ref.V.GetTransform(out temp);
				if (!v.Ref.V.IsEmpty()) {
					if (doesNotTransform)
						temp.PostTranslate(_xOrigin, double.IsNaN(_yConv) ? _yOrigin : 0.0);
					else if (!_workMatrix.IsIdentity)
						temp.PostMultiply(ref _workMatrix);
				}
				// Sharing matters because GdipSetMatrixClip compares clip objects by reference.
				// Restoring a clip obtained from GetClip on an unchanged transform then writes
				// nothing.
				if (v.Ref.V.IsEmpty() || v.RegionObj.Ref.V.TransformEquals(ref temp)) {
					if (_gstate.Clip != v.RegionObj) {
						if (_gstate.Clip != null)
							_gstate.Clip.DecRef();
                        v.RegionObj.IncRef();
						_gstate.Clip = v.RegionObj;
						// The cache is set to match the adopted region, because it may still
						// describe the previous clip.
						_regionCache.SetAsComplete(ref v.RegionObj.Ref.V);
					}
					return;
				}
			}
			if (_gstate.Clip == null || _gstate.Clip.Shared) {
				if (_gstate.Clip != null) {
					_gstate.Clip.DecRef();
					_gstate.Clip = null;
				}
				_gstate.Clip = new RegionObj(out _regionCache);
			}
			// General path: the region data is copied into an exclusive clip object, then mapped
			// into canvas units.
			_gstate.Clip.Ref.Set(ref _regionCache, ref v.Ref, ref v.Cache);
			if (!_gstate.ClipV.IsEmpty()) {
				if (doesNotTransform)
					_gstate.ClipV.Translate(ref _regionCache, _xOrigin, double.IsNaN(_yConv) ? _yOrigin : 0.0);
				else
					_gstate.ClipV.Transform(ref _regionCache, ref _workMatrix);
			}
		}
		
		/// <summary>
		/// Copy on write. A shared clip is replaced by a private copy before it is changed, so
		/// other holders keep their region.
		/// </summary>
		private void						MakeClipExclusive			() {
			if (_gstate.Clip != null && _gstate.Clip.Shared) {
				RegionObj clip = new RegionObj(out _regionCache);
				clip.Ref.Set(ref _regionCache, ref _gstate.Clip.Ref, ref _regionCache);
				_gstate.Clip.DecRef();
				_gstate.Clip = clip;
			}
		}
		
		public void							TranslateClip				(double dx, double dy) {
			// Nothing to move when the clip is absent, infinite, empty or the offset is zero.
			if (	_gstate.Clip == null || _gstate.ClipV.IsInfinite()
				||	_gstate.ClipV.IsEmpty() || (ExMath.DoubleIsZero(dx) && ExMath.DoubleIsZero(dy)))
				return;
			MakeClipExclusive();
			// dx and dy are world distances. TransformVector applies only the linear part of the
			// work matrix, so under PageUnit Inch a dx of 1 shifts the clip by 72.
			_workMatrix.TransformVector(dx, dy, out dx, out dy);
			_gstate.ClipV.Translate(ref _regionCache, dx, dy);
		}
		
		public void							ResetClip					() {
			// Already unclipped needs no work. A shared clip is dropped, and an exclusive one
			// becomes infinite in place.
			if (_gstate.Clip != null && !_gstate.ClipV.IsInfinite()) {
				if (_gstate.Clip.Shared) {
					_gstate.Clip.DecRef();
					_gstate.Clip = null;
				}
				else
					_gstate.ClipV.MakeInfinite(_gstate.Clip.CopiesOnChange);
			}
		}
		
		public void							IntersectClip				(in RectV rect) {
			// With no clip, the intersection is the rectangle itself.
			if (_gstate.Clip == null)
				SetClip(rect);
			else {
				// An empty clip stays empty whatever it is intersected with.
				if (_gstate.ClipV.IsEmpty())
					return;
				RectV cb	= rect;
				if (!cb.IsEmpty) {
					RectV bounds = _gstate.ClipV.GetBounds(ref _regionCache);
					if (!_workMatrix.IsIdentity)
						bounds	= _workMatrix.InverseTransformRect(bounds);
					// When the rectangle contains the whole clip, measured in world coordinates,
					// the intersection is unchanged. Returning here also avoids an unneeded copy
					// of a shared clip.
					if (cb.Contains(bounds))
						return;
				}
				MakeClipExclusive();
				// An empty rectangle empties the clip.
				if (cb.IsEmpty)
					_gstate.ClipV.MakeEmpty(_gstate.Clip.CopiesOnChange);
				else {
					RightAngleMatrixV raxf = default(RightAngleMatrixV);
					// Under a right-angle work matrix, the rectangle maps to an exact rectangle in
					// canvas units. Otherwise it is turned into a temporary region, transformed
					// and completed before the intersection.
					if (raxf.TryInit(ref _workMatrix))
						_gstate.ClipV.Intersect(ref _regionCache, raxf.TransformRectExact(rect), _gstate.Clip.CopiesOnChange);
					else {
						RegionV v = default(RegionV);
						RegionV.Cache cache = default(RegionV.Cache);
						v.Init(ref cache, rect);
						v.Transform(ref cache, ref _workMatrix);
						v.Complete(ref cache);
						_gstate.ClipV.Intersect(ref _regionCache, ref v, _gstate.Clip.CopiesOnChange);
					}
				}
			}
		}
		
		public void							IntersectClip				(ref GraphicsPathV path) {
			// With no clip, the path becomes the clip directly.
			if (_gstate.Clip == null)
				SetClip(ref path);
			else {
				if (_gstate.ClipV.IsEmpty())
					return;
				MakeClipExclusive();
				// A path with empty bounds empties the clip. An identity work matrix lets the path
				// be intersected without building a transformed region.
				if (path.GetBounds().IsEmpty)
					_gstate.ClipV.MakeEmpty(_gstate.Clip.CopiesOnChange);
				else if (_workMatrix.IsIdentity)
					_gstate.ClipV.Intersect(ref _regionCache, ref path, _gstate.Clip.CopiesOnChange);
				else {
					RegionV v = default(RegionV);
					RegionV.Cache cache = default(RegionV.Cache);
					v.Init(ref cache, ref path);
					v.Transform(ref cache, ref _workMatrix);
					v.Complete(ref cache);
					_gstate.ClipV.Intersect(ref _regionCache, ref v, _gstate.Clip.CopiesOnChange);
				}
			}
		}
		
		public void							IntersectClip				(ref GraphicsRegion region) {
			// Intersecting with an infinite region changes nothing, and an empty clip stays empty.
			if (region.Ref.V.IsInfinite() || (_gstate.Clip != null && _gstate.ClipV.IsEmpty()))
				return;
			// With no effective clip, the intersection is the region itself. When its stored
			// RegionObj already has the matching transform, it is shared as in SetClip.
			if (region.RegionObj != null && (_gstate.Clip == null || _gstate.ClipV.IsInfinite())) {
				MatrixV temp;
				region.Ref.V.GetTransform(out temp);
				if (!region.Ref.V.IsEmpty() && !_workMatrix.IsIdentity)
					temp.Multiply(ref _workMatrix);
				if (region.Ref.V.IsEmpty() || region.RegionObj.Ref.V.TransformEquals(ref temp)) {
					region.RegionObj.IncRef();
					if (_gstate.Clip != null)
						_gstate.Clip.DecRef();
					_gstate.Clip			= region.RegionObj;
					_regionCache.SetAsComplete(ref region.RegionObj.Ref.V);
					return;
				}
			}
			{
				// A transformed copy of the caller's region is intersected with the clip, so the
				// caller's region is not mapped.
				RegionRef temp			= region.Ref;
				RegionV.Cache tempCache	= region.Cache;
				temp.V.Transform(ref tempCache, ref _workMatrix);
				temp.V.Complete(ref tempCache);
				// With no clip at all, SetClip performs its own transform from the caller's
				// original region.
				if (_gstate.Clip == null) {
					SetClip(ref region, false);
					return;
				}
				MakeClipExclusive();
				// When Intersect reports true, the clip reference calls Share with the transformed
				// copy.
				if (_gstate.ClipV.Intersect(ref _regionCache, ref temp.V, _gstate.Clip.CopiesOnChange))
					_gstate.Clip.Ref.Share(ref temp);
			}
		}
		
		public void							UnionClip				(in RectV rect) {
			// A union with an absent or infinite clip is still everything, and an empty rectangle
			// adds nothing.
			if (_gstate.Clip == null || _gstate.ClipV.IsInfinite() || rect.IsEmpty)
				return;
			MakeClipExclusive();
			RectV bounds				= _gstate.ClipV.GetBounds(ref _regionCache);
			if (!_workMatrix.IsIdentity)
				bounds					= _workMatrix.InverseTransformRect(bounds);
			RectV cb					= rect;
			// When the rectangle covers the whole clip, the union is the rectangle, so it replaces
			// the region outright.
			if (cb.Contains(bounds))
				_gstate.ClipV.Set(ref _regionCache, rect, ref _workMatrix, _gstate.Clip.CopiesOnChange);
			else {
				// The same right-angle or region choice as in IntersectClip maps the rectangle
				// into canvas units.
				RightAngleMatrixV raxf = default(RightAngleMatrixV);
				if (raxf.TryInit(ref _workMatrix))
					_gstate.ClipV.Union(ref _regionCache, raxf.TransformRectExact(rect), _gstate.Clip.CopiesOnChange);
				else {
					RegionV v = default(RegionV);
					RegionV.Cache cache = default(RegionV.Cache);
					v.Init(ref cache, rect);
					v.Transform(ref cache, ref _workMatrix);
					v.Complete(ref cache);
					_gstate.ClipV.Union(ref _regionCache, ref v, _gstate.Clip.CopiesOnChange);
				}
			}
		}
		
		public void							UnionClip				(ref GraphicsPathV path) {
			// Absent or infinite clip, or an empty path, leaves the union unchanged.
			if (_gstate.Clip == null || _gstate.ClipV.IsInfinite() || path.GetBounds().IsEmpty)
				return;
			MakeClipExclusive();
			if (_workMatrix.IsIdentity)
				_gstate.ClipV.Union(ref _regionCache, ref path, _gstate.Clip.CopiesOnChange);
			else {
				RegionV v = default(RegionV);
				RegionV.Cache cache = default(RegionV.Cache);
				v.Init(ref cache, ref path);
				v.Transform(ref cache, ref _workMatrix);
				v.Complete(ref cache);
				_gstate.ClipV.Union(ref _regionCache, ref v, _gstate.Clip.CopiesOnChange);
			}
		}
		
		public void							UnionClip				(ref GraphicsRegion region) {
			// An absent or infinite clip is already everything, and an empty region adds nothing.
			if (_gstate.Clip == null || _gstate.ClipV.IsInfinite() || region.Ref.V.IsEmpty())
				return;
			else if (region.Ref.V.IsInfinite()) {
				// A union with an infinite region removes clipping.
				ResetClip();
				return;
			}
			// A union into an empty clip is the region itself, so a RegionObj with a matching
			// transform is shared instead of copied.
			if (region.RegionObj != null && _gstate.ClipV.IsEmpty()) {
				MatrixV temp;
				region.Ref.V.GetTransform(out temp);
				if (!_workMatrix.IsIdentity)
					temp.Multiply(ref _workMatrix);
				if (region.RegionObj.Ref.V.TransformEquals(ref temp)) {
					region.RegionObj.IncRef();
					if (_gstate.Clip != null)
						_gstate.Clip.DecRef();
					_gstate.Clip = region.RegionObj;
					_regionCache.SetAsComplete(ref region.RegionObj.Ref.V);
					return;
				}
			}
			{
				RegionRef temp			= region.Ref;
				RegionV.Cache tempCache	= region.Cache;
				temp.V.Transform(ref tempCache, ref _workMatrix);
				temp.V.Complete(ref tempCache);
				MakeClipExclusive();
				// When Union reports true, the clip reference calls Share with the transformed
				// copy, as in IntersectClip.
				if (_gstate.ClipV.Union(ref _regionCache, ref temp.V, _gstate.Clip.CopiesOnChange))
					_gstate.Clip.Ref.Share(ref temp);
			}
		}
		
		public ref MatrixV				GetTransform				() {
			// Writes through this reference change _gstate.Transform only. _workMatrix and
			// _rootMatrixDirty are not updated by them, whereas SetTransform updates both.
			return ref _gstate.Transform;
		}
		
		public void							SetTransform			(ref MatrixV v) {
			// An equal matrix leaves the emitted and tracked state alone.
			if (!_gstate.Transform.ValueEquals(ref v)) {
				_gstate.Transform = v;
				_rootMatrixDirty = true;
				MatrixChanged();
			}
		}
		
		public void							ResetTransform			() {
			// An identity transform leaves the work matrix as page scale plus origin, rebuilt
			// directly here rather than through MatrixChanged.
			if (!_gstate.Transform.IsIdentity) {
				_gstate.Transform.SetToIdentity();
				_rootMatrixDirty = true;
				_workMatrix.SetToIdentity();
				GdipGetPageScale(out _workMatrix.M00, out _workMatrix.M11);
                if (!Use_yOrigin)
                    _workMatrix.PostTranslate(_xOrigin, _yOrigin);
            }
		}
		
		public void							TranslateTransform		(double dx, double dy) {
			// A zero offset is ignored so the root tracking is not disturbed.
			if (ExMath.DoubleIsZero(dx) && ExMath.DoubleIsZero(dy))
				return;
			// Prepending the same step to _rootMatrix keeps it equal to the part of _workMatrix
			// that has not been written yet.
			if (!_rootMatrixDirty)
				_rootMatrix.Translate(dx, dy);
			_gstate.Transform.Translate(dx, dy);
			_workMatrix.Translate(dx, dy);
		}
		
		/// <summary>
		/// Appends the translation after the transform but before the page scale. The root matrix
		/// can follow only while the transform is identity. The work matrix gets the translation
		/// multiplied by the page scale: PageUnit Inch with dx 1 shifts it by 72.
		/// </summary>
		public void							PostTranslateTransform	(double dx, double dy) {
			if (ExMath.DoubleIsZero(dx) && ExMath.DoubleIsZero(dy))
				return;
			if (!_rootMatrixDirty) {
				if (_gstate.Transform.IsIdentity)
					_rootMatrix.PostTranslate(dx, dy);
				else
					_rootMatrixDirty = true;
			}
			_gstate.Transform.PostTranslate(dx, dy);
			double xScale, yScale;
			GdipGetPageScale(out xScale, out yScale);
			_workMatrix.PostTranslate(xScale * dx, yScale * dy);
		}
		
		public void							ScaleTransform			(double sx, double sy) {
			if (ExMath.DoubleIsOne(sx) && ExMath.DoubleIsOne(sy))
				return;
			if (!_rootMatrixDirty)
				_rootMatrix.Scale(sx, sy);
			_gstate.Transform.Scale(sx, sy);
			_workMatrix.Scale(sx, sy);
		}
		
		/// <summary>
		/// Appends a scale after the transform. The root can absorb it only when the transform has
		/// no translation and either the scale is uniform, or the transform has no cross terms, or
		/// it is a pure axis swap (diagonal zero, where the factors swap).
		/// </summary>
		public void							PostScaleTransform		(double sx, double sy) {
			if (ExMath.DoubleIsOne(sx) && ExMath.DoubleIsOne(sy))
				return;
			if (!_rootMatrixDirty) {
				if (ExMath.DoubleIsZero(_gstate.Transform.M20) && ExMath.DoubleIsZero(_gstate.Transform.M21)) {
					if (sx == sy || (ExMath.DoubleIsZeroRelativeToOne(_gstate.Transform.M01) && ExMath.DoubleIsZeroRelativeToOne(_gstate.Transform.M10)))
						_rootMatrix.Scale(sx, sy);
					else if (ExMath.DoubleIsZeroRelativeToOne(_gstate.Transform.M00) && ExMath.DoubleIsZeroRelativeToOne(_gstate.Transform.M11)) {
						RightAngleMatrixV temp = default(RightAngleMatrixV);
						temp.InitSwapXY(sy, sx, 0, 0);
						_rootMatrix.Multiply(ref temp);
					}
					else
						_rootMatrixDirty = true;
				}
				else
					_rootMatrixDirty = true;
			}
			_gstate.Transform.PostScale(sx, sy);
			// A diagonal page scale commutes with the appended scale, so the work matrix can be
			// scaled directly. An origin translation does not commute, so the matrix is rebuilt
			// instead.
			if (Use_yOrigin)
				_workMatrix.PostScale(sx, sy);
			else
				MatrixChanged();
		}
		
		public void							RotateTransform			(double angle) {
			// A zero angle is ignored. Other angles prepend to the tracked root, the transform and
			// the work matrix alike.
			if (ExMath.DoubleIsZero(angle))
				return;
			if (!_rootMatrixDirty)
				_rootMatrix.Rotate(angle);
			_gstate.Transform.Rotate(angle);
			_workMatrix.Rotate(angle);
		}
		
		/// <summary>
		/// Appends a rotation after the transform. Root tracking survives only while the transform
		/// is identity.
		/// </summary>
		public void							PostRotateTransform		(double angle) {
			if (ExMath.DoubleIsZero(angle))
				return;
			if (!_rootMatrixDirty) {
				if (_gstate.Transform.IsIdentity)
					_rootMatrix.Rotate(angle);
				else
					_rootMatrixDirty = true;
			}
			_gstate.Transform.PostRotate(angle);
			// A rotation commutes with the page scale only when both axes scale equally, and with
			// no origin translation, so other cases rebuild the work matrix.
			if (UsesEquivalentUnits() && Use_yOrigin)
				_workMatrix.PostRotate(angle);
			else
				MatrixChanged();
		}
		
		public void							MultiplyTransform		(ref MatrixV matrix) {
			if (matrix.IsIdentity)
				return;
			// Prepends the matrix to the tracked root, transform and work matrix, like the other
			// pre-multiplying calls.
			if (!_rootMatrixDirty)
				_rootMatrix.Multiply(ref matrix);
			_gstate.Transform.Multiply(ref matrix);
			_workMatrix.Multiply(ref matrix);
		}
		
		/// <summary>
		/// Appends the matrix after the transform, with the same root and work matrix rules as
		/// PostRotateTransform.
		/// </summary>
		public void							PostMultiplyTransform	(ref MatrixV matrix) {
			if (matrix.IsIdentity)
				return;
			if (!_rootMatrixDirty) {
				if (_gstate.Transform.IsIdentity)
					_rootMatrix.Multiply(ref matrix);
				else
					_rootMatrixDirty = true;
			}
			_gstate.Transform.PostMultiply(ref matrix);
			if (UsesEquivalentUnits() && Use_yOrigin)
				_workMatrix.PostMultiply(ref matrix);
			else
				MatrixChanged();
		}
		
		/// <summary>
		/// Flips a y value when flipping is on. For example, _yConv 800 and y 100 give 699.5.
		/// </summary>
		private void						GdipGetYConvert			(ref double y) {
			if (!double.IsNaN(_yConv))
				y					= _yConv - y - 0.5;
		}
		
		/// <summary>
		/// Returns the flipped top of a rectangle: _yConv 800, y 100 and height 50 give 649.5.
		/// Without flipping, y is returned unchanged.
		/// </summary>
		private double						GdipGetYConvert			(double y, double height) {
			if (!double.IsNaN(_yConv))
				return _yConv - (y + height) - 0.5;
			return y;
		}
		
		/// <summary>
		/// Returns the flipped y and puts the flipped opposite edge in temp. Without flipping, it
		/// returns y and y + height.
		/// </summary>
		private double						GdipGetYConvert			(double y, double height, out double temp) {
			if (double.IsNaN(_yConv)) {
				temp			= y + height;
				return y;
			}
			temp				= _yConv - (y + height) - 0.5;
			return _yConv - y - 0.5;
		}
		
		/// <summary>
		/// Conjugates m by the flip y to _yConv - y, so the matrix applied in flipped coordinates
		/// matches m in unflipped ones. For example, a translation of (0, 10) with _yConv 800
		/// becomes (0, -10).
		/// </summary>
		private void						GdipGetYConvert			(ref MatrixV m) {
			if (!double.IsNaN(_yConv)) {
				m.M20			+= _yConv * m.M10;
				m.M21			= _yConv * (1.0 - m.M11) - m.M21;
				m.M01			= -m.M01;
				m.M10			= -m.M10;
			}
		}
		
		/// <summary>
		/// Rebuilds the work matrix as transform, then page scale, then origin translation. When
		/// the root was still tracked and the result is unchanged, tracking is kept. Any difference
		/// marks it dirty.
		/// </summary>
		private void						MatrixChanged			() {
			GdipGetPageScale(out double xScale, out double yScale);
			if (_rootMatrixDirty) {
				_workMatrix		= _gstate.Transform;
				if (xScale != 1.0 || yScale != 1.0)
					_workMatrix.PostScale(xScale, yScale);
				if (!Use_yOrigin)
					_workMatrix.PostTranslate(_xOrigin, _yOrigin);
			}
			else {
				MatrixV work	= _gstate.Transform;
				if (xScale != 1.0 || yScale != 1.0)
					work.PostScale(xScale, yScale);
				if (!Use_yOrigin)
					work.PostTranslate(_xOrigin, _yOrigin);
				if (!_workMatrix.ValueEquals(ref work)) {
					_workMatrix	= work;
					_rootMatrixDirty = true;
				}
			}
		}
		
		/// <summary>
		/// True when both origin offsets are zero; only then is no origin translation added to the
		/// work matrix.
		/// </summary>
		private bool						Use_yOrigin				{
			get {
				return ExMath.DoubleIsZero(_xOrigin) && ExMath.DoubleIsZero(_yOrigin);
			}
		}
		
		private bool						UsesEquivalentUnits		() {
			// True when the unit is physical, or when the horizontal and vertical resolutions
			// match, so that both axes use the same page scale.
			return _gstate.PageUnit != GraphicsUnitT.Display && _gstate.PageUnit != GraphicsUnitT.Pixel  || ExMath.DoubleIsZero(_dpiX - _dpiY);
		}
		
		/// <summary>
		/// Converts one page unit into points. Inch gives 72, Document gives 6/25 (1/300 inch), and
		/// Millimeter gives 360/127 (about 2.835). Pixel and Display use 72 / dpi per axis, so 96
		/// dpi gives 0.75.
		/// </summary>
		private void						GdipGetPageScale		(out double xScale, out double yScale) {
			switch (_gstate.PageUnit) {
				case GraphicsUnitT.Point:		xScale			= yScale	=  _gstate.PageScale;
												break;
				case GraphicsUnitT.Inch:		xScale			= yScale	=  _gstate.PageScale*72.0;
												break;
				case GraphicsUnitT.Document:	xScale			= yScale	=  _gstate.PageScale*6.0/25.0;
												break;
				case GraphicsUnitT.Millimeter:	xScale			= yScale	=  _gstate.PageScale*360.0/127.0;
												break;
				default:						xScale			= _gstate.PageScale*72.0/_dpiX;
												yScale			= _gstate.PageScale*72.0/_dpiY;
												break;
			}
		}
		
		/// <summary>
		/// Writes a save and pushes a clone of the emitted state with its own member reference, so
		/// a later restore can return to it.
		/// </summary>
		private void						BeginContainer		() {
			if (_pstack == null)
				_pstack			= new List<ContentState>();
			_pc.SaveState();
            ContentState cState = _pstate.Clone();
            cState.IncMemberRef();
            _pstack.Add(cState);
		}
		
		/// <summary>
		/// Pops count containers, clamped to the stack size. Each pop writes a restore, releases
		/// the current state and takes the saved one. With three saved and count 2, _pstate ends as
		/// entry 1 and entries 1 and 2 leave the list. Entry 1's reference passes to _pstate.
		/// </summary>
		private void						EndContainers		(int count) {
			if (count <= 0)
				return;
			if (_pstack == null || _pstack.Count < count) {
				count			= _pstack != null ?_pstack.Count: 0;
				if (count <= 0)
					return ;
			}
			int t				= count;
			do {
				_pc.RestoreState();
				t--;
			} while (t > 0);
			ContentState state	= _pstate;
			t					= _pstack.Count;
			do {
				_pstate.DecMemberRef();
				t--;
				_pstate			= _pstack[t];
			}			while (t > _pstack.Count - count);
			// A restore that changes the emitted matrix invalidates the tracked root.
			if (!_rootMatrixDirty && !_pstate.Matrix.ValueEquals(ref state.Matrix))
				_rootMatrixDirty			= true;
			_pstack.RemoveRange(t, count);
		}
		
		/// <summary>
		/// Brings the emitted matrix in line with m. It either concatenates the tracked root
		/// directly, or restores containers until a saved matrix can reach m with a simple
		/// concatenation. The return value tells callers that emitted state changed. level counts
		/// containers this call has opened, so at most one is opened for the transform.
		/// </summary>
		private bool						TransformState		(ref MatrixV m, bool isValuePre, bool decompose, ref int level) {
			const double maxCoordinate = int.MaxValue;
			bool hadPushedState	= false;
			// A matrix equal to the work matrix is treated as the work matrix, which lets the
			// cheap root path apply.
			if (!isValuePre)
				isValuePre		= m.ValueEquals(ref _workMatrix);
			//Check for a common root transform required when _rootMatrixDirty is false
			if (isValuePre && !_rootMatrixDirty) {
				if (!_rootMatrix.IsIdentity) {
					// A root that is not a right-angle unit is wrapped in a new container, so it
					// can later be undone by a restore rather than by an inverse matrix.
					if (level <= 0 && !_rootMatrix.MultiplierIsRightAngleUnit) {
						BeginContainer();
						level++;
					}
					// The concatenated matrix is converted into the flipped space the content is
					// written in.
					GdipGetYConvert(ref _rootMatrix);
					_pc.ConcatMatrix(ref _rootMatrix);
					_rootMatrix.SetToIdentity();
					_pstate.Matrix	= m;
					hadPushedState	= true;
				}
				return hadPushedState;
			}
			
			//Check for a common root transform required when _rootMatrixDirty is true
			_rootMatrixDirty		= true;
			int tempCount			= _pstack == null ? 0 : _pstack.Count;
			while (true) {
				// When the emitted matrix has no linear part, only its translation needs removing
				// from m.
				if (_pstate.Matrix.MultiplierIsIdentity) {
					_rootMatrix		= m;
					_rootMatrix.PostTranslate(-_pstate.Matrix.M20, -_pstate.Matrix.M21);
					break;
				}
				if (m.MultiplierEquals(ref _pstate.Matrix)) {
					// Same linear part and same offset means nothing needs to be written.
					if (ExMath.DoubleIsZero(m.M20 - _pstate.Matrix.M20) && ExMath.DoubleIsZero(m.M21 - _pstate.Matrix.M21)) {
						if (isValuePre) {
							_rootMatrix.SetToIdentity();
							_rootMatrixDirty = false;
						}
						return hadPushedState;
					}
					_rootMatrix.SetToIdentity();
					// Same linear part but a different offset is reached by a pure translation in
					// emitted coordinates. It is kept unless that translation exceeds int.MaxValue
					// while m's own offset does not.
					_pstate.Matrix.InverseTransformPoint(m.M20, m.M21, out _rootMatrix.M20, out _rootMatrix.M21);
					if ((Math.Abs(_rootMatrix.M20) < maxCoordinate && Math.Abs(_rootMatrix.M21) < maxCoordinate)
							|| (Math.Abs(m.M20) >= maxCoordinate || Math.Abs(m.M21) >= maxCoordinate))
						break;
				}
				bool reachedBase = false;
				ContentState p;
				do {
					// Walks back to the nearest saved state whose linear part differs. It stops at
					// the base, or, when decomposing, at a saved state with a different clip,
					// because restoring past it would lose that clip.
					p				= tempCount <= 0 ? null: _pstack[--tempCount];	
					if (p == null || (decompose && p.Clip != _pstate.Clip)) {
						// At the base, the concatenation is the inverse of the emitted matrix
						// times m.
						_rootMatrix	= _pstate.Matrix;
						_rootMatrix.Invert();
						_rootMatrix.Multiply(ref m);
						reachedBase	= true;
						break;
					}
				} while (_pstate.Matrix.MultiplierEquals(ref p.Matrix));
				if (reachedBase)
					break;
				// Restores to the found state and tries again from there.
				EndContainers(_pstack.Count - tempCount);
				hadPushedState = true;
			}
			if (!_rootMatrix.IsIdentity) {
				if (level <= 0 && !_rootMatrix.MultiplierIsRightAngleUnit) {
					BeginContainer();
					level++;
				}
				GdipGetYConvert(ref _rootMatrix);
				_pc.ConcatMatrix(ref _rootMatrix);
				_pstate.Matrix = m;
			}
			// When m is the work matrix, the root is now fully written and can be tracked again
			// from identity.
			if (isValuePre) {
				_rootMatrix.SetToIdentity();
				_rootMatrixDirty = false;
			}
			return true;
		}
		
		/// <summary>
		/// Writes the requested clip when it differs from the emitted one. It either adds only a
		/// delta intersected onto the emitted clip, or restores containers and writes the whole
		/// clip under its own transform. It returns whether emitted state changed.
		/// </summary>
		private bool						GdipSetMatrixClip	(ref int level) {
			//Check whether clipping change is required
			if (_gstate.Clip == _pstate.Clip)
				return false;
			int mode				= 0;
			bool hadPushedState		= false;
			bool exhausted			= false;
			RegionV delta			= default(RegionV);
			int tempCount			= _pstack == null ? 0 : _pstack.Count;
			while (true) {
				if (_pstate.Clip == null) {
					// With nothing clipped so far, an absent or infinite request needs nothing.
					// Anything else is written in full (mode 2).
					if (_gstate.Clip == null || _gstate.ClipV.IsInfinite())
						return hadPushedState;
					mode		= 2;
					break;
				}
				if (_gstate.Clip != null && !_gstate.ClipV.IsInfinite() && _gstate.ClipV.TransformEquals(ref _pstate.ClipV)) {
					// When both regions share a transform, TryGetDeltaForIntersection may find a
					// delta. Mode 0 means none was found, mode 3 means the delta is written, and
					// mode 1 ends the call without writing a clip path.
					mode		= _gstate.ClipV.TryGetDeltaForIntersection(ref _regionCache, ref _pstate.ClipV, out delta);
					if (mode != 0)
						break;
				}
				ContentState pState;
				do {
					// Running out of saved states restores all of them, so the clip is written
					// from the unclipped base.
					if (tempCount <= 0) {
						if (_pstack != null && _pstack.Count > 0) {
							EndContainers(_pstack.Count);
							hadPushedState = true;
						}
						exhausted = true;
						break;
					}
					pState			= _pstack[--tempCount];
				} while (_pstate.Clip == pState.Clip);
				if (exhausted)
					break;
				// Restores to the nearest saved state with a different clip and tries again.
				EndContainers(_pstack.Count - tempCount);
				hadPushedState = true;
			}
			if (!exhausted && mode == 1)
				return hadPushedState;
			if (mode != 3) {
				// Unless a delta was found, the whole requested clip is written. An absent or
				// infinite request after restoring needs no clip path.
				if (_gstate.Clip == null || _gstate.ClipV.IsInfinite())
					return hadPushedState;
				_gstate.ClipV.Complete(ref _regionCache);
				delta		= _gstate.ClipV;
			}
			else
				_gstate.ClipV.Complete(ref _regionCache);
			// A clip can only be undone by a restore, so it is always written inside a container.
			if (level <= 0) {
				BeginContainer();
				level++;
			}
			//Set the clipping
			MatrixV clipTransform;
			_gstate.ClipV.GetTransform(out clipTransform);
			// The clip path is written under its own transform, decomposed when a delta or full
			// clip is written, so its coordinates are used as stored.
			TransformState(ref clipTransform, false, mode != 0, ref level);
			if (_gstate.Clip == _pstate.Clip)
				return true;
			WriteMulti<int, ClipPathState> writer = new WriteMulti<int, ClipPathState>();
			writer._o			= this;
			writer._alwaysAdd	= true;
			int context			= 0;
			// WriteMultiOne emits each union, clipping between them. The last union's clip
			// operator is written here with its fill mode.
			FillModeT fill		= WriteMultiOne(ref context, ref writer, ref delta, false, true);
			level				+= writer._level;
			if (writer._hasGeometry)
				Path(fill);
			// The emitted state now holds a reference to the same clip object, so later reference
			// comparisons see no change.
			_gstate.Clip.IncRef();
			if (_pstate.Clip != null)
				_pstate.Clip.DecRef();
			_pstate.Clip		= _gstate.Clip;
			return true;
		}

		private void						Fill				(IOp op, BrushV brush, ref int level) {
			Fill(op, brush, false, ref _workMatrix, true, ref level);
		}

		/// <summary>
		/// Turns a brush into a colour or a pattern name. Solid brushes give their colour. Texture
		/// brushes with both image delegates give an image pattern. Other brushes get a pattern. A
		/// null brush leaves white.
		/// </summary>
		private void						Fill				(IOp op, BrushV brush, bool alphaNeedsQuantization, ref MatrixV matrix, bool mustTransform, ref int level) {
			ColorV color		= ColorV.White;
			string pattern		= null;
			if (brush is SolidBrushV solidBrush)
				color			= solidBrush.Color;
			else if (brush is TextureBrushV textureBrush) {
				//Special case code for images, rather than using brush itself...
				if (textureBrush.GetUniqueID != null && textureBrush.GetImage != null)
					pattern			= GetPattern(textureBrush.GetUniqueID(), textureBrush.GetImage);
			}
			else if (brush != null)
				pattern				= GetPattern(brush);
			Fill(op, ref color, pattern, alphaNeedsQuantization, ref matrix, mustTransform, ref level);
		}

		private void						Fill				(IOp op, ref ColorV color, string pattern, ref int level) {
			Fill(op, ref color, pattern, false, ref _workMatrix, true, ref level);
		}

		/// <summary>
		/// Brings alpha, clip, transform and colour for one operation in line with the request.
		/// level counts the containers opened, so each call opens at most one for alpha.
		/// </summary>
		private void						Fill				(IOp op, ref ColorV color, string pattern, bool alphaNeedsQuantization, ref MatrixV matrix, bool mustTransform, ref int level) {
			if (_pstate == null) //graphics disposed
				throw new ObjectDisposedException(/*Cannot access a disposed object.*/am.GetString("ex.badDispose"));
			ColorV tempColor	= color;
			// For images, only alpha is quantized. The colour is unused because colorEquals is
			// forced true below.
			if (alphaNeedsQuantization)
				tempColor.ScA	= _pc.QuantizeAlpha(tempColor.ScA);
			else
				tempColor.QuantizeWithBlackDefault(_pc);
			double tempAlpha	= tempColor.ScA;
			string tempColorStr	= pattern != null? op.MakeColor(pattern): op.MakeColor(tempColor);
			bool alphaEquals;
			ContentState cstate;
			double cstateAlpha	= op.GetAlpha(_pstate);
			alphaEquals			= ExMath.UnitsAreEqual(tempAlpha, cstateAlpha, 1e-05);
			//Sort the state stack if a permanent change in opacity is required
			if (level <= 0 && _pc.AlphaIsOpaque(tempAlpha) && !alphaEquals) {
				int tempCount	= _pstack == null ? 0 : _pstack.Count;
				while (tempCount > 0) {
					tempCount--;
					cstate		= _pstack[tempCount];
					if (_pc.AlphaIsOpaque(GetFillOp().GetAlpha(cstate)) && _pc.AlphaIsOpaque(GetStrokeOp().GetAlpha(cstate))) {
						EndContainers(_pstack.Count - tempCount);
						break;
					}
				}
			}
			//Set the clipping and transform
			bool pushedState	= GdipSetMatrixClip(ref level);
			pushedState			|= TransformState(ref matrix, mustTransform, true, ref level);
			//Set the color
			string currentColor	= op.GetColor(_pstate);
			bool colorEquals	= alphaNeedsQuantization || tempColorStr == currentColor;
			if (!alphaEquals) {
				// Here | binds before &&. A container is opened when none has been opened or state
				// was pushed, and only while both emitted alphas are opaque, so a restore can
				// bring opacity back.
				if (level <= 0 | pushedState && _pc.AlphaIsOpaque(_pstate.FillAlpha) && _pc.AlphaIsOpaque(_pstate.StrokeAlpha)) {
					BeginContainer();
					level++;
				}
				// The alpha is clamped to 0..1 before it is written.
				ExMath.ClampToUnit(ref tempAlpha);
				op.SetAlpha(this, tempAlpha);
			}
			if (!colorEquals)
				op.SetColor(this, tempColorStr);
		}
		
		/// <summary>
		/// Sets up fill and stroke for the brush and pen and writes the stroke style. It returns
		/// false when penTransform must be applied to the geometry. With approximateWidth, the
		/// width comes from the pen transform's determinant instead of decomposing it.
		/// </summary>
		private bool						Fill				(BrushV brush, PenV? pen, ref int level, out MatrixV penTransform, bool approximateWidth) {
			penTransform		= default(MatrixV);
			bool result			= true;
			bool mustTransform	= true;
			MatrixV matrix		= _workMatrix;
			double width		= 0.0;
			_adorner			= null;
			if (pen.HasValue) {
				PenV p			= pen.Value;
				if (ExMath.DoubleIsPositive(p.Width)) {
					// A pen transform with a uniform scale just scales the width.
					if (p.Transform.TryGetNonOrientedScale(out width))
						width	= _pc.QuantizeLen(Math.Abs(width) * p.Width);
					else if (approximateWidth)
						width	= Math.Sqrt(Math.Abs(p.Transform.Determinant));
					else {
						// Otherwise the pen's linear part goes into the content matrix, normalised
						// to unit determinant, and penTransform undoes it for the geometry. For a
						// pen transform of scale (4, 1), the width factor is 2, the matrix is
						// scale (2, 0.5) and penTransform is scale (0.5, 2).
						penTransform		= p.Transform;
						penTransform.M20	= 0.0;
						penTransform.M21	= 0.0;
						if (penTransform.Invert()) {
							matrix			= p.Transform;
							matrix.M20		= 0.0;
							matrix.M21		= 0.0;
							width			= Math.Sqrt(Math.Abs(matrix.Determinant));
							penTransform.Scale(width, width);
							result			= false;
							matrix.InverseScale(width, width);
							matrix.PostMultiply(ref _workMatrix);
							mustTransform	= false;
							width			= _pc.QuantizeLen(width * p.Width);
						}
					}
				}
			}
			//Set the brush.
			if (brush != null)
				Fill(GetFillOp(), brush, false, ref matrix, mustTransform, ref level);
			//Set the pen.
			if (pen.HasValue)
				Fill(GetStrokeOp(), pen.Value.Brush, false, ref matrix, mustTransform, ref level);
			if (pen.HasValue) {
				PenV penValue		= pen.Value;
				// Width, cap, join, miter limit and dash are each written only when they differ
				// from the emitted stroke style.
				if (!ExMath.DoubleIsZero(_pstate.StrokeStyle.Width - width)) {
					_pc.SetLineWidth(width);
					_pstate.StrokeStyle.Width = width;
				}
				PdfLineCap startCap, endCap;
				bool startIsPdfCap	= StrokeStyleV.ToPdfLineCap(penValue.StartCap, out startCap);
				bool endIsPdfCap	= StrokeStyleV.ToPdfLineCap(penValue.EndCap, out endCap);
				bool customCaps		= penValue.CustomStartCap != null || penValue.CustomEndCap != null;
				// Mixed, non-standard or custom caps are drawn by a LineCapAdorner, and the
				// content itself uses butt caps so the caps are not drawn twice.
				if ((!startIsPdfCap || !endIsPdfCap || startCap != endCap) | customCaps) {
					CustomLineCapV customStart	= penValue.CustomStartCap;
					CustomLineCapV customEnd	= penValue.CustomEndCap;
					double capScale				= 1.0;
					if (customStart == null && (startCap != PdfLineCap.Butt || !startIsPdfCap))
						customStart				= CustomLineCapV.FromType(penValue.StartCap, capScale);
					if (customEnd == null && (endCap != PdfLineCap.Butt || !endIsPdfCap))
						customEnd				= CustomLineCapV.FromType(penValue.EndCap, capScale);
					_adorner					= new LineCapAdorner(_pc, customStart, customEnd, width, _pstate.Stroke, _workMatrix.M00);
					startCap					= endCap = PdfLineCap.Butt;
				}
				// Dash patterns are in units of the line width and are scaled to it below. An
				// empty pattern counts as solid.
				double[] dashes		= penValue.DashStyle == DashStyleT.Solid ? null : penValue.GetDashPattern(ref _c.Cache.PenCache);
				if (dashes != null && dashes.Length == 0)
					dashes			= null;
				if (_pstate.StrokeStyle.LineCap != startCap) {
					_pc.SetLineCap(startCap);
					_pstate.StrokeStyle.LineCap = startCap;
				}
				PdfLineJoin lineJoin;
				StrokeStyleV.ToPdfLineJoin(penValue.LineJoin, out lineJoin);
				if (_pstate.StrokeStyle.LineJoin != lineJoin) {
					_pc.SetLineJoin(lineJoin);
					_pstate.StrokeStyle.LineJoin = lineJoin;
				}
				if (lineJoin == PdfLineJoin.Miter) {
					// A miter limit of 1 or less is written as 1.
					double miterLimit = penValue.MiterLimit > 1.0 ? Content.QuantizeNum(penValue.MiterLimit) : 1.0;
					if (!ExMath.DoubleIsZero(_pstate.StrokeStyle.MiterLimit - miterLimit)) {
						_pc.SetMiterLimit(miterLimit);
						_pstate.StrokeStyle.MiterLimit = miterLimit;
					}
				}
				bool needsScale		= !ExMath.DoubleIsOne(width);
				double[] current	= _pstate.StrokeStyle.DashArr;
				// If the emitted dash array already equals this pattern scaled by the width, that
				// array is reused and no dash operator is needed.
				if (current != dashes && dashes != null && current != null && current.Length == dashes.Length) {
					int j			= 0;
					for (; j < dashes.Length; j++) {
						if (!ExMath.DoubleIsZero(current[j] - Content.QuantizeNum(width * dashes[j])))
							break;
					}
					if (j >= dashes.Length) {
						needsScale	= false;
						dashes		= current;
					}
				}
				double phase		= dashes == null ? 0.0 : Content.QuantizeNum(width * penValue.DashOffset);
				if (needsScale || _pstate.StrokeStyle.DashArr != dashes || (dashes != null && !ExMath.DoubleIsZero(_pstate.StrokeStyle.DashPhase - phase))) {
					if ((needsScale || _pstate.StrokeStyle.DashArr != dashes) && dashes != null) {
						// The pattern array may come from the pen cache, so it is copied on the
						// first entry whose scaled value differs, and later entries are written
						// into the copy.
						double[] source		= dashes;
						for (int i = 0; i < dashes.Length; i++) {
							double scaled	= Content.QuantizeNum(width * source[i]);
							if (source != dashes)
								dashes[i]	= scaled;
							else if (!ExMath.DoubleIsZero(scaled - source[i])) {
								dashes		= new double[source.Length];
								Array.Copy(source, dashes, i);
								dashes[i]	= scaled;
							}
						}
					}
					_pc.SetDash(dashes, phase);
					_pstate.StrokeStyle.DashArr		= dashes;
					_pstate.StrokeStyle.DashPhase	= phase;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Writes region v into target. Each union of paths goes through BeginUnion, and a clip
		/// operator is written between unions. It returns the fill mode of the last union. With
		/// removeTransform, the region's canvas coordinates are mapped back through the inverse
		/// work matrix, so they can be written under the region's own transform.
		/// </summary>
		private FillModeT					WriteMultiOne<ContextT, PathT>(ref ContextT context, ref PathT target, ref RegionV v, bool addTransform, bool removeTransform) where PathT : IPathTarget<ContextT> {
			bool validInverse		= false;
			MatrixV inverse			= _workMatrix;
			RightAngleMatrixV inverseRight = default(RightAngleMatrixV);
			PointV pt				= default(PointV);
			if (removeTransform) {
				inverse.Invert();
				v.GetTransform(out MatrixV mv);
				inverse.Multiply(ref mv);
				// A right-angle inverse keeps rectangles as rectangles. An identity inverse means
				// no mapping is needed at all.
				if (inverseRight.TryInit(ref inverse)) {
					validInverse	= true;
					if (inverseRight.IsIdentity)
						removeTransform	= false;
				}
			}
			IList<RegionV.PathUnion> unions = v.Unions;
			// A region without unions is just its bounds rectangle. It becomes a four-point
			// polygon when the inverse is not right-angle.
			if (ListUtil.IsNullOrEmpty(unions)) {
				RectV bounds	= v.GetCompleteRawBounds();
				if (!removeTransform)
					target.Rect(ref context, bounds);
				else if (validInverse) {
					bounds		= inverseRight.InverseTransformRectExact(bounds);
					target.Rect(ref context, bounds);
				}
				else {
					inverse.TransformPoint(bounds.X, bounds.Y, out pt.X, out pt.Y);
					target.MoveTo(ref context, pt);
					inverse.TransformPoint(bounds.X + bounds.Width, bounds.Y, out pt.X, out pt.Y);
					target.LineTo(ref context, pt);
					inverse.TransformPoint(bounds.X + bounds.Width, bounds.Y + bounds.Height, out pt.X, out pt.Y);
					target.LineTo(ref context, pt);
					inverse.TransformPoint(bounds.X, bounds.Y + bounds.Height, out pt.X, out pt.Y);
					target.ClosedLineTo(ref context, pt);
				}
				return FillModeT.Winding;
			}
			int i					= 0;
			do {
				// Every union but the last is flagged as a clip path, so the state it prepares is
				// the clip state.
				target.BeginUnion(ref context, i + 1 < unions.Count);
				FillModeT previousFillMode = FillModeT.Winding;
				IList<RegionV.PathV> paths = unions[i].Paths;
				for (int j = 0; j < paths.Count; j++) {
					RegionV.PathV path	= paths[j];
					if (path.IsRect) {
						RectV rect		= v.GetCompleteRawBounds();
						if (!removeTransform)
							target.Rect(ref context, rect);
						else if (validInverse) {
							rect		= inverseRight.InverseTransformRectExact(rect);
							target.Rect(ref context, rect);
						}
						else {
							inverse.TransformPoint(rect.X, rect.Y, out pt.X, out pt.Y);
							target.MoveTo(ref context, pt);
							inverse.TransformPoint(rect.X + rect.Width, rect.Y, out pt.X, out pt.Y);
							target.LineTo(ref context, pt);
							inverse.TransformPoint(rect.X + rect.Width, rect.Y + rect.Height, out pt.X, out pt.Y);
							target.LineTo(ref context, pt);
							inverse.TransformPoint(rect.X, rect.Y + rect.Height, out pt.X, out pt.Y);
							target.ClosedLineTo(ref context, pt);
						}
					}
					else {
						IList<GraphicsPathV.PointType> pointTypeList	= path.PathTypes;
						IList<PointV> pointList							= path.Points;
						BezierToPoints bezPoints						= default(BezierToPoints);
						for (int k = 0; k < pointTypeList.Count; k++) {
							GraphicsPathV.PointType pointType			= pointTypeList[k];
							switch (pointType & GraphicsPathV.PointType.TypeMask) {
								case GraphicsPathV.PointType.Start:
									bezPoints.Pt						= pointList[k];
									if (removeTransform)
										inverse.TransformPoint(bezPoints.Pt, out bezPoints.Pt);
									target.MoveTo(ref context, bezPoints.Pt);
									break;
								case GraphicsPathV.PointType.Line:
									bezPoints.Pt						= pointList[k];
									if (removeTransform)
										inverse.TransformPoint(bezPoints.Pt, out bezPoints.Pt);
									if (target.LineTo(ref context, bezPoints.Pt)) {
										if (addTransform && (pointType & GraphicsPathV.PointType.Closed) != 0)
											_pc.ClosePath();
										// A union uses the even-odd rule as soon as any
										// contributing path has a non-Winding fill mode.
										if (previousFillMode == FillModeT.Winding)
											previousFillMode			= path.FillMode;
									}
									break;
								case GraphicsPathV.PointType.Bezier:
									bezPoints.CtrlPt0					= pointList[k];
									// A Bezier uses three points, so k advances past both control
									// points and the end point. The closed flag is read on the end
									// point.
									bezPoints.CtrlPt1					= pointList[++k];
									bezPoints.Pt						= pointList[++k];
									if (removeTransform) {
										inverse.TransformPoint(bezPoints.CtrlPt0, out bezPoints.CtrlPt0);
										inverse.TransformPoint(bezPoints.CtrlPt1, out bezPoints.CtrlPt1);
										inverse.TransformPoint(bezPoints.Pt, out bezPoints.Pt);
									}
									if (target.BezierTo(ref context, ref bezPoints)) {
										if (addTransform) {
											pointType					= pointTypeList[k];
											if ((pointType & GraphicsPathV.PointType.Closed) != 0)
												_pc.ClosePath();
										}
										if (previousFillMode == FillModeT.Winding)
											previousFillMode			= path.FillMode;
									}
									break;
							}
						}
					}
				}
				if (++i >= unions.Count)
					return previousFillMode;
				// A union that wrote nothing ends the loop, and Winding is returned.
				if (!target.HasPath)
					break;
				Path(previousFillMode);
			} while(true);
			return FillModeT.Winding;
		}
		
		/// <summary>
		/// Sets the clip from the current path with the nonzero or even-odd rule and ends the path
		/// without painting.
		/// </summary>
		private void						Path(FillModeT fill) {
				if (fill == FillModeT.Winding)
					_pc.ClipAndEndPath();
				else
					_pc.ClipOddAndEndPath();
		}
		
		/// <summary>
		/// Paints the current path with the nonzero or even-odd rule.
		/// </summary>
		private void						FillPath(FillModeT fill) {
			if (fill == FillModeT.Winding)
				_pc.Fill();
			else
				_pc.FillOdd();
		}
		
		/// <summary>
		/// Attaches this Graphics and the fill operation to a fresh writer. The brush state itself
		/// is prepared only once the first geometry arrives.
		/// </summary>
		private void						Reset                   (ref WriteMulti<BrushV, BrushState> writer) {
			writer._o				= this;
			writer._state._fillOp	= GetFillOp();
		}

		/// <summary>
		/// Drops all buffered content and every saved and emitted state, resets the requested state
		/// and matrices, then clears the canvas. A visible colour is painted as a square about
		/// 5.4e8 units wide, centred on the origin.
		/// </summary>
		public void							Clear				(ref ColorV color) {
			//PageContext.
			_pc.Clear();
			if (_pstack != null) {
				int i				= _pstack.Count;
				while (i > 0) {
					i--;
					_pstack[i].DecMemberRef();
				}
				_pstack.Clear();
			}
			//GraphicsState
			_pstate.DecMemberRef();
			_pstate					= new ContentState();
			//GraphicsState
			_gstate.DecMemberRef();
			_gstate					= new GraphicsState();
			//
			_workMatrix.SetToIdentity();
			GdipGetPageScale(out _workMatrix.M00, out _workMatrix.M11);
            if (!Use_yOrigin)
                _workMatrix.PostTranslate(_xOrigin, _yOrigin);
			_rootMatrix				= _workMatrix;
			_rootMatrixDirty		= false;
			_c.Clear();
			if (_pc.AlphaIsVisible(color.ScA)) {
				SolidBrushV temp	= new SolidBrushV();
				temp.Color			= color;
				double max			= 268435455.0;
				FillRect(temp, new RectV(-max, -max, max*2, max*2));
			}
		}
		
		public void						FillRect				(BrushV brush, in RectV rect) {
			// An empty rectangle or an invisible brush writes nothing at all, not even state
			// changes.
			if (rect.IsEmpty || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			// The writer prepares brush, clip and transform just before its first geometry, so the
			// fill operator is written only when geometry exists.
			temp.Add(ref brush, rect);
			if (temp._hasGeometry)
				FillPath(FillModeT.Winding);
		}
		
		public void						FillRect				(BrushV brush, in RectV rect, SizeV cornerRadius) {
			if (rect.IsEmpty || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			GraphicsPathV.AddRoundRect(ref brush, ref temp, in rect, ref cornerRadius);
			if (temp._hasGeometry)
				FillPath(FillModeT.Winding);
		}
		
		public void						FillPolygon<PointT>	(BrushV brush, AccessiblePoint<PointT> pts, FillModeT fillMode) {
			// A polygon needs at least two points.
			if (pts.Count <= 1 || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			temp.MoveTo(ref brush, pts[0]);
			for (int i = 1; i < pts.Count; i++)
				temp.LineTo(ref brush, pts[i]);
			if (temp._hasGeometry)
				FillPath(fillMode);
		}
		
		public void						FillEllipse				(BrushV brush, in RectV rect) {
			if (rect.IsEmpty || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			GraphicsPathV.AddEllipse(ref brush, temp, false, in rect);
			if (temp._hasGeometry)
				FillPath(FillModeT.Winding);
		}
		
		public void						FillPie					(BrushV brush, in RectV rect, double startAngle, double sweepAngle) {
			if (rect.IsEmpty || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			GraphicsPathV.AddPie(ref brush, temp, false, in rect, startAngle, sweepAngle);
			if (temp._hasGeometry)
				FillPath(FillModeT.Winding);
		}
		
		public void						FillClosedSpline<PointT>(BrushV brush, AccessiblePoint<PointT> pts, FillModeT fillMode, double tension) {
			// A closed spline needs at least three points.
			if (pts.Count <= 2 || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			GraphicsPathV.AddClosedSpline(ref brush, temp, false, pts, tension);
			if (temp._hasGeometry)
				FillPath(fillMode);
		}
		
		public void						FillPath				(BrushV brush, ref GraphicsPathV path) {
			// A path needs at least two points and is filled with its own fill mode.
			if (path.PointCount <= 1 || !brush.IsVisible(_pc))
				return;
			WriteMulti<BrushV, BrushState> temp = new WriteMulti<BrushV, BrushState>();
			Reset(ref temp);
			path.AddTo(ref brush, ref temp, false, null);
			if (temp._hasGeometry)
				FillPath(path.FillMode);
		}
		
		public void						FillRegion				(BrushV brush, ref GraphicsRegion region) {
			// An infinite region covers the canvas, so only an empty canvas makes it invisible. An
			// empty region is skipped.
			if (region.Ref.V.IsInfinite()) {
				if (_c.Bounds.IsEmpty)
					return;
			}
			else if (region.Ref.V.IsEmpty())
				return;
			if (!brush.IsVisible(_pc))
				return;
			if (region.Ref.V.IsInfinite()) {
				Fill(brush);
				return;
			}
			WriteMulti<BrushV, RegionState> temp = new WriteMulti<BrushV, RegionState>();
			temp._o					= this;
			// The region is written in its own stored transform. A container opened by the state
			// for that reason (_validStart) is closed again after the fill.
			region.Ref.V.GetTransform(out temp._state._matrix);
			FillModeT fill			= WriteMultiOne(ref brush, ref temp, ref region.Ref.V, false, false);
			if (temp._hasGeometry)
				FillPath(fill);
			if (temp._state._validStart)
				EndContainers(1);
		}

		/// <summary>
		/// Paints the whole canvas, flipped into the written coordinates, with an identity
		/// transform in the brush state.
		/// </summary>
		private void				Fill					(BrushV brush) {
			WriteMulti<BrushV, OpaqueBrushState>	temp = new WriteMulti<BrushV, OpaqueBrushState>() { _o = this };
			temp._state._fillOp				= GetFillOp();
			temp._state._scaledTransform	= MatrixV.Identity;
			RectV bounds			= _c.Bounds;
			bounds.Y				= GdipGetYConvert(bounds.Y, bounds.Height);
			temp.Add(ref brush, bounds);
			if (temp._hasGeometry)
				_pc.Fill();
		}
		
		/// <summary>
		/// Every stroke method follows this shape. Geometry is buffered through the writer, Start
		/// flushes the adorner's path into the content before the stroke operator, and End lets the
		/// adorner add its decorations, such as custom caps.
		/// </summary>
		public void						DrawLine				(ref PenV pen, PointV pt0, PointV pt1) {
			if (!pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.MoveTo(ref pen, pt0);
			temp.LineTo(ref pen, pt1);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawBezier				(ref PenV pen, PointV pt0, ref BezierToPoints pts) {
			if (!pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.MoveTo(ref pen, pt0);
			temp.BezierTo(ref pen, ref pts);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawRect				(ref PenV pen, in RectV rect) {
			if (rect.IsEmpty || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.Add(ref pen, rect);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawRect				(ref PenV pen, in RectV rect, SizeV cornerRadius) {
			if (rect.IsEmpty || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			GraphicsPathV.AddRoundRect(ref pen, ref temp, in rect, ref cornerRadius);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawEllipse				(ref PenV pen, in RectV rect) {
			if (rect.IsEmpty || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			GraphicsPathV.AddEllipse(ref pen, temp, true, in rect);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawArc					(ref PenV pen, in RectV rect, double startAngle, double sweepAngle) {
			if (rect.IsEmpty || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			GraphicsPathV.AddArc(ref pen, temp, in rect, startAngle, sweepAngle);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawPie					(ref PenV pen, in RectV rect, double startAngle, double sweepAngle) {
			if (rect.IsEmpty || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			GraphicsPathV.AddPie(ref pen, temp, true, in rect, startAngle, sweepAngle);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawSpline<PointT>		(ref PenV pen, AccessiblePoint<PointT> pts, int index, int count, double tension) {
			// The spline starts at pts[index] and uses the count points after it, so index + count
			// must be a valid index. Four points with index 0 and count 3 qualify.
			if (pts.Count <= index + count || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			PointV pt0				= pts[index];
			temp.MoveTo(ref pen, pt0);
			GraphicsPathV.SplineTo(ref pen, temp, pt0, pts, index + 1, count, tension);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawClosedSpline<PointT>(ref PenV pen, AccessiblePoint<PointT> pts, double tension) {
			if (pts.Count <= 2 || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			GraphicsPathV.AddClosedSpline(ref pen, temp, true, pts, tension);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawLines<PointT>		(ref PenV pen, AccessiblePoint<PointT> pts) {
			if (pts.Count <= 1 || !pen.IsVisible(_pc))
				return;

			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.MoveTo(ref pen, pts[0]);
			for (int i = 1; i < pts.Count; i++)
				temp.LineTo(ref pen, pts[i]);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawPolygon<PointT>		(ref PenV pen, AccessiblePoint<PointT> pts) {
			if (pts.Count <= 1 || !pen.IsVisible(_pc))
				return;

			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.MoveTo(ref pen, pts[0]);
			for (int i = 1; i < pts.Count; i++)
				temp.LineTo(ref pen, pts[i]);
			// Closing the path makes the stroke join the last point back to the first.
			temp.ClosePath();
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawBeziers<PointT>		(ref PenV pen, AccessiblePoint<PointT> pts) {
			// At least four points are needed. Each further three points make one curve and
			// leftovers are ignored, so six points draw one curve.
			if (pts.Count <= 3 || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			temp.MoveTo(ref pen, pts[0]);
			for (int i = 1; i + 3 <= pts.Count; i += 3) {
				BezierToPoints bezPts;
				bezPts.CtrlPt0		= pts[i];
				bezPts.CtrlPt1		= pts[i + 1];
				bezPts.Pt			= pts[i + 2];
				temp.BezierTo(ref pen, ref bezPts);
			}
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawRects<RectT>		(ref PenV pen, AccessibleRect<RectT> rects) {
			if (rects.Count <= 0 || !pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			for (int i = 0; i < rects.Count; i++) {
				RectV rect = rects[i];
				temp.Add(ref pen, rect);
			}
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		public void						DrawPath				(ref PenV pen, ref GraphicsPathV path) {
			if (!pen.IsVisible(_pc))
				return;
			WriteMulti<PenV, PenState> temp = new WriteMulti<PenV, PenState> { _o = this };
			// The path is added in stroke mode and keeps its own closed figures.
			path.AddTo(ref pen, ref temp, true, null);
			temp.Start();
			_pc.Stroke();
			temp.End();
		}
		
		/// <summary>
		/// Draws text laid out in a rectangle. Fill and stroke state is set first, using the
		/// approximate pen width, and the text writer then formats and writes the glyphs.
		/// </summary>
		public void					DrawString<FontT>			(string s, ref FontT font, BrushV brush, PenV? pen, in RectV layoutRectangle, ref StringFormatV format) where FontT : IFont<FontT, FontCore> {
			if (String.IsNullOrWhiteSpace(s))
				return;
			bool textFillIsVisible	= brush != null && brush.IsVisible(_pc);
			bool textStrokeIsVisible = pen.HasValue && pen.Value.IsVisible(_pc);
			if (!textFillIsVisible && !textStrokeIsVisible)
				return;
			//Note the current transform and state
			int level				= 0;
			Fill(brush, pen, ref level, out _, true);
			if (_sw == null)
				_sw					= new Canvas.StreamWrite(_c, _pc);
			_sw.SetDelegate();
			// 2 means fill and stroke, 1 stroke only, 0 fill only.
			int fontUse				= textStrokeIsVisible && textFillIsVisible? 2: textStrokeIsVisible? 1: 0;
			_sw.SetFont(_pstate, font.Core.Font, fontUse);
			// Flipping swaps the rectangle's edges, so the flipped top and bottom are passed as
			// the layout limits.
			double y				= GdipGetYConvert(layoutRectangle.Y, layoutRectangle.Height, out double bottom);
			int charsFormatted		= _c.FormatString(s, ref font, font.GetHeight(this), GdipMath.ConvertToWorld(font.Unit, _gstate.PageUnit, _dpiY, font.Size), layoutRectangle.X, y, layoutRectangle.X + layoutRectangle.Width, bottom, ref format, _sw);
			_sw.CState				= null;
			// Formatted characters count as drawing, so Flush has something to write.
			_pc.IncDrawCount(charsFormatted);
		}
		
		/// <summary>
		/// Draws text along a path. The path is flattened, and ShapedText places one item per
		/// character with a position and angle.
		/// </summary>
		public void				DrawString<FontT>	(string s, ref FontT font, BrushV brush, PenV? pen, GraphicsPathV path, ref StringFormatV format) where FontT : IFont<FontT, FontCore> {
			if (String.IsNullOrWhiteSpace(s))
				return;
			bool textFillIsVisible	= brush != null && brush.IsVisible(_pc);
			bool textStrokeIsVisible = pen.HasValue && pen.Value.IsVisible(_pc);
			if (!textFillIsVisible && !textStrokeIsVisible)
				return;
			int level				= 0;
			Fill(brush, pen, ref level, out _, true);
			if (_sw == null)
				_sw					= new Canvas.StreamWrite(_c, _pc);
			_sw.SetDelegate();
			int fontUse				= textStrokeIsVisible && textFillIsVisible? 2: textStrokeIsVisible? 1: 0;
			_sw.SetFont(_pstate, font.Core.Font, fontUse);
			GraphicsPathV cvPath	= new GraphicsPathV();
			cvPath.Init(ref path);
			cvPath.Flatten(0.25, true);
			int fontID				= _c.GetFont(new Canvas.FontConstruct(_sw.Font, _sw.GetFontUse()));
			ShapedText sh			= new ShapedText(_c._doc.mDoc, fontID, font.GetHeight(this), s, cvPath.Points);
			sh.FontID				= fontID;
			sh.Tracking				= format.CharSpacing;
			sh.HAlign				= format.Alignment;
			sh.VAlign				= format.LineAlignment;
			// Spacing and alignment are handed to ShapedText. The caller's format is left with
			// them zeroed and HorzScale at 100, so the per-character formatting does not apply
			// them again.
			format.CharSpacing		= 0.0;
			format.Alignment		= 0.0;
			format.LineAlignment	= 0.0;
			format.WordSpacing		= 0.0;
			format.HorzScale		= 100.0;
			sh.DrawShapedText();
			int total				= 0;
			for (int pos = 0; pos < sh.Items.Count; pos++) {
				ShapedText.Item si	= sh.Items[pos];
				double y			= GdipGetYConvert(si.Pos.Y, double.PositiveInfinity, out double bottom);
				double x			= si.Pos.X;
				// Each character is formatted at the origin inside its own save and restore, with
				// a matrix that moves and rotates it into place.
				_sw.Content.SaveState();
				MatrixV m			= MatrixV.Identity;
				m.Translate(x, y);
				m.Rotate(si.Angle);
				m.Translate(0.0, sh.VertOffset);
				_sw.Content.ConcatMatrix(ref m);
				total				+=  _c.FormatString(si.Char.ToString(), ref font, font.GetHeight(this), GdipMath.ConvertToWorld(font.Unit, _gstate.PageUnit, _dpiY, font.Size), 0.0, 0.0, double.PositiveInfinity, bottom, ref format, _sw);
				_sw.Content.RestoreState();
			}
			_pc.IncDrawCount(total);
			_sw.CState		= null;
		}

		/// <summary>
		/// Measures each character range by drawing the text into a temporary canvas of the
		/// rectangle's size, extracting the text again and selecting the ranges there. Ranges must
		/// lie inside the text and run forwards.
		/// </summary>
		public List<List<RectV>>	MeasureCharacterRanges<FontT>	(string text, ref FontT font, in RectV rect, ref StringFormatV format) where FontT : IFont<FontT, FontCore> {
			if ((object)font == null)
				throw new ArgumentNullException(/*font*/am.GetString("ex.nullParam", "font"));
			IndexRange[] ranges		= format.MeasurableCharRanges;
			if (String.IsNullOrEmpty(text) || ranges.Length == 0)
				return new List<List<RectV>>();
			foreach (IndexRange range in ranges) {
				if (range.Start < 0 || range.Start >= text.Length || range.End < 0 || range.End >= text.Length)
					throw new ArgumentOutOfRangeException(/*Character range not in bounds.*/am.GetString("ex.badCharRange"));
				else if (range.End < range.Start)
					throw new ArgumentOutOfRangeException(/*Character range starts after it ends.*/am.GetString("ex.badCharRange1"));
			}
			Canvas c				= Canvas.FromDimensions(rect.Width, rect.Height, DpiX, DpiY);
			using (c) {
				using (var g        = new Graphics(c)) {
					g.DrawString(text, ref font, new BrushV(), null, rect, ref format);
				}
				c.FlushGraphics();
				TextOperation ytext	= new TextOperation(c._doc);
				ytext.ShowArtifactText	= false;
				ytext.PageContents.AddPages();
				String ws			= ytext.GetText();
				int[] map			= new int[text.Length];
				int i				= 0;
				// Builds map from indices in text to indices in the extracted text, where wrapping
				// turns whitespace into line breaks. For example, "a b" extracted as "a\r\nb" maps
				// to 0, 1 and 3.
				for (int j = 0; j < ws.Length; j++) {
					if (ws[j] == '\r' || ws[j] == '\n') {
						while (i < text.Length && Char.IsWhiteSpace(text[i])) {
							map[i]	= j;
							i++;
						}
						while (j < ws.Length && (ws[j] == '\r' || ws[j] == '\n'))
							j++;
						if (j >= ws.Length)
							break;
					}
					if (text[i] == '\r' || text[i] == '\n') {
						while (i < text.Length && (text[i] == '\r' || text[i] == '\n')) {
							map[i]	= j;
							i++;
						}
						if (i >= text.Length)
							break;
					}
					map[i++]		= j;
				}
				//We now have to recover the regions defined by our indices
				MatrixV xform		= c.GetInitialXForm();
				List<List<RectV>> results = new List<List<RectV>>();
				foreach (IndexRange range in ranges) {
					int start		= map[range.Start];
					int end			= map[range.End];
					var segs		= ytext.Select(start, end - start + 1);
					List<RectV>x	= new List<RectV>();
					for (int k = 0; k < segs.Count; k++) {
						XRect box	= segs[k].Rect;
						c._doc.Rect.String = box.ToString();
						c._doc.FrameRect();
						RectV r		= new RectV(box.Left, box.Bottom, box.Width, box.Height);
						r			= xform.TransformRect(r);
						x.Add(r);
					}
					results.Add(x);
				}
				return results;
			}
		}

		public SizeV		MeasureString<FontT>			(string s, ref FontT font, ref StringFormatV format) where FontT : IFont<FontT, FontCore> {
			// The font size is converted to page units per axis, so different horizontal and
			// vertical resolutions are allowed for.
			return _c.MeasureString(s, ref font, GdipMath.ConvertToWorld(font.Unit, _gstate.PageUnit, _dpiX, font.Size), GdipMath.ConvertToWorld(font.Unit, _gstate.PageUnit, _dpiY, font.Size), ref format);
		}

		public void				DrawImage					(UniqueID image, System.Func<XImage> getXImage, ref MatrixV matrix) {
			// A non-invertible matrix draws nothing.
			if (!matrix.IsInvertible)//to match Gdip
				return;
			//If y is to be flipped, we do this before we perform the translation to ensure things are
			//still pixel-aligned. Once this is done we need not consider the y-flip in the code.
			MatrixV temp			= matrix;
			bool canSkipFlip		= true;
			if (!double.IsNaN(_yConv)) {
				temp.M20			-= temp.M10 * (1.0 - _yConv);
				temp.M21			+= temp.M11 * (1.0 - _yConv);
			}
			// When only the flip adjustment remains and it is identity, the work matrix is passed
			// as is, so TransformState can use the cheap root path.
			if (!temp.IsIdentity) {
				temp.PostMultiply(ref _workMatrix);
				canSkipFlip			= false;
			}
			else
				temp				= _workMatrix;
			ColorV color			= ColorV.Black;
			int level				= 0;
			// Black with alpha quantization sets only the alpha and transform. The colour is
			// skipped for images.
			Fill(GetFillOp(), ref color, null, true, ref temp, canSkipFlip, ref level);
			//Encode image content.
			string name				= _c.GetImage(image, getXImage);
			// Keeps the image object alive until GetImage has finished with it.
			GC.KeepAlive(image);
			if (name != null)
				_pc.DoXObject(name);
		}
		
		public string			GetPattern					(UniqueID image, System.Func<XImage> getXImage) {
			// Pattern names come from the canvas, so equal images or brushes can share one
			// resource.
			return _c.GetPattern(image, getXImage);
		}
		
		public string			GetPattern					(BrushV brush) {
			return _c.GetPattern(brush);
		}

		#region IGraphics<FontCore> Members

		/// <summary>
		/// Explicit interface members that forward to the public methods.
		/// </summary>
		void IGraphics<FontCore>.SetClip(in RectV a) {
			SetClip(a);
		}

		void IGraphics<FontCore>.IntersectClip(in RectV a) {
			IntersectClip(a);
		}

		void IGraphics<FontCore>.UnionClip(in RectV a) {
			UnionClip(a);
		}

		void IGraphics<FontCore>.FillRect(BrushV a, in RectV b) {
			FillRect(a, b);
		}

		void IGraphics<FontCore>.FillRect(BrushV a, in RectV b, SizeV c) {
			FillRect(a, b, c);
		}

		void IGraphics<FontCore>.FillEllipse(BrushV a, in RectV b) {
			FillEllipse(a, b);
		}

		void IGraphics<FontCore>.FillPie(BrushV a, in RectV b, double c, double d) {
			FillPie(a, b, c, d);
		}

		void IGraphics<FontCore>.DrawRect(ref PenV a, in RectV b) {
			DrawRect(ref a, b);
		}

		void IGraphics<FontCore>.DrawRect(ref PenV a, in RectV b, SizeV c) {
			DrawRect(ref a, b, c);
		}

		void IGraphics<FontCore>.DrawEllipse(ref PenV a, in RectV b) {
			DrawEllipse(ref a, in b);
		}

		void IGraphics<FontCore>.DrawArc(ref PenV a, in RectV b, double c, double d) {
			DrawArc(ref a, b, c, d);
		}

		void IGraphics<FontCore>.DrawPie(ref PenV a, in RectV b, double c, double d) {
			DrawPie(ref a, b, c, d);
		}

		void IGraphics<FontCore>.DrawString<FontT>(string a, ref FontT b, BrushV c, PenV? d, in RectV e, ref StringFormatV f) {
			DrawString(a, ref b, c, d, e, ref f);
		}

		List<List<RectV>> IGraphics<FontCore>.MeasureCharacterRanges<FontT>(string a, ref FontT b, in RectV c, ref StringFormatV d) {
			return MeasureCharacterRanges(a, ref b, c, ref d);
		}

		#endregion

		//
		[StructLayout(LayoutKind.Auto)]
		public struct SharedCacheV {
			/// <summary>
			/// Lazily created fill and stroke operations, shared through the canvas cache.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] IOp _fillOp;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] IOp _strokeOp;
	
			public				IOp						FillOp						{
				get {
					if (_fillOp == null) {
						IOp temp				= new FillOperation();
						// The barrier makes the object fully built before other threads can see
						// the field. Two racing threads may each create one, and the operations
						// hold no fields.
						Thread.MemoryBarrier();
						_fillOp					= temp;
					}
					return _fillOp;
				}
			}
			
			public				IOp						StrokeOp						{
				get {
					if (_strokeOp == null) {
						IOp temp				= new StrokeOperation();
						Thread.MemoryBarrier();
						_strokeOp				= temp;
					}
					return _strokeOp;
				}
			}
		}
	
		/// <summary>
		/// Abstracts fill against stroke: which emitted alpha and colour to read, how to format a
		/// colour or pattern, and how to write changes.
		/// </summary>
		public interface		IOp							{
			double				GetAlpha				(ContentState cstate);
			string				GetColor				(ContentState cstate);
			string				MakeColor				(ColorV color);
			string				MakeColor				(string pattern);
			void				SetAlpha				(Graphics g, double a);
			void				SetColor				(Graphics g, string color);
		}
		
		/// <summary>
		/// Per-call drawing state for WriteMulti. Prepare runs before the first geometry of a
		/// normal path, and PrepareClip before the first geometry of a clip union. A true result
		/// from either means later points must go through TransformPoint.
		/// </summary>
		private interface		IPathState<T0>			{
			bool					PrepareClip					(ref T0 context, Graphics graphics, ref int level);
			bool					Prepare						(ref T0 context, Graphics graphics, ref int level);
			void					TransformPoint				(ref T0 context, ref PointV point);
			//This method must return false when the transform is not valid.
			bool					TryGetRightAngleTransform	(ref T0 context, ref RightAngleMatrixV m);
		}
        
		/// <summary>
		/// Receiver of region and path geometry. HasPath reports whether anything was written, and
		/// ProducesPointPath reflects _alwaysAdd.
		/// </summary>
		private interface		IPathTarget<T0>			: IGraphicsPath<T0> {
			bool					HasPath						{get;}
			bool					ProducesPointPath			{get;}
			void					BeginUnion					(ref T0 context, bool isClipPath);
			bool					Rect						(ref T0 context, in RectV rect);
		}

		/// <summary>
		/// Turns path calls into adorner calls. It defers MoveTo until a segment follows, drops
		/// zero-length segments unless _alwaysAdd is set, runs the state's preparation lazily, and
		/// flips y on output.
		/// </summary>
		private sealed class WriteMulti<T0, T1> : IPathTarget<T0>, IGraphicsPath<T0> where T1 : IPathState<T0> {
			public Graphics					_o;
			public T1						_state;
			public int						_level;
			public bool						_alwaysAdd, _hasGeometry;
			bool							_prevPointPlotted, _emptyContour;
			PointV							_prevPoint;
			/// <summary>
			/// With bit 0 set (clip), TransformFleeting reads bit 4, otherwise bit 3. Bits 1 and 2
			/// mark Prepare and PrepareClip as already run.
			/// </summary>
			int								_flags;//Bit 0: clip path; bits 1/2: state prepared; bits 3/4: transform fleeting

			public WriteMulti() {
			}

			bool					TransformFleeting			{get {
				return (_flags & 0x08 << (_flags & 0x01)) != 0;
			}}

			/// <summary>
			/// Only records the point. Nothing is written until a segment follows, so a lone move
			/// produces no output.
			/// </summary>
			public void			MoveTo						(ref T0 context, PointV pt) {
				_prevPoint			= pt;
				_prevPointPlotted	= true;
				_emptyContour		= true;
			}
			
			public void			ContinueAt					(ref T0 context, PointV pt) {
				_prevPoint			= pt;
				_prevPointPlotted	= true;
				_emptyContour		= true;
			}

			void					HandlePrev					(ref T0 context) {
				// The first geometry in a normal path runs Prepare once, and the first geometry in
				// a clip union runs PrepareClip once. The matching transform bit is set when they
				// ask for point mapping.
				if ((_flags & 3) == 0) {
					_flags			|= 2;
					if (_state.Prepare(ref context, _o, ref _level))
						_flags		|= 8;
				}
				else if ((_flags & 5) == 1) {
					_flags			|= 4;
					if (_state.PrepareClip(ref context, _o, ref _level))
						_flags		|= 16;
				}
				_hasGeometry		= true;
			}
			
			void					LineToOne					(ref T0 context) {
				if (_emptyContour) {
					_emptyContour	= false;
					HandlePrev(ref context);
					if (TransformFleeting)
						_state.TransformPoint(ref context, ref _prevPoint);
                    _o.GdipGetYConvert(ref _prevPoint.Y);
					_o.PathAdorner.MoveTo(_prevPoint.X, _prevPoint.Y);
				}
			}
			
			public bool				LineTo						(ref T0 context, PointV pt) {
				// A segment without a current point starts from the origin.
				if (!_prevPointPlotted)
					MoveTo(ref context, default(PointV));
				// _prevPoint holds the untransformed point, so zero-length segments are detected
				// in the caller's coordinates.
				if (!_alwaysAdd && _prevPoint.DoubleEquals(pt))
					return false;
				LineToOne			(ref context);
				_prevPoint			= pt;
				if (TransformFleeting)
					_state.TransformPoint(ref context, ref pt);
                _o.GdipGetYConvert(ref pt.Y);
                _o.PathAdorner.LineTo(pt.X, pt.Y);
                return true;
            }
			
			public bool				ClosedLineTo				(ref T0 context, PointV pt) {
				if (!LineTo(ref context, pt))
					return false;
                _o.PathAdorner.ClosePath();
                _prevPointPlotted	= false;
				return true;
			}
			
			public bool				BezierTo					(ref T0 context, ref BezierToPoints pts) {
				if (!_prevPointPlotted)
					MoveTo(ref context, default(PointV));
				if (!_alwaysAdd && _prevPoint.DoubleEquals(pts.CtrlPt0) && pts.CtrlPt0.DoubleEquals(pts.CtrlPt1) && pts.CtrlPt1.DoubleEquals(pts.Pt))
					return false;
				LineToOne(ref context);
				// When the first control point equals the current point, the shorter curve form
				// that uses the current point is written.
				bool empty			= ExMath.DoubleIsZero(pts.CtrlPt0.X - _prevPoint.X) && ExMath.DoubleIsZero(pts.CtrlPt0.Y - _prevPoint.Y);
				_prevPoint			= pts.Pt;
				if (TransformFleeting) {
					if (!empty)
						_state.TransformPoint(ref context, ref pts.CtrlPt0);
					_state.TransformPoint(ref context, ref pts.CtrlPt1);
					_state.TransformPoint(ref context, ref pts.Pt);
				}
                _o.GdipGetYConvert(ref pts.CtrlPt1.Y);
                _o.GdipGetYConvert(ref pts.Pt.Y);
                if (empty) {
                    _o.PathAdorner.BezierToUsingCurrent(pts.CtrlPt1.X, pts.CtrlPt1.Y, pts.Pt.X, pts.Pt.Y);
				}
				else {
                    _o.GdipGetYConvert(ref pts.CtrlPt0.Y);
                    _o.PathAdorner.BezierTo(pts.CtrlPt0.X, pts.CtrlPt0.Y, pts.CtrlPt1.X, pts.CtrlPt1.Y, pts.Pt.X, pts.Pt.Y);
                }
                return true;
            }
			
			public bool				ClosedBezierTo				(ref T0 context, ref BezierToPoints pts) {
				if (!BezierTo(ref context, ref pts))
					return false;
                _o.PathAdorner.ClosePath();
				_prevPointPlotted	= false;
				return true;
			}
			
			public bool				ClosePath					() {
				// Closes only when something was written, and reports whether it did.
				if (_hasGeometry)
                    _o.PathAdorner.ClosePath();
				return _hasGeometry;
			}
			
			public void			Start						() {
                _o.PathAdorner.Flush();
            }
            
			public void			End							() {
                _o.PathAdorner.Adorn();
            }
            
			bool					IPathTarget<T0>.HasPath	{get {
				return _hasGeometry;
			}}

			bool					IPathTarget<T0>.ProducesPointPath {get {
				return _alwaysAdd;
			}}

			/// <summary>
			/// Each union starts clean. Anything buffered is flushed, and the clip bit selects
			/// which preparation and transform bits apply.
			/// </summary>
			public void			BeginUnion					(ref T0 context, bool isClipPath) {
                _o.PathAdorner.Flush();
				_hasGeometry		= false;
				_prevPointPlotted	= false;
				_emptyContour		= false;
				if (isClipPath) {
					_flags			|= 0x01;
				} else {
					_flags			&= ~0x01;
                }
            }
            
			/// <summary>
			/// Writes a rectangle. When points must be mapped and no right-angle form exists, it is
			/// written as a closed four-point polygon instead.
			/// </summary>
			public bool				Add							(ref T0 context, in RectV bounds) {
				if (!_alwaysAdd && bounds.IsEmpty)
					return false;
				HandlePrev(ref context);
				RectV rect			= bounds;
				if (TransformFleeting) {
					RightAngleMatrixV inverse = default(RightAngleMatrixV);
					if (!_state.TryGetRightAngleTransform(ref context, ref inverse)) {
						MoveTo					(ref context, new PointV(bounds.X, bounds.Y));
						bool result		=  LineTo(ref context, new PointV(bounds.X + bounds.Width, bounds.Y));
								result |= LineTo(ref context, new PointV(bounds.X + bounds.Width, bounds.Y + bounds.Height));
								result |= LineTo(ref context, new PointV(bounds.X, bounds.Y + bounds.Height));
						if (!result)
							return false;
						_o.PathAdorner.ClosePath();
					    _prevPointPlotted	= false;
						return true;
					}
					rect = inverse.TransformRectExact(bounds);
				}
                _emptyContour			= false;
                // After flipping, the rectangle's y is its flipped lower edge and the height stays
                // positive.
                _o.PathAdorner.Rect(rect.X, _o.GdipGetYConvert(rect.Y, rect.Height), rect.Width, rect.Height);
                _prevPointPlotted		= false;
				return true;
			}

			bool					IPathTarget<T0>.Rect		(ref T0 context, in RectV rect) {
				return Add(ref context, in rect);
			}
		}
		
		[StructLayout(LayoutKind.Auto)]
		private partial struct PenState : IPathState<PenV> {
			/// <summary>
			/// Pen-specific mapping matrix and whether it has been computed.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public MatrixV _scaledTransform;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool _validScaledTransform;
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct RegionState : IPathState<BrushV> {
			/// <summary>
			/// The region's own transform, and flags for the container opened to apply it, whether
			/// it was added, and whether matrix and brush still need writing.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public MatrixV _matrix;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool _validStart;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool _startAdded;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool _needsMatrixAndBrush;
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct BrushState : IPathState<BrushV> {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public IOp _fillOp;
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct OpaqueBrushState : IPathState<BrushV> {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public IOp _fillOp;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public MatrixV _scaledTransform;
		}

		/// <summary>
		/// Fill side of IOp. It reads and writes the fill colour and fill alpha of the emitted
		/// state.
		/// </summary>
		private sealed class FillOperation : IOp {
			public FillOperation() {
			}

			public double GetAlpha(ContentState a) {
				return a.FillAlpha;
			}

			public string GetColor(ContentState a) {
				return a.Fill;
			}

			public string MakeColor(ColorV a) {
				return Content.GetStrokeOrFillColor(a, false);
			}

			public string MakeColor(string a) {
				return Content.GetStrokeOrFillPattern(a, false);
			}

			public void SetAlpha(Graphics a, double b) {
				// The alpha is written only when it differs by more than 1e-05, and the emitted
				// state records it.
				if (!ExMath.UnitsAreEqual(b, a._pstate.FillAlpha, 1e-05)) {
					a._pc.SetGStateFillAlpha(new Canvas.AlphaConstruct(b));
					a._pstate.FillAlpha = b;
				}
			}

			public void SetColor(Graphics a, string b) {
				if (b != a._pstate.Fill) {
					a._pc.Fill(b);
					a._pstate.Fill = b;
				}
			}
		}

		/// <summary>
		/// Stroke side of IOp, mirroring FillOperation for the stroke colour and stroke alpha.
		/// </summary>
		private sealed class StrokeOperation : IOp {
			public StrokeOperation() {
			}

			public double GetAlpha(ContentState a) {
				return a.StrokeAlpha;
			}

			public string GetColor(ContentState a) {
				return a.Stroke;
			}

			public string MakeColor(ColorV a) {
				return Content.GetStrokeOrFillColor(a, true);
			}

			public string MakeColor(string a) {
				return Content.GetStrokeOrFillPattern(a, true);
			}

			public void SetAlpha(Graphics a, double b) {
				if (!ExMath.UnitsAreEqual(b, a._pstate.StrokeAlpha, 1e-05)) {
					a._pc.SetGStateStrokeAlpha(new Canvas.AlphaConstruct(b));
					a._pstate.StrokeAlpha = b;
				}
			}

			public void SetColor(Graphics a, string b) {
				if (b != a._pstate.Stroke) {
					a._pc.Stroke(b);
					a._pstate.Stroke = b;
				}
			}
		}
	}
}
