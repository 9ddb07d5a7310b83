/*
 * Sequential-layout mirror of the native target-device record: a total size, four UInt16 offsets
 * and a data pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.Ole.Interop
{
    [StructLayout(LayoutKind.Sequential)]
    [ComConversionLoss]    
    internal struct DVTARGETDEVICE
    {
        public UInt32 tdSize;
        public UInt16 tdDriverNameOffset;
        public UInt16 tdDeviceNameOffset;
        public UInt16 tdPortNameOffset;
        public UInt16 tdExtDevmodeOffset;
        /// <summary>
        /// The variable-length native tail is reduced to a single pointer, which is why
        /// ComConversionLoss is applied.
        /// </summary>
        [ComConversionLoss]
        public System.IntPtr tdData;
    }
}
