/*
 * Pairs a validation object with a flag telling whether the embedded file is a PDF. Its comparer
 * matches entries by native object, with or without that flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct EmbeddedPdfAData
{
    public ValidationObject VObj;
    public bool IsPdf;

    public EmbeddedPdfAData(ValidationObject vobj, bool isPdf)
    {
        VObj = vobj;
        IsPdf = isPdf;
    }

    public sealed class ValidationComparer
    {
        private EmbeddedPdfAData mData;

        /// <summary>
        /// The parameterless form lets one comparer be reused by assigning Data before each
        /// comparison.
        /// </summary>
        public ValidationComparer()
        { }

        public ValidationComparer(ref EmbeddedPdfAData v)
            => mData = v;

        public EmbeddedPdfAData Data
        {
            get => mData;
            set => mData = value;
        }

        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "<Pending>")]
        public bool EqualTo(EmbeddedPdfAData v)
            => mData.IsPdf == v.IsPdf
            && IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object);

        /// <summary>
        /// Ignores IsPdf, so the same stream matches however it was classified.
        /// </summary>
        public bool StreamEqualTo(EmbeddedPdfAData v)
            => IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object);
    }
}
