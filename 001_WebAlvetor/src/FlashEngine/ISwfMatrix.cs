/*
 * Read-only view of a 2D matrix. It converts to MatrixD, transforms single points, and reports
 * identity and IsVeryInvertible. It exposes the raw translate, scale and rotate-skew components
 * alongside XScale, YScale and Rotation.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMatrix
    {
        MatrixD ToMatrixD();
        bool IsIdentity { get; }
        bool IsVeryInvertible { get; }
        void TransformPoint(double x, double y, out double outX, out double outY);
        double TranslateX { get; }
        double TranslateY { get; }
        double ScaleX { get; }
        double ScaleY { get; }
        double RotateSkew0 { get; }
        double RotateSkew1 { get; }
        double XScale { get; }
        double YScale { get; }
        double Rotation { get; }
    }
}
