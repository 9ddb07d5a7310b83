/*
 * Serializable IProgressStreamEx whose write overloads all discard their data, whose Flush does
 * nothing and whose cancellation flag always reads false.
 */
using System;

namespace WebAlvetor.TaskGarden.Core
{
	[Serializable]
	internal sealed class ParamProgressStream : IProgressStreamEx
	{
		public ParamProgressStream()
		{
		}

		bool IProgressCancel.CancellationIsRequested { get { return false; } }

		void IProgressStream.Flush()
		{
		}

		void IProgressStream.Write(byte[] buffer, int offset, int count)
		{
		}

		void IProgressStreamEx.Write(byte[] buffer, int offset, int count, ref bool owned)
		{
		}

		void IProgressStreamEx.Write(IntPtr data, int len)
		{
		}
	}
}
