/*
 * Carries the result of writing a bitmap tag: the character id, the position where the tag starts,
 * its total length and a compressed byte count. It converts implicitly to CharacterId and
 * explicitly back, copying all four values, so it can be used wherever a CharacterId is expected.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashWrite
{

[StructLayout(LayoutKind.Auto)]
internal struct DefineBitsId
{

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort _id;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long _tagPosition;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint _tagLength;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint _compressedByteCount;

	/// <summary>
	/// The compressed byte count defaults to 0.
	/// </summary>
	public DefineBitsId(ushort id, long tagPosition, uint tagLength)
		: this(id, tagPosition, tagLength, 0u)
	{
	}

	public DefineBitsId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
	{
		_id = id;
		_tagPosition = tagPosition;
		_tagLength = tagLength;
		_compressedByteCount = compressedByteCount;
	}

	public ushort Id => _id;

	public long TagPosition => _tagPosition;

	public uint TagLength => _tagLength;

	public uint CompressedByteCount { get { return _compressedByteCount; } }

	public static explicit operator DefineBitsId(CharacterId id)
	{
		return new DefineBitsId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
	}

	public static implicit operator CharacterId(DefineBitsId id)
	{
		return new CharacterId(id._id, id._tagPosition, id._tagLength, id._compressedByteCount);
	}

}

}
