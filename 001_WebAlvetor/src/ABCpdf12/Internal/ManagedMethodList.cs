/*
 * Callback table passed by reference to the native engine at startup. Each field is a managed
 * delegate marshalled as a native function pointer, filled from static handlers and from the
 * resource manager's shared instance.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
	struct ManagedMethodList
	{
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public Flash.CallWithSwfBitmapDelegate CallWithSwfBitmap;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public NDoc.GetContentStreamDelegate GetContentStream;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public NIndirectObject.CallExporterDelegate CallExporter;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ManagedResource.ManagedResourceManager.InvokeDelegate InvokeResourceManager;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public PDFException.ThrowDelegate ThrowManagedException;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public GetStrDelegate GetErrorMessage;
		public ManagedMethodList(bool aEmptyScheme)
		{
			CallWithSwfBitmap = (Flash.CallWithSwfBitmapDelegate)Flash.SwfImport.CallWithSwfBitmap;
			GetContentStream = (NDoc.GetContentStreamDelegate)NDoc.GetContentStream;
			CallExporter = (NIndirectObject.CallExporterDelegate)NIndirectObject.CallExporter;
			InvokeResourceManager = ManagedResource.ManagedResourceManager.Instance.Invoke;
			ThrowManagedException = (PDFException.ThrowDelegate)PDFException.Throw;
			// On Windows no error-message callback is supplied and the field stays null; on other
			// platforms PDFException.GetErrorMessage is passed.
			GetErrorMessage = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? null : (GetStrDelegate)PDFException.GetErrorMessage;
		}
	}
}
