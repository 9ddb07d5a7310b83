/*
 * Holds an SWF line style: a width, stroke flags, a miter limit and an owned FillStyle whose color
 * or fill paints the stroke. ShapeVersion asks for version 4 when stroke flags or a non-zero fill
 * type are present and otherwise defers to the fill.
 */
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    internal sealed class LineStyle {

		public LineStyle() {
			mFillStyle = new FillStyle();
		}

		// ------

		public double Width {
			get { return mWidth; }
			set { mWidth = value; }
		}

		public SwfStrokeFlags StrokeFlags {
			get { return mStrokeFlags; }
			set { mStrokeFlags = value; }
		}

		public UFixed16 MiterLimit {
			get { return mMiterLimit; }
			set { mMiterLimit = value; }
		}

		// ------

		public FillStyle FillStyle {
			get { return mFillStyle; }
		}

		// ------

		public int ShapeVersion {
			get
			{
				if (mStrokeFlags.RawUInt16 != 0 || (byte) mFillStyle.StyleType != 0)
				{
					return 4;
				}

				return mFillStyle.ShapeVersion;
			}
		}

		// ------

		public uint WriteTo(SwfWriter writer, int shapeVersion, ref ShapeTransform transform) {
			// The width is scaled by the transform and clamped to 16 bits.
			writer.WriteUInt16(StaticMath.ClampToUInt16(transform.Scale * mWidth));

			if (shapeVersion < 4)
			{
				return 2 + DefineShape.WriteColorTo(writer, shapeVersion, mFillStyle.Color);
			}

			// HasFill is set on a copy so the stored flags stay unchanged. byteCount then counts
			// the width and the flags, plus 2 for a miter limit.
			SwfStrokeFlags styleFlags = mStrokeFlags;

			if ((byte) mFillStyle.StyleType != 0)
			{
				styleFlags.HasFill = true;
			}

			writer.WriteUInt16(styleFlags.RawUInt16);

			uint byteCount = 4;

			if (styleFlags.Join == WebAlvetor.ABCpdf14.Internal.MediaLineJoin.Miter)
			{
				writer.WriteUInt16(mMiterLimit.RawUInt16);

				byteCount += 2;
			}

			if (!styleFlags.HasFill)
			{
				return byteCount + DefineShape.WriteColorTo(writer, shapeVersion, mFillStyle.Color);
			}

			return byteCount + mFillStyle.WriteTo(writer, shapeVersion, ref transform);
		}

		// ------

		private double mWidth;
		private SwfStrokeFlags mStrokeFlags;
		private UFixed16 mMiterLimit;
		private FillStyle mFillStyle;
	}
}
