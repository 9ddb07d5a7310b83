// Replacement for the C-API surface of the library's embedded Python interop runtime
// (WebAlvetor.PythonNet.Runtime.Runtime), which the served pythonnet package keeps internal. Each
// member calls the same-named function of the machine's libpython (found as pythonnet finds it:
// Python.Runtime.Runtime.PythonDLL, set from PYTHONNET_PYDLL or by SetUp); the interpreter is
// started by the served package (PythonEngine.Initialize). Callers hold the GIL.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.PythonNet.Runtime.Native;

namespace WebAlvetor.PythonNet.Runtime
{
    /// <summary>The start symbols of PyRun_String (Py_single_input, Py_file_input, Py_eval_input).</summary>
    public enum RunFlagType : int
    {
        Single = 256,
        File = 257,
        Eval = 258
    }

    public static unsafe partial class Runtime
    {
        const int Py_TPFLAGS_LONG_SUBCLASS = 1 << 24, Py_TPFLAGS_LIST_SUBCLASS = 1 << 25, Py_TPFLAGS_TUPLE_SUBCLASS = 1 << 26,
            Py_TPFLAGS_UNICODE_SUBCLASS = 1 << 28, Py_TPFLAGS_DICT_SUBCLASS = 1 << 29;

        static readonly object sync = new object();
        static IntPtr library;
        static readonly Dictionary<string, IntPtr> exports = new Dictionary<string, IntPtr>();

        public static string PythonDLL => Python.Runtime.Runtime.PythonDLL;
        public static bool IsSetUp => !string.IsNullOrEmpty(Python.Runtime.Runtime.PythonDLL);
        public static bool Is32Bit => IntPtr.Size == 4;
        public static nint IntPtrMaxValue => nint.MaxValue;

        /// <summary>Names the Python library that the served package loads when it initializes.</summary>
        public static void SetUp(string pythonDLL) => Python.Runtime.Runtime.PythonDLL = pythonDLL;

        /// <summary>
        /// Symbols are looked up one at a time, on first use, and cached under a lock, and the
        /// Python library is loaded on the first lookup. In pythonnet, by contrast, the whole table
        /// of functions is filled in at once, and a missing symbol fails that whole load. Here a
        /// symbol the loaded libpython lacks throws only when a member that needs it is called. If
        /// neither PythonDLL nor PYTHONNET_PYDLL is set, every member throws
        /// InvalidOperationException.
        /// </summary>
        static IntPtr Export(string name)
        {
            lock (sync)
            {
                if (exports.TryGetValue(name, out var p)) return p;
                if (library == IntPtr.Zero)
                {
                    if (!IsSetUp) throw new InvalidOperationException("The Python library is not set (Runtime.PythonDLL or PYTHONNET_PYDLL).");
                    library = NativeLibrary.Load(PythonDLL);
                }
                p = NativeLibrary.GetExport(library, name);
                exports.Add(name, p);
                return p;
            }
        }

        static IntPtr P(BorrowedReference r) => r.DangerousGetAddress();
        static NewReference New(IntPtr p) => new NewReference(p);
        static IntPtr TypeOf(BorrowedReference o) => Marshal.ReadIntPtr(P(o), IntPtr.Size);
        static bool HasTypeFlag(BorrowedReference o, int flag) => (((delegate* unmanaged[Cdecl]<IntPtr, ulong>)Export("PyType_GetFlags"))(TypeOf(o)) & (ulong)flag) != 0;

