/*
 * Wraps a native text style handle (NTextStyle) in a disposable managed object whose properties
 * read and write the style's settings directly on that handle, keeping no copy of their own. A
 * style owns its handle when the public constructor builds it. It borrows a handle belonging to
 * another object when it is built internally with an owner. Dispose and the finalizer delete the
 * native style only when it is owned. Each accessor keeps the wrapper reachable until its native
 * call returns, so the finalizer cannot delete an owned handle partway through a call.
 */
namespace WebAlvetor.ABCpdf6 {
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

    ///<summary>XTextStyle creates a text style.</summary>
    [Description("XTextStyle class."), Category("Component")]
    public class XTextStyle : IDisposable {

        /// <summary>
        /// Native handle that every property forwards to. It is internal, so code elsewhere in the
        /// assembly can reach the handle without going through the properties.
        /// </summary>
        internal NTextStyle mStyle;
        /// <summary>
        /// Non-null when the handle belongs to another object. Dispose checks it to decide whether
        /// to delete the native style, then clears it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] object mOwner;

        /// <summary>
        /// Wraps an existing handle. With a non-null inOwner the style is borrowed, and disposing
        /// this wrapper leaves the native object alive.
        /// </summary>
        internal XTextStyle(NTextStyle ts, object inOwner) {
            mStyle = ts;
            mOwner = inOwner;
        }

        /// <summary>XTextStyle constructor.</summary>
        [Description("XTextStyle constructor."), Category("Settings")]
        public XTextStyle() {
            // NTextStyle.New allocates a fresh native style.
            mStyle = NTextStyle.New();
            // A null handle means creation failed, so the constructor throws a PDFException
            // instead of leaving an unusable object.
            if (mStyle.IsNull)
                throw PDFException.Create(am.bkj(1512996739));
            // A null owner marks the handle as owned, so Dispose will delete it.
            mOwner = null;
        }

        /// <summary>XTextStyle destructor.</summary>
        [Description("XTextStyle destructor."), Category("Settings")]
        ~XTextStyle() { Dispose(false); }

