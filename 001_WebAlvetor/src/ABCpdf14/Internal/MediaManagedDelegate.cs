/*
 * Declares ManagedDelegate, a void callback that takes two raw native pointers.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal {

	#pragma warning disable CS1591

	internal delegate void ManagedDelegate(IntPtr data, IntPtr parameters);
}
