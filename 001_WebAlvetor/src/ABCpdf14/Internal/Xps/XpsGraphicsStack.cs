/*
 * Keeps the drawing state for XPS output as save/restore levels. Each Save opens a level, and
 * every clip canvas, fill brush and stroke brush pushed afterwards is counted against that level,
 * so Restore pops exactly those items. Clip canvases nest, with each new one added to the elements
 * of the current clip, and Restore hands back the root canvas once the last clip is popped.
 * FinalRestore closes all remaining levels and blocks further Restore calls until the next Save.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps {
	internal sealed class XpsGraphicsStack {
		/// <summary>
		/// Set by FinalRestore and cleared by Save; while it is set, Restore does nothing.
		/// </summary>
		private bool finalRestored;
		private Stack<Canvas> clips = new Stack<Canvas>();
		/// <summary>
		/// Holds one counter per open level, matching the items pushed on clips since that level's
		/// Save; fillCounts and strokeCounts do the same for the brush stacks.
		/// </summary>
		private Stack<int> clipCounts = new Stack<int>();
		private Stack<SolidColorBrush> fillBrushes = new Stack<SolidColorBrush>();
		private Stack<int> fillCounts = new Stack<int>();
		private Stack<SolidColorBrush> strokeBrushes = new Stack<SolidColorBrush>();
		private Stack<int> strokeCounts = new Stack<int>();
		private Stack<string> fontNames = new Stack<string>();
		
		public XpsGraphicsStack() {
		}

		/// <summary>
		/// Needs at least one open level, or the first Pop in Restore throws. Clips still open from
		/// outer levels are popped too, and the last one popped, the bottom-most root canvas, is
		/// returned.
		/// </summary>
		public Canvas FinalRestore() {
			Canvas clip = Restore();
			finalRestored = true;
			while (clips.Count > 0) { clip = clips.Pop(); }
			fillBrushes.Clear();
			strokeBrushes.Clear();
			clipCounts.Clear();
			fillCounts.Clear();
			strokeCounts.Clear();
			fontNames.Clear();
			return clip;
		}
		
		public void Save() {
			finalRestored = false;
			clipCounts.Push(0);
			fillCounts.Push(0);
			strokeCounts.Push(0);
			// Each level starts with the enclosing font name, so a font set inside the level is
			// undone by Restore.
			if (fontNames.Count>0) fontNames.Push(fontNames.Peek());
			else fontNames.Push(null);
		}
		
		/// <summary>
		/// Returns a canvas only when this call empties the clip stack. Example: Save, NewClip(A),
		/// Save, NewClip(B) puts B inside A; the first Restore pops B and returns null, and the
		/// second pops A and returns A.
		/// </summary>
		public Canvas Restore() {
			if (finalRestored) return null; // we are after a final restore - don't want to do anything
			int fillId = fillCounts.Pop();
			for (int n = fillId; n > 0; n--) fillBrushes.Pop();
			int strokeId = strokeCounts.Pop();
			for (int n = strokeId; n > 0; n--) strokeBrushes.Pop();
			Canvas clip = null;
			for (int n = clipCounts.Pop(); n > 0; n--) clip = clips.Pop();
			fontNames.Pop();
			if (clips.Count != 0) return null;
			return clip;
		}
		
		/// <summary>
		/// Throws InvalidOperationException before the first Save, because there is no level to
		/// count the clip against.
		/// </summary>
		public void NewClip(Canvas clip) {
			if (clipCounts.Count > 0) {
				if (clips.Count > 0) clips.Peek().Elements.Add(clip);
				clips.Push(clip);
				int clipId = clipCounts.Pop();
				clipCounts.Push(++clipId);
			} else {
				throw new System.InvalidOperationException(am.bkj(1512675554));
			}
		}
		
		public void NewFillBrush(SolidColorBrush color) {
			if (fillCounts.Count > 0) {
				fillBrushes.Push(color);
				int fillId = fillCounts.Pop();
				fillCounts.Push(++fillId);
			} else {
				throw new System.InvalidOperationException(am.bkj(1512675549));
			}
		}
		
		public void NewStrokeBrush(SolidColorBrush color) {
			if (strokeCounts.Count > 0) {
				strokeBrushes.Push(color);
				int strokeId = strokeCounts.Pop();
				strokeCounts.Push(++strokeId);
			} else {
				throw new System.InvalidOperationException(am.bkj(1512675549));
			}
		}
		
		public Canvas Clip {
			get {
				if (clips.Count>0) return clips.Peek();
				return null;
			}
		}
		
		public SolidColorBrush Fill {
			get {
				if (fillBrushes.Count>0) return fillBrushes.Peek();
				// With no brush pushed, each call returns a new black brush.
				return new SolidColorBrush(Argb.Black);
			}
		}
		
		public SolidColorBrush Stroke {
			get {
				if (strokeBrushes.Count>0) return strokeBrushes.Peek();
				return new SolidColorBrush(Argb.Black);
			}
		}
		
		public string FontName {
			get {
				if (fontNames.Count>0) return fontNames.Peek();
				return null;
			}
			// Replaces the current level's font name instead of pushing, so the stack depth stays
			// matched to Save calls; with no level open it pushes one entry.
			set {
				if (fontNames.Count>0) fontNames.Pop();
				fontNames.Push(value);
			}
		}
	}
}
