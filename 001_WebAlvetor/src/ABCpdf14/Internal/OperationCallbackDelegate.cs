/*
 * A void callback that receives a GFunc value and an unmanaged parameters pointer.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal {

	#pragma warning disable CS1591

	internal delegate void OperationCallbackDelegate(GFunc func, IntPtr parameters);

}
