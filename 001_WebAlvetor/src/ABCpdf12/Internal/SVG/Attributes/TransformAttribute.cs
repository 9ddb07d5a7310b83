/*
 * Parses an SVG transform list such as "translate(10,20) rotate(45)" into one MatrixD and keeps it
 * for the Matrix property. GetMatrix scans the string for each name(arguments) group from left to
 * right and hands the arguments to the helper for that transform name. Each helper either creates
 * the accumulating matrix, when none exists yet, or changes the existing one, and returns it so
 * the next group builds on it. Groups with an unknown name or the wrong number of values leave the
 * matrix unchanged. A string with no usable group yields a default-constructed MatrixD.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Attributes
{
    /// <summary>
    /// TransformAttribute class.
    /// </summary>
    internal sealed class TransformAttribute
    {
        #region Fields

        /// <summary>
        /// Accumulated transform; set by either constructor and not reassigned afterwards.
        /// </summary>
        MatrixD mMatrix;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TransformAttribute()
        {
            mMatrix = new MatrixD();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inValue">String with comma separated values</param>
        public TransformAttribute(string inValue)
        {
            // inValue must not be null, because GetMatrix calls IndexOf on it directly.
            mMatrix = GetMatrix(inValue);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get Matrix
        /// </summary>
        public MatrixD Matrix
        {
            get
            {
                return mMatrix;
            }
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Get matrix from string
        /// </summary>
        /// <param name="inValue">Value string</param>
        public static MatrixD GetMatrix(string inValue)
        {
            MatrixD ret = null;
            // prevPtr holds the position of the current '(' and closeBracket that of its ')'.
            // cmdPtr marks where the text holding the next transform name starts, just after the
            // last consumed ')'.
            int prevPtr = 0, closeBracket = 0;
            int cmdPtr = 0;
            // The loop ends when no further '(' is found, or when a '(' has no later ')'.
            while (prevPtr >= 0 && closeBracket >= 0)
            {
                prevPtr = inValue.IndexOf('(', closeBracket);
                if (prevPtr >= 0)
                    closeBracket = inValue.IndexOf(')', prevPtr + 1);
                // Only a group with at least one character between the brackets is handled; "()"
                // is skipped without moving cmdPtr.
                if (prevPtr > 0 && closeBracket > prevPtr + 1)
                {
                    string command = inValue.Substring(cmdPtr, prevPtr - cmdPtr);
                    // The name text may begin with the comma or spaces that separate it from the
                    // previous group, e.g. ", scale" becomes "scale".
                    command = command.Trim().TrimStart(',').Trim();
                    command = command.Replace("transform", string.Empty);
                    string value = inValue.Substring(prevPtr + 1, closeBracket - prevPtr - 1);
                    // Names are matched case-sensitively. Anything else, such as "Scale", falls
                    // through and is dropped, but cmdPtr still advances past it.
                    switch (command)
                    {
                        case "matrix":
                            ret = AddMatrix(ret, value);
                            break;
                        case "translate":
                            ret = AddTranslate(ret, value);
                            break;
                        case "scale":
                            ret = AddScale(ret, value);
                            break;
                        case "rotate":
                            ret = AddRotate(ret, value);
                            break;
                        case "skewX":
                            ret = AddSkewX(ret, value);
                            break;
                        case "skewY":
                            ret = AddSkewY(ret, value);
                            break;
                    }
                    cmdPtr = closeBracket + 1;
                }
            }
            return (ret != null) ? ret : new MatrixD();
        }

        /// <summary>
        /// Six values a b c d e f build a full matrix, which is post-multiplied by the matrix
        /// accumulated so far; the product becomes the new accumulator.
        /// </summary>
        static MatrixD AddMatrix(MatrixD matrix, string v)
        {
            double[] m = SVGUtils.ReadDoubleArray(v);
            if (m.Length == 6)
            {
                MatrixD m1 = new MatrixD(m[0], m[1], m[2], m[3], m[4], m[5]);
                if (matrix != null)
                    m1.PostMultiply(matrix);
                return m1;
            }
            return matrix;
        }

        static MatrixD AddTranslate(MatrixD matrix, string v)
        {
            double[] m = SVGUtils.ReadDoubleArray(v);
            // With one value the y offset is 0, e.g. "translate(5)" on a null accumulator gives
            // MatrixD(1,0,0,1,5,0).
            if (m.Length == 1 || m.Length == 2)
            {
                if (matrix == null)
                    matrix = new MatrixD(1, 0, 0, 1, m[0], m.Length > 1 ? m[1] : 0);
                else
                    matrix.Translate(m[0], m.Length > 1 ? m[1] : 0);
            }
            return matrix;
        }

        static MatrixD AddScale(MatrixD matrix, string v)
        {
            double[] m = SVGUtils.ReadDoubleArray(v);
            // A single value scales both axes equally, so "scale(2)" gives MatrixD(2,0,0,2,0,0)
            // when nothing precedes it.
            if (m.Length == 1 || m.Length == 2)
            {
                if (matrix == null)
                    matrix = new MatrixD(m[0], 0, 0, m.Length > 1 ? m[1] : m[0], 0, 0);
                else
                    matrix.Scale(m[0], m.Length > 1 ? m[1] : m[0]);
            }
            return matrix;
        }

        static MatrixD AddRotate(MatrixD matrix, string v)
        {
            double[] m = SVGUtils.ReadDoubleArray(v);
            // Angles arrive in degrees and are converted to radians, so "rotate(90)" passes π/2.
            // With three values, the second and third are the centre of rotation; two values are
            // ignored.
            if (m.Length == 1 || m.Length == 3)
            {
                if (matrix == null)
                    matrix = new MatrixD();
                if (m.Length == 3)
                    matrix.RotateAt(m[0] * Math.PI / 180, m[1], m[2]);
                else
                    matrix.Rotate(m[0] * Math.PI / 180);
            }
            return matrix;
        }

        static MatrixD AddSkewX(MatrixD matrix, string v)
        {
            // The skew factor is the tangent of the angle given in degrees. "skewX(45)" gives
            // about 1 and produces MatrixD(1,0,1,1,0,0) on an empty accumulator.
            double skew = Math.Tan(SVGUtils.ReadDouble(v) * Math.PI / 180);
            if (matrix == null)
                matrix = new MatrixD(1, 0, skew, 1, 0, 0);
            else
                matrix.Shear(skew, 0);
            return matrix;
        }

        static MatrixD AddSkewY(MatrixD matrix, string v)
        {
            // Same as AddSkewX, except the factor goes into the second constructor argument and
            // the second argument of Shear.
            double skew = Math.Tan(SVGUtils.ReadDouble(v) * Math.PI / 180);
            if (matrix == null)
                matrix = new MatrixD(1, skew, 0, 1, 0, 0);
            else
                matrix.Shear(0, skew);
            return matrix;
        }
        #endregion
    }
}
