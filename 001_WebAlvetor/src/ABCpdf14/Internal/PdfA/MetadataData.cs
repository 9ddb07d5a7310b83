/*
 * Pairs a metadata stream's validation object with a flag telling whether it is document-level.
 * Its comparer matches entries by native object, with or without that flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct MetadataData
{
    public ValidationObject VObj;
    public bool IsDocLevel;

    public MetadataData(ValidationObject vobj, bool isDocLevel)
    {
        VObj = vobj;
        IsDocLevel = isDocLevel;
    }

    public sealed class ValidationComparer
    {
        private MetadataData mData;

        /// <summary>
        /// The parameterless form lets one comparer be reused by assigning Data before each
        /// comparison.
        /// </summary>
        public ValidationComparer()
        { }

        public ValidationComparer(ref MetadataData v)
            => mData = v;

        public MetadataData Data
        {
            get => mData;
            set => mData = value;
        }

        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "<Pending>")]
        public bool EqualTo(MetadataData v)
            => mData.IsDocLevel == v.IsDocLevel
            && IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object);

        /// <summary>
        /// Ignores IsDocLevel, so the same stream matches whether reached from the document or
        /// elsewhere.
        /// </summary>
        public bool StreamEqualTo(MetadataData v)
            => IndirectObject.NativeSame(mData.VObj.Object, v.VObj.Object);
    }
}
