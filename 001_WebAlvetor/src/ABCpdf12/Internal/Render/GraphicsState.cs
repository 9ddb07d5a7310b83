/*
 * Holds the rendering state used by drawing operations: transforms, stroke and fill colour spaces
 * with their colours and patterns, text parameters, line style, blending, soft mask and alpha.
 * Overprint, colour functions, halftone, flatness and smoothness live in an Extended record that
 * is created only when one of them is given a non-default value. Clone copies a state so the copy
 * can be changed while the original stays as it was: the inner matrix, colour arrays and Extended
 * record are duplicated, and all other references are shared. The transform is held in two parts,
 * outerTransform and transform; TransferTransformToOuter folds the inner part into the outer one,
 * and GlobalTransform and GetGlobalTransform combine them on demand, returning an existing matrix
 * instead of a new one where they can.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Render;

internal partial class GraphicsState
{
    /// <summary>
    /// Matrix built up by TransferTransformToOuter; null until then. Copies share it, which works
    /// because this class only ever replaces it and never changes it in place.
    /// </summary>
    private MatrixD outerTransform;
    /// <summary>
    /// Inner matrix, set from construction on; MultiplyTransform replaces it with a new object,
    /// while TransferTransformToOuter resets this same object in place.
    /// </summary>
    private MatrixD transform;
    private Atom strokeColorSpace;
    private Atom fillColorSpace;
    /// <summary>
    /// Colour component arrays stay null until set; the setters store the array they are given, not
    /// a copy.
    /// </summary>
    private Double[] strokeColor;
    private AtomOrObject strokePattern;
    private Double[] fillColor;
    private AtomOrObject fillPattern;
    private double fontSize;
    private double charSpacing;
    private double wordSpacing;
    private double horzTextScale;
    private double textLeading;
    private TextRenderingMode textRender;
    private double textRise;
    private double lineWidth;
    private MediaLineCap lineCap;
    private MediaLineJoin lineJoin;
    private double miterLimit;
    private double[] dashPattern;
    private double dashStart;
    private RenderingIntent renderingIntent;
    private AtomOrObject font;
    private bool strokeAdjustment;
    private BlendMode blendMode;
    private object softMask;
    private MatrixD softMaskTransform;
    private double strokeAlpha;
    private double fillAlpha;
    /// <summary>
    /// Factor applied to both stroke and fill alpha by the Combined properties; starts at 1.
    /// </summary>
    private double pendingAlpha;
    private bool alphaIsShape;
    private bool textKnockout;
    /// <summary>
    /// Stays null until an extended setting gets a non-default value; while it is null, the getters
    /// return the defaults.
    /// </summary>
    private Extended extendedState;
    // Inner Types
    private sealed partial class Extended
    {
        /// <summary>
        /// Rarely set options; a state that never sets them carries only a null reference.
        /// </summary>
        private bool strokeOverprint;
        private bool fillOverprint;
        private int overprintMode;
        private AtomOrObject blackGenerationFunction;
        private AtomOrObject undercolorRemovalFunction;
        private AtomOrObject transferFunction;
        private AtomOrObject halftone;
        /// <summary>
        /// The default of 1.0 matches the value the Flatness getter returns when no record exists.
        /// </summary>
        private double flatness = 1.0;
        private Double? smoothness = null;
        public Extended()
        {
        }
        /// <summary>
        /// Field-by-field copy used by the outer copy constructor; the function and halftone
        /// references are shared.
        /// </summary>
        public Extended(Extended other)
        {
            strokeOverprint = other.strokeOverprint;
            fillOverprint = other.fillOverprint;
            overprintMode = other.overprintMode;
            blackGenerationFunction = other.blackGenerationFunction;
            undercolorRemovalFunction = other.undercolorRemovalFunction;
            transferFunction = other.transferFunction;
            halftone = other.halftone;
            flatness = other.flatness;
            smoothness = other.smoothness;
        }
    }
    // Fields
    public static readonly NameAtom DefaultDeviceGray = new(ae.amy(-1438951595));
    /// <summary>
    /// Shared name atoms; the constructor sets both colour spaces to DefaultDeviceGray.
    /// </summary>
    public static readonly NameAtom DefaultDeviceRgb = new(ae.amy(-1438951614));
    public static readonly NameAtom DefaultDeviceCmyk = new(ae.amy(-1438951566));
    public static readonly NameAtom PatternColorSpace = new(ae.amy(-1438951680));
    /// <summary>
    /// Colours, patterns, font, dash pattern, soft mask and outerTransform start null, and no
    /// Extended record is created.
    /// </summary>
    public GraphicsState()
    {
        transform = new MatrixD();
        strokeColorSpace = DefaultDeviceGray;
        fillColorSpace = DefaultDeviceGray;
        horzTextScale = 100;
        textRender = TextRenderingMode.Fill;
        lineWidth = 1;
        lineCap = MediaLineCap.Flat;
        lineJoin = MediaLineJoin.Miter;
        miterLimit = 10;
        renderingIntent = RenderingIntent.RelativeColorimetric;
        strokeAlpha = 1;
        fillAlpha = 1;
        pendingAlpha = 1;
        textKnockout = true;
    }
    /// <summary>
    /// Copy used for a saved state. The inner matrix is cloned because TransferTransformToOuter
    /// resets it in place, and the colour arrays are copied element by element, so changing these
    /// in one state does not reach the other. The dash pattern array, patterns, font, soft mask and
    /// both outer and mask matrices stay shared references.
    /// </summary>
    public GraphicsState(GraphicsState other)
    {
        // State.
        outerTransform = other.outerTransform;
        transform = other.transform.Clone();
        strokeColorSpace = other.strokeColorSpace;
        fillColorSpace = other.fillColorSpace;
        if (other.strokeColor != null)
        {
            strokeColor = new double[other.strokeColor.Length];
            Array.Copy(other.strokeColor, strokeColor, strokeColor.Length);
        }
        strokePattern = other.strokePattern;
        if (other.fillColor != null)
        {
            fillColor = new double[other.fillColor.Length];
            Array.Copy(other.fillColor, fillColor, fillColor.Length);
        }
        fillPattern = other.fillPattern;
        font = other.font;
        fontSize = other.fontSize;
        charSpacing = other.charSpacing;
        wordSpacing = other.wordSpacing;
        horzTextScale = other.horzTextScale;
        textLeading = other.textLeading;
        textRender = other.textRender;
        textRise = other.textRise;
        lineWidth = other.lineWidth;
        lineCap = other.lineCap;
        lineJoin = other.lineJoin;
        miterLimit = other.miterLimit;
        dashPattern = other.dashPattern;
        dashStart = other.dashStart;
        renderingIntent = other.renderingIntent;
        // A new Extended is made only when the source has one, so an unset record stays unset.
        if (other.extendedState != null)
        {
            extendedState = new Extended(other.extendedState);
        }
        strokeAdjustment = other.strokeAdjustment;
        blendMode = other.blendMode;
        softMask = other.softMask;
        softMaskTransform = other.softMaskTransform;
        strokeAlpha = other.strokeAlpha;
        fillAlpha = other.fillAlpha;
        pendingAlpha = other.pendingAlpha;
        alphaIsShape = other.alphaIsShape;
        textKnockout = other.textKnockout;
    }
    // Methods
    public virtual GraphicsState Clone()
    {
        return new GraphicsState(this);
    }
    /// <summary>
    /// Lets a caller keep the matrix it already holds while that matrix still matches: returns
    /// existing when it equals the inner matrix, otherwise a new copy, or null when there is no
    /// matrix.
    /// </summary>
    public MatrixD CloneTransformIfDifferent(MatrixD existing)
    {
        if (transform == null)
        {
            return null;
        }
        if (existing is not null && transform.Equals(existing))
        {
            return existing;
        }
        return transform.Clone();
    }
    /// <summary>
    /// Folds the inner matrix into the outer one and resets the inner one to identity, so later
    /// MultiplyTransform calls start from identity while the global transform stays the same. The
    /// first transfer must clone, because SetIdentity then changes that object in place; an
    /// identity inner matrix leaves outerTransform as it was.
    /// </summary>
    public void TransferTransformToOuter()
    {
        if (!transform.IsIdentity)
        {
            outerTransform = outerTransform == null ? transform.Clone() : new MatrixD(outerTransform, transform);
        }
        transform.SetIdentity();
    }
    /// <summary>
    /// Combines the outer and inner parts. isExisting is true when the result is one of the state's
    /// own matrices, which later changes to this state can alter, and false when a new matrix was
    /// built; for example, with no outer matrix the inner matrix itself is returned with isExisting
    /// true.
    /// </summary>
    public MatrixD GetGlobalTransform(out bool isExisting)
    {
        if (outerTransform == null)
        {
            isExisting = true;
            return transform;
        }
        if (transform.IsIdentity)
        {
            isExisting = true;
            return outerTransform;
        }
        isExisting = false;
        return new MatrixD(outerTransform, transform);
    }
    // Properties
    public MatrixD GlobalTransform
    {
        // Gives the same result as GetGlobalTransform without reporting whether the matrix belongs
        // to the state.
        get
        {
            if (outerTransform != null)
            {
                return !transform.IsIdentity ? new MatrixD(outerTransform, transform) : outerTransform;
            }
            return transform;
        }
    }
    /// <summary>
    /// The live inner matrix, not a copy; TransferTransformToOuter resets this very object.
    /// </summary>
    public MatrixD Transform
    {
        get
        {
            return transform;
        }
    }
    public Atom StrokeColorSpace
    {
        get
        {
            return strokeColorSpace;
        }
    }
    /// <summary>
    /// Replaces colour space, colour and pattern together; the array is stored as given.
    /// </summary>
    public void SetStrokeColorSpace(Atom colorSpace, Double[] color, AtomOrObject pattern)
    {
        strokeColorSpace = colorSpace;
        strokeColor = color;
        strokePattern = pattern;
    }
    public Atom FillColorSpace
    {
        get
        {
            return fillColorSpace;
        }
    }
    public void SetFillColorSpace(Atom colorSpace, Double[] color, AtomOrObject pattern)
    {
        fillColorSpace = colorSpace;
        fillColor = color;
        fillPattern = pattern;
    }
    public Double[] StrokeColor
    {
        get
        {
            return strokeColor;
        }
    }
    public AtomOrObject StrokePattern
    {
        get
        {
            return strokePattern;
        }
    }
    /// <summary>
    /// Keeps the colour space and replaces colour and pattern as a pair.
    /// </summary>
    public void SetStrokeColor(Double[] color, AtomOrObject pattern)
    {
        strokeColor = color;
        strokePattern = pattern;
    }
    public Double[] FillColor
    {
        get
        {
            return fillColor;
        }
    }
    public AtomOrObject FillPattern
    {
        get
        {
            return fillPattern;
        }
    }
    public void SetFillColor(Double[] color, AtomOrObject pattern)
    {
        fillColor = color;
        fillPattern = pattern;
    }
    public AtomOrObject Font
    {
        get
        {
            return font;
        }
        set
        {
            font = value;
        }
    }
    public double FontSize
    {
        get
        {
            return fontSize;
        }
        set
        {
            fontSize = value;
        }
    }
    public double CharSpacing
    {
        get
        {
            return charSpacing;
        }
        set
        {
            charSpacing = value;
        }
    }
    public double WordSpacing
    {
        get
        {
            return wordSpacing;
        }
        set
        {
            wordSpacing = value;
        }
    }
    public double HorzTextScale
    {
        get
        {
            return horzTextScale;
        }
        set
        {
            horzTextScale = value;
        }
    }
    public double TextLeading
    {
        get
        {
            return textLeading;
        }
        set
        {
            textLeading = value;
        }
    }
    public TextRenderingMode TextRender
    {
        get
        {
            return textRender;
        }
        set
        {
            textRender = value;
        }
    }
    public double TextRise
    {
        get
        {
            return textRise;
        }
        set
        {
            textRise = value;
        }
    }
    public double LineWidth
    {
        get
        {
            return lineWidth;
        }
        set
        {
            lineWidth = value;
        }
    }
    public MediaLineCap LineCap
    {
        get
        {
            return lineCap;
        }
        set
        {
            lineCap = value;
        }
    }
    public MediaLineJoin LineJoin
    {
        get
        {
            return lineJoin;
        }
        set
        {
            lineJoin = value;
        }
    }
    public double MiterLimit
    {
        get
        {
            return miterLimit;
        }
        set
        {
            miterLimit = value;
        }
    }
    /// <summary>
    /// The array is shared with any copy made by the copy constructor, not duplicated.
    /// </summary>
    public double[] DashPattern
    {
        get
        {
            return dashPattern;
        }
        set
        {
            dashPattern = value;
        }
    }
    public double DashStart
    {
        get
        {
            return dashStart;
        }
        set
        {
            dashStart = value;
        }
    }
    public RenderingIntent RenderingIntent
    {
        get
        {
            return renderingIntent;
        }
        set
        {
            renderingIntent = value;
        }
    }
    public bool StrokeAdjustment
    {
        get
        {
            return strokeAdjustment;
        }
        set
        {
            strokeAdjustment = value;
        }
    }
    public BlendMode BlendMode
    {
        get
        {
            return blendMode;
        }
        set
        {
            blendMode = value;
        }
    }
    public object SoftMask
    {
        get
        {
            return softMask;
        }
    }
    public MatrixD SoftMaskTransform
    {
        get
        {
            return softMaskTransform;
        }
    }
    /// <summary>
    /// Mask and mask matrix are set together; both are shared with copies.
    /// </summary>
    public void SetSoftMask(object mask, MatrixD maskTransform)
    {
        softMask = mask;
        softMaskTransform = maskTransform;
    }
    public double StrokeAlpha
    {
        get
        {
            return strokeAlpha;
        }
        set
        {
            strokeAlpha = value;
        }
    }
    public double FillAlpha
    {
        get
        {
            return fillAlpha;
        }
        set
        {
            fillAlpha = value;
        }
    }
    /// <summary>
    /// Alpha set from graphics state in opacity added.
    /// </summary>
    public double PendingAlpha
    {
        get
        {
            return pendingAlpha;
        }
        set
        {
            pendingAlpha = value;
        }
    }
    /// <summary>
    /// Effective stroke opacity as the product of pending and stroke alpha; for example 0.5 and 0.8
    /// give 0.4.
    /// </summary>
    public double CombinedStrokeAlpha
    {
        get
        {
            return pendingAlpha * strokeAlpha;
        }
    }
    /// <summary>
    /// Same product for fill; with the starting values of 1, both combined alphas are 1.
    /// </summary>
    public double CombinedFillAlpha
    {
        get
        {
            return pendingAlpha * fillAlpha;
        }
    }
    public bool AlphaIsShape
    {
        get
        {
            return alphaIsShape;
        }
        set
        {
            alphaIsShape = value;
        }
    }
    /// <summary>
    /// True in a new state.
    /// </summary>
    public bool TextKnockout
    {
        get
        {
            return textKnockout;
        }
        set
        {
            textKnockout = value;
        }
    }
    /// <summary>
    /// Reads false while no Extended record exists. The setter passes the value to an existing
    /// record and creates one only for true, so clearing a flag that was never set allocates
    /// nothing.
    /// </summary>
    public bool StrokeOverprint
    {
        get
        {
            return extendedState != null && extendedState.giu();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giu(value);
            }
            else if (value)
            {
                extendedState = new Extended();
                extendedState.giu(value);
            }
        }
    }
    /// <summary>
    /// Same lazy rule as StrokeOverprint, applied to the fill flag.
    /// </summary>
    public bool FillOverprint
    {
        get
        {
            return extendedState != null && extendedState.giv();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giv(value);
            }
            else if (value)
            {
                extendedState = new Extended();
                extendedState.giv(value);
            }
        }
    }
    /// <summary>
    /// Reads 0 without a record; only a non-zero value creates one.
    /// </summary>
    public int OverprintMode
    {
        get
        {
            return extendedState == null ? 0 : extendedState.giw();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giu(value);
            }
            else if (value != 0)
            {
                extendedState = new Extended();
                extendedState.giu(value);
            }
        }
    }
    /// <summary>
    /// Reads null without a record; setting null on a state that has none creates nothing.
    /// </summary>
    public AtomOrObject BlackGenerationFunction
    {
        get
        {
            return extendedState == null ? null : extendedState.gix();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giu(value);
            }
            else if (value != null)
            {
                extendedState = new Extended();
                extendedState.giu(value);
            }
        }
    }
    /// <summary>
    /// Same lazy rule as BlackGenerationFunction: only a non-null value creates a record.
    /// </summary>
    public AtomOrObject UndercolorRemovalFunction
    {
        get
        {
            return extendedState == null ? null : extendedState.giy();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giv(value);
            }
            else if (value != null)
            {
                extendedState = new Extended();
                extendedState.giv(value);
            }
        }
    }
    /// <summary>
    /// Reads null without a record; only a non-null value creates one.
    /// </summary>
    public AtomOrObject TransferFunction
    {
        get
        {
            return extendedState == null ? null : extendedState.giz();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giw(value);
            }
            else if (value != null)
            {
                extendedState = new Extended();
                extendedState.giw(value);
            }
        }
    }
    /// <summary>
    /// Same lazy rule for the halftone: null without a record, and only a non-null value creates
    /// one.
    /// </summary>
    public AtomOrObject Halftone
    {
        get
        {
            return extendedState == null ? null : extendedState.gja();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.gix(value);
            }
            else if (value != null)
            {
                extendedState = new Extended();
                extendedState.gix(value);
            }
        }
    }
    /// <summary>
    /// Reads 1.0 without a record; only a value other than 1.0 creates one, and that comparison is
    /// exact.
    /// </summary>
    public double Flatness
    {
        get
        {
            return extendedState == null ? 1.0 : extendedState.gjb();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giu(value);
            }
            else if (value != 1.0)
            {
                extendedState = new Extended();
                extendedState.giu(value);
            }
        }
    }
    /// <summary>
    /// Null without a record; only a non-null value creates one.
    /// </summary>
    public double? Smoothness
    {
        get
        {
            return extendedState == null ? null : extendedState.gjc();
        }
        set
        {
            if (extendedState != null)
            {
                extendedState.giu(value);
            }
            else if (value != null)
            {
                extendedState = new Extended();
                extendedState.giu(value);
            }
        }
    }
    // Functions
    public void MultiplyTransform(MatrixD matrix)
    {
        // Builds a new inner matrix instead of changing the old one, so a matrix handed out
        // earlier by Transform or GetGlobalTransform keeps its value here, unlike after
        // TransferTransformToOuter.
        transform = new MatrixD(transform, matrix);
    }
}
