using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Operations {

public sealed partial class SwfImportOperation {

	/// <summary>
	/// The keys that the import adds to the objects it makes.
	/// </summary>
	private static class Keys {
		/// <summary>
		/// The matrix that maps a Form XObject rendered in scaled stage space back to its target.
		/// </summary>
		public const string XReverse = "XReverse";
	}

	private partial struct SwfRenderWrapper {
		public SwfMachine GetMachine() {
			return this.renderCore.Machine;
		}

		public SwfMovie GetMovie() {
			return this.renderCore.Movie;
		}

		/// <summary>
		/// Plays the movie up to the frame (the first is 1); false when the machine is already
		/// past it.
		/// </summary>
		public bool GotoFrame(long frameNumber) {
			return this.renderCore.AdvanceMachine(frameNumber);
		}

		public Argb? GetBackgroundColor() {
			return this.renderCore.BackgroundColor;
		}

		/// <summary>
		/// The info that the events raised while rendering are built from; null clears it.
		/// </summary>
		public void SetProcessingInfo(ProcessingInfo info) {
			this.renderCore.InfoTemplate = new ProcessingInfoWrapper(info);
		}

		/// <summary>
		/// Renders the current frame with the renderer kept for the document, made on first use.
		/// </summary>
		public IndirectObject RenderSwf(Doc doc, RefRectD backgroundRegion, RefRectD clipRegion,
			int pageId, ObjectType streamTypeCode, StreamObject streamObj, IndirectObject dictObj,
			XRect rect, XTransform transform, SwfImportOptions options, ref SwfPreRenderData data) {
			int index = this.rendererCache.IndexOfKey(doc);
			SwfPdfRenderer renderer;
			if (index >= 0) {
				renderer = this.rendererCache.GetValue(index);
			} else {
				renderer = new SwfPdfRenderer(doc);
				this.rendererCache.Add(doc, renderer);
			}
			return this.renderCore.Render(doc, renderer, backgroundRegion, clipRegion,
				pageId, streamTypeCode, streamObj, dictObj, rect, transform, options, ref data);
		}
	}
}
}
