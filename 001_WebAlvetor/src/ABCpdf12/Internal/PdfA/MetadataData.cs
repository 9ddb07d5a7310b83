/*
 * Pairs a metadata stream's validation object with a document-level flag. The comparer's Data can
 * be reassigned. EqualTo needs the same flag and native object, while StreamEqualTo needs only the
 * object.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct MetadataData
	{
		public ValidationObject VObj;
		public bool IsDocLevel;
		public MetadataData(ValidationObject vObj, bool isDocLevel)
		{
			VObj = vObj;
			IsDocLevel = isDocLevel;
		}
		public sealed class ValidationComparer
		{
			MetadataData mData;
			public ValidationComparer()
			{ }
			public ValidationComparer(ref MetadataData data)
			{
				mData = data;
			}
			public MetadataData Data
			{
				get { return mData; }
				set { mData = value; }
			}
			public bool EqualTo(MetadataData other)
			{
				return (
					mData.IsDocLevel == other.IsDocLevel &&
					WebAlvetor.ABCpdf12.Objects.IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object)
				);
			}
			public bool StreamEqualTo(MetadataData other)
			{
				return WebAlvetor.ABCpdf12.Objects.IndirectObject.NativeSame(mData.VObj.Object, other.VObj.Object);
			}
		}
	}
}
