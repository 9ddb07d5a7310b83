/*
 * Keeps a stack of drawing-state snapshots, each holding clip, fill, stroke and font. Save pushes
 * a copy of the top snapshot, or a default one with black fill and stroke and no clip or font when
 * the stack is empty. Restore pops it, and the New methods change only the top. Save must come
 * before Current or any New call, because peeking an empty Stack throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Color = WebAlvetor.ABCpdf12.Exporters.Color;
using WebAlvetor.ABCpdf12.Exporters;
using System.Diagnostics;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal
{
    sealed class GraphicsStack
        <ProxyFactoryT, PathT>
        where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        public sealed class Snapshot
        {
            public Snapshot()
            {
                mFill = new ProxyObjects.ColorProxy(Argb.Black, new Color.TransparencyInfo());
                mStroke = new ProxyObjects.ColorProxy(Argb.Black, new Color.TransparencyInfo());
            }

            public Snapshot(Snapshot g)
            {
                // Fill, stroke and clip get new proxy objects built from the previous level's,
                // while the font reference is shared between both levels.
                mFill = new ProxyObjects.ColorProxy(g.Fill);
                mStroke = new ProxyObjects.ColorProxy(g.Stroke);
                if (g.Clip != null)
                {
                    mClip = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(g.Clip, null);
                }
                mFont = g.Font;
            }

            public ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> Clip
            {
                get { return mClip; }
                set { mClip = value; }
            }

            public ProxyObjects.ColorProxy Fill
            {
                get { return mFill; }
                set { mFill = value; }
            }

            public ProxyObjects.ColorProxy Stroke
            {
                get { return mStroke; }
                set { mStroke = value; }
            }

            public Exporters.Font Font
            {
                get { return mFont; }
                set { mFont = value; }
            }

            public override string ToString()
            {
                // A missing clip or font is shown as an empty string rather than failing.
                return String.Format( "Fill={0},Stroke={1},Clip={2},Font={3}", mFill.ToString(), mStroke.ToString(), mClip == null ? "" : mClip.ToString(), mFont == null ? "" : mFont.Name );
            }

            private ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> mClip;
            private ProxyObjects.ColorProxy mFill;
            private ProxyObjects.ColorProxy mStroke;
            private Exporters.Font mFont;
        }

        public GraphicsStack()
        {
        }

        public void Save()
        {
            mGStack.Push( mGStack.Count > 0 ? new Snapshot( mGStack.Peek() ) : new Snapshot() );
        }

        public void Restore()
        {
            // Each Restore must match an earlier Save; popping an empty Stack throws
            // InvalidOperationException.
            mGStack.Pop();
        }

        public Snapshot Current
        {
            get { return mGStack.Peek(); }
        }

        // Intersect with the current clip
        public void NewClip(ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> clip)
        {
            // With an existing clip, the snapshot keeps that same proxy and the factory's
            // Intersect receives it together with the new geometry. Only when no clip exists is
            // the given proxy stored directly.
            var currClip = mGStack.Peek().Clip;
            if (currClip != null)
            {
                new ProxyFactoryT().Intersect( currClip, clip.Geometry );
            }
            else
            {
                mGStack.Peek().Clip = clip;
            }
        }

        public void NewFill(ProxyObjects.ColorProxy f)
        {
            // These setters change only the top snapshot, so a later Restore brings back the state
            // that was saved below.
            mGStack.Peek().Fill = f;
        }

        public void NewStroke(ProxyObjects.ColorProxy s)
        {
            mGStack.Peek().Stroke = s;
        }

        public void NewFont(Exporters.Font f)
        {
            mGStack.Peek().Font = f;
        }

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        Stack<Snapshot> mGStack = new Stack<Snapshot>();
    }
}
