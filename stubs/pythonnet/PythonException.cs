// Replacement for the error reporting of the library's embedded Python interop runtime
// (WebAlvetor.PythonNet.Runtime: PythonException, Exceptions): the pending error of the machine's
// interpreter is taken (and cleared) and handed to .NET as a PythonException carrying the Python
// type name and message. The served package's PythonException cannot be built from a raw error.
using System;
using System.Runtime.ExceptionServices;

namespace WebAlvetor.PythonNet.Runtime
{
    public class PythonException : Exception
    {
        public PythonException(string pythonTypeName, string message)
            : base(pythonTypeName + ": " + message)
        {
            PythonTypeName = pythonTypeName;
        }

        /// <summary>The name of the Python exception type, such as ValueError.</summary>
        public string PythonTypeName { get; }

        /// <summary>Takes the pending Python error; null when none is set.</summary>
        public static Exception FetchCurrentOrNull(out ExceptionDispatchInfo dispatchInfo)
        {
            dispatchInfo = null;
            Runtime.PyErr_Fetch(out IntPtr type, out IntPtr value, out IntPtr traceback);
            if (type == IntPtr.Zero) return null;
            try
            {
                string typeName;
                using (var name = Runtime.PyObject_GetAttrString(new BorrowedReference(type), "__name__"))
                    typeName = Runtime.GetManagedString(name.BorrowNullable());
                string message = null;
                if (value != IntPtr.Zero)
                {
                    using (var text = Runtime.PyObject_Str(new BorrowedReference(value)))
                        message = Runtime.GetManagedString(text.BorrowNullable());
                }
                Runtime.PyErr_Clear();
                return new PythonException(typeName, message ?? string.Empty);
            }
            finally
            {
                Runtime.Py_DecRef(type);
                if (value != IntPtr.Zero) Runtime.Py_DecRef(value);
                if (traceback != IntPtr.Zero) Runtime.Py_DecRef(traceback);
            }
        }

        /// <summary>
        /// The pending Python error as a .NET exception, for the caller to throw or hand on; an
        /// InvalidOperationException when no error is set.
        /// </summary>
        public static Exception ThrowLastAsClrException()
        {
            return FetchCurrentOrNull(out _) ?? new InvalidOperationException("No Python error is set.");
        }
    }

    public static class Exceptions
    {
        public static bool ErrorOccurred() => Runtime.PyErr_Occurred();
    }
}
