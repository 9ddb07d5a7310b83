/*
 * Defines the JPEG-based bitmap definition tags, where the version 2 base holds byte ranges for a
 * table section and an image section of JpegData and builds a readable stream over them. NewStream
 * checks the data signature first, then on its first JPEG call finds both ranges with FindRange
 * and caches them in the public index fields, so later calls reuse them or skip a search that
 * already failed. The version 3 base adds AlphaData and the version 4 tag adds DeblockParam; the
 * sealed tags only report their tag type.
 */
namespace WebAlvetor.FlashEngine;

#pragma warning disable

using aw = System.IO.Compression;

using Execution;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;

#region SwfDefineBitsJpeg2BaseTag

internal abstract class SwfDefineBitsJpeg2BaseTag : SwfDefineBitsJpegBaseTag
{
	public int TableStreamStartIndex;
	public int TableStreamEndIndex;
	public int StreamStartIndex;
	public int StreamEndIndex;

	protected SwfDefineBitsJpeg2BaseTag() { }

	public override int JpegStreamStartIndex { get { return TableStreamStartIndex; } }

	/// <summary>
	/// True unless JpegData starts with the GIF89a signature or the 8-byte PNG signature; data
	/// shorter than 6 bytes counts as JPEG.
	/// </summary>
	public bool IsJpeg
	{
		get
		{
			if (JpegData.Length < 6) {
				return true;
			}

			switch (JpegData[0]) {
				case (byte)'G':

					return JpegData[1] != (byte)'I' || JpegData[2] != (byte)'F' || JpegData[3] != (byte)'8' || JpegData[4] != (byte)'9' || JpegData[5] != (byte)'a';

				case 0x89:
					return JpegData.Length < 8 || JpegData[1] != (byte)'P' || JpegData[2] != (byte)'N' || JpegData[3] != (byte)'G' || JpegData[4] != 0x0d || JpegData[5] != 0x0a || JpegData[6] != 0x1a || JpegData[7] != 0x0a;
			}

			return true;
		}
	}

	public Stream NewStream(out bool outIsJpeg)
	{
		#region Variables

		Stream r;

		#endregion

		if (!(outIsJpeg = IsJpeg)) {
			return new MemoryStream(JpegData, 0, JpegData.Length, false, true);
		}

		// A positive StreamEndIndex means the ranges were found earlier; otherwise a positive
		// TableStreamEndIndex marks an earlier failed search, and null is returned without
		// searching again.
		if (StreamEndIndex <= 0) {

			if (TableStreamEndIndex > 0) {
				return null;
			}

			if (!FindRange(JpegData, 0, ref TableStreamStartIndex, ref TableStreamEndIndex)) {
				// int.MaxValue records the failure so the check above returns null straight away
				// next time.
				TableStreamEndIndex = int.MaxValue;
				return null;
			}

			// Tables reaching the end of the data leave an empty image range: with length 1000 and
			// tables 0..1000, both stream indices become 1000.
			if (TableStreamEndIndex >= JpegData.Length) {
				StreamStartIndex = TableStreamEndIndex;
				StreamEndIndex = TableStreamEndIndex;
			} else if (!FindRange(JpegData, TableStreamEndIndex, ref StreamStartIndex, ref StreamEndIndex)) {
				return null;
			}
		}

		// Two ranges, e.g. tables 0..200 and image 200..1000, are joined by JpegStream; an empty
		// image range yields a read-only MemoryStream over the tables alone.
		if (StreamStartIndex != StreamEndIndex) {
			r = new JpegStream(JpegData, TableStreamStartIndex, TableStreamEndIndex, JpegData, StreamStartIndex, StreamEndIndex);
		} else {
			r = new MemoryStream(JpegData, TableStreamStartIndex, TableStreamEndIndex - TableStreamStartIndex, false, true);
		}

		return r;
	}
}

#endregion

#region SwfDefineBitsJpeg2Tag

internal sealed class SwfDefineBitsJpeg2Tag : SwfDefineBitsJpeg2BaseTag
{
#pragma warning disable 1591
	public SwfDefineBitsJpeg2Tag() { }

	public override SwfTagType TagType { get { return SwfTagType.DefineBitsJpeg2; } }
#pragma warning restore
}

#endregion

// ----------

#region SwfDefineBitsJpeg3BaseTag

internal abstract class SwfDefineBitsJpeg3BaseTag : SwfDefineBitsJpeg2BaseTag
{
	public ZlibData AlphaData;

	protected SwfDefineBitsJpeg3BaseTag() { }
}

#endregion

#region SwfDefineBitsJpeg3Tag

internal sealed class SwfDefineBitsJpeg3Tag : SwfDefineBitsJpeg3BaseTag
{
#pragma warning disable 1591
	public SwfDefineBitsJpeg3Tag() { }

	public override SwfTagType TagType { get { return SwfTagType.DefineBitsJpeg3; } }
#pragma warning restore
}

#endregion

// ----------

#region SwfDefineBitsJpeg4Tag

internal sealed class SwfDefineBitsJpeg4Tag : SwfDefineBitsJpeg3BaseTag
{
	public UFixed16 DeblockParam;

#pragma warning disable 1591
	public SwfDefineBitsJpeg4Tag() { }

	public override SwfTagType TagType { get { return SwfTagType.DefineBitsJpeg4; } }
#pragma warning restore
}

#endregion
#pragma warning restore
