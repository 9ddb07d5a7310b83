/*
 * Wraps point, rectangle, text-style and transform objects from WebAlvetor.ABCpdf14.Internal in
 * public classes whose properties and methods pass reads and writes straight through to the
 * wrapped object, and exposes static settings that forward to NSettings. XPoint, XRect, XTextStyle
 * and XTransform each have two ways to get their wrapped object. Their public constructor creates
 * one with New() and their finalizer later deletes it. Their internal constructor takes one handed
 * in with an owner, and then the finalizer leaves it alone while the stored owner reference keeps
 * that owner reachable. After each call into the wrapped object the wrapper keeps itself
 * reachable, so its finalizer cannot delete the object mid-call. XPoint and XRect also convert to
 * and from top-down System.Drawing values, flipping against a container height when they were
 * built internally.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf3
{
    ///<summary>
    ///XPoint class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XPoint class.")]
    public class XPoint
    {
        // state

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        NPoint mPoint;
        /// <summary>
        /// Null when this instance created mPoint itself. Otherwise it is the object that handed
        /// mPoint in, and holding it here keeps that owner from being collected while this point
        /// lives. The finalizer deletes mPoint only when this field is null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object mOwner;
        /// <summary>
        /// True only for points built by the internal constructor. It makes Point measure Y down
        /// from mContainerHeight instead of using Y as is.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool mFlipped;
        /// <summary>
        /// Reference height used for flipping in Point; it has no effect while mFlipped is false.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int mContainerHeight;

        ///<exclude/>
        internal XPoint(NPoint point, int containerHeight, object inOwner)
        {
            // Takes a point supplied together with its owner, so the finalizer will not delete it;
            // flipping is switched on for this path.
            mPoint = point;
            mOwner = inOwner;
            mFlipped = true;
            mContainerHeight = containerHeight;
        }

        ///<summary>
        ///XPoint constructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XPoint constructor.")]
        public XPoint()
        {
            // Creates a fresh point that this instance owns, since mOwner stays null, so the
            // finalizer is responsible for deleting it; no flipping is applied.
            mPoint = NPoint.New();
            mOwner = null;
            mFlipped = false;
            mContainerHeight = 0;
        }

        ///<summary>
        ///XPoint destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XPoint destructor.")]
        ~XPoint()
        {
            // Deletes the wrapped point only when it was created here; a point that came with an
            // owner is left to that owner. The field is then replaced by a default NPoint so it no
            // longer refers to the deleted object.
            if ((!mPoint.IsNull && mOwner == null))
            {
                mPoint.Delete();
                mPoint = new NPoint();
            }
            GC.KeepAlive(this);
        }

        ///<summary>
        ///A string representation of the point.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the point.")]
        public override string ToString()
        {
            // Delegates to the virtual String property, so a subclass that overrides String
            // changes ToString as well.
            return String;
        }

        ///<summary>
        ///A string representation of the point.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the point.")]
        public virtual string String
        {
            get
            {
                // XUtils.KeepAlive receives this together with the value just read; it is the
                // getter counterpart of the GC.KeepAlive call that the setters make after writing.
                return XUtils.KeepAlive(this, mPoint.String);
            }
            set
            {
                // The text is handed to the wrapped point as given; this class does no parsing or
                // checking of its format.
                mPoint.String = value;
                // GC.KeepAlive(this) keeps this wrapper reachable until the write has finished, so
                // its finalizer cannot delete mPoint while the call is still using it.
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The horizontal offset of the point from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The horizontal offset of the point from the bottom left.")]
        public virtual double X
        {
            get
            {
                // X and Y are read and stored unflipped, in the wrapped point's own coordinates;
                // only the Point property applies the container-height flip.
                return XUtils.KeepAlive(this, mPoint.X);
            }
            set
            {
                mPoint.X = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The vertical offset of the point from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The vertical offset of the point from the bottom left.")]
        public virtual double Y
        {
            get
            {
                return XUtils.KeepAlive(this, mPoint.Y);
            }
            set
            {
                mPoint.Y = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The point as a System.Drawing Point.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The point as a System.Drawing Point.")]
        public virtual System.Drawing.Point Point
        {
            get
            {
                // When flipped, Y is measured down from the top of the container: with
                // mContainerHeight 800 and Y 100, localY is 700. When unflipped, Y passes through
                // unchanged.
                double localY = (mFlipped ? mContainerHeight - Y : Y);
                // Convert.ToInt32 rounds to the nearest integer with halves going to the even
                // neighbour, so 2.5 becomes 2 and 3.5 becomes 4. It throws OverflowException for
                // values outside the int range.
                return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(localY));
            }
            set
            {
                X = value.X;
                // This is the inverse of the getter: with mContainerHeight 800, a System.Drawing Y
                // of 700 is stored as 100, so a get after a set returns the same point. The write
                // goes through the X and Y setters, so each value reaches the wrapped point.
                Y = (mFlipped ? mContainerHeight - value.Y : value.Y);
            }
        }
    }

    ///<summary>
    ///XRect class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XRect class.")]
    public class XRect
    {
        // state

        internal NRect mRect;

        /// <summary>
        /// Same ownership rule as in XPoint: null means this rectangle created mRect and deletes it
        /// when finalized, and any other value keeps that owner reachable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object mOwner;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool mFlipped;
        /// <summary>
        /// Reference height for flipping in Rectangle. Depending on the constructor, it comes from
        /// the caller or from the rectangle's own height.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int mContainerHeight;

        ///<exclude/>
        internal XRect(NRect rect, int containerHeight, object inOwner)
        {
            // Wraps a rectangle handed in with its owner and flips against the container height
            // the caller supplies.
            mRect = rect;
            mOwner = inOwner;
            mFlipped = true;
            mContainerHeight = containerHeight;
        }

        ///<exclude/>
        internal XRect(NRect rect, object inOwner)
        {
            mRect = rect;
            mOwner = inOwner;
            mFlipped = true;
            // Uses the rectangle's own height as the container height; the int cast truncates
            // toward zero, so 200.7 becomes 200.
            mContainerHeight = (int)(mRect.Height);
            // Keeps this reachable until mRect.Height has been read, as the accessors do after
            // their calls.
            GC.KeepAlive(this);
        }

        ///<summary>
        ///XRect constructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XRect constructor.")]
        public XRect()
        {
            // Owned, unflipped rectangle that the finalizer deletes.
            mRect = NRect.New();
            mOwner = null;
            mFlipped = false;
            mContainerHeight = 0;
        }

        ///<summary>
        ///XRect destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XRect destructor.")]
        ~XRect()
        {
            // Deletes only a self-created rectangle, then drops the reference to the deleted
            // object.
            if ((!mRect.IsNull && mOwner == null))
            {
                mRect.Delete();
                mRect = new NRect();
            }
            GC.KeepAlive(this);
        }

        ///<summary>
        ///A string representation of the rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the rectangle.")]
        public override string ToString()
        {
            // Delegates to the virtual String property, so an override of String also changes
            // ToString.
            return String;
        }

        ///<summary>
        ///A string representation of the rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the rectangle.")]
        public virtual string String
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.String);
            }
            set
            {
                // The text goes to the wrapped rectangle unchecked; any parsing rules belong to
                // mRect.
                mRect.String = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The offset of the top edge from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The offset of the top edge from the bottom left.")]
        public virtual double Top
        {
            get
            {
                // Top, Left, Bottom, Right, Width and Height read and write mRect directly in its
                // own coordinates; unlike Rectangle, they never apply the flip.
                return XUtils.KeepAlive(this, mRect.Top);
            }
            set
            {
                mRect.Top = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The offset of the left edge from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The offset of the left edge from the bottom left.")]
        public virtual double Left
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Left);
            }
            set
            {
                mRect.Left = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The offset of the bottom edge from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The offset of the bottom edge from the bottom left.")]
        public virtual double Bottom
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Bottom);
            }
            set
            {
                mRect.Bottom = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The offset of the right edge from the bottom left.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The offset of the right edge from the bottom left.")]
        public virtual double Right
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Right);
            }
            set
            {
                mRect.Right = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The width of the rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The width of the rectangle.")]
        public virtual double Width
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Width);
            }
            set
            {
                mRect.Width = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The height of the rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The height of the rectangle.")]
        public virtual double Height
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Height);
            }
            set
            {
                mRect.Height = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Translate the rectangle up and right.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Translate the rectangle up and right.")]
        public virtual void Move(double x, double y)
        {
            // Move, Magnify, Position and Inset each hand their arguments unchanged to the method
            // of the same name on mRect and then keep this reachable. None of them touches
            // mFlipped or mContainerHeight, which affect only Rectangle.
            mRect.Move(x, y);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Scale the rectangle preserving position.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Scale the rectangle preserving position.")]
        public virtual void Magnify(double x, double y)
        {
            mRect.Magnify(x, y);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Move the rectangle preserving width and height.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Move the rectangle preserving width and height.")]
        public virtual void Position(double x, double y)
        {
            mRect.Position(x, y);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Inset the rectangle horizontally and vertically.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Inset the rectangle horizontally and vertically.")]
        public virtual void Inset(double x, double y)
        {
            mRect.Inset(x, y);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///The rectangle as a System.Drawing Rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The rectangle as a System.Drawing Rectangle.")]
        public virtual System.Drawing.Rectangle Rectangle
        {
            get
            {
                // Picks the height to measure down from: the container height when flipped,
                // otherwise the rectangle's own Height.
                double frameHeight = (mFlipped ? mContainerHeight : Height);
                // Example, flipped with container 800 and Left 10, Top 300, Width 200, Height 200:
                // the result is Rectangle(10, 500, 200, 200), since 800 - 300 = 500 becomes the
                // top-down Y. Each value goes through Convert.ToInt32, so fractions round to
                // nearest-even and out-of-range values throw OverflowException.
                return new System.Drawing.Rectangle(Convert.ToInt32(Left), Convert.ToInt32(frameHeight - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
            }
            set
            {
                // When unflipped, the incoming rectangle's own Height serves as the frame height.
                double frameHeight = (mFlipped ? mContainerHeight : value.Height);
                // System.Drawing Bottom is Y plus Height. So Rectangle(10, 500, 200, 200) with
                // container 800 gives Bottom 700 and Top 500 and calls SetSides(10, 100, 210,
                // 300). Reading Rectangle back then yields the same values, so get and set are
                // inverses when flipped.
                mRect.SetSides(value.Left, frameHeight - value.Bottom, value.Right, frameHeight - value.Top);
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The corner of the rectangle to pin.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The corner of the rectangle to pin.")]
        public virtual int Pin
        {
            get
            {
                // The corner code is an int passed through unchanged; which values are meaningful
                // is decided by the wrapped rectangle.
                return XUtils.KeepAlive(this, mRect.Pin);
            }
            set
            {
                mRect.Pin = value;
                GC.KeepAlive(this);
            }
        }
    }

    ///<summary>
    ///XTextStyle class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XTextStyle class.")]
    public class XTextStyle
    {
        // state

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        NTextStyle mStyle;
        /// <summary>
        /// Null when this style created mStyle itself. A non-null owner means the finalizer leaves
        /// mStyle for that owner, and the reference keeps the owner reachable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object mOwner;

        ///<exclude/>
        internal XTextStyle(NTextStyle ts, object inOwner)
        {
            // Internal path that wraps a style supplied with its owner; this class has no
            // coordinate handling, so no flip state is kept.
            mStyle = ts;
            mOwner = inOwner;
        }

        ///<summary>
        ///XTextStyle constructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XTextStyle constructor.")]
        public XTextStyle()
        {
            // Owned style that the finalizer deletes.
            mStyle = NTextStyle.New();
            mOwner = null;
        }

        ///<summary>
        ///XTextStyle destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XTextStyle destructor.")]
        ~XTextStyle()
        {
            // Deletes only a self-created style, then drops the reference to it.
            if ((!mStyle.IsNull && mOwner == null))
            {
                mStyle.Delete();
                mStyle = new NTextStyle();
            }
            GC.KeepAlive(this);
        }

        ///<summary>
        ///A string representation of the style.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the style.")]
        public override string ToString()
        {
            // Delegates to the virtual String property, as the other wrappers do.
            return String;
        }

        ///<summary>
        ///A string representation of the style.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the style.")]
        public virtual string String
        {
            get
            {
                // Every property in this class reads or writes the matching member of mStyle
                // unchanged and then keeps this reachable; no units conversion or range checking
                // happens here.
                return XUtils.KeepAlive(this, mStyle.String);
            }
            set
            {
                mStyle.String = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The text size (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The text size (points).")]
        public virtual double Size
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Size);
            }
            set
            {
                mStyle.Size = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The first line of paragraph indent (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The first line of paragraph indent (points).")]
        public virtual double Indent
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Indent);
            }
            set
            {
                mStyle.Indent = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The inter-character spacing (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The inter-character spacing (points).")]
        public virtual double CharSpacing
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.CharSpacing);
            }
            set
            {
                mStyle.CharSpacing = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The inter-word spacing (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The inter-word spacing (points).")]
        public virtual double WordSpacing
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.WordSpacing);
            }
            set
            {
                mStyle.WordSpacing = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The inter-line spacing (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The inter-line spacing (points).")]
        public virtual double LineSpacing
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.LineSpacing);
            }
            set
            {
                mStyle.LineSpacing = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The inter-paragraph spacing (points).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The inter-paragraph spacing (points).")]
        public virtual double ParaSpacing
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.ParaSpacing);
            }
            set
            {
                mStyle.ParaSpacing = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The horizontal justification factor (0 to 1).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The horizontal justification factor (0 to 1).")]
        public virtual double Justification
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Justification);
            }
            set
            {
                // No clamping happens in this class, so a value outside 0 to 1 reaches mStyle as
                // given.
                mStyle.Justification = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether to apply an underline.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to apply an underline.")]
        public virtual bool Underline
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Underline);
            }
            set
            {
                mStyle.Underline = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether to apply a strikethrough.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to apply a strikethrough.")]
        public virtual bool Strike
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Strike);
            }
            set
            {
                mStyle.Strike = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether to apply a double strikethrough.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to apply a double strikethrough.")]
        public virtual bool Strike2
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Strike2);
            }
            set
            {
                mStyle.Strike2 = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The width of outline to use.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The width of outline to use.")]
        public virtual double Outline
        {
            get
            {
                // Outline is a double width, unlike the bool flags Underline, Strike and Strike2;
                // it is passed through as given.
                return XUtils.KeepAlive(this, mStyle.Outline);
            }
            set
            {
                mStyle.Outline = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether to synthesize and apply an italic style.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to synthesize and apply an italic style.")]
        public virtual bool Italic
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Italic);
            }
            set
            {
                mStyle.Italic = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether to synthesize and apply a bold style.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to synthesize and apply a bold style.")]
        public virtual bool Bold
        {
            get
            {
                return XUtils.KeepAlive(this, mStyle.Bold);
            }
            set
            {
                mStyle.Bold = value;
                GC.KeepAlive(this);
            }
        }

		///<summary>
		///The paragraph indent (points).
		///</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The paragraph indent (points).")]
		public virtual double LeftMargin
		{
		    get
			{
		        // Reads the wrapped style's LeftMargin, a member separate from Indent.
		        return XUtils.KeepAlive(this, mStyle.LeftMargin);
			}
		    set
			{
		        mStyle.LeftMargin = value;
		        GC.KeepAlive(this);
			}
		}
	}

    ///<summary>
    ///XTransform class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XTransform class.")]
    public class XTransform
    {
        // state

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        NTransform mTransform;
        /// <summary>
        /// Null when this transform created mTransform. Any other value stops the finalizer from
        /// deleting it and keeps the owner reachable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object mOwner;

        ///<exclude/>
        internal XTransform(NTransform inTrans, object inOwner)
        {
            // Wraps a transform supplied with its owner; the finalizer will leave it alone.
            mTransform = inTrans;
            mOwner = inOwner;
        }

        ///<summary>
        ///XTransform constructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XTransform constructor.")]
        public XTransform()
        {
            // Owned transform that the finalizer deletes.
            mTransform = NTransform.New();
            mOwner = null;
        }

        ///<summary>
        ///XTransform destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XTransform destructor.")]
        ~XTransform()
        {
            // Deletes only a self-created transform, then drops the reference to it.
            if ((!mTransform.IsNull && mOwner == null))
            {
                mTransform.Delete();
                mTransform = new NTransform();
            }
            GC.KeepAlive(this);
        }

        ///<summary>
        ///A string representation of the transform.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the transform.")]
        public override string ToString()
        {
            // Delegates to the virtual String property, so an override of String changes ToString
            // too.
            return String;
        }

        ///<summary>
        ///A string representation of the transform.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A string representation of the transform.")]
        public virtual string String
        {
            get
            {
                return XUtils.KeepAlive(this, mTransform.String);
            }
            set
            {
                mTransform.String = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Reset to the identity.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Reset to the identity.")]
        public virtual void Reset()
        {
            // Reset, Invert, Translate, Rotate, Magnify and Skew each forward their arguments
            // unchanged to mTransform, so how successive calls combine is decided by the wrapped
            // transform.
            mTransform.Reset();
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Invert the transform.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Invert the transform.")]
        public virtual void Invert()
        {
            mTransform.Invert();
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Translate horizontally and vertically.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Translate horizontally and vertically.")]
        public virtual void Translate(double x, double y)
        {
            mTransform.Translate(x, y);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Rotate about a locked anchor point (angle in degrees).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Rotate about a locked anchor point (angle in degrees).")]
        public virtual void Rotate(double degrees, double anchorX, double anchorY)
        {
            // The angle is passed on in degrees exactly as given; no conversion to radians happens
            // here.
            mTransform.Rotate(degrees, anchorX, anchorY);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Scale about a locked anchor point.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Scale about a locked anchor point.")]
        public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
        {
            mTransform.Magnify(scaleX, scaleY, anchorX, anchorY);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Skew horizontally and vertically about a locked anchor point.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Skew horizontally and vertically about a locked anchor point.")]
        public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
        {
            mTransform.Skew(skewX, skewY, anchorX, anchorY);
            GC.KeepAlive(this);
        }

        ///<summary>
        ///The transform as a System.Drawing Matrix.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The transform as a System.Drawing Matrix.")]
        public virtual System.Drawing.Drawing2D.Matrix Matrix
        {
            get
            {
                double d1 = 0;
                double d2 = 0;
                double d3 = 0;
                double d4 = 0;
                double d5 = 0;
                double d6 = 0;
                // GetTransform fills the six locals through ref parameters. They start at 0, so
                // any value it does not set stays 0.
                mTransform.GetTransform(ref d1, ref d2, ref d3, ref d4, ref d5, ref d6);
                // Keeps this reachable until the wrapped transform has been read, before the
                // Matrix is built.
                GC.KeepAlive(this);
                // The six values map in order to the Matrix constructor's m11, m12, m21, m22, dx
                // and dy. Narrowing to float keeps about seven significant digits, and each read
                // creates a new Matrix, which implements IDisposable.
                return new System.Drawing.Drawing2D.Matrix((float)d1, (float)d2, (float)d3, (float)d4, (float)d5, (float)d6);
            }
            set
            {
                // Elements returns six floats in the same m11, m12, m21, m22, dx, dy order the
                // getter builds from, so a set followed by a get round-trips apart from float
                // precision.
                float[] v = value.Elements;
                mTransform.SetTransform(v[0], v[1], v[2], v[3], v[4], v[5]);
                GC.KeepAlive(this);
            }
        }
    }

    ///<summary>
    ///XSettings Class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XSettings Class.")]
    public class XSettings
    {
        ///<exclude/>
        public XSettings()
        {
        }

        ///<summary>
        ///The current license for the software.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current license for the software.")]
        public static string License
        {
            get
            {
                // All XSettings members are static and forward to NSettings, so a value set here
                // is shared by all code using this class; the public constructor does nothing.
                return NSettings.get_License();
            }
            set
            {
                 NSettings.put_License(value);
            }
        }

        ///<summary>
        ///Whether to log errors in the Application Event Log.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to log errors in the Application Event Log.")]
        public static bool LogErrors
        {
            get
            {
                return NSettings.LogErrors;
            }
            set
            {
                NSettings.LogErrors = value;
            }
        }

        ///<summary>
        ///The software version.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The software version.")]
        public static int Version
        {
            get
            {
                try
                {
                    // EntryPointNotFoundException is what the runtime throws when a DLL entry
                    // point cannot be found. In that case 0 is returned in place of a version
                    // number instead of the exception propagating.
                    return NSettings.Version;
                }
                catch (System.EntryPointNotFoundException)
                {
                    return 0;
                }
            }
        }

        ///<summary>
        ///Register and install trial license.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Register and install trial license.")]
        public static void Register()
        {
			 // Returns nothing and reports nothing itself; any failure surfaces only as an
			 // exception from NSettings.Register.
			 NSettings.Register();
        }
    }
}
