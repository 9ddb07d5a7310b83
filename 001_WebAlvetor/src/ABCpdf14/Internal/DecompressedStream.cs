using System;
using WebAlvetor.FlashEngine;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed partial class DecompressedStream : IDisposable
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		NAtom stream;

		/// <summary>
		/// Pointer and size of the decompressed bytes; Release says whether disposal must free
		/// them.
		/// </summary>
		public readonly nint Data;
		public readonly uint Size;
		public bool Release;

		public DecompressedStream( NAtom stream, nint data, uint size, bool release = false )
		{
			this.stream = stream;
			this.Data = data;
			this.Size = size;
			this.Release = release;
		}

		/// <summary>
		/// The finalizer still releases native memory if Dispose is never called.
		/// </summary>
		~DecompressedStream()
		{
			this.Dispose();
		}

		/// <summary>
		/// Hands the decompressed bytes back to the engine, which frees them when Release is set.
		/// </summary>
		public void Dispose()
		{
			if (!stream.IsNull)
			{
				NIndirectObject.ClearDecompressedStreamAndDelete(stream, Release);
				stream = default(NAtom);
			}
			GC.SuppressFinalize(this);
		}
	}
}
