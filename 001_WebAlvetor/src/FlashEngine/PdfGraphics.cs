/*
 * Builds a PDF content stream for vector drawing, and keeps a shadow graphics state so that color,
 * alpha and pen operators already in force are not emitted again. Each drawing method first brings
 * the fill or stroke state into line through TrySetFillRgbColor, TrySetFillColor or TrySetPen. It
 * then appends path operators to the content stream and grows a bounding box through UpdateBounds,
 * which maps each area through the current matrix. Save and Restore keep the content stream's
 * nesting and a stack of state copies in step, and callers pass outSaved and outRestore flags so
 * every pushed state is later popped. NewTransparencyGroup packages the stream, the registered
 * resources and the bounds into a form XObject that NewTransparencyExtGState can reference as a
 * soft mask.
 */
using MediaLineJoin = WebAlvetor.ABCpdf14.Internal.MediaLineJoin;
using Objects = WebAlvetor.ABCpdf14.Objects;
using Atoms = WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	internal abstract class PdfGraphics
	{
		/// <summary>
		/// Callback that TryInvokeAndConcatenateMatrix runs before the matrix is concatenated;
		/// leaving outInvoke false afterwards cancels the concatenation.
		/// </summary>
		public delegate void InvocationMethod(ref bool outInvoke);

		/// <summary>
		/// Holds the state copies pushed by Save and popped by Restore; it must stay balanced with
		/// the content stream's own nesting, and Restore on an empty stack throws from Stack.Pop.
		/// </summary>
		private Stack<PdfGraphicsState> _stateStack = new Stack<PdfGraphicsState>();

		/// <summary>
		/// Mirrors what has already been emitted, so setters can compare against it and skip
		/// operators that would change nothing.
		/// </summary>
		private PdfGraphicsState _state = new PdfGraphicsState();

		private PdfResourceDictionary _resources;

		/// <summary>
		/// Union of everything drawn, already mapped through the matrix in force at draw time; null
		/// until the first draw, and set back to null by ClearContent or by IntersectExternalBounds
		/// with a null rectangle.
		/// </summary>
		private RefRectD _bounds;

		private PdfContentStream _contentStream;

		/// <summary>
		/// Snapshot taken by SetExternalMatrix and used only to map rectangles in
		/// IntersectExternalBounds; ClearContent leaves it in place.
		/// </summary>
		private MatrixD _externalMatrix;

		/// <summary>
		/// Per-alpha cache of registered ExtGState names for fill opacity, indexed by the alpha
		/// byte, so each alpha value is fetched and added to the resources once.
		/// </summary>
		private Resource<Objects.IndirectObject>[] _fillAlphaStates;

		private Resource<Objects.IndirectObject>[] _strokeAlphaStates;

		/// <summary>
		/// Return an <see cref="T:WebAlvetor.FlashEngine.PdfObjectManager">PdfObjectManager</see> for external <see
		/// cref="T:WebAlvetor.ABCpdf14.Objects.IndirectObject">IndirectObject</see>s
		/// </summary>
		public abstract PdfObjectManager GetObjectManager();

		/// <summary>
		/// An empty result means no mask state could be made and nothing is drawn; outTransformed
		/// true makes TryInvokeAndFill set the state before the image matrix is applied rather than
		/// after.
		/// </summary>
		protected abstract Resource<Objects.IndirectObject> GetMaskExtGStateName(PdfImageColor color, out bool outTransformed);

		/// <summary>
		/// Receives the area being painted, already widened by the pen width when called for a
		/// stroke.
		/// </summary>
		protected abstract Resource<Objects.IndirectObject> GetMaskExtGStateName(PdfPatternColor color, RefRectD bounds);

		public PdfGraphics(PdfGraphicsCache cache, PdfGraphicsOptions options)
		{
			_resources = new PdfResourceDictionary(options);
			_contentStream = new PdfContentStream(cache, options);
			// 256 slots cover every byte value, so indexing with (int)alpha always stays in range.
			_fillAlphaStates = new Resource<Objects.IndirectObject>[256];
			_strokeAlphaStates = new Resource<Objects.IndirectObject>[256];
		}

		public PdfGraphicsCache Cache
		{
			get
			{
				return _contentStream.Cache;
			}
			
		}

		public PdfGraphicsOptions Options
		{
			get
			{
				return _contentStream.Options;
			}
			
		}

		public PdfGraphicsState GraphicsState
		{
			get
			{
				return _state;
			}
			
		}

		public PdfResourceDictionary ResourceDictionary
		{
			get
			{
				return _resources;
			}
			
		}

		public RefRectD Bounds
		{
			get
			{
				return _bounds;
			}
			
		}

		public PdfContentStream ContentStream
		{
			get
			{
				return _contentStream;
			}
			
		}

		public MatrixD ExternalMatrix
		{
			get
			{
				return _externalMatrix;
			}
			
		}

		/// <summary>
		/// Clear all rendered content, restoring this instance to a blank state.
		/// </summary>
		public virtual void ClearContent()
		{
			// The alpha caches are cleared along with the resource dictionary because the cached
			// names belong to that dictionary and would otherwise point at resources that are
			// gone.
			_stateStack.Clear();
			_state.Clear();
			_resources.Clear();
			_bounds = null;
			_contentStream.Clear();
			Array.Clear(_fillAlphaStates, 0, _fillAlphaStates.Length);
			Array.Clear(_strokeAlphaStates, 0, _strokeAlphaStates.Length);
		}

		/// <summary>
		/// Clips the drawn bounds to a rectangle given in the external coordinate space. Nothing
		/// happens while nothing has been drawn, and a null rectangle discards the bounds.
		/// Otherwise the rectangle is mapped through the saved external matrix first; for example,
		/// with a matrix that scales by 2, rect (0,0,10,10) becomes (0,0,20,20) before the
		/// intersection.
		/// </summary>
		public void IntersectExternalBounds(RefRectD rect)
		{
			if (_bounds == null)
			{
				return;
			}
			if (rect == null)
			{
				_bounds = null;
				return;
			}
			if (_externalMatrix != null)
			{
				double x = default(double);
				double y = default(double);
				double width = default(double);
				double height = default(double);
				_externalMatrix.GetRectBounds(rect, out x, out y, out width, out height);
				_bounds = RefRectD.Intersect(_bounds, x, y, width, height);
			}
			else
			{
				_bounds = RefRectD.Intersect(_bounds, rect);
			}
		}

		private void UpdateBounds(RefRectD rect)
		{
			if (!(rect == null))
			{
				// A zero fuzz grows nothing, so the rectangle is mapped exactly as given.
				UpdateBounds(rect.X, rect.Y, rect.Width, rect.Height, 0.0);
			}
		}

		private void UpdateBounds(RefRectD rect, double fuzz)
		{
			if (!(rect == null))
			{
				UpdateBounds(rect.X, rect.Y, rect.Width, rect.Height, fuzz);
			}
		}

		private void UpdateBounds(double x, double y, double w, double h)
		{
			UpdateBounds(x, y, w, h, 0.0);
		}

		/// <summary>
		/// Grows the rectangle by half the fuzz on every side before mapping it through the current
		/// matrix, then unions the result into _bounds. For example, (10,10,100,50) with fuzz 4
		/// becomes (8,8,104,54) before the transform. The first call creates _bounds and later
		/// calls extend it in place.
		/// </summary>
		private void UpdateBounds(double x, double y, double w, double h, double fuzz)
		{
			if (fuzz > 0.0)
			{
				double half = fuzz / 2.0;
				_state.Matrix.GetRectBounds(x - half, y - half, w + fuzz, h + fuzz, out x, out y, out w, out h);
			}
			else
			{
				_state.Matrix.GetRectBounds(x, y, w, h, out x, out y, out w, out h);
			}
			if (_bounds == null)
			{
				_bounds = new RefRectD(x, y, w, h);
			}
			else
			{
				_bounds.Union(x, y, w, h);
			}
		}

		public bool CompressExternalContent
		{
			get
			{
				// Each property read and each of the wrappers below asks the subclass for its
				// object manager again, with no caching here.
				return GetObjectManager().CompressExternalContent;
			}
			
		}

		/// <summary>
		/// Get stored information
		/// </summary>
		public string GetInfo(int id, string type)
		{
			return GetObjectManager().GetInfo(id, type);
		}

		public void SetInfo(int id, string type, string info)
		{
			GetObjectManager().SetInfo(id, type, info);
		}

		public void SetInfo(int id, string type, int info)
		{
			GetObjectManager().SetInfo(id, type, info);
		}

		public Objects.StreamObject NewStreamObject(string value)
		{
			return GetObjectManager().NewStreamObject(value);
		}

		public Objects.IndirectObject NewObject(string value)
		{
			return GetObjectManager().NewObject(value);
		}

		protected PdfName AddXObject(Objects.StreamObject obj)
		{
			return _resources.AddXObject(obj);
		}

		protected PdfName GetXObjectName(Objects.StreamObject obj)
		{
			return _resources.GetXObjectName(obj);
		}

		protected PdfName AddExtGState(Objects.IndirectObject obj)
		{
			return _resources.AddExtGState(obj);
		}

		protected PdfName GetExtGStateName(Objects.IndirectObject obj)
		{
			return _resources.GetExtGStateName(obj);
		}

		protected PdfName AddPattern(Objects.IndirectObject obj)
		{
			return _resources.AddPattern(obj);
		}

		protected PdfName GetPatternName(Objects.IndirectObject obj)
		{
			return _resources.GetPatternName(obj);
		}

		protected PdfName AddFont(Objects.FontObject obj)
		{
			return _resources.AddFont(obj);
		}

		protected Resource<Objects.FontObject> GetFont(Objects.FontObject obj)
		{
			return _resources.GetFont(obj);
		}

		/// <summary>
		/// The matrix is cloned, so later concatenations on _state.Matrix do not move the saved
		/// external matrix.
		/// </summary>
		public void SetExternalMatrix()
		{
			_externalMatrix = _state.Matrix.Clone();
		}

		/// <summary>
		/// The state pushed is a copy, so changes made after Save affect only _state and are
		/// dropped when Restore swaps the copy back in.
		/// </summary>
		public void Save()
		{
			_contentStream.Save();
			_stateStack.Push(new PdfGraphicsState(_state));
		}

		public void Restore()
		{
			_contentStream.Restore();
			_state = _stateStack.Pop();
		}

		public void DebugMarkState(bool subtractOne)
		{
		}

		public void DebugCheckState(bool subtractOne)
		{
		}

		public bool TryConcatenateMatrix(ISwfMatrix matrix)
		{
			return TryConcatenateMatrix(matrix.ToMatrixD());
		}

		/// <summary>
		/// Composes the current matrix with the new one and rejects the result when it is not very
		/// invertible; in that case nothing is emitted and the state is left as it was. While a
		/// clip ExtGState is active, the matrices concatenated since it was set are also
		/// accumulated in MatrixAfterClipExtGState, starting from a clone of the first.
		/// </summary>
		public bool TryConcatenateMatrix(MatrixD matrix)
		{
			MatrixD matrixD = new MatrixD(_state.Matrix, matrix);
			if (!matrixD.IsVeryInvertible)
			{
				return false;
			}
			_contentStream.ConcatenateMatrix(matrix);
			_state.Matrix = matrixD;
			if (_state.ClipExtGState.Value != null)
			{
				if (_state.MatrixAfterClipExtGState == null)
				{
					_state.MatrixAfterClipExtGState = matrix.Clone();
				}
				else
				{
					_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
				}
			}
			return true;
		}

		public void TrySaveAndConcatenateMatrix(out bool outSaved, ISwfMatrix matrix)
		{
			TrySaveAndConcatenateMatrix(out outSaved, matrix.ToMatrixD());
		}

		/// <summary>
		/// Same as TryConcatenateMatrix, but it saves before emitting; when outSaved comes back
		/// true, the caller owns a matching Restore.
		/// </summary>
		public void TrySaveAndConcatenateMatrix(out bool outSaved, MatrixD matrix)
		{
			MatrixD matrixD = new MatrixD(_state.Matrix, matrix);
			if (matrixD.IsVeryInvertible)
			{
				Save();
				outSaved = true;
				_contentStream.ConcatenateMatrix(matrix);
				_state.Matrix = matrixD;
				if (_state.ClipExtGState.Value != null)
				{
					if (_state.MatrixAfterClipExtGState == null)
					{
						_state.MatrixAfterClipExtGState = matrix.Clone();
					}
					else
					{
						_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
					}
				}
			}
			else
			{
				outSaved = false;
			}
		}

		/// <summary>
		/// The callback runs before the matrix is concatenated, so whatever it emits sits in the
		/// untransformed space. A near-singular matrix sets outInvoke to false without calling it.
		/// </summary>
		public void TryInvokeAndConcatenateMatrix(ref bool outInvoke, MatrixD matrix, InvocationMethod invoke)
		{
			MatrixD matrixD = new MatrixD(_state.Matrix, matrix);
			if (matrixD.IsVeryInvertible)
			{
				invoke(ref outInvoke);
				if (!outInvoke)
				{
					return;
				}
				_contentStream.ConcatenateMatrix(matrix);
				_state.Matrix = matrixD;
				if (_state.ClipExtGState.Value != null)
				{
					if (_state.MatrixAfterClipExtGState == null)
					{
						_state.MatrixAfterClipExtGState = matrix.Clone();
					}
					else
					{
						_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
					}
				}
			}
			else
			{
				outInvoke = false;
			}
		}

		public void SetClipExtGState(Resource<Objects.IndirectObject> resource)
		{
			// Compares by object reference, so setting the same ExtGState twice emits nothing. A
			// new one resets MatrixAfterClipExtGState, so accumulation starts again from this
			// point.
			if (!((object)_state.ClipExtGState.Value == (object)resource.Value))
			{
				_contentStream.SetExtGState(resource.Name);
				_state.ClipExtGState = resource;
				_state.MatrixAfterClipExtGState = null;
			}
		}

		protected void DoImage(PdfName name)
		{
			// Image XObjects occupy the unit square of their space, so the bounds grow by
			// (0,0,1,1) mapped through the current matrix.
			_contentStream.DoXObject(name);
			UpdateBounds(0.0, 0.0, 1.0, 1.0);
		}

		public void DoFormXObject(Resource<FormXObject> resource)
		{
			// A form carries its own bounds, which are mapped through the current matrix like any
			// drawn rectangle.
			_contentStream.DoXObject(resource.Name);
			UpdateBounds(resource.Value.Bounds);
		}

		public void FillText(Argb color, Resource<Objects.FontObject> resource, double fontSize, string content, RefRectD bounds, ref bool outSaved)
		{
			// When the color cannot be set, for example when alpha is 0, the text is skipped
			// entirely and the bounds do not grow.
			if (TrySetFillRgbColor(color, ref outSaved))
			{
				_contentStream.BeginText(resource.Name, fontSize);
				_contentStream.Append(content);
				UpdateBounds(bounds);
			}
		}

		public void FillText(PdfColor color, Resource<Objects.FontObject> resource, double fontSize, string content, RefRectD bounds, ref bool outSaved)
		{
			// outRestore is set only when a pattern mask pushed an extra state; the finally pops
			// it even if drawing throws.
			bool outRestore = false;
			try
			{
				if (TrySetFillColor(color, ref outSaved, ref outRestore, bounds))
				{
					_contentStream.BeginText(resource.Name, fontSize);
					_contentStream.Append(content);
					UpdateBounds(bounds);
				}
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		public void ClipRectangle(RefRectD rect)
		{
			// Clipping does not change _bounds.
			_contentStream.AddRectangle(rect);
			_contentStream.ClipWinding();
		}

		public void ClipPathAlternate(PdfGraphicsPath gpath)
		{
			PdfContentStream contentStream = gpath.ContentStream;
			if (contentStream.OperationCount > 0)
			{
				_contentStream.Append(contentStream);
				_contentStream.ClipAlternate();
			}
			else
			{
				// An empty path clips to the cache's empty rectangle, so later drawing is hidden
				// rather than left unclipped.
				ClipRectangle(_contentStream.Cache.EmptyRect);
			}
		}

		public void FillRectangle(Argb color, RefRectD rect, ref bool outSaved)
		{
			if (TrySetFillRgbColor(color, ref outSaved))
			{
				_contentStream.AddRectangle(rect);
				UpdateBounds(rect);
				_contentStream.FillWinding();
			}
		}

		public void FillRectangle(PdfColor color, RefRectD rect, ref bool outSaved)
		{
			// Image colors are painted through TryInvokeAndFill with this callback, which skips a
			// null rect itself; other colors are rejected for a null rect by TrySetFillColor.
			// outSaved is not touched on the image path.
			InvocationMethod fill = new InvocationMethod(delegate(ref bool outInvoke)
			{
				if (rect != null)
				{
					_contentStream.AddRectangle(rect);
					UpdateBounds(rect);
					_contentStream.FillWinding();
				}
			});
			if (color is PdfImageColor imageColor)
			{
				TryInvokeAndFill(imageColor, fill);
				return;
			}
			bool outRestore = false;
			try
			{
				if (TrySetFillColor(color, ref outSaved, ref outRestore, rect))
				{
					_contentStream.AddRectangle(rect);
					UpdateBounds(rect);
					_contentStream.FillWinding();
				}
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		public void FillPathWinding(PdfColor color, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream contentStream = gpath.ContentStream;
			// A path with no operations draws nothing and leaves the fill state unchanged.
			if (contentStream.OperationCount <= 0)
			{
				return;
			}
			InvocationMethod fill = new InvocationMethod(delegate(ref bool outInvoke)
			{
				_contentStream.Append(contentStream);
				UpdateBounds(gpath.Bounds);
				_contentStream.FillWinding();
			});
			if (color is PdfImageColor imageColor)
			{
				TryInvokeAndFill(imageColor, fill);
				return;
			}
			bool outRestore = false;
			try
			{
				if (TrySetFillColor(color, ref outSaved, ref outRestore, gpath.Bounds))
				{
					_contentStream.Append(contentStream);
					UpdateBounds(gpath.Bounds);
					_contentStream.FillWinding();
				}
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		public void FillPathAlternate(PdfColor color, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream contentStream = gpath.ContentStream;
			if (contentStream.OperationCount <= 0)
			{
				return;
			}
			// Identical to FillPathWinding except that the path ends with FillAlternate.
			InvocationMethod fill = new InvocationMethod(delegate(ref bool outInvoke)
			{
				_contentStream.Append(contentStream);
				UpdateBounds(gpath.Bounds);
				_contentStream.FillAlternate();
			});
			if (color is PdfImageColor imageColor)
			{
				TryInvokeAndFill(imageColor, fill);
				return;
			}
			bool outRestore = false;
			try
			{
				if (TrySetFillColor(color, ref outSaved, ref outRestore, gpath.Bounds))
				{
					_contentStream.Append(contentStream);
					UpdateBounds(gpath.Bounds);
					_contentStream.FillAlternate();
				}
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		/// <summary>
		/// When the image has a mask, its ExtGState is fetched, and an empty one draws nothing. The
		/// state is saved so the finally can undo it. A transformed mask state is emitted before
		/// the image matrix, and any other mask state after it. With a non-identity matrix, fill
		/// runs and then the matrix is concatenated; a near-singular matrix stops here. With a null
		/// or identity matrix, fill is never called, and only the image XObject is painted.
		/// </summary>
		private void TryInvokeAndFill(PdfImageColor color, InvocationMethod fill)
		{
			bool outRestore = false;
			MatrixD matrixD = color.Matrix;
			try
			{
				Resource<Objects.IndirectObject> extGState = default(Resource<Objects.IndirectObject>);
				if (color.Image.Mask != null)
				{
					extGState = GetMaskExtGStateName(color, out var outTransformed);
					if (extGState.IsEmpty)
					{
						return;
					}
					Save();
					outRestore = true;
					if (outTransformed)
					{
						_contentStream.SetExtGState(extGState.Name);
						// Clearing the local prevents the same state from being emitted a second
						// time after the matrix.
						extGState = Resource<Objects.IndirectObject>.Empty;
					}
				}
				if (matrixD != null && !matrixD.IsIdentity)
				{
					bool outInvoke = true;
					TryInvokeAndConcatenateMatrix(ref outInvoke, matrixD, fill);
					if (!outInvoke)
					{
						return;
					}
				}
				if (!extGState.IsEmpty)
				{
					_contentStream.SetExtGState(extGState.Name);
				}
				_contentStream.DoXObject(color.Name);
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		/// <summary>
		/// The area is widened by the pen width so the bounds cover the stroke, which extends half
		/// the width beyond the path on each side.
		/// </summary>
		public void DrawRectangle(PdfPen pen, RefRectD rect, ref bool outSaved)
		{
			bool outRestore = false;
			try
			{
				if (TrySetPen(pen, ref outSaved, ref outRestore, rect))
				{
					_contentStream.AddRectangle(rect);
					UpdateBounds(rect, pen.Width);
					_contentStream.Stroke();
				}
			}
			finally
			{
				if (outRestore)
				{
					Restore();
				}
			}
		}

		public void DrawPath(PdfPen pen, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream contentStream = gpath.ContentStream;
			if (contentStream.OperationCount > 0)
			{
				bool outRestore = false;
				try
				{
					if (TrySetPen(pen, ref outSaved, ref outRestore, gpath.Bounds))
					{
						_contentStream.Append(contentStream);
						UpdateBounds(gpath.Bounds, pen.Width);
						_contentStream.Stroke();
					}
				}
				finally
				{
					if (outRestore)
					{
						Restore();
					}
				}
			}
		}

		/// <summary>
		/// Same as DrawPath, but CloseAndStroke closes the current subpath before stroking it.
		/// </summary>
		public void DrawClosedPath(PdfPen pen, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream contentStream = gpath.ContentStream;
			if (contentStream.OperationCount > 0)
			{
				bool outRestore = false;
				try
				{
					if (TrySetPen(pen, ref outSaved, ref outRestore, gpath.Bounds))
					{
						_contentStream.Append(contentStream);
						UpdateBounds(gpath.Bounds, pen.Width);
						_contentStream.CloseAndStroke();
					}
				}
				finally
				{
					if (outRestore)
					{
						Restore();
					}
				}
			}
		}

		/// <summary>
		/// The first use of an alpha asks the object manager for an ExtGState and registers it; a
		/// null object or name returns false with nothing emitted. Later calls with the same alpha
		/// reuse the cached name. A state is saved once, when the caller has not saved yet, so the
		/// caller's Restore removes the alpha again.
		/// </summary>
		public bool SetFillAlpha(byte alpha, ref bool outSaved)
		{
			PdfName pdfName = default(PdfName);
			if (!_fillAlphaStates[(int)alpha].IsEmpty)
			{
				pdfName = _fillAlphaStates[(int)alpha].Name;
			}
			else
			{
				Objects.IndirectObject fillAlphaExtGState = GetObjectManager().GetFillAlphaExtGState(alpha);
				if (fillAlphaExtGState == null)
				{
					return false;
				}
				pdfName = AddExtGState(fillAlphaExtGState);
				if (pdfName == null)
				{
					return false;
				}
				_fillAlphaStates[(int)alpha].Name = pdfName;
				_fillAlphaStates[(int)alpha].Value = fillAlphaExtGState;
			}
			if (!outSaved)
			{
				Save();
				outSaved = true;
			}
			_contentStream.SetExtGState(pdfName);
			return true;
		}

		/// <summary>
		/// Same caching and save rule as SetFillAlpha, with a separate array for stroke opacity.
		/// </summary>
		public bool SetStrokeAlpha(byte alpha, ref bool outSaved)
		{
			PdfName pdfName = default(PdfName);
			if (!_strokeAlphaStates[(int)alpha].IsEmpty)
			{
				pdfName = _strokeAlphaStates[(int)alpha].Name;
			}
			else
			{
				Objects.IndirectObject strokeAlphaExtGState = GetObjectManager().GetStrokeAlphaExtGState(alpha);
				if (strokeAlphaExtGState == null)
				{
					return false;
				}
				pdfName = AddExtGState(strokeAlphaExtGState);
				if (pdfName == null)
				{
					return false;
				}
				_strokeAlphaStates[(int)alpha].Name = pdfName;
				_strokeAlphaStates[(int)alpha].Value = strokeAlphaExtGState;
			}
			if (!outSaved)
			{
				Save();
				outSaved = true;
			}
			_contentStream.SetExtGState(pdfName);
			return true;
		}

		/// <summary>
		/// Returns at once when the same ARGB is already the fill. An RGB-only change emits just
		/// the color. When alpha changes, going from translucent back to opaque with a save open
		/// pops that save instead of emitting a new ExtGState, then re-reads the restored fill to
		/// decide whether RGB must be emitted. Alpha 0 returns false so the shape is skipped; any
		/// other alpha sets a fill-alpha ExtGState first.
		/// </summary>
		private bool TrySetFillRgbColor(Argb color, ref bool outSaved)
		{
			PdfRgbColor pdfRgbColor = (object)_state.FillColor as PdfRgbColor;
			if (pdfRgbColor != null && pdfRgbColor.Color == color)
			{
				return true;
			}
			byte newAlpha = color.A;
			int currentAlpha;
			if (pdfRgbColor != null)
			{
				currentAlpha = pdfRgbColor.Color.A;
			}
			else
			{
				currentAlpha = byte.MaxValue;
			}
			if (newAlpha != currentAlpha)
			{
				// Example: the current fill is (A=128, red), the new one is (A=255, red), and
				// outSaved is true. Restore removes the alpha state, and no color operator follows
				// when the restored fill is also opaque red.
				if (outSaved && color.A >= byte.MaxValue && pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
				{
					Restore();
					outSaved = false;
					pdfRgbColor = (object)_state.FillColor as PdfRgbColor;
				}
				else if (color.A <= 0 || !SetFillAlpha(color.A, ref outSaved))
				{
					return false;
				}
				if (pdfRgbColor == null || color.R != pdfRgbColor.Color.R || color.G != pdfRgbColor.Color.G || color.B != pdfRgbColor.Color.B)
				{
					_contentStream.SetFillRgbColor(color);
				}
			}
			else
			{
				_contentStream.SetFillRgbColor(color);
			}
			_state.FillColor = new PdfRgbColor(color);
			return true;
		}

		/// <summary>
		/// Works like TrySetFillRgbColor but also handles gray and pattern colors; a null bounds or
		/// any other color type returns false. Gray and pattern colors carry no alpha, so a
		/// translucent RGB fill in force is undone first, either by popping the open save or by
		/// setting alpha 255.
		/// </summary>
		private bool TrySetFillColor(PdfColor color, ref bool outSaved, ref bool outRestore, RefRectD bounds)
		{
			if (bounds == null)
			{
				return false;
			}
			if (_state.FillColor.Equals(color))
			{
				return true;
			}
			PdfRgbColor pdfRgbColor = _state.FillColor as PdfRgbColor;
			if (color is PdfRgbColor newRgbColor)
			{
				byte newAlpha = newRgbColor.Color.A;
				int currentAlpha;
				if (pdfRgbColor == null)
				{
					currentAlpha = byte.MaxValue;
				}
				else
				{
					currentAlpha = pdfRgbColor.Color.A;
				}
				if (newAlpha != currentAlpha)
				{
					if (outSaved && newRgbColor.Color.A >= byte.MaxValue && pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
					{
						Restore();
						outSaved = false;
						pdfRgbColor = _state.FillColor as PdfRgbColor;
					}
					else if (newRgbColor.Color.A <= 0 || !SetFillAlpha(newRgbColor.Color.A, ref outSaved))
					{
						return false;
					}
					if (pdfRgbColor == null || newRgbColor.Color.R != pdfRgbColor.Color.R || newRgbColor.Color.G != pdfRgbColor.Color.G || newRgbColor.Color.B != pdfRgbColor.Color.B)
					{
						_contentStream.SetFillRgbColor(newRgbColor.Color);
					}
				}
				else
				{
					_contentStream.SetFillRgbColor(newRgbColor.Color);
				}
			}
			else if (color is PdfGrayColor pdfGrayColor)
			{
				if (pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
				{
					if (outSaved)
					{
						Restore();
						outSaved = false;
					}
					else if (!SetFillAlpha(byte.MaxValue, ref outSaved))
					{
						return false;
					}
				}
				_contentStream.SetFillGrayColor(pdfGrayColor.Color);
			}
			else
			{
				if (!(color is PdfPatternColor pdfPatternColor))
				{
					return false;
				}
				Resource<Objects.IndirectObject> resource = default(Resource<Objects.IndirectObject>);
				if (pdfPatternColor.Pattern.Mask != null)
				{
					// A pattern mask needs the painted area to build its state, which is why
					// bounds must be non-null.
					resource = GetMaskExtGStateName(pdfPatternColor, bounds);
					if (resource.IsEmpty)
					{
						return false;
					}
				}
				if (pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
				{
					if (outSaved)
					{
						Restore();
						outSaved = false;
					}
					else if (!SetFillAlpha(byte.MaxValue, ref outSaved))
					{
						return false;
					}
				}
				if (!resource.IsEmpty)
				{
					// This save belongs to the caller through outRestore, separate from outSaved,
					// and is popped right after the shape is painted.
					Save();
					outRestore = true;
					_contentStream.SetExtGState(resource.Name);
				}
				// When the current fill is already a pattern, the content stream is asked for the
				// pattern name only.
				if (_state.FillColor is PdfPatternColor)
				{
					_contentStream.SetFillPatternColorOnly(pdfPatternColor.Name);
				}
				else
				{
					_contentStream.SetFillPatternColor(pdfPatternColor.Name);
				}
			}
			_state.FillColor = color;
			return true;
		}

		/// <summary>
		/// Mirrors TrySetFillColor for the stroke color, using SetStrokeAlpha and the stroke
		/// operators.
		/// </summary>
		private bool TrySetStrokeColor(PdfColor color, ref bool outSaved, ref bool outRestore, RefRectD bounds)
		{
			if (bounds == null)
			{
				return false;
			}
			if (_state.StrokeColor.Equals(color))
			{
				return true;
			}
			PdfRgbColor pdfRgbColor = _state.StrokeColor as PdfRgbColor;
			if (color is PdfRgbColor newRgbColor)
			{
				byte newAlpha = newRgbColor.Color.A;
				int currentAlpha;
				if (pdfRgbColor == null)
				{
					currentAlpha = byte.MaxValue;
				}
				else
				{
					currentAlpha = pdfRgbColor.Color.A;
				}
				if (newAlpha != currentAlpha)
				{
					if (outSaved && newRgbColor.Color.A >= byte.MaxValue && pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
					{
						Restore();
						outSaved = false;
						pdfRgbColor = _state.StrokeColor as PdfRgbColor;
					}
					else if (newRgbColor.Color.A <= 0 || !SetStrokeAlpha(newRgbColor.Color.A, ref outSaved))
					{
						return false;
					}
					if (pdfRgbColor == null || newRgbColor.Color.R != pdfRgbColor.Color.R || newRgbColor.Color.G != pdfRgbColor.Color.G || newRgbColor.Color.B != pdfRgbColor.Color.B)
					{
						_contentStream.SetStrokeRgbColor(newRgbColor.Color);
					}
				}
				else
				{
					_contentStream.SetStrokeRgbColor(newRgbColor.Color);
				}
			}
			else if (color is PdfGrayColor pdfGrayColor)
			{
				if (pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
				{
					if (outSaved)
					{
						Restore();
						outSaved = false;
					}
					else if (!SetStrokeAlpha(byte.MaxValue, ref outSaved))
					{
						return false;
					}
				}
				_contentStream.SetStrokeGrayColor(pdfGrayColor.Color);
			}
			else
			{
				if (!(color is PdfPatternColor pdfPatternColor))
				{
					return false;
				}
				Resource<Objects.IndirectObject> resource = default(Resource<Objects.IndirectObject>);
				if (pdfPatternColor.Pattern.Mask != null)
				{
					resource = GetMaskExtGStateName(pdfPatternColor, bounds);
					if (resource.IsEmpty)
					{
						return false;
					}
				}
				if (pdfRgbColor != null && pdfRgbColor.Color.A < byte.MaxValue)
				{
					if (outSaved)
					{
						Restore();
						outSaved = false;
					}
					else if (!SetStrokeAlpha(byte.MaxValue, ref outSaved))
					{
						return false;
					}
				}
				if (!resource.IsEmpty)
				{
					Save();
					outRestore = true;
					_contentStream.SetExtGState(resource.Name);
				}
				if (_state.StrokeColor is PdfPatternColor)
				{
					_contentStream.SetStrokePatternColorOnly(pdfPatternColor.Name);
				}
				else
				{
					_contentStream.SetStrokePatternColor(pdfPatternColor.Name);
				}
			}
			_state.StrokeColor = color;
			return true;
		}

		/// <summary>
		/// Widens the bounds by the pen width before any mask state is built from them. It then
		/// sets the stroke color and emits width, cap, join and miter limit only where they differ
		/// from the tracked state.
		/// </summary>
		private bool TrySetPen(PdfPen pen, ref bool outSaved, ref bool outRestore, RefRectD bounds)
		{
			if (bounds != null && pen.Width > 0.0)
			{
				double half = pen.Width / 2.0;
				bounds = new RefRectD(bounds.X - half, bounds.Y - half, bounds.Width + pen.Width, bounds.Height + pen.Width);
			}
			if (!TrySetStrokeColor(pen.Color, ref outSaved, ref outRestore, bounds))
			{
				return false;
			}
			// Two values that differ are still skipped when neither is positive, so a negative
			// width never reaches the stream.
			if (pen.Width != _state.LineWidth && (pen.Width > 0.0 || _state.LineWidth > 0.0))
			{
				_contentStream.SetLineWidth(pen.Width);
				_state.LineWidth = pen.Width;
			}
			if (pen.LineCap != _state.LineCap)
			{
				_contentStream.SetLineCap(pen.LineCap);
				_state.LineCap = pen.LineCap;
			}
			if (pen.LineJoin != _state.LineJoin)
			{
				_contentStream.SetLineJoin(pen.LineJoin);
				_state.LineJoin = pen.LineJoin;
			}
			// The miter limit matters only for mitered joins, so it is not emitted for round or
			// bevel joins.
			if (pen.LineJoin != MediaLineJoin.Round && pen.LineJoin != MediaLineJoin.Bevel && pen.MiterLimit != _state.MiterLimit)
			{
				_contentStream.SetMiterLimit(pen.MiterLimit);
				_state.MiterLimit = pen.MiterLimit;
			}
			// A zero width is accepted as-is; a nonzero width too small relative to one returns
			// false, so the caller does not stroke.
			if (_state.LineWidth != 0.0)
			{
				return !StaticMath.DoubleIsZeroRelativeToOne(_state.LineWidth);
			}
			return true;
		}

		/// <summary>
		/// Sets the blend mode of what is drawn next, through a cached ExtGState; false when the
		/// mode has none.
		/// </summary>
		public bool SetBlendMode(WebAlvetor.ABCpdf14.Internal.Render.BlendMode mode)
		{
			Objects.IndirectObject blendExtGState = GetObjectManager().GetBlendModeExtGState(mode);
			// There is no per-instance cache here, unlike alpha, so every call goes through
			// AddExtGState again.
			PdfName pdfName = blendExtGState == null ? null : AddExtGState(blendExtGState);
			if (pdfName == null)
			{
				return false;
			}
			_contentStream.SetExtGState(pdfName);
			return true;
		}

		public Objects.StreamObject NewTransparencyGroup()
		{
			// Defaults to a mask group, which marks the form as a transparency group.
			return NewTransparencyGroup(isMask: true);
		}

		/// <summary>
		/// Copies the text built so far into a new form XObject, so later drawing does not change
		/// the form. Text longer than 64 characters is compressed when the manager asks for
		/// compression. The Resources entry is written only when resources exist. BBox is written
		/// as x1, y1, x2, y2; for example, bounds (10,20,30,40) give [10 20 40 60], and null bounds
		/// give an all-zero box.
		/// </summary>
		public Objects.StreamObject NewTransparencyGroup(bool isMask)
		{
			PdfObjectManager objectManager = GetObjectManager();
			Objects.StreamObject streamObject = objectManager.NewStreamObject("/Type/XObject/Subtype/Form");
			if (streamObject == null)
			{
				return null;
			}
			// Returns null when the new stream object's atom is not a dictionary, because every
			// later step writes dictionary entries.
			if (!(streamObject.Atom is Atoms.DictAtom dictAtom))
			{
				return null;
			}
			string text = _contentStream.ToString();
			streamObject.SetText(text);
			if (objectManager.CompressExternalContent && text.Length > 64)
			{
				streamObject.Compress();
			}
			if (isMask)
			{
				// A Group dictionary is added when the form does not carry one.
				if (!(dictAtom["Group"] is Atoms.DictAtom groupDict))
				{
					groupDict = new Atoms.DictAtom();
					dictAtom["Group"] = groupDict;
				}
				groupDict["S"] = new Atoms.NameAtom("Transparency");
			}
			if (_resources.Count > 0)
			{
				dictAtom["Resources"] = _resources.ToAtom();
			}
			Atoms.ArrayAtom arrayAtom = new Atoms.ArrayAtom();
			RefRectD bounds = Bounds;
			if (bounds == null)
			{
				arrayAtom.Add(0);
				arrayAtom.Add(0);
				arrayAtom.Add(0);
				arrayAtom.Add(0);
			}
			else
			{
				arrayAtom.Add(bounds.X);
				arrayAtom.Add(bounds.Y);
				arrayAtom.Add(bounds.X + bounds.Width);
				arrayAtom.Add(bounds.Y + bounds.Height);
			}
			dictAtom["BBox"] = arrayAtom;
			return streamObject;
		}

		public Objects.IndirectObject NewTransparencyExtGState()
		{
			Objects.StreamObject group = NewTransparencyGroup();
			if (group == null)
			{
				return null;
			}
			return NewTransparencyExtGState(group);
		}

		public Objects.IndirectObject NewTransparencyExtGState(Objects.StreamObject group)
		{
			// Defaults the soft mask subtype to Luminosity and writes no blend mode.
			return NewTransparencyExtGState(group, new Atoms.NameAtom("Luminosity"), null);
		}

		/// <summary>
		/// Wraps the group in an SMask dictionary with Type, S and G entries. The subtype and blend
		/// mode atoms are cloned, so the caller's atoms are not shared with the new object. The
		/// object's Version is raised to at least 4, and a higher one is kept.
		/// </summary>
		public Objects.IndirectObject NewTransparencyExtGState(Objects.StreamObject group, Atoms.Atom smaskSubtype, Atoms.Atom blendMode)
		{
			Objects.IndirectObject indirectObject = GetObjectManager().NewObject("/Type/ExtGState");
			if (indirectObject == null)
			{
				return null;
			}
			if (!(indirectObject.Atom is Atoms.DictAtom dictAtom))
			{
				return null;
			}
			if (blendMode != null)
			{
				dictAtom["BM"] = blendMode.Clone();
			}
			Atoms.DictAtom smask = new Atoms.DictAtom();
			smask["Type"] = new Atoms.NameAtom("Mask");
			smask["S"] = smaskSubtype.Clone();
			smask["G"] = new Atoms.RefAtom(group);
			dictAtom["SMask"] = smask;
			if (indirectObject.Version < 4)
			{
				indirectObject.Version = 4;
			}
			return indirectObject;
		}
	}
}
