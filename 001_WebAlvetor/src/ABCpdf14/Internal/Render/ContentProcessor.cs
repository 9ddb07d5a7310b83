using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Render
{
    internal abstract class ContentProcessor : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ResourceResolver	mResources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContentParameters	mContentParams;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GSParameters		mGSParams;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool				mIsType3Glyph;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string>		mErrors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GraphicsState		mGraphicsState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GraphicsState>	mStateStack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int					mContentStartStateStackCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD				mWorkMatrix;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GraphicsPath			mPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int						mTextNesting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int						mCompatibilityNesting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int						mMarkedNesting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD					mTextMatrix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PointD					mTextLinePoint;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PointD					mTextPoint;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD					mContentTransform;

        public readonly double Epsilon;

        /// <summary>
        /// Page handed to the stream reader for every operator and for inline image reads.
        /// </summary>
        protected abstract Page			GetPage();

        protected ContentProcessor()
            : this(new GraphicsState())
        {
        }

        /// <summary>
        /// The given state becomes the current one without being copied, so operators that run
        /// before any q change the caller's object directly.
        /// </summary>
        protected ContentProcessor(GraphicsState state)
        {
            // The initial capacity matches the five-message cap enforced by the AddError methods.
            mErrors					= new List<string>(5);
            mGraphicsState			= state;
            mStateStack				= new List<GraphicsState>();
            mWorkMatrix				= new MatrixD();
            mPath					= new GraphicsPath();
            mTextMatrix				= new MatrixD();
            Epsilon					= PDFLimits.Epsilon;
        }

        /// <summary>
        /// Checks whether a font name identified the font as a subset.
        /// </summary>
        public static bool FontNameIsSubset(string name)
        {
            return ObjectUtils.FontNameIsSubset(name);
        }

        /// <summary>
        /// Extracts the stripped name of a disk font, intended for non-embedded fonts only.
        /// </summary>
        public static string GetNonSubsetFontName(string name)
        {
            // Drops the first seven characters, which are the six-letter tag and plus sign that
            // start a subset name: AAAAAA+MyFont becomes MyFont. Substring throws on a name
            // shorter than seven characters, so this depends on FontNameIsSubset rejecting such
            // names.
            if (FontNameIsSubset(name))
                return name.Substring(7);
            else
                return name;
        }

        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization. It passes
        /// false, so overrides can tell that managed objects must not be touched.
        /// </summary>
        ~ContentProcessor()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Dispose has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The base class holds nothing to release. KeepAlive keeps this instance reachable
            // until the call ends.
            GC.KeepAlive(this);
        }

        public virtual ResourceResolver Resources
        {
            get { return mResources; }
            set { mResources = value; }
        }
        public ContentParameters ContentParameters
        {
            get { return mContentParams; }
            set { mContentParams = value; }
        }
        public GSParameters GSParameters
        {
            get { return mGSParams; }
            set { mGSParams = value; }
        }
        public bool IsType3Glyph
        {
            get { return mIsType3Glyph; }
            set { mIsType3Glyph = value; }
        }
        protected int SavedStateCount
        {
            get { return mStateStack.Count; }
        }
        public GraphicsState GraphicsState
        {
            get { return mGraphicsState; }
        }
        /// <summary>
        /// The state that the next Q would restore, or null when nothing has been saved.
        /// </summary>
        public GraphicsState PreviousGraphicsState
        {
            get
            {
                if (mStateStack.Count > 0)
                    return mStateStack[mStateStack.Count - 1];
                else
                    return null;
            }
        }
        /// <summary>
        /// The state in effect when the current content began. That is the first state saved inside
        /// it if a q has run since, otherwise the current state. Example: a form starts at depth 3
        /// and runs one q, giving depth 4; this returns mStateStack[3], the state that q pushed,
        /// which was current when the form began.
        /// </summary>
        public GraphicsState ContentStartGraphicsState
        {
            get
            {
                if (mContentStartStateStackCount < mStateStack.Count)
                    return mStateStack[mContentStartStateStackCount];
                else
                    return mGraphicsState;
            }
        }
        public GraphicsPath Path
        {
            get { return mPath; }
        }
        public MatrixD TextMatrix
        {
            get { return mTextMatrix; }
        }
        public PointD TextLinePoint
        {
            get { return mTextLinePoint; }
            set { mTextLinePoint = value; }
        }
        public PointD TextPoint
        {
            get { return mTextPoint; }
            set { mTextPoint = value; }
        }
        public MatrixD ContentTransform
        {
            get { return mContentTransform; }
        }

        /// <summary>
        /// Builds the matrix used to place text: the CTM combined with the text matrix, then with
        /// its X axis scaled by Tz/100. Example: at Tz 50, Scale(0.5, 1) halves X; at the default
        /// of 100 the scaling step is skipped.
        /// </summary>
        public MatrixD GetCombinedTextMatrix()
        {
            MatrixD matrix = new MatrixD(mGraphicsState.Transform, mTextMatrix);
            if (mGraphicsState.HorzTextScale != 100d)
            {
                matrix.Scale(mGraphicsState.HorzTextScale / 100d, 1d);
            }
            return matrix;
        }

        /// <summary>
        /// Glyph origin in the space of GetCombinedTextMatrix. It is the line start plus the
        /// offset, with X divided by Tz/100 because that matrix scales X again, and with the text
        /// rise added to Y. Example: line X 4, offset 6 and Tz 50 give X = 10 × 100 / 50 = 20,
        /// which the 0.5 scale of the matrix brings back to 10.
        /// </summary>
        public PointD GetCombinedTextPoint()
        {
            return new PointD(mGraphicsState.HorzTextScale != 100d ? (mTextPoint.X + mTextLinePoint.X) * 100d / mGraphicsState.HorzTextScale : mTextPoint.X + mTextLinePoint.X, mTextPoint.Y + mTextLinePoint.Y + mGraphicsState.TextRise);
        }

        /// <summary>
        /// Advances the offset along the line by x scaled by Tz/100. Example: x 10 at Tz 50 adds 5,
        /// and at Tz 100 it adds 10 unchanged. With x 0 or Tz 0 the offset is left as it is.
        /// </summary>
        public void TranslateCombinedTextX(double x)
        {
            if (x != 0d && mGraphicsState.HorzTextScale != 0d)
            {
                mTextPoint.X += mGraphicsState.HorzTextScale == 100d ? x : x * mGraphicsState.HorzTextScale / 100d;
            }
        }

        /// <summary>
        /// Null counts as not being a form.
        /// </summary>
        protected static bool IsFormXObject(StreamObject v)
        {
            if (v == null)
                return false;

            ObjectType type = v.mIndirectObject.TypeEx.Type;

            // Keeps v reachable until its indirect object's type has been read.
            GC.KeepAlive(v);
            return type == ObjectType.FormXObject;
        }
        /// <summary>
        /// Makes v current and drops every saved state without restoring any of them.
        /// mContentStartStateStackCount is not changed.
        /// </summary>
        protected void ResetGraphicsState(GraphicsState v)
        {
            mGraphicsState = v;
            mStateStack.Clear();
        }
        /// <summary>
        /// Reads operators until End, or until ProcessOperator returns false. In this class that
        /// happens only for an unreadable operator.
        /// </summary>
        protected virtual void Process(ContentStream stream)
        {
            Page page = GetPage();

            // With a validator every operator group is parsed and checked. Without one, only the
            // groups enabled in this processor's own parameters are read; operators of other
            // groups are passed over.
            OperatorParams p = stream.Validator == null
                               ? new OperatorParams(mContentParams, mGSParams)
                               : new OperatorParams(ContentParameters.All, GSParameters.All);

            // The first operator is read before the loop so that the Type 3 check below sees it.
            p.Operator = stream.ReadOperator(page, out p.OperatorString);

            // Only the first operator is checked here. Later d0 or d1 operators are accepted by
            // ProcessOperator as long as IsType3Glyph is set.
            if (mIsType3Glyph)
            {
                // A Type 3 glyph program must begin with a glyph width operator.
                if (p.Operator != ContentOperator.SetGlyphWidth
                 && p.Operator != ContentOperator.SetGlyphWidthBounds
                 && p.Operator != ContentOperator.NotAnOperator)
                {
                    CheckOperatorError(stream, p.OperatorString, PdfRenderError.InvalidGlyphProgram);
                }
            }

            // The loop continues after reported errors; only the End operator or a false return
            // stops it.
            while (p.Operator != ContentOperator.End && ProcessOperator(stream, ref p))
                p.Operator = stream.ReadOperator(page, out p.OperatorString);

            // The nesting counters are fields, so BT, BX or BDC blocks still open when the stream
            // ends are reported here. The counters are not reset afterwards.
            if (stream.Validator != null)
            {
                if (mTextNesting > 0)
                    stream.Validator.ReportOperatorError(stream, PdfValidationStrings.UnbalancedText,
                                                         PdfRenderError.UnbalancedText);

                if (mCompatibilityNesting > 0)
                    stream.Validator.ReportOperatorError(stream, PdfValidationStrings.UnbalancedCompatibility,
                                                         PdfRenderError.UnbalancedCompatibility);

                if (mMarkedNesting > 0)
                    stream.Validator.ReportOperatorError(stream, PdfValidationStrings.UnbalancedMarkedContent,
                                                         PdfRenderError.UnbalancedMarkedContent);
            }
        }

        /// <summary>
        /// True only when the stream has a validator that checks real numbers. The other two
        /// overloads dereference Validator, so they are called only after this returns true.
        /// </summary>
        private bool	ValidateRealNumber(ContentStream stream)
        {
            return stream.Validator != null && stream.Validator.ValidatesRealNumber;
        }

        private bool	ValidateRealNumber(ContentStream stream, string opStr, double a)
        {
            return stream.Validator.ValidateStreamRealNumber(stream, opStr, a);
        }

        /// <summary>
        /// Short-circuits, so b is checked only if a passes; one bad value stops the remaining
        /// checks for that operator.
        /// </summary>
        private bool	ValidateRealNumber(ContentStream stream, string opStr, double a, double b)
        {
            return stream.Validator.ValidateStreamRealNumber(stream, opStr, a)
                && stream.Validator.ValidateStreamRealNumber(stream, opStr, b);
        }

        /// <summary>
        /// A null error means success and reports nothing. Without a validator nothing is reported
        /// at all.
        /// </summary>
        protected void CheckOperatorError(ContentStream stream, string opStr, string error)
        {
            if (error != null && stream.Validator != null)
                stream.Validator.ReportOperatorError(stream, opStr, error);
        }

        /// <summary>
        /// Operand read failures go only to the validator; they never reach the error list.
        /// </summary>
        protected void CheckOperandError(ContentStream stream, string opStr)
        {
            if (stream.Validator != null)
                stream.Validator.ReportOperandError(stream, opStr);
        }

        /// <summary>
        /// Each case first asks p.Processes whether the operator's group should be parsed, which is
        /// always so when a validator is present. It then reads and validates the operands, and
        /// applies the change only if mContentParams or mGSParams includes the group. A non-null
        /// opRes is both reported to the validator and appended to the error list at the end.
        /// Returns false only for an unreadable operator, which ends Process's loop.
        /// </summary>
        protected virtual bool ProcessOperator(ContentStream stream, ref OperatorParams p)
        {
            string opRes = null;
            // Shared operand variables. Their names fit d1, but the other operators just use them
            // for their operands in order.
            double x, y, w, h, llx, lly;

            switch (p.Operator)
            {
                // A null OperatorString means nothing that looks like an operator was found;
                // otherwise the token is named in the message.
                case ContentOperator.NotAnOperator:
                    if (p.OperatorString == null)
                        AddError(stream, PdfRenderError.NoContentOperator);
                    else
                        AddErrorFormat(stream, PdfRenderError.NotAnOperatorFormat, p.OperatorString);
                    break;
                // Process's loop stops on End before calling here, so this case is reached only
                // when ProcessOperator is called with End some other way.
                case ContentOperator.End:
                    opRes = PdfRenderError.ErrorInterrupt;
                    break;
                // Logged with the operator text; returning false ends the loop in Process.
                case ContentOperator.Error:
                    AddError(stream, PdfRenderError.CouldNotReadOperator, p.Operator, p.OperatorString);
                    return false;
                // Unknown operators are recorded only in the error list and are not sent to the
                // validator.
                case ContentOperator.Unknown:
                    opRes = PdfRenderError.UnknownOperator;
                    break;
                // q. The base SaveState always succeeds, but an override's message would be both
                // reported and logged below.
                case ContentOperator.SaveState:
                    {
                        opRes = SaveState(false, null);
                        CheckOperatorError(stream, p.OperatorString, opRes);
                    }
                    break;
                // Q. RestoreState returns a message instead of popping when the stack is empty or
                // would drop below the current content's base.
                case ContentOperator.RestoreState:
                    {
                        opRes = RestoreState();
                        CheckOperatorError(stream, p.OperatorString, opRes);
                    }
                    break;
                // cm. The six operands go into the shared mWorkMatrix and are validated in pairs,
                // stopping at the first bad pair.
                case ContentOperator.Transform:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            if (!stream.ReadOperandMatrix(mWorkMatrix))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream)
                                 && ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix00, mWorkMatrix.Matrix01)
                                 && ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix10, mWorkMatrix.Matrix11))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix20, mWorkMatrix.Matrix21);
                                }

                                // p.Processes decided whether to parse; this second test decides
                                // whether to apply. So with a validator, a cm whose group is
                                // disabled is still checked but has no effect.
                                if ((mGSParams & GSParameters.Transform) != 0)
                                {
                                    mGraphicsState.MultiplyTransform(mWorkMatrix);
                                }
                            }
                        }
                    }
                    break;
                // CS. This case and the color cases below are gated on the Transform group;
                // SetColorSpace tests the flag again before changing anything.
                case ContentOperator.SetStrokeColorSpace:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            opRes = SetColorSpace(stream, p.OperatorString, true);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                case ContentOperator.SetFillColorSpace:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            opRes = SetColorSpace(stream, p.OperatorString, false);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // SC reads numbers only. SCN, two cases below, may end with a pattern name and
                // goes through SetColorName.
                case ContentOperator.SetStrokeColor:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, true);
                        }
                    }
                    break;
                case ContentOperator.SetStrokeColorName:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            opRes = SetColorName(stream, p.OperatorString, true);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                case ContentOperator.SetFillColor:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, false);
                        }
                    }
                    break;
                case ContentOperator.SetFillColorName:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            opRes = SetColorName(stream, p.OperatorString, false);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // G, g, RG, rg, K and k each set both the device color space and its components in
                // one step.
                case ContentOperator.SetStrokeGray:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceGray, true);
                        }
                    }
                    break;
                case ContentOperator.SetFillGray:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceGray, false);
                        }
                    }
                    break;
                case ContentOperator.SetStrokeRgb:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceRgb, true);
                        }
                    }
                    break;
                case ContentOperator.SetFillRgb:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceRgb, false);
                        }
                    }
                    break;
                case ContentOperator.SetStrokeCmyk:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceCmyk, true);
                        }
                    }
                    break;
                case ContentOperator.SetFillCmyk:
                    {
                        if (p.Processes(GSParameters.Transform))
                        {
                            SetColor(stream, p.OperatorString, GraphicsState.DefaultDeviceCmyk, false);
                        }
                    }
                    break;
                // Tf. SetFont reports a font name that does not resolve even when fonts are not
                // applied.
                case ContentOperator.SetFont:
                    {
                        if (p.Processes(GSParameters.Font))
                        {
                            opRes = SetFont(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // Tr. SetTextRender ignores a mode that is not a whole number.
                case ContentOperator.SetTextRender:
                    {
                        if (p.Processes(GSParameters.Font))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else if ((mGSParams & GSParameters.Font) != 0)
                            {
                                SetTextRender(x);
                            }
                        }
                    }
                    break;
                // Tc. This case and the Tw, Tz, TL and Ts cases that follow each read one number,
                // validate it if required, and then store it in the graphics state.
                case ContentOperator.SetCharSpacing:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.CharSpacing = x;
                                }
                            }
                        }
                    }
                    break;
                case ContentOperator.SetWordSpacing:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.WordSpacing = x;
                                }
                            }
                        }
                    }
                    break;
                // Tz is stored as given. Note that at 0, TranslateCombinedTextX stops moving the
                // text position.
                case ContentOperator.SetHorzTextScale:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.HorzTextScale = x;
                                }
                            }
                        }
                    }
                    break;
                // TL sets the leading that T*, ' and " subtract from the line's Y position.
                case ContentOperator.SetTextLeading:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.TextLeading = x;
                                }
                            }
                        }
                    }
                    break;
                // Ts. The rise is added only in GetCombinedTextPoint; the stored line position
                // stays where it is.
                case ContentOperator.SetTextRise:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.TextRise = x;
                                }
                            }
                        }
                    }
                    break;
                // w. The width is stored as read; no range is applied here.
                case ContentOperator.SetLineWidth:
                    {
                        if (p.Processes(GSParameters.Line))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.Line) != 0)
                                {
                                    mGraphicsState.LineWidth = x;
                                }
                            }
                        }
                    }
                    break;
                // J. SetLineCap keeps the previous cap for any value other than 0, 1 or 2.
                case ContentOperator.SetLineCap:
                    {
                        if (p.Processes(GSParameters.Line))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else if ((mGSParams & GSParameters.Line) != 0)
                            {
                                SetLineCap(x);
                            }
                        }
                    }
                    break;
                // j. SetLineJoin keeps the previous join for any value other than 0, 1 or 2.
                case ContentOperator.SetLineJoin:
                    {
                        if (p.Processes(GSParameters.Line))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else if ((mGSParams & GSParameters.Line) != 0)
                            {
                                SetLineJoin(x);
                            }
                        }
                    }
                    break;
                case ContentOperator.SetMiterLimit:
                    {
                        if (p.Processes(GSParameters.Line))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.Line) != 0)
                                {
                                    mGraphicsState.MiterLimit = x;
                                }
                            }
                        }
                    }
                    break;
                // d. SetDash reads the array and the phase and stores both only when dashes are
                // applied.
                case ContentOperator.SetDash:
                    {
                        if (p.Processes(GSParameters.Dash))
                        {
                            SetDash(stream, p.OperatorString);
                        }
                    }
                    break;
                // ri. Unknown intent names do not cause an error in the base class.
                case ContentOperator.SetRenderingIntent:
                    {
                        if (p.Processes(GSParameters.RenderingIntent))
                        {
                            opRes = SetRenderingIntent(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // i. Flatness belongs to the device-dependent group, like the matching ExtGState
                // entry FL.
                case ContentOperator.SetFlatness:
                    {
                        if (p.Processes(GSParameters.DeviceDependent))
                        {
                            if (!stream.ReadOperandDouble(out x))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x);
                                }

                                if ((mGSParams & GSParameters.DeviceDependent) != 0)
                                {
                                    mGraphicsState.Flatness = x;
                                }
                            }
                        }
                    }
                    break;
                // gs. Runs when any graphics state group is wanted, and SetGState then checks each
                // group separately.
                case ContentOperator.SetGState:
                    {
                        if (p.Processes(GSParameters.GSAll))
                        {
                            opRes = SetGState(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // m. Starts a new subpath at (x, y) in user space.
                case ContentOperator.MoveTo:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if (!stream.ReadOperandDouble(out x, out y))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x, y);
                                }

                                if ((mContentParams & ContentParameters.Path) != 0)
                                {
                                    mPath.MoveTo(x, y);
                                }
                            }
                        }
                    }
                    break;
                // l. Operands are read unless path building is on, real-number validation is off
                // and the path still has no points.
                case ContentOperator.AddLine:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if ((mContentParams & ContentParameters.Path) == 0
                             || ValidateRealNumber(stream)
                             || mPath.Count > 0)
                            {
                                if (!stream.ReadOperandDouble(out x, out y))
                                {
                                    CheckOperandError(stream, p.OperatorString);
                                }
                                else
                                {
                                    if (ValidateRealNumber(stream))
                                    {
                                        ValidateRealNumber(stream, p.OperatorString, x, y);
                                    }

                                    if ((mContentParams & ContentParameters.Path) != 0)
                                    {
                                        mPath.AddLine(x, y);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // c. The six operands are the two control points and the end point, in that order.
                case ContentOperator.AddCurve:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if ((mContentParams & ContentParameters.Path) == 0
                             || ValidateRealNumber(stream)
                             || mPath.Count > 0)
                            {
                                if (!stream.ReadOperandDouble(out x, out y, out w, out h, out llx, out lly))
                                {
                                    CheckOperandError(stream, p.OperatorString);
                                }
                                else
                                {
                                    if (ValidateRealNumber(stream)
                                     && ValidateRealNumber(stream, p.OperatorString, x, y)
                                     && ValidateRealNumber(stream, p.OperatorString, w, h))
                                    {
                                        ValidateRealNumber(stream, p.OperatorString, llx, lly);
                                    }

                                    if ((mContentParams & ContentParameters.Path) != 0)
                                    {
                                        mPath.AddCurve(x, y, w, h, llx, lly);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // v and y, in this case and the next, tell AddCurve which control point is implied
                // and pass the four operands they read.
                case ContentOperator.AddCurveEndControl:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if ((mContentParams & ContentParameters.Path) == 0
                             || ValidateRealNumber(stream)
                             || mPath.Count > 0)
                            {
                                if (!stream.ReadOperandDouble(out x, out y, out llx, out lly))
                                {
                                    CheckOperandError(stream, p.OperatorString);
                                }
                                else
                                {
                                    if (ValidateRealNumber(stream)
                                     && ValidateRealNumber(stream, p.OperatorString, x, y))
                                    {
                                        ValidateRealNumber(stream, p.OperatorString, llx, lly);
                                    }

                                    if ((mContentParams & ContentParameters.Path) != 0)
                                    {
                                        mPath.AddCurve(GraphicsPath.Control.End, x, y, llx, lly);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case ContentOperator.AddCurveStartControl:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if ((mContentParams & ContentParameters.Path) == 0
                             || ValidateRealNumber(stream)
                             || mPath.Count > 0)
                            {
                                if (!stream.ReadOperandDouble(out x, out y, out llx, out lly))
                                {
                                    CheckOperandError(stream, p.OperatorString);
                                }
                                else
                                {
                                    if (ValidateRealNumber(stream)
                                     && ValidateRealNumber(stream, p.OperatorString, x, y))
                                    {
                                        ValidateRealNumber(stream, p.OperatorString, llx, lly);
                                    }

                                    if ((mContentParams & ContentParameters.Path) != 0)
                                    {
                                        mPath.AddCurve(GraphicsPath.Control.Start, x, y, llx, lly);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // h takes no operands, so it is applied without a Processes check whenever path
                // building is on.
                case ContentOperator.ClosePath:
                    {
                        if ((mContentParams & ContentParameters.Path) != 0)
                        {
                            mPath.Close();
                        }
                    }
                    break;
                // re. Width and height are validated as a pair after the corner.
                case ContentOperator.AddRectangle:
                    {
                        if (p.Processes(ContentParameters.Path))
                        {
                            if (!stream.ReadOperandDouble(out x, out y, out w, out h))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream)
                                 && ValidateRealNumber(stream, p.OperatorString, x, y))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, w, h);
                                }

                                if ((mContentParams & ContentParameters.Path) != 0)
                                {
                                    mPath.AddRectangle(x, y, w, h);
                                }
                            }
                        }
                    }
                    break;
                // Every painting operator, and n, ends the path object here by clearing it. This
                // base class draws nothing.
                case ContentOperator.Stroke:
                case ContentOperator.StrokeClosed:
                case ContentOperator.FillNonZero:
                case ContentOperator.FillOdd:
                case ContentOperator.FillNonZeroStroke:
                case ContentOperator.FillOddStroke:
                case ContentOperator.FillNonZeroStrokeClosed:
                case ContentOperator.FillOddStrokeClosed:
                case ContentOperator.EndPath:
                    {
                        if ((mContentParams & ContentParameters.Path) != 0)
                        {
                            mPath.Clear();
                        }
                    }
                    break;
                // Do. DoXObject chooses between image and form according to the object and the
                // enabled groups.
                case ContentOperator.DoXObject:
                    {
                        if (p.Processes(ContentParameters.FormXObject | ContentParameters.Image))
                        {
                            opRes = DoXObject(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // BI has no Processes check. BeginImage always reads the image through the stream,
                // even when inline images are not handled.
                case ContentOperator.BeginImage:
                    {
                        opRes = BeginImage(stream, p.OperatorString);
                        CheckOperatorError(stream, p.OperatorString, opRes);
                    }
                    break;
                // Outside the image read that BeginImage starts, ID and EI are reported as errors.
                case ContentOperator.BeginImageData:
                    {
                        if (p.Processes(ContentParameters.InlineImage | ContentParameters.InlineImageDictOnly))
                        {
                            CheckOperatorError(stream, p.OperatorString, PdfRenderError.BeginImageData);
                        }
                    }
                    break;
                case ContentOperator.EndImage:
                    {
                        if (p.Processes(ContentParameters.InlineImage | ContentParameters.InlineImageDictOnly))
                        {
                            CheckOperatorError(stream, p.OperatorString, PdfRenderError.EndImage);
                        }
                    }
                    break;
                // BT. A nested BT is reported but still counted, so it needs its own ET. The text
                // matrix, the line start and the offset all reset.
                case ContentOperator.BeginText:
                    {
                        if (p.Processes(ContentParameters.Text, GSParameters.TextTransform))
                        {
                            if (mTextNesting > 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextNesting);
                            }
                            mTextNesting++;
                            if ((mGSParams & GSParameters.TextTransform) != 0)
                            {
                                mTextPoint.X = 0d;
                                mTextPoint.Y = 0d;
                                mTextLinePoint.X = 0d;
                                mTextLinePoint.Y = 0d;
                                mTextMatrix.SetIdentity();
                            }
                        }
                    }
                    break;
                // ET. An extra ET is reported and the count stays at zero.
                case ContentOperator.EndText:
                    {
                        if (p.Processes(ContentParameters.Text, GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.EndTextNesting);
                            }
                            else
                            {
                                mTextNesting--;
                            }
                        }
                    }
                    break;
                // Td moves the line start by (x, y) relative to the previous line start and clears
                // the offset. Example: a line start of (72, 700) and 0 -14 Td give (72, 686).
                case ContentOperator.MoveText:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else if (!stream.ReadOperandDouble(out x, out y))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x, y);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mTextPoint.X = 0d;
                                    mTextPoint.Y = 0d;
                                    mTextLinePoint.X += x;
                                    mTextLinePoint.Y += y;
                                }
                            }
                        }
                    }
                    break;
                // TD also sets the leading to -y. Example: 0 -14 TD makes the leading 14, so a
                // later T* drops the line by another 14.
                case ContentOperator.MoveTextLeading:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else if (!stream.ReadOperandDouble(out x, out y))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x, y);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mGraphicsState.TextLeading = -y;
                                    mTextPoint.X = 0d;
                                    mTextPoint.Y = 0d;
                                    mTextLinePoint.X += x;
                                    mTextLinePoint.Y += y;
                                }
                            }
                        }
                    }
                    break;
                // Tm replaces the text matrix rather than multiplying it. CopyTo leaves
                // mWorkMatrix free for the next cm or Tm.
                case ContentOperator.SetTextTransform:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else if (!stream.ReadOperandMatrix(mWorkMatrix))
                            {
                                CheckOperandError(stream, p.OperatorString);
                            }
                            else
                            {
                                if (ValidateRealNumber(stream)
                                 && ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix00, mWorkMatrix.Matrix01)
                                 && ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix10, mWorkMatrix.Matrix11))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, mWorkMatrix.Matrix20, mWorkMatrix.Matrix21);
                                }

                                if ((mGSParams & GSParameters.TextTransform) != 0)
                                {
                                    mTextPoint.X = 0d;
                                    mTextPoint.Y = 0d;
                                    mTextLinePoint.X = 0d;
                                    mTextLinePoint.Y = 0d;
                                    mWorkMatrix.CopyTo(mTextMatrix);
                                }
                            }
                        }
                    }
                    break;
                // T* moves down by the leading. Example: leading 14 and line Y 700 give 686.
                case ContentOperator.MoveTextLeft:
                    {
                        if (p.Processes(GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else if ((mGSParams & GSParameters.TextTransform) != 0)
                            {
                                mTextPoint.X = 0d;
                                mTextPoint.Y = 0d;
                                mTextLinePoint.Y -= mGraphicsState.TextLeading;
                            }
                        }
                    }
                    break;
                // Tj needs only the Text group, while ' and " below also parse when only text
                // state is wanted, since they move the line too.
                case ContentOperator.ShowText:
                    {
                        if (p.Processes(ContentParameters.Text))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else
                            {
                                opRes = ShowText(stream, p.OperatorString);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                case ContentOperator.ShowTextLeft:
                    {
                        if (p.Processes(ContentParameters.Text, GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else
                            {
                                opRes = ShowTextLeft(stream, p.OperatorString);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                case ContentOperator.ShowTextLeftSpacing:
                    {
                        if (p.Processes(ContentParameters.Text, GSParameters.TextTransform))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else
                            {
                                opRes = ShowTextLeftSpacing(stream, p.OperatorString);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                case ContentOperator.ShowTextPositioned:
                    {
                        if (p.Processes(ContentParameters.Text))
                        {
                            if (mTextNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.TextDoesNotAllowTM);
                            }
                            else
                            {
                                opRes = ShowTextPositioned(stream, p.OperatorString);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                // d0 wx wy. A non-zero wy is reported. A failed read still calls SetGlyphMetrics
                // with ContentOperator.Error and zeros, so an override learns the metrics are
                // missing.
                case ContentOperator.SetGlyphWidth:
                    {
                        if (p.Processes(GSParameters.GlyphMetrics))
                        {
                            if (!mIsType3Glyph)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphWidthUnexpected);
                            }
                            if (!stream.ReadOperandDouble(out x, out y))
                            {
                                CheckOperandError(stream, p.OperatorString);
                                SetGlyphMetrics(ContentOperator.Error, 0d, 0d, 0d, 0d, 0d, 0d);
                            }
                            else
                            {
                                if (y != 0.0)
                                {
                                    CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphWidthUnexpectedWY);
                                }
                                if (ValidateRealNumber(stream))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, x, y);
                                }

                                // d0 has no bounding box, so zeros are passed for the four bounds.
                                opRes = SetGlyphMetrics(p.Operator, x, y, 0d, 0d, 0d, 0d);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                // d1 wx wy llx lly urx ury. Here w and h hold llx and lly, and llx and lly hold
                // urx and ury.
                case ContentOperator.SetGlyphWidthBounds:
                    {
                        if (p.Processes(GSParameters.GlyphMetrics))
                        {
                            if (!mIsType3Glyph)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphWidthUnexpected);
                            }
                            if (!stream.ReadOperandDouble(out x, out y, out w, out h, out llx, out lly))
                            {
                                CheckOperandError(stream, p.OperatorString);
                                SetGlyphMetrics(ContentOperator.Error, 0d, 0d, 0d, 0d, 0d, 0d);
                            }
                            else
                            {
                                if (y != 0.0)
                                {
                                    CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphWidthUnexpectedWY);
                                }
                                // The negated comparisons also report NaN bounds. Example: llx 10
                                // with urx 5 fails 10 <= 5 and is reported.
                                if (!(w <= llx))
                                {
                                    CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphWidthBoundsBiggerThanM);
                                }
                                if (!(h <= lly))
                                {
                                    CheckOperatorError(stream, p.OperatorString, PdfRenderError.GlyphHeightBoundsBiggerThanM);
                                }
                                if (ValidateRealNumber(stream)
                                 && ValidateRealNumber(stream, p.OperatorString, x, y)
                                 && ValidateRealNumber(stream, p.OperatorString, w, h))
                                {
                                    ValidateRealNumber(stream, p.OperatorString, llx, lly);
                                }

                                opRes = SetGlyphMetrics(p.Operator, x, y, w, h, llx, lly);
                                CheckOperatorError(stream, p.OperatorString, opRes);
                            }
                        }
                    }
                    break;
                // BX only counts; nothing between BX and EX is treated differently here.
                case ContentOperator.BeginCompatibility:
                    {
                        if (p.Processes(ContentParameters.Compatibility))
                        {
                            mCompatibilityNesting++;
                        }
                    }
                    break;
                // EX. An extra EX is reported and the count stays at zero.
                case ContentOperator.EndCompatibility:
                    {
                        if (p.Processes(ContentParameters.Compatibility))
                        {
                            if (mCompatibilityNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.CompatibilityNesting);
                            }
                            else
                            {
                                mCompatibilityNesting--;
                            }
                        }
                    }
                    break;
                // MP. DefineMark reads the tag and calls the hook only when marked content is
                // applied.
                case ContentOperator.DefineMark:
                    {
                        if (p.Processes(ContentParameters.MarkedContent))
                        {
                            opRes = DefineMark(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // DP. The property list may be inline or named in the Properties resources.
                case ContentOperator.DefineMarkWithProperties:
                    {
                        if (p.Processes(ContentParameters.MarkedContent))
                        {
                            opRes = DefineMarkWithProperties(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // The nesting count rises even when marked content is not applied, so balance is
                // still checked; BeginMark itself then returns early.
                case ContentOperator.BeginMark:
                    {
                        if (p.Processes(ContentParameters.MarkedContent))
                        {
                            mMarkedNesting++;
                            opRes = BeginMark(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                case ContentOperator.BeginMarkWithProperties:
                    {
                        if (p.Processes(ContentParameters.MarkedContent))
                        {
                            mMarkedNesting++;
                            opRes = BeginMarkWithProperties(stream, p.OperatorString);
                            CheckOperatorError(stream, p.OperatorString, opRes);
                        }
                    }
                    break;
                // EMC. EndMark is called only when marked content is applied, matching BeginMark's
                // early return.
                case ContentOperator.EndMark:
                    {
                        if (p.Processes(ContentParameters.MarkedContent))
                        {
                            if (mMarkedNesting <= 0)
                            {
                                CheckOperatorError(stream, p.OperatorString, PdfRenderError.EndMarkNesting);
                            }
                            else
                            {
                                mMarkedNesting--;
                                if ((mContentParams & ContentParameters.MarkedContent) != 0)
                                {
                                    opRes = EndMark();
                                    CheckOperatorError(stream, p.OperatorString, opRes);
                                }
                            }
                        }
                    }
                    break;
            }

            // Any error a case left in opRes is logged, up to the five-message cap, in addition to
            // any validator report.
            if (opRes != null)
                AddError(stream, opRes, p.Operator, p.OperatorString);

            return true;
        }

        /// <summary>
        /// Hook for ri. The bool from SetRenderingIntent is dropped, so an unknown intent leaves
        /// the state as it was and reports no error.
        /// </summary>
        protected virtual string SetRenderingIntentInStream(string v)
        {
            SetRenderingIntent(v);
            return null;
        }

        /// <summary>
        /// Hook for an inline image when only its dictionary is read. Null means no error.
        /// </summary>
        protected virtual string DoInlineImageDict(DictAtom dict)
        {
            return null;
        }
        /// <summary>
        /// Hook for an image from Do (inline false) or BI (inline true). For an inline image the
        /// caller disposes the PixMap after this returns.
        /// </summary>
        protected virtual string DoImage(PixMap pixmap, bool inline)
        {
            return null;
        }

        /// <summary>
        /// Prepares a form to run. It returns null without running it when the stream data or the
        /// dictionary is missing, or when the BBox is absent or has zero or negative width or
        /// height. A form Matrix that is not identity is stored in userData, and the content
        /// transform is the CTM combined with that Matrix.
        /// </summary>
        protected virtual string DoFormXObject(StreamObject obj, GraphicsState saveState, FormXObjectUserData userData)
        {
            MatrixD transform;
            // The using block disposes the data only after the nested run finishes, since the
            // content stream reads it directly.
            using (DecompressedStream data = obj.GetStreamRawData(false))
            {
                if (data == null)
                    return null;

                DictAtom dict = obj.Atom as DictAtom;
                if (dict == null)
                    return null;

                RefRectD bbox = ArrayAtomToRect(dict[PdfKnownNames.BBox]);
                if (bbox == null || bbox.Width <= 0d || bbox.Height <= 0d)
                    return null;

                transform = ArrayAtomToMatrix(dict[PdfKnownNames.Matrix]);
                if (transform != null && !transform.IsIdentity)
                    userData.Matrix = transform;

                // With no Matrix the CTM itself is used. An identity result becomes null, so the
                // form runs without a content transform. Otherwise a result equal to the state's
                // own Transform is cloned, so that later cm operators inside the form do not
                // change it.
                transform = transform == null ? mGraphicsState.Transform : new MatrixD(mGraphicsState.Transform, transform);
                if (transform.IsIdentity)
                    transform = null;
                else if (transform == mGraphicsState.Transform)
                    transform = transform.Clone();

                return DoFormXObject(obj, saveState, userData, bbox, transform, data);
            }
        }

        /// <summary>
        /// Runs the form's stream on this same processor. The order matters: save the caller's
        /// state, move the stack base to the new depth, swap resources and content transform, run,
        /// pop everything the form pushed, then restore resources, transform and base.
        /// </summary>
        private protected virtual string DoFormXObject(StreamObject obj, GraphicsState saveState, FormXObjectUserData userData, RefRectD bbox, MatrixD contentTransform, DecompressedStream data)
        {
            // Wraps the decompressed bytes, which belong to data and stay valid only within the
            // caller's using block.
            ContentStream stream = new UnmanagedContentStream(obj, data.Data, data.Size);

            // Saved so that this form's base does not carry over into the caller's content once
            // the form ends.
            int savedStartStack = mContentStartStateStackCount;

            if (saveState != null)
            {
                // Pushes the caller's state and makes saveState current. That is a clone when
                // called from DoXObject, so the alpha changes below, and everything the form does,
                // stay off the caller's state.
                SaveState(true, saveState);

                // Only a form whose own Group dictionary has /S Transparency is treated specially,
                // and only when fill alpha is below 1.
                if (mGraphicsState.FillAlpha < 1d)
                {
                    DictAtom dict = obj.Atom as DictAtom;
                    if (dict != null)
                        dict = mResources.ResolveAtom(dict[PdfKnownNames.Group]) as DictAtom;
                    if (dict != null)
                    {
                        NameAtom nameAtom = mResources.ResolveAtom(dict[PdfKnownNames.S]) as NameAtom;
                        if (nameAtom != null
                         && nameAtom.Text == PdfKnownNames.Transparency) // Assumption: Groups are not important unless transparency group.
                        {
                            // Assumption: All that applies is that the fill alpha becomes the pending back alpha.
                            mGraphicsState.StrokeAlpha = 1d;
                            mGraphicsState.PendingAlpha = mGraphicsState.CombinedFillAlpha;
                            mGraphicsState.FillAlpha = 1d;
                        }
                    }
                }
            }

            // The form's content starts at this depth, so a Q inside the form cannot pop below it.
            mContentStartStateStackCount = mStateStack.Count;

            ResourceResolver.IndependentObjectReversal reversal;
            // The form's own resources are resolved while it runs; reversal.Revert later gives
            // back the caller's resolver.
            mResources = mResources.SetIndependentObject(obj, out reversal);

            MatrixD oldTransform = mContentTransform;
            mContentTransform = contentTransform;

            // Assumption: Unlike soft masks, an undisturbed transform descends into content transform.
            mGraphicsState.TransferTransformToOuter();

            // Errors inside the form go to the shared error list and validator; res carries only
            // what ProcessFormXObject returns.
            string res = ProcessFormXObject(obj, userData, bbox, contentTransform, stream);

            // Lowering the base by one makes CloseContent also pop the state pushed above.
            // Example: the caller is at depth 2, the push makes 3, and the form runs q q up to 5.
            // CloseContent then pops 5, 4 and finally 3 with contentSwitch true, so the caller's
            // state is current again at depth 2.
            if (saveState != null)
                mContentStartStateStackCount--;

            CloseContent();

            mContentTransform = oldTransform;

            // Restored only after CloseContent, so overrides that pop states still see the form's
            // resources.
            mResources = reversal.Revert();
            mContentStartStateStackCount = savedStartStack;
            return res;
        }

        /// <summary>
        /// By default the form runs with Process on this instance, sharing the nesting counters,
        /// the path and the text position with the caller.
        /// </summary>
        protected virtual string ProcessFormXObject(StreamObject obj, FormXObjectUserData userData, RefRectD bbox, MatrixD contentTransform, ContentStream stream)
        {
            Process(stream);
            return null;
        }

        /// <summary>
        /// Called after a form runs. It pops every q the form left open, and overrides of
        /// ForceRestoreState learn from the flag which pop ends the content.
        /// </summary>
        protected void CloseContent()
        {
            // The q count resets at the content start q (prior with form xobject groups).
            while (mStateStack.Count > mContentStartStateStackCount)
            {
                // Terminate a direct form xobject group.
                ForceRestoreState(mStateStack.Count == mContentStartStateStackCount + 1);
            }
        }

        /// <summary>
        /// Hook that draws one string operand. Null means success; a non-null result is logged and
        /// stops TJ early.
        /// </summary>
        protected virtual string ShowText(string v)
        {
            return null;
        }
        /// <summary>
        /// Hook for d0 and d1. op is ContentOperator.Error with all zeros when the operands could
        /// not be read.
        /// </summary>
        protected virtual string SetGlyphMetrics(ContentOperator op, double wx, double wy, double llx, double lly, double urx, double ury)
        {
            return null;
        }
        /// <summary>
        /// Hook for MP and DP; properties is null for MP. Null means no error.
        /// </summary>
        protected virtual string DefineMark(string tag, DictAtom properties)
        {
            return null;
        }
        /// <summary>
        /// Hook for BMC and BDC; properties is null for BMC. Null means no error.
        /// </summary>
        protected virtual string BeginMark(string tag, DictAtom properties)
        {
            return null;
        }
        /// <summary>
        /// Hook for EMC, called only when marked content is applied.
        /// </summary>
        protected virtual string EndMark()
        {
            return null;
        }

        /// <summary>
        /// Stores the mask and its transform in the current state, so the mask ends with the Q that
        /// restores an earlier state. SetGState passes null and null for /SMask /None.
        /// </summary>
        protected virtual string SetSoftMask(object mask, MatrixD transform)
        {
            mGraphicsState.SetSoftMask(mask, transform);
            return null;
        }

        /// <summary>
        /// Needs an array of at least four numbers, and resolves indirect references for the array
        /// and for each entry. Any entry that is not a number gives null, and entries past the
        /// fourth are ignored. The values go to RefRectD.GetLineBounds as left, bottom, right and
        /// top.
        /// </summary>
        protected RefRectD ArrayAtomToRect(Atom atom)
        {
            ArrayAtom a = mResources.ResolveAtom(atom) as ArrayAtom;
            if (a == null || a.Count < 4)
                return null;

            NumAtom num = mResources.ResolveAtom(a[0]) as NumAtom;
            if (num == null)
                return null;
            double left = num.Real;

            num = mResources.ResolveAtom(a[1]) as NumAtom;
            if (num == null)
                return null;
            double bottom = num.Real;

            num = mResources.ResolveAtom(a[2]) as NumAtom;
            if (num == null)
                return null;
            double right = num.Real;

            num = mResources.ResolveAtom(a[3]) as NumAtom;
            if (num == null)
                return null;
            double top = num.Real;

            return RefRectD.GetLineBounds(left, bottom, right, top);
        }

        /// <summary>
        /// Needs at least six numbers, taken in order as Matrix00, Matrix01, Matrix10, Matrix11,
        /// Matrix20 and Matrix21. Example: [2 0 0 2 10 20] gives a scale of 2 with an offset of
        /// (10, 20). Any entry that is not a number gives null.
        /// </summary>
        protected MatrixD ArrayAtomToMatrix(Atom atom)
        {
            ArrayAtom a = mResources.ResolveAtom(atom) as ArrayAtom;
            if (a == null || a.Count < 6)
                return null;

            MatrixD matrix = new MatrixD();

            NumAtom num = mResources.ResolveAtom(a[0]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix00 = num.Real;

            num = mResources.ResolveAtom(a[1]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix01 = num.Real;

            num = mResources.ResolveAtom(a[2]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix10 = num.Real;

            num = mResources.ResolveAtom(a[3]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix11 = num.Real;

            num = mResources.ResolveAtom(a[4]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix20 = num.Real;

            num = mResources.ResolveAtom(a[5]) as NumAtom;
            if (num == null)
                return null;
            matrix.Matrix21 = num.Real;

            return matrix;
        }

        /// <summary>
        /// Unlike the two helpers above, an entry that is not a number does not fail: it stays 0.
        /// Example: [1 /X 3] gives {1, 0, 3}. Only a value that is not an array gives null.
        /// </summary>
        protected double[] ArrayAtomToDoubleArray(Atom atom)
        {
            ArrayAtom a = mResources.ResolveAtom(atom) as ArrayAtom;
            if (a == null)
                return null;

            double[] result = new double[a.Count];
            for (int i = 0; i < result.Length; i++)
            {
                NumAtom num = mResources.ResolveAtom(a[i]) as NumAtom;
                if (num != null)
                    result[i] = num.Real;
            }
            return result;
        }

        /// <summary>
        /// Formats opStr into format, then wraps the result with the stream position. Once five
        /// messages are held, further calls do nothing.
        /// </summary>
        protected void	AddErrorFormat(ContentStream stream, string format, string opStr)
        {
            if (mErrors.Count >= 5)
                return;

            mErrors.Add(string.Format(PdfRenderError.ErrorFormat, stream.Position, string.Format(format, opStr)));
        }

        /// <summary>
        /// Wraps error with the stream position, subject to the same five-message cap.
        /// </summary>
        protected void	AddError(ContentStream stream, string error)
        {
            if (mErrors.Count >= 5)
                return;

            mErrors.Add(string.Format(PdfRenderError.ErrorFormat, stream.Position, error));
        }

        /// <summary>
        /// Uses the shorter format when no operator text is known; otherwise the message includes
        /// both the enum value and the text read.
        /// </summary>
        protected void	AddError(ContentStream stream, string error, ContentOperator op, string opStr)
        {
            if (mErrors.Count >= 5)
                return;

            if (opStr == null)
                mErrors.Add(string.Format(PdfRenderError.OperatorErrorFormatNoOp, stream.Position, op, error));
            else
                mErrors.Add(string.Format(PdfRenderError.OperatorErrorFormat, stream.Position, op, opStr, error));
        }

        /// <summary>
        /// Pushes the current state object itself, not a copy, and continues on a clone or on the
        /// supplied state. So changes made after q never touch what Q will restore.
        /// </summary>
        protected virtual string SaveState(bool contentSwitch, GraphicsState state)
        {
            mStateStack.Add(mGraphicsState);
            mGraphicsState = state != null ? state : mGraphicsState.Clone();
            return null;
        }

        /// <summary>
        /// Returns a message instead of popping when the stack is empty or when its top belongs to
        /// the caller of the running form. Example: with a base of 3 and a depth of 3, a Q in the
        /// form returns MissingQForm and the state is unchanged.
        /// </summary>
        protected virtual string RestoreState()
        {
            if (mStateStack.Count <= 0)
                return PdfValidationStrings.CannotPopEmptyGraphicsState;

            if (mStateStack.Count <= mContentStartStateStackCount)
                return PdfValidationStrings.MissingQForm;

            ForceRestoreState(false);
            return null;
        }

        /// <summary>
        /// Pops with no checks, so callers must make sure the stack is not empty. RestoreState and
        /// CloseContent both do so.
        /// </summary>
        protected virtual void ForceRestoreState(bool contentSwitch)
        {
            mGraphicsState = mStateStack[mStateStack.Count - 1];
            mStateStack.RemoveAt(mStateStack.Count - 1);
        }

        protected void SetTextRender(double v)
        {
            // The cast followed by the comparison rejects modes that are not whole numbers, such
            // as 1.5, leaving the previous mode.
            int i = (int)v;
            if (i != v)
                return;

            // The clip flag comes from testing the mode against the value of
            // TextRenderingMode.Clip.
            TextRenderingMode tr = (i & (int)TextRenderingMode.Clip) == 0
                                    ? TextRenderingMode.None
                                    : TextRenderingMode.Clip;

            // Adding 1 and keeping two bits maps 0 to Fill, 1 to Stroke, 2 to Fill and Stroke, and
            // 3 to neither. Modes 4 to 7 repeat this together with the clip choice made above.
            // Example: 6 gives (6 + 1) & 3 = 3, so both fill and stroke.
            i = (i + 1) & 3;

            if ((i & 1) != 0)
                tr |= TextRenderingMode.Fill;
            if ((i & 2) != 0)
                tr |= TextRenderingMode.Stroke;

            mGraphicsState.TextRender = tr;
        }

        /// <summary>
        /// Only exactly 0, 1 or 2 change the cap; any other value, such as 3 or 0.5, leaves it
        /// unchanged.
        /// </summary>
        protected void SetLineCap(double v)
        {
            if (v == 0d)
            {
                mGraphicsState.LineCap = MediaLineCap.Flat;
            }
            else if (v == 1d)
            {
                mGraphicsState.LineCap = MediaLineCap.Round;
            }
            else if (v == 2d)
            {
                mGraphicsState.LineCap = MediaLineCap.Square;
            }
        }

        /// <summary>
        /// Only exactly 0, 1 or 2 change the join; any other value leaves it unchanged.
        /// </summary>
        protected void SetLineJoin(double v)
        {
            if (v == 0d)
            {
                mGraphicsState.LineJoin = MediaLineJoin.Miter;
            }
            else if (v == 1d)
            {
                mGraphicsState.LineJoin = MediaLineJoin.Round;
            }
            else if (v == 2d)
            {
                mGraphicsState.LineJoin = MediaLineJoin.Bevel;
            }
        }

        /// <summary>
        /// Returns false and leaves the intent unchanged for any other name.
        /// </summary>
        protected bool SetRenderingIntent(string v)
        {
            switch (v)
            {
                case PdfKnownNames.RelativeColorimetric:
                    {
                        mGraphicsState.RenderingIntent = RenderingIntent.RelativeColorimetric;
                        return true;
                    }
                case PdfKnownNames.AbsoluteColorimetric:
                    {
                        mGraphicsState.RenderingIntent = RenderingIntent.AbsoluteColorimetric;
                        return true;
                    }
                case PdfKnownNames.Saturation:
                    {
                        mGraphicsState.RenderingIntent = RenderingIntent.Saturation;
                        return true;
                    }
                case PdfKnownNames.Perceptual:
                    {
                        mGraphicsState.RenderingIntent = RenderingIntent.Perceptual;
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Switches on the length and then the first letter, so most names are settled by a single
        /// full string comparison. Example: Overlay has seven letters and starts with O. Unknown or
        /// null names return false and leave the blend mode as it was.
        /// </summary>
        protected bool SetBlendMode(string v)
        {
            if (v != null)
            {
                switch (v.Length)
                {
                    case 6:
                        {
                            switch (v[0])
                            {
                                case 'D':
                                    {
                                        if (v == PdfKnownNames.Darken)
                                        {
                                            mGraphicsState.BlendMode = BlendMode.Darken;
                                            return true;
                                        }
                                    }
                                    break;
                                case 'N':
                                    {
                                        if (v == PdfKnownNames.Normal)
                                        {
                                            mGraphicsState.BlendMode = BlendMode.Normal;
                                            return true;
                                        }
                                    }
                                    break;
                                case 'S':
                                    {
                                        if (v == PdfKnownNames.Screen)
                                        {
                                            mGraphicsState.BlendMode = BlendMode.Screen;
                                            return true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case 7:
                        {
                            switch (v[0])
                            {
                                case 'L':
                                    {
                                        if (v == PdfKnownNames.Lighten)
                                        {
                                            mGraphicsState.BlendMode = BlendMode.Lighten;
                                            return true;
                                        }
                                    }
                                    break;
                                case 'O':
                                    {
                                        if (v == PdfKnownNames.Overlay)
                                        {
                                            mGraphicsState.BlendMode = BlendMode.Overlay;
                                            return true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case 10:
                        {
                            switch (v[0])
                            {
                                case 'C': {if (v == PdfKnownNames.ColorDodge) { mGraphicsState.BlendMode = BlendMode.ColorDodge; return true; } } break;
                                case 'D': {if (v == PdfKnownNames.Difference) { mGraphicsState.BlendMode = BlendMode.Difference; return true; } } break;
                                case 'L': {if (v == PdfKnownNames.Luminosity) { mGraphicsState.BlendMode = BlendMode.Luminosity; return true; } } break;
                                // This uses the same Saturation name constant as the rendering
                                // intent switch above.
                                case 'S': {if (v == PdfKnownNames.Saturation) { mGraphicsState.BlendMode = BlendMode.Saturation; return true; } } break;
                            }
                        }
                        break;
                    case 9:
                        {
                            switch (v[0])
                            {
                                case 'C': {if (v == PdfKnownNames.ColorBurn) { mGraphicsState.BlendMode = BlendMode.ColorBurn; return true; } } break;
                                case 'E': {if (v == PdfKnownNames.Exclusion) { mGraphicsState.BlendMode = BlendMode.Exclusion; return true; } } break;
                                case 'H': {if (v == PdfKnownNames.HardLight) { mGraphicsState.BlendMode = BlendMode.HardLight; return true; } } break;
                                case 'S': {if (v == PdfKnownNames.SoftLight) { mGraphicsState.BlendMode = BlendMode.SoftLight; return true; } } break;
                            }
                        }
                        break;
                    case 8:
                        {
                            if (v == PdfKnownNames.Multiply)
                            {
                                mGraphicsState.BlendMode = BlendMode.Multiply;
                                return true;
                            }
                        }
                        break;
                    case 3:
                        {
                            if (v == PdfKnownNames.Hue)
                            {
                                mGraphicsState.BlendMode = BlendMode.Hue;
                                return true;
                            }
                        }
                        break;
                    case 5:
                        {
                            if (v == PdfKnownNames.Color)
                            {
                                mGraphicsState.BlendMode = BlendMode.Color;
                                return true;
                            }
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// CS or cs name. The operand read failing is reported to the validator, and null is
        /// returned so nothing else is logged.
        /// </summary>
        private string	SetColorSpace(ContentStream stream, string opStr, bool stroke)
        {
            string name;
            if (!stream.ReadOperandName(out name))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            // Validation-only path: the name must still resolve unless it is a device space or
            // Pattern, but the state is not changed.
            if ((mGSParams & GSParameters.Transform) == 0)
            {
                if (name == PdfKnownNames.DeviceRGB
                 || name == PdfKnownNames.DeviceCMYK
                 || name == PdfKnownNames.DeviceGray
                 || name == PdfKnownNames.Pattern)
                {
                    // Default device spaces work regardless of resource inclusion.
                }
                else
                {
                    Atom resource = mResources.ResolveAtom(ResourceType.ColorSpace, name);
                    if (PdfValidator.IsNullResolved(resource))
                    {
                        return PdfRenderError.CannotFindColorSpace;
                    }
                }
            }
            else
            {
                Atom atom;

                if (name == PdfKnownNames.Pattern)
                {
                    // Pattern uses the shared atom from GraphicsState, while each device name gets
                    // a new NameAtom.
                    atom = GraphicsState.PatternColorSpace;
                }
                else if (name == PdfKnownNames.DeviceRGB)
                {
                    atom = new NameAtom(PdfKnownNames.DeviceRGB);
                }
                else if (name == PdfKnownNames.DeviceCMYK)
                {
                    atom = new NameAtom(PdfKnownNames.DeviceCMYK);
                }
                else if (name == PdfKnownNames.DeviceGray)
                {
                    atom = new NameAtom(PdfKnownNames.DeviceGray);
                }
                else
                {
                    // Any other name has to be a ColorSpace resource; a name that does not resolve
                    // returns CannotFindColorSpace and leaves the space as it was.
                    atom = mResources.ResolveAtom(ResourceType.ColorSpace, name);
                    if (PdfValidator.IsNullResolved(atom))
                    {
                        return PdfRenderError.CannotFindColorSpace;
                    }
                }

                if (stroke)
                {
                    mGraphicsState.SetStrokeColorSpace(atom, null, null);
                }
                else
                {
                    mGraphicsState.SetFillColorSpace(atom, null, null);
                }
            }
            return null;
        }

        /// <summary>
        /// SC or sc. Reads the components and stores them for stroke or fill when the Transform
        /// group is applied.
        /// </summary>
        private void	SetColor(ContentStream stream, string opStr, bool stroke)
        {
            double[] n = stroke ? mGraphicsState.StrokeColor : mGraphicsState.FillColor;
            // The current component array is handed over by ref, and the array left after the read
            // is what SetStrokeColor or SetFillColor receives.
            if (!stream.ReadOperandDouble(ref n))
            {
                CheckOperandError(stream, opStr);
                return;
            }

            if ((mGSParams & GSParameters.Transform) == 0)
            {
                return;
            }

            if (stroke)
            {
                mGraphicsState.SetStrokeColor(n, null);
            }
            else
            {
                mGraphicsState.SetFillColor(n, null);
            }
        }

        /// <summary>
        /// SCN or scn. The optional trailing name must resolve to a Pattern resource even on the
        /// validation-only path; a missing one returns CannotFindPattern.
        /// </summary>
        private string SetColorName(ContentStream stream, string opStr, bool stroke)
        {
            string name;
            double[] n = stroke ? mGraphicsState.StrokeColor : mGraphicsState.FillColor;
            if (!stream.ReadOperandDoubleOptionalName(ref n, out name))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            AtomOrObject resource = null;
            if (name != null)
            {
                resource = mResources.ResolveAtomOrObject(ResourceType.Pattern, name);
                if (resource == null || resource.IsNull)
                {
                    return PdfRenderError.CannotFindPattern;
                }
            }

            if ((mGSParams & GSParameters.Transform) == 0)
            {
                return null;
            }

            if (stroke)
            {
                mGraphicsState.SetStrokeColor(n, resource);
            }
            else
            {
                mGraphicsState.SetFillColor(n, resource);
            }
            return null;
        }

        /// <summary>
        /// G, g, RG, rg, K and k. v is the device space to switch to, and it is set together with
        /// the components.
        /// </summary>
        private void	SetColor(ContentStream stream, string opStr, NameAtom v, bool stroke)
        {
            double[] n = stroke ? mGraphicsState.StrokeColor : mGraphicsState.FillColor;
            if (!stream.ReadOperandDouble(ref n))
            {
                CheckOperandError(stream, opStr);
                return;
            }

            if ((mGSParams & GSParameters.Transform) == 0)
            {
                return;
            }

            if (stroke)
            {
                mGraphicsState.SetStrokeColorSpace(v, n, null);
            }
            else
            {
                mGraphicsState.SetFillColorSpace(v, n, null);
            }
        }

        /// <summary>
        /// Tf name size. The size is validated, the font must resolve even when fonts are not
        /// applied, and only then are the font and size stored.
        /// </summary>
        private string	SetFont(ContentStream stream, string opStr)
        {
            string name;
            double size;
            if (!stream.ReadOperandNameDouble(out name, out size))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if (ValidateRealNumber(stream))
                stream.Validator.ValidateStreamRealNumber(stream, opStr, size);

            AtomOrObject font = mResources.ResolveAtomOrObject(ResourceType.Font, name);
            if (font == null || font.IsNull)
            {
                return PdfRenderError.CannotFindFont;
            }

            if ((mGSParams & GSParameters.Font) == 0)
                return null;

            mGraphicsState.Font     = font;
            mGraphicsState.FontSize = size;
            return null;
        }

        /// <summary>
        /// d array phase. The phase is validated first, then each entry until one fails. A null
        /// array is stored as read.
        /// </summary>
        private void SetDash(ContentStream stream, string opStr)
        {
            double[] ar;
            double ph;
            if (!stream.ReadOperandDoubleArray(out ar, out ph))
            {
                CheckOperandError(stream, opStr);
                return;
            }

            if (ValidateRealNumber(stream)
             && ValidateRealNumber(stream, opStr, ph)
             && ar != null)
            {
                for (int i = 0; i < ar.Length; i++)
                {
                    if (!ValidateRealNumber(stream, opStr, ar[i]))
                        break;
                }
            }

            if ((mGSParams & GSParameters.Dash) == 0)
            {
                return;
            }

            mGraphicsState.DashPattern = ar;
            mGraphicsState.DashStart = ph;
        }

        /// <summary>
        /// ri name. The name is read and validated even when rendering intent is not applied; only
        /// then does it go to SetRenderingIntentInStream.
        /// </summary>
        private string SetRenderingIntent(ContentStream stream, string opStr)
        {
            string intent;
            if (!stream.ReadOperandName(out intent))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if ((mGSParams & GSParameters.RenderingIntent) == 0)
            {
                return null;
            }

            return SetRenderingIntentInStream(intent);
        }

        /// <summary>
        /// Applies an ExtGState dictionary group by group, each only when its GSParameters bit is
        /// set. Entries that are missing or of the wrong type are skipped, leaving the current
        /// value. Returns CannotFindGS only when the name does not resolve, and null when it
        /// resolves to something other than a dictionary; the only other possible result comes from
        /// SetSoftMask.
        /// </summary>
        private string SetGState(ContentStream stream, string opStr)
        {
            string name;
            if (!stream.ReadOperandName(out name))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            ResourceResolver.ResourcePath location;
            NumAtom num;
            AtomOrObject valAoO;
            // location records where the dictionary was found. Together with the entry name it
            // forms the resolve path for the Font, BG, UCR, TR and HT entries.
            Atom valAtom = mResources.ResolveAtom(ResourceType.ExtGState, name, out location);
            DictAtom dict = valAtom as DictAtom;
            if (dict == null)
            {
                return PdfValidator.IsNullResolved(valAtom) ? PdfRenderError.CannotFindGS : null;
            }

            string result = null;

            // LW, LC, LJ and ML follow the same rules as w, J, j and M, so an LC of 5 leaves the
            // cap unchanged.
            if ((mGSParams & GSParameters.Line) != 0)
            {
                num = mResources.ResolveAtom(dict[PdfKnownNames.LW]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.LineWidth = num.Real;
                }

                num = mResources.ResolveAtom(dict[PdfKnownNames.LC]) as NumAtom;
                if (num != null)
                {
                    SetLineCap(num.Real);
                }

                num = mResources.ResolveAtom(dict[PdfKnownNames.LJ]) as NumAtom;
                if (num != null)
                {
                    SetLineJoin(num.Real);
                }

                num = mResources.ResolveAtom(dict[PdfKnownNames.ML]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.MiterLimit = num.Real;
                }
            }

            if ((mGSParams & GSParameters.Dash) != 0)
            {
                // D must be [array phase], and the pattern is set only if every entry is a number.
                // Example: [[3 2] 0] sets {3, 2} starting at 0, while [[3 /x] 0] stops at j = 1 <
                // 2 and changes nothing. An empty array sets a null pattern together with the
                // phase.
                ArrayAtom d = mResources.ResolveAtom(dict[PdfKnownNames.D]) as ArrayAtom;
                if (d != null && d.Count >= 2)
                {
                    ArrayAtom ap = mResources.ResolveAtom(d[0]) as ArrayAtom;
                    if (ap != null)
                    {
                        int j = 0;
                        double[] an = null;
                        int i = ap.Count;
                        if (i > 0)
                        {
                            an = new double[i];
                            do
                            {
                                num = mResources.ResolveAtom(ap[j]) as NumAtom;
                                if (num == null)
                                {
                                    break;
                                }
                                an[j] = num.Real;
                            } while (++j < i);
                        }
                        // j reaches i only when the loop read every entry or when the array was
                        // empty.
                        if (j >= i)
                        {
                            num = mResources.ResolveAtom(d[1]) as NumAtom;
                            if (num != null)
                            {
                                mGraphicsState.DashPattern = an;
                                mGraphicsState.DashStart = num.Real;
                            }
                        }
                    }
                }
            }

            if ((mGSParams & GSParameters.RenderingIntent) != 0)
            {
                NameAtom name2 = mResources.ResolveAtom(dict[PdfKnownNames.RI]) as NameAtom;
                if (name2 != null)
                {
                    // An unknown RI name is ignored, just as it is for the ri operator.
                    SetRenderingIntent(name2.Text);
                }
            }

            if ((mGSParams & GSParameters.Font) != 0)
            {
                // The path names this ExtGState entry, and it is passed to both resolve calls for
                // the Font entry.
                ResourceResolver.ResourcePath path = location.AddName(name);
                ArrayAtom aa = mResources.ResolveAtom(dict[PdfKnownNames.Font], ref path, PdfKnownNames.Font) as ArrayAtom;
                // Font is [font size]. Both must resolve before either one is stored.
                if (aa != null && aa.Count >= 2)
                {
                    valAoO = mResources.ResolveAtomOrObject(aa[0], path, PdfKnownNames.Font);
                    if (valAoO != null)
                    {
                        num = mResources.ResolveAtom(aa[1]) as NumAtom;
                        if (num != null)
                        {
                            mGraphicsState.Font = valAoO;
                            mGraphicsState.FontSize = num.Real;
                        }
                    }
                }
            }

            if ((mGSParams & GSParameters.StrokeAdjustment) != 0)
            {
                BoolAtom ba = mResources.ResolveAtom(dict[PdfKnownNames.SA]) as BoolAtom;
                if (ba != null)
                {
                    mGraphicsState.StrokeAdjustment = ba.Truth;
                }
            }

            // BM may be a single name or an array. For an array, the first name that SetBlendMode
            // accepts wins. Example: [/Foo /Multiply /Screen] sets Multiply.
            if ((mGSParams & GSParameters.BlendMode) != 0)
            {
                valAtom = mResources.ResolveAtom(dict[PdfKnownNames.BM]);
                if (valAtom != null)
                {
                    NameAtom bm = valAtom as NameAtom;
                    if (bm != null)
                    {
                        SetBlendMode(bm.Text);
                    }
                    else
                    {
                        ArrayAtom bmAry = valAtom as ArrayAtom;
                        if (bmAry != null)
                        {
                            int i;
                            int n = bmAry.Count;
                            for (i = 0; i < n; i++)
                            {
                                bm = mResources.ResolveAtom(bmAry[i]) as NameAtom;
                                if (bm != null && SetBlendMode(bm.Text))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if ((mGSParams & GSParameters.Transparency) != 0)
            {
                valAtom = mResources.ResolveAtom(dict[PdfKnownNames.SMask]);
                if (valAtom != null)
                {
                    // A dictionary mask is paired with the transform that
                    // CloneTransformIfDifferent returns for SoftMaskTransform. Values other than a
                    // dictionary or /None are ignored.
                    if (valAtom is DictAtom)
                    {
                        result = SetSoftMask(valAtom, mGraphicsState.CloneTransformIfDifferent(mGraphicsState.SoftMaskTransform));
                    }
                    else
                    {
                        NameAtom name2 = valAtom as NameAtom;
                        if (name2 != null && name2.Text == PdfKnownNames.None)
                        {
                            result = SetSoftMask(null, null);
                        }
                    }
                }
                // CA sets stroke alpha and ca sets fill alpha, each clamped before it is stored.
                num = mResources.ResolveAtom(dict[PdfKnownNames.CA]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.StrokeAlpha = StaticMath.ClampWithinNonNegativeUnit(num.Real);
                }
                num = mResources.ResolveAtom(dict[PdfKnownNames.ca]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.FillAlpha = StaticMath.ClampWithinNonNegativeUnit(num.Real);
                }
                // AIS is applied only when it is a boolean.
                BoolAtom shape = mResources.ResolveAtom(dict[PdfKnownNames.AIS]) as BoolAtom;
                if (shape != null)
                {
                    mGraphicsState.AlphaIsShape = shape.Truth;
                }
            }

            if ((mGSParams & GSParameters.TextKnockout) != 0)
            {
                BoolAtom tk = mResources.ResolveAtom(dict[PdfKnownNames.TK]) as BoolAtom;
                if (tk != null)
                {
                    mGraphicsState.TextKnockout = tk.Truth;
                }
            }

            if ((mGSParams & GSParameters.DeviceDependent) != 0)
            {
                bool overprintStrokeDefault = false;
                bool op = false;
                // OP sets stroke overprint; op below sets fill overprint when present.
                BoolAtom opAtom = mResources.ResolveAtom(dict[PdfKnownNames.OP]) as BoolAtom;
                if (opAtom != null)
                {
                    mGraphicsState.StrokeOverprint = op = opAtom.Truth;
                }
                opAtom = mResources.ResolveAtom(dict[PdfKnownNames.op]) as BoolAtom;
                if (opAtom != null)
                {
                    mGraphicsState.FillOverprint = opAtom.Truth;
                }
                else if (overprintStrokeDefault)
                {
                    mGraphicsState.FillOverprint = op;
                }
                num = mResources.ResolveAtom(dict[PdfKnownNames.OPM]) as NumAtom;
                if (num != null)
                {
                    double v = num.Real;
                    int i = (int)v;
                    // Only whole-number OPM values are stored; 1.5 is ignored.
                    if (i == v)
                    {
                        mGraphicsState.OverprintMode = i;
                    }
                }

                ResourceResolver.ResourcePath p = location.AddName(name);

                AtomOrObject valAoO2;

                // BG2 takes precedence. /Default clears the function, a missing BG2 falls back to
                // BG, and the value is kept only if it is a stream object or a dictionary.
                valAoO = mResources.ResolveAtomOrObject(dict[PdfKnownNames.BG2], p, PdfKnownNames.BG2);
                NameAtom name2 =(valAoO == null ? null : valAoO.Atom as NameAtom);
                if (name2 != null && name2.Text == PdfKnownNames.Default)
                {
                    mGraphicsState.BlackGenerationFunction = null;
                }
                else
                {
                    if (valAoO == null)
                    {
                        valAoO2 = mResources.ResolveAtomOrObject(dict[PdfKnownNames.BG], p, PdfKnownNames.BG);
                        if (valAoO2 != null)
                        {
                            valAoO = valAoO2;
                        }
                    }
                    if (valAoO != null
                     && (valAoO.Object != null || valAoO.Atom is DictAtom))
                    {
                        mGraphicsState.BlackGenerationFunction = valAoO;
                    }
                }

                // UCR2 follows the same rules: /Default clears, UCR is the fallback, and only a
                // stream object or a dictionary is kept.
                valAoO = mResources.ResolveAtomOrObject(dict[PdfKnownNames.UCR2], p, PdfKnownNames.UCR2);
                name2 = (valAoO == null ? null : valAoO.Atom as NameAtom);
                if (name2 != null && name2.Text == PdfKnownNames.Default)
                {
                    mGraphicsState.UndercolorRemovalFunction = null;
                }
                else
                {
                    if (valAoO == null)
                    {
                        valAoO2 = mResources.ResolveAtomOrObject(dict[PdfKnownNames.UCR], p, PdfKnownNames.UCR);
                        if (valAoO2 != null)
                        {
                            valAoO = valAoO2;
                        }
                    }
                    if (valAoO != null
                     && (valAoO.Object != null || valAoO.Atom is DictAtom))
                    {
                        mGraphicsState.UndercolorRemovalFunction = valAoO;
                    }
                }

                // TR2 follows the same pattern but also accepts an array and the name Identity.
                valAoO = mResources.ResolveAtomOrObject(dict[PdfKnownNames.TR2], p, PdfKnownNames.TR2);
                name2 = (valAoO == null ? null : valAoO.Atom as NameAtom);
                if (name2 != null && name2.Text == PdfKnownNames.Default)
                {
                    mGraphicsState.TransferFunction = null;
                }
                else
                {
                    if (valAoO == null)
                    {
                        valAoO2 = mResources.ResolveAtomOrObject(dict[PdfKnownNames.TR], p, PdfKnownNames.TR);
                        if (valAoO2 != null)
                        {
                            valAoO = valAoO2;
                        }
                    }
                    if (valAoO != null
                     && (valAoO.Object != null || valAoO.Atom is DictAtom || valAoO.Atom is ArrayAtom || (name2 = valAoO.Atom as NameAtom) != null && name2.Text == PdfKnownNames.Identity))
                    {
                        mGraphicsState.TransferFunction = valAoO;
                    }
                }

                // HT. /Default clears the halftone, a stream object or dictionary replaces it, and
                // anything else leaves it.
                valAoO = mResources.ResolveAtomOrObject(dict[PdfKnownNames.HT], p, PdfKnownNames.HT);
                if (valAoO != null)
                {
                    name2 = valAoO.Atom as NameAtom;
                    if (name2 != null && name2.Text == PdfKnownNames.Default)
                    {
                        mGraphicsState.Halftone = null;
                    }
                    else if (valAoO.Object != null || valAoO.Atom is DictAtom)
                    {
                        mGraphicsState.Halftone = valAoO;
                    }
                }

                // FL and SM are stored as read when they are numbers.
                num = mResources.ResolveAtom(dict[PdfKnownNames.FL]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.Flatness = num.Real;
                }

                num = mResources.ResolveAtom(dict[PdfKnownNames.SM]) as NumAtom;
                if (num != null)
                {
                    mGraphicsState.Smoothness = num.Real;
                }
            }

            return result;
        }

        /// <summary>
        /// Passes data out of DoFormXObject to the caller. Matrix is set only when the form's own
        /// Matrix is not identity.
        /// </summary>
        protected class FormXObjectUserData
        {
            public MatrixD Matrix;
        }

        /// <summary>
        /// Looks up the named XObject. It runs it as an image when images are processed and it is a
        /// PixMap, otherwise as a form when forms are processed and its type says so; anything else
        /// returns null without a message. A missing resource returns CannotFindXObject.
        /// </summary>
        private string DoXObject(ContentStream stream, string opStr)
        {
            string name;
            if (!stream.ReadOperandName(out name))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            IndirectObject io = mResources.ResolveObject(ResourceType.XObject, name);
            if (io == null)
            {
                return PdfRenderError.CannotFindXObject;
            }

            if ((mContentParams & ContentParameters.Image) != 0)
            {
                PixMap img = io as PixMap;
                if (img != null)
                {
                    return DoImage(img, false);
                }
            }

            if ((mContentParams & ContentParameters.FormXObject) != 0)
            {
                StreamObject obj = io as StreamObject;
                if (IsFormXObject(obj))
                {
                    // The form runs on a clone of the current state, which DoFormXObject pushes
                    // and CloseContent pops again.
                    return DoFormXObject(obj, mGraphicsState.Clone(), new FormXObjectUserData());
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the inline image that follows BI, in one of three ways chosen by the two inline
        /// flags.
        /// </summary>
        private string BeginImage(ContentStream stream, string opStr)
        {
            if ((mContentParams & ContentParameters.InlineImage) == 0)
            {
                if ((mContentParams & ContentParameters.InlineImageDictOnly) == 0)
                {
                    // With neither inline flag set, the image is read and only the error string
                    // from the read is returned.
                    return stream.ReadPixMapOnBI(GetPage(), true, out PixMap img);
                }
                else
                {
                    DictAtom dict = null;
                    try
                    {
                        // Dictionary only: the dictionary is handed to DoInlineImageDict and is
                        // disposed in finally whatever the outcome.
                        string error = stream.ReadDictOnBI(GetPage(), out dict);
                        if (dict == null)
                            return error;
                        if (error == null)
                            return DoInlineImageDict(dict);
                        // When the read reported an error but still produced a dictionary, the
                        // hook runs anyway. Its error goes only to the validator, and the read
                        // error is returned.
                        CheckOperatorError(stream, opStr, DoInlineImageDict(dict));
                        return error;
                    }
                    finally
                    {
                        if (dict != null)
                            dict.Dispose();
                    }
                }
            }
            else
            {
                PixMap img = null;
                try
                {
                    // Full image: the same pattern with DoImage(img, true), and the PixMap is
                    // disposed after the hook.
                    string error = stream.ReadPixMapOnBI(GetPage(), false, out img);
                    if (img == null)
                        return error;
                    if (error == null)
                        return DoImage(img, true);
                    CheckOperatorError(stream, opStr, DoImage(img, true));
                    return error;
                }
                finally
                {
                    if (img != null)
                        img.Dispose();
                }
            }
        }
        /// <summary>
        /// Tj string. The string is read even when text is not drawn, so the stream stays in step.
        /// </summary>
        private string	ShowText(ContentStream stream, string opStr)
        {
            string txt;
            if (!stream.ReadOperandString(out txt))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if ((mContentParams & ContentParameters.Text) == 0)
            {
                return null;
            }

            return ShowText(txt);
        }

        /// <summary>
        /// ' string moves to the next line like T*, then shows the string. Example: leading 14 and
        /// line Y 700 give 686 before drawing.
        /// </summary>
        private string ShowTextLeft(ContentStream stream, string opStr)
        {
            string txt;
            if (!stream.ReadOperandString(out txt))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if ((mGSParams & GSParameters.TextTransform) != 0)
            {
                mTextPoint.X = 0d;
                mTextPoint.Y = 0d;
                mTextLinePoint.Y -= mGraphicsState.TextLeading;
            }
            if ((mContentParams & ContentParameters.Text) != 0)
            {
                return ShowText(txt);
            }
            return null;
        }

        /// <summary>
        /// " aw ac string. a is the word spacing and c the character spacing; both are stored
        /// before the line move, then the string is shown.
        /// </summary>
        private string ShowTextLeftSpacing(ContentStream stream, string opStr)
        {
            double a, c;
            string txt;
            if (!stream.ReadOperandDoubleString(out a, out c, out txt))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if (ValidateRealNumber(stream))
            {
                ValidateRealNumber(stream, opStr, a, c);
            }

            if ((mGSParams & GSParameters.TextTransform) != 0)
            {
                mGraphicsState.WordSpacing = a;
                mGraphicsState.CharSpacing = c;

                mTextPoint.X = 0d;
                mTextPoint.Y = 0d;
                mTextLinePoint.Y -= mGraphicsState.TextLeading;
            }
            if ((mContentParams & ContentParameters.Text) != 0)
            {
                return ShowText(txt);
            }
            return null;
        }

        /// <summary>
        /// TJ. positions has one entry per array element, with NaN marking a string slot that takes
        /// the next entry of txts. A number n moves the text by -n × FontSize / 1000. Example: font
        /// size 12 and 250 give -3, so at Tz 100 the offset moves 3 units left.
        /// </summary>
        private string ShowTextPositioned(ContentStream stream, string opStr)
        {
            List<double> positions;
            double pos;
            List<string> txts;
            if (!stream.ReadOperandDoubleStringArray(out positions, out txts))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            int i;
            if (ValidateRealNumber(stream) && positions != null)
            {
                for (i = 0; i < positions.Count; i++)
                {
                    if (!ValidateRealNumber(stream, opStr, positions[i]))
                        break;
                }
            }

            if ((mContentParams & ContentParameters.Text) == 0 || positions == null || positions.Count <= 0)
            {
                return null;
            }

            // With no strings, only the adjustments are applied.
            if (txts == null || txts.Count <= 0)
            {
                if ((mGSParams & GSParameters.TextTransform) == 0)
                {
                    return null;
                }

                double scale = mGraphicsState.FontSize / 1000d;
                for (i = 0; i < positions.Count; i++)
                {
                    pos = positions[i];
                    if (!double.IsNaN(pos))
                    {
                        TranslateCombinedTextX(-scale * pos);
                    }
                }
                return null;
            }

            // Without the text transform group, the strings are shown in order and the adjustments
            // are skipped.
            if ((mGSParams & GSParameters.TextTransform) == 0)
            {
                for (i = 0; i < txts.Count; i++)
                {
                    string res = ShowText(txts[i]);
                    if (res != null)
                        return res;
                }
                return null;
            }

            double mul = mGraphicsState.FontSize / 1000d;
            int j = 0;
            for (i = 0; i < positions.Count; i++)
            {
                pos = positions[i];
                // j follows the NaN slots, so it stays within txts only while positions holds one
                // NaN per string.
                if (!double.IsNaN(pos))
                {
                    TranslateCombinedTextX(-mul * pos);
                }
                else
                {
                    string res = ShowText(txts[j]);
                    // The first non-null hook result stops the rest of the array.
                    if (res != null)
                        return res;
                    j++;
                }
            }
            return null;
        }

        /// <summary>
        /// MP tag. The tag is read even when marked content is not applied.
        /// </summary>
        private string DefineMark(ContentStream stream, string opStr)
        {
            string tag;
            if (!stream.ReadOperandName(out tag))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if ((mContentParams & ContentParameters.MarkedContent) == 0)
            {
                return null;
            }

            return DefineMark(tag, null);
        }

        /// <summary>
        /// DP tag properties. The operand is either an inline dictionary or a name looked up among
        /// the Properties resources. A name that does not resolve returns CannotFindProperties, and
        /// one that resolves to something other than a dictionary returns null without calling
        /// DefineMark.
        /// </summary>
        private string DefineMarkWithProperties(ContentStream stream, string opStr)
        {
            string tag, d;
            DictAtom dict;
            if (!stream.ReadOperandNameNameOrDict(out tag, out d, out dict))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if (d != null)
            {
                Atom res = mResources.ResolveAtom(ResourceType.Properties, d);
                if (PdfValidator.IsNullResolved(res))
                {
                    return PdfRenderError.CannotFindProperties;
                }
                dict = res as DictAtom;
                if (dict == null)
                {
                    return null;
                }
            }

            if ((mContentParams & ContentParameters.MarkedContent) == 0)
            {
                return null;
            }

            return DefineMark(tag, dict);
        }

        /// <summary>
        /// BMC tag. Passes a null property list to the BeginMark hook.
        /// </summary>
        private string BeginMark(ContentStream stream, string opStr)
        {
            string tag;
            if (!stream.ReadOperandName(out tag))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if ((mContentParams & ContentParameters.MarkedContent) == 0)
            {
                return null;
            }

            return BeginMark(tag, null);
        }

        /// <summary>
        /// BDC tag properties, resolved in the same way as for DP.
        /// </summary>
        private string BeginMarkWithProperties(ContentStream stream, string opStr)
        {
            string tag, d;
            DictAtom dict;
            if (!stream.ReadOperandNameNameOrDict(out tag, out d, out dict))
            {
                CheckOperandError(stream, opStr);
                return null;
            }

            if (d != null)
            {
                Atom res = mResources.ResolveAtom(ResourceType.Properties, d);
                if (PdfValidator.IsNullResolved(res))
                {
                    return PdfRenderError.CannotFindProperties;
                }
                dict = res as DictAtom;
                if (dict == null)
                {
                    return null;
                }
            }

            if ((mContentParams & ContentParameters.MarkedContent) == 0)
            {
                return null;
            }

            return BeginMark(tag, dict);
        }

        /// <summary>
        /// Per-stream gate that ProcessOperator consults to decide whether to parse an operator.
        /// Operator and OperatorString hold the operator that was just read.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        protected struct OperatorParams
        {
            public ContentParameters    ContentOperandParams;
            public GSParameters         GSOperandParams;
            public ContentOperator      Operator;
            public string               OperatorString;

            public OperatorParams(ContentParameters contentOperandParams, GSParameters gsOperandParams)
            {
                this.ContentOperandParams   = contentOperandParams;
                this.GSOperandParams        = gsOperandParams;
                // Starts as Error until Process stores the first operator it reads.
                this.Operator               = ContentOperator.Error;
                this.OperatorString         = null;
            }

            public bool     Processes(ContentParameters contentParams)
            {
                return (ContentOperandParams & contentParams) != 0;
            }

            public bool     Processes(GSParameters gsParams)
            {
                return (GSOperandParams & gsParams) != 0;
            }

            /// <summary>
            /// True if either group is wanted, for operators that touch both text content and text
            /// state.
            /// </summary>
            public bool     Processes(ContentParameters contentParams, GSParameters gsParams)
            {
                return (ContentOperandParams & contentParams) != 0
                    || (GSOperandParams & gsParams) != 0;
            }
        }
    }
}
