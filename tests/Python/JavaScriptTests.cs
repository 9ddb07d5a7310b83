/*
 * Checks that a document's form passes script to the engine, and checks the list that wraps a
 * native block of engine value handles. Values reads its handles from unmanaged memory that the
 * test allocates and frees. The test checks that each slot gets a single Value object, which later
 * reads return again.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.Tests
{
    public class JavaScriptTests
    {
        [Fact]
        public void FormRunsScriptThroughTheEngine()
        {
            using (var doc = new Doc())
            {
                // The engine stand-in runs no script, so no result comes back; blank code is not run.
                Assert.Null(doc.Form.RunJS("this.numPages", null));
                Assert.Null(doc.Form.RunJS("  ", null));
            }
        }

        sealed class Value : JSUtils.IJSValue
        {
            public nint Handle;
            public JSUtils.IJSValue.TypeCodeT TypeCode => JSUtils.IJSValue.TypeCodeT.Value;
            public nint GetValue() => Handle;
        }

        sealed class Values : JSUtils.JSValueList<Value>
        {
            public Values(nint p, int count) : base(p, count) { }
            /// <summary>
            /// The list calls NewValue to wrap a raw handle the first time a slot is read.
            /// </summary>
            protected override Value NewValue(nint v) => new Value { Handle = v };
        }

        [Fact]
        public void EngineArgumentListWrapsEachHandleOnce()
        {
            nint block = Marshal.AllocHGlobal(IntPtr.Size * 3);
            try
            {
                // Fills the three pointer-sized slots with the handles 100, 101 and 102.
                for (int i = 0; i < 3; i++) Marshal.WriteIntPtr(block, IntPtr.Size * i, new IntPtr(100 + i));
                var list = new Values(block, 3);
                Assert.Equal((nint)101, list[1].Handle);
                Assert.Same(list[1], list[1]);
                // Index 3 is past the count of 3, so the indexer throws.
                Assert.Throws<ArgumentOutOfRangeException>(() => list[3]);
                // A value not yet wrapped is matched by its handle, and then stands for that slot.
                var outside = new Value { Handle = 102 };
                Assert.Equal(2, list.IndexOf(outside));
                Assert.Same(outside, list[2]);
                // Enumeration gives the handles in slot order, and that includes the value placed
                // by IndexOf.
                Assert.Equal(new nint[] { 100, 101, 102 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(list, v => v.Handle)));
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }
    }
}
