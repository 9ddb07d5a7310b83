/*
 * Static entry points for OpenOffice work: a check that OpenOffice is registered, a test of
 * whether a file extension is one it handles, and a conversion that creates an OpenOfficeDocument
 * for each call, writes the PDF to a temporary file's path and then disposes the document.
 */
using System;
using System.IO;
using System.IO.Packaging;

namespace WebAlvetor.ABCpdf12.Internal {
    public static class OpenOfficeUtils {

        /// <summary>
        /// Builds and disposes a throwaway document just to read Available; while it exists it
        /// counts as a live instance, and it can start the shared memory timer.
        /// </summary>
        public static bool OpenOfficeInstalled {
            get {
                OpenOfficeDocument oo = new OpenOfficeDocument(new OfficeConversionParameters());
                try {
                    return oo.Available;
                } finally {
                    oo.Dispose();
                }
            }
        }

        /// <summary>
        /// Exact ordinal match on a lower-case extension with its leading dot, so .DOCX or docx
        /// returns false.
        /// </summary>
        public static bool IsOpenOfficeExtension(string ext) {
            switch (ext) {
                case ".doc":
                case ".docx":
                case ".docm":
                case ".dot":
                case ".dotx":
                case ".dotm":
                case ".xls":
                case ".xlsx":
                case ".xlsm":
                case ".xlt":
                case ".xltx":
                case ".xltm":
                case ".ppt":
                case ".pptx":
                case ".pptm":
                case ".pps":
                case ".ppsx":
                case ".ppsm":
                case ".pot":
                case ".potx":
                case ".potm":
                case ".odt":
                case ".ott":
                case ".ods":
                case ".ots":
                case ".odp":
                case ".otp":
                    return true;
                default:
                    return false;
            }
        }

        internal static void ConvertDocument(string sourceFileName, TempFile tempFile, OfficeConversionParameters parameters) {
            // Holding the type lock for the whole conversion lets only one conversion through this
            // method run at a time in the process; the constructor and Dispose take the same lock
            // again, which the monitor allows for the same thread.
            lock (typeof(OpenOfficeDocument)) {
                OpenOfficeDocument oo = new OpenOfficeDocument(parameters);
                try {
                    if (oo.Available == false)
                        throw PDFException.Create("Unable to connect to OpenOffice.");

                    // The temp file's stream is opened and closed and any existing file is
                    // deleted, leaving the path free for the converter to create.
                    FileStream lockResult = tempFile.GetFileStream();
                    if (lockResult != null)
                        lockResult.Dispose();
                    if (File.Exists(tempFile.Path))
                        File.Delete(tempFile.Path);

                    oo.PDFExceptionPrefix = "Transcode from source format ";
                    try {
                        oo.ConvertDocument(sourceFileName, tempFile.Path);
                    } catch (Exception ex) {
                        // Exceptions that already carry the prefix came from OpenOfficeDocument
                        // and are rethrown unchanged; anything else is wrapped by TranscodeTarget
                        // along with that prefix.
                        if (ex is PDFException && ex.Message.StartsWith(oo.PDFExceptionPrefix, StringComparison.Ordinal))
                            throw;
                        throw PDFException.TranscodeTarget("to PDF using OpenOffice", oo.PDFExceptionPrefix, ex);
                    }
                } finally {
                    oo.Dispose();
                }
            }
        }
    }
}
