/*
 * Writes a SWF tag that removes one placed item and returns the total bytes written. It uses
 * RemoveObject with both the character id and depth when the id is nonzero, and otherwise
 * RemoveObject2 with the depth alone.
 */
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite;

/// <summary>
/// SWF Tag: RemoveObject/RemoveObject2
/// </summary>
internal sealed class RemoveObjectTag : ControlTag {
	public RemoveObjectTag() {
	}

	public Data RemoveData;

	public override uint WriteTo(SwfWriter writer, DisplayInfo info) {
		if (RemoveData.CharacterId != 0) {
			writer.WriteTagHeader(4, SwfTagType.RemoveObject);
			writer.WriteUInt16(RemoveData.CharacterId);
		} else {
			writer.WriteTagHeader(2, SwfTagType.RemoveObject2);
		}
		writer.WriteUInt16(RemoveData.Depth);
		// The depth-only form is 2 header bytes plus 2 body bytes, 4 in all, and the form with the
		// id is 2 + 4 = 6.
		if (RemoveData.CharacterId == 0) {
			return 4;
		}
		return 6;
	}

	[StructLayout(LayoutKind.Auto)]
	public struct Data {
		public ushort CharacterId;
		public ushort Depth;

		public Data(ushort characterId, ushort depth) {
			CharacterId = characterId;
			Depth = depth;
		}
	}
}
