/*
 * Collects pairs of character id and name and writes them as SWF ExportAssets tags. WriteTo splits
 * the list into chunks of at most 65535 entries, the limit of the tag's 16-bit count field, and
 * emits one tag per chunk. An empty list writes nothing and returns 0. Each tag stores the count,
 * then an id and a string per entry, and the returned totals include the tag headers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    internal sealed class ExportAssets : ControlTag
    {
        public ExportAssets()
        {
            mAssets = new List<ExportAsset>();
        }

        // ------

        public void Add(CharacterId id, string name)
        {
            mAssets.Add(new ExportAsset(id, name));
        }

        // ------

        public override uint WriteTo(SwfWriter writer, DisplayInfo info)
        {
            if (mAssets.Count <= 0)
            {
                return 0;
            }

            uint byteCount = 0;
            // Example: 70000 assets give two tags, of 65535 and 4465 entries, because maxCount
            // shrinks to whatever remains.
            ushort maxCount = mAssets.Count > ushort.MaxValue ? ushort.MaxValue : (ushort) mAssets.Count;

            for (int i = 0; i < mAssets.Count; )
            {
                if (maxCount > mAssets.Count - i)
                {
                    maxCount = (ushort) (mAssets.Count - i);
                }

                byteCount += WriteExportsTo(writer, i, maxCount);

                i += maxCount;
            }

            return byteCount;
        }

        private uint WriteExportsTo(SwfWriter writer, int index, ushort count)
        {
            uint byteCount;

            if (count == 1)
            {
                ExportAsset asset = mAssets[index];

                // With one entry the length is known up front: the count, the id and the name's
                // bytes. Lengths under 63 fit the short 2-byte header; 63 marks the long form,
                // which adds a 32-bit length.
                byteCount = 2 + 2 + SwfWriter.GetStringByteCount(asset.mName);

                if (byteCount < 63)
                {
                    writer.WriteTagHeader(byteCount, SwfTagType.ExportAssets);

                    byteCount += 2;
                }
                else
                {
                    writer.WriteTagHeader(63, SwfTagType.ExportAssets);
                    writer.WriteUInt32(byteCount);

                    byteCount += 2 + 4;
                }

                writer.WriteUInt16(1);
                writer.WriteUInt16(asset.mId.Id);
                writer.WriteString(asset.mName);

                return byteCount;
            }

            // With several entries the length is known only after the strings are written, so a
            // zero placeholder goes out first and is patched at the saved position afterwards.
            writer.WriteTagHeader(63, SwfTagType.ExportAssets);

            long position = writer.Position;

            writer.WriteUInt32(0);
            writer.WriteUInt16(count);

            byteCount = 2;

            for (int end = index + count; index < end; ++index)
            {
                ExportAsset asset = mAssets[index];

                writer.WriteUInt16(asset.mId.Id);

                byteCount += 2 + writer.WriteString(asset.mName);
            }

            writer.WriteUInt32At(position, byteCount);

            // Adds the 6 bytes of the long header to the body length.
            return 6 + byteCount;
        }

        // ------

        private List<ExportAsset> mAssets;

        // ------

        [StructLayout(LayoutKind.Auto)]
        private struct ExportAsset
        {
            public ExportAsset(CharacterId id, string name)
            {
                mId = id;
                mName = name;
            }

            // --

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly CharacterId mId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly string mName;
        }
    }
}
