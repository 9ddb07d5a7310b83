/*
 * Wraps a ValidationObject so that streams can be compared; ValidationComparer holds one
 * StreamData and tests another for the same underlying indirect object.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf14.Objects;

	[StructLayout(LayoutKind.Auto)]
	internal struct StreamData
	{
		public ValidationObject VObj;

		public StreamData(ValidationObject vobj)
		{
			VObj = vobj;
		}

		public sealed class ValidationComparer
		{
			private StreamData _v;

			public ValidationComparer()
			{
			}

			public ValidationComparer(ref StreamData v)
			{
				_v = v;
			}

			public StreamData Data
			{
				get
				{
					return _v;
				}
				set
				{
					_v = value;
				}
			}

			public bool StreamEqualTo(StreamData v)
			{
				// Compares with IndirectObject.NativeSame; both VObj fields are dereferenced, so
				// neither may be null.
				return IndirectObject.NativeSame(_v.VObj.Object, v.VObj.Object);
			}
		}
	}
}
