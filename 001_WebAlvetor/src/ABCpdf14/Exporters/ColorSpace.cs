/*
 * Reads and changes a native object's colour space through a shared callback, and exposes its
 * embedded ICC profile. Each access locks the callback's SyncRoot, runs a numbered native function
 * and reads or writes the callback's memory pool, so a call and the read of its result happen
 * under one lock. Two switch tables map native byte codes to the public ColorSpaceType and back.
 * The ICC profile is fetched lazily and cached until the colour space is changed.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Exporters
{
    internal sealed class ColorSpace
    {
        /// <summary>
        /// Supplies SyncRoot, ExecuteNativeFunc and MemoryPoolPtr, the buffer that is both input
        /// and output of every native call made here.
        /// </summary>
        ManagedCallback m_callback;

        internal ColorSpace(ManagedCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// Codes as they appear in the first byte of the memory pool; bytes are cast straight to
        /// this enum, so the numeric values must stay aligned with the native side.
        /// </summary>
        private enum CSInfo : byte
        {
            DeviceGray = 0,
            DeviceRGB = 1,
            DeviceCMYK = 2,
            Lab = 3,
            CMYK = 4,
            BGR = 5,
            ProfileComponents = 6,
            CalGray = 7,
            CalRGB = 8,
            ProfileGray = 9,
            ProfileRGB = 10,
            ProfileCMYK = 11,
            ProfilePCS = 12,
            RGB = 13,
            Indexed = 14,
            Separation = 15,
            DeviceN = 16,
            Pattern = 17,
            ICCBased = 18,
            None = 19
        }

        // Convert between internal and external representations to reduce chance of breaking when underlying values change

        private static Objects.ColorSpaceType ToColorSpaceType(CSInfo csInfo)
        {
            // Several native codes collapse to one public type, so a round trip is not the
            // identity: a pool byte of 5 (BGR) or 13 (RGB) reads as DeviceRGB, and writing
            // DeviceRGB back sends 1.
            switch (csInfo)
            {
            case CSInfo.DeviceGray: return Objects.ColorSpaceType.DeviceGray;
            case CSInfo.DeviceRGB: return Objects.ColorSpaceType.DeviceRGB;
            case CSInfo.DeviceCMYK: return Objects.ColorSpaceType.DeviceCMYK;
            case CSInfo.CalGray: return Objects.ColorSpaceType.CalGray;
            case CSInfo.CalRGB: return Objects.ColorSpaceType.CalRGB;
            case CSInfo.Lab: return Objects.ColorSpaceType.Lab;
            case CSInfo.CMYK: return Objects.ColorSpaceType.DeviceCMYK;
            case CSInfo.BGR: return Objects.ColorSpaceType.DeviceRGB;

            // All profile-based variants are reported as plain ICCBased.
            case CSInfo.ProfileGray:
            case CSInfo.ProfileRGB:
            case CSInfo.ProfileCMYK:
            case CSInfo.ProfilePCS:
            case CSInfo.ProfileComponents: return Objects.ColorSpaceType.ICCBased;

            case CSInfo.RGB: return Objects.ColorSpaceType.DeviceRGB;
            case CSInfo.Indexed: return Objects.ColorSpaceType.Indexed;
            case CSInfo.Separation: return Objects.ColorSpaceType.Separation;
            case CSInfo.DeviceN: return Objects.ColorSpaceType.DeviceN;
            case CSInfo.Pattern: return Objects.ColorSpaceType.Pattern;
            case CSInfo.ICCBased: return Objects.ColorSpaceType.ICCBased;

            // None, and any byte outside the table such as 20, throws instead of returning a type.
            case CSInfo.None:
            default: throw new ArgumentException(am.bkj(1513040351));
            }
        }

        /// <summary>
        /// Used only when writing; ICCBased always becomes 18, never one of the profile variants 6
        /// or 9 to 12.
        /// </summary>
        private static CSInfo ToCSInfo(Objects.ColorSpaceType csType)
        {
            switch (csType)
            {
            case Objects.ColorSpaceType.DeviceGray: return CSInfo.DeviceGray;
            case Objects.ColorSpaceType.DeviceRGB: return CSInfo.DeviceRGB;
            case Objects.ColorSpaceType.DeviceCMYK: return CSInfo.DeviceCMYK;
            case Objects.ColorSpaceType.CalGray: return CSInfo.CalGray;
            case Objects.ColorSpaceType.CalRGB: return CSInfo.CalRGB;
            case Objects.ColorSpaceType.ICCBased: return CSInfo.ICCBased;
            case Objects.ColorSpaceType.Lab: return CSInfo.Lab;
            case Objects.ColorSpaceType.Indexed: return CSInfo.Indexed;
            case Objects.ColorSpaceType.Pattern: return CSInfo.Pattern;
            case Objects.ColorSpaceType.Separation: return CSInfo.Separation;
            case Objects.ColorSpaceType.DeviceN: return CSInfo.DeviceN;

            case Objects.ColorSpaceType.None:
            default: throw new ArgumentException(am.bkj(1513040316));
            }
        }

        /// <summary>
        /// The cast has no range check; an unknown byte reaches the default branch of
        /// ToColorSpaceType and throws ArgumentException.
        /// </summary>
        internal static Objects.ColorSpaceType FromByte(byte colorspaceInfo)
        {
            return ToColorSpaceType((CSInfo)colorspaceInfo);
        }

        public Objects.ColorSpaceType ColorSpaceType
        {
            get
            {
                Objects.ColorSpaceType csT;
                lock (m_callback.SyncRoot)
                {
                    // Native function 1 leaves the current code in the first pool byte, which must
                    // be read before the lock is released.
                    m_callback.ExecuteNativeFunc(1);
                    CSInfo csInfo = (CSInfo)SafeUtils.Marshal_ReadByte(m_callback.MemoryPoolPtr);
                    csT = ToColorSpaceType(csInfo);
                }
                return csT;
            }
            set
            {
                // The result is discarded; callers that need the type reported after the change
                // use SetColorSpaceType with getNew set to true.
                SetColorSpaceType(value, false);
            }
        }

        /// <summary>
        /// When v already equals the current type it returns at once, skipping the native write and
        /// keeping any cached ICC profile. Otherwise it writes the new code to the pool, runs
        /// native function 3 and, if getNew is true, runs function 1 again and returns the type
        /// reported then instead of v.
        /// </summary>
        internal Objects.ColorSpaceType SetColorSpaceType(Objects.ColorSpaceType v, bool getNew)
        {
            CSInfo csInfo;

            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(1);
                csInfo = (CSInfo)SafeUtils.Marshal_ReadByte(m_callback.MemoryPoolPtr);
                Objects.ColorSpaceType original = ToColorSpaceType(csInfo);
                if (v == original) { return v; } // No need to do anything
                csInfo = ToCSInfo(v);
                // This byte is the input that native function 3 reads.
                SafeUtils.Marshal_WriteByte(m_callback.MemoryPoolPtr, (byte)csInfo);
                m_callback.ExecuteNativeFunc(3);
                if (getNew)
                {
                    m_callback.ExecuteNativeFunc(1);
                    csInfo = (CSInfo)SafeUtils.Marshal_ReadByte(m_callback.MemoryPoolPtr);
                }
            }
            // The cached profile belongs to the old colour space; clearing it makes the next
            // IccProfile or IccProfileName access fetch again.
            m_iccRead = false;
            m_iccProfile = null;
            if (getNew) { return ToColorSpaceType(csInfo); }
            return v;
        }
        #region EmbeddedProfile

        /// <summary>
        /// Pack = 1 places Data directly after the 4-byte Size, at offset 4, matching the bytes
        /// native function 2 leaves in the pool.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        private struct MemPoolStruct
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int Size;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public nint Data;
        }

        /// <summary>
        /// Set as soon as a fetch is tried, so a missing profile is remembered as null and not
        /// requested again.
        /// </summary>
        bool m_iccRead;
        IccProfile m_iccProfile;

        /// <summary>
        /// Shares one cache with IccProfileName; whichever is read first triggers the single fetch.
        /// </summary>
        public System.IO.Stream IccProfile
        {
            get
            {
                if (!m_iccRead)
                {
                    m_iccRead = true;
                    m_iccProfile = GetIccProfile();
                }
                if (m_iccProfile == null) { return null; }
                return m_iccProfile.Stream;
            }
        }

        public string IccProfileName
        {
            get
            {
                if (!m_iccRead)
                {
                    m_iccRead = true;
                    m_iccProfile = GetIccProfile();
                }
                if (m_iccProfile == null) { return null; }
                return m_iccProfile.Name;
            }
        }

        /// <summary>
        /// Copies the Size and Data header out of the pool under the lock; the stream is then built
        /// outside the lock from that pointer and size.
        /// </summary>
        internal IccProfile GetIccProfile()
        {
            MemPoolStruct memPoolStruct;
            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(2);
                memPoolStruct = (MemPoolStruct)SafeUtils.Marshal_PtrToStructure(m_callback.MemoryPoolPtr, typeof(MemPoolStruct));
            }

            IccProfile ret = null;
            // A Size of zero or less means no embedded profile, and null is returned.
            if (memPoolStruct.Size > 0)
            {
                ret = new IccProfile();
                ret.Name = memPoolStruct.Data.ToString();
                ret.Stream = SafeUtils.NewReadPtrStream(memPoolStruct.Data, memPoolStruct.Size);
            }
            return ret;
        }
        #endregion EmbeddedProfile
    }
}
