/*
 * Flattens GDI+ bitmaps into byte arrays that open with a 16-byte header of four little-endian
 * 32-bit values: a marker, a format tag, the width and the height, with the pixel bytes right
 * after. Each pixel method locks the bitmap for reading in a fixed pixel format and walks the
 * rows, skipping stride padding. It unlocks the bitmap in finally even if copying fails. Two
 * helpers map a file extension to a GDI+ image format and turn a resolution read from an image
 * into a usable value.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ABCpdf12;

using ae = WebAlvetor.ABCpdf12.Internal.StringObfuscator;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static class ImageUtils
	{
		public const int ImageHeaderSize = 16;

		private const int HeaderMagic = 0x41424370;
		private const int FormatRGB = 0x52474220;
		private const int FormatRGBA = 0x52474241;
		private const int Format1BPP = 0x31425050;

		/// <summary>
		/// Keeps a positive finite value and drops the sign of a negative finite one, so -300 gives
		/// 300. Zero, NaN and either infinity return 96.
		/// </summary>
		public static double NormalizeReadResolution(double value)
		{
			if (value > 0.0) { if (value <= double.MaxValue) return value; else return 96.0; }
			else if (value < 0.0) { if (value >= double.MinValue) return -value; else return 96.0; }
			return 96.0;
		}

		/// <summary>
		/// Little-endian: 0x01020304 is stored as 04 03 02 01.
		/// </summary>
		private static void WriteInt32(byte[] data, int at, int value)
		{
			data[at + 0] = (byte)(value);
			data[at + 1] = (byte)(value >> 8);
			data[at + 2] = (byte)(value >> 16);
			data[at + 3] = (byte)(value >> 24);
		}

		public static byte[] GetRGBData(Bitmap imageSystem)
		{
			BitmapData bitmapDataImageSystem = null;
			try {
				Rectangle rectangle = new Rectangle(0, 0, imageSystem.Width, imageSystem.Height);
				// LockBits converts any source to 24-bit, which stores each pixel as blue, green,
				// red. Reading offsets 2, 1, 0 puts the bytes out as red, green, blue.
				bitmapDataImageSystem = imageSystem.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				int width = bitmapDataImageSystem.Width * 3;
				// Padding at the end of each locked row, which GDI+ rounds up to a multiple of 4
				// bytes. A 5-pixel row has 15 data bytes in a stride of 16, so 1 byte is skipped.
				int stride = bitmapDataImageSystem.Stride - width;
				byte[] dataOut = new byte[width * bitmapDataImageSystem.Height + ImageHeaderSize];
				WriteInt32(dataOut, 0, HeaderMagic);
				WriteInt32(dataOut, 4, FormatRGB);
				WriteInt32(dataOut, 8, bitmapDataImageSystem.Width);
				WriteInt32(dataOut, 12, bitmapDataImageSystem.Height);
				IntPtr scan0 = bitmapDataImageSystem.Scan0;
				int arrInCounter = 0;
				int l = ImageHeaderSize;
				for(int hCount = bitmapDataImageSystem.Height; hCount > 0; --hCount) {
					for(int wCount = bitmapDataImageSystem.Width; wCount > 0; --wCount) {
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 2);
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 1);
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 0);
						arrInCounter += 3;
					}
					arrInCounter += stride;
				}
				return dataOut;
			} finally {
				// Stays null if LockBits threw, so nothing is unlocked that was never locked.
				if (bitmapDataImageSystem != null) imageSystem.UnlockBits(bitmapDataImageSystem);
			}
		}

		public static byte[] GetRGBAData(Bitmap imageSystem)
		{
			BitmapData bitmapDataImageSystem = null;
			try {
				Rectangle rectangle = new Rectangle(0, 0, imageSystem.Width, imageSystem.Height);
				bitmapDataImageSystem = imageSystem.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				int width = bitmapDataImageSystem.Width * 4;
				int stride = bitmapDataImageSystem.Stride - width;
				// At four bytes per pixel, this one array holds a 3-byte color plane followed by a
				// 1-byte alpha plane, not interleaved pixels.
				byte[] dataOut = new byte[width * bitmapDataImageSystem.Height + ImageHeaderSize];
				WriteInt32(dataOut, 0, HeaderMagic);
				WriteInt32(dataOut, 4, FormatRGBA);
				WriteInt32(dataOut, 8, bitmapDataImageSystem.Width);
				WriteInt32(dataOut, 12, bitmapDataImageSystem.Height);
				IntPtr scan0 = bitmapDataImageSystem.Scan0;
				int arrInCounter = 0;
				int l = ImageHeaderSize;
				// Start of the alpha plane, in the same pixel order as the colors. For a 2x2 image
				// the colors fill bytes 16 to 27 and alpha fills 28 to 31.
				int a = l + bitmapDataImageSystem.Width * bitmapDataImageSystem.Height * 3;
				for(int hCount = bitmapDataImageSystem.Height; hCount > 0; --hCount) {
					for(int wCount = bitmapDataImageSystem.Width; wCount > 0; --wCount) {
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 2);
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 1);
						dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 0);
						// 32-bit ARGB is stored as blue, green, red, alpha, so alpha sits at
						// offset 3.
						dataOut[a++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter + 3);
						arrInCounter += 4;
					}
					arrInCounter += stride;
				}
				return dataOut;
			} finally {
				if (bitmapDataImageSystem != null) imageSystem.UnlockBits(bitmapDataImageSystem);
			}
		}

		public static byte[] GetBWData(Bitmap imageSystem)
		{
			// Any other bitmap yields null rather than an exception.
			if (imageSystem.PixelFormat != PixelFormat.Format1bppIndexed) return null;
			if (imageSystem.Palette.Entries.Length != 2) return null;
			int nIndex = imageSystem.Palette.Entries[0].ToArgb();
			int pIndex = imageSystem.Palette.Entries[1].ToArgb();
			// The palette colors must match black and white exactly, alpha included. With rev,
			// index 0 is black, so every byte is inverted; with keep, index 0 is white, so bytes
			// are copied as they are. Either way, a set output bit means black.
			bool rev = nIndex == Color.Black.ToArgb() && pIndex == Color.White.ToArgb();
			bool keep = nIndex == Color.White.ToArgb() && pIndex == Color.Black.ToArgb();
			if (!rev && !keep) return null;
			BitmapData bitmapDataImageSystem = null;
			try {
				Rectangle rectangle = new Rectangle(0, 0, imageSystem.Width, imageSystem.Height);
				bitmapDataImageSystem = imageSystem.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
				// Bytes per row, rounded up: 10 pixels need 2 bytes, and the 6 unused bits of the
				// last byte are copied or inverted too.
				int width = (bitmapDataImageSystem.Width + 7) >> 3;
				int stride = bitmapDataImageSystem.Stride - width;
				byte[] dataOut = new byte[width * bitmapDataImageSystem.Height + ImageHeaderSize];
				WriteInt32(dataOut, 0, HeaderMagic);
				WriteInt32(dataOut, 4, Format1BPP);
				WriteInt32(dataOut, 8, bitmapDataImageSystem.Width);
				WriteInt32(dataOut, 12, bitmapDataImageSystem.Height);
				IntPtr scan0 = bitmapDataImageSystem.Scan0;
				int arrInCounter = 0;
				int l = ImageHeaderSize;
				for(int hCount = bitmapDataImageSystem.Height; hCount > 0; --hCount) {
					if (keep) {
						for(int wCount = width; wCount > 0; --wCount)
							dataOut[l++] = SafeUtils.Marshal_ReadByte(scan0, arrInCounter++);
					} else {
						for(int wCount = width; wCount > 0; --wCount)
							dataOut[l++] = (byte)~SafeUtils.Marshal_ReadByte(scan0, arrInCounter++);
					}
					arrInCounter += stride;
				}
				return dataOut;
			} finally {
				if (bitmapDataImageSystem != null) imageSystem.UnlockBits(bitmapDataImageSystem);
			}
		}
		
		public static System.Drawing.Imaging.ImageFormat GetImageFormat(String path)
		{
			// Lower-cases the extension and returns the first match. Several extensions share the
			// Tiff result and several share the Jpeg result. An extension that matches none throws
			// NotSupportedException naming it.
			var imagingImageFormat = Path.GetExtension(path).ToLower();
			if (imagingImageFormat == ae.amy(-1438672139)) return System.Drawing.Imaging.ImageFormat.Bmp;
			if (imagingImageFormat == ae.amy(-1438672136)) return System.Drawing.Imaging.ImageFormat.Emf;
			if (imagingImageFormat == ae.amy(-1438672145)) return System.Drawing.Imaging.ImageFormat.Exif;
			if (imagingImageFormat == ae.amy(-1438672365)) return System.Drawing.Imaging.ImageFormat.Gif;
			if (imagingImageFormat == ae.amy(-1438672378)) return System.Drawing.Imaging.ImageFormat.Icon;
			if (imagingImageFormat == ae.amy(-1438934107)) return System.Drawing.Imaging.ImageFormat.Jpeg;
			if (imagingImageFormat == ae.amy(-1438934072)) return System.Drawing.Imaging.ImageFormat.Png;
			if (imagingImageFormat == ae.amy(-1438934049)) return System.Drawing.Imaging.ImageFormat.Tiff;
			if (imagingImageFormat == ae.amy(-1438672343)) return System.Drawing.Imaging.ImageFormat.Wmf;
			if (imagingImageFormat == ae.amy(-1438672347)) return System.Drawing.Imaging.ImageFormat.Tiff;
			if (imagingImageFormat == ae.amy(-1438672371)) return System.Drawing.Imaging.ImageFormat.Jpeg;
			if (imagingImageFormat == ae.amy(-1438672335)) return System.Drawing.Imaging.ImageFormat.Jpeg;
			throw new NotSupportedException(String.Format(ae.amy(-1438672292), imagingImageFormat));
		}
	}
}
