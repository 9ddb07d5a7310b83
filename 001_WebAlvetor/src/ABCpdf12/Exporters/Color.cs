using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents a color.
	/// </summary>
	internal sealed class Color
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorPurpose _purpose;

		/// <summary>
		/// Gets the purpose of the <see cref="Color"/>.
		/// </summary>
		public ColorPurpose Purpose
		{
			get
			{
				return _purpose;
			}
		}

		private void SetPurpose(ColorPurpose purpose)
		{
			_purpose = purpose;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpace _colorSpace;

		/// <summary>
		/// Gets the color space.
		/// </summary>
		public ColorSpace ColorSpace
		{
			get
			{
				return _colorSpace;
			}
		}

		private void SetColorSpace(ColorSpace colorSpace)
		{
			_colorSpace = colorSpace;
		}

		/// <summary>
		/// Gets the components of the color. The length of the returned array corresponds to the number of colors for the color space.
		/// </summary>
		public double[] Components
		{
			get
			{
				double[] components;

				// The native call writes its result into the shared memory pool, so the result
				// must be read inside the same lock before another call can overwrite it.
				lock (_callback.SyncRoot)
				{
					_callback.ExecuteNativeFunc(1);
					components = MessageReader.ReadDoubleArray(_callback.MemoryPoolPtr);
				}

				Objects.ColorSpaceType type = ColorSpace.ColorSpaceType;

				// Only the DeviceRGB, DeviceCMYK and DeviceGray spaces have their component count
				// checked (3, 4 and 1). The counts for other spaces are returned unchecked.
				if ((type == Objects.ColorSpaceType.DeviceRGB && components.Length != 3) || (type == Objects.ColorSpaceType.DeviceCMYK && components.Length != 4) || (type == Objects.ColorSpaceType.DeviceGray && components.Length != 1))
				{
					throw new InvalidOperationException(ae.amy(-1438939529) + type.ToString() + ae.amy(-1438963776) + components.Length.ToString());
				}

				return components;
			}
		}

		/// <summary>
		/// Gets the transparency information for the resulting composite over the current back drop.
		/// </summary>
		public TransparencyInfo Transparency
		{
			get
			{
				TransparencyInfo info;

				lock (_callback.SyncRoot)
				{
					_callback.ExecuteNativeFunc(2);
					// The structure is read from the pool while the lock is still held, for the
					// same reason as Components.
					info = (TransparencyInfo)SafeUtils.Marshal_PtrToStructure(_callback.MemoryPoolPtr, typeof(TransparencyInfo));
				}

				return info;
			}
		}

		/// <summary>
		/// Pack = 1 with sequential layout means the field order and sizes must match the native
		/// data byte for byte. Reordering these fields would misread the memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TransparencyInfo
		{
			/// <summary>
			/// The <see cref="BlendMode"/> used.
			/// </summary>
			public BlendMode BlendingMode;
			/// <summary>
			/// The alpha value.
			/// </summary>
			public double Alpha;
			/// <summary>
			/// The shape value.
			/// </summary>
			public double Shape;
			/// <summary>
			/// The opacity value.
			/// </summary>
			public double Opacity;
		};

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback _callback;

		internal Color(ManagedCallback callback, ColorSpace space, ColorPurpose purpose)
		{
			_callback = callback;
			SetColorSpace(space);
			SetPurpose(purpose);
		}
	}
}
