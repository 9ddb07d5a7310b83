/*
 * Declares the COM IViewObject interface so that managed code can ask an object to draw into a
 * device context, fetch its color set, freeze or unfreeze its view, and register an advise sink.
 * The GUID and the IUnknown base must match the native interface, and the declaration order fixes
 * the vtable slots.
 */
using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WebAlvetor.Ole.Interop
{
    [ComConversionLoss]
    [ComImport]
    [GuidAttribute("0000010D-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IViewObject
    {   
        /// <summary>
        /// Each single-element array marshals as a native pointer, and a null array passes a null
        /// pointer.
        /// </summary>
        void Draw(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hdcTargetDev, IntPtr hdcDraw, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcBounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] RECT[] lprcWBounds, [MarshalAs(UnmanagedType.FunctionPtr)] ContinueDelegate pContinue, IntPtr dwContinue);
        /// <summary>
        /// PreserveSig returns the raw HRESULT instead of throwing, so success codes other than
        /// S_OK stay visible to the caller.
        /// </summary>
        [PreserveSig]
        int                         GetColorSet(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] DVTARGETDEVICE[] ptd, IntPtr hicTargetDev, out IntPtr ppColorSet);
        [PreserveSig]
        int                         Freeze(UInt32 dwDrawAspect, int lindex, IntPtr pvAspect, out UInt32 pdwFreeze);
        void                        Unfreeze(UInt32 dwFreeze);
        void                        SetAdvise(UInt32 aspects, UInt32 advf, ComTypes.IAdviseSink pAdvSink);
        void                        GetAdvise(out UInt32 pAspects, out UInt32 pAdvf, out ComTypes.IAdviseSink ppAdvSink);
    }
}
