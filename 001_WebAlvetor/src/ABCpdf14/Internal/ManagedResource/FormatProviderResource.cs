/*
 * Lets native code format numbers and dates as text, or parse text back, using a managed
 * IFormatProvider looked up by handle. Invoke checks the shape of the call and reads an action
 * code from the packed parameter block. It resolves the provider through the manager, then hands
 * off to InvokeToString for action 0 or InvokeParse for action 1. Those read a value or string at
 * fixed byte offsets and write the result to outParamList. Results are 0 on success, 0x80070057
 * when the shape or a type is not handled, and 0x80004005 when the provider is missing, parsing
 * fails or anything throws.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    /// <summary>
    /// Auto layout is fine here because the struct only wraps the provider for one call and is not
    /// passed to native code.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct FormatProviderResource
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IFormatProvider format;

        private FormatProviderResource(IFormatProvider format)
        {
            this.format = format;
        }

        /// <summary>
        /// The parameter block starts with a provider handle (IntPtr) at offset 0 and an Int32
        /// action right after it. typeList must name those two first, then the value or input
        /// string, then an optional format or style, giving three or four entries. outTypeList
        /// holds exactly one entry.
        /// </summary>
        public static int Invoke(ManagedResourceManager manager, IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (paramList == IntPtr.Zero || typeList == null || typeList.Length < 3 || typeList.Length > 4 ||
                typeList[0] != MarshalType.IntPtr || typeList[1] != MarshalType.Int32 || outParamList == IntPtr.Zero ||
                outTypeList == null || outTypeList.Length != 1)
                return unchecked((int)0x80070057);
            int action = SafeUtils.Marshal_ReadInt32(paramList, System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)));
            switch (action)
            {
                case 0:
                    // For formatting, an optional fourth entry must be a format-string pointer,
                    // and the result comes back as a string; typeList[2] is checked later, in
                    // InvokeToString.
                    if ((typeList.Length >= 4 && typeList[3] != MarshalType.LPWStr) || outTypeList[0] != MarshalType.MarshalStr)
                        return unchecked((int)0x80070057);
                    break;
                case 1:
                    // For parsing, the third entry is the input string and an optional fourth
                    // entry is an Int32 style; outTypeList[0] picks the target type in
                    // InvokeParse.
                    if (typeList[2] != MarshalType.LPWStr || (typeList.Length >= 4 && typeList[3] != MarshalType.Int32))
                        return unchecked((int)0x80070057);
                    break;
                default:
                    return unchecked((int)0x80070057);
            }
            // The shape is checked before the lookup, so a malformed call returns 0x80070057 even
            // with a bad handle. A handle that resolves to nothing, or to something that is not a
            // provider, gives 0x80004005.
            IFormatProvider format = manager.GetResource(ResourceType.FormatProvider, SafeUtils.Marshal_ReadIntPtr(paramList)) as IFormatProvider;
            if (format == null)
                return unchecked((int)0x80004005);
            // Any exception is swallowed and reported as 0x80004005, for example a DateTime field
            // out of range or a style combination the parse methods reject with ArgumentException.
            try
            {
                switch (action)
                {
                    case 0:
                        return (new FormatProviderResource(format)).InvokeToString(paramList, typeList, outParamList);
                    case 1:
                        return (new FormatProviderResource(format)).InvokeParse(paramList, typeList, outParamList, outTypeList);
                    default:
                        return unchecked((int)0x80070057);
                }
            }
            catch { }
            return unchecked((int)0x80004005);
        }

        /// <summary>
        /// The value sits right after the action. Its optional format-string pointer follows the
        /// value with no alignment padding, so the pointer's offset is the value offset plus the
        /// value size.
        /// </summary>
        private int InvokeToString(IntPtr paramList, MarshalType[] typeList, IntPtr outParamList)
        {
            int index;
            string obj;
            // On 64-bit the value starts at 8 + 4 = 12; on 32-bit it starts at 4 + 4 = 8.
            index = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) + System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
            switch (typeList[2])
            {
                // E.g. on 64-bit an SByte is at 12 and its format pointer at 13.
                case MarshalType.SByte:
                        {
                            sbyte val = unchecked((sbyte)SafeUtils.Marshal_ReadByte(paramList, index));
                            // With only three entries there is no format string, so the provider's
                            // general format is used.
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 1));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.Byte:
                        {
                            byte val = SafeUtils.Marshal_ReadByte(paramList, index);
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 1));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.Int16:
                        {
                            short val = SafeUtils.Marshal_ReadInt16(paramList, index);
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 2));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.UInt16:
                        {
                            ushort val = unchecked((ushort)SafeUtils.Marshal_ReadInt16(paramList, index));
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 2));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.Int32:
                        {
                            // On 64-bit the Int32 value is at 12 and its format pointer at 16.
                            int val = SafeUtils.Marshal_ReadInt32(paramList, index);
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 4));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.UInt32:
                        {
                            uint val = unchecked((uint)SafeUtils.Marshal_ReadInt32(paramList, index));
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 4));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.Int64:
                        {
                            long val = SafeUtils.Marshal_ReadInt64(paramList, index);
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 8));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.UInt64:
                        {
                            ulong val = unchecked((ulong)SafeUtils.Marshal_ReadInt64(paramList, index));
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 8));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.Double:
                        {
                            // The double arrives as its raw 64-bit pattern and is rebuilt bit for
                            // bit.
                            double val = BitConverter.Int64BitsToDouble(SafeUtils.Marshal_ReadInt64(paramList, index));
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 8));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                case MarshalType.DateTime:
                        {
                            // Reads 4-byte slots in the layout InvokeParse writes, relative to the
                            // value offset: year at 0, month 4, day 12, hour 16, minute 20, second
                            // 24, millisecond 28 and kind 32. The day-of-week slot at 8 is skipped
                            // because DateTime derives it.
                            DateTime val = new DateTime(
                                    SafeUtils.Marshal_ReadInt32(paramList, index),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 4),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 12),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 16),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 20),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 24),
                                    SafeUtils.Marshal_ReadInt32(paramList, index + 28),
                                    (DateTimeKind)SafeUtils.Marshal_ReadInt32(paramList, index + 32)
                                );
                            if (typeList.Length <= 3)
                                obj = val.ToString(format);
                            else
                            {
                                // The format pointer follows the 36-byte date block.
                                string format2 = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 36));
                                obj = val.ToString(format2, format);
                            }
                            break;
                        }
                default:
                    return unchecked((int)0x80070057);
            }
            // The converted string is marshaled and its pointer is stored in the single out slot.
            SafeUtils.Marshal_WriteIntPtr(outParamList, SafeUtils.Marshal_StringToMarshalStr(obj));
            return unchecked((int)0x00000000);
        }

        /// <summary>
        /// Reads the input string pointer and an optional style, then parses into the type named by
        /// outTypeList[0] using the provider. The result goes into outParamList starting at offset
        /// 0; on a failed parse nothing is written.
        /// </summary>
        private int InvokeParse(IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            int index;
            string s;
            NumberStyles style;
            DateTimeStyles style2;
            index = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
            // The string pointer follows the action: offset 12 on 64-bit, 8 on 32-bit.
            s = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, index + 4));
            // The style follows that pointer: 8 * 2 + 4 = 20 on 64-bit, 12 on 32-bit. Without a
            // style, NumberStyles.None allows digits only, so "-5", " 5" and "1.5" all fail.
            style = typeList.Length < 4 ? NumberStyles.None : (NumberStyles)SafeUtils.Marshal_ReadInt32(paramList, index * 2 + 4);
            switch (outTypeList[0])
            {
                case MarshalType.SByte:
                        {
                            sbyte val;
                            if (!sbyte.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            // Values are stored with their bits unchanged, so sbyte -1 becomes the
                            // byte 0xFF.
                            SafeUtils.Marshal_WriteByte(outParamList, unchecked((byte)val));
                            break;
                        }
                case MarshalType.Byte:
                        {
                            byte val;
                            if (!byte.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteByte(outParamList, val);
                            break;
                        }
                case MarshalType.Int16:
                        {
                            short val;
                            if (!short.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt16(outParamList, val);
                            break;
                        }
                case MarshalType.UInt16:
                        {
                            ushort val;
                            if (!ushort.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt16(outParamList, unchecked((short)val));
                            break;
                        }
                case MarshalType.Int32:
                        {
                            int val;
                            if (!int.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt32(outParamList, val);
                            break;
                        }
                case MarshalType.UInt32:
                        {
                            uint val;
                            if (!uint.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt32(outParamList, unchecked((int)val));
                            break;
                        }
                case MarshalType.Int64:
                        {
                            long val;
                            if (!long.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt64(outParamList, val);
                            break;
                        }
                case MarshalType.UInt64:
                        {
                            ulong val;
                            if (!ulong.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            SafeUtils.Marshal_WriteInt64(outParamList, unchecked((long)val));
                            break;
                        }
                case MarshalType.Double:
                        {
                            double val;
                            if (!double.TryParse(s, style, format, out val))
                                return unchecked((int)0x80004005);
                            // Stored as the double's raw 64-bit pattern, matching how
                            // InvokeToString reads it.
                            SafeUtils.Marshal_WriteInt64(outParamList, BitConverter.DoubleToInt64Bits(val));
                            break;
                        }
                case MarshalType.DateTime:
                        {
                            DateTime val;
                            // The same Int32 style is reinterpreted as DateTimeStyles, so 0 means
                            // DateTimeStyles.None.
                            style2 = (DateTimeStyles)style;
                            if (!DateTime.TryParse(s, format, style2, out val))
                                return unchecked((int)0x80004005);
                            // Writes nine Int32s (36 bytes), so the out buffer must hold at least
                            // that much. Day of week goes into the slot at 8, which InvokeToString
                            // skips on input.
                            SafeUtils.Marshal_WriteInt32(outParamList, val.Year);
                            SafeUtils.Marshal_WriteInt32(outParamList, 1 * 4, val.Month);
                            SafeUtils.Marshal_WriteInt32(outParamList, 2 * 4, unchecked((int)val.DayOfWeek));
                            SafeUtils.Marshal_WriteInt32(outParamList, 3 * 4, val.Day);
                            SafeUtils.Marshal_WriteInt32(outParamList, 4 * 4, val.Hour);
                            SafeUtils.Marshal_WriteInt32(outParamList, 5 * 4, val.Minute);
                            SafeUtils.Marshal_WriteInt32(outParamList, 6 * 4, val.Second);
                            SafeUtils.Marshal_WriteInt32(outParamList, 7 * 4, val.Millisecond);
                            SafeUtils.Marshal_WriteInt32(outParamList, 8 * 4, unchecked((int)val.Kind));
                            break;
                        }
                default:
                    // An unhandled target type returns 0x80070057 before anything is written.
                    return unchecked((int)0x80070057);
            }
            return unchecked((int)0x00000000);
        }
    }
}
