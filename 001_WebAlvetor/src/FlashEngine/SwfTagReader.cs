/*
 * Decodes the tags of a Shockwave Flash movie from a BitStream into tag objects, one tag per
 * ReadTag call, after ReadHeader and ReadMovieHeader have consumed the file and movie headers.
 * ReadTag splits the tag header into a type and a body length, dispatches to a static reader for
 * that type, then compares the stream position with the declared length and skips any bytes the
 * reader left unread. All readers share one scratch buffer, the Version and OldEncoding settings,
 * the Movie, and the delegates that resolve character ids, so these must be set before tags that
 * use them are read. Shape and morph data go through two style readers, which are cleared after
 * every use. Primitive readers report a short read by returning false; tag readers return an error
 * message, with null meaning success.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.FlashEngine
{
	/// Low-level api to read the contents of a Shockwave Flash 4-8 file.
	internal sealed class SwfTagReader : IDisposable
	{
		/// <summary>
		/// InvalidTag is the message returned wherever a read comes back short, that is, the stream
		/// ended before a field was complete.
		/// </summary>
		public const String NoTag = "The stream does not contain SWF tag.";
		public const String InvalidTag = "The stream contains an invalid SWF tag.";

		/// <summary>
		/// Message texts are fetched through am.bkj on each property read. InvalidCode marks data
		/// that was read but is inconsistent, such as an unknown filter type or a parsed size
		/// larger than the declared one. The signature and movie-header messages are used only by
		/// ReadHeader and ReadMovieHeader.
		/// </summary>
		static String InvalidCode { get { return am.bkj(1512685322); } }
		static String InvalidSignatureCode { get { return am.bkj(1512700219); } }
		static String InvalidSignature { get { return am.bkj(1512700181); } }
		static String InvalidMovieHeader { get { return am.bkj(1512701658); } }
		
		/// <summary>
		/// Every caller casts the result with as, so an unknown id, or a definition of a different
		/// kind, leaves the reference null instead of failing the tag.
		/// </summary>
		public delegate SwfDefinitionTag MapDefinitionMethod(ushort characterId);
		/// <summary>
		/// Reads a sprite's nested control tags given the remaining body length and returns an
		/// error message or null; ReadDefineSprite passes the sprite's frame count by reference.
		/// </summary>
		public delegate string ReadControlTagListMethod(ref SwfFrameControlList outV, ref int frameCount, uint bodyLength);
		public delegate void RequestResolveFrameLabelMethod(string label, SwfGoToLabelAction action);

		/// <summary>
		/// Source of every byte. ReadTag measures each tag body through BaseStream.Position, and
		/// Dispose disposes that base stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] BitStream    stream;
		/// <summary>
		/// Shared scratch buffer for all reads. The array and string readers replace it with a
		/// larger array when a request exceeds its length, so a local copy of the reference taken
		/// before such a call still points to the old array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] byte[]       buffer;
		/// <summary>
		/// Scratch space for decoded characters; it is created on first use by the string readers
		/// and grown when a chunk decodes to more characters.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] char[]       charBuffer;
		/// <summary>
		/// Movie version. A value of 5 or below selects OldEncoding for strings and 16-bit clip
		/// event flags; above 5 selects UTF-8 and 32-bit flags.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] byte         version;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Encoding     oldEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfMovie     movie;
		/// <summary>
		/// The three delegates are invoked without null checks, so each must be assigned before a
		/// tag that uses it is read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] MapDefinitionMethod mapDefinition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ReadControlTagListMethod readControlTagList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] RequestResolveFrameLabelMethod requestResolveFrameLabel;
		/// <summary>
		/// Per-shape parsing state lives in these readers. Every ReadShape or ReadShapeWithStyle
		/// call in this class is followed by Clear in a finally block, so state from one tag does
		/// not carry into the next even when parsing fails.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfStyleReader styleReader;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SwfMorphStyleReader morphStyleReader;

		/// <summary>
		/// Until Version is set it stays 0, which the string readers treat as an old movie,
		/// decoding with OldEncoding.
		/// </summary>
		public SwfTagReader(BitStream stream)
		{
			this.stream = stream;
			// 80 bytes covers the fixed-size reads in this class, the largest of which is the
			// 80-byte color matrix.
			buffer = new byte[80]; // 80
			// The style readers get a back-reference to this reader so they can read through it.
			this.styleReader.TagReader = this;
			this.morphStyleReader.TagReader = this;
		}

		/// <summary>
		/// Reads the clip event handlers of a placed object: a reserved 2-byte field, the combined
		/// event flags, and then records that each begin with their own event flags, ending at a
		/// zero flags value. The flags are 16 bits wide for version 5 and below and 32 bits
		/// otherwise. Each record's action list is stored once and shared by reference in the slot
		/// of every event bit it has set.
		/// </summary>
		String ReadClipActions(ref SwfClipEventActions actions)
		{
			int i; uint actionConditions;
			if (version <= 5)
			{
				// These are the reserved field, the combined flags and the first record's flags, 2
				// bytes each; the flags at offset 4 drive the loop below.
				if (stream.Read(buffer, 0, 6) != 6) // 2 + 4
					return InvalidTag;
				actions.EventFlags.RawUInt16 = BitStream.ToUInt16(buffer, 2);
				actionConditions = BitStream.ToUInt16(buffer, 4);
			}
			else
			{
				if (stream.Read(buffer, 0, 10) != 10) // 2 + 4 + 4
					return InvalidTag;
				actions.EventFlags.RawUInt32 = BitStream.ToUInt32(buffer, 2);
				actionConditions = BitStream.ToUInt32(buffer, 6);
			}

			// There is one list per event bit, 0 through 18; a slot with no handler stays null.
			List<SwfEventAction>[] eventActions = new List<SwfEventAction>[19];

			// Zero flags for the first record means there are no handlers, and EventActions
			// receives an array of all-null slots.
			if (actionConditions != 0)
			{
				SwfActionReader actionReader = new SwfActionReader(this);
				do
				{
					uint byteCount = 0;
					// This is the declared size of the rest of the record, including the key-code
					// byte when one is present.
					if (!ReadUInt32(ref byteCount)) // 4
						return InvalidTag;

					SwfEventAction action = new SwfEventAction();
					// Bit 17 marks a key-press handler. It puts one key-code byte before the
					// actions, so the action reader's count starts at 1 to stay comparable with
					// byteCount.
					if ((actionConditions & 131072u) == 0) // key press
						actionReader.ByteCount = 0;
					else
					{
						if (stream.Read(buffer, 0, 1) != 1)
							return InvalidTag;
						action.KeyCode = (SwfKeyCode)buffer[0];
						actionReader.ByteCount = 1;
					}

					if (actionReader.ReadActionArray(ref action.Actions) is string s)
						return s;

					// The action reader counts the bytes it consumed. Consuming more than declared
					// is an error; consuming fewer leaves unused bytes, which are skipped so the
					// next flags field is read from the right place. Example: byteCount 20, with
					// the key byte plus 15 action bytes giving a count of 16, so 4 bytes are
					// skipped.
					if (actionReader.ByteCount != byteCount)
					{
						if (actionReader.ByteCount > byteCount)
							return InvalidCode;
						if (!stream.Skip(ref buffer, byteCount - actionReader.ByteCount))
							return InvalidTag;
					}

					action.Actions.TrimExcess();
					// A record whose flags have several bits set is added to each matching slot.
					// For example, flags 0x5 put the same SwfEventAction into slots 0 and 2.
					for (i = 0; i < 19; ++i)
					{
						if ((actionConditions & 1 << i) != 0)
						{
							if (eventActions[i] == null)
								eventActions[i] = new List<SwfEventAction>(1);
							eventActions[i].Add(action);
						}
					}

					// These are the next record's flags, in the same width as before; zero ends
					// the list.
					if (version <= 5)
					{
						if (stream.Read(buffer, 0, 2) != 2)
							return InvalidTag;
						actionConditions = BitStream.ToUInt16(buffer, 0);
					}
					else if (!ReadUInt32(ref actionConditions))
						return InvalidTag;
				} while (actionConditions != 0);

				for (i = 0; i < 19; ++i)
				{
					if (eventActions[i] != null)
						eventActions[i].TrimExcess();
				}
			}

			actions.EventActions = eventActions;
			return null;
		}

		#region Static Readers

		/// <summary>
		/// The action reader decides where the action list ends. Any remainder of the body that it
		/// did not read is skipped afterwards by ReadTag.
		/// </summary>
		static String ReadDoAction(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfActionReader actionReader = new SwfActionReader(reader);
			SwfDoActionTag tag = new SwfDoActionTag();
			if (actionReader.ReadActionArray(ref tag.Actions) is string s)
				return s;

			tag.Actions.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The leading character id is resolved to a sprite definition. Tag.Character is null when
		/// the id is unknown or names something other than a sprite.
		/// </summary>
		static String ReadDoInitAction(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			ushort characterId = 0;
			if (!reader.ReadUInt16(ref characterId)) // 2
				return InvalidTag;

			SwfDoInitActionTag tag = new SwfDoInitActionTag();
			tag.Character = reader.mapDefinition(characterId) as SwfDefineSpriteTag;

			SwfActionReader actionReader = new SwfActionReader(reader);
			if (actionReader.ReadActionArray(ref tag.Actions) is string s)
				return s;

			tag.Actions.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Layout: a character id, then button records that each start with a nonzero flags byte,
		/// and a zero byte that ends the records, followed by the button's action list.
		/// </summary>
		static String ReadDefineButton(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 3) != 3)
				return InvalidTag;

			SwfDefineButtonTag tag = new SwfDefineButtonTag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			List<SwfButtonRecord> records = new List<SwfButtonRecord>();
			// When the first flags byte is already zero there are no records, and Records is an
			// empty list.
			if (buf[2] != 0)
			{
				byte flags = buf[2];
				do
				{
					SwfButtonRecord record = new SwfButtonRecord();
					record.RecordFlags.RawByte = flags;
					if (s.Read(buf, 0, 4) != 4) // 2 + 2
						return InvalidTag;
					record.Character = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfVisualTag;
					record.Depth = BitStream.ToUInt16(buf, 2);
					if (!reader.ReadSwfMatrix(ref record.Matrix))
						return InvalidTag;
					records.Add(record);
					// This is the flags byte of the next record, or the terminating zero.
					if (!s.ReadByte(buf, ref flags))
						return InvalidTag;
				} while (flags != 0);
				records.TrimExcess();
			}

			tag.Records = records;
			SwfActionReader actionReader = new SwfActionReader(reader);
			if (actionReader.ReadActionArray(ref tag.Actions) is string s2)
				return s2;
			tag.Actions.TrimExcess();
			tag.Movie = reader.movie;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The transform is always read, so the stream stays aligned even when the button id is
		/// unknown. Only the first transform seen for a button is attached to it; later ones are
		/// returned as tags but not attached.
		/// </summary>
		static String ReadDefineButtonColorTransform(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 2) != 2) // 2
				return InvalidTag;
			SwfDefineButtonTag tag = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfDefineButtonTag;

			SwfDefineButtonTag.ButtonColorTransformTag transform = new SwfDefineButtonTag.ButtonColorTransformTag();
			if (!reader.ReadSwfRgbTransform(ref transform.ColorTransform))
				return InvalidTag;
			if (tag != null && tag.ColorTransform == null)
				tag.ColorTransform = transform;
			outTag = transform;
			return null;
		}

		/// <summary>
		/// Parses the records like DefineButton, adding color transforms, filters and blend modes.
		/// An action offset then locates a chain of conditional action records, each of which
		/// carries the offset of the next. Byte counts are kept throughout, so gaps before the
		/// offsets can be skipped and overruns detected.
		/// </summary>
		static String ReadDefineButton2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			// These 6 bytes are the character id, the flags byte, the 16-bit action offset and the
			// first record's flags byte.
			if (s.Read(buf, 0, 6) != 6) // 3 + 2 + 1
				return InvalidTag;

			SwfDefineButton2Tag tag = new SwfDefineButton2Tag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			tag.ButtonFlags.RawByte = buf[2];
			// The offset is counted from the start of its own 2-byte field, and 0 means there are
			// no actions. A value of 1 would point inside the field itself, so it is rejected.
			ushort eventOffset = BitStream.ToUInt16(buf, 3);
			if (eventOffset == 1)
				return InvalidCode;

			List<SwfButton2Record> records = new List<SwfButton2Record>();
			// byteCount counts the bytes after the offset field, starting with the first flags
			// byte already read, so it can be compared with eventOffset - 2.
			int byteCount = 1;
			if (buf[5] != 0)
			{
				byte flags = buf[5];
				do
				{
					SwfButton2Record record = new SwfButton2Record();
					record.RecordFlags.RawByte = flags;
					if (s.Read(buf, 0, 4) != 4) // 2 + 2
						return InvalidTag;
					byteCount += 4;
					record.Character = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfVisualTag;
					record.Depth = BitStream.ToUInt16(buf, 2);
					// The matrix and transform readers add the bytes they consumed, counting a
					// partly used byte as whole.
					if (!reader.ReadSwfMatrix(ref record.Matrix, ref byteCount))
						return InvalidTag;
					if (!reader.ReadSwfRgbaTransform(ref record.ColorTransform, ref byteCount))
						return InvalidTag;
					// Filters and blend mode are present only when the record flags say so, and
					// their bytes are counted too.
					if (record.RecordFlags.HasFilters && reader.ReadFilters(ref record.Filters, ref byteCount) is string e2)
						return e2;
					if (record.RecordFlags.HasBlendMode)
					{
						if (s.Read(buf, 0, 1) != 1)
							return InvalidTag;
						++byteCount;
						record.BlendMode = (SwfBlendMode)buf[0];
					}
					records.Add(record);
					if (!s.ReadByte(buf, ref flags))
						return InvalidTag;
					// This count covers the flags byte just read, which is either the next
					// record's flags or the terminating zero.
					++byteCount;
				} while (flags != 0);
				records.TrimExcess();
				// Records are sorted by ascending depth. Subtracting two ushort depths in int
				// arithmetic cannot overflow.
				records.Sort(delegate(SwfButton2Record x, SwfButton2Record y) { return x.Depth - y.Depth; });
			}
			tag.Records = records;
			// Example: a single record with 4 id/depth bytes, a 1-byte matrix and a 1-byte
			// transform gives 1 + 6 + 1 = 8, which matches an offset of 10 after subtracting 2.
			if (eventOffset >= 2)
			{
				byte[] data = buf;
				eventOffset -= 2;
				if (byteCount != eventOffset)
				{
					if (byteCount > eventOffset)
						return InvalidCode;
					// Skip may replace reader.buffer, so data is taken from the field again
					// afterwards instead of reusing the old array.
					data = null;
					if (!s.Skip(ref reader.buffer, (uint)(eventOffset - byteCount)))
						return InvalidTag;
					data = reader.buffer;
				}

				// This is the offset from the first action record to the next one; zero marks the
				// last record.
				if (!s.ReadUInt16(data, ref eventOffset)) // (~)2
					return InvalidTag;
				// Slots 0 to 9, filled from the conditions' flag bits, with slot 9 also collecting
				// key-code handlers.
				List<SwfEventAction>[] eventActions = new List<SwfEventAction>[10];
				SwfButtonEventFlags conditions = new SwfButtonEventFlags();
				SwfActionReader actionReader = new SwfActionReader(reader);
				while (true)
				{
					if (s.Read(data, 0, 2) != 2) // ~2
						return InvalidTag;
					conditions.RawUInt16 = BitStream.ToUInt16(data, 0);
					SwfEventAction action = new SwfEventAction();
					action.KeyCode = conditions.KeyCode;
					// The count starts at 4 because the offset to the next record is measured from
					// this record's start, which includes its 2-byte offset and 2-byte conditions.
					actionReader.ByteCount = 4;
					if (actionReader.ReadActionArray(ref action.Actions) is string s2)
						return s2;
					action.Actions.TrimExcess();
					ushort cs = conditions.NonKeyPressEventTypeFlags;
					for (int i = 0; i < 10; ++i)
					{
						if ((cs & (1 << i)) != 0)
						{
							if (eventActions[i] == null)
								eventActions[i] = new List<SwfEventAction>(1);
							eventActions[i].Add(action);
						}
					}
					// An action with a key code is also added to slot 9, alongside any slot its
					// flag bits selected.
					if (action.KeyCode != 0)
					{
						int i = 9;
						if (eventActions[i] == null)
							eventActions[i] = new List<SwfEventAction>(1);
						eventActions[i].Add(action);
					}
					// After the last record, anything remaining in the body is left for ReadTag to
					// skip.
					if (eventOffset == 0)
						break;
					// As with the records, a shorter parse is padded by skipping up to the next
					// record, and a longer one is an error.
					if (actionReader.ByteCount != eventOffset)
					{
						if (actionReader.ByteCount > eventOffset)
							return InvalidCode;
						data = null;
						if (!s.Skip(ref reader.buffer, eventOffset - actionReader.ByteCount))
							return InvalidTag;
						data = reader.buffer;
					}
					if (!s.ReadUInt16(data, ref eventOffset)) // (~)2
						return InvalidTag;
				}

				for (int i = 0; i < 10; ++i)
				{
					if (eventActions[i] != null)
						eventActions[i].TrimExcess();
				}
				tag.EventActions = eventActions;
			}
			tag.Movie = reader.movie;
			outTag = tag;
			return null;
		}

		#region Conversion

		/// <summary>Converts little-endian ARGB bytes at the array offset to a standard ARGB value.</summary>
		/// <remarks>Note that A/alpha component is assigned as byte.MaxValue.</remarks>
		public static Argb ToRgb(byte[] buffer, int offset) // offset = 3 x index
		{
			// Passes the three bytes in stream order after a fully opaque alpha; for example,
			// bytes 10, 20, 30 give alpha 255 followed by 10, 20 and 30.
			return Argb.FromArgb(byte.MaxValue, buffer[offset], buffer[offset + 1], buffer[offset + 2]);
		}

		/// <summary>Converts little-endian RGBA bytes at the array offset to a standard ARGB value.</summary>
		public static Argb ToRgba(byte[] buffer, int offset) // offset = 4 x index
		{
			// The alpha comes from the fourth byte, so in the stream it follows the three color
			// bytes.
			return Argb.FromArgb(buffer[offset + 3], buffer[offset], buffer[offset + 1], buffer[offset + 2]);
		}

		#endregion

		/// <summary>Reads 16-bit unsigned integer from the underlying stream using the reading buffer.</summary>
		public bool ReadUInt16FromByte(ref ushort outV)
		{
			// The single byte is widened, so the high byte of outV is zero.
			if (stream.Read(buffer, 0, 1) != 1)
				return false;
			outV = buffer[0];
			return true;
		}

		/// <summary>Reads 8-bit or 16-bit unsigned integer from the underlying stream using the reading buffer. The actual value is determined by the values read from the stream.</summary>
		/// <param name="outByteCount">Incremented by 1 if outV is set to the value read from the stream as byte, 3 if outV is set to the value read from the stream as ushort.</param>
		public bool ReadConditionalCountUInt16(ref ushort outV, ref uint outByteCount)
		{
			// A byte of 255 is an escape that means a 16-bit value follows. For example, byte 5
			// yields 5 and adds 1 to the count, while 255 followed by a 16-bit 300 yields 300 and
			// adds 3.
			byte v = 0;
			if (!this.ReadByte(ref v))
				return false;
			if (v != 255)
			{
				outV = v;
				++outByteCount;
				return true;
			}
			if (!this.ReadUInt16(ref outV))
				return false;
			outByteCount += 3;
			return true;
		}

		/// <summary>Reads 8-bit unsigned integer from the underlying stream using the reading buffer.</summary>
		public bool ReadByte(ref byte outV) { return stream.ReadByte(buffer, ref outV); }
		/// <summary>Reads 16-bit signed integer from the underlying stream using the reading buffer.</summary>
		public bool ReadInt16(ref short outV) { return stream.ReadInt16(buffer, ref outV); }
		/// <summary>Reads 16-bit unsigned integer from the underlying stream using the reading buffer.</summary>
		public bool ReadUInt16(ref ushort outV) { return stream.ReadUInt16(buffer, ref outV); }
		/// <summary>Reads 32-bit signed integer from the underlying stream using the reading buffer.</summary>
		public bool ReadInt32(ref int outV) { return stream.ReadInt32(buffer, ref outV); }
		/// <summary>Reads 32-bit unsigned integer from the underlying stream using the reading buffer.</summary>
		public bool ReadUInt32(ref uint outV) { return stream.ReadUInt32(buffer, ref outV); }
		/// <summary>Reads single-precision floating-point number from the underlying stream using the reading buffer.</summary>
		public bool ReadSingle(ref float outV) { return stream.ReadSingle(buffer, ref outV); }
		/// <summary>Reads double-precision floating-point number from the underlying stream using the reading buffer.</summary>
		public bool ReadDouble(ref double outV) { return stream.ReadDouble(buffer, ref outV); }

		/// <summary>Reads an unmultiplied ARGB triplet without packing from the underlying stream using the reading buffer.</summary>
		public bool ReadRgb(ref Argb outV)
		{
			if (stream.Read(buffer, 0, 3) != 3) // 3
				return false;
			outV = ToRgb(buffer, 0);
			return true;
		}

		/// <summary>Reads an ARGB quartet without packing from the underlying stream using the reading buffer.</summary>
		public bool ReadRgba(ref Argb outV)
		{
			if (stream.Read(buffer, 0, 4) != 4) // 4
				return false;
			outV = ToRgba(buffer, 0);
			return true;
		}

		/// <summary>Reads 32-bit unmultiplied ARGB triplets without packing from the underlying stream using the reading buffer.</summary>
		public bool ReadRgbArray(ref Argb[] outV, int count)
		{
			// The array is filled first, so outV is assigned only on success and keeps the
			// caller's value when the read fails.
			Argb[] array = new Argb[count];
			if (!ReadRgbArray(array, 0, count))
				return false;
			outV = array;
			return true;
		}

		/// <summary>Reads 32-bit unmultiplied ARGB triplets without packing from the underlying stream using the reading buffer.</summary>
		/// <param name="outV">The array to store the decoded colors.</param>
		/// <param name="index">The offset of the first color to be read.</param>
		/// <param name="count">The number of colors to be read. The recommended maximum count per call is 2730.</param>
		public bool ReadRgbArray(Argb[] outV, int index, int count)
		{
			// 2730 x 3 = 8190 <= 8192
			ushort bufferSize = count >= 2730 ? (ushort)2730 : (ushort)count;
			int fillSize = 3 * bufferSize;
			// A larger buffer replaces the shared field.
			if (buffer.Length < fillSize)
				buffer = new byte[fillSize];
			int j = index;
			int end = index + count;
			while (true)
			{
				if (stream.Read(buffer, 0, fillSize) != fillSize) // 3 * bufferSize
					return false;
				for (int i = 0; i < fillSize; i += 3)
				{
					outV[j] = ToRgb(buffer, i);
					++j;
				}
				if (j >= end)
					break;
				// Colors are read in chunks of at most 2730. Example: 3000 colors read 2730 (8190
				// bytes), and then the last chunk shrinks to 270 (810 bytes). A count of 0 reads
				// nothing and exits on the first pass.
				if (bufferSize > end - j)
				{
					bufferSize = (ushort)(end - j);
					fillSize = 3 * bufferSize;
				}
			}
			return true;
		}

		/// <summary>Reads 32-bit unmultiplied ARGB quartets without packing from the underlying stream using the reading buffer.</summary>
		public bool ReadRgbaArray(ref Argb[] outV, int count)
		{
			// As with the RGB variant, outV is assigned only after a complete read.
			Argb[] array = new Argb[count];
			if (!ReadRgbaArray(array, 0, count))
				return false;
			outV = array;
			return true;
		}

		/// <summary>Reads 32-bit unmultiplied ARGB quartets without packing from the underlying stream using the reading buffer.</summary>
		/// <param name="outV">The array to store the decoded colors.</param>
		/// <param name="index">The offset of the first color to be read.</param>
		/// <param name="count">The number of colors to be read. The recommended maximum count per call is 2048.</param>
		public bool ReadRgbaArray(Argb[] outV, int index, int count)
		{
			// 2048 x 4 = 8192 <= 8192
			ushort bufferSize = count >= 2048 ? (ushort)2048 : (ushort)count;
			int fillSize = 4 * bufferSize;
			if (buffer.Length < fillSize)
				buffer = new byte[fillSize];
			int j = index;
			int end = index + count;
			while (true)
			{
				if (stream.Read(buffer, 0, fillSize) != fillSize) // 4 * bufferSize
					return false;
				for (int i = 0; i < fillSize; i += 4)
				{
					outV[j] = ToRgba(buffer, i);
					++j;
				}
				if (j >= end)
					break;
				// Chunks hold at most 2048 colors. Example: 5000 colors read 2048, 2048 and then
				// 904.
				if (bufferSize > end - j)
				{
					bufferSize = (ushort)(end - j);
					fillSize = 4 * bufferSize;
				}
			}
			return true;
		}

		/// <summary>Reads a string with the specified byte size from the underlying stream using the reading buffer.<p/>A trailing null character is trimmed.</summary>
		public bool ReadFixedString(ref string outV, int byteCount)
		{
			// When charBuffer does not exist yet, at most 8192 bytes are taken per read;
			// afterwards the cap can rise to the smaller of the two buffer lengths. A string that
			// fits within the cap is read in one pass.
			int toFill = Math.Min(byteCount, (charBuffer == null) ? 8192 : Math.Max(8192, Math.Min(buffer.Length, charBuffer.Length)));
			if (buffer.Length < toFill)
				buffer = new byte[toFill];
			// Movies of version 5 and below use OldEncoding; later ones use UTF-8.
			Encoding texti = (version <= 5) ? OldEncoding : Encoding.UTF8;
			if (toFill >= byteCount)
			{
				if (stream.Read(buffer, 0, toFill) != toFill)
					return false;
				outV = texti.GetString(buffer, 0, toFill);
				// Only one trailing zero character is removed; zeros inside the string are kept.
				if (outV.Length > 0 && outV[outV.Length - 1] == 0)
					outV = outV.Substring(0, outV.Length - 1);
				return true;
			}
			if (charBuffer == null || charBuffer.Length < toFill)
				charBuffer = new char[toFill];
			// A Decoder carries an incomplete multi-byte sequence from one chunk to the next, so a
			// character split across two reads is decoded once and correctly.
			Decoder decoder = texti.GetDecoder();
			var ret = new StringBuilder();
			while (true)
			{
				if (stream.Read(buffer, 0, toFill) != toFill)
					return false;
				int c = decoder.GetCharCount(buffer, 0, toFill);
				if (charBuffer.Length < c)
					charBuffer = new char[c];
				c = decoder.GetChars(buffer, 0, toFill, charBuffer, 0);
				ret.Append(charBuffer, 0, c);
				// Example: 20000 bytes with chunks of 8192 read 8192, 8192, and then 3616 once the
				// remaining count drops below the chunk size.
				if (byteCount <= toFill)
					break;
				byteCount -= toFill;
				if (byteCount < toFill)
					toFill = byteCount;
			}
			if (ret.Length > 0 && ret[ret.Length - 1] == 0)
				outV = ret.ToString(0, ret.Length - 1);
			else
				outV = ret.ToString();
			return true;
		}

		/// <summary>Reads a null-terminated string from the underlying stream using the reading buffer.</summary>
		public bool ReadString(ref string outV)
		{
			// The byte count is discarded.
			int codeByteCount = 0;
			return ReadString(ref outV, ref codeByteCount);
		}

		/// <summary>Reads a null-terminated string from the underlying stream using the reading buffer. The total number of bytes read is added to the given output variable.</summary>
		public bool ReadString(ref string outV, ref int outByteCount)
		{
			// If not enough, read as much as possible, store to the string builder, and continue read and append.
			if (stream.Read(buffer, 0, 1) != 1)
				return false;
			// This first increment effectively accounts for the terminator. Example: "AB" then
			// zero adds 1 here and 2 at the decode step, 3 in all, which matches the 3 bytes read.
			// A leading zero byte yields an empty string and a count of 1.
			++outByteCount;
			if (buffer[0] == 0)
			{
				outV = String.Empty;
				return true;
			}
			// toFill only sizes charBuffer; bytes collect across the whole buffer, which may be
			// longer than 8192.
			int toFill = Math.Min(8192, buffer.Length), index = 1, charNum;
			if (charBuffer == null || charBuffer.Length < toFill)
				charBuffer = new char[toFill];
			Decoder decoder = ((version <= 5) ? OldEncoding : Encoding.UTF8).GetDecoder();
			var ret = new StringBuilder();
			while (true)
			{
				if (stream.Read(buffer, index, 1) != 1)
					return false;
				// Reading stops at the terminator, which stays out of the decoded range because
				// index is not advanced past it, or when the buffer is full.
				if (buffer[index] != 0 && ++index < buffer.Length)
					continue;
				charNum = decoder.GetCharCount(buffer, 0, index);
				if (charBuffer.Length < charNum)
					charBuffer = new char[charNum];
				charNum = decoder.GetChars(buffer, 0, index, charBuffer, 0);
				ret.Append(charBuffer, 0, charNum);
				outByteCount += index;
				// A full buffer is decoded and reading restarts at index 0, so strings longer than
				// the buffer are appended chunk by chunk.
				if (index < buffer.Length)
					break;
				index = 0;
			}
			outV = ret.ToString();
			return true;
		}

		public bool ReadSwfRectangle(ref RectI outV)
		{
			int byteCount = 0;
			return ReadSwfRectangle(ref outV, ref byteCount);
		}

		/// <summary>Reads a Shockwave Flash rectangle object from the underlying stream using the reading buffer. The total number of bytes read is added to the given output variable.</summary>
		public bool ReadSwfRectangle(ref RectI outV, ref int outByteCount)
		{
			if (stream.Read(buffer, 0, 1) != 1) // 1
				return false;
			// The first 5 bits give the width in bits of each of the four fields that follow.
			int bitFlag = BitStream.BitsToByte(buffer[0], 5);
			// A width of 0 yields an empty rectangle and consumes only this one byte.
			if (bitFlag <= 0)
			{
				outV.X = outV.Width = outV.Y = outV.Height = 0;
				++outByteCount;
				return true;
			}
			// Example: with a width of 15, the record holds 5 + 60 = 65 bits, and nextByte = 64 /
			// 8 = 8, so 9 bytes in all. With a width of 1, 9 bits need 1 more byte.
			int nextByte = (5 + 4 * bitFlag + (-1)) / 8; // 1 + 4 * bitFlag / 8, minus 1 to account for one bit less in the first byte.
			if (stream.Read(buffer, 1, nextByte) != nextByte)
				return false;
			int offset = 5;
			outV.X = BitStream.BitsToInt32(buffer, offset, bitFlag);
			offset += bitFlag;
			// The stream stores minimum and maximum coordinates, which become a position and a
			// size. Example: xmin 100 and xmax 300 give X 100 and Width 200.
			outV.Width = BitStream.BitsToInt32(buffer, offset, bitFlag) - outV.X;
			offset += bitFlag;
			outV.Y = BitStream.BitsToInt32(buffer, offset, bitFlag);
			outV.Height = BitStream.BitsToInt32(buffer, offset + bitFlag, bitFlag) - outV.Y;
			outByteCount += (1 + nextByte);
			return true;
		}

		public bool ReadSwfMatrix(ref SwfMatrix outV)
		{
			int byteCount = 0;
			return ReadSwfMatrix(ref outV, ref byteCount);
		}

		/// <summary>
		/// This adapter converts the signed byte count for callers that count in uint.
		/// </summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref uint outByteCount)
		{
			int byteCount = 0;
			if (!ReadSwfMatrix(ref outV, ref byteCount))
				return false;
			outByteCount += (uint)byteCount;
			return true;
		}

		/// <summary>Reads a Shockwave Flash matrix object from the underlying stream using the reading buffer. The total number of whole bytes read from the stream is added to the given output variable even for partially read bytes.</summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref int outByteCount)
		{
			// offset is the bit position in the buffer, and index is the number of bytes loaded so
			// far. ReadBits loads more bytes until the buffer covers the requested bit, so a field
			// spanning byte boundaries reads correctly.
			if (stream.Read(buffer, 0, 1) != 1) // 1
				return false;
			int offset = 1, index = 1; // index for total number of bytes for ReadBits
			// Without scale, the scale factors are one, and the rotate flag and its 5-bit width
			// (or the translate width) still fall inside this first byte.
			if (!BitStream.BitToBool(buffer[0]))
			{
				outV.ScaleX.SetToOne();
				outV.ScaleY.SetToOne();
			}
			else
			{
				int nbitsI = (int)BitStream.BitsToUInt32(buffer, offset, 5);
				offset += 5;
				// The extra 6 bits preload the rotate flag plus the 5-bit width that follows it,
				// whether that is the rotate width or the translate width, so the reads below do
				// not pass the loaded bytes.
				if (!stream.ReadBits(buffer, ref index, offset + (nbitsI << 1) + 6)) // 1 + 5 + nbits * 2
					return false;
				outV.ScaleX.RawInt32 = BitStream.BitsToInt32(buffer, offset, nbitsI);
				offset += nbitsI;
				outV.ScaleY.RawInt32 = BitStream.BitsToInt32(buffer, offset, nbitsI);
				offset += nbitsI;
			}
			if (!BitStream.BitToBool(buffer, offset++))
			{
				outV.RotateSkew0.SetToZero();
				outV.RotateSkew1.SetToZero();
			}
			else
			{
				int nbitsR = (int)BitStream.BitsToUInt32(buffer, offset, 5);
				offset += 5;
				// The extra 5 bits preload the translate width field that follows.
				if (!stream.ReadBits(buffer, ref index, offset + (nbitsR << 1) + 5)) // 1 + 5 + nbits * 2
					return false;
				outV.RotateSkew0.RawInt32 = BitStream.BitsToInt32(buffer, offset, nbitsR);
				offset += nbitsR;
				outV.RotateSkew1.RawInt32 = BitStream.BitsToInt32(buffer, offset, nbitsR);
				offset += nbitsR;
			}
			int nbitsT = (int)BitStream.BitsToUInt32(buffer, offset, 5);
			offset += 5;
			if (!stream.ReadBits(buffer, ref index, offset + (nbitsT << 1))) // nbits * 2
				return false;
			outV.TranslateX = BitStream.BitsToInt32(buffer, offset, nbitsT);
			outV.TranslateY = BitStream.BitsToInt32(buffer, offset + nbitsT, nbitsT);
			// The count is in whole bytes, so a matrix ending partway through a byte counts that
			// byte as consumed.
			outByteCount += index;
			return true;
		}

		/// <summary>Reads a Shockwave Flash color transform object with red, green and blue values from the underlying stream using the reading buffer, and assigns to the given interface variable.</summary>
		public bool ReadSwfRgbTransform(ref ISwfColorTransform outV)
		{
			SwfRgbTransform transform = new SwfRgbTransform();
			if (!ReadSwfRgbTransform(ref transform))
				return false;
			outV = transform;
			return true;
		}

		/// <summary>Reads a Shockwave Flash color transform object with red, green and blue values from the underlying stream using the reading buffer.</summary>
		public bool ReadSwfRgbTransform(ref SwfRgbTransform outV)
		{
			// all byte-bit indices are zero-based
			if (stream.Read(buffer, 0, 1) != 1) // 1
				return false;
			// In the first byte, bit 0 flags the additive terms, bit 1 the multipliers, and bits 2
			// to 5 hold the field width, as BitStream numbers them. The fields start at bit 6.
			int nbits = BitStream.BitsToByte(buffer[0], 2, 4), offset, nextBit;
			bool hasTrans;
			bool hasMult;
			int indexer = 1;
			offset = 6;
			nextBit = offset;
			hasTrans = BitStream.BitToBool(buffer[0]);
			if (hasTrans)
				nextBit += (nbits << 1) + nbits; // nbits * 3
			else
			{
				outV.TranslateRed = 0;
				outV.TranslateGreen = 0;
				outV.TranslateBlue = 0;
			}
			hasMult = BitStream.BitToBool(buffer[0], 1);
			if (hasMult)
				nextBit += (nbits << 1) + nbits; // nbits * 3
			else
			{
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
			}
			// With neither flag set, the transform is the identity and occupies only this byte.
			if (nextBit <= offset)
				return true;
			// Example: a width of 9 with both flags gives 6 + 27 + 27 = 60 bits, that is, 8 bytes.
			if (!stream.ReadBits(buffer, ref indexer, nextBit)) // 6 + nbits * (3 x hasTrans + 3 x hasMul)
				return false;
			// The multipliers come before the additive terms in the stream, although the header
			// tests the additive flag first.
			if (hasMult)
			{
				outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
				offset += nbits;
				outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
				offset += nbits;
				outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
				offset += nbits;
			}
			if (!hasTrans)
				return true;
			outV.TranslateRed = (short)BitStream.BitsToInt32(buffer, offset, nbits);
			offset += nbits;
			outV.TranslateGreen = (short)BitStream.BitsToInt32(buffer, offset, nbits);
			outV.TranslateBlue = (short)BitStream.BitsToInt32(buffer, offset + nbits, nbits);
			return true;
		}

		/// <summary>Reads a Shockwave Flash color transform object with red, green, blue and alpha values from the underlying stream using the reading buffer, and assigns to the given interface variable.</summary>
		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV)
		{
			// The byte count is discarded.
			int byteCount = 0;
			SwfRgbaTransform transform = new SwfRgbaTransform();
			if (!ReadSwfRgbaTransform(ref transform, ref byteCount))
				return false;
			outV = transform;
			return true;
		}

		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV, ref int outByteCount)
		{
			SwfRgbaTransform transform = new SwfRgbaTransform();
			if (!ReadSwfRgbaTransform(ref transform, ref outByteCount))
				return false;
			outV = transform;
			return true;
		}

		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV)
		{
			int byteCount = 0;
			return ReadSwfRgbaTransform(ref outV, ref byteCount);
		}

		/// <summary>Reads a Shockwave Flash color transform object with red, green, blue and alpha values from the underlying stream using the reading buffer. The total number of whole bytes read from the stream is added to the given output variable even for partially read bytes.</summary>
		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV, ref int outByteCount)
		{
			// all byte-bit indices are zero-based
			if (stream.Read(buffer, 0, 1) != 1) // 1
				return false;
			// This is the same layout as the RGB transform, but each present group has four fields
			// including alpha.
			int nbits = BitStream.BitsToByte(buffer[0], 2, 4), offset, nextBit;
			bool hasTrans;
			bool hasMult;
			int indexer = 1;
			offset = 6;
			nextBit = offset;
			hasTrans = BitStream.BitToBool(buffer[0]);
			if (hasTrans)
				nextBit += (nbits << 2); // nbits * 4
			else
			{
				outV.TranslateRed = 0;
				outV.TranslateGreen = 0;
				outV.TranslateBlue = 0;
				outV.TranslateAlpha = 0;
			}
			hasMult = BitStream.BitToBool(buffer[0], 1);
			if (hasMult)
				nextBit += (nbits << 2); // nbits * 4
			else
			{
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
				outV.ScaleAlpha.SetToOne();
			}
			if (nextBit > offset)
			{
				if (!stream.ReadBits(buffer, ref indexer, nextBit)) // 6 + nbits * (4 x hasTrans + 4 x hasMul)
					return false;
				if (hasMult)
				{
					outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
					outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
					outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
					outV.ScaleAlpha.RawInt16 = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
				}
				if (hasTrans)
				{
					outV.TranslateRed = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
					outV.TranslateGreen = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					offset += nbits;
					outV.TranslateBlue = (short)BitStream.BitsToInt32(buffer, offset, nbits);
					outV.TranslateAlpha = (short)BitStream.BitsToInt32(buffer, offset + nbits, nbits);
				}
			}
			// Example: a width of 8 with both flags gives 6 + 64 = 70 bits, so 9 bytes are added;
			// with no flags, 1 byte is added.
			outByteCount += indexer;
			return true;
		}

		/// <summary>Reads a Shockwave Flash color matrix of twenty single-precision values from the underlying stream using the reading buffer.</summary>
		public bool ReadSwfColorMatrix(ref SwfColorMatrix outV)
		{
			// The stream holds twenty 4-byte floats. The first index varies fastest, so the first
			// five values fill Matrix00 through Matrix40.
			if (stream.Read(buffer, 0, 80) != 80) // 80
				return false;
			outV.Matrix00 = BitStream.ToSingle(buffer, 0);
			int index = 4;
			outV.Matrix10 = BitStream.ToSingle(buffer, index);
			outV.Matrix20 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix30 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix40 = BitStream.ToSingle(buffer, index += 4);

			outV.Matrix01 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix11 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix21 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix31 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix41 = BitStream.ToSingle(buffer, index += 4);

			outV.Matrix02 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix12 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix22 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix32 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix42 = BitStream.ToSingle(buffer, index += 4);

			outV.Matrix03 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix13 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix23 = BitStream.ToSingle(buffer, index += 4);
			outV.Matrix33 = BitStream.ToSingle(buffer, index += 4);
			// The final field is read at index + 4 without storing it, since no more fields
			// follow.
			outV.Matrix43 = BitStream.ToSingle(buffer, index + 4);
			return true;
		}

		/// <summary>Reads 16-bit signed integers from the underlying stream using the reading buffer.</summary>
		/// <param name="count">The number of integers to be read.</param>
		public bool ReadInt16Array(ref short[] outV, int count)
		{
			// As with the color readers, outV is replaced only after a complete read.
			short[] array = new short[count];
			if (!ReadInt16Array(array, 0, count))
				return false;
			outV = array;
			return true;
		}

		/// <summary>Reads 16-bit signed integers from the underlying stream using the reading buffer.</summary>
		/// <param name="outV">The array to store the decoded numbers.</param>
		/// <param name="index">The offset of the first number to be read.</param>
		/// <param name="count">The number of integers to be read. The recommended maximum count per call is 4096.</param>
		public bool ReadInt16Array(short[] outV, int index, int count)
		{
			// 4096 x 2 = 8192 <= 8192
			ushort bufferSize = count >= 4096 ? (ushort)4096 : (ushort)count;
			int fillSize = 2 * bufferSize;
			if (buffer.Length < fillSize)
				buffer = new byte[fillSize];
			int j = index;
			int end = index + count;
			while (true)
			{
				// Chunks hold at most 4096 values (8192 bytes), with the last chunk shrinking to
				// what remains.
				if (stream.Read(buffer, 0, fillSize) != fillSize) // 2 * bufferSize
					return false;
				for (int i = 0; i < fillSize; i += 2)
				{
					outV[j] = BitStream.ToInt16(buffer, i);
					++j;
				}
				if (j >= end)
					break;
				if (bufferSize > end - j)
				{
					bufferSize = (ushort)(end - j);
					fillSize = 2 * bufferSize;
				}
			}
			return true;
		}

		#region SWF code tables

		/// <summary>Reads "BYTE"s or "WORD"s from the underlying stream using the reading buffer.</summary>
		/// <param name="count">The number of elements to be read.</param>
		public bool ReadSwfCodeTable(ref char[] outV, int count, bool wideCode)
		{
			// As with the other array readers, outV is assigned only after a complete read.
			char[] array = new char[count];
			if (!ReadSwfCodeTable(array, 0, count, wideCode))
				return false;
			outV = array;
			return true;
		}

		/// <summary>Reads "BYTE"s or "WORD"s from the underlying stream using the reading buffer.</summary>
		/// <param name="outV">The array to store the decoded elements.</param>
		/// <param name="index">The offset of the first element to be read.</param>
		/// <param name="count">The number of elements to be read. The recommended maximum count per call is 4096 if wideCode is true and 8192 if false.</param>
		public bool ReadSwfCodeTable(char[] outV, int index, int count, bool wideCode)
		{
			ushort bufferSize;
			int j;
			// Wide tables take 2 bytes per entry and narrow tables 1; each value becomes a char
			// directly, without any text encoding.
			if (wideCode)
			{
				// 4096 x 2 = 8192 <= 8192
				bufferSize = count >= 4096 ? (ushort)4096 : (ushort)count;
				int fillSize = 2 * bufferSize;
				if (buffer.Length < fillSize)
					buffer = new byte[fillSize];
				j = index;
				int end = index + count;
				while (true)
				{
					if (stream.Read(buffer, 0, fillSize) != fillSize) // 2 * bufferSize
						return false;
					for (int i = 0; i < fillSize; i += 2)
					{
						outV[j] = (char)BitStream.ToUInt16(buffer, i);
						++j;
					}
					if (j >= end)
						break;
					if (bufferSize > end - j)
					{
						bufferSize = (ushort)(end - j);
						fillSize = 2 * bufferSize;
					}
				}
			}
			else
			{
				// 8192 x 1 = 8192 <= 8192
				bufferSize = count >= 8192 ? (ushort)8192 : (ushort)count;
				// Narrow entries use chunks of up to 8192 bytes, one entry per byte.
				if (buffer.Length < bufferSize)
					buffer = new byte[bufferSize];
				j = index;
				int end = index + count;
				while (true)
				{
					if (stream.Read(buffer, 0, bufferSize) != bufferSize)
						return false;
					for (int i = 0; i < bufferSize; ++i)
					{
						outV[j] = (char)buffer[i];
						++j;
					}
					if (j >= end)
						break;
					if (bufferSize > end - j)
						bufferSize = (ushort)(end - j);
				}
			}
			return true;
		}

		#endregion

		#region Parsers

		/// <summary>
		/// The body is a character id, a depth and a matrix, with an optional color transform after
		/// them.
		/// </summary>
		static String ReadPlaceObject(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			int readSize = 4; // 2 (character id) + 2 (depth)
			if (s.Read(buf, 0, readSize) != readSize)
				return InvalidTag;
			SwfPlaceObjectTag tag = new SwfPlaceObjectTag();
			tag.Character = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfVisualTag;
			tag.Depth = BitStream.ToUInt16(buf, 2);

			SwfMatrix matrix = new SwfMatrix();
			if (!reader.ReadSwfMatrix(ref matrix, ref readSize))
				return InvalidTag;
			tag.Matrix = matrix;

			// This tag has no flags, so the transform is present exactly when bytes remain after
			// the matrix. Example: a 10-byte body with a 5-byte matrix leaves 10 > 9, so the
			// transform is read.
			if (tagSize > readSize) // HasColorTransform
			{
				SwfRgbTransform transform = new SwfRgbTransform();
				if (!reader.ReadSwfRgbTransform(ref transform))
					return InvalidTag;
				tag.ColorTransform = transform;
			}
			outTag = tag;
			return null;
		}

		static String ReadPlaceObject2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 3) != 3) // 1 (flags) + 2 (depth)
				return InvalidTag;
			SwfPlaceObject2Tag tag = new SwfPlaceObject2Tag();
			tag.PlacementFlags.RawByte = buf[0];
			tag.Depth = BitStream.ToUInt16(buf, 1);
			// The body length is clamped at zero so that a short tag does not wrap the unsigned
			// subtraction.
			if (reader.ReadPlaceObjectBody(tag, tagSize <= 3 ? 0U : tagSize - 3) is string s2)
				return s2;
			if (tag.PlacementFlags.HasClipActions && reader.ReadClipActions(ref tag.ClipActions) is string s3)
				return s3;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The optional fields follow the stream order: class name, common body, filters, blend
		/// mode, cache flag, clip actions. Reordering these reads would misalign every field after
		/// the change.
		/// </summary>
		static String ReadPlaceObject3(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 4) != 4) // 2 (flags) + 2 (depth)
				return InvalidTag;
			SwfPlaceObject3Tag tag = new SwfPlaceObject3Tag();
			tag.PlacementFlags.RawUInt16 = BitStream.ToUInt16(buf, 0);
			tag.Depth = BitStream.ToUInt16(buf, 2);
			// A class name is read when its own flag is set, or when both the image and character
			// flags are set.
			if ((tag.PlacementFlags.HasClassName || (tag.PlacementFlags.HasImage && tag.PlacementFlags.HasCharacter)) &&
				!reader.ReadString(ref tag.ClassName))
				return InvalidTag;
			if (reader.ReadPlaceObjectBody(tag, tagSize <= 4 ? 0U : tagSize - 4) is string s2)
				return s2;
			if (tag.PlacementFlags.HasFilters && reader.ReadFilters(ref tag.Filters) is string s4)
				return s4;
			if (tag.PlacementFlags.HasBlendMode)
			{
				if (s.Read(buf, 0, 1) != 1)
					return InvalidTag;
				tag.BlendMode = (SwfBlendMode)buf[0];
			}
			if (tag.PlacementFlags.HasCacheAsBitmap && !reader.ReadByte(ref tag.CacheAsBitmap))
				return InvalidTag;
			if (tag.PlacementFlags.HasClipActions && reader.ReadClipActions(ref tag.ClipActions) is string s3)
				return s3;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Each optional field is read only when its placement flag is set, in this fixed stream
		/// order. A character id is resolved through mapDefinition.
		/// </summary>
		String ReadPlaceObjectBody(SwfPlaceObject2BaseTag tag, uint bodyLength)
		{
			if (tag.PlacementFlags.HasCharacter)
			{
				ushort characterId = 0;
				if (!ReadUInt16(ref characterId))
					return InvalidTag;
				tag.Character = mapDefinition(characterId) as SwfVisualTag;
			}
			if (tag.PlacementFlags.HasMatrix)
			{
				SwfMatrix matrix = new SwfMatrix();
				if (!ReadSwfMatrix(ref matrix))
					return InvalidTag;
				tag.Matrix = matrix;
			}
			if (tag.PlacementFlags.HasColorTransform && !ReadSwfRgbaTransform(ref tag.ColorTransform))
				return InvalidTag;
			if (tag.PlacementFlags.HasRatio && !ReadUInt16(ref tag.Ratio))
				return InvalidTag;
			if (tag.PlacementFlags.HasName && !ReadString(ref tag.Name))
				return InvalidTag;
			if (tag.PlacementFlags.HasClipDepth && !ReadUInt16(ref tag.ClipDepth))
				return InvalidTag;
			return null;
		}

		/// <summary>Reads filters with a zero byte offset.</summary>
		String ReadFilters(ref ISwfFilter[] filters)
		{
			int byteCount = 0;
			return ReadFilters(ref filters, ref byteCount);
		}

		/// <summary>Reads filters while keeping track of the number of bytes read.</summary>
		String ReadFilters(ref ISwfFilter[] filters, ref int byteCount)
		{
			// Reads a count byte and then that many filters, each a type byte followed by a
			// payload whose size depends on the type. byteCount grows by 1 for the count, plus 1
			// for each type byte and its payload.
			byte count = 0;
			if (!ReadByte(ref count))
				return InvalidTag;
			++byteCount;
			filters = new ISwfFilter[count];
			for (uint i = 0; i < count; ++i)
			{
				if (stream.Read(buffer, 0, 1) != 1)
					return InvalidTag;
				switch ((SwfFilterType)buffer[0])
				{
					case SwfFilterType.DropShadow:
						// The 23 payload bytes plus the type byte give the 24 added below.
						if (stream.Read(buffer, 0, 23) != 23) // 4 + 16 + 2 + 1
							return InvalidTag;
						SwfDropShadowFilter dropShadow = new SwfDropShadowFilter();
						dropShadow.Color = ToRgba(buffer, 0);
						dropShadow.BlurX.RawInt32 = BitStream.ToInt32(buffer, 4);
						dropShadow.BlurY.RawInt32 = BitStream.ToInt32(buffer, 8);
						dropShadow.Angle.RawInt32 = BitStream.ToInt32(buffer, 12);
						dropShadow.Distance.RawInt32 = BitStream.ToInt32(buffer, 16);
						dropShadow.Strength.RawInt16 = BitStream.ToInt16(buffer, 20);
						dropShadow.FilterFlags.RawByte = buffer[22];
						filters[i] = dropShadow;
						byteCount += 24;
						break;
					case SwfFilterType.Blur:
						if (stream.Read(buffer, 0, 9) != 9) // 8 + 1
							return InvalidTag;
						SwfBlurFilter blur = new SwfBlurFilter();
						blur.BlurX.RawInt32 = BitStream.ToInt32(buffer, 0);
						blur.BlurY.RawInt32 = BitStream.ToInt32(buffer, 4);
						blur.FilterFlags.RawByte = buffer[8];
						filters[i] = blur;
						byteCount += 10;
						break;
					case SwfFilterType.Glow:
						if (stream.Read(buffer, 0, 15) != 15) // 4 + 8 + 2 + 1
							return InvalidTag;
						SwfGlowFilter glow = new SwfGlowFilter();
						glow.Color = ToRgba(buffer, 0);
						glow.BlurX.RawInt32 = BitStream.ToInt32(buffer, 4);
						glow.BlurY.RawInt32 = BitStream.ToInt32(buffer, 8);
						glow.Strength.RawInt16 = BitStream.ToInt16(buffer, 12);
						glow.FilterFlags.RawByte = buffer[14];
						filters[i] = glow;
						byteCount += 16;
						break;
					case SwfFilterType.Bevel:
						if (stream.Read(buffer, 0, 27) != 27) // 8 + 16 + 2 + 1
							return InvalidTag;
						SwfBevelFilter bevel = new SwfBevelFilter();
						bevel.ShadowColor = ToRgba(buffer, 0);
						bevel.HighlightColor = ToRgba(buffer, 4);
						bevel.BlurX.RawInt32 = BitStream.ToInt32(buffer, 8);
						bevel.BlurY.RawInt32 = BitStream.ToInt32(buffer, 12);
						bevel.Angle.RawInt32 = BitStream.ToInt32(buffer, 16);
						bevel.Distance.RawInt32 = BitStream.ToInt32(buffer, 20);
						bevel.Strength.RawInt16 = BitStream.ToInt16(buffer, 24);
						bevel.FilterFlags.RawByte = buffer[26];
						filters[i] = bevel;
						byteCount += 28;
						break;
					case SwfFilterType.GradientGlow:
						// ReadGradientFilter counts the gradient's own count byte and body, and
						// the increment below adds the type byte.
						SwfGradientGlowFilter gGlow = new SwfGradientGlowFilter();
						if (!ReadGradientFilter(gGlow, ref byteCount))
							return InvalidTag;
						filters[i] = gGlow;
						++byteCount;
						break;
					// Example: a 3x3 kernel gives colorOffset 36 and fillBytes 41 (kernel, 4 color
					// bytes, 1 flags byte), so 1 + 10 + 41 = 52 bytes are counted.
					case SwfFilterType.Convolution:
						if (stream.Read(buffer, 0, 10) != 10) // 1 + 1 + 4 + 4
							return InvalidTag;
						byte width = buffer[0], height = buffer[1];
						SwfConvolutionFilter convolution = new SwfConvolutionFilter();
						convolution.Divisor = BitStream.ToSingle(buffer, 2);
						convolution.Bias = BitStream.ToSingle(buffer, 6);
						int colorOffset = 4 * height * width, fillBytes = colorOffset + 5;
						if (buffer.Length < fillBytes)
							buffer = new byte[fillBytes];
						if (stream.Read(buffer, 0, fillBytes) != fillBytes) // 4 x height x width + 5
							return InvalidTag;
						float[,] matrix = new float[width, height];
						// The stream stores height rows of width values each, so matrix[r, c] is
						// taken from column r of row c.
						for (int r = 0; r < width; ++r)
						{
							for (int c = 0; c < height; ++c)
								matrix[r, c] = BitStream.ToSingle(buffer, 4 * (r + width * c));
						}
						convolution.Matrix = matrix;
						convolution.Color = ToRgba(buffer, colorOffset);
						convolution.FilterFlags.RawByte = buffer[colorOffset + 4];
						filters[i] = convolution;
						byteCount += 11 + fillBytes;
						break;
					case SwfFilterType.ColorMatrix:
						SwfColorMatrixFilter cMatrix = new SwfColorMatrixFilter();
						if (!ReadSwfColorMatrix(ref cMatrix.ColorMatrix))
							return InvalidTag;
						filters[i] = cMatrix;
						// This is one type byte plus the 80-byte color matrix.
						byteCount += 81;
						break;
					case SwfFilterType.GradientBevel:
						SwfGradientBevelFilter gBevel = new SwfGradientBevelFilter();
						if (!ReadGradientFilter(gBevel, ref byteCount))
							return InvalidTag;
						filters[i] = gBevel;
						++byteCount;
						break;
					// The size of an unknown filter cannot be known, so parsing cannot continue
					// past it.
					default:
						return InvalidCode;
				}
			}
			return null;
		}

		/// <summary>
		/// All colors come first, then all ratios, then 19 fixed bytes. Example: with 2 entries,
		/// colors are at 0 and 4, ratios at 8 and 9, BlurX at 10, and the flags at 28; 30 bytes are
		/// counted including the count byte.
		/// </summary>
		bool ReadGradientFilter(SwfGradientFilter filter, ref int byteCount)
		{
			int i, readSize;
			byte count = 0;
			if (!ReadByte(ref count))
				return false;
			readSize = 5 * count;
			int byteCountPerSet = readSize + 19;
			if (buffer.Length < byteCountPerSet)
				buffer = new byte[byteCountPerSet];
			if (stream.Read(buffer, 0, byteCountPerSet) != byteCountPerSet) // 5 x count + 19 = 4 x count + count + 4 + 4 + 4 + 4 + 2 + 1 = (color) count + ratio count + blur x + blur y + angle + distance + strength + flags
				return false;
			SwfGradientRecord[] records = new SwfGradientRecord[count];
			for (i = 0; i < count; ++i)
			{
				records[i].Color = ToRgba(buffer, 4 * i);
				records[i].Ratio = buffer[4 * count + i];
			}
			filter.Records = records;
			filter.BlurX.RawInt32 = BitStream.ToInt32(buffer, readSize);
			filter.BlurY.RawInt32 = BitStream.ToInt32(buffer, 4 + readSize);
			filter.Angle.RawInt32 = BitStream.ToInt32(buffer, 8 + readSize);
			filter.Distance.RawInt32 = BitStream.ToInt32(buffer, 12 + readSize);
			filter.Strength.RawInt16 = BitStream.ToInt16(buffer, 16 + readSize);
			filter.FilterFlags.RawByte = buffer[18 + readSize];
			byteCount += 1 + byteCountPerSet;
			return true;
		}

		static String ReadRemoveObject(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			// The body is a character id and a depth, 2 bytes each.
			if (s.Read(buf, 0, 4) != 4) // 2 + 2
				return InvalidTag;
			SwfRemoveObjectTag tag = new SwfRemoveObjectTag();
			tag.Character = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfVisualTag;
			tag.Depth = BitStream.ToUInt16(buf, 2);
			outTag = tag;
			return null;
		}

		static String ReadRemoveObject2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfRemoveObject2Tag tag = new SwfRemoveObject2Tag();
			// Only the depth is stored; no character id is read.
			if (!reader.ReadUInt16(ref tag.Depth))
				return InvalidTag;
			outTag = tag;
			return null;
		}

		static String ReadDefineFont(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer, offsetBuf;
			if (s.Read(buf, 0, 4) != 4) // 2 + 2
				return InvalidTag;
			SwfDefineFontTag tag = new SwfDefineFontTag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			ushort byteCount = BitStream.ToUInt16(buf, 2);
			// The first offset equals the size of the offset table, because the first glyph
			// follows the table directly, and each entry takes 2 bytes. Example: a first offset of
			// 20 gives 10 glyphs.
			int offsetCount = byteCount / 2;
			tag.Shapes = new List<SwfPath>[offsetCount];
			if (offsetCount > 0)
			{
				// The remaining offsets are read only to move past the table; glyphs are then read
				// one after another.
				offsetBuf = new byte[byteCount];
				offsetBuf[0] = buf[2];
				offsetBuf[1] = buf[3];
				if (s.Read(offsetBuf, 2, byteCount - 2) != byteCount - 2)
					return InvalidTag;
				String r;
				try
				{
					for (int i = 0; i < offsetCount; ++i)
					{
						if ((r = reader.styleReader.ReadShape(ref tag.Shapes[i], reader.styleReader.DefineShapeConditionalReader)) != null)
							return r;
						tag.Shapes[i].TrimExcess();
					}
				}
				finally
				{
					reader.styleReader.Clear();
				}
			}
			outTag = tag;
			return null;
		}

		static String ReadDefineFontInfo(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 3) != 3) // 2 + 1
				return InvalidTag;
			SwfDefineFontTag tag = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfDefineFontTag;
			SwfDefineFontTag.FontInfoTag info = new SwfDefineFontTag.FontInfoTag();
			// A name length of zero leaves FontName at its default.
			if (buf[2] > 0 && !reader.ReadFixedString(ref info.FontName, buf[2]))
				return InvalidTag;
			if (s.Read(buf, 0, 1) != 1) // 1
				return InvalidTag;
			info.FontInfoFlags.RawByte = buf[0];
			// The code table length comes from the font's glyph count, so the table is read only
			// when the font is known; otherwise ReadTag skips the remaining body.
			if (tag != null && !reader.ReadSwfCodeTable(ref info.CodeTable, tag.Shapes.Length, info.FontInfoFlags.WideCode))
				return InvalidTag;
			// Only the first info tag for a font is attached; later ones are still returned.
			if (tag != null && tag.FontInfo == null)
				tag.FontInfo = info;
			outTag = info;
			return null;
		}

		static String ReadDefineFontInfo2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 3) != 3) // 2 + 1
				return InvalidTag;
			SwfDefineFontTag tag = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfDefineFontTag;
			// Unlike DefineFontInfo, this tag needs the font to be known, and it always replaces
			// the attached info.
			if (tag == null)
				return InvalidCode;
			SwfDefineFontTag.FontInfo2Tag info = new SwfDefineFontTag.FontInfo2Tag();
			if (buf[2] > 0 && !reader.ReadFixedString(ref info.FontName, buf[2]))
				return InvalidTag;
			if (s.Read(buf, 0, 2) != 2) // 2
				return InvalidTag;
			info.FontInfoFlags.RawByte = buf[0];
			info.LanguageCode = buf[1];
			if (!reader.ReadSwfCodeTable(ref info.CodeTable, tag.Shapes.Length, info.FontInfoFlags.WideCode))
				return InvalidTag;
			tag.FontInfo = info;
			outTag = info;
			return null;
		}

		static String ReadDefineFont2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineFont2Tag tag = new SwfDefineFont2Tag();
			// DefineFont2 and DefineFont3 differ only in the conditional reader passed for the
			// glyph shapes.
			if (reader.ReadDefineFont2Body(tag, tagSize, reader.styleReader.DefineShape3ConditionalReader) is string s)
				return s;
			outTag = tag;
			return null;
		}

		static String ReadDefineFont3(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineFont3Tag tag = new SwfDefineFont3Tag();
			if (reader.ReadDefineFont2Body(tag, tagSize, reader.styleReader.DefineShape4ConditionalReader) is string s)
				return s;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the header, then the glyph offset table and shapes, the code table and the
		/// optional layout block. The parsed shape size is checked against the code-table offset at
		/// the end of the offset table.
		/// </summary>
		String ReadDefineFont2Body(SwfDefineFont2BaseTag tag, uint tagSize, SwfStyleReader.ConditionalReader readShape)
		{
			// The bytes are the character id, the flags, the language code and the font name
			// length.
			if (stream.Read(buffer, 0, 5) != 5) // 2 (CharacterId) + 1 (flags) + 1 (LanguageCode) + 1 (FontName length)
				return InvalidTag;
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.FontFlags.RawByte = buffer[2];
			tag.LanguageCode = buffer[3];
			if (buffer[4] > 0 && !ReadFixedString(ref tag.FontName, buffer[4]))
				return InvalidTag;
			ushort glyphCount = 0;
			if (!ReadUInt16(ref glyphCount)) // 2
				return InvalidTag;
			tag.Shapes = new List<SwfPath>[glyphCount];
			uint bytesRead;
			ushort advTableCount;
			String e2;
			SwfFontLayout layout;
			SwfFontLayout.Kerning[] kTable;
			int i, j, writeLen, bufLen, l, bufIndex;
			uint xOffTableLen;
			if (glyphCount <= 0)
			{
				// With no glyphs, the code-table offset is followed directly by ascent, descent,
				// leading and the kerning count.
				if (tag.FontFlags.HasLayout)
				{
					if (tag.FontFlags.WideOffset)
					{
						if (stream.Read(buffer, 0, 12) != 12) // 4 + 8
							return InvalidTag;
						xOffTableLen = BitStream.ToUInt32(buffer, 0);
					}
					else
					{
						// Reading into position 2 places ascent, descent and leading at buffer
						// positions 4, 6 and 8 and the kerning count at 10, the same positions as
						// in the wide case, so the shared parsing below works for both.
						if (stream.Read(buffer, 2, 10) != 10) // 2 + 8
							return InvalidTag;
						xOffTableLen = BitStream.ToUInt16(buffer, 2);
					}
				}
			}
			else
			{
				bool flag70Above = tag.FontFlags.WideOffset;
				// The table holds glyphCount + 1 entries, the last being the code-table offset.
				// Example: 10 glyphs with narrow offsets take 22 bytes.
				int xOffIndexTableSize = flag70Above ? 4 * (glyphCount + 1) : 2 * (glyphCount + 1); // xOffsetCount + 1
				byte[] xOffBuf;
				xOffBuf = new byte[xOffIndexTableSize];
				if (stream.Read(xOffBuf, 0, xOffIndexTableSize) != xOffIndexTableSize) // (4 or 2) x (count + 1)
					return InvalidTag;
				xOffTableLen = flag70Above ? BitStream.ToUInt32(xOffBuf, xOffIndexTableSize - 4) : BitStream.ToUInt16(xOffBuf, xOffIndexTableSize - 2);

				// Read Shape to SwfPath
				try
				{
					// The count starts at the table size, so after the shapes it gives bytes from
					// the start of the table, the same base as xOffTableLen.
					styleReader.ByteCount = (uint)xOffIndexTableSize;
					for (i = 0; i < glyphCount; ++i)
					{
						if ((e2 = styleReader.ReadShape(ref tag.Shapes[i], readShape)) != null)
							return e2;
						tag.Shapes[i].TrimExcess();
					}
					bytesRead = styleReader.ByteCount;
				}
				finally
				{
					styleReader.Clear();
				}

				// Skip the reader by the remaining count if byteLength is known.
				if (bytesRead != xOffTableLen)
				{
					// More shape bytes than the code-table offset allows is an error; fewer means
					// unused bytes, which are skipped.
					if (bytesRead > xOffTableLen)
						return InvalidCode;
					if (!stream.Skip(ref buffer, xOffTableLen - bytesRead))
						return InvalidTag;
				}

				if (!ReadSwfCodeTable(ref tag.CodeTable, glyphCount, tag.FontFlags.WideCode))
					return InvalidTag;

				if (tag.FontFlags.HasLayout)
				{
					// These 6 bytes go into buffer positions 4 to 9 so the layout parsing below
					// matches the zero-glyph case.
					if (stream.Read(buffer, 4, 6) != 6) // 2 (ascent) + 2 (descent) + 2 (leading)
						return InvalidTag;
				}
			}
			if (tag.FontFlags.HasLayout)
			{
				layout = new SwfFontLayout();
				// These values must be taken before ReadInt16Array, which reuses and may replace
				// the buffer.
				layout.Ascent = BitStream.ToInt16(buffer, 4);
				layout.Descent = BitStream.ToInt16(buffer, 6);
				layout.Leading = BitStream.ToInt16(buffer, 8);
				advTableCount = 0;
				// In the zero-glyph case, the kerning count was read earlier into buffer position
				// 10.
				if (glyphCount <= 0)
					advTableCount = BitStream.ToUInt16(buffer, 10);
				else
				{
					if (!ReadInt16Array(ref layout.AdvanceTable, glyphCount))
						return InvalidTag;
					// Each glyph has one bounds rectangle, each read separately because rectangles
					// vary in size.
					RectI[] tmpArr = new RectI[glyphCount];
					for (j = 0; j < glyphCount; ++j)
					{
						if (!ReadSwfRectangle(ref tmpArr[j]))
							return InvalidTag;
					}
					layout.BoundsTable = tmpArr;
					if (!ReadUInt16(ref advTableCount))
						return InvalidTag;
				}
				if (advTableCount > 0)
				{
					SwfFontLayout.Kerning[] tmpKerningTable;
					kTable = tmpKerningTable = new SwfFontLayout.Kerning[advTableCount];
					if (tag.FontFlags.WideCode)
					{
						// Set number of kerning pairs to read into the buffer before filling the buffer with data from the reader.
						writeLen = Math.Min((ushort)1365, advTableCount); // 1365 x 6 = 8190 <= 8192
						bufLen = 6 * writeLen;
						if (buffer.Length < bufLen)
							buffer = new byte[bufLen];
						// Wide pairs take 6 bytes and are read in chunks of at most 1365 pairs.
						// Example: 3000 pairs are read as 1365, 1365 and 270.
						i = 0;
						while (true)
						{
							if (stream.Read(buffer, 0, bufLen) != bufLen) // 6 * writeLen
								return InvalidTag;
							for (l = 0; l < bufLen; l += 6)
							{
								tmpKerningTable[i].Code1 = (char)BitStream.ToUInt16(buffer, l);
								tmpKerningTable[i].Code2 = (char)BitStream.ToUInt16(buffer, l + 2);
								tmpKerningTable[i].Adjustment = BitStream.ToInt16(buffer, l + 4);
								++i;
							}
							if (i >= advTableCount)
								break;
							if (writeLen > advTableCount - i)
							{
								writeLen = (ushort)(advTableCount - i);
								bufLen = 6 * writeLen;
							}
						}
					}
					else
					{
						// Narrow pairs take 4 bytes (two 1-byte codes and a 16-bit adjustment), in
						// chunks of at most 2048.
						writeLen = Math.Min((ushort)2048, advTableCount); // 2048 x 4 = 8192 <= 8192
						bufLen = 4 * writeLen;
						if (buffer.Length < bufLen)
							buffer = new byte[bufLen];
						i = 0;
						while (true)
						{
							if (stream.Read(buffer, 0, bufLen) != bufLen)
								return InvalidTag;
							for (bufIndex = 0; bufIndex < bufLen; bufIndex += 4) // 4 x writeLen
							{
								tmpKerningTable[i].Code1 = (char)buffer[bufIndex];
								tmpKerningTable[i].Code2 = (char)buffer[bufIndex + 1];
								tmpKerningTable[i].Adjustment = BitStream.ToInt16(buffer, bufIndex + 2);
								++i;
							}
							if (i >= advTableCount)
								break;
							if (writeLen > advTableCount - i)
							{
								writeLen = (ushort)(advTableCount - i);
								bufLen = 4 * writeLen;
							}
						}
					}
					layout.KerningTable = kTable;
				}
				tag.FontLayout = layout;
			}
			return null;
		}

		static String ReadDefineText(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineTextTag tag = new SwfDefineTextTag();
			// DefineText and DefineText2 differ only in the reader passed, which sets the byte
			// size of each record color.
			if (reader.ReadDefineTextBody(tag, tagSize, reader.styleReader.DefineShapeConditionalReader) is string s)
				return s;
			outTag = tag;
			return null;
		}

		static String ReadDefineText2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineText2Tag tag = new SwfDefineText2Tag();
			if (reader.ReadDefineTextBody(tag, tagSize, reader.styleReader.DefineShape3ConditionalReader) is string s)
				return s;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// After the id, bounds and matrix, reads text records until a zero flags byte. Each record
		/// holds optional font, color and offsets, then a count of glyph entries packed as bit
		/// fields. The glyph entries are read in chunks, and the partial byte left at a chunk's end
		/// is carried over to the next chunk.
		/// </summary>
		String ReadDefineTextBody(SwfDefineTextBaseTag tag, uint bodyLength, SwfStyleReader.ConditionalReader readShape)
		{
			if (!ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			if (!ReadSwfRectangle(ref tag.Bounds))
				return InvalidTag;
			if (!ReadSwfMatrix(ref tag.Matrix))
				return InvalidTag;
			// These bytes are the glyph index width, the advance width and the first record's
			// flags.
			if (stream.Read(buffer, 0, 3) != 3) // 1 + 1 (bit counts) + 1 (flags) 
				return InvalidTag;
			int glyphIndex, charSize;
			SwfTextRecord record;
			int fillBytes;
			byte glyphBitCount = buffer[0];
			ushort glyphCount;
			byte advanceBitCount = buffer[1];
			ushort bitsPerGlyph = (ushort)(glyphBitCount + advanceBitCount);
			int r, where2, endBit, bitsToRead;
			ushort glyphWriteLen;
			SwfTextRecord.Glyph[] glyphBuf;
			List<SwfTextRecord> records = new List<SwfTextRecord>();
			// Zero flags, or glyph entries of zero bits, produce no records, and the rest of the
			// body is left for ReadTag to skip.
			if (buffer[2] != 0 && bitsPerGlyph > 0)
			{
				byte f;
				f = buffer[2];
				int colorByteCount = readShape.ColorByteCount;
				ushort glyphBufLen;
				// Either chunk size keeps one chunk of entries, together with up to 7 bits carried
				// from the previous chunk, within 65536 bits (8192 bytes).
				switch (bitsPerGlyph % 8)
				{
					case 0: case 4: glyphBufLen = (ushort)(65536 / bitsPerGlyph); break;
					default: glyphBufLen = (ushort)(65529 / bitsPerGlyph); break;
				}
				do
				{
					record = new SwfTextRecord();
					record.RecordFlags.RawByte = f;
					// The count starts at 1 for the glyph count byte at the end of the record
					// header. The font adds 4 bytes, an id and a height. Example: a font plus an X
					// offset gives 1 + 2 + 4 = 7.
					charSize = 1;
					if (record.RecordFlags.HasX)
						charSize += 2;
					if (record.RecordFlags.HasY)
						charSize += 2;
					if (record.RecordFlags.HasColor)
						charSize += colorByteCount;
					if (record.RecordFlags.HasFont)
						charSize += 4;
					if (stream.Read(buffer, 0, charSize) != charSize)
						return InvalidTag;
					where2 = 0;
					// The stream order is font id, color, X, Y, then font height, with the glyph
					// count last.
					if (record.RecordFlags.HasFont)
					{
						record.Font = mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfDefineFontBaseTag;
						where2 = 2;
					}
					if (record.RecordFlags.HasColor)
					{
						record.Color = readShape.ToColor(buffer, where2);
						where2 += colorByteCount; // 4 if RGBA reader and 3 if RGB reader.
					}
					if (record.RecordFlags.HasX)
					{
						record.Point.X = BitStream.ToInt16(buffer, where2);
						where2 += 2;
					}
					if (record.RecordFlags.HasY)
					{
						record.Point.Y = BitStream.ToInt16(buffer, where2);
						where2 += 2;
					}
					if (record.RecordFlags.HasFont)
					{
						record.FontHeight = BitStream.ToUInt16(buffer, where2);
						where2 += 2;
					}
					glyphCount = buffer[where2];
					glyphBuf = new SwfTextRecord.Glyph[glyphCount];
					if (glyphCount > 0)
					{
						glyphWriteLen = Math.Min(glyphBufLen, glyphCount);
						bitsToRead = bitsPerGlyph * glyphWriteLen;
						// One chunk needs this many bytes, rounded up to whole bytes.
						fillBytes = (bitsToRead + 7) / 8;
						if (buffer.Length < fillBytes)
							buffer = new byte[fillBytes];
						glyphIndex = 0;
						where2 = 0;
						r = 0;
						while (true)
						{
							endBit = where2 + bitsToRead;
							if (!stream.ReadBits(buffer, ref r, endBit))
								return InvalidTag;
							// An index or advance field wider than 32 bits is read as its last 32
							// bits, skipping the excess leading bits.
							if (glyphBitCount <= 32 && advanceBitCount <= 32)
							{
								for (; where2 < endBit; where2 += bitsPerGlyph)
								{
									glyphBuf[glyphIndex].Index = BitStream.BitsToUInt32(buffer, where2, glyphBitCount);
									glyphBuf[glyphIndex].Advance = BitStream.BitsToInt32(buffer, where2 + glyphBitCount, advanceBitCount);
									++glyphIndex;
								}
							}
							else if (glyphBitCount <= 32)
							{
								for (; where2 < endBit; where2 += bitsPerGlyph)
								{
									glyphBuf[glyphIndex].Index = BitStream.BitsToUInt32(buffer, where2, glyphBitCount);
									glyphBuf[glyphIndex].Advance = BitStream.BitsToInt32(buffer, where2 + glyphBitCount + (advanceBitCount - 32), 32);
									++glyphIndex;
								}
							}
							else if (advanceBitCount <= 32)
							{
								for (; where2 < endBit; where2 += bitsPerGlyph)
								{
									glyphBuf[glyphIndex].Index = BitStream.BitsToUInt32(buffer, where2 + (glyphBitCount - 32), 32);
									glyphBuf[glyphIndex].Advance = BitStream.BitsToInt32(buffer, where2 + glyphBitCount, advanceBitCount);
									++glyphIndex;
								}
							}
							else
							{
								for (; where2 < endBit; where2 += bitsPerGlyph)
								{
									glyphBuf[glyphIndex].Index = BitStream.BitsToUInt32(buffer, where2 + (glyphBitCount - 32), 32);
									glyphBuf[glyphIndex].Advance = BitStream.BitsToInt32(buffer, where2 + glyphBitCount + (advanceBitCount - 32), 32);
									++glyphIndex;
								}
							}
							if (glyphIndex >= glyphCount)
								break;
							if (glyphWriteLen > glyphCount - glyphIndex)
							{
								glyphWriteLen = (ushort)(glyphCount - glyphIndex);
								bitsToRead = bitsPerGlyph * glyphWriteLen;
							}
							// After this step, r holds 1 if the chunk ended partway through a byte
							// and 0 otherwise. That partial byte is moved to the front of the
							// buffer, and where2 keeps its bit offset, so the next ReadBits
							// continues after it.
							r -= where2 / 8; // (bit >> 3)
							if (where2 % 8 != 0)
								buffer[r - 1] = buffer[where2 / 8]; // remainder at the end of buffer
							where2 %= 8;
						}
					}
					record.Glyphs = glyphBuf;
					records.Add(record);
					// A zero flags byte ends the record list.
					if (!ReadByte(ref f)) // flags of the next record
						return InvalidTag;
				} while (f != 0);
				records.TrimExcess();
			}
			tag.Records = records;
			return null;
		}

		static String ReadDefineEditText(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			BitStream s = reader.stream;
			byte[] buf = reader.buffer;
			if (s.Read(buf, 0, 2) != 2) // 2
				return InvalidTag;
			SwfDefineEditTextTag tag = new SwfDefineEditTextTag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			if (!reader.ReadSwfRectangle(ref tag.Bounds))
				return InvalidTag;
			if (s.Read(buf, 0, 2) != 2) // 2
				return InvalidTag;
			tag.EditTextFlags.RawUInt16 = BitStream.ToUInt16(buf, 0);
			// Sums the sizes of the optional fixed fields so they can be read in one call: 4 for
			// font id and height, 4 for color, 2 for maximum length, and 9 for layout.
			int byteCount = 0;
			if (tag.EditTextFlags.HasFont)
				byteCount += 4; // 2 + 2
			if (tag.EditTextFlags.HasColor)
				byteCount += 4;
			if (tag.EditTextFlags.HasMaxLength)
				byteCount += 2;
			if (tag.EditTextFlags.HasLayout)
				byteCount += 9; // 1 + 2 + 2 + 2 + 2
			if (s.Read(buf, 0, byteCount) != byteCount)
				return InvalidTag;
			int where2 = 0;
			if (tag.EditTextFlags.HasFont)
			{
				tag.Font = reader.mapDefinition(BitStream.ToUInt16(buf, 0)) as SwfDefineFont2BaseTag;
				tag.FontHeight = BitStream.ToUInt16(buf, 2);
				where2 = 4;
			}
			// The color is 4 bytes including alpha; when absent, it defaults to black.
			if (tag.EditTextFlags.HasColor)
			{
				tag.Color = ToRgba(buf, where2);
				where2 += 4;
			}
			else
				tag.Color = Argb.Black;
			if (tag.EditTextFlags.HasMaxLength)
			{
				tag.MaxLength = BitStream.ToUInt16(buf, where2);
				where2 += 2;
			}
			if (tag.EditTextFlags.HasLayout)
			{
				// The layout fields sit at offsets 0, 1, 3, 5 and 7 within the layout block.
				tag.Align = (SwfStringAlignment)buf[where2];
				tag.LeftMargin = BitStream.ToUInt16(buf, ++where2);
				tag.RightMargin = BitStream.ToUInt16(buf, where2 += 2);
				tag.Indent = BitStream.ToUInt16(buf, where2 += 2);
				tag.Leading = BitStream.ToInt16(buf, where2 += 2);
			}
			// The variable name is always present; the initial text only when its flag is set.
			if (!reader.ReadString(ref tag.VariableName))
				return InvalidTag;
			if (tag.EditTextFlags.HasText && !reader.ReadString(ref tag.InitialText))
				return InvalidTag;
			tag.Movie = reader.movie;
			outTag = tag;
			return null;
		}

		#endregion

		public void Dispose()
		{
			// The base stream is released and cleared, so disposing twice does not dispose it
			// again.
			if (stream.BaseStream != null)
			{
				stream.BaseStream.Dispose();
				stream.BaseStream = null;
			}
			buffer = null;
			charBuffer = null;
			oldEncoding = null;
			mapDefinition = null;
			readControlTagList = null;
			styleReader.Dispose();
			morphStyleReader.Dispose();
		}

		/// <summary>Gets or sets the underlying stream for a Shockwave Flash movie.</summary>
		public BitStream BaseStream { get { return stream; } set { stream = value; } }
		/// <summary>Gets or sets the buffer to read tags and primitive data from the stream.</summary>
		internal byte[] Buffer { get { return buffer; } set { buffer = value; } }
		/// <summary>Gets or sets the file version for determining how strings are decoded.</summary>
		public byte Version { get { return version; } set { version = value; } }
		/// <summary>Gets or sets the encoding of strings in files of version 5 or older.</summary>
		public Encoding OldEncoding { get { return oldEncoding; } set { oldEncoding = value; } }
		/// <summary>Gets or sets the internal movie in which the tags are being read.</summary>
		public SwfMovie Movie { get { return movie; } set { movie = value; } }
		/// <summary>Gets or sets the method to reference already read defintions during reading defining tags.</summary>
		public MapDefinitionMethod MapDefinition { get { return mapDefinition; } set { mapDefinition = value; } }
		/// <summary>Gets or sets the method to reference already read control tags during reading DefineSprite tags.</summary>
		public ReadControlTagListMethod ReadControlTagList { get { return readControlTagList; } set { readControlTagList = value; } }
		/// <summary>Gets or sets the method to request resolving a frame label while reading goto actions.</summary>
		public RequestResolveFrameLabelMethod RequestResolveFrameLabel { get { return requestResolveFrameLabel; } set { requestResolveFrameLabel = value; } }
		#endregion
		
		#region Read
		/// <summary>Reads the first eight bytes of a Shockwave Flash movie from the underlying stream using the reading buffer.</summary>
		/// <returns>The error message if the header is invalid, otherwise null.</returns>
		public string ReadHeader(ref SwfHeader outHeader)
		{
			// The 8 bytes are three signature bytes, the version byte and a 32-bit declared movie
			// length.
			if (stream.Read(buffer, 0, 8) != 8)
				return InvalidSignatureCode;
			// The second and third bytes must match fixed values; the first selects compressed or
			// uncompressed, and any other first byte is rejected.
			if (buffer[2] != 83 || buffer[1] != 87)
				return InvalidSignature;
			if (buffer[0] == 70)
				outHeader.Compressed = false;
			else if (buffer[0] == 67)
				outHeader.Compressed = true;
			else
				return InvalidSignature;
			outHeader.Version = buffer[3];
			outHeader.MovieLength = BitStream.ToUInt32(buffer, 4);
			return null;
		}

		/// <summary>Reads movie bounds, frame rate and frame count from the underlying stream using the reading buffer.</summary>
		/// <returns>The error message if the movie header is invalid, otherwise null.</returns>
		public string ReadMovieHeader(ref SwfHeader outHeader, ref int outByteCount)
		{
			// The rectangle's byte count and the 4 bytes of frame rate and frame count are added
			// to outByteCount.
			if (!ReadSwfRectangle(ref outHeader.FrameBounds, ref outByteCount))
				return InvalidMovieHeader;
			if (stream.Read(buffer, 0, 4) != 4) // 4
				return InvalidMovieHeader;
			outByteCount += 4;
			// The frame rate is kept as its raw 16-bit value.
			outHeader.FrameRate.RawUInt16 = BitStream.ToUInt16(buffer, 0);
			outHeader.FrameCount = BitStream.ToUInt16(buffer, 2);
			return null;
		}

		/// <summary>Reads the next tag from the underlying stream using the reading buffer and skips any unread bytes of its body.</summary>
		/// <returns>The exception message if a tag is invalid.</returns>
		public String ReadTag(ref SwfTag outTag)
		{
			// bodyLength is the declared body size, excluding the 2- or 6-byte tag header.
			uint bodyLength; // length of remaining bytes
			ushort typeNLength = 0;
			if (!ReadUInt16(ref typeNLength)) // 2
				return InvalidTag;
			// The upper 10 bits give the type and the lower 6 the length. Example: 0x0043 gives
			// type 1 and a body length of 3.
			SwfTagType tagType = (SwfTagType)(ushort)(typeNLength >> 6);
			bodyLength = typeNLength & 0x3Fu;
			// A length field of 0x3F means the real length follows as a 32-bit value, making the
			// header 6 bytes.
			if (bodyLength == 0x3F && !ReadUInt32(ref bodyLength)) // (2 +) 4
				return InvalidTag;

			// The position before the body, so the bytes consumed can be measured after dispatch.
			long r = stream.BaseStream.Position, n; // length of tag body read
			String e2;
			switch (tagType)
			{
				case SwfTagType.End: e2 = ReadEnd(this, ref outTag, bodyLength); break;
				case SwfTagType.ShowFrame: e2 = ReadShowFrame(this, ref outTag, bodyLength); break;
				case SwfTagType.SetBackgroundColor: e2 = ReadSetBackgroundColor(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineShape: e2 = ReadDefineShape(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineShape2: e2 = ReadDefineShape2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineShape3: e2 = ReadDefineShape3(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineShape4: e2 = ReadDefineShape4(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineMorphShape: e2 = ReadDefineMorphShape(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineMorphShape2: e2 = ReadDefineMorphShape2(this, ref outTag, bodyLength); break;
				case SwfTagType.PlaceObject: e2 = ReadPlaceObject(this, ref outTag, bodyLength); break;
				case SwfTagType.PlaceObject2: e2 = ReadPlaceObject2(this, ref outTag, bodyLength); break;
				case SwfTagType.PlaceObject3: e2 = ReadPlaceObject3(this, ref outTag, bodyLength); break;
				case SwfTagType.RemoveObject: e2 = ReadRemoveObject(this, ref outTag, bodyLength); break;
				case SwfTagType.RemoveObject2: e2 = ReadRemoveObject2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineFont: e2 = ReadDefineFont(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineFontInfo: e2 = ReadDefineFontInfo(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineFontInfo2: e2 = ReadDefineFontInfo2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineFont2: e2 = ReadDefineFont2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineFont3: e2 = ReadDefineFont3(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineText: e2 = ReadDefineText(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineText2: e2 = ReadDefineText2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineEditText: e2 = ReadDefineEditText(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineSprite: e2 = ReadDefineSprite(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsJpeg: e2 = ReadDefineBitsJpeg(this, ref outTag, bodyLength); break;
				case SwfTagType.JpegTables: e2 = ReadJpegTables(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsJpeg2: e2 = ReadDefineBitsJpeg2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsJpeg3: e2 = ReadDefineBitsJpeg3(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsJpeg4: e2 = ReadDefineBitsJpeg4(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsLossLess: e2 = ReadDefineBitsLossLess(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineBitsLossLess2: e2 = ReadDefineBitsLossLess2(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineButton: e2 = ReadDefineButton(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineButtonColorTransform: e2 = ReadDefineButtonColorTransform(this, ref outTag, bodyLength); break;
				case SwfTagType.DefineButton2: e2 = ReadDefineButton2(this, ref outTag, bodyLength); break;
				case SwfTagType.DoAction: e2 = ReadDoAction(this, ref outTag, bodyLength); break;
				case SwfTagType.DoInitAction: e2 = ReadDoInitAction(this, ref outTag, bodyLength); break;
				case SwfTagType.FrameLabel: e2 = ReadFrameLabel(this, ref outTag, bodyLength); break;
				case SwfTagType.ExportAssets: e2 = ReadExportAssets(this, ref outTag, bodyLength); break;
				// Types without a reader are skipped whole, and outTag is set to null.
				default: e2 = SkipTagBody(ref outTag, bodyLength, null); break;
			}
			if (e2 != null)
				return e2;
			// A reader that consumed less than the declared body has the rest skipped, so the next
			// tag starts where it should. Consuming more than declared is reported as InvalidCode.
			n = stream.BaseStream.Position - r;
			if (n != bodyLength)
			{
				if (n < 0 || n > bodyLength)
					return InvalidCode;
				if (!stream.Skip(ref buffer, bodyLength - (uint)n))
					return InvalidTag;
			}
			return null;
		}

		/// <summary>Skips the given byte count from the underlying stream using the reading buffer.</summary>
		public bool Skip(uint byteCount) { return stream.Skip(ref buffer, (uint)byteCount); }

		/// <summary>
		/// Skips the whole body and returns the given tag, which is null for unknown types.
		/// </summary>
		String SkipTagBody(ref SwfTag outTag, uint bodyLength, SwfTag tag)
		{
			if (bodyLength > 0 && !stream.Skip(ref buffer, bodyLength))
				return InvalidTag;
			outTag = tag;
			return null;
		}
		#endregion

		#region Static Readers

		static String ReadEnd(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			// End and ShowFrame share singleton instances; any body bytes are skipped.
			return reader.SkipTagBody(ref outTag, tagSize, SwfEndTag.Instance);
		}

		static String ReadShowFrame(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			return reader.SkipTagBody(ref outTag, tagSize, SwfShowFrameTag.Instance);
		}

		static String ReadSetBackgroundColor(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfSetBackgroundColorTag tag = new SwfSetBackgroundColorTag();
			// The color is 3 bytes and is made fully opaque.
			if (!reader.ReadRgb(ref tag.Color))
				return InvalidTag;
			outTag = tag;
			return null;
		}

		static String ReadDefineShape(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			return reader.ReadDefineShapeBody(ref outTag, tagSize, new SwfDefineShapeTag(), reader.styleReader.DefineShapeConditionalReader);
		}

		static String ReadDefineShape2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			return reader.ReadDefineShapeBody(ref outTag, tagSize, new SwfDefineShape2Tag(), reader.styleReader.DefineShape2ConditionalReader);
		}

		static String ReadDefineShape3(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			return reader.ReadDefineShapeBody(ref outTag, tagSize, new SwfDefineShape3Tag(), reader.styleReader.DefineShape3ConditionalReader);
		}

		/// <summary>
		/// The conditional reader selects the fill, line and color formats for this shape version.
		/// </summary>
		String ReadDefineShapeBody(ref SwfTag outTag, uint bodyLength, SwfDefineShapeBaseTag tag, SwfStyleReader.ConditionalReader readShape)
		{
			if (!ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			if (!ReadSwfRectangle(ref tag.Bounds))
				return InvalidTag;
			try
			{
				if (styleReader.ReadShapeWithStyle(ref tag.Paths, readShape) is string s)
					return s;
			}
			finally
			{
				styleReader.Clear();
			}
			tag.Paths.TrimExcess();
			outTag = tag;
			return null;
		}

		static String ReadDefineShape4(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineShape4Tag tag = new SwfDefineShape4Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.Bounds))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.NonStrokeBounds))
				return InvalidTag;
			// DefineShape4 adds a second bounds rectangle and a stroke flags byte before the shape
			// data.
			byte mask = 0;
			if (!reader.ReadByte(ref mask))
				return InvalidTag;
			tag.StrokeInfoFlags.RawByte = mask;
			try
			{
				if (reader.styleReader.ReadShapeWithStyle(ref tag.Paths, reader.styleReader.DefineShape4ConditionalReader) is string s)
					return s;
			}
			finally
			{
				reader.styleReader.Clear();
			}
			tag.Paths.TrimExcess();
			outTag = tag;
			return null;
		}

		static String ReadDefineMorphShape(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineMorphShapeTag tag = new SwfDefineMorphShapeTag();
			if (!reader.ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.StartBounds))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.EndBounds))
				return InvalidTag;
			// This 32-bit value is passed to the morph reader together with the shape data that
			// follows.
			uint offset = 0;
			if (!reader.ReadUInt32(ref offset))
				return InvalidTag;
			try
			{
				if (reader.morphStyleReader.ReadShapeWithStyle(ref tag.Paths, offset, reader.morphStyleReader.DefineMorphShapeConditionalReader) is string s)
					return s;
			}
			finally
			{
				reader.morphStyleReader.Clear();
			}
			// When the morph reader yields no paths, no tag is assigned: outTag keeps the caller's
			// value while null is returned.
			if (tag.Paths != null)
			{
				tag.Paths.TrimExcess();
				outTag = tag;
			}
			return null;
		}

		static String ReadDefineMorphShape2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineMorphShape2Tag tag = new SwfDefineMorphShape2Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.StartBounds))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.EndBounds))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.StartNonStrokeBounds))
				return InvalidTag;
			if (!reader.ReadSwfRectangle(ref tag.EndNonStrokeBounds))
				return InvalidTag;
			byte flags = 0;
			if (!reader.ReadByte(ref flags))
				return InvalidTag;
			tag.StrokeInfoFlags.RawByte = flags;
			uint offset = 0;
			if (!reader.ReadUInt32(ref offset))
				return InvalidTag;
			try
			{
				if (reader.morphStyleReader.ReadShapeWithStyle(ref tag.Paths, offset, reader.morphStyleReader.DefineMorphShape2ConditionalReader) is string s)
					return s;
			}
			finally
			{
				reader.morphStyleReader.Clear();
			}
			if (tag.Paths != null)
			{
				tag.Paths.TrimExcess();
				outTag = tag;
			}
			return null;
		}

		static String ReadDefineSprite(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 4) != 4) // 2 + 2
				return InvalidTag;
			SwfDefineSpriteTag tag = new SwfDefineSpriteTag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			int frameCount = BitStream.ToUInt16(buf, 2);
			// The remaining body length, clamped at zero, lets the delegate bound the nested tags;
			// its error message is passed through.
			if (reader.readControlTagList(ref tag.FrameControlList, ref frameCount, tagSize <= 4 ? 0 : tagSize - 4) is string s)
				return s;
			tag.FrameControlList.ControlList.TrimExcess();
			tag.Movie = reader.movie;
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsJpeg(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineBitsJpegTag tag = new SwfDefineBitsJpegTag();
			if (!reader.ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			// The cast makes an oversized length negative, so it is rejected too. Example: a body
			// of 2 leaves no image bytes and gives InvalidCode.
			int imageSize = (int)tagSize - 2; // minus 2 for the character id
			if (imageSize <= 0)
				return InvalidCode;
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.JpegData = img;
			// Movie must be set, because the image is linked to the movie's shared JPEG tables
			// tag.
			tag.TablesTag = reader.Movie.UniqueTags.JpegTablesTag;
			outTag = tag;
			return null;
		}

		static String ReadJpegTables(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			// An empty table is allowed and yields an empty array.
			int tableSize = (int)tagSize;
			if (tableSize < 0)
				return InvalidCode;
			byte[] img = new byte[tableSize];
			if (tableSize > 0 && reader.stream.Read(img, 0, tableSize) != tableSize)
				return InvalidTag;
			SwfJpegTablesTag tag = new SwfJpegTablesTag();
			tag.JpegData = img;
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsJpeg2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			SwfDefineBitsJpeg2Tag tag = new SwfDefineBitsJpeg2Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId))
				return InvalidTag;
			int imageSize = (int)tagSize - 2;
			if (imageSize <= 0)
				return InvalidCode;
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.JpegData = img;
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsJpeg3(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 6) != 6) // 2 + 4
				return InvalidTag;
			SwfDefineBitsJpeg3Tag tag = new SwfDefineBitsJpeg3Tag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			int imageSize = (int)BitStream.ToUInt32(buf, 2);
			// The 32-bit size gives the image length, which must fit in the body after the 6
			// header bytes. Example: a body of 1000 with an image of 900 leaves 94 bytes.
			if (imageSize <= 0 || (long)imageSize > (long)tagSize - 6)
				return InvalidCode;
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.JpegData = img;
			imageSize = (int)tagSize - 6 - imageSize;
			if (imageSize < 0)
				return InvalidCode;
			// The leftover bytes are read as compressed alpha data only when IsJpeg is true, and
			// then they must not be empty.
			if (tag.IsJpeg)
			{
				if (imageSize <= 0)
					return InvalidCode;
				img = new byte[imageSize];
				if (reader.stream.Read(img, 0, imageSize) != imageSize)
					return InvalidTag;
				tag.AlphaData = new ZlibData(img);
			}
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsJpeg4(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 8) != 8) // 2 + 4 + 2
				return InvalidTag;
			SwfDefineBitsJpeg4Tag tag = new SwfDefineBitsJpeg4Tag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			int imageSize = (int)BitStream.ToUInt32(buf, 2);
			// This is like DefineBitsJpeg3 but with an extra 2-byte deblocking value, making the
			// header 8 bytes.
			if (imageSize <= 0 || (long)imageSize > (long)tagSize - 8)
				return InvalidCode;
			tag.DeblockParam.RawUInt16 = BitStream.ToUInt16(buf, 6);
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.JpegData = img;
			imageSize = (int)tagSize - 8 - imageSize;
			if (imageSize < 0)
				return InvalidCode;
			if (tag.IsJpeg)
			{
				if (imageSize <= 0)
					return InvalidCode;
				img = new byte[imageSize];
				if (reader.stream.Read(img, 0, imageSize) != imageSize)
					return InvalidTag;
				tag.AlphaData = new ZlibData(img);
			}
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsLossLess(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 7) != 7) // 2 + 1 + 2 + 2
				return InvalidTag;
			SwfDefineBitsLossLessTag tag = new SwfDefineBitsLossLessTag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			tag.PixelFormat = (SwfDefineBitsLossLessTag.OpaquePixelFormat)buf[2];
			tag.Width = BitStream.ToUInt16(buf, 3);
			tag.Height = BitStream.ToUInt16(buf, 5);
			int offset = 7;
			// Palette images have one more header byte, the highest palette index, so the palette
			// array is sized count + 1 and left unfilled here.
			if (tag.PixelFormat == SwfDefineBitsLossLessTag.OpaquePixelFormat.Format8bppIndexed)
			{
				byte count = 0;
				if (!reader.ReadByte(ref count))
					return InvalidTag;
				tag.Palette = new Argb[count + 1];
				++offset;
			}
			// Everything after the 7- or 8-byte header is kept as compressed data.
			int imageSize = (int)tagSize - offset; // 7 or 8
			if (imageSize <= 0)
				return InvalidCode;
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.Data = new ZlibData(img);
			outTag = tag;
			return null;
		}

		static String ReadDefineBitsLossLess2(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			byte[] buf = reader.buffer;
			if (reader.stream.Read(buf, 0, 7) != 7) // 2 + 1 + 2 + 2
				return InvalidTag;
			SwfDefineBitsLossLess2Tag tag = new SwfDefineBitsLossLess2Tag();
			tag.CharacterId = BitStream.ToUInt16(buf, 0);
			tag.PixelFormat = (SwfDefineBitsLossLess2Tag.TransparentPixelFormat)buf[2];
			tag.Width = BitStream.ToUInt16(buf, 3);
			tag.Height = BitStream.ToUInt16(buf, 5);
			int offset = 7;
			// Same as the opaque variant, with the transparent pixel-format values.
			if (tag.PixelFormat == SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format8bppIndexed)
			{
				byte count = 0;
				if (!reader.ReadByte(ref count))
					return InvalidTag;
				tag.Palette = new Argb[count + 1];
				++offset;
			}
			int imageSize = (int)tagSize - offset; // 7 or 8
			if (imageSize <= 0)
				return InvalidCode;
			byte[] img = new byte[imageSize];
			if (reader.stream.Read(img, 0, imageSize) != imageSize)
				return InvalidTag;
			tag.Data = new ZlibData(img);
			outTag = tag;
			return null;
		}

		static String ReadFrameLabel(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			int codeByteCount = 0;
			SwfFrameLabelTag tag = new SwfFrameLabelTag();
			if (!reader.ReadString(ref tag.Label, ref codeByteCount))
				return InvalidTag;
			// codeByteCount includes the terminator. When bytes remain, one more byte is read as
			// the anchor flag. Example: the label "a" uses 2 bytes, so a body of 3 has an anchor
			// byte.
			if (codeByteCount < tagSize)
			{
				byte isAnchor = 0;
				if (!reader.ReadByte(ref isAnchor))
					return InvalidTag;
				tag.IsAnchor = (isAnchor != 0);
			}
			outTag = tag;
			return null;
		}

		static String ReadExportAssets(SwfTagReader reader, ref SwfTag outTag, uint tagSize)
		{
			ushort count = 0;
			if (!reader.ReadUInt16(ref count))
				return InvalidTag;
			// A 16-bit count is followed by that many pairs of a character id and a
			// null-terminated name.
			SwfAsset[] list = new SwfAsset[count];
			for (ushort i = 0; i < count; ++i)
			{
				if (!reader.ReadUInt16(ref list[i].CharacterId))
					return InvalidTag;
				if (!reader.ReadString(ref list[i].Name))
					return InvalidTag;
			}
			SwfExportAssetsTag tag = new SwfExportAssetsTag();
			tag.Assets = list;
			outTag = tag;
			return null;
		}
		#endregion
	}
}
