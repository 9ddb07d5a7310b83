/*
 * Writes a bitmap tag into an SWF stream, choosing between JPEG output and the lossless writers.
 * WriteJpeg either uses caller-supplied JPEG bytes or copies raw direct or palette-indexed pixels
 * into a 24-bit GDI+ bitmap and encodes it through SaveImageAsJpeg. If encoding fails or yields
 * nothing, it falls back to lossless. Alpha images get a deflate-compressed alpha plane appended
 * after the JPEG data. Width, Height and JpegQuality are read on every path, so they must be set
 * before writing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{

internal sealed partial class DefineBits
{
	public DefineBits()
	{
	}

	public ushort Width
	{
		get { return _width; }
		set { _width = value; }
	}
	public ushort Height
	{
		get { return _height; }
		set { _height = value; }
	}
	/// <summary>
	/// A value from 0 to 100 is passed to the JPEG encoder as quality; any other value saves with
	/// the default JPEG settings.
	/// </summary>
	public int JpegQuality
	{
		get { return _jpegQuality; }
		set { _jpegQuality = value; }
	}

	private ushort _width;
	private ushort _height;
	private int _jpegQuality;

	/// <summary>
	/// Alpha rows buffered per deflate write. Widths up to 4096 give 1; wider ones give 8192 /
	/// width capped by the height, so width 5000 gives 1. Math.Max keeps the result at least 1.
	/// </summary>
	private int GetRowsPerChunk(int width)
	{
		if (width > 4096)
			return Math.Max(1, Math.Min((int)_height, (4096 * 2) / width));
		return 1;
	}

	private void SaveImageAsJpeg(System.Drawing.Bitmap image, System.IO.Stream stream)
	{
		int index;
		System.Drawing.Imaging.ImageCodecInfo encoder = null;
		if (_jpegQuality >= 0 && _jpegQuality <= 100)
		{
			System.Drawing.Imaging.ImageCodecInfo[] encoders;
			System.Guid jpeg = System.Drawing.Imaging.ImageFormat.Jpeg.Guid;
			encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			for (index = 0; index < encoders.Length; index++)
			{
				if (encoders[index].FormatID == jpeg)
				{
					encoder = encoders[index];
					break;
				}
			}
		}
		if (encoder == null)
		{
			image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
		}
		else
		{
			System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters();
			encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)_jpegQuality);
			image.Save(stream, encoder, encoderParameters);
		}
	}

	/// <summary>
	/// Lossless is chosen only when there are no JPEG bytes, preferJpeg is false, and the image
	/// uses a palette or has a side under 8. For example, a 100x5 direct image goes lossless, while
	/// the same image at 100x100 goes JPEG.
	/// </summary>
	public DefineBitsId WriteTo(SwfWriter writer, ushort characterId, byte[] jpegData, bool preferJpeg, bool hasAlpha, nint scan0, int stride, nint table, int tableMax)
	{
		if (!((jpegData != null) || preferJpeg) && (!(table == IntPtr.Zero) || _width < (ushort)8 || _height < (ushort)8))
			return WriteLossless(writer, characterId, hasAlpha, scan0, stride, table, tableMax);
		return WriteJpeg(writer, characterId, jpegData, hasAlpha, scan0, stride, table, tableMax);
	}

	private DefineBitsId WriteJpeg(SwfWriter writer, ushort characterId, byte[] jpegData, bool hasAlpha, nint scan0, int stride, nint table, int tableMax)
	{
		byte[] data = jpegData;
		int length = 0;
		if (data != null)
		{
			length = data.Length;
			if (length <= 0)
				data = null;
		}
		if (data == null)
		{
			Bitmap bitmap = new Bitmap(_width, _height, PixelFormat.Format24bppRgb);
			try
			{
                var bitmapData = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				try
				{
					nint dest = bitmapData.Scan0;
					nint source = scan0;
					for (int i = 0; i < _height; i++)
					{
						// Direct alpha pixels are four bytes: alpha, red, green, blue. Here offset
						// + x equals 4x, and source bytes 3, 2 and 1 fill the bitmap's blue, green
						// and red slots.
						if (table == IntPtr.Zero && hasAlpha)
						{
							for (int x = 0, offset = 0; x < _width; x++, offset += 3)
							{
								SafeUtils.Marshal_WriteByte(dest, offset, SafeUtils.Marshal_ReadByte(source, offset + x + 3));
								SafeUtils.Marshal_WriteByte(dest, offset + 1, SafeUtils.Marshal_ReadByte(source, offset + x + 2));
								SafeUtils.Marshal_WriteByte(dest, offset + 2, SafeUtils.Marshal_ReadByte(source, offset + x + 1));
							}
						}
						else if (table == IntPtr.Zero)
						{
							for (int x = 0, offset = 0; x < _width; x++, offset += 3)
							{
								// Direct pixels without alpha are three bytes (red, green, blue),
								// reversed into the bitmap's blue-first order.
								SafeUtils.Marshal_WriteByte(dest, offset, SafeUtils.Marshal_ReadByte(source, offset + 2));
								SafeUtils.Marshal_WriteByte(dest, offset + 1, SafeUtils.Marshal_ReadByte(source, offset + 1));
								SafeUtils.Marshal_WriteByte(dest, offset + 2, SafeUtils.Marshal_ReadByte(source, offset + 0));
							}
						}
						else if (hasAlpha)
						{
							for (int x = 0, offset = 0; x < _width; x++, offset += 3)
							{
								// The source byte is a palette index. Entries are four bytes with
								// alpha first when hasAlpha is set, and three bytes otherwise.
								var entry = SafeUtils.Marshal_ReadByte(source, x) * 4;
								SafeUtils.Marshal_WriteByte(dest, offset, SafeUtils.Marshal_ReadByte(table, entry + 3));
								SafeUtils.Marshal_WriteByte(dest, offset + 1, SafeUtils.Marshal_ReadByte(table, entry + 2));
								SafeUtils.Marshal_WriteByte(dest, offset + 2, SafeUtils.Marshal_ReadByte(table, entry + 1));
							}
						}
						else
						{
							for (int x = 0, offset = 0; x < _width; x++, offset += 3)
							{
								var entry = SafeUtils.Marshal_ReadByte(source, x) * 3;
								SafeUtils.Marshal_WriteByte(dest, offset, SafeUtils.Marshal_ReadByte(table, entry + 2));
								SafeUtils.Marshal_WriteByte(dest, offset + 1, SafeUtils.Marshal_ReadByte(table, entry + 1));
								SafeUtils.Marshal_WriteByte(dest, offset + 2, SafeUtils.Marshal_ReadByte(table, entry));
							}
						}
						dest = IntPtr.Add(dest, bitmapData.Stride);
						source = IntPtr.Add(source, stride);
					}
				}
				finally
				{
					bitmap.UnlockBits(bitmapData);
				}
				using (var stream = new MemoryStream())
				{
					SaveImageAsJpeg(bitmap, stream);
					if (stream.Length > 0L && stream.Length <= int.MaxValue)
					{
						length = (int)stream.Length;
						// GetBuffer returns the stream's backing array, which can be longer than
						// the data, so length holds the real byte count.
						data = stream.GetBuffer();
					}
				}
			}
			catch
			{
			}
			finally
			{
				bitmap.Dispose();
			}
			// Any exception while building or encoding leaves data null, which sends the image to
			// the lossless writer.
			if (data == null)
				return WriteLossless(writer, characterId, hasAlpha, scan0, stride, table, tableMax);
		}
		writer.WriteTagHeader(63u, hasAlpha ? SwfTagType.DefineBitsJpeg3 : SwfTagType.DefineBitsJpeg2);
		long position = writer.Position;
		writer.WriteUInt32(0u);
		writer.WriteUInt16(characterId);
		if (hasAlpha)
			writer.WriteUInt32((uint)((data.Length < 2 || data[0] != byte.MaxValue || data[1] != 216 ? 4 : 0) + length));
		writer.Flush();
		byte[] marker = null;
		if (data.Length < 2 || data[0] != byte.MaxValue || data[1] != 216)
		{
			marker = new byte[2]
			{
				byte.MaxValue,
				216
			};
			writer.Stream.Write(marker, 0, 2);
		}
		writer.Stream.Write(data, 0, length);
		if (marker != null)
		{
			marker[1] = 217;
			writer.Stream.Write(marker, 0, 2);
		}
		uint compressedByteCount = (uint)length;
		if (hasAlpha)
		{
			writer.WriteUInt16(34136);
			uint adler = 1u;
			writer.Flush();
			long alphaPosition = writer.Position;
			using (Stream outputStream = ZlibCompressStream.NewSwfDeflateStream(writer.Stream, leaveOpen: true))
			{
				int rowsPerChunk = GetRowsPerChunk(_width);
				int chunkSize = _width * rowsPerChunk;
				byte[] alphaBuffer = new byte[chunkSize];
				nint source = scan0;
				int rowsDone = 0;
				// Each pass packs one alpha byte per pixel for rowsPerChunk rows. After the last
				// row, rowsPerChunk drops to the 0 rows left and the loop ends, so height 3 with
				// one row per chunk runs three passes.
				do
				{
					for (int j = 0; j < chunkSize; j += _width)
					{
						// Alpha is byte 0 of each four-byte direct pixel, or byte 0 of the pixel's
						// four-byte palette entry.
						if (table == IntPtr.Zero)
						{
							for (int x = 0, offset = 0; x < _width; x++, offset += 4)
							{
								alphaBuffer[j + x] = SafeUtils.Marshal_ReadByte(source, offset);
							}
						}
						else
						{
							for (int x = 0; x < _width; x++)
							{
								alphaBuffer[j + x] = SafeUtils.Marshal_ReadByte(table, SafeUtils.Marshal_ReadByte(source, x) * 4);
							}
						}
						source = IntPtr.Add(source, stride);
					}
					outputStream.Write(alphaBuffer, 0, chunkSize);
					adler = Adler32.Add(adler, alphaBuffer, 0, chunkSize);
					rowsDone += rowsPerChunk;
					if ((_height - rowsDone) < rowsPerChunk)
					{
						rowsPerChunk = _height - rowsDone;
						chunkSize = _width * rowsPerChunk;
					}
				} while (rowsPerChunk > 0);
			}
			compressedByteCount += (uint)(writer.Position - alphaPosition);
			// The Adler-32 of the uncompressed alpha is written big-endian once the deflate stream
			// is disposed, so it follows the compressed output.
			writer.WriteUInt32BigEndian(adler);
		}
		// The length covers every byte after the four-byte length field. Subtracting 2 from
		// position and adding 6 account for the two header bytes before that field plus the field
		// itself.
		uint tagLength = (uint)(writer.Position - (position + 4));
		writer.WriteUInt32At(position, tagLength);
		return new DefineBitsId(characterId, position - 2, (uint)(6 + (int)tagLength), compressedByteCount);
	}

	/// <summary>
	/// This overload has no preferJpeg. It uses the masked lossless writer when no JPEG bytes are
	/// given and the image is palette-based or under 8 on a side, and the masked JPEG writer
	/// otherwise.
	/// </summary>
	public DefineBitsId WriteTo(SwfWriter writer, ushort characterId, byte[] jpegData, bool hasAlpha, nint scan0, int stride, nint table, int tableMax, nint maskScan0, int maskStride, nint maskTable, int maskTableMax)
	{
		if (jpegData == null && (!(table == IntPtr.Zero) || _width < (ushort)8 || _height < (ushort)8))
			return WriteLosslessWithMask(writer, characterId, hasAlpha, scan0, stride, table, tableMax, maskScan0, maskStride, maskTable, maskTableMax);
		return WriteJpegWithMask(writer, characterId, jpegData, hasAlpha, scan0, stride, maskScan0, maskStride, maskTable, maskTableMax);
	}

}

}
