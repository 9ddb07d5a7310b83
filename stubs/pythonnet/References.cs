// Replacement for the reference types of the library's embedded Python interop runtime
// (WebAlvetor.PythonNet.Runtime), which the served pythonnet package keeps internal: a borrowed
// and an owned reference to a Python object of the machine's interpreter. Only the members the
// library calls are here.
using System;

namespace WebAlvetor.PythonNet.Runtime
{
    /// <summary>A reference the holder does not own: no count is taken or released.</summary>
    public readonly struct BorrowedReference : IEquatable<BorrowedReference>
    {
        readonly IntPtr pointer;

        public BorrowedReference(IntPtr pointer) { this.pointer = pointer; }

        public static BorrowedReference Null => default;
        public bool IsNull => pointer == IntPtr.Zero;
        public IntPtr DangerousGetAddress() => pointer;

        public bool Equals(BorrowedReference other) => pointer == other.pointer;
        public override bool Equals(object obj) => obj is BorrowedReference other && Equals(other);
        public override int GetHashCode() => pointer.GetHashCode();
        public static bool operator ==(BorrowedReference a, BorrowedReference b) => a.pointer == b.pointer;
        public static bool operator !=(BorrowedReference a, BorrowedReference b) => a.pointer != b.pointer;
    }

    /// <summary>
    /// A reference the holder owns: Dispose releases it once (unless it was made without that
    /// duty), Move hands it on and leaves this one empty.
    /// </summary>
    public struct NewReference : IDisposable
    {
        IntPtr pointer;
        bool noDecRef;

        internal NewReference(IntPtr owned) { pointer = owned; noDecRef = false; }

        public NewReference(BorrowedReference reference, bool needsDecRef = true)
        {
            pointer = reference.DangerousGetAddress();
            noDecRef = !needsDecRef;
            // An owning copy of a borrowed reference takes its own count.
            if (needsDecRef && pointer != IntPtr.Zero) Runtime.Py_IncRef(pointer);
        }

        public static bool IsNull(in NewReference reference) => reference.pointer == IntPtr.Zero;
        public bool IsNull() => pointer == IntPtr.Zero;

        public BorrowedReference Borrow()
        {
            if (pointer == IntPtr.Zero) throw new NullReferenceException("The reference is null.");
            return new BorrowedReference(pointer);
        }
        public BorrowedReference BorrowNullable() => new BorrowedReference(pointer);
        public BorrowedReference BorrowOrThrow()
        {
            if (pointer == IntPtr.Zero) throw PythonException.ThrowLastAsClrException();
            return new BorrowedReference(pointer);
        }

        /// <summary>
        /// Hands the reference over to a C function that steals it; one made without its own
        /// count takes one first, so what is handed over is always owned.
        /// </summary>
        public StolenReference Steal()
        {
            if (noDecRef && pointer != IntPtr.Zero) Runtime.Py_IncRef(pointer);
            var stolen = new StolenReference(pointer);
            pointer = IntPtr.Zero;
            return stolen;
        }

        public NewReference Move()
        {
            var moved = this;
            pointer = IntPtr.Zero;
            return moved;
        }

        public void Dispose()
        {
            if (pointer != IntPtr.Zero && !noDecRef) Runtime.Py_DecRef(pointer);
            pointer = IntPtr.Zero;
        }
    }
}

namespace WebAlvetor.PythonNet.Runtime
{
    /// <summary>A reference on its way to a C function that takes it over.</summary>
    public readonly struct StolenReference
    {
        internal readonly IntPtr Pointer;

        internal StolenReference(IntPtr pointer) { Pointer = pointer; }
    }
}
