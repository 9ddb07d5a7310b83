using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf14.Internal
{
	#region PDFDocument.OpenOfficeConversion
	public static class OpenOfficeUtils {
		/// <summary>
		/// A property that determines whether OpenOffice is installed.
		/// </summary>
		/// <returns>True the OpenOffice is installed and available.</returns>
		/// <remarks>
		/// </remarks>
		public static Boolean OpenOfficeInstalled {
			get {
				// Each read creates and disposes a full instance, which also starts the shared
				// memory timer if it is not already running.
				var doc = new Internal.OpenOfficeDocument(new Internal.OfficeConversionParameters());
				try {
					return doc.Available;
				}
				finally {
					doc.Dispose();
				}
			}
		}
		/// <summary>
		/// Tests if the extension for a file indiciates that it can ne converted by OpenOffice.
		/// </summary>
		/// <param name="ext">The extension is tested</param>
		/// <returns>Returns true if the extension indicates that the file could be converted</returns>
		public static Boolean IsOpenOfficeExtension(string ext) {
			// The comparison is case-sensitive, so callers must pass an upper-case extension that
			// includes the dot.
			switch (ext) {
				case ".DOC":
				case ".DOT":
				case ".DOCX":
				case ".RTF":
				case ".DOTX":
				case ".XLS":
				case ".XLT":
				case ".XLW":
				case ".XML":
				case ".XLSX":
				case ".CSV":
				case ".PPT":
				case ".PPS":
				case ".PPTX":
					return true;
			}
			return false;
		}
		internal static void ConvertDocument(string path, Internal.TempFile outFile, Internal.OfficeConversionParameters parameters) {
			// Locks on the same type object as disposal and the instance count, so only one
			// conversion runs at a time in this process.
			lock(typeof(Internal.OpenOfficeDocument))
			{
				var doc = new Internal.OpenOfficeDocument(parameters);
				try {
					if (!doc.Available) throw PDFException.Create("Office is not installed");
					// Closes any stream still open on the temp file and deletes the file, so the
					// office suite can write the output path itself.
					var stm = outFile.GetFileStream();
					if (stm != null) { stm.Dispose(); }
					if (File.Exists(outFile.Path)) File.Delete(outFile.Path);
					doc.PDFExceptionPrefix = "Office Conversion Error: ";
					try {
						doc.ConvertDocument(path, outFile.Path);
					}
					catch (Exception ex) {
						// Exceptions already carrying the conversion prefix passed through
						// unchanged, so the prefix is never added twice.
						if (ex is PDFException && ex.Message.StartsWith("Office Conversion Error: ", StringComparison.Ordinal)) {
							throw;
						}
						throw Transcode("Error performing Office Conversion. Please check Office is installed.", "Office Conversion Error: ", ex);
					}
				}
				finally {
					doc.Dispose();
				}
			}
		}

		/// <summary>
		/// Used to handle exceptions
		/// </summary>
		/// <param name="message"></param>
		/// <param name="prefix"></param>
		/// <param name="ex"></param>
		public static Exception Transcode(string message, string prefix, Exception ex) {
			// Unwraps a single reflection wrapper so a PDFException raised inside an invoked
			// member keeps its message and HResult. Any other exception is wrapped under the
			// generic message.
			var vex = ex as PDFException;
			if ((vex == null) && (ex.InnerException != null)) {
				if ((ex is TargetInvocationException) || (ex is TargetParameterCountException) || (ex is TargetException)) {
					ex = ex.InnerException;
					vex = ex as PDFException;
				}
			}
			if (vex != null) {
				return PDFException.Create(prefix + vex.Message, vex.HResult, vex.InnerException);
			}
			return PDFException.Create(message, ex);
		}
	}
	#endregion
}
