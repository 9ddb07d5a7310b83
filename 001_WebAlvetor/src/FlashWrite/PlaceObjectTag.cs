/*
 * Turns placement settings for one display item into a SWF PlaceObject2 tag, or a PlaceObject3 tag
 * when bitmap caching is on. Callers set the properties or use the Set helpers before calling
 * WriteTo. WriteTo takes the next depth from the DisplayInfo and sizes the body from the optional
 * fields that are present. It then writes the header and body and may record the placement for
 * later removal.
 */
using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite;

/// <summary>
/// SWF Tag: PlaceObject2/PlaceObject3
/// </summary>
internal sealed class PlaceObjectTag : ControlTag {

	public PlaceObjectTag() {
	}
	private bool cacheAsBitmap;
	public bool CacheAsBitmap {
		get {
			return cacheAsBitmap;
		}
		set {
			cacheAsBitmap = value;
		}
	}

	private VisualId characterId;
	public VisualId CharacterId {
		get {
			return characterId;
		}
		set {
			characterId = value;
		}
	}
	private SwfMatrix matrix;
	public SwfMatrix Matrix {
		get {
			return matrix;
		}
		set {
			matrix = value;
		}
	}
	private SwfRgbaTransform colorTransform;
	public SwfRgbaTransform ColorTransform {
		get {
			return colorTransform;
		}
		set {
			colorTransform = value;
		}
	}
	private ushort clipDepth;
	public ushort ClipDepth {
		get {
			return clipDepth;
		}
		set {
			clipDepth = value;
		}
	}
	private string name;
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public void SetMatrixToIdentity() {
		matrix.SetIdentity();
	}

	/// <summary>
	/// Builds a scale-and-translate matrix with no rotation or skew, and clamps the translations
	/// into the Int32 range before storing them.
	/// </summary>
	public void SetMatrix(double scaleX, double scaleY, double translateX, double translateY) {
		matrix.ScaleX.FromFloat(scaleX);
		matrix.ScaleY.FromFloat(scaleY);
		matrix.RotateSkew0.SetToZero();
		matrix.RotateSkew1.SetToZero();
		matrix.TranslateX = StaticMath.ClampToInt32(translateX);
		matrix.TranslateY = StaticMath.ClampToInt32(translateY);
	}

	public void SetColorTransformToIdentity() {
		colorTransform.SetIdentity();
	}

	/// <summary>
	/// The translate terms are clamped into the Int16 range, and the scale terms go through
	/// FromFloat like the matrix scales.
	/// </summary>
	public void SetColorTransform(double scaleRed, double scaleGreen, double scaleBlue, double scaleAlpha, double translateRed, double translateGreen, double translateBlue, double translateAlpha) {
		colorTransform.ScaleRed.FromFloat(scaleRed);
		colorTransform.ScaleGreen.FromFloat(scaleGreen);
		colorTransform.ScaleBlue.FromFloat(scaleBlue);
		colorTransform.ScaleAlpha.FromFloat(scaleAlpha);
		colorTransform.TranslateRed = StaticMath.ClampToInt16(translateRed);
		colorTransform.TranslateGreen = StaticMath.ClampToInt16(translateGreen);
		colorTransform.TranslateBlue = StaticMath.ClampToInt16(translateBlue);
		colorTransform.TranslateAlpha = StaticMath.ClampToInt16(translateAlpha);
	}

	/// <summary>
	/// Reports 0 because the real depth is only chosen in WriteTo, through info.NextDepth().
	/// </summary>
	public override bool OccupiesDepth(ref ushort outDepth) {
		outDepth = 0;
		return true;
	}

	public override uint WriteTo(SwfWriter writer, DisplayInfo info) {
		ushort depth = info.NextDepth();
		// A clipping placement whose own depth has already reached its clip depth is skipped:
		// nothing is written and 0 bytes are reported.
		if (clipDepth > 0  &&  depth >= clipDepth) {
			return 0;
		}

		SwfPlaceObjectFlags flags = new();
		flags.HasCharacter = true;
		// The base body is 5 bytes: one flags byte, the 2-byte depth and the 2-byte character id.
		uint tagSize = 5;
		if (clipDepth > 0) {
			flags.HasClipDepth = true;
			tagSize += 2;
		}
		if (!matrix.IsIdentity) {
			flags.HasMatrix = true;
			tagSize += SwfWriter.GetMatrixByteCount(ref matrix);
		}
		if (!colorTransform.IsIdentity) {
			flags.HasColorTransform = true;
			tagSize += SwfWriter.GetRgbaTransformByteCount(ref colorTransform);
		}
		int version = 2;
		if (cacheAsBitmap) {
			version = 3;
			flags.HasCacheAsBitmap = true;
			// Two bytes: the second flags byte of PlaceObject3 plus the one-byte cache value
			// written at the end.
			tagSize += 2;
		}
		if (name != null) {
			flags.HasName = true;
			tagSize += SwfWriter.GetStringByteCount(name);
		}
		if (version < 3) {
			// A SWF short header holds lengths up to 62, and 63 marks a long header followed by a
			// 32-bit length.
			if (tagSize < 63) {
				writer.WriteTagHeader(tagSize, SwfTagType.PlaceObject2);
			} else {
				writer.WriteTagHeader(63, SwfTagType.PlaceObject2);
				writer.WriteUInt32(tagSize);
			}
			writer.WriteByte(flags.RawByte);
		} else {
			if (tagSize < 63) {
				writer.WriteTagHeader(tagSize, SwfTagType.PlaceObject3);
			} else {
				writer.WriteTagHeader(63, SwfTagType.PlaceObject3);
				writer.WriteUInt32(tagSize);
			}
			writer.WriteUInt16(flags.RawUInt16);
		}

		writer.WriteUInt16(depth);
		writer.WriteUInt16(characterId.Id);
		if (flags.HasMatrix) {
			writer.WriteMatrix(ref matrix);
		}
		if (flags.HasColorTransform) {
			writer.WriteRgbaTransform(ref colorTransform);
		}
		if (flags.HasName) {
			writer.WriteString(name);
		}
		if (flags.HasClipDepth) {
			writer.WriteUInt16(Math.Min(clipDepth, info.MaxDepth));
		}
		if (flags.HasCacheAsBitmap) {
			writer.WriteByte(1);
		}
		// Records the character id and depth so that matching RemoveObject tags can be written
		// later.
		if (info.OutRemoveData != null) {
			info.OutRemoveData.Add(new RemoveObjectTag.Data(characterId.Id, depth));
		}

		// Header plus body: for example, a 10-byte body gives 2 + 10 = 12.
		return (tagSize < 63 ? 2u : 6u) + tagSize;
	}
}