        /// <summary>Dispose of the XTextStyle.</summary>
        [Description("Dispose of the XTextStyle."), Category("Settings")]
        public void Dispose() {
            Dispose(true);
            // SuppressFinalize after the explicit release stops the finalizer from running
            // Dispose(false) on this object a second time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>Dispose of the XTextStyle.</summary>
        [Description("Dispose of the XTextStyle."), Category("Settings")]
        protected virtual void Dispose(bool disposing) {
            // Dispose() and the finalizer both arrive here and take the same steps.
            if (!mStyle.IsNull) {
                // Only an owned style is deleted; a borrowed one is left for its owner to release.
                if (mOwner == null)
                    mStyle.Delete();
                // Replaces the deleted or borrowed handle with a default one, so the wrapper no
                // longer refers to the old native style.
                mStyle = new NTextStyle();
            }
            mOwner = null;
            // Keeps this reachable until the native delete has finished.
            System.GC.KeepAlive(this);
        }

        /// <summary>A string representation of the style.</summary>
        [Description("A string representation of the style."), Category("Settings")]
        public override string ToString() { return String; }

        /// <summary>A string representation of the style.</summary>
        [Description("A string representation of the style."), Category("Settings")]
        public virtual string String {
            // This object is passed to XUtils.KeepAlive as an argument alongside the native value.
            // That keeps the wrapper, and so its owned handle, reachable until the read completes.
            // Every getter below uses the same pattern.
            get { return XUtils.KeepAlive(this, mStyle.String); }
            // Setters write straight to the native style and then call GC.KeepAlive for the same
            // reason. No value is cached or validated in this class.
            set { mStyle.String = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The text size (points).</summary>
        [Description("The text size (points)."), Category("Settings")]
        public virtual double Size {
            // The size goes to the native style as given; zero or negative values are not checked
            // here.
            get { return XUtils.KeepAlive(this, mStyle.Size); }
            set { mStyle.Size = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The first line of paragraph indent (points).</summary>
        [Description("The first line of paragraph indent (points)."), Category("Settings")]
        public virtual double Indent {
            get { return XUtils.KeepAlive(this, mStyle.Indent); }
            set { mStyle.Indent = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The inter-character spacing (points).</summary>
        [Description("The inter-character spacing (points)."), Category("Settings")]
        public virtual double CharSpacing {
            get { return XUtils.KeepAlive(this, mStyle.CharSpacing); }
            set { mStyle.CharSpacing = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The inter-word spacing (points).</summary>
        [Description("The inter-word spacing (points)."), Category("Settings")]
        public virtual double WordSpacing {
            get { return XUtils.KeepAlive(this, mStyle.WordSpacing); }
            set { mStyle.WordSpacing = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The inter-line spacing (points).</summary>
        [Description("The inter-line spacing (points)."), Category("Settings")]
        public virtual double LineSpacing {
            get { return XUtils.KeepAlive(this, mStyle.LineSpacing); }
            set { mStyle.LineSpacing = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The inter-paragraph spacing (points).</summary>
        [Description("The inter-paragraph spacing (points)."), Category("Settings")]
        public virtual double ParaSpacing {
            get { return XUtils.KeepAlive(this, mStyle.ParaSpacing); }
            set { mStyle.ParaSpacing = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The horizontal justification factor (0 to 1).</summary>
        [Description("The horizontal justification factor (0 to 1)."), Category("Settings")]
        public virtual double Justification {
            get { return XUtils.KeepAlive(this, mStyle.Justification); }
            // The value reaches NTextStyle unchanged. Nothing here clamps it to the 0 to 1 range,
            // so 1.5, for example, is passed through as is.
            set { mStyle.Justification = value; System.GC.KeepAlive(this); }
        }

        /// <summary>Whether to apply an underline.</summary>
        [Description("Whether to apply an underline."), Category("Settings")]
        public virtual bool Underline {
            get { return XUtils.KeepAlive(this, mStyle.Underline); }
            set { mStyle.Underline = value; System.GC.KeepAlive(this); }
        }

        /// <summary>Whether to apply a strikethrough.</summary>
        [Description("Whether to apply a strikethrough."), Category("Settings")]
        public virtual bool Strike {
            // Strike and Strike2 are separate native flags, and setting one here does not touch
            // the other.
            get { return XUtils.KeepAlive(this, mStyle.Strike); }
            set { mStyle.Strike = value; System.GC.KeepAlive(this); }
        }

        /// <summary>Whether to apply a double strikethrough.</summary>
        [Description("Whether to apply a double strikethrough."), Category("Settings")]
        public virtual bool Strike2 {
            get { return XUtils.KeepAlive(this, mStyle.Strike2); }
            set { mStyle.Strike2 = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The width of outline to use.</summary>
        [Description("The width of outline to use."), Category("Settings")]
        public virtual double Outline {
            get { return XUtils.KeepAlive(this, mStyle.Outline); }
            set { mStyle.Outline = value; System.GC.KeepAlive(this); }
        }

        /// <summary>Whether to synthesize and apply an italic style.</summary>
        [Description("Whether to synthesize and apply an italic style."), Category("Settings")]
        public virtual bool Italic {
            get { return XUtils.KeepAlive(this, mStyle.Italic); }
            set { mStyle.Italic = value; System.GC.KeepAlive(this); }
        }

        /// <summary>Whether to synthesize and apply a bold style.</summary>
        [Description("Whether to synthesize and apply a bold style."), Category("Settings")]
        public virtual bool Bold {
            get { return XUtils.KeepAlive(this, mStyle.Bold); }
            set { mStyle.Bold = value; System.GC.KeepAlive(this); }
        }

        /// <summary>The paragraph indent (points).</summary>
        [Description("The paragraph indent (points)."), Category("Settings")]
        public virtual double LeftMargin {
            // LeftMargin and Indent are forwarded independently, so setting either leaves the
            // other as it was.
            get { return XUtils.KeepAlive(this, mStyle.LeftMargin); }
            set { mStyle.LeftMargin = value; System.GC.KeepAlive(this); }
        }

    }
}
