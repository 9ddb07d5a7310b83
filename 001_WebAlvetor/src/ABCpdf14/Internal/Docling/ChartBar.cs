/*
 * Exposes two attributes of a Python object: Label as a string, and Values as a double that reads
 * as NaN when the lookup fails.
 */
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
    internal sealed class ChartBar : CachingDependentRef {
        public ChartBar(DocumentCache cache, in NewReference reference)
            : base(cache, in reference) {
        }

        public ChartBar(DocumentCache cache, BorrowedReference reference)
            : base(cache, reference) {
        }

        public string Label { get { return GetAttr<string>(am.bkj(1512869415)); } }
        public double Values { get { return GetAttr<double>(am.bkj(1512869427), double.NaN); } }
    }
}
