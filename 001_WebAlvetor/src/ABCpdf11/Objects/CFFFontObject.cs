/*
 * Wraps a PDF font whose embedded program is a compact font stream (FontFile3 of subtype Type1C or
 * CIDFontType0C) so that the stream can be cut down to the glyphs some text needs. FromFont walks
 * from the font to its descendant font, descriptor and stream, and returns null if any link is
 * missing or of the wrong kind. Load captures the decompressed bytes and the compressed length;
 * Subset calls it first if it has not run. Subset collects glyph names or single-byte codes, asks
 * the subsetter for a reduced program, and clones the objects it changes into the soup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using am=WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf14.Internal;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf11.Objects
{
	internal sealed class CFFFontObject
	{
		public FontObject Font;
		public FontObject DescendentFont;
		public IndirectObject FontDescriptor;
		public StreamObject FontFile;
		public bool IsIdentity;
		public byte[] FontFileData;
		public int Length;
		public WebAlvetor.ABCpdf14.Internal.CFFSubsetter Subsetter;
		private CFFFontObject()
		{
		}
		public static CFFFontObject FromFont(FontObject font)
		{
			if (font == null)
			{
				return null;
			}
			Atom fontEncoding = font.Resolve(Atom.GetItem(font.Atom, Names.Encoding));
			string sEncoding = Atom.GetName(fontEncoding);
			// Only the names IdentityH or IdentityV count as identity; a missing or other encoding
			// name leaves this false.
			bool isIdentity = sEncoding != null && (sEncoding == Names.IdentityH || sEncoding == Names.IdentityV);
			// Symbolic fonts without an identity encoding are rejected.
			if (!isIdentity && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic)
			{
				return null;
			}
			FontObject desc = null;
			// For a composite font, the first DescendantFonts entry is the descendant. A simple
			// font must be Type1 or MMType1 and acts as its own descendant.
			if (font.IsComposite)
			{
				Atom descendantFonts = font.Resolve(Atom.GetItem(font.Atom, Names.DescendantFonts));
				desc = font.ResolveObj(Atom.GetItem(descendantFonts, 0)) as FontObject;
				if (desc == null)
				{
					return null;
				}
			}
			else
			{
				Atom fontSubtype = font.Resolve(Atom.GetItem(font.Atom, Names.Subtype));
				string fName = Atom.GetName(fontSubtype);
				if (fName != Names.Type1 && fName != Names.MMType1)
				{
					return null;
				}
				desc = font;
			}
			IndirectObject descriptor = font.ResolveObj(Atom.GetItem(desc.Atom, Names.FontDescriptor));
			if (descriptor == null)
			{
				return null;
			}
			StreamObject file = font.ResolveObj(Atom.GetItem(descriptor.Atom, Names.FontFile3)) as StreamObject;
			if (file == null)
			{
				return null;
			}
			Atom subtype = font.Resolve(Atom.GetItem(file.Atom, Names.Subtype));
			string type = Atom.GetName(subtype);
			// Any other stream subtype returns null rather than throwing.
			if (type != Names.Type1C && type != Names.CIDFontType0C)
			{
				return null;
			}
			return new CFFFontObject() { Font = font, DescendentFont = desc, FontDescriptor = descriptor, FontFile = file, IsIdentity = isIdentity };
		}
		public void Load()
		{
			// Decompresses to capture the raw bytes, then recompresses with Flate so that Length
			// holds the compressed size. Subset later compares its result against that size.
			if (!this.FontFile.Decompress())
			{
				throw new Exception("Unable to decompress CFF font.");
			}
			this.FontFileData = this.FontFile.GetData();
			this.FontFile.CompressFlate();
			this.Length = this.FontFile.Length;
			this.Subsetter = new CFFSubsetter(new MemoryStream(this.FontFileData));
		}
		public enum TextType
		{
			Unicode = 0,
			Encodings = 1,
		}
		public bool Subset(string txt, TextType type)
		{
			if (this.Subsetter == null)
			{
				this.Load();
			}
			HashSet<string> charstrings = null;
			HashSet<uint> singlebytecodes = null;
			if (this.IsIdentity)
			{
				// Unicode text keeps each code whose mapped char occurs in txt, plus every code in
				// EncodingToString whatever the text. Encoded text uses each char value itself as
				// the code.
				if (type == TextType.Unicode)
				{
					singlebytecodes = new HashSet<uint>();
					HashSet<char> used = new HashSet<char>(txt);
					foreach (KeyValuePair<char, char> code in this.Font.EncodingToChar)
					{
						if (used.Contains(code.Value))
						{
							singlebytecodes.Add(code.Key);
						}
					}
					foreach (KeyValuePair<char, string> code in this.Font.EncodingToString)
					{
						singlebytecodes.Add(code.Key);
					}
				}
				else
				{
					singlebytecodes = new HashSet<uint>();
					for (int i = 0; i < txt.Length; i++)
					{
						char ch = txt[i];
						singlebytecodes.Add(ch);
					}
				}
			}
			else if (type == TextType.Unicode)
			{
				charstrings = this.Subsetter.UnicodeToGlyphNames(txt);
			}
			else
			{
				string[] builtin = this.Font.Doc.GetInfo(this.Font.ID, "STDENC").Split(',');
				string[] custom = this.Font.Doc.GetInfo(this.Font.ID, "CUSTENC").Split(',');
				// With fewer than 256 standard entries, the subsetter maps through the custom
				// list. Otherwise a non-empty custom name wins and the built-in name is the
				// fallback. For example, code 65 with an empty custom[65] adds builtin[65].
				if (builtin == null || builtin.Length < 256)
				{
					charstrings = this.Subsetter.EncodingToGlyphNames(txt, custom);
				}
				else
				{
					charstrings = new HashSet<string>();
					for (int i = 0; i < txt.Length; i++)
					{
						char ch = txt[i];
						string chstring = (custom != null && ch < custom.Length) ? custom[ch] : null;
						if (!String.IsNullOrEmpty(chstring))
						{
							charstrings.Add(chstring);
							continue;
						}
						if (ch < builtin.Length)
						{
							charstrings.Add(builtin[ch]);
						}
					}
				}
			}
			byte[] data = this.Subsetter.Subset(charstrings, singlebytecodes);
			// Byte-identical output means nothing was dropped, so no objects are cloned.
			bool subset = !CFFFontObject.ArraysEqual(data, this.FontFileData);
			if (subset)
			{
				// The stream is cloned into the soup before its data is replaced, so the original
				// stream object keeps its bytes.
				this.FontFile = this.FontFile.Clone() as StreamObject;
				this.Font.Soup.Add(this.FontFile);
				this.FontFile.ClearData();
				this.FontFile.SetData(data);
				this.FontFile.CompressFlate();
				// Only a strictly smaller compressed stream counts as a subset.
				subset = this.FontFile.Length < this.Length;
				if (subset)
				{
					// A simple font had DescendentFont set to itself in FromFont, so differing IDs
					// mean composite.
					bool isComposite = this.Font.ID != this.DescendentFont.ID;
					if (isComposite)
					{
						this.DescendentFont = this.DescendentFont.Clone() as FontObject;
						this.Font.Soup.Add(this.DescendentFont);
						this.Font.Descendent = this.DescendentFont.ID;
					}
					// The descriptor clone drops its FontFile entry and is linked from the
					// descendant (composite) or the font (simple), then its FontFile3 is pointed
					// at the new stream.
					this.FontDescriptor = this.FontDescriptor.Clone();
					this.Font.Soup.Add(this.FontDescriptor);
					am.Atom.RemoveItem(this.FontDescriptor.Atom, Names.FontFile);
					if (isComposite)
					{
						this.DescendentFont.FontDescriptor = this.FontDescriptor.ID;
					}
					else
					{
						this.Font.FontDescriptor = this.FontDescriptor.ID;
					}
					am.Atom.SetItem(this.FontDescriptor.Atom, Names.FontFile3, new RefAtom(this.FontFile));
				}
			}
			// The original bytes are kept unless the subset succeeded.
			this.FontFileData = subset ? data : this.FontFileData;
			this.Length = this.FontFile.Length;
			return subset;
		}

		/// <summary>
		/// Compares byte by byte and returns false early on a length mismatch. A null argument
		/// throws when its Length is read.
		/// </summary>
		public static bool ArraysEqual(byte[] data1, byte[] data2)
		{
			if (data1.Length != data2.Length)
			{
				return false;
			}
			for (int i=0; i<data1.Length; i++)
			{
				if (data1[i] != data2[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
