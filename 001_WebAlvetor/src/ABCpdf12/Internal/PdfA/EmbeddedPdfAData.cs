/*
 * Pairs an embedded file's validation object with whether it is a PDF. The comparer's Data can be
 * reassigned to compare against another entry. EqualTo needs the same flag and native object,
 * while StreamEqualTo needs only the object.
 */
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct EmbeddedPdfAData
	{
		public ValidationObject VObj;
		public bool IsPdf;
		public EmbeddedPdfAData(ValidationObject vObj, bool isPdf)
		{
			VObj = vObj;
			IsPdf = isPdf;
		}
		public sealed class ValidationComparer
		{
			EmbeddedPdfAData mData;
			public ValidationComparer()
			{ }
			public ValidationComparer(ref EmbeddedPdfAData data)
			{
				mData = data;
			}
			public EmbeddedPdfAData Data
			{
				get { return mData; }
				set { mData = value; }
			}
			public bool EqualTo(EmbeddedPdfAData other)
			{
				return (
					mData.IsPdf == other.IsPdf &&
					IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object)
				);
			}
			public bool StreamEqualTo(EmbeddedPdfAData other)
			{
				return    IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object);
			}
		}
	}
}
