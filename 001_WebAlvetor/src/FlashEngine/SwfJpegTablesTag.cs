/*
 * Holds the byte buffer of a JpegTables tag together with the start and end positions of the table
 * stream within it.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfJpegTablesTag : SwfTag
    {
        public byte[] JpegData;
        public int TableStreamStartIndex;
        public int TableStreamEndIndex;

        public SwfJpegTablesTag()
        {
        }

        public override SwfTagType TagType { get { return SwfTagType.JpegTables; } }
    }
}
