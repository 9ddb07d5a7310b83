/*
 * A mutable 2D affine transform in row-vector form: a point (x,y) maps to (x*m11 + y*m21 + tx,
 * x*m12 + y*m22 + ty). Translate, Scale, Rotate and Multiply apply their operation after the
 * current transform. PreScale and PreRotate put it before the current transform and leave the
 * translation untouched. ToString formats the six values for an XPS transform attribute.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System;

#region Matrix

internal sealed class Matrix {
    public double m11;
    public double m12;
    public double m21;
    public double m22;
    public double tx;
    public double ty;

    public Matrix() {
        m11 = 1;
        m12 = 0;
        m21 = 0;
        m22 = 1;
        tx = 0;
        ty = 0;
    }

    public Matrix(double in_m11, double in_m12, double in_m21, double in_m22, double in_x, double in_y) {
        m11 = in_m11;
        m12 = in_m12;
        m21 = in_m21;
        m22 = in_m22;
        tx = in_x;
        ty = in_y;
    }

    /// <summary>
    /// Reads the first six entries in the order m11, m12, m21, m22, tx, ty. An array with fewer
    /// than six entries throws IndexOutOfRangeException.
    /// </summary>
    public Matrix(double[] inVals) {
        m11 = inVals[0];
        m12 = inVals[1];
        m21 = inVals[2];
        m22 = inVals[3];
        tx = inVals[4];
        ty = inVals[5];
    }

    public Matrix(Matrix other) {
        m11 = other.m11;
        m12 = other.m12;
        m21 = other.m21;
        m22 = other.m22;
        tx = other.tx;
        ty = other.ty;
    }

    public override string ToString() {
        return string.Format(Strings.MatrixString, StringHelper.MakeString(m11), StringHelper.MakeString(m12), StringHelper.MakeString(m21), StringHelper.MakeString(m22), StringHelper.MakeString(tx), StringHelper.MakeString(ty));
    }

    public bool IsIdentity => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && tx == 0 && ty == 0;
    /// <summary>
    /// Ignores tx and ty, so an identity matrix also counts as a translation.
    /// </summary>
    public bool IsTranslation => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1;

    public void Translate(double x, double y) {
        tx += x;
        ty += y;
    }

    /// <summary>
    /// Scales the already transformed result, so the translation scales too: tx=5, ty=1 followed by
    /// Scale(2,3) gives tx=10, ty=3.
    /// </summary>
    public void Scale(double x, double y) {
        m11 *= x;
        m21 *= x;
        tx *= x;
        m12 *= y;
        m22 *= y;
        ty *= y;
    }

    /// <summary>
    /// Scales the input before the existing transform: the row m11,m12 is scaled by x and the row
    /// m21,m22 by y, while tx and ty stay unchanged.
    /// </summary>
    public void PreScale(double x, double y) {
        m11 *= x;
        m12 *= x;
        m21 *= y;
        m22 *= y;
    }

    /// <summary>
    /// Post-multiplies by the rotation [cos sin; -sin cos]. All new values are computed before any
    /// field is written, because each one uses the old values.
    /// </summary>
    public void Rotate(double angleInRadians) {
        var cosAngle = Math.Cos(angleInRadians);
        var sinAngle = Math.Sin(angleInRadians);
        var new_m11 = m11 * cosAngle - m12 * sinAngle;
        var new_m21 = m21 * cosAngle - m22 * sinAngle;
        var new_tx = tx * cosAngle - ty * sinAngle;
        var new_m12 = m11 * sinAngle + m12 * cosAngle;
        var new_m22 = m21 * sinAngle + m22 * cosAngle;
        var new_ty = tx * sinAngle + ty * cosAngle;
        m11 = new_m11;
        m12 = new_m12;
        m21 = new_m21;
        m22 = new_m22;
        tx = new_tx;
        ty = new_ty;
    }

    public void PreRotate(double angleInRadians) {
        var cosAngle = Math.Cos(angleInRadians);
        var sinAngle = Math.Sin(angleInRadians);
        var new_m11 = cosAngle * m11 + sinAngle * m21;
        var new_m12 = cosAngle * m12 + sinAngle * m22;
        var new_m21 = cosAngle * m21 - sinAngle * m11;
        var new_m22 = cosAngle * m22 - sinAngle * m12;
        m11 = new_m11;
        m12 = new_m12;
        m21 = new_m21;
        m22 = new_m22;
    }

    /// <summary>
    /// Computes this times matrix, so the result applies this transform first and then the
    /// argument. The argument itself is left unchanged.
    /// </summary>
    public void Multiply(Matrix matrix) {
        var new_m11 = m11 * matrix.m11 + m12 * matrix.m21;
        var new_m21 = m21 * matrix.m11 + m22 * matrix.m21;
        var new_tx = tx * matrix.m11 + ty * matrix.m21 + matrix.tx;
        var new_m12 = m11 * matrix.m12 + m12 * matrix.m22;
        var new_m22 = m21 * matrix.m12 + m22 * matrix.m22;
        var new_ty = tx * matrix.m12 + ty * matrix.m22 + matrix.ty;
        m11 = new_m11;
        m12 = new_m12;
        m21 = new_m21;
        m22 = new_m22;
        tx = new_tx;
        ty = new_ty;
    }
}

#endregion
