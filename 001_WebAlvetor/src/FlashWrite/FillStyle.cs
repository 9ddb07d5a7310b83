/*
 * Holds one SWF shape fill: a solid color, a linear, radial or focal gradient with up to 15 ratio
 * and color records, or a bitmap reference with a matrix. ShapeVersion reports the lowest shape
 * tag version the fill needs, and the caller passes that version back into WriteTo to pick the
 * color encoding. WriteTo writes the type byte and the type's payload, runs matrices through the
 * shape transform, and returns the number of bytes written.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    internal sealed class FillStyle {

		public FillStyle() {
			mColor = Argb.Black;
		}

		// ------

		public SwfFillStyleType StyleType {
			get { return mType; }
			set { mType = value; }
		}

		public Argb Color {
			get { return mColor; }
			set { mColor = value; }
		}

		public MatrixD Matrix {
			get { return mMatrix; }
			set { mMatrix = value; }
		}

		public SwfGradientFlags GradientFlags {
			get { return mGradientFlags; }
			set
			{
				mGradientFlags = value;

				// The record array is allocated only for gradient types, so StyleType must be set
				// before GradientFlags; otherwise the gradient accessors find no array.
				if (value.RecordCount > 0 && mGradientRecords == null)
				{
					switch (mType)
					{
					default:
						return;
					case SwfFillStyleType.LinearGradient:
					case SwfFillStyleType.RadialGradient:
					case SwfFillStyleType.FocalGradient:
						break;
					}

					mGradientRecords = new GradientRecord[15];
				}
			}
		}

		public Fixed16 FocalPoint {
			get { return mFocalPoint; }
			set { mFocalPoint = value; }
		}

		public DefineBitsId DefineBitsId {
			get { return mDefineBitsId; }
			set { mDefineBitsId = value; }
		}

		// ------

		public byte GetGradientRatio(int i) {
			// The index runs from 0 to 14, and only the first RecordCount entries are written.
			return mGradientRecords[i].ratio;
		}
		public void SetGradientRatio(int i, byte v) {
			mGradientRecords[i].ratio = v;
		}
		public Argb GetGradientColor(int i) {
			return mGradientRecords[i].color;
		}
		public void SetGradientColor(int i, Argb v) {
			mGradientRecords[i].color = v;
		}

		// ------

		public int ShapeVersion {
			get
			{
				// Example: a solid fill with alpha 128 needs version 3, a focal gradient always
				// needs 4, and opaque or bitmap fills stay at 2.
				switch (mType)
				{
				case SwfFillStyleType.Solid:
					if (mColor.A < 255)
					{
						return 3;
					}

					break;
				case SwfFillStyleType.FocalGradient:
					return 4;
				case SwfFillStyleType.LinearGradient:
				case SwfFillStyleType.RadialGradient:
					for (int i = 0, end = mGradientFlags.RecordCount; i < end; ++i)
					{
						if (mGradientRecords[i].color.A < 255)
						{
							return 3;
						}
					}

					break;
				}

				return 2;
			}
		}

		// ------

		public uint WriteTo(SwfWriter writer, int shapeVersion, ref ShapeTransform transform) {
			switch (mType)
			{
			case SwfFillStyleType.Solid:
				writer.WriteByte((byte) mType);
				return 1 + DefineShape.WriteColorTo(writer, shapeVersion, mColor);
			case SwfFillStyleType.LinearGradient:
			case SwfFillStyleType.RadialGradient:
				writer.WriteByte((byte) mType);
				return 1 + WriteGradientTo(writer, shapeVersion, ref transform);
			case SwfFillStyleType.FocalGradient:
				writer.WriteByte((byte) mType);
				uint byteCount = WriteGradientTo(writer, shapeVersion, ref transform);
				writer.WriteInt16(mFocalPoint.RawInt16);
				// Counts the type byte, the 2-byte focal point and the gradient.
				return 3 + byteCount;
			case SwfFillStyleType.AliasedBitmapTile:
			case SwfFillStyleType.AliasedBitmap:
			case SwfFillStyleType.AntiAliasedBitmapTile:
			case SwfFillStyleType.AntiAliasedBitmap:
				writer.WriteByte((byte) mType);

				writer.WriteUInt16(mDefineBitsId.Id);

				SwfMatrix matrix;

				transform.Transform(mMatrix, out matrix);

				// The type byte and the 2-byte bitmap id come before the matrix.
				return 3 + writer.WriteMatrix(ref matrix);
			default:
				// Unknown types are written as type 0 with a black color.
				writer.WriteByte(0);
				return 1 + DefineShape.WriteColorTo(writer, shapeVersion, Argb.Black);
			}
		}

		private uint WriteGradientTo(SwfWriter writer, int shapeVersion, ref ShapeTransform transform) {
			SwfMatrix matrix;

			transform.Transform(mMatrix, out matrix);

			uint byteCount = writer.WriteMatrix(ref matrix);

			writer.WriteByte(mGradientFlags.RawByte);

			for (int i = 0, end = mGradientFlags.RecordCount; i < end; ++i)
			{
				writer.WriteByte(mGradientRecords[i].ratio);
				byteCount += 1 + DefineShape.WriteColorTo(writer, shapeVersion, mGradientRecords[i].color);
			}

			// The extra 1 counts the flags byte; byteCount already holds the matrix bytes and each
			// record's ratio byte and color.
			return 1 + byteCount;
		}

		// ------

		private SwfFillStyleType mType;
		private Argb mColor;
		private MatrixD mMatrix;
		private SwfGradientFlags mGradientFlags;
		private GradientRecord[] mGradientRecords;
		private Fixed16 mFocalPoint;
		private DefineBitsId mDefineBitsId;

		// ------

		[StructLayout(LayoutKind.Auto)]
		private struct GradientRecord
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public byte ratio;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Argb color;
		}
	}
}
