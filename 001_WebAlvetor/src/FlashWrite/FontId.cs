/*
 * Carries a font's character id together with where its defining tag sits in the output: its
 * position, length and compressed byte count. It converts to CharacterId implicitly, so it can be
 * passed wherever a CharacterId is taken, and converts back only by an explicit cast. Both
 * conversions copy all four values.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    [StructLayout(LayoutKind.Auto)]
    internal struct FontId
    {
        /// <summary>
        /// Uses a compressed byte count of 0.
        /// </summary>
        public FontId(ushort id, long tagPosition, uint tagLength)
            : this(id, tagPosition, tagLength, 0U)
        {
        }

        public FontId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
        {
            mId = id;
            mTagPosition = tagPosition;
            mTagLength = tagLength;
            mCompressedByteCount = compressedByteCount;
        }

        // --

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort mId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long mTagPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mTagLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mCompressedByteCount;

        // --

        public ushort Id
        {
            get { return mId; }
        }
        public long TagPosition
        {
            get { return mTagPosition; }
        }
        public uint TagLength
        {
            get { return mTagLength; }
        }
        public uint CompressedByteCount
        {
            get { return mCompressedByteCount; }
        }

        // --

        public static explicit operator FontId(CharacterId id)
        {
            // Copies every field, so a round trip through CharacterId keeps the position, length
            // and compressed count.
            return new FontId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
        }

        public static implicit operator CharacterId(FontId id)
        {
            return new CharacterId(id.mId, id.mTagPosition, id.mTagLength, id.mCompressedByteCount);
        }

        // ------
    }
}
