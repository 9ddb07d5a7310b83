/*
 * Reads a CFF font program from a seekable stream, maps its glyphs to names and Unicode values,
 * and builds a subset copy in which glyphs not asked for are blanked. The constructor reads the
 * header and four INDEX structures in order, then loads the first font; Load parses that font's
 * top dictionary, its charstrings INDEX, its charset and, for non-CID fonts, its encoding. Callers
 * turn text into glyph names with UnicodeToGlyphNames or EncodingToGlyphNames and pass them, or
 * numeric codes for CID fonts, to Subset. Every reader shares one stream and moves its position,
 * so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal {
	internal sealed partial class CFFConstants {
	}

	internal sealed partial class CFFSubsetter {
		/// <summary>
		/// Kept for the object's lifetime and used by every later read; ReadCharset, ReadEncoding,
		/// ParseDictData and Subset all move its position.
		/// </summary>
		private Stream fntFile;
		private CFFHeader cffHdr;
		/// <summary>
		/// Its entries supply the strings returned by FontNames.
		/// </summary>
		private INDEXData nameIDX;
		/// <summary>
		/// The second INDEX in the file; Load parses its entries as top dictionaries, one per font.
		/// </summary>
		private INDEXData gsubrIDX;
		/// <summary>
		/// Custom strings, looked up by GetSID for string IDs past the standard table.
		/// </summary>
		private INDEXData stringIDX;
		private INDEXData fdArrayDataIDX;
		private DictData dictData;
		private INDEXData charstringIDX;
		/// <summary>
		/// Glyph id to glyph name, with glyph 0 always ".notdef"; for CID fonts the names are the
		/// decimal CID numbers.
		/// </summary>
		private Dictionary<uint, string> charset_idToName;
		private Dictionary<string, uint> charset_nameToId;
		/// <summary>
		/// Only built for non-CID fonts, so EncodingToGlyphNames returns an empty set when these
		/// are null.
		/// </summary>
		private Dictionary<uint, string> encoding_codeToGname;
		/// <summary>
		/// Character code to glyph id, read from a custom encoding; value 0 means .notdef.
		/// </summary>
		private Dictionary<uint, uint> encoding_codeToUname;
		private string[] fontNames;
		/// <summary>
		/// Unicode values of every glyph whose name is in the Adobe glyph list; Load adds to it and
		/// never clears it.
		/// </summary>
		private HashSet<ulong> glyphCodes;

		private sealed partial class DictData {
			public int fdArrayOffset = -1;
			public int fdSelectOffset = -1;
			public int privateDictLength = -1;
			public int privateDictOffset = -1;
			public int privateFdIndex = -1;
			public int lSubNrs = -1;
			public int escapeCount;
			public int curveCount;
			public int defaultWidthX = -100;
			public int nominalWidthX = 50;
			public int operandCount;
			public int charstringType = 2;
			public double[] fontMatrix = new double[] { 0.001, 0, 0, 0.001, 0, 0 };
			public int buildCharDepth = -1;
			public double[] blues = new double[4];
			public int nextCharstringOffset;
			public List<Operation.Operand> operands;
			/// <summary>
			/// Absolute stream offsets filled by RunTopDictOperators; charsetOffset 0 to 3 and
			/// encodingOffset 0 or 1 select built-in tables instead of a position.
			/// </summary>
			public uint charsetOffset;
			public uint encodingOffset;
			public uint charstringsOffset;
			public UInt32[] privateFdDictRange = new uint[2];
			public int compCharsetOffset = -1;
			public int compFdArrayOffset = -1;
			public int compFdSelectOffset = -1;
			public List<Operation.Operand> operandStack;
			public bool isCID = false;
			#region CID-keyed font operators.
			public int registryOperand = -1;
			public int orderingOperand = -1;
			public int supplementOperand = -1;
			#endregion
		}

		private sealed partial class Operation {
			public int op;
			public List<Operand> operands;

			public sealed class Operand {
				public int type;
				public double value;
				public Operation operation;
			}
		}

		public sealed class CFFHeader {
			public byte major;
			public byte minor;
			public byte hdrSize;
			public byte offSize;

			/// <summary>
			/// Reads four single bytes in order, leaving the stream just after them.
			/// </summary>
			public CFFHeader(Stream fs) {
				Read(fs);
			}

			public void Read(Stream fs) {
				major = (byte) ReadNumber(fs, 1);
				minor = (byte) ReadNumber(fs, 1);
				hdrSize = (byte) ReadNumber(fs, 1);
				offSize = (byte) ReadNumber(fs, 1);
			}
		}

		/// <summary>
		/// Stores the offset and length of a chunk inside a byte stream.
		/// </summary>
		[DebuggerDisplay("\\{ Offset = {Offset} Length = {Length} \\}")]
		public sealed class Chunk : IComparable<Chunk> {
			public uint Offset;
			public uint Length;

			public Chunk() {
			}

			public Chunk(uint offset, uint length) {
				Offset = offset;
				Length = length;
			}

			#region IComparable<Chunk> Member

			public int CompareTo(Chunk other) {
				return Offset.CompareTo(other.Offset);
			}

			#endregion IComparable<Chunk> Member

			public bool Equals(Chunk other) {
				if (ReferenceEquals(other, null)) {
					return false;
				}
				if (ReferenceEquals(this, other)) {
					return true;
				}
				return Equals(other.Offset, Offset) && Equals(other.Length, Length);
			}

			public override bool Equals(object obj) {
				if (ReferenceEquals(obj, null)) {
					return false;
				}
				if (ReferenceEquals(this, obj)) {
					return true;
				}
				if (obj.GetType() != typeof(Chunk)) {
					return false;
				}
				return Equals((Chunk) obj);
			}

			public override int GetHashCode() {
				return (Offset.GetHashCode() * 397) ^ Length.GetHashCode();
			}

			public static bool operator ==(Chunk left, Chunk right) {
				return Equals(left, right);
			}

			public static bool operator !=(Chunk left, Chunk right) {
				return !Equals(left, right);
			}
		}

		/// <summary>
		/// Container for various INDEX data containers.
		/// </summary>
		public sealed class INDEXData {
			/// <summary>The chunks contained in this INDEX data container.</summary>
			public Chunk[] Chunks;

			public INDEXData(Stream fs) {
				Read(fs);
			}

			/// <summary>
			/// Reads an INDEX at an absolute position and then restores the caller's position, so
			/// it can be used while other data is being read.
			/// </summary>
			public INDEXData(Stream fs, long pos) {
				long fpos = fs.Position;
				fs.Position = pos;
				Read(fs);
				fs.Position = fpos;
			}

			public void Read(Stream fs) {
				int i;
				// An INDEX with count 0 has no offSize or offset array, so only these two bytes
				// are consumed.
				uint count = ReadNumber(fs, 2);
				if (count == 0) {
					Chunks = new Chunk[0];
					return;
				}
				int j;
				uint offSize = ReadNumber(fs, 1);
				// Rough sanity check: the offset array alone cannot be larger than the whole
				// stream.
				if (count * offSize > fs.Length) {
					throw new Exception("Error - INDEX table is corrupted");
				}
				Chunks = new Chunk[count];
				Chunk chunk;
				for (j = 0; j < count; j++) {
					chunk = new Chunk();
					chunk.Offset = ReadNumber(fs, offSize);
					Chunks[j] = chunk;
				}
				// The extra offset after the array marks where the last entry's data ends.
				uint dataEnd = ReadNumber(fs, offSize);
				// CFF offsets are 1-based from the byte before the data, hence minus one. Example:
				// count 2, offSize 1, offsets 1, 4, 9: entry 0 is 3 bytes and entry 1 is 5 bytes,
				// both starting right after the offset array.
				long dataBase = fs.Position - 1;

				for (i = 0; i < count; i++) {
					uint nextStart = ((i + 1) < Chunks.Length) ? (Chunks[i + 1].Offset) : dataEnd;
					if (nextStart < Chunks[i].Offset || dataBase + nextStart > fs.Length) {
						throw new Exception("Error - INDEX table is corrupted");
					}
					Chunks[i].Length = nextStart - Chunks[i].Offset;
					// Stored offsets become absolute stream positions from here on, which GetData
					// and Subset rely on.
					Chunks[i].Offset += (uint) dataBase;
				}
				// Leaves the stream just after the data, so the next INDEX can be read right away.
				if (Chunks.Length > 0) //fontdictionaryindex and subrsindex may be empty in cid.
					fs.Position = Chunks[Chunks.Length - 1].Offset + Chunks[Chunks.Length - 1].Length;
			}

			// Returns a String made out of ASCII letters from the 'ndx'th entry
			public string GetString(Stream fs, uint ndx) {
				return Encoding.ASCII.GetString(GetData(fs, ndx));
			}

			// Returns the actual data of the 'ndx'th entry
			public byte[] GetData(Stream fs, uint ndx) {
				long fpos = fs.Position;
				// Offsets are absolute, so ndx must be below Chunks.Length; the caller's position
				// is restored afterwards.
				fs.Position = Chunks[ndx].Offset;
				byte[] buf = new byte[Chunks[ndx].Length];
				fs.Read(buf, 0, buf.Length);
				fs.Position = fpos;
				return buf;
			}
		}

		private CFFSubsetter() { }

		public CFFSubsetter(Stream fs) {
			glyphCodes = new HashSet<ulong>();
			fntFile = fs;

			cffHdr = new CFFHeader(fntFile);
			// The order matters: each INDEX begins where the previous one ended, right after the
			// four header bytes.
			nameIDX = new INDEXData(fntFile);
			gsubrIDX = new INDEXData(fntFile);
			stringIDX = new INDEXData(fntFile);
			fdArrayDataIDX = new INDEXData(fntFile);
			// Read the Font Names
			fontNames = new string[gsubrIDX.Chunks.Length];
			for (uint i = 0; i < fontNames.Length; i++) { fontNames[i] = nameIDX.GetString(fs, i); }

			// A font is loaded only when at least one exists, so dictData stays null for an empty
			// font set.
			if (fontNames.Length > 0) { Load(0); }
		}

		public string[] FontNames {
			get { return fontNames; }
		}

		public void Load(int fontNameIndex) {
			// The top dictionary must be parsed first, because the charstrings, charset and
			// encoding positions all come from it.
			List<Operation> tdict = ParseDictData(fntFile, gsubrIDX.Chunks[fontNameIndex].Offset, gsubrIDX.Chunks[fontNameIndex].Length);
			dictData = new DictData();
			dictData.RunTopDictOperators(tdict);
			// The number of charstrings gives the glyph count that bounds the charset and subset
			// loops.
			charstringIDX = new INDEXData(fntFile, dictData.charstringsOffset);
			ReadCharset(out charset_idToName, out charset_nameToId);
			if (!dictData.isCID) { ReadEncoding(out encoding_codeToGname, out encoding_codeToUname); }
			// Glyphs with no name, or with a name outside the Adobe glyph list, add nothing.
			for (uint i = 0; i < charstringIDX.Chunks.Length; i++) {
				string gid;
				ulong gnum;
				if (charset_idToName.TryGetValue(i, out gid) && CFFConstants.AdobeGlyphToUnicode.TryGetValue(gid, out gnum)) {
					glyphCodes.Add(gnum);
				}
			}
		}

		public string UnicodeCharacterString {
			get {
				StringBuilder sb = new StringBuilder();
				foreach (var glyphCode in glyphCodes) {
					sb.Append((char) glyphCode);
				}
				return sb.ToString();
			}
		}

		public string RegistryOrderingSupplement {
			get {
				// Needs a loaded font; returns null for non-CID fonts and otherwise
				// "Registry-Ordering-Supplement", e.g. "Adobe-Japan1-6".
				if (!dictData.isCID) { return null; }
				string str1 = GetSID(dictData.registryOperand);
				string str2 = GetSID(dictData.orderingOperand);
				string str3 = dictData.supplementOperand.ToString();
				return str1 + "-" + str2 + "-" + str3;
			}
		}

		public HashSet<string> UnicodeToGlyphNames(string str) {
			int j;
			HashSet<string> retVal = new HashSet<string>();
			for (j = 0; j < str.Length; j++) {
				List<string> gname = null;
				// One code point may map to several glyph names, and all of them are added.
				CFFConstants.AdobeUnicodeToGlyph.TryGetValue((ulong) str[j], out gname);
				if (gname != null) {
					foreach (string gn in gname) {
						retVal.Add(gn);
					}
				}
			}

			return retVal;
		}

		public HashSet<string> EncodingToGlyphNames(string str, string[] encGnames) {
			HashSet<string> retVal = new HashSet<string>();
			if (encoding_codeToGname != null && encoding_codeToUname != null) {
				for (int j = 0; j < str.Length; j++) {
					char c = str[j];
					// For each character, the caller's name array wins, then the encoding's
					// supplement names, then the glyph id from the encoding table resolved through
					// the charset.
					string name = encGnames != null && c < encGnames.Length ? encGnames[c] : null;
					if (string.IsNullOrEmpty(name)) { name = null; }
					if (name != null) { retVal.Add(name); continue; }
					encoding_codeToGname.TryGetValue(c, out name);
					if (name != null) { retVal.Add(name); continue; }
					uint sid = 0;
					// Glyph id 0 (.notdef) and codes that are not in the table are skipped.
					encoding_codeToUname.TryGetValue(c, out sid);
					if (sid != 0) {
						charset_idToName.TryGetValue(sid, out name);
						if (name != null) { retVal.Add(name); }
					}
				}
			}
			return retVal;
		}

		public byte[] Subset(HashSet<string> gnames, HashSet<uint> gcodes) {
			byte[] newfile = new byte[fntFile.Length];
			fntFile.Position = 0;
			fntFile.Read(newfile, 0, (int) fntFile.Length);
			// The whole font is copied first, so both early returns hand back an unchanged copy.
			if (dictData.isCID && gcodes == null) { return newfile; }
			if (gnames == null && gcodes == null) { return newfile; }
			List<uint> unusedids = new List<uint>();
			List<uint> usedids = new List<uint>();
			// Starts at 1 so that .notdef is neither kept nor blanked; gnames takes precedence
			// when both sets are given.
			for (uint i = 1; i < charstringIDX.Chunks.Length; i++) {
				if (gnames != null) {
					string gname = null;
					if (charset_idToName.TryGetValue(i, out gname)) {
						bool isUsed = true;
						// Names outside the Adobe glyph list cannot be matched against text, so
						// those glyphs are always kept.
						if (CFFConstants.AdobeGlyphToUnicode.ContainsKey(gname)) {
							isUsed = gnames.Contains(gname);
						}
						if (isUsed) { usedids.Add(i); } else { unusedids.Add(i); }
					}
				} else if (gcodes != null) {
					string gstr = null;
					bool r = false;
					uint gcode = 0;
					// CID names are decimal numbers; a glyph whose name does not parse is kept.
					if (charset_idToName.TryGetValue(i, out gstr)) { r = UInt32.TryParse(gstr, out gcode); }
					if (!r || gcodes.Contains(gcode)) { usedids.Add(i); } else { unusedids.Add(i); }
				}
			}
			HashSet<int> compchids = new HashSet<int>();
			foreach (uint i in usedids) {
				// Kept Type 2 glyphs that are composites also need their two component glyphs,
				// found by standard-encoding code.
				if (dictData.charstringType == 2) {
					Type2Glyph t2g = new Type2Glyph();
					Chunk charstringObject = charstringIDX.Chunks[i];
					MemoryStream ms = new MemoryStream(newfile, (int) charstringObject.Offset, (int) charstringObject.Length);
					t2g.Read(ms);
					if (t2g.IsCompositeCharacter) {
						compchids.Add(t2g.CompositeCharacterPartA);
						compchids.Add(t2g.CompositeCharacterPartB);
					}
				}
			}
			// Components named in StandardEncoding are moved out of the unused list by their glyph
			// id in the charset.
			foreach (int compchid in compchids) {
				if (compchid < 0 || compchid >= CFFConstants.StandardEncoding.Length) { continue; }
				uint sid = 0;
				string chstr = CFFConstants.StandardEncoding[compchid];
				if (charset_nameToId.TryGetValue(chstr, out sid)) {
					unusedids.Remove(sid);
				}
			}
			// Each unused charstring is overwritten in place with .notdef's bytes, so the file
			// length and all offsets stay valid.
			Chunk bc = charstringIDX.Chunks[0];
			uint x;
			foreach (uint chid in unusedids) {
				Chunk cc = charstringIDX.Chunks[chid];
				// Only charstrings at least as long as .notdef are replaced. Example: .notdef 5
				// bytes and glyph 8 bytes: bytes 0 to 4 are copied from .notdef and bytes 5 to 7
				// are zeroed; shorter glyphs keep their data.
				if (cc.Length >= bc.Length) {
					for (x = 0; x < cc.Length; x++) {
						newfile[cc.Offset + x] = (x < bc.Length) ? newfile[bc.Offset + x] : (byte) 0;
					}
				}
			}
			return newfile;
		}

		private List<Operation> ParseDictData(Stream file, long fileOffset, long Size) {
			List<Operation> operations = new List<Operation>();
			// Reads operations until the position passes the end of the dictionary, so the last
			// operation may read past Size.
			file.Position = fileOffset;
			while (file.Position < fileOffset + Size) {
				Operation op = new Operation();
				op.ReadOperation(file);
				operations.Add(op);
			}
			return operations;
		}

		public static uint ReadNumber(Stream fs, uint numBytes) {
			uint v = 0;
			for (uint i = 0; i < numBytes; i++) {
				int a = fs.ReadByte();
				if (a < 0) {
					throw new EndOfStreamException("Error - Unexpected End Of Stream");
				}
				// Big-endian. Example: bytes 0x01, 0x02 give 258; numBytes 0 gives 0 without
				// reading, and a missing byte throws.
				v <<= 8;
				v += (uint) a;
			}
			return v;
		}

		public void ReadCharset(out Dictionary<uint, string> charset_idToName, out Dictionary<string, uint> charset_nameToId) {
			charset_idToName = new Dictionary<uint, string>();
			charset_nameToId = new Dictionary<string, uint>();
			// Offsets 0 to 3 pick a built-in charset; any other value is the charset's position in
			// the stream.
			switch (dictData.charsetOffset) {
				case 0: {
					var c = CFFConstants.CharsetISOAdobe;
					// Glyph i+1 gets the i-th built-in name, limited by both the glyph count and
					// the table length.
					for (uint i = 0; i < Math.Min(charstringIDX.Chunks.Length - 1, c.Length); i++) {
						charset_idToName[i + 1] = c[i];
						charset_nameToId[c[i]] = i + 1;
					}
					break;
				}
				case 1: {
					var c = CFFConstants.CharsetExpert;
					for (uint i = 0; i < Math.Min(charstringIDX.Chunks.Length - 1, c.Length); i++) {
						charset_idToName[i + 1] = c[i];
						charset_nameToId[c[i]] = i + 1;
					}
					break;
				}
				case 2:
				case 3: {
					var c = CFFConstants.CharsetExpertSubset;
					for (uint i = 0; i < Math.Min(charstringIDX.Chunks.Length - 1, c.Length); i++) {
						charset_idToName[i + 1] = c[i];
						charset_nameToId[c[i]] = i + 1;
					}
					break;
				}
				default: {
					fntFile.Position = dictData.charsetOffset;
					int format = (int) ReadNumber(fntFile, 1);
					uint nLeft;
					uint last;
					int first;
					string str;
					if (format == 0) {
						// Format 0 holds one 2-byte string ID (or CID) for each glyph after
						// .notdef.
						for (last = 1; last < charstringIDX.Chunks.Length; last++) {
							first = (int) ReadNumber(fntFile, 2);
							string glyphName = dictData.isCID ? first.ToString() : GetSID(first);
							charset_idToName[last] = (glyphName);
							charset_nameToId[glyphName] = last;
						}
					} else if (format == 1 || format == 2) {
						last = 1;
						do {
							first = (int) ReadNumber(fntFile, 2);
							// The byte count of nLeft equals the format number: 1 byte for format
							// 1, 2 for format 2. A range covers nLeft+1 glyphs; e.g. first 100 and
							// nLeft 2 give glyphs the names for 100, 101 and 102.
							nLeft = (uint) ReadNumber(fntFile, (uint) format);
							for (uint i = 0; i <= nLeft; i++) {
								str = dictData.isCID ? (first++).ToString() : GetSID(first++);
								charset_idToName[last] = str;
								charset_nameToId[str] = last++;
								// Stops inside a range once every glyph has a name, so extra range
								// entries are not applied.
								if (last >= charstringIDX.Chunks.Length) { break; }
							}
						} while (last < charstringIDX.Chunks.Length);
					}
					break;
				}
			}
			// Added last, so glyph 0 is always .notdef even if a table above gave it another name;
			// any other formats leave only this entry.
			charset_idToName[0] = ".notdef";
			charset_nameToId[".notdef"] = 0;
		}

		public void ReadEncoding(out Dictionary<uint, string> encoding_codeToGname, out Dictionary<uint, uint> encoding_codeToUname) {
			int i;
			// Values 0 and 1 select built-in encodings; any other value is the encoding's stream
			// position.
			int format = (int) dictData.encodingOffset;
			encoding_codeToGname = new Dictionary<uint, string>();
			encoding_codeToUname = new Dictionary<uint, uint>();
			// Code 0 always maps to .notdef in both tables.
			encoding_codeToGname[0] = ".notdef";
			encoding_codeToUname[0] = 0;
			switch (format) {
				case 0x00: { //Standard Encoding.
					var e = CFFConstants.StandardEncoding;
					for (i = 0; i < e.Length; i++) {
						encoding_codeToGname[(uint) i] = e[i];
					}
					return;
				}
				case 0x01: { //Expert Encoding.
					var e = CFFConstants.ExpertEncoding;
					for (i = 0; i < e.Length; i++) {
						encoding_codeToGname[(uint) i] = e[i];
					}
					return;
				}
			}
			fntFile.Position = format;
			int formatX = (int) ReadNumber(fntFile, 1);
			// The low seven bits give the format; the high bit says supplements follow.
			format = formatX & 0x7F;
			uint nCodes;
			uint supCount;
			if (format == 0x00) {
				nCodes = ReadNumber(fntFile, 1);
				for (uint u = 0; u < nCodes; u++) {
					uint Code = ReadNumber(fntFile, 1);
					// Format 0: the u-th code listed maps to glyph u+1.
					encoding_codeToUname[Code] = u + 1;
				}
			} else if (format == 0x01) {
				uint soid = 1;
				nCodes = ReadNumber(fntFile, 1);
				for (uint i1 = 0; i1 < nCodes; i1++) {
					uint Code = ReadNumber(fntFile, 1);
					uint nLeft = ReadNumber(fntFile, 1);
					for (uint u = 0; u <= nLeft; u++) {
						// Format 1 ranges give glyph ids in order from 1; e.g. code 65 with nLeft
						// 2 maps 65, 66 and 67 to glyphs 1, 2 and 3, and the next range continues
						// from 4.
						encoding_codeToUname[Code + u] = soid++;
					}
				}
			}
			// Supplements add code-to-name entries on top of the code-to-glyph table; the built-in
			// encodings return before this and have none.
			bool SupFlag = ((formatX & 0x80) != 0);
			if (SupFlag) {
				supCount = ReadNumber(fntFile, 1);
				for (uint i1 = 0; i1 < supCount; i1++) {
					uint code = ReadNumber(fntFile, 1);
					int glyphIndex = (int) ReadNumber(fntFile, 2);
					encoding_codeToGname[code] = GetSID(glyphIndex);
				}
			}
		}

		public string GetSID(int index) {
			// IDs below the standard table's length come from it; higher ones index the string
			// INDEX, and IDs past its end give an empty string.
			if (index < CFFConstants.StdStrings.Length) {
				return CFFConstants.StdStrings[index];
			}
			index -= CFFConstants.StdStrings.Length;
			return index < stringIDX.Chunks.Length ? stringIDX.GetString(fntFile, (uint) index) : string.Empty;
		}
	}
}
