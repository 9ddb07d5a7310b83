using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WebAlvetor.Ole.Interop
{
    [ComImport]
    [GuidAttribute("00000127-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IViewObject2 : IViewObject
    {
        /// <summary>
        /// ptd is an array, so passing a null array gives a null target device.
        /// </summary>
        void GetExtent(UInt32 dwDrawAspect, int lindex, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, out SIZE lpSizel);
    }
}
