using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WebAlvetor.Ole.Interop
{
    /// <summary>
    /// Keep native vtable order; failing status codes surface as exceptions, since no method uses
    /// PreserveSig.
    /// </summary>
    [ComConversionLoss]
    [ComImport]
    [GuidAttribute("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IViewObjectEx : IViewObject2
    {
        void GetRect(UInt32 dwAspect, out RECT pRect);
        void GetViewStatus(out UInt32 pdwStatus);
        void QueryHitPoint(UInt32 dwAspect, [In] ref RECT pRectBounds, POINT ptlLoc, Int32 lCloseHint, out UInt32 pHitResult);
        /// <summary>
        /// Both rectangles are passed by reference and only read, as [In] marks them.
        /// </summary>
        void QueryHitRect(UInt32 dwAspect, [In] ref RECT pRectBounds, [In] ref RECT pRectLoc, Int32 lCloseHint, out UInt32 pHitResult);
        void GetNaturalExtent(UInt32 dwAspect, int lindex, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hicTargetDev, [In] ref DVEXTENTINFO pExtentInfo, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] [In, Out] SIZE[] pSizel);
    }
}
