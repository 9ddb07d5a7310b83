/*
 * Tracks graphics state during export as a stack of snapshots, each holding fill and stroke
 * colors, an optional clip geometry and a font. Save pushes a copy of the top snapshot, or a
 * default black-on-black one when the stack is empty, and Restore pops it, discarding changes made
 * since. The New methods and Current all act on the top snapshot, so Save must come first; peeking
 * an empty stack throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Exporters.Color;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Thrown by GeometryManager for a null object or an out-of-range id.
    /// </summary>
    internal sealed class GraphicsException : Exception
    {
        public GraphicsException(string message)
            : base(message)
        {
        }
    }

    // used for tracking graphics state during export
    internal sealed class GraphicsStack<ProxyFactoryT,PathT> where ProxyFactoryT: ProxyObjects.IProxyFactory<ProxyFactoryT,PathT>, new()
    {
        public sealed class Snapshot
        {
            /// <summary>
            /// Default state: black fill and stroke with default transparency, no clip and no font.
            /// </summary>
            public Snapshot()
            {
                _fill = new ProxyObjects.ColorProxy(Argb.Black, new TransparencyInfo());
                _stroke = new ProxyObjects.ColorProxy(Argb.Black, new TransparencyInfo());
            }
            /// <summary>
            /// Fill and stroke get new proxies copied from the source, and the clip is wrapped in a
            /// new proxy with a null matrix. The font reference is shared, not copied.
            /// </summary>
            public Snapshot(Snapshot inSnapshot)
            {
                _fill = new ProxyObjects.ColorProxy(inSnapshot.Fill);
                _stroke = new ProxyObjects.ColorProxy(inSnapshot.Stroke);
                if (inSnapshot.Clip!=null) this._clip = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(inSnapshot.Clip, (MatrixD)null);
                _font = inSnapshot.Font;
            }

            // current clipping path, if NULL, don't clip
            public ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> Clip
            {
                // may be null
                get { return _clip; }
                set { _clip = value; }
            }

            // current fill path, used for text
            public ProxyObjects.ColorProxy Fill
            {
                get { return _fill; }
                set { _fill = value; }
            }

            // current stroke path
            public ProxyObjects.ColorProxy Stroke
            {
                get { return _stroke; }
                set { _stroke = value; }
            }

            // current font
            public Font Font
            {
                get { return _font; }
                set { _font = value; }
            }

            public override string ToString()
            {
                return string.Format(am.bkj(1512776218),
                    _fill.ToString(),
                    _stroke.ToString(),
                    _clip == null ? string.Empty : _clip.ToString(),
                    _font == null ? string.Empty : _font.Name);
            }

            ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> _clip;
            ProxyObjects.ColorProxy _fill;
            ProxyObjects.ColorProxy _stroke;
            Font _font;
        }

        public GraphicsStack()
        {
        }

        public void Save()
        {
            // A nested Save inherits the current state, while the first Save starts from defaults.
            _graphicsStates.Push(_graphicsStates.Count>0 ? new Snapshot(_graphicsStates.Peek()) : new Snapshot());
        }

        public void Restore()
        {
            // Pop throws InvalidOperationException when Restore is called more times than Save.
            _graphicsStates.Pop();
        }

        public void NewClip(ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> inClip)
        {
            // A clip set on the current level is combined with this one rather than replaced.
            var curClip = _graphicsStates.Peek().Clip;
            // intersect in case SetClip is called multiple times - we have to work with the current state, not snapshots
            if (curClip != null) 
            {
                // With a clip already present, a new factory intersects the current clip with the
                // incoming geometry, and the Clip reference itself is left unchanged; with none,
                // the incoming proxy becomes the clip.
                var factory = new ProxyFactoryT();
                factory.Intersect(curClip, inClip.Geometry);
            }
            else
                _graphicsStates.Peek().Clip = inClip;
        }

        public void NewFill(ProxyObjects.ColorProxy inFill)
        {
            // The fill, stroke and font setters replace the value only on the top snapshot, so
            // Restore brings back the previous value.
            _graphicsStates.Peek().Fill = inFill;
        }

        public void NewStroke(ProxyObjects.ColorProxy inStroke)
        {
            _graphicsStates.Peek().Stroke = inStroke;
        }

        public void NewFont(Font inFont)
        {
            _graphicsStates.Peek().Font = inFont;
        }

        public Snapshot Current { get { return _graphicsStates.Peek(); } }

        /// <summary>
        /// Hidden from the debugger view; Current exposes the top snapshot.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Stack<Snapshot> _graphicsStates = new Stack<Snapshot>();
    }

}
