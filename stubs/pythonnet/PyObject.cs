// Replacement for the object and module wrappers of the library's embedded Python interop runtime
// (WebAlvetor.PythonNet.Runtime: PyObject, PyModule, CLRObject, Converter). PyModule is the served
// pythonnet package's PyModule (which makes the module, runs code in it and removes names); the
// members here only add the raw references the library reads. Conversions hand on to the served
// package's converters. PyObject owns one reference to a Python object, which the served package's
// PyObject cannot be built from.
using System;
using PN = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
    public class PyObject : IDisposable
    {
        NewReference reference;

        public PyObject(BorrowedReference reference)
        {
            if (reference.IsNull) throw new ArgumentNullException(nameof(reference));
            this.reference = new NewReference(reference);
        }

        public BorrowedReference Reference => reference.BorrowNullable();

        public void Dispose()
        {
            // Released only while the interpreter runs: after a shutdown the object is gone.
            if (PN.PythonEngine.IsInitialized)
            {
                using (PN.Py.GIL()) reference.Dispose();
            }
        }
    }

    public class PyModule : PN.PyModule
    {
        public PyModule(string name = "") : base(name) { }

        public BorrowedReference Reference => new BorrowedReference(Handle);
        /// <summary>The module's variables (its __dict__), borrowed from the module.</summary>
        public BorrowedReference VarsRef => Runtime.PyModule_GetDict(Reference);

        public static bool IsModule(BorrowedReference o)
            => !o.IsNull && Runtime.PyObject_IsInstance(o, new BorrowedReference(Runtime.PyModuleType)) == 1;
    }

    public static class CLRObject
    {
        /// <summary>A new Python reference to the .NET object, wrapped by the served package.</summary>
        public static NewReference GetReference(object obj)
        {
            using (var o = PN.PyObject.FromManagedObject(obj))
                return new NewReference(new BorrowedReference(o.Handle));
        }
    }

    public static class Converter
    {
        /// <summary>
        /// Converts the Python object to the .NET type through the served package; on failure
        /// returns false and, when setError is true, leaves a Python TypeError set.
        /// </summary>
        public static bool ToManaged(BorrowedReference value, Type type, out object result, bool setError)
        {
            result = null;
            if (value.IsNull) return false;
            try
            {
                using (var o = Borrow(value)) result = o.AsManagedObject(type);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is PN.PythonException)
            {
                if (setError) Runtime.PyErr_SetString("PyExc_TypeError", e.Message);
                else Runtime.PyErr_Clear();
                return false;
            }
        }

        /// <summary>A new Python reference for the .NET value, converted as the given type by the served package.</summary>
        public static NewReference ToPython(object value, Type type)
        {
            if (value == null) return new NewReference(Runtime.PyNone);
            var toPythonAs = typeof(PN.ConverterExtension).GetMethod(nameof(PN.ConverterExtension.ToPythonAs)).MakeGenericMethod(type);
            using (var o = (PN.PyObject)toPythonAs.Invoke(null, new[] { value }))
                return new NewReference(new BorrowedReference(o.Handle));
        }

        /// <summary>
        /// The served package's PyObject for a raw reference: it takes its own reference when it
        /// reads the item back from a dictionary holding the object.
        /// </summary>
        static PN.PyObject Borrow(BorrowedReference value)
        {
            using (var holder = new PN.PyDict())
            {
                using (var key = Runtime.PyString_FromString("v"))
                {
                    if (Runtime.PyDict_SetItem(new BorrowedReference(holder.Handle), key.BorrowOrThrow(), value) < 0)
                        throw PythonException.ThrowLastAsClrException();
                }
                return holder.GetItem("v");
            }
        }
    }
}
