using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents an image.
	/// </summary>
	internal abstract class Bitmap : ILayoutContent
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _name;

		/// <summary>
		/// Gets the name of the <see cref="Bitmap"/>.
		/// </summary>
		public string Name
		{
			get { return _name; }
			protected set { _name = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _width;

		/// <summary>
		/// Gets the width of the <see cref="Bitmap"/>.
		/// </summary>
		public int Width
		{
			get { return _width; }
			protected set { _width = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _height;

		/// <summary>
		/// Gets the height of the <see cref="Bitmap"/>.
		/// </summary>
		public int Height
		{
			get { return _height; }
			protected set { _height = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceType _colorSpaceType;

		/// <summary>
		/// Gets the color space of the <see cref="Bitmap"/>.
		/// </summary>
		public virtual ColorSpaceType ColorSpaceType
		{
			get { return _colorSpaceType; }
			protected set { _colorSpaceType = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BitmapPixels _pixels;

		/// <summary>
		/// The <see cref="Bitmap"/> pixel data.
		/// </summary>
		public virtual BitmapPixels Pixels
		{
			get { return _pixels; }
			protected set { _pixels = value; }
		}

		/// <summary>
		/// Gets the palette of the <see cref="Bitmap"/>.
		/// </summary>
		public virtual XColor[] Palette
		{
			get
			{
				// mPaletteGotten caches the result, including a null palette, so GetPaletteRGBA
				// runs at most once per Bitmap.
				if (!mPaletteGotten)
				{
					PaletteRGBA paletteRGBA = GetPaletteRGBA();
					mPalette = (paletteRGBA != null) ? paletteRGBA.MakeXColors() : null;
					mPaletteGotten = true;
				}

				return mPalette;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform _transform;

		/// <summary>
		/// Gets the transform that converts the <see cref="Bitmap"/> to a unit square.
		/// </summary>
		public XTransform Transform
		{
			get { return _transform; }
			protected set { _transform = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _paletteGotten;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool mPaletteGotten
		{
			get { return _paletteGotten; }
			set { _paletteGotten = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor[] _palette;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XColor[] mPalette
		{
			get { return _palette; }
			set { _palette = value; }
		}

		/// <summary>
		/// Makes a <see cref="Bitmap"/>.
		/// </summary>
		internal Bitmap()
		{
			ColorSpaceType = ColorSpaceType.DeviceRGB;
		}

		/// <summary>
		/// Adds the <see cref="Bitmap"/> to a PDF layout.
		/// </summary>
		/// <param name="name">layout name</param>
		/// <returns><b>true</b> if the <see cref="Bitmap"/> could be added</returns>
		public bool AddToLayout(string name)
		{
			// Without a serialized string there is nothing to name, and the call reports false.
			if (mSerializedString != null) { mSerializedString.Set(name); }
			return (mSerializedString != null);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SerializableString _serializedString;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SerializableString mSerializedString
		{
			get { return _serializedString; }
			set { _serializedString = value; }
		}

		internal virtual PaletteRGBA GetPaletteRGBA() { return null; }
	}

	/// <summary>
	/// Represents the <see cref="Bitmap"/> pixel data.
	/// </summary>
	internal sealed class BitmapPixels
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _flip;

		/// <summary>
		/// <b>true</b> when flipped.
		/// </summary>
		public bool Flip
		{
			get { return _flip; }
			set { _flip = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _width;

		/// <summary>
		/// Gets the size of a scanline of the <see cref="Buffer"/> or <see cref="FlippedBuffer"/> in bytes.
		/// </summary>
		public int Stride
		{
			get
			{
				// scanlines must be padded till they are a multiple of 4 bytes
				return _width + 3 - (_width + 3) % 4;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _hasAlpha;

		/// <summary>
		/// <b>true</b> when alpha data is present.
		/// </summary>
		public bool HasAlpha
		{
			get { return _hasAlpha; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _count;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr _bits;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _buffer;

		/// <summary>
		/// Gets the area of memory containing the <see cref="Bitmap"/> pixel data.
		/// </summary>
		public byte[] Buffer
		{
			get
			{
				// The native data is copied once and then served from _buffer, so later changes to
				// the native memory are not seen.
				if (_buffer == null)
				{
					using (Stream stream = SafeUtils.NewReadPtrStream(_bits, _count))
					{
						int stride = Stride;

						if (stride == _width)
						{
							_buffer = new byte[_count];
							stream.Position = 0;
							stream.Read(_buffer, 0, _count);
						}
						else
						{
							// Rows are counted in unpadded widths. Any trailing bytes that do not
							// fill a whole row are not copied.
							int rows = _count / _width;
							_buffer = new byte[stride * rows];
							stream.Position = 0;
							int offset = 0;

							for (int row = 0; row < rows; row++)
							{
								// Only _width bytes are read per row. The padding bytes up to the
								// stride stay zero.
								stream.Read(_buffer, offset, _width);
								offset += stride;
							}
						} 
					}
				}

				return _buffer; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _flippedBuffer;

		/// <summary>
		/// Gets the area of memory containing the vertically flipped <see cref="Bitmap"/> pixel data.
		/// </summary>
		public byte[] FlippedBuffer
		{
			get
			{
				if (_flippedBuffer == null)
				{
					// The flipped copy is built from the padded Buffer, so it has the same length
					// and stride.
					byte[] source = Buffer;
					_flippedBuffer = new byte[source.Length];
					int stride = Stride;

					// sourceOffset starts at the last row and moves up one stride per step, so the
					// rows come out in reverse order. For example, with 3 rows of stride 8, the
					// source offsets are 16, 8 and 0.
					for (int targetOffset = 0, sourceOffset = source.Length - stride, row = 0; row < source.Length / stride; row++)
					{
						Array.Copy(source, sourceOffset, _flippedBuffer, targetOffset, _width);
						targetOffset += stride;
						sourceOffset -= stride;
					}
				}

				return _flippedBuffer; 
			}
		}

		/// <summary>
		/// Makes a <see cref="BitmapPixels"/>.
		/// </summary>
		internal BitmapPixels()
		{
		}

		/// <summary>
		/// Makes a <see cref="BitmapPixels"/> over native pixel data.
		/// </summary>
		/// <param name="width">scanline width in bytes</param>
		/// <param name="alpha"><b>true</b> when alpha data is present</param>
		/// <param name="count">size of the pixel data in bytes</param>
		/// <param name="bits">pointer to the pixel data</param>
		internal BitmapPixels(int width, bool alpha, int count, IntPtr bits)
		{
			_width = width;
			SetHasAlpha(alpha);
			_count = count;
			_bits = bits;
		}

		private void SetHasAlpha(bool hasAlpha)
		{
			_hasAlpha = hasAlpha;
		}
	}
} 
