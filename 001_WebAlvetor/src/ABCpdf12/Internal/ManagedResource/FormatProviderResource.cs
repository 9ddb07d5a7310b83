/*
 * Lets native code format and parse numbers and dates through a managed IFormatProvider held by
 * the resource manager. Invoke reads a packet that starts with the provider handle and an Int32
 * selector, checks the slot and result type descriptors against that selector, and looks the
 * provider up. It then hands the packet to Overload0, which formats a value into a newly allocated
 * string, or to Overload1, which parses a string into a native value. Results are HRESULTs: 0 on
 * success, E_INVALIDARG for malformed descriptors, and E_FAIL for a missing provider, a failed
 * parse or any exception.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
	[StructLayout(LayoutKind.Auto)]
	struct FormatProviderResource
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IFormatProvider fProvider;
		private FormatProviderResource(IFormatProvider aProvider)
		{ fProvider = aProvider; }
		/// <summary>
		/// Packet layout shared by both overloads: provider handle at offset 0, selector Int32 at
		/// IntPtr.Size, then the arguments packed with no padding. aPackageSegment gives the type
		/// of each packet slot and aResultSegment the type of the single result.
		/// </summary>
		public static int Invoke(ManagedResourceManager aManager, IntPtr aPacket, MarshalType[] aPackageSegment, IntPtr aResult, MarshalType[] aResultSegment)
		{
			// Validate
			if (aPacket == IntPtr.Zero ||
				aPackageSegment == null || aPackageSegment.Length < 3 || aPackageSegment.Length > 4 ||
				aPackageSegment[0] != MarshalType.IntPtr || aPackageSegment[1] != MarshalType.Int32 ||
				aResult == IntPtr.Zero || aResultSegment == null || aResultSegment.Length != 1)
				return unchecked((int) 0x80070057); // E_INVALIDARG

			// Select overload
			int Overloader = SafeUtils.Marshal_ReadInt32(aPacket, IntPtr.Size);
			// Selector 0 allows an optional format string as slot 3 and needs a string result.
			// Selector 1 needs the text as slot 2 and allows an optional Int32 style as slot 3.
			// Any other selector is rejected.
			switch (Overloader)
			{
				case 0:
					if ((aPackageSegment.Length == 4 && aPackageSegment[3] != MarshalType.LPWStr) ||
						aResultSegment[0] != MarshalType.MarshalStr)
						return unchecked((int) 0x80070057); // E_INVALIDARG
					break;
				case 1:
					if (aPackageSegment[2] != MarshalType.LPWStr ||
						(aPackageSegment.Length == 4 && aPackageSegment[3] != MarshalType.Int32))
						return unchecked((int) 0x80070057); // E_INVALIDARG
					break;
				default:
					return unchecked((int) 0x80070057); // E_INVALIDARG
			}

			// Get param
			IFormatProvider Mine = aManager.GetResource(ResourceType.FormatProvider, SafeUtils.Marshal_ReadIntPtr(aPacket)) as IFormatProvider;
			// A handle that yields nothing usable as an IFormatProvider is reported as E_FAIL, not
			// as an argument error.
			if (Mine == null)
				return unchecked((int) 0x80004005); // E_FAIL

			// Invoke method
			int Result;
			switch (Overloader)
			{
				case 0:
					// Any exception while reading, formatting or allocating, for instance from an
					// out-of-range DateTime, leaves the switch and ends in the E_FAIL below.
					try 
					{
						FormatProviderResource Me = new FormatProviderResource(Mine);
						Result = Me.Overload0(aPacket, aPackageSegment, aResult);
					}
					catch 
					{ break; }
					return Result;
				case 1:
					try 
					{
						FormatProviderResource Me = new FormatProviderResource(Mine);
						Result = Me.Overload1(aPacket, aPackageSegment, aResult, aResultSegment);
					}
					catch 
					{ break; }
					return Result;
				default:
					return unchecked((int) 0x80070057); // E_INVALIDARG
			}
			// Reached only when an overload threw.
			return unchecked((int) 0x80004005); // E_FAIL
		}
		/// <summary>
		/// The value starts right after the selector, at IntPtr.Size + 4. The optional
		/// format-string pointer follows immediately after the value's own width, with no
		/// alignment: on 64-bit an Int32 sits at 12 with its format pointer at 16, and a byte sits
		/// at 12 with the pointer at 13. Without slot 3, ToString uses only the provider.
		/// </summary>
		int Overload0(IntPtr aPacket, MarshalType[] aPackageSegment, IntPtr aResult)
		{
			int IntPtrSize = IntPtr.Size;
			int Offset = IntPtrSize + sizeof(int);
			string Result;
			// The value's type comes from slot 2, which Invoke does not check for this selector;
			// types not listed here fall to E_INVALIDARG.
			MarshalType MarshalType = aPackageSegment[2];
			switch (MarshalType) // 0 Overload Time
			{
				case MarshalType.SByte:
					sbyte aSByteValueSByte0 = (sbyte) SafeUtils.Marshal_ReadByte(aPacket, Offset);
					if (aPackageSegment.Length <= 3)
						Result = aSByteValueSByte0.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 1));
						Result = aSByteValueSByte0.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.Byte:
					byte aByteValueByte0 = SafeUtils.Marshal_ReadByte(aPacket, Offset);
					if (aPackageSegment.Length <= 3)
						Result = aByteValueByte0.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 1));
						Result = aByteValueByte0.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.Int16:
					short aInt16ValueInt160 = SafeUtils.Marshal_ReadInt16(aPacket, Offset);
					if (aPackageSegment.Length <= 3)
						Result = aInt16ValueInt160.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 2));
						Result = aInt16ValueInt160.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.UInt16:
					// Unsigned values are read as the signed integer of the same width and
					// reinterpreted unchecked, so a 16-bit -1 becomes 65535.
					ushort aUInt16ValueUInt160 = unchecked((ushort) SafeUtils.Marshal_ReadInt16(aPacket, Offset));
					if (aPackageSegment.Length <= 3)
						Result = aUInt16ValueUInt160.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 2));
						Result = aUInt16ValueUInt160.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.Int32:
					int aInt32ValueInt320 = SafeUtils.Marshal_ReadInt32(aPacket, Offset);
					if (aPackageSegment.Length <= 3)
						Result = aInt32ValueInt320.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 4));
						Result = aInt32ValueInt320.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.UInt32:
					uint aUInt32ValueUInt320 = unchecked((uint) SafeUtils.Marshal_ReadInt32(aPacket, Offset));
					if (aPackageSegment.Length <= 3)
						Result = aUInt32ValueUInt320.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 4));
						Result = aUInt32ValueUInt320.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.Int64:
					long aInt64ValueInt640 = SafeUtils.Marshal_ReadInt64(aPacket, Offset);
					if (aPackageSegment.Length <= 3)
						Result = aInt64ValueInt640.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 8));
						Result = aInt64ValueInt640.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.UInt64:
					ulong aUInt64ValueUInt640 = unchecked((ulong) SafeUtils.Marshal_ReadInt64(aPacket, Offset));
					if (aPackageSegment.Length <= 3)
						Result = aUInt64ValueUInt640.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 8));
						Result = aUInt64ValueUInt640.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.Double:
					// The double arrives as its raw 64-bit pattern and is turned back into the
					// same value bit for bit.
					double aDoubleValueDouble0 = BitConverter.Int64BitsToDouble(SafeUtils.Marshal_ReadInt64(aPacket, Offset));
					if (aPackageSegment.Length <= 3)
						Result = aDoubleValueDouble0.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 8));
						Result = aDoubleValueDouble0.ToString(aFormat1, fProvider);
					}
					break;
				case MarshalType.DateTime:
					// DateTime arrives as a block of Int32 fields: Year 0, Month 4, Day 12, Hour
					// 16, Minute 20, Second 24, Millisecond 28, Kind 32, with the format pointer
					// at 36. The field at 8, which Overload1 fills with the day of week, is not
					// read.
					DateTime aDateTimeValueDateTime0 = new DateTime(
						SafeUtils.Marshal_ReadInt32(aPacket, Offset),		// Year
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 4),	// Month
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 12),	// Day
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 16),	// Hour
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 20),	// Minute
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 24),	// Second
						SafeUtils.Marshal_ReadInt32(aPacket, Offset + 28),	// Millisecond
						(DateTimeKind) SafeUtils.Marshal_ReadInt32(aPacket, Offset + 32)
					);
					if (aPackageSegment.Length <= 3)
						Result = aDateTimeValueDateTime0.ToString(fProvider);
					else
					{
						string aFormat1 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + 36));
						Result = aDateTimeValueDateTime0.ToString(aFormat1, fProvider);
					}
					break;
				default:
					return unchecked((int) 0x80070057); // E_INVALIDARG
			}
			SafeUtils.Marshal_WriteIntPtr(aResult, SafeUtils.Marshal_StringToMarshalStr(Result)); // This external buffer is freed externally (takes ownership).
			return 0; // S_OK
		}
		/// <summary>
		/// Parses the text whose pointer follows the selector, at IntPtr.Size + 4, into the type
		/// named by aResultSegment[0] and writes it to aResult in native form. The optional slot 3,
		/// an Int32 at IntPtr.Size * 2 + 4 (20 on 64-bit), supplies NumberStyles or DateTimeStyles
		/// flags. Without it the flags are 0, so number parsing admits digits only: "42" succeeds,
		/// while " 42", "-1" and "1.5" return E_FAIL.
		/// </summary>
		int Overload1(IntPtr aPacket, MarshalType[] aPackageSegment, IntPtr aResult, MarshalType[] aResultSegment)
		{
			int IntPtrSize = IntPtr.Size;
			// 1 Overload Time
			int Offset = IntPtrSize;
			string aStringValue = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aPacket, Offset + sizeof(int)));
			int aMarshalTypeValueInt320 = aPackageSegment.Length < 4 ? 0 : SafeUtils.Marshal_ReadInt32(aPacket, IntPtrSize * 2 + sizeof(int));
			
			// The result type is not checked by Invoke for this selector; unsupported ones reach
			// the default branch and give E_INVALIDARG.
			MarshalType MarshalType = aResultSegment[0]; // Mine
			switch (MarshalType) // 1 Overload Time
			{
				case MarshalType.SByte:
				sbyte SByteValue;
				if (!sbyte.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out SByteValue))
					return unchecked((int) 0x80004005); // E_FAIL
				// Signed and unsigned values are stored as raw bits of their width, so sbyte -1 is
				// written as byte 0xFF and a ulong above long.MaxValue becomes a negative long.
				SafeUtils.Marshal_WriteByte(aResult, unchecked((byte) SByteValue));
				break;
					case MarshalType.Byte:
						byte ByteValue;
						if (!byte.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out ByteValue))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteByte(aResult, ByteValue);
						break;
					case MarshalType.Int16:
						short Int16Value;
						if (!short.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out Int16Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt16(aResult, Int16Value);
						break;
					case MarshalType.UInt16:
						ushort UInt16Value;
						if (!ushort.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out UInt16Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt16(aResult, unchecked((short) UInt16Value));
						break;
					case MarshalType.Int32:
						int Int32Value;
						if (!int.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out Int32Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt32(aResult, Int32Value);
						break;
					case MarshalType.UInt32:
						uint UInt32Value;
						if (!uint.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out UInt32Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt32(aResult, unchecked((int) UInt32Value));
						break;
					case MarshalType.Int64:
						long Int64Value;
						if (!long.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out Int64Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt64(aResult, Int64Value);
						break;
					case MarshalType.UInt64:
						ulong UInt64Value;
						if (!ulong.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out UInt64Value))
							return unchecked((int) 0x80004005); // E_FAIL
						SafeUtils.Marshal_WriteInt64(aResult, unchecked((long) UInt64Value));
						break;
					case MarshalType.Double:
						double DoubleValue;
						if (!double.TryParse(aStringValue, (System.Globalization.NumberStyles) aMarshalTypeValueInt320, fProvider, out DoubleValue))
							return unchecked((int) 0x80004005); // E_FAIL
						// The double is stored as its 64-bit pattern, matching how Overload0 reads
						// it back.
						SafeUtils.Marshal_WriteInt64(aResult, BitConverter.DoubleToInt64Bits(DoubleValue));
						break;
					case MarshalType.DateTime:
						DateTime DateTimeValue;
						if (!DateTime.TryParse(aStringValue, fProvider, (System.Globalization.DateTimeStyles) aMarshalTypeValueInt320, out DateTimeValue))
							return unchecked((int) 0x80004005); // E_FAIL
						// Writes the same 36-byte Int32 block that Overload0 reads, and also fills
						// the day-of-week field at offset 8, which Overload0 skips.
						SafeUtils.Marshal_WriteInt32(aResult, DateTimeValue.Year);					// Year
						SafeUtils.Marshal_WriteInt32(aResult, 4, DateTimeValue.Month);				// Month
						SafeUtils.Marshal_WriteInt32(aResult, 8, (int) DateTimeValue.DayOfWeek);	// DayOfWeek
						SafeUtils.Marshal_WriteInt32(aResult, 12, DateTimeValue.Day);				// Day
						SafeUtils.Marshal_WriteInt32(aResult, 16, DateTimeValue.Hour);				// Hour
						SafeUtils.Marshal_WriteInt32(aResult, 20, DateTimeValue.Minute);			// Minute
						SafeUtils.Marshal_WriteInt32(aResult, 24, DateTimeValue.Second);			// Second
						SafeUtils.Marshal_WriteInt32(aResult, 28, DateTimeValue.Millisecond);		// Millisecond
						SafeUtils.Marshal_WriteInt32(aResult, 32, (int) DateTimeValue.Kind);		// Kind
						break;
					default:
						return unchecked((int) 0x80070057); // E_INVALIDARG
			}
			return 0; // S_OK
		}
	}
}
