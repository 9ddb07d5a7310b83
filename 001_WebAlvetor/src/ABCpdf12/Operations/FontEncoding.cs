/*
 * Turns the bytes of a shown string into character codes for one font, then maps those codes to
 * widths, heights, advances and text. Simple fonts take one code per byte; composite fonts decode
 * through a CMap built from the font. Every method clears and returns the same internal buffer, so
 * a returned list is valid only until the next call. GetWidths and GetHeights share one list.
 */
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations {
	internal class FontEncoding {
		public readonly FontObject Font;
		public readonly bool Simple;
		public readonly bool Vertical;
		public readonly bool ApplyWordSpacing;
		private readonly CMap _toCIDmap;
		private readonly List<int> _multibyte = new List<int>();
		private readonly List<int> _intList = new List<int>();
		private readonly List<double> _doubleList = new List<double>();
		private readonly StringBuilder _builder = new StringBuilder();
		private readonly List<string> _uniList = new List<string>();

		public FontEncoding(FontObject font, List<string> errors) {
			Font = font;
			Simple = !font.IsComposite;
			Vertical = font.IsVertical;
			ApplyWordSpacing = Simple;
			if (!Simple) {
				_toCIDmap = CMap.Create(font, errors);
				// Word spacing stays on only if a range in the first range set contains code 32.
				// The loop stops at the first such range, and an empty set leaves it off.
				if (_toCIDmap.Ranges.Count > 0) {
					foreach (CMap.Range r in _toCIDmap.Ranges[0]) {
						// Word spacing should only be applied for composite fonts if space (32) is a one byte character code, according to PDF spec section 9.3.3 Word Spacing.
						ApplyWordSpacing = r.Contains(32);
						if (ApplyWordSpacing) {
							break;
						}
					}
				}
			}
		}

		public List<int> DecodeMultibyte(byte[] text, List<string> errors) {
			_multibyte.Clear();
			if (Simple) {
				foreach (byte b in text) {
					_multibyte.Add(b);
				}
			} else {
				string err = _toCIDmap.Decode(text, _multibyte);
				if (err != null && errors != null) {
					// A decode error equal to the last one recorded is not added again, so a run
					// of identical failures gives one entry.
					if (errors.Count == 0 || errors[errors.Count - 1] != err) {	// filter out consecutive duplicates
						errors.Add(err);
					}
				}
			}
			return _multibyte;
		}

		public List<int> GetHeights(List<int> codes) {
			_intList.Clear();
			for (int ii = 0; ii < codes.Count; ii++) {
				FontObject.VerticalMetric vert = Font.GetVerticalMetric(codes[ii]);
				_intList.Add((int)System.Math.Round(vert.Displacement.Y));
			}
			return _intList;
		}

		public List<int> GetWidths(List<int> codes) {
			_intList.Clear();
			IDictionary<int, int> widths = Font.NativeWidths;
			int dft = Font.DefaultWidth;
			for (int ii = 0; ii < codes.Count; ii++) {
				int w = 0;
				if (widths.TryGetValue(codes[ii], out w)) {
					_intList.Add(w);
				} else {
					_intList.Add(dft);
				}
			}
			return _intList;
		}

		/// <summary>
		/// Each width is divided by 1000, so a width of 500 gives an advance of 0.5.
		/// </summary>
		public List<double> GetAdvances(List<int> widths) {
			_doubleList.Clear();
			for (int ii = 0; ii < widths.Count; ii++) {
				_doubleList.Add(widths[ii] / 1000.0);
			}
			return _doubleList;
		}

		public StringBuilder GetText(List<int> codes) {
			_builder.Clear();
			IDictionary<char, char> d = Font.EncodingToChar;
			for (int ii = 0; ii < codes.Count; ii++) {
				// Codes with no entry become U+FFFD, so the text keeps one character per code.
				if (d.TryGetValue((char)codes[ii], out char ch)) {
					_builder.Append(ch);
				} else {
					_builder.Append((char)0xfffd);
				}
			}
			return _builder;
		}

		public List<string> GetUnicode(List<int> codes) {
			_uniList.Clear();
			IDictionary<char, string> d = Font.EncodingToString;
			for (int ii = 0; ii < codes.Count; ii++) {
				// A missing mapping adds null rather than being skipped, which keeps entries
				// aligned with the codes by index.
				if (d.TryGetValue((char)codes[ii], out string ch)) {
					_uniList.Add(ch);
				} else {
					_uniList.Add(null);
				}
			}
			return _uniList;
		}
	}
}
