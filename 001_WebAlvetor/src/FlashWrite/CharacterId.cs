/*
 * Records a written character: its id, the position and length of its tag, and a compressed byte
 * count, which the three-argument constructor sets to 0.
 */
using System.Runtime.InteropServices;
namespace WebAlvetor.FlashWrite;
#region CharacterId struct
/*
Purpose: Character id structure.
*/
[StructLayout(LayoutKind.Auto)]
internal struct CharacterId {
	#region Public:

	#region Constructors:
/*
Purpose: Create new character id structure.
*/
public CharacterId (ushort id, long tagPosition, uint tagLength) : this (id, tagPosition, tagLength, 0) { }
/// <summary>
/// The fields are assigned only here and are exposed through getters alone.
/// </summary>
public CharacterId (ushort id, long tagPosition, uint tagLength, uint compressedByteCount) {
	 _id = id;
	 _tagPosition = tagPosition;
	 _tagLength = tagLength;
	 _compressedByteCount = compressedByteCount;
}
	#endregion

	#region Properties:
public ushort Id {get {return _id;}}
public long TagPosition {get {return _tagPosition;}}
public uint TagLength {get {return _tagLength;}}
public uint CompressedByteCount {get {return _compressedByteCount;}}
	#endregion
	#endregion

	#region Private:
	#region Fields:
ushort _id;
long   _tagPosition;
uint   _tagLength;
uint   _compressedByteCount;
	#endregion
	#endregion
}
#endregion
