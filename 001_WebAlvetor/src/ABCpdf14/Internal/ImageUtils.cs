/*
 * Converts GDI+ bitmaps into raw byte buffers that start with a 16-byte header of four
 * little-endian ints: two constant tag values, then width and height. The three pixel readers each
 * lock the bitmap read-only in a fixed pixel format, copy it row by row while skipping the stride
 * padding, and unlock it in finally. The file also normalizes read resolutions and maps file
 * extensions to GDI+ image formats.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ImageUtils
	{
		public const int ImageHeaderSize = 16;
		public static double NormalizeReadResolution(double v)
		{
			// Positive finite values pass through and negative finite values are negated; zero,
			// NaN and both infinities fall through to 96.
			if (v > 0) { if (v <= Double.MaxValue) return v; }
			else if (v < 0 && v >= Double.MinValue) return -v;
			return 96;
		}
		
		private static void SetInt32(byte[] buffer, int offset, int value)
		{
			// Writes the least significant byte first.
			buffer[	offset    ] = (byte)(value      );
			buffer[	offset + 1] = (byte)(value >>  8);
			buffer[	offset + 2] = (byte)(value >> 16);
			buffer[	offset + 3] = (byte)(value >> 24);
		}
		
		public static byte[] GetRGBData(Bitmap bitmap)
		{
			BitmapData data = null;
			try
			{
				Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				
				// n is the number of used bytes per row and step is the padding up to the stride.
				// For width 3, n is 9, and with a stride of 12, step is 3.
				int n = data.Width * 3;
				int step = data.Stride - n;

				byte[] output = new byte[n * data.Height + ImageHeaderSize];
				SetInt32(output,  0,  1094861680);
				SetInt32(output,  4,  1380401696);
				SetInt32(output,  8,  data.Width);
				SetInt32(output, 12,  data.Height);

				IntPtr pIn = data.Scan0;
				int i = 0, o = ImageHeaderSize;
				
				int j = data.Height;
				while (j > 0)
				{
					--j;
					int z = data.Width;
					while (z > 0)
					{
						--z;
						// The locked 24-bit layout holds blue, green, red, so bytes are read at
						// i+2, i+1 and i to write red, green, blue.
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i + 2);
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i + 1);
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i    );
						i += 3;
					}
					i += step;
				}
				return output;
			}
			finally
			{
				if (data != null) bitmap.UnlockBits(data);
			}
		}
		
		public static byte[] GetRGBAData(Bitmap bitmap)
		{
			BitmapData data = null;
			try
			{
				Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				
				int n = data.Width * 4;
				int step = data.Stride - n;

				byte[] output = new byte[n * data.Height + ImageHeaderSize];
				SetInt32(output,  0,  1094861680);
				SetInt32(output,  4,  1380401729);
				SetInt32(output,  8,  data.Width);
				SetInt32(output, 12,  data.Height);

				IntPtr pIn = data.Scan0;
				// Colour and alpha go into two planes. o2 starts after all width*height*3 colour
				// bytes, so the alpha byte at i+3 of each pixel lands in a block after the RGB
				// data.
				int i = 0, o = ImageHeaderSize, o2 = o + data.Width * data.Height * 3;

				int j = data.Height;
				while (j > 0)
				{
					--j;
					int z = data.Width;
					while (z > 0)
					{
						--z;
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i + 2);
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i + 1);
						output[o++] = SafeUtils.Marshal_ReadByte(pIn, i    );
						output[o2++] = SafeUtils.Marshal_ReadByte(pIn, i + 3);
						i += 4;
					}
					i += step;
				}
				return output;
			}
			finally
			{
				if (data != null) bitmap.UnlockBits(data);
			}
		}
		
		public static byte[] GetBWData(Bitmap bitmap)
		{
			if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed) return null;
			if (bitmap.Palette.Entries.Length != 2) return null;
			
			// invert is set when index 0 is black and index 1 is white, and normal when index 0 is
			// white and index 1 is black. Any other two-entry palette returns null.
			bool invert = bitmap.Palette.Entries[0].ToArgb() ==   Color.Black.ToArgb()  && bitmap.Palette.Entries[1].ToArgb() ==   Color.White.ToArgb() ;
			bool normal = bitmap.Palette.Entries[0].ToArgb() ==   Color.White.ToArgb()  && bitmap.Palette.Entries[1].ToArgb() ==   Color.Black.ToArgb() ;
			if (invert == false && normal == false) return null;
			
			BitmapData data = null;
			try
			{
				Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);

				// Rows are packed one bit per pixel and rounded up to whole bytes, so width 10
				// gives n = 2.
				int n = (data.Width + 7) / 8;
				int step = data.Stride - n;
				
				byte[] output = new byte[n * data.Height + ImageHeaderSize];
				SetInt32(output,  0,  1094861680);
				SetInt32(output,  4,  826429520);
				SetInt32(output,  8,  data.Width);
				SetInt32(output, 12,  data.Height);

				IntPtr pIn = data.Scan0;
				int i = 0, o = ImageHeaderSize;

				for (int j = data.Height; j > 0; --j)
				{
					if (normal)
					{
						for (int k = n; k > 0; --k) output[o++] = SafeUtils.Marshal_ReadByte(pIn, i++);
					}
					else
					{
						// Inverting the bytes of a black-first palette makes a set bit mean black
						// in both cases.
						for (int k = n; k > 0; --k) output[o++] = (byte)~SafeUtils.Marshal_ReadByte(pIn, i++);
					}
					i += step;
				}
				return output;
			}
			finally
			{
				if (data != null) bitmap.UnlockBits(data);
			}
		}
		
		public static ImageFormat GetImageFormat(string path)
		{
			// The lower-cased extension is compared with strings from am.bkj, and an extension
			// that matches none of them throws NotSupportedException.
			string ext = Path.GetExtension(path).ToLower();
			if (ext == am.bkj(1513042314)) return ImageFormat.Bmp;
			if (ext == am.bkj(1513042305)) return ImageFormat.Emf;
			if (ext == am.bkj(1512789138)) return ImageFormat.Exif;
			if (ext == am.bkj(1513042367)) return ImageFormat.Gif;
			if (ext == am.bkj(1512789127)) return ImageFormat.Icon;
			if (ext == am.bkj(1513026017) || ext == am.bkj(1512789102) || ext == am.bkj(1512789114)) return ImageFormat.Jpeg;
			if (ext == am.bkj(1513026012)) return ImageFormat.Png;
			if (ext == am.bkj(1513025995) || ext == am.bkj(1512789110)) return ImageFormat.Tiff;
			if (ext == am.bkj(1513042332)) return ImageFormat.Wmf;
			throw new NotSupportedException(string.Format(am.bkj(1512789058), ext));
		}
	}
}
