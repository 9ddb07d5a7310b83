/*
 * Declares the COM IViewObject2 interface, whose only addition over IViewObject is GetExtent,
 * which returns an aspect's size as a SIZE. The GUID identifies the native interface. Its
 * declarations mirror IViewObject's, so any change to one signature must be copied into every
 * interface that repeats it.
 */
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
        // An imported interface gets no slots from its base, so IViewObject's methods are
        // declared again, in order, ahead of GetExtent.
        new void Draw(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hdcTargetDev, IntPtr hdcDraw, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcBounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcWBounds, [MarshalAs(UnmanagedType.FunctionPtr)] ContinueDelegate pContinue, IntPtr dwContinue);
        /// <summary>
        /// GetColorSet and Freeze keep raw HRESULTs here as well, matching the PreserveSig
        /// attributes on the base declarations.
        /// </summary>
        [PreserveSig]
        new int                     GetColorSet(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hicTargetDev, out IntPtr ppColorSet);
        [PreserveSig]
        new int                     Freeze(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, out UInt32 pdwFreeze);
        new void                    Unfreeze(UInt32 dwFreeze);
        new void                    SetAdvise(UInt32 aspects, UInt32 advf, ComTypes.IAdviseSink pAdvSink);
        new void                    GetAdvise(out UInt32 pAspects, out UInt32 pAdvf, out ComTypes.IAdviseSink ppAdvSink);
        /// <summary>
        /// GetExtent takes the slot after the six repeated methods. Because it has no PreserveSig,
        /// a failing HRESULT is thrown as an exception.
        /// </summary>
        void GetExtent(UInt32 dwDrawAspect, int lindex, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, out SIZE lpSizel);
    }
}