        internal static void Py_IncRef(IntPtr o) => ((delegate* unmanaged[Cdecl]<IntPtr, void>)Export("Py_IncRef"))(o);
        internal static void Py_DecRef(IntPtr o) => ((delegate* unmanaged[Cdecl]<IntPtr, void>)Export("Py_DecRef"))(o);
        internal static bool PyErr_Occurred() => ((delegate* unmanaged[Cdecl]<IntPtr>)Export("PyErr_Occurred"))() != IntPtr.Zero;
        internal static void PyErr_Fetch(out IntPtr type, out IntPtr value, out IntPtr traceback)
        {
            IntPtr t, v, tb;
            ((delegate* unmanaged[Cdecl]<IntPtr*, IntPtr*, IntPtr*, void>)Export("PyErr_Fetch"))(&t, &v, &tb);
            type = t; value = v; traceback = tb;
        }
        internal static void PyErr_SetString(string exceptionName, string message)
        {
            IntPtr s = Marshal.StringToCoTaskMemUTF8(message);
            try { ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, void>)Export("PyErr_SetString"))(Marshal.ReadIntPtr(Export(exceptionName)), s); }
            finally { Marshal.FreeCoTaskMem(s); }
        }

        internal static IntPtr PyModuleType => Export("PyModule_Type");

        public static BorrowedReference PyNone => new BorrowedReference(Export("_Py_NoneStruct"));
        public static BorrowedReference PyTrue => new BorrowedReference(Export("_Py_TrueStruct"));
        public static BorrowedReference PyFalse => new BorrowedReference(Export("_Py_FalseStruct"));

        public static void PyErr_Clear() => ((delegate* unmanaged[Cdecl]<void>)Export("PyErr_Clear"))();
        public static void CheckExceptionOccurred()
        {
            if (PyErr_Occurred()) throw PythonException.ThrowLastAsClrException();
        }

        public static NewReference PyString_FromString(string value)
        {
            IntPtr s = Marshal.StringToCoTaskMemUTF8(value);
            try { return New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyUnicode_FromString"))(s)); }
            finally { Marshal.FreeCoTaskMem(s); }
        }

        /// <summary>The text of a str object; null for any other object.</summary>
        public static string GetManagedString(in BorrowedReference o)
        {
            if (o.IsNull || !HasTypeFlag(o, Py_TPFLAGS_UNICODE_SUBCLASS)) return null;
            nint size;
            IntPtr utf8 = ((delegate* unmanaged[Cdecl]<IntPtr, nint*, IntPtr>)Export("PyUnicode_AsUTF8AndSize"))(P(o), &size);
            return utf8 == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(utf8, (int)size);
        }

        public static string PyObject_GetTypeName(BorrowedReference o)
        {
            using (var name = PyObject_GetAttrString(new BorrowedReference(TypeOf(o)), "__name__"))
                return GetManagedString(name.BorrowNullable());
        }

        public static NewReference PyRun_String(string code, RunFlagType start, BorrowedReference globals, BorrowedReference locals)
        {
            IntPtr s = Marshal.StringToCoTaskMemUTF8(code);
            try { return New(((delegate* unmanaged[Cdecl]<IntPtr, int, IntPtr, IntPtr, IntPtr, IntPtr>)Export("PyRun_StringFlags"))(s, (int)start, P(globals), P(locals), IntPtr.Zero)); }
            finally { Marshal.FreeCoTaskMem(s); }
        }

        public static NewReference PyImport_ImportModule(string name)
        {
            IntPtr s = Marshal.StringToCoTaskMemUTF8(name);
            try { return New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyImport_ImportModule"))(s)); }
            finally { Marshal.FreeCoTaskMem(s); }
        }

        public static NewReference PyObject_GetAttrString(BorrowedReference o, StrPtr name)
            => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)Export("PyObject_GetAttrString"))(P(o), name.RawPointer));
        public static NewReference PyObject_GetAttrString(BorrowedReference o, string name)
        {
            using (var s = new StrPtr(name)) return PyObject_GetAttrString(o, s);
        }

        public static NewReference PyObject_Str(BorrowedReference o) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyObject_Str"))(P(o)));
        public static NewReference PyObject_Repr(BorrowedReference o) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyObject_Repr"))(P(o)));
        public static NewReference PyObject_GetItem(BorrowedReference o, BorrowedReference key) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)Export("PyObject_GetItem"))(P(o), P(key)));
        public static int PyObject_SetItem(BorrowedReference o, BorrowedReference key, BorrowedReference value) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr, int>)Export("PyObject_SetItem"))(P(o), P(key), P(value));
        public static int PyObject_DelItem(BorrowedReference o, BorrowedReference key) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyObject_DelItem"))(P(o), P(key));
        public static int PyObject_IsInstance(BorrowedReference o, BorrowedReference type) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyObject_IsInstance"))(P(o), P(type));
        public static NewReference PyObject_CallObject(BorrowedReference callable, BorrowedReference args) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)Export("PyObject_CallObject"))(P(callable), P(args)));
        public static int PyObject_RichCompareBool(BorrowedReference a, BorrowedReference b, int op) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int, int>)Export("PyObject_RichCompareBool"))(P(a), P(b), op);
        public static int PyMapping_HasKey(BorrowedReference o, BorrowedReference key) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyMapping_HasKey"))(P(o), P(key));
        public static BorrowedReference PyModule_GetDict(BorrowedReference module) => new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyModule_GetDict"))(P(module)));

        public static bool PyInt_Check(BorrowedReference o) => HasTypeFlag(o, Py_TPFLAGS_LONG_SUBCLASS);
        public static bool PyFloat_Check(BorrowedReference o)
        {
            IntPtr floatType = Export("PyFloat_Type");
            return TypeOf(o) == floatType || ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyType_IsSubtype"))(TypeOf(o), floatType) != 0;
        }
        public static NewReference PyLong_FromLongLong(long value) => New(((delegate* unmanaged[Cdecl]<long, IntPtr>)Export("PyLong_FromLongLong"))(value));
        public static NewReference PyLong_FromUnsignedLongLong(ulong value) => New(((delegate* unmanaged[Cdecl]<ulong, IntPtr>)Export("PyLong_FromUnsignedLongLong"))(value));
        public static nint PyLong_AsSignedSize_t(BorrowedReference o) => ((delegate* unmanaged[Cdecl]<IntPtr, nint>)Export("PyLong_AsSsize_t"))(P(o));
        /// <summary>Null when the value does not fit (the Python error stays set).</summary>
        public static long? PyLong_AsLongLong(BorrowedReference o)
        {
            long v = ((delegate* unmanaged[Cdecl]<IntPtr, long>)Export("PyLong_AsLongLong"))(P(o));
            return v == -1 && PyErr_Occurred() ? null : v;
        }
        public static ulong? PyLong_AsUnsignedLongLong(BorrowedReference o)
        {
            ulong v = ((delegate* unmanaged[Cdecl]<IntPtr, ulong>)Export("PyLong_AsUnsignedLongLong"))(P(o));
            return v == ulong.MaxValue && PyErr_Occurred() ? null : v;
        }
        public static NewReference PyFloat_FromDouble(double value) => New(((delegate* unmanaged[Cdecl]<double, IntPtr>)Export("PyFloat_FromDouble"))(value));
        public static double PyFloat_AsDouble(BorrowedReference o) => ((delegate* unmanaged[Cdecl]<IntPtr, double>)Export("PyFloat_AsDouble"))(P(o));

        public static bool PyDict_Check(BorrowedReference o) => HasTypeFlag(o, Py_TPFLAGS_DICT_SUBCLASS);
        public static NewReference PyDict_New() => New(((delegate* unmanaged[Cdecl]<IntPtr>)Export("PyDict_New"))());
        public static BorrowedReference PyDict_GetItem(BorrowedReference dict, BorrowedReference key) => new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)Export("PyDict_GetItem"))(P(dict), P(key)));
        public static BorrowedReference PyDict_GetItemWithError(BorrowedReference dict, BorrowedReference key) => new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)Export("PyDict_GetItemWithError"))(P(dict), P(key)));
        public static int PyDict_SetItem(BorrowedReference dict, BorrowedReference key, BorrowedReference value) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr, int>)Export("PyDict_SetItem"))(P(dict), P(key), P(value));
        public static int PyDict_DelItem(BorrowedReference dict, BorrowedReference key) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyDict_DelItem"))(P(dict), P(key));
        public static void PyDict_Clear(BorrowedReference dict) => ((delegate* unmanaged[Cdecl]<IntPtr, void>)Export("PyDict_Clear"))(P(dict));
        public static nint PyDict_Size(BorrowedReference dict) => ((delegate* unmanaged[Cdecl]<IntPtr, nint>)Export("PyDict_Size"))(P(dict));
        public static NewReference PyDict_Keys(BorrowedReference dict) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyDict_Keys"))(P(dict)));
        public static NewReference PyDict_Values(BorrowedReference dict) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyDict_Values"))(P(dict)));
        public static NewReference PyDict_Items(BorrowedReference dict) => New(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Export("PyDict_Items"))(P(dict)));

        public static bool PyList_Check(BorrowedReference o) => HasTypeFlag(o, Py_TPFLAGS_LIST_SUBCLASS);
        public static nint PyList_Size(BorrowedReference list) => ((delegate* unmanaged[Cdecl]<IntPtr, nint>)Export("PyList_Size"))(P(list));
        public static BorrowedReference PyList_GetItem(BorrowedReference list, nint index) => new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, nint, IntPtr>)Export("PyList_GetItem"))(P(list), index));
        public static int PyList_SetItem(BorrowedReference list, nint index, StolenReference value)
            => ((delegate* unmanaged[Cdecl]<IntPtr, nint, IntPtr, int>)Export("PyList_SetItem"))(P(list), index, value.Pointer);
        public static int PyList_Insert(BorrowedReference list, nint index, BorrowedReference value) => ((delegate* unmanaged[Cdecl]<IntPtr, nint, IntPtr, int>)Export("PyList_Insert"))(P(list), index, P(value));
        public static int PyList_Append(BorrowedReference list, BorrowedReference value) => ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Export("PyList_Append"))(P(list), P(value));
        public static int PyList_SetSlice(BorrowedReference list, nint low, nint high, BorrowedReference items) => ((delegate* unmanaged[Cdecl]<IntPtr, nint, nint, IntPtr, int>)Export("PyList_SetSlice"))(P(list), low, high, P(items));
        public static int PySequence_DelItem(BorrowedReference o, nint index) => ((delegate* unmanaged[Cdecl]<IntPtr, nint, int>)Export("PySequence_DelItem"))(P(o), index);

        public static bool PyTuple_Check(BorrowedReference o) => HasTypeFlag(o, Py_TPFLAGS_TUPLE_SUBCLASS);
        public static nint PyTuple_Size(BorrowedReference tuple) => ((delegate* unmanaged[Cdecl]<IntPtr, nint>)Export("PyTuple_Size"))(P(tuple));
        public static BorrowedReference PyTuple_GetItem(BorrowedReference tuple, nint index) => new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, nint, IntPtr>)Export("PyTuple_GetItem"))(P(tuple), index));
    }
}
