/*
 * Holds a numeric id together with the stream position, length and compressed byte count of a
 * written tag. It converts to and from CharacterId by copying all four fields; the conversion to
 * CharacterId is implicit, and the conversion back is explicit.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.FlashWrite {
	[StructLayout(LayoutKind.Auto)]
	internal struct VisualId {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ushort id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long tagPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private uint tagLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private uint compressedByteCount;
		/// <summary>
		/// The compressed byte count defaults to 0 when not given.
		/// </summary>
		public VisualId(ushort id, long tagPosition, uint tagLength) : this(id, tagPosition, tagLength, 0u) {
		}
		public VisualId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount) {
			this.id = id;
			this.tagPosition = tagPosition;
			this.tagLength = tagLength;
			this.compressedByteCount = compressedByteCount;
		}
		public ushort Id => this.id;
		public long TagPosition => this.tagPosition;
		public uint TagLength => this.tagLength;
		public uint CompressedByteCount => this.compressedByteCount;
		public static explicit operator VisualId(CharacterId id) {
			return new VisualId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
		}
		public static implicit operator CharacterId(VisualId id) {
			return new CharacterId(id.id, id.tagPosition, id.tagLength, id.compressedByteCount);
		}
	}
}
