using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal;

#region System Using

using System;
using System.Diagnostics;

#endregion

/// <summary>
/// A <see cref="struct"/>-version of <see cref="NRect.D"/> which preserves the ownership
/// relationship between objects.
/// </summary>
/// <remarks>
/// <para>
/// The C# equivalent of calling <see cref="GC.KeepAlive"/> is used to keep
/// the owner object alive as a result of calling the <see cref="NRect.D"/> property.
/// This allows you to use a property of this struct which must return a copy
/// of some native data, while still allowing it to track the ownership relationship
/// of the native pointer it contains.
/// </para>
/// <para>
/// To prevent accidental use of the default constructor, <see cref="DirectRect"/>
/// has no meaningful properties or methods in this state and will throw <see cref="NullReferenceException"/>
/// when used.
/// </para>
/// </remarks>
[StructLayout(LayoutKind.Auto)]
internal struct DirectRect {
    /// <summary>
    /// Holding the owner keeps the native memory behind the rectangle alive for as long as this
    /// struct is reachable.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object _owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NRect.D _rect;

    public DirectRect(object owner, NRect rect) {
        _owner = owner;
        _rect = new NRect.D(rect);
    }

    public override string ToString() {
        return this.String;
    }

    /// <inheritdoc cref="NRect.D.String"/>
    public string String {
        // The owner is kept alive until the native value has been read, so the native rectangle
        // cannot be released in the middle of the call.
        get { return XUtils.KeepAlive(_owner, _rect.String); }
        set {
            _rect.String = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Top"/>
    public double Top {
        get { return XUtils.KeepAlive(_owner, _rect.Top); }
        set {
            _rect.Top = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Left"/>
    public double Left {
        get { return XUtils.KeepAlive(_owner, _rect.Left); }
        set {
            _rect.Left = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Bottom"/>
    public double Bottom {
        get { return XUtils.KeepAlive(_owner, _rect.Bottom); }
        set {
            _rect.Bottom = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Right"/>
    public double Right {
        get { return XUtils.KeepAlive(_owner, _rect.Right); }
        set {
            _rect.Right = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Width"/>
    public double Width {
        get { return XUtils.KeepAlive(_owner, _rect.Width); }
        set {
            _rect.Width = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Height"/>
    public double Height {
        get { return XUtils.KeepAlive(_owner, _rect.Height); }
        set {
            _rect.Height = value;
            GC.KeepAlive(_owner);
        }
    }

    /// <inheritdoc cref="NRect.D.Move(double,double)"/>
    public void Move(double horiz, double vert) {
        _rect.Move(horiz, vert);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Magnify(double,double)"/>
    public void Magnify(double horiz, double vert) {
        _rect.Magnify(horiz, vert);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Position(double,double)"/>
    public void Position(double left, double bottom) {
        _rect.Position(left, bottom);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Inset(double,double)"/>
    public void Inset(double horiz, double vert) {
        _rect.Inset(horiz, vert);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Resize(double,double)"/>
    public void Resize(double width, double height) {
        _rect.Resize(width, height);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.GetRect"/>
    public void GetRect(ref double x, ref double y, ref double width, ref double height) {
        // GetSides returns the right and top edges in the width and height slots; subtracting x
        // and y turns them into sizes, e.g. sides 10,20,110,70 give width 100 and height 50.
        _rect.GetSides(ref x, ref y, ref width, ref height);
        GC.KeepAlive(_owner);
        width = width - x;
        height = height - y;
    }

    /// <inheritdoc cref="NRect.D.Assign(double,double,double,double)"/>
    public void SetRect(double x, double y, double width, double height) {
        // Width and height are turned back into right and top edges before being stored.
        _rect.SetSides(x, y, x + width, y + height);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Assign(double,double,double,double)"/>
    public void SetRect(DirectRect rect) {
        double x = 0.0, y = 0.0, width = 0.0, height = 0.0;

        rect._rect.GetSides(ref x, ref y, ref width, ref height);
        GC.KeepAlive(rect._owner);

        // The source's sides are copied as they are, so width and height here hold its right and
        // top edges.
        _rect.SetSides(x, y, width, height);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.GetSides"/>
    public void GetSides(ref double l, ref double b, ref double r, ref double t) {
        _rect.GetSides(ref l, ref b, ref r, ref t);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Assign(double,double,double,double)"/>
    public void SetSides(double l, double b, double r, double t) {
        _rect.SetSides(l, b, r, t);
        GC.KeepAlive(_owner);
    }

    /// <inheritdoc cref="NRect.D.Intersect(NRect.D,NRect.D)"/>
    public void Intersect(DirectRect rect) {
        NRect.D.Intersect(_rect, rect._rect);
        GC.KeepAlive(_owner);
        // The target struct is kept alive as well, which keeps its owner alive too.
        GC.KeepAlive(rect);
    }

    /// <summary>
    /// Sets the coordinates of the rectangle to preserve the aspect ratio of its current
    /// coordinates and aligns it in a second rectangle.
    /// </summary>
    /// <param name="mode">The <see cref="ContentScaleMode"/> to use when fitting the rectangle. </param>
    /// <param name="align">The <see cref="ContentAlign"/> to use when fitting the rectangle. </param>
    /// <param name="target">The rectangle to use as the target.</param>
    /// <remarks>
    /// If <paramref name="mode"/> is <c>NoBorder</c> the aspect ratio is preserved by using the
    /// larger of the two necessary scaling factors to fill the space that the smaller
    /// scaling factor would leave. If <paramref name="mode"/> is <c>ShowAll</c> the
    /// aspect ratio is preserved by using the smaller of two necessary scaling factors
    /// so that the entire source rectangle can be scaled to fit into the target. If
    /// <paramref name="mode"/> is <c>ExactFit</c> the rectangle is forced to take the
    /// exact same coordinates as <paramref name="target"/>, and the rectangle will be
    /// necessarily distorted. If <paramref name="mode"/> is <c>NoScale</c> then the
    /// rectangle will be moved using <paramref name="align"/> but will not be resized.
    /// </remarks>
        public void FitIn(DirectRect target, ContentAlign align, ContentScaleMode mode) {
            // The lSrcTop and lSrcRight names hold the source height and width in the scaling
            // branches.
            double lTotalHeight, lTotalWidth, lScaledHeight, lScaledWidth;
            double lSrcTop, lSrcLeft, lSrcBottom, lSrcRight;
            double lWidthRatio, lHeightRatio;
            double lPaintY, lPaintX;
            bool lMoved;

            switch (mode) {
            case ContentScaleMode.ShowAll:
                lTotalWidth = target.Width;
                lTotalHeight = target.Height;
                        
                lSrcTop = this.Height;
                lSrcRight = this.Width;

                // When both sizes are zero or negative on an axis the ratio would be undefined, so
                // the smaller size is used directly and the other axis takes the target size.
                if (lSrcRight <= double.Epsilon && lTotalWidth <= double.Epsilon && lSrcTop <= double.Epsilon && lTotalHeight <= double.Epsilon) {
                    lScaledWidth = Math.Min(lSrcRight, lTotalWidth);
                    lScaledHeight = Math.Min(lSrcTop, lTotalHeight);
                            
                } else if (lSrcRight <= double.Epsilon && lTotalWidth <= double.Epsilon) {
                    lScaledWidth = Math.Min(lSrcRight, lTotalWidth);
                    lScaledHeight = lTotalHeight;
                            
                } else if (lSrcTop <= double.Epsilon && lTotalHeight <= double.Epsilon) {
                    lScaledHeight = Math.Min(lSrcTop, lTotalHeight);
                    lScaledWidth = lTotalWidth;
                            
                } else {
                    // A NaN ratio comes from 0/0 or a NaN input; the target sizes are used unless
                    // they are NaN themselves.
                    if (double.IsNaN(lWidthRatio = lTotalWidth / lSrcRight) || double.IsNaN(lHeightRatio = lTotalHeight / lSrcTop)) {
                        //if either of the ratios are NaN, use the numbers and if they are NaN deal at the end.
                        lScaledWidth = double.IsNaN(lTotalWidth) ? lSrcRight : lTotalWidth;
                        lScaledHeight = double.IsNaN(lTotalHeight) ? lSrcTop : lTotalHeight;
                        
                    } else if (double.IsInfinity(lWidthRatio) && double.IsInfinity(lHeightRatio)) {
                        //If this is the case then we are trying to scale infinity to infinity so we chose the input values as ExactFit
                        lScaledWidth = lTotalWidth;
                        lScaledHeight = lTotalHeight;
                            
                    } else {
                        // ShowAll takes the smaller ratio so the whole source fits, e.g. a 200x100
                        // source into a 100x100 target scales by 0.5 to 100x50.
                        if (lWidthRatio <= lHeightRatio) {
                            lScaledWidth = lTotalWidth;
                            lScaledHeight = lSrcTop * lWidthRatio;
                            
                        } else {
                            lScaledHeight = lTotalHeight;
                            lScaledWidth = lSrcRight * lHeightRatio;
                        }
                    }    
                }
                break;
            case ContentScaleMode.NoBorder:
                lTotalWidth = target.Width;
                lTotalHeight = target.Height;

                lSrcTop = this.Height;
                lSrcRight = this.Width;

                // Same as ShowAll, but the larger size is kept so that the target is filled.
                if (lSrcRight <= double.Epsilon && lTotalWidth <= double.Epsilon && lSrcTop <= double.Epsilon && lTotalHeight <= double.Epsilon) {
                    lScaledWidth = Math.Max(lSrcRight, lTotalWidth);
                    lScaledHeight = Math.Max(lSrcTop, lTotalHeight);
                            
                } else if (lSrcRight <= double.Epsilon && lTotalWidth <= double.Epsilon) {
                    lScaledWidth = Math.Max(lSrcRight, lTotalWidth);
                    lScaledHeight = lTotalHeight;
                            
                } else if (lSrcTop <= double.Epsilon && lTotalHeight <= double.Epsilon) {
                    lScaledHeight = Math.Max(lSrcTop, lTotalHeight);
                    lScaledWidth = lTotalWidth;
                            
                } else {
                    if (double.IsNaN(lWidthRatio = (lTotalWidth / lSrcRight)) || double.IsNaN(lHeightRatio = (lTotalHeight / lSrcTop))) {
                        //if either of the ratios are NaN, use the numbers and if they are NaN deal at the end.
                        lScaledWidth = double.IsNaN(lTotalWidth) ? lSrcRight : lTotalWidth;
                        lScaledHeight = double.IsNaN(lTotalHeight) ? lSrcTop : lTotalHeight;
                        
                    } else if (double.IsInfinity(lWidthRatio) && double.IsInfinity(lHeightRatio)) {
                        //If this is the case then we are trying to scale infinity to infinity so we chose the input values as ExactFit
                        lScaledWidth = lTotalWidth;
                        lScaledHeight = lTotalHeight;
                        
                    } else {
                        // NoBorder takes the larger ratio, so a 200x100 source into 100x100 scales
                        // by 1 to 200x100 and overflows horizontally.
                        if (lWidthRatio >= lHeightRatio) {
                            lScaledWidth = lTotalWidth;
                            lScaledHeight = lSrcTop * lWidthRatio;
                            
                        } else {
                            lScaledHeight = lTotalHeight;
                            lScaledWidth = lSrcRight * lHeightRatio;
                        }
                    }
                }
                break;
            case ContentScaleMode.ExactFit:
                SetRect(target);
                return;
            case ContentScaleMode.NoScale:
                // The Left and Right bits are masked together; both set or neither set means
                // centring.
                switch (align & (ContentAlign.Left | ContentAlign.Right)) {
                case ContentAlign.Left:
                    lPaintX = 0.0;
                    lSrcLeft = target.Left;
                    lMoved = lSrcLeft != Left;
                    break;
                case ContentAlign.Right:
                    lSrcLeft = 0.0;
                    lPaintX = target.Right;
                    lMoved = lPaintX != Right;
                    break;
                default:
                    lScaledWidth = this.Width;
                    // Centring places the midpoint of the source at the midpoint of the target:
                    // left = (target.Left + target.Right - width) / 2.
                    lSrcLeft = target.Left + target.Right - lScaledWidth;
                    lSrcLeft = lSrcLeft / 2.0;
                    lPaintX = lSrcLeft + lScaledWidth;
                    lMoved = true;
                    break;
                }
                switch (align & (ContentAlign.Top | ContentAlign.Bottom)) {
                case ContentAlign.Top:
                    lSrcBottom = 0.0;
                    lPaintY = target.Top;
                    if (!lMoved)
                        lMoved = lPaintY != Top;
                    break;
                case ContentAlign.Bottom:
                    lPaintY = 0.0;
                    lSrcBottom = target.Bottom;
                    if (!lMoved)
                        lMoved = lSrcBottom != Bottom;
                    break;
                default:
                    lScaledHeight = this.Height;
                    lSrcBottom = target.Bottom + target.Top - lScaledHeight;
                    lSrcBottom = lSrcBottom / 2.0;
                    lPaintY = lSrcBottom + lScaledHeight;
                    lMoved = true;
                    break;
                }
                // The edge that was left at zero is worked out from the current size, so the
                // rectangle moves without being resized.
                if (lMoved) {
                    switch(align & (ContentAlign.Left | ContentAlign.Right)) {
                    case ContentAlign.Left:
                        lPaintX = lSrcLeft + Width;
                        break;
                    case ContentAlign.Right:
                        lSrcLeft = lPaintX - Width;
                        break;
                    }
                    switch(align & (ContentAlign.Top | ContentAlign.Bottom)) {
                    case ContentAlign.Top:
                        lSrcBottom = lPaintY - Height;
                        break;
                    case ContentAlign.Bottom:
                        lPaintY = lSrcBottom + Height;
                        break;
                    }
                    SetSides(lSrcLeft, lSrcBottom, lPaintX, lPaintY);
                }
                return;
            default:
                // Any other mode value is rejected.
                throw PDFException.Create(AMS.LR(40322));
            }
                
            // Start at the left edge of the target
            lSrcLeft = target.Left;
            //Set it to its true position if we're moved it to the right side or don't need the space.
            switch (align & (ContentAlign.Left | ContentAlign.Right)) {
            case ContentAlign.Right:
                // Adjust if the width component gets cut off
                if (lScaledWidth != lTotalWidth)
                    lSrcLeft += lTotalWidth - lScaledWidth;
                break;
            case ContentAlign.Left:
                break;
            default:
                if (lScaledWidth != lTotalWidth)
                    lSrcLeft += (lTotalWidth - lScaledWidth) / 2.0;
                break;
            }

            // Start at the bottom edge of the target
            lSrcBottom = target.Bottom;
            switch (align & (ContentAlign.Top | ContentAlign.Bottom)) {
            case ContentAlign.Top:
                // Adjust if we are moving it upwards or don't need the space
                if (lScaledHeight != lTotalHeight)
                    lSrcBottom += lTotalHeight - lScaledHeight;
                break;
            case ContentAlign.Bottom:
                break;
            default:
                if (lScaledHeight != lTotalHeight)
                    lSrcBottom += (lTotalHeight - lScaledHeight) / 2.0;
                break;
            }

            // If it needs to be moved or resized
            if (lScaledWidth != lSrcRight || lScaledHeight != lSrcTop || lSrcLeft != Left || lSrcBottom != Bottom)
                SetRect(lSrcLeft, lSrcBottom, lScaledWidth, lScaledHeight);
        }
}
