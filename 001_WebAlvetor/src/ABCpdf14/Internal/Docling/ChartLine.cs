/*
 * Wraps a Python object exposing Label as a string. Dispose releases the cached _Values list only
 * when the RefAccessor has recorded a lookup, then disposes the base reference.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
    internal sealed class ChartLine : CachingDependentRef {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RefAccessor _Refs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DependentTupleList<double, double> _Values;

        public ChartLine(DocumentCache cache, in NewReference reference)
            : base(cache, in reference) {
        }

        public ChartLine(DocumentCache cache, BorrowedReference reference)
            : base(cache, reference) {
        }

        public string Label { get { return GetAttr<string>(am.bkj(1512869415)); } }

        public override void Dispose() {
            if (_Refs.HasRefFlags != 0)
                _Values?.Dispose();
            base.Dispose();
        }
    }
}
