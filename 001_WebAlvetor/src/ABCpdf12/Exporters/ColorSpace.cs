/*
 * Wraps a native color space reached through a ManagedCallback. Each query locks the callback's
 * SyncRoot, runs a numbered native function and reads the result from the callback's shared memory
 * pool. The type is fetched on every access and mapped from the native enum rm to ColorSpaceType.
 * Setting the type writes the native code into the pool, calls the native setter and drops the
 * cached ICC profile. The profile is fetched lazily, once, and is shared by IccProfile and
 * IccProfileName.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents a color space.
	/// </summary>
	internal sealed partial class ColorSpace
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback _callback;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _iccProfileLoaded;

		/// <summary>
		/// Gets the <see cref="ColorSpaceType"/> of the <see cref="ColorSpace"/>.
		/// </summary>
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				ColorSpaceType type;

				// The lock keeps the native call and the read of the pool together, so no other
				// use of the same callback can overwrite the pool in between.
				lock (_callback.SyncRoot)
				{
					_callback.ExecuteNativeFunc(1);
					type = ToColorSpaceType((rm)SafeUtils.Marshal_ReadByte(_callback.MemoryPoolPtr));
				}

				return type;
			}
			set
			{
				// Checking the current type costs one native call. An equal value then returns
				// without touching the native side or the cached profile.
				if (value == this.ColorSpaceType)
				{
					return;
				}

				// The conversion runs before the lock, so None or an unmapped type throws
				// ArgumentException before anything is written to the pool.
				rm nativeType = ToNativeType(value);

				lock (_callback.SyncRoot)
				{
					SafeUtils.Marshal_WriteByte(_callback.MemoryPoolPtr, (byte)nativeType);
					_callback.ExecuteNativeFunc(3);
				}

				// The cached profile belongs to the previous type, so both fields are reset and
				// the next profile read fetches it again.
				_iccProfileLoaded = false;
				_iccProfile = null;
			}
		}

		/// <summary>
		/// Gets the ICC profile of <b>ICCBased</b>, <b>CalGray</b>, <b>CalRGB</b> and <b>Lab</b> color spaces.
		/// </summary>
		public System.IO.Stream IccProfile
		{
			get
			{
				if (!_iccProfileLoaded)
				{
					// The flag is set before fetching, so a missing profile is cached as null and
					// not requested again until the type changes.
					_iccProfileLoaded = true;
					_iccProfile = GetIccProfile();
				}

				return (_iccProfile != null) ? _iccProfile.Stream : null;
			}
		}

		/// <summary>
		/// Gets the name of the ICC profile for <b>ICCBased</b>, <b>CalGray</b>, <b>CalRGB</b> and <b>Lab</b> color spaces.
		/// </summary>
		public string IccProfileName
		{
			get
			{
				if (!_iccProfileLoaded)
				{
					_iccProfileLoaded = true;
					_iccProfile = GetIccProfile();
				}

				return (_iccProfile != null) ? _iccProfile.Name : null;
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct IccProfileData
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Length;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Data;
		}

		internal IccProfile GetIccProfile()
		{
			IccProfileData data;

			lock (_callback.SyncRoot)
			{
				_callback.ExecuteNativeFunc(2);
				data = (IccProfileData)SafeUtils.Marshal_PtrToStructure(_callback.MemoryPoolPtr, typeof(IccProfileData));
			}

			IccProfile profile = null;

			// A length of zero or less means there is no profile, and null is returned.
			if (data.Length > 0)
			{
				profile = new IccProfile();
				// The name holds the data pointer's address as text, not a name read from the
				// profile.
				profile.Name = data.Data.ToString();
				profile.Stream = SafeUtils.NewReadPtrStream(data.Data, data.Length);
			}

			return profile;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IccProfile _iccProfile;

		internal ColorSpace(ManagedCallback callback)
		{
			_callback = callback;
		}

		/// <summary>
		/// Several native codes collapse to one public type: CalCMYK becomes DeviceCMYK, DeviceRGBA
		/// becomes DeviceRGB, and every ICCBased variant becomes ICCBased. For example, CalCMYK
		/// read back and then set again becomes rm.DeviceCMYK, so a round trip need not return the
		/// original code. Unknown codes throw ArgumentException.
		/// </summary>
		private static ColorSpaceType ToColorSpaceType(rm type)
		{
			switch (type)
			{
				case rm.DeviceGray: return ColorSpaceType.DeviceGray;
				case rm.DeviceRGB: return ColorSpaceType.DeviceRGB;
				case rm.DeviceCMYK: return ColorSpaceType.DeviceCMYK;
				case rm.Lab: return ColorSpaceType.Lab;
				case rm.CalCMYK: return ColorSpaceType.DeviceCMYK;
				case rm.DeviceRGBA: return ColorSpaceType.DeviceRGB;
				case rm.CalGray: return ColorSpaceType.CalGray;
				case rm.CalRGB: return ColorSpaceType.CalRGB;
				case rm.ICCBasedN:
				case rm.ICCBasedGray:
				case rm.ICCBasedRGB:
				case rm.ICCBasedCMYK:
				case rm.ICCBasedLab: return ColorSpaceType.ICCBased;
				case rm.Indexed: return ColorSpaceType.Indexed;
				case rm.Separation: return ColorSpaceType.Separation;
				case rm.DeviceN: return ColorSpaceType.DeviceN;
				case rm.Pattern: return ColorSpaceType.Pattern;
				case rm.ICCBased: return ColorSpaceType.ICCBased;
				default: throw new ArgumentException(ae.amy(-1438940776));
			}
		}

		/// <summary>
		/// Each public type maps to exactly one native code, and ICCBased always maps to the
		/// generic rm.ICCBased. None and any other unlisted value throw.
		/// </summary>
		private static rm ToNativeType(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray: return rm.DeviceGray;
				case ColorSpaceType.DeviceRGB: return rm.DeviceRGB;
				case ColorSpaceType.DeviceCMYK: return rm.DeviceCMYK;
				case ColorSpaceType.CalGray: return rm.CalGray;
				case ColorSpaceType.CalRGB: return rm.CalRGB;
				case ColorSpaceType.ICCBased: return rm.ICCBased;
				case ColorSpaceType.Lab: return rm.Lab;
				case ColorSpaceType.Indexed: return rm.Indexed;
				case ColorSpaceType.Pattern: return rm.Pattern;
				case ColorSpaceType.Separation: return rm.Separation;
				case ColorSpaceType.DeviceN: return rm.DeviceN;
				case ColorSpaceType.None:
				default: throw new ArgumentException(ae.amy(-1438940743));
			}
		}

		/// <summary>
		/// Applies the same mapping, and the same exception for unknown codes, to a raw native
		/// byte.
		/// </summary>
		internal static ColorSpaceType FromByte(byte space)
		{
			return ToColorSpaceType((rm)space);
		}
	}
} 
