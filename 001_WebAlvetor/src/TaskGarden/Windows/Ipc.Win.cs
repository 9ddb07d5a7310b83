/*
 * Sends this process's standard output nowhere: on Windows, by installing an opened device handle
 * as the standard output handle, and elsewhere by replacing Console.Out with a null writer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.TaskGarden.Product;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden.Windows
{
	static class Ipc
	{
		static Microsoft.Win32.SafeHandles.SafeFileHandle _nulHandle;
		
		[System.Security.SecuritySafeCritical]
		public static void DisableConsoleOutput()
		{
			// A stored handle marks that redirection is done; the handle stays in the static field
			// so it remains open for the process's life.
			if (null != _nulHandle) {
				return;
			}
			// Outside Windows the standard handle stays the protocol's stream; console writes are dropped instead.
			if (!OperatingSystem.IsWindows()) {
				Console.SetOut(System.IO.TextWriter.Null);
				return;
			}
			try {
				// Opens the device named by SR.Nul for reading and writing; an invalid handle
				// throws.
				_nulHandle = SafePInvoke.CreateFile(SR.Nul, SafePInvoke.FileAccessT.GenericRead | SafePInvoke.FileAccessT.GenericWrite, SafePInvoke.FileShareT.Read | SafePInvoke.FileShareT.Write, IntPtr.Zero, SafePInvoke.CreationDispositionT.OpenExisting, 0, IntPtr.Zero);
				if (_nulHandle.IsInvalid) {
					throw new Exception(CR.ERR_Ipc1);
				}
				if (!SafePInvoke.SetStdHandle(SafePInvoke.StdHandle.STD_OUTPUT_HANDLE, _nulHandle)) {
					throw new Exception(CR.ERR_Ipc2, new Win32Exception());
				}
			} catch {
				if (null != _nulHandle) {
					_nulHandle.Close();
					_nulHandle = null;
				}
				throw;
			}
		}
	}
}
