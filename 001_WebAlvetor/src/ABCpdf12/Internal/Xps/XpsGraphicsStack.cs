/*
 * Tracks the clip canvases, fill and stroke brushes and font name across nested Save/Restore
 * pairs. Each Save pushes a zero counter per stack. NewClip, NewFillBrush and NewStrokeBrush push
 * a value and increment the top counter, so Restore pops exactly the values added since the
 * matching Save. Each new clip canvas is nested inside the current clip. Restore returns the
 * outermost popped canvas once no clips remain, so the caller can place the finished tree.
 * FinalRestore unwinds everything for error recovery.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.Xps.Markup;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf12.Internal.Xps {
	sealed class XpsGraphicsStack {

		/// <summary>
		/// Set by FinalRestore so that a later Restore does nothing. The next Save clears it.
		/// </summary>
		bool isFinal;
		Stack<Canvas> clips = new Stack<Canvas>();
		/// <summary>
		/// One entry per Save level, counting the clips pushed since that Save. The fill and stroke
		/// count stacks work the same way.
		/// </summary>
		Stack<int> popClipCounts = new Stack<int>();
		Stack<SolidColorBrush> fills = new Stack<SolidColorBrush>();
		Stack<int> popFillCounts = new Stack<int>();
		Stack<SolidColorBrush> strokes = new Stack<SolidColorBrush>();
		Stack<int> popStrokeCounts = new Stack<int>();
		Stack<string> fontNames = new Stack<string>();
		public XpsGraphicsStack() {
		}
		// Pop all remaining saved state used in error recovery
		public Canvas FinalRestore() {
			Canvas restoredClip = Restore();
			isFinal = true;
			Canvas deepestClip = restoredClip;
			// The last canvas popped is the bottom of the stack, the root holding all the others.
			// If no clips remain, the canvas from Restore (or null) is returned.
			while (clips.Count > 0)
				deepestClip = clips.Pop();
			fills.Clear();
			strokes.Clear();
			popClipCounts.Clear();
			popFillCounts.Clear();
			popStrokeCounts.Clear();
			fontNames.Clear();
			return deepestClip;
		}
        public void Save() {
            isFinal = false;
            popClipCounts.Push(0);
            popFillCounts.Push(0);
            popStrokeCounts.Push(0);
            // The new level starts with the outer font name, so a font set inside the level is
            // undone by Restore.
            if (fontNames.Count > 0)
                fontNames.Push(fontNames.Peek());
            else
                fontNames.Push(null);
        }
        public Canvas Restore() {
            // Ignore Restore in FinalRestore
            if (isFinal)
                return null;
            int count = popFillCounts.Pop();
            // --count >= 0 runs the body count times; for example, a count of 2 pops two brushes.
            while (--count >= 0)
                fills.Pop();
            count = popStrokeCounts.Pop();
            while (--count >= 0)
                strokes.Pop();
            Canvas deepestClip = null;
            count = popClipCounts.Pop();
            while (--count >= 0)
                deepestClip = clips.Pop();
            fontNames.Pop();
            // The popped canvas is returned only when the clip stack is now empty. Otherwise it is
            // already a child of an outer clip, so null is returned.
            return clips.Count == 0 ? deepestClip : null;
        }
        public void NewClip(Canvas canvas) {
            // A Save level must be open; without one this throws.
            if (popClipCounts.Count > 0) {
                if (clips.Count > 0)
                    clips.Peek().Elements.Add(canvas);
                clips.Push(canvas);
                int count = popClipCounts.Pop();
                popClipCounts.Push(++count);
                return;
            }
            throw new InvalidOperationException(ae.amy(-1438880638));
        }
        public void NewFillBrush(SolidColorBrush brush) {
            if (popFillCounts.Count > 0) {
                fills.Push(brush);
                int count = popFillCounts.Pop();
                popFillCounts.Push(++count);
                return;
            }
            throw new InvalidOperationException(ae.amy(-1438880555));
        }
        public void NewStrokeBrush(SolidColorBrush brush) {
            if (popStrokeCounts.Count > 0) {
                strokes.Push(brush);
                var count = popStrokeCounts.Pop();
                popStrokeCounts.Push(++count);
                return;
            }
            throw new InvalidOperationException(ae.amy(-1438880555));
        }
        public Canvas Clip {
            get {
                return clips.Count > 0 ? clips.Peek() : null;
            }
        }
        public SolidColorBrush Fill {
            get {
                // With no brush set, a new black brush is returned on each call.
                return fills.Count > 0 ? fills.Peek() : new SolidColorBrush(Argb.Black);
            }
        }
        public SolidColorBrush Stroke {
            get {
                return strokes.Count > 0 ? strokes.Peek() : new SolidColorBrush(Argb.Black);
            }
        }
        public string FontName {
            get {
                return fontNames.Count > 0 ? fontNames.Peek() : null;
            }
            set {
                // Replaces the top entry rather than adding one, so the font stack depth keeps
                // matching the Save depth.
                if (fontNames.Count > 0)
                    fontNames.Pop();
                fontNames.Push(value);
            }
        }
    }
}
