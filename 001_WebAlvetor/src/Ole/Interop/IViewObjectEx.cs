/*
 * Declares the COM IViewObjectEx interface, which extends IViewObject2 with a bounding rectangle,
 * view status, point and rectangle hit testing, and natural extent queries. The six IViewObject
 * members fill the first slots, followed by GetExtent and then the five new methods.
 */
using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WebAlvetor.Ole.Interop
{
    [ComConversionLoss]
    [ComImport]
    [GuidAttribute("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IViewObjectEx : IViewObject2
    {
        // An imported interface gets no slots from its bases, so the methods of IViewObject and
        // IViewObject2 are declared again, in order, ahead of GetRect.
        new void Draw(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hdcTargetDev, IntPtr hdcDraw, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcBounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcWBounds, [MarshalAs(UnmanagedType.FunctionPtr)] ContinueDelegate pContinue, IntPtr dwContinue);
        [PreserveSig]
        new int                     GetColorSet(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hicTargetDev, out IntPtr ppColorSet);
        [PreserveSig]
        new int                     Freeze(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, out UInt32 pdwFreeze);
        new void                    Unfreeze(UInt32 dwFreeze);
        new void                    SetAdvise(UInt32 aspects, UInt32 advf, ComTypes.IAdviseSink pAdvSink);
        new void                    GetAdvise(out UInt32 pAspects, out UInt32 pAdvf, out ComTypes.IAdviseSink ppAdvSink);
        new void GetExtent(UInt32 dwDrawAspect, int lindex, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, out SIZE lpSizel);
        /// <summary>
        /// The five new members start here. None of them uses PreserveSig, so any failing HRESULT
        /// throws.
        /// </summary>
        void GetRect(UInt32 dwAspect, out RECT pRect);
        void GetViewStatus(out UInt32 pdwStatus);
        /// <summary>
        /// The bounds rectangle goes by reference as input only, the point goes by value, and the
        /// hit result comes back through an out UInt32.
        /// </summary>
        void QueryHitPoint(UInt32 dwAspect, [In] ref RECT pRectBounds, POINT ptlLoc, Int32 lCloseHint, out UInt32 pHitResult);
        /// <summary>
        /// Works like QueryHitPoint but tests a location rectangle, which is also passed by
        /// input-only reference.
        /// </summary>
        void QueryHitRect(UInt32 dwAspect, [In] ref RECT pRectBounds, [In] ref RECT pRectLoc, Int32 lCloseHint, out UInt32 pHitResult);
        /// <summary>
        /// The SIZE array is marshaled in and out, so the caller passes a one-element array and
        /// reads the result from that same element after the call.
        /// </summary>
        void GetNaturalExtent(UInt32 dwAspect, int lindex, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hicTargetDev, [In] ref DVEXTENTINFO pExtentInfo, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] [In, Out] SIZE[] pSizel);
    }
}
