/*
 * A bool callback over an IntPtr, which IViewObject.Draw marshals as a function pointer.
 */
using System;

namespace WebAlvetor.Ole.Interop
{
    internal delegate bool ContinueDelegate(IntPtr dwContinue);
}
