/*
 * Wraps Python objects as .NET objects that share one DocumentCache, and turns their Python
 * attributes into typed wrappers, lists, dicts and tuples. Each conversion rests on a Python
 * isinstance check. The check is made against either one class object or one of the ClassRef
 * structs, which try several classes in order and keep the first match. RefAccessor lets a
 * subclass read each attribute once and keep the result in its own field, recording the attempt in
 * a bit mask. Failed lookups and failed checks clear the Python error indicator and yield null or
 * a default value instead of throwing.
 */
using System;
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;
using WebAlvetor.ABCpdf14.Internal.Python;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
    /// <summary>
    /// Base for wrappers such as ChartBar and ChartLine. Subclasses declare constructors taking
    /// (DocumentCache, NewReference) and (DocumentCache, BorrowedReference), which the conversion
    /// helpers below call through Activator.CreateInstance.
    /// </summary>
    internal class CachingDependentRef : PythonDependentRef {
        /// <summary>
        /// Lets generic code pass one or several candidate classes as a struct type argument. Each
        /// implementation returns true and a new T when the object is an instance of one of its
        /// classes, otherwise false with result null.
        /// </summary>
        public interface IConvertToRef<T> where T : CachingDependentRef {
            /// <summary>
            /// The shown implementations never dispose this reference, so ownership stays with the
            /// caller.
            /// </summary>
            bool ConvertToRefInternal(DocumentCache cache, in NewReference reference, out T result);
            bool ConvertToRefInternal(DocumentCache cache, BorrowedReference reference, out T result);
        }

        /// <summary>
        /// Single-class form, so a call site that expects IConvertToRef can pass one class through
        /// the same generic path as the multi-class structs.
        /// </summary>
        public struct ClassRef<T> : IConvertToRef<T> where T : CachingDependentRef {
            /// <summary>
            /// Python class object used as the second argument of isinstance; it is held as a
            /// borrowed reference, so the owner of the class object must keep it alive while this
            /// struct is in use.
            /// </summary>
            public BorrowedReference ClassRef1;

            public ClassRef(BorrowedReference classRef1) {
                ClassRef1 = classRef1;
            }

            public bool ConvertToRefInternal(DocumentCache cache, in NewReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef1, out result);
            }

            public bool ConvertToRefInternal(DocumentCache cache, BorrowedReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef1, out result);
            }
        }

        public struct ClassRefs2<T> : IConvertToRef<T> where T : CachingDependentRef {
            public BorrowedReference ClassRef1, ClassRef2;

            public ClassRefs2(BorrowedReference classRef1, BorrowedReference classRef2) {
                ClassRef1 = classRef1;
                ClassRef2 = classRef2;
            }

            /// <summary>
            /// The || stops at the first successful check, so ClassRef2 is tested only when
            /// ClassRef1 does not match. When neither matches, the last call leaves result null.
            /// </summary>
            public bool ConvertToRefInternal(DocumentCache cache, in NewReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef2, out result);
            }

            public bool ConvertToRefInternal(DocumentCache cache, BorrowedReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef2, out result);
            }
        }

        /// <summary>
        /// Four-class form with the same first-match order, ClassRef1 through ClassRef4.
        /// </summary>
        public struct ClassRefs4<T> : IConvertToRef<T> where T : CachingDependentRef {
            public BorrowedReference ClassRef1, ClassRef2, ClassRef3, ClassRef4;

            public ClassRefs4(BorrowedReference classRef1, BorrowedReference classRef2,
                BorrowedReference classRef3, BorrowedReference classRef4) {
                ClassRef1 = classRef1;
                ClassRef2 = classRef2;
                ClassRef3 = classRef3;
                ClassRef4 = classRef4;
            }

            public bool ConvertToRefInternal(DocumentCache cache, in NewReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef2, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef3, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef4, out result);
            }

            public bool ConvertToRefInternal(DocumentCache cache, BorrowedReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef2, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef3, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef4, out result);
            }
        }

        /// <summary>
        /// Six-class form with the same first-match order, ClassRef1 through ClassRef6.
        /// </summary>
        public struct ClassRefs6<T> : IConvertToRef<T> where T : CachingDependentRef {
            public BorrowedReference ClassRef1, ClassRef2, ClassRef3, ClassRef4, ClassRef5, ClassRef6;

            public ClassRefs6(BorrowedReference classRef1, BorrowedReference classRef2,
                BorrowedReference classRef3, BorrowedReference classRef4,
                BorrowedReference classRef5, BorrowedReference classRef6) {
                ClassRef1 = classRef1;
                ClassRef2 = classRef2;
                ClassRef3 = classRef3;
                ClassRef4 = classRef4;
                ClassRef5 = classRef5;
                ClassRef6 = classRef6;
            }

            public bool ConvertToRefInternal(DocumentCache cache, in NewReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef2, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef3, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef4, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef5, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, in reference, ClassRef6, out result);
            }

            public bool ConvertToRefInternal(DocumentCache cache, BorrowedReference reference, out T result) {
                return CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef1, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef2, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef3, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef4, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef5, out result) ||
                    CachingDependentRef.ConvertToRefInternal(cache, reference, ClassRef6, out result);
            }
        }

        /// <summary>
        /// Per-object memo for lazily read attributes. Each method fills the caller's field v on
        /// the first call and sets refFlag in HasRefFlags. Later calls return the stored value,
        /// including a stored null for an attribute that was missing, had the wrong type or failed
        /// the class check. Because the methods change HasRefFlags, the accessor must be a mutable
        /// field used in place; a copy or a readonly field would lose the flags.
        /// </summary>
        protected struct RefAccessor {
            /// <summary>
            /// Bit mask of attempted lookups, one bit per cached field; an int gives 32 distinct
            /// flags. Example: if fields using flags 1 and 4 have both been read, HasRefFlags is 5.
            /// ChartLine.Dispose treats any non-zero value as a sign that a cached wrapper may need
            /// disposing.
            /// </summary>
            public int HasRefFlags;

            /// <summary>
            /// Views obj itself as another wrapper type T when it passes the isinstance check
            /// against classRef. No attribute is fetched, and the new wrapper is built from obj's
            /// borrowed reference.
            /// </summary>
            public T AsRef<T>(CachingDependentRef obj, ref T v, int refFlag, BorrowedReference classRef)
                where T : CachingDependentRef {
                // The null test alone can't tell "not read yet" from "read and got null", which is
                // why the flag is also needed. The null test also skips the lookup when the field
                // already holds a value.
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    v = CachingDependentRef.ConvertToRef<T>(obj._cache, obj.BorrowedRef, classRef);
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Fetches the attribute and converts it. ConvertToRef takes over the fetched
            /// reference, so nothing here disposes it.
            /// </summary>
            public T GetAttrRef<T>(CachingDependentRef obj, ref T v, int refFlag, string name, BorrowedReference classRef)
                where T : CachingDependentRef {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    v = CachingDependentRef.ConvertToRef<T>(obj._cache, ref attrRef, classRef);
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Fetches the attribute and tries classRef1, then classRef2, storing the first
            /// matching wrapper as the union interface. If neither matches, v stays null but the
            /// flag is still set.
            /// </summary>
            public IRefUnion<T1, T2> GetAttrRefUnion<T1, T2, ClassRefT1, ClassRefT2>(CachingDependentRef obj, ref IRefUnion<T1, T2> v, int refFlag, string name, in ClassRefT1 classRef1, in ClassRefT2 classRef2)
                where T1 : CachingDependentRef, IRefUnion<T1, T2> where T2 : CachingDependentRef, IRefUnion<T1, T2>
                where ClassRefT1 : IConvertToRef<T1> where ClassRefT2 : IConvertToRef<T2> {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    // The using declaration disposes the fetched reference on every path; the
                    // converters called below do not take it over.
                    using var attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    // A null reference is treated as a failed getattr: the pending Python error is
                    // cleared and v is left null.
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (classRef1.ConvertToRefInternal(obj._cache, attrRef, out T1 result1))
                        v = result1;
                    else if (classRef2.ConvertToRefInternal(obj._cache, attrRef, out T2 result2))
                        v = result2;
                    // Set even when nothing matched, so a missing or mismatched attribute is not
                    // fetched again on the next call.
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Wraps a list-valued attribute as a PythonList&lt;T&gt;. Any value that is not a
            /// list, None included, leaves v null.
            /// </summary>
            public PythonList<T> GetAttrRefList<T>(CachingDependentRef obj, ref PythonList<T> v, int refFlag, string name) {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    // The list, dict and tuple getters below share three outcomes. A null
                    // reference clears the Python error. A value of the expected container type is
                    // wrapped. Anything else is disposed and leaves v null.
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            // The finally disposes attrRef after the constructor has received it
                            // by ref, whether or not the constructor throws.
                            v = new PythonList<T>(ByRefT.V, ref attrRef);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Same pattern, but the shared cache and classRef are also handed to the list wrapper.
            /// </summary>
            public DependentRefList<T> GetAttrRefList<T>(CachingDependentRef obj, ref DependentRefList<T> v, int refFlag, string name, BorrowedReference classRef)
                where T : CachingDependentRef {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentRefList<T>(obj._cache, ByRefT.V, ref attrRef, classRef);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Variant that hands a ClassRef struct, rather than a single class, to the list
            /// wrapper.
            /// </summary>
            public DependentRefList<T, ClassRefT> GetAttrRefList<T, ClassRefT>(CachingDependentRef obj, ref DependentRefList<T, ClassRefT> v, int refFlag, string name, in ClassRefT classRef)
                where T : CachingDependentRef where ClassRefT : IConvertToRef<T> {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentRefList<T, ClassRefT>(obj._cache, ByRefT.V, ref attrRef, in classRef);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Wraps a list attribute as a DependentTupleList; only the outer list type is checked
            /// here.
            /// </summary>
            public DependentTupleList<T1, T2> GetAttrRefTupleList<T1, T2>(CachingDependentRef obj, ref DependentTupleList<T1, T2> v, int refFlag, string name) {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentTupleList<T1, T2>(obj._cache, ByRefT.V, ref attrRef);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Hands two class references to the union list wrapper; the only check here is that
            /// the value is a list.
            /// </summary>
            public DependentRefUnionList<T1, T2> GetAttrRefUnionList<T1, T2>(CachingDependentRef obj, ref DependentRefUnionList<T1, T2> v, int refFlag, string name, BorrowedReference classRef1, BorrowedReference classRef2)
                where T1 : CachingDependentRef, IRefUnion<T1, T2> where T2 : CachingDependentRef, IRefUnion<T1, T2> {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentRefUnionList<T1, T2>(obj._cache, ByRefT.V, ref attrRef, classRef1, classRef2);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Like the union list getter, but the wrapper is typed by the common base BaseT and
            /// takes ClassRef structs.
            /// </summary>
            public DependentRefBaseUnionList<BaseT, T1, T2, ClassRefT1, ClassRefT2> GetAttrRefBaseUnionList<BaseT, T1, T2, ClassRefT1, ClassRefT2>(CachingDependentRef obj, ref DependentRefBaseUnionList<BaseT, T1, T2, ClassRefT1, ClassRefT2> v, int refFlag, string name, in ClassRefT1 classRef1, in ClassRefT2 classRef2)
                where BaseT : CachingDependentRef where T1 : BaseT where T2 : BaseT
                where ClassRefT1 : IConvertToRef<T1> where ClassRefT2 : IConvertToRef<T2> {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyList_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentRefBaseUnionList<BaseT, T1, T2, ClassRefT1, ClassRefT2>(obj._cache, ByRefT.V, ref attrRef, in classRef1, in classRef2);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Dict form: the value is checked with PyDict_Check instead of PyList_Check, and only
            /// the value class is passed on.
            /// </summary>
            public DependentRefDict<KeyT, ValueT> GetAttrRefDict<KeyT, ValueT>(CachingDependentRef obj, ref DependentRefDict<KeyT, ValueT> v, int refFlag, string name, BorrowedReference valueClassRef)
                where ValueT : CachingDependentRef {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else if (Runtime.PyDict_Check(attrRef.BorrowNullable()))
                        try {
                            v = new DependentRefDict<KeyT, ValueT>(obj._cache, ByRefT.V, ref attrRef, valueClassRef);
                        } finally {
                            attrRef.Dispose();
                        }
                    else
                        attrRef.Dispose();
                    HasRefFlags |= refFlag;
                }
                return v;
            }

            /// <summary>
            /// Accepts only a tuple of exactly two items. For example, a 3-tuple or a two-item list
            /// is disposed and v stays null.
            /// </summary>
            public PythonTuple<T1, T2> GetAttrTuple<T1, T2>(CachingDependentRef obj, ref PythonTuple<T1, T2> v, int refFlag, string name) {
                if (v == null && (HasRefFlags & refFlag) == 0) {
                    NewReference attrRef = obj.GetAttrRefInternal(obj._cache.PythonCache, name);
                    if (attrRef.IsNull())
                        Runtime.PyErr_Clear();
                    else {
                        BorrowedReference brAttrRef = attrRef.BorrowNullable();
                        if (Runtime.PyTuple_Check(brAttrRef) &&
                            Runtime.PyTuple_Size(brAttrRef) == 2)
                            try {
                                v = new PythonTuple<T1, T2>(ByRefT.V, ref attrRef);
                            } finally {
                                attrRef.Dispose();
                            }
                        else {
                            // Clears any error left by the checks before the reference is dropped.
                            Runtime.PyErr_Clear();
                            attrRef.Dispose();
                        }
                    }
                    // Set on every outcome, so a rejected value is not fetched again.
                    HasRefFlags |= refFlag;
                }
                return v;
            }
        }

        /// <summary>
        /// Shared cache passed to every wrapper created from this one; its PythonCache goes into
        /// each attribute lookup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected readonly DocumentCache _cache;

        /// <summary>
        /// Each constructor forwards the reference, in the same form, to PythonDependentRef and
        /// stores the cache.
        /// </summary>
        public CachingDependentRef(DocumentCache cache, ByRefT byRef, ref NewReference reference)
            : base(byRef, ref reference) {
            _cache = cache;
        }

        /// <summary>
        /// This form and the BorrowedReference form are the constructor shapes the conversion
        /// helpers reach through Activator.CreateInstance.
        /// </summary>
        public CachingDependentRef(DocumentCache cache, in NewReference reference)
            : base(in reference) {
            _cache = cache;
        }

        public CachingDependentRef(DocumentCache cache, BorrowedReference reference)
            : base(reference) {
            _cache = cache;
        }

        /// <summary>
        /// Not cached: each call fetches the attribute again. It returns a new wrapper, or null
        /// when the attribute is missing or fails the class check.
        /// </summary>
        public T GetDetachedAttrRef<T>(string name, BorrowedReference classRef) where T : CachingDependentRef {
            NewReference attrRef = GetAttrRefInternal(_cache.PythonCache, name);
            return CachingDependentRef.ConvertToRef<T>(_cache, ref attrRef, classRef);
        }

        /// <summary>
        /// Returns def when the lookup reports failure. For example, ChartBar.Values passes
        /// double.NaN, so a missing value reads as NaN rather than 0.
        /// </summary>
        public T GetAttr<T>(string name, T def = default) {
            if (!GetAttrInternal(_cache.PythonCache, name, typeof(T), out object attr))
                return def;
            return (T)attr;
        }

        /// <summary>
        /// Returns def, null unless one is given, when the helper reports failure.
        /// </summary>
        public string GetAttrEnumValueStr(string name, BorrowedReference classRef, string def = null) {
            if (!GetAttrValueAttrStrInternal(_cache.PythonCache, name, classRef, out string result))
                return def;
            return result;
        }

        /// <summary>
        /// The helper's result is cast to T without a check; convertNoThrow is only passed on.
        /// </summary>
        public T InvokeMethod<T>(string name, bool convertNoThrow = false) {
            return (T)InvokeMethodInternal(_cache.PythonCache, name, typeof(T), convertNoThrow);
        }

        /// <summary>
        /// Called by the ClassRef structs. PyObject_IsInstance returns 1 for a match, 0 for no
        /// match and -1 on error; the reference stays owned by the caller on every path.
        /// </summary>
        protected static bool ConvertToRefInternal<T>(DocumentCache cache, in NewReference reference, BorrowedReference classRef, out T result)
            where T : CachingDependentRef {
            int ret = Runtime.PyObject_IsInstance(reference.BorrowNullable(), classRef);
            if (ret <= 0) {
                // An error from the check is cleared so it does not surface in a later Python
                // call; the object is then treated as not matching.
                if (ret < 0)
                    Runtime.PyErr_Clear();
                result = default;
                return false;
            }
            // Activator.CreateInstance picks T's constructor from the runtime argument types, so T
            // must declare one taking the cache and this reference form.
            result = (T)Activator.CreateInstance(typeof(T), cache, reference);
            return true;
        }

        /// <summary>
        /// Borrowed-reference counterpart of the method above; the new wrapper is built from the
        /// same borrowed object.
        /// </summary>
        protected static bool ConvertToRefInternal<T>(DocumentCache cache, BorrowedReference reference, BorrowedReference classRef, out T result)
            where T : CachingDependentRef {
            int ret = Runtime.PyObject_IsInstance(reference, classRef);
            if (ret <= 0) {
                if (ret < 0)
                    Runtime.PyErr_Clear();
                result = default;
                return false;
            }
            result = (T)Activator.CreateInstance(typeof(T), cache, reference);
            return true;
        }

        /// <summary>
        /// Takes ownership of the new reference: it is disposed on every path.
        /// </summary>
        protected static T ConvertToRef<T>(DocumentCache cache, ref NewReference reference, BorrowedReference classRef)
            where T : CachingDependentRef {
            // A null reference means the attribute fetch failed; clearing the error keeps it from
            // being raised by an unrelated later call.
            if (reference.IsNull()) {
                Runtime.PyErr_Clear();
                return null;
            }
            // When the check fails or errors, the reference is disposed before returning null.
            int ret = Runtime.PyObject_IsInstance(reference.BorrowNullable(), classRef);
            if (ret <= 0) {
                if (ret < 0)
                    Runtime.PyErr_Clear();
                reference.Dispose();
                return null;
            }
            T result;
            try {
                // The wrapper only borrows the object, which the object it was read from keeps
                // alive, so this reference is released whether or not the constructor throws.
                result = (T)Activator.CreateInstance(typeof(T), cache, reference);
            } finally {
                reference.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Borrowed form with nothing to dispose: a null reference, a failed check and a
        /// non-instance all give null.
        /// </summary>
        protected static T ConvertToRef<T>(DocumentCache cache, BorrowedReference reference, BorrowedReference classRef)
            where T : CachingDependentRef {
            if (reference.IsNull) {
                Runtime.PyErr_Clear();
                return null;
            }
            int ret = Runtime.PyObject_IsInstance(reference, classRef);
            if (ret < 0)
                Runtime.PyErr_Clear();
            // ret is 1, 0 or -1, and only 1 builds a wrapper.
            return ret > 0 ? (T)Activator.CreateInstance(typeof(T), cache, reference) : null;
        }

        /// <summary>
        /// Single-object entry point for the ClassRef structs. A null reference gives null and
        /// clears the error; otherwise the struct's class order decides.
        /// </summary>
        protected static T ConvertToRef<T, ClassRefT>(DocumentCache cache, BorrowedReference reference, in ClassRefT classRef)
            where T : CachingDependentRef where ClassRefT : IConvertToRef<T> {
            if (reference.IsNull) {
                Runtime.PyErr_Clear();
                return null;
            }
            // The bool result is ignored because the struct leaves result null when nothing
            // matches.
            classRef.ConvertToRefInternal(cache, reference, out T result);
            return result;
        }

        /// <summary>
        /// T1's classes are tried before T2's, so an object that passes both checks becomes a T1.
        /// The result is null when neither matches.
        /// </summary>
        protected static IRefUnion<T1, T2> ConvertToRefUnion<T1, T2, ClassRefT1, ClassRefT2>(DocumentCache cache, BorrowedReference reference, in ClassRefT1 classRef1, in ClassRefT2 classRef2)
            where T1 : CachingDependentRef, IRefUnion<T1, T2> where T2 : CachingDependentRef, IRefUnion<T1, T2>
            where ClassRefT1 : IConvertToRef<T1> where ClassRefT2 : IConvertToRef<T2> {
            if (reference.IsNull) {
                Runtime.PyErr_Clear();
                return null;
            }
            if (classRef1.ConvertToRefInternal(cache, reference, out T1 result1))
                return result1;
            if (classRef2.ConvertToRefInternal(cache, reference, out T2 result2))
                return result2;
            return null;
        }

        /// <summary>
        /// Same order rule as ConvertToRefUnion, but the result is typed as the common base BaseT,
        /// so callers need not work with the union interface.
        /// </summary>
        protected static BaseT ConvertToRefBaseUnion<BaseT, T1, T2, ClassRefT1, ClassRefT2>(DocumentCache cache, BorrowedReference reference, in ClassRefT1 classRef1, in ClassRefT2 classRef2)
            where BaseT : CachingDependentRef where T1 : BaseT where T2 : BaseT
            where ClassRefT1 : IConvertToRef<T1> where ClassRefT2 : IConvertToRef<T2> {
            if (reference.IsNull) {
                Runtime.PyErr_Clear();
                return null;
            }
            if (classRef1.ConvertToRefInternal(cache, reference, out T1 result1))
                return result1;
            if (classRef2.ConvertToRefInternal(cache, reference, out T2 result2))
                return result2;
            return null;
        }

        /// <summary>
        /// Wraps a borrowed reference as a two-item tuple. A null reference, a non-tuple, or a
        /// tuple of any other length gives null, for example an empty tuple or (1, 2, 3).
        /// </summary>
        protected static PythonTuple<T1, T2> ConvertToTuple<T1, T2>(BorrowedReference reference) {
            if (reference.IsNull || !Runtime.PyTuple_Check(reference) || Runtime.PyTuple_Size(reference) != 2) {
                Runtime.PyErr_Clear();
                return null;
            }
            // Reached only with a tuple of exactly two items.
            return new PythonTuple<T1, T2>(reference);
        }
    }
}
