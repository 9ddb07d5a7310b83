using System;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Reads a template movie's header and walks its tags, without building them, for what an
	/// export appended to it needs: the highest character id, the length of the body before its End
	/// tag and whether the body still needs a closing ShowFrame.
	/// </summary>
	internal sealed class SwfHeaderReader
	{
		/// <summary>
		/// The tag codes of the SWF file format whose body starts with the character id they define.
		/// </summary>
		static readonly ushort[] DefinitionTagCodes = { 2, 6, 7, 10, 11, 14, 20, 21, 22, 32, 33, 34, 35, 36, 37, 39, 46, 48, 60, 75, 83, 84, 87, 90, 91 };

		SwfHeader header;
		int headerLength;

		public SwfHeader Header
		{
			get { return header; }
		}

		public ushort MaxCharacterId { get; private set; }

		/// <summary>
		/// The bytes of the tags after the header, up to but not including the End tag.
		/// </summary>
		public long BodyLength { get; private set; }

		public bool NeedsEndingShowFrame { get; private set; }

		/// <summary>
		/// Reads the movie from the start of the stream; null on success, otherwise the reason.
		/// </summary>
		public string Read(Stream stream)
		{
			stream.Seek(0, SeekOrigin.Begin);
			var reader = new SwfTagReader(new BitStream(stream));
			string error = reader.ReadHeader(ref header);
			if (error != null)
				return error;
			bool leaveOpen = true;
			error = SwfReader.ProcessHeader(ref header, reader, ref leaveOpen);
			if (error != null)
				return error;
			headerLength = 8;
			error = reader.ReadMovieHeader(ref header, ref headerLength);
			if (error != null)
				return error;
			ushort lastTag = 0;
			long bodyLength = 0;
			while (true)
			{
				ushort typeAndLength = 0;
				if (!reader.ReadUInt16(ref typeAndLength))
					return "error reading tag header";
				ushort tagCode = (ushort)(typeAndLength >> 6);
				uint length = typeAndLength & 0x3Fu;
				int tagHeaderLength = 2;
				if (length == 0x3F)
				{
					if (!reader.ReadUInt32(ref length))
						return "error reading tag length";
					tagHeaderLength = 6;
				}
				if (tagCode == (ushort)SwfTagType.End)
					break;
				uint skip = length;
				if (length >= 2 && Array.IndexOf(DefinitionTagCodes, tagCode) >= 0)
				{
					ushort characterId = 0;
					if (!reader.ReadUInt16(ref characterId))
						return "error reading character id";
					MaxCharacterId = Math.Max(MaxCharacterId, characterId);
					skip -= 2;
				}
				if (skip > 0 && !reader.Skip(skip))
					return "error reading tag body";
				bodyLength += tagHeaderLength + length;
				lastTag = tagCode;
			}
			BodyLength = bodyLength;
			NeedsEndingShowFrame = lastTag != (ushort)SwfTagType.ShowFrame;
			return null;
		}

		/// <summary>
		/// The movie's body (the tags after the header), inflated when the movie is compressed, in
		/// which case the stream returned is a new one over the given stream.
		/// </summary>
		public Stream GetBodyStream(Stream stream)
		{
			if (!header.Compressed)
			{
				stream.Seek(headerLength, SeekOrigin.Begin);
				return stream;
			}
			// The zlib stream starts after the 8 uncompressed header bytes with its own 2-byte
			// header.
			stream.Seek(10, SeekOrigin.Begin);
			var inflated = new DeflateStream(stream, CompressionMode.Decompress, true);
			byte[] skip = new byte[headerLength - 8];
			int read = 0;
			while (read < skip.Length)
			{
				int n = inflated.Read(skip, read, skip.Length - read);
				if (n <= 0)
				{
					inflated.Dispose();
					return null;
				}
				read += n;
			}
			return inflated;
		}
	}
}
