/*
 * Adds a clip path of the generic path type to a drawing whose render produces an image clipped to
 * that path. The clip is set directly or copied from a style or a graphics-stack snapshot.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal {
	abstract class RenderDrawingClipped <PathT> : RenderDrawing {
		
		protected PathT _clip;
				
		protected RenderDrawingClipped(RectD cropRect, int frame, int totalFrames) : base(cropRect, frame, totalFrames) { }
		protected abstract override RenderImageClipped<PathT> Render(ProxyObjects.ProxyOptions po, int pixelWidth, int pixelHeight, double scale, bool transparent);
								
		public PathT Clip {
			get { return _clip; }
			set { _clip = value; }
		}
		/// <summary>
		/// Passes zero pixel sizes and an opaque background, so only the user scale sizes the
		/// result.
		/// </summary>
		public RenderImageClipped<PathT> Render(ProxyObjects.ProxyOptions po, double userScale) {
			return Render(po, 0, 0, userScale, transparent: false);
		}			
		public void SetStyle<ProxyFactoryT>(Style<ProxyFactoryT,PathT> style) where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT,PathT>, new() {
			// A null clip leaves any clip set earlier in place instead of clearing it.
			if (style.Clip != null) _clip = style.Clip.Geometry;						
		}
		public void SetStyle<ProxyFactoryT>(GraphicsStack<ProxyFactoryT,PathT>.Snapshot state) where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {
			if (state.Clip != null) _clip = state.Clip.Geometry;
		}

	}

}
