/*
 * Immutable value that pairs an object, kept as DirectObject, with a SwfMemberData accessor; both
 * are fixed at construction.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfMemberSource
	{
		public SwfMemberSource(SwfData.Object directObj, SwfMemberData data)
		{
			this.DirectObject = directObj;
			this.Data = data;
		}

		public readonly SwfData.Object DirectObject;

		public readonly SwfMemberData Data;
	}
}
