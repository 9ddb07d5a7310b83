/*
 * Reorders text by bidirectional class. Append classifies each character with
 * NDoc.GetUnicodeBidiClass and resolves numbers and separators from their neighbours in
 * ResolveDirections. It then splits the text into runs: a change of direction flushes the run
 * built so far. A final run in the base direction is flushed, and one in the other direction is
 * pushed onto a stack. Flush writes the pending run and then the stacked runs, newest first,
 * reversing them when the current direction is not left-to-right. Text must be set before Append
 * or Flush; Convert does this and flushes at the end.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using System.Linq;
using System.Text;
namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class Bidi {
		public Bidi(Bidi.ConversionType conversion, Bidi.Direction baseDirection) {
			this.Conversion = conversion;
			this.BaseDirection = baseDirection;
			this.CurrentDirection = baseDirection;
		}

		private Bidi() {
		}

		public Bidi.ConversionType Conversion {
			get { return this.mConversion; }
			set { this.mConversion = value; }
		}

		public Bidi.Direction BaseDirection {
			get { return this.mBaseDirection; }
			set { this.mBaseDirection = value; }
		}

		public Bidi.Direction CurrentDirection {
			get { return this.mCurrentDirection; }
			set { this.mCurrentDirection = value; }
		}

		public StringBuilder Text {
			get { return this.mText; }
			set { this.mText = value; }
		}

		public string Convert(string input) {
			this.Text = new StringBuilder();
			this.Append(input);
			this.Flush();
			return this.Text.ToString();
		}

		public void Append(string input) {
			// With position tracking on, each Append reserves a -1 slot. Every Flush overwrites
			// the newest slot, and a stacked run keeps its slot index so a later Flush fills the
			// right one.
			if (this.StartPositions != null) {
				this.StartPositions.Add(-1);
			}
			this.SetDirections(input);
			this.ResolveDirections();
			for (int i = 0; i < this.mRuns.Count; i++) {
				// Table entries sit one ahead of mRuns because slot 0 holds the carried-in class.
				// Classes without a case here keep the current direction, as do the two isolate
				// cases with no assignment. Numbers and separators count as left-to-right, and
				// neutrals take the base direction.
				Bidi.Direction direction = this.CurrentDirection;
				UnicodeBidiClass type = this.mTypeTable[i + 1];
				switch (type) {
				case UnicodeBidiClass.LeftToRight:
					direction = Bidi.Direction.LeftToRight;
					break;
				case UnicodeBidiClass.RightToLeft:
				case UnicodeBidiClass.ArabicLetter:
					direction = Bidi.Direction.RightToLeft;
					break;
				case UnicodeBidiClass.EuropeanNumber:
				case UnicodeBidiClass.EuropeanSeparator:
				case UnicodeBidiClass.EuropeanTerminator:
				case UnicodeBidiClass.ArabicNumber:
				case UnicodeBidiClass.CommonSeparator:
				case UnicodeBidiClass.NonspacingMark:
				case UnicodeBidiClass.BoundaryNeutral:
					direction = Bidi.Direction.LeftToRight;
					break;
				case UnicodeBidiClass.ParagraphSeparator:
				case UnicodeBidiClass.SegmentSeparator:
				case UnicodeBidiClass.WhiteSpace:
				case UnicodeBidiClass.OtherNeutral:
					direction = this.BaseDirection;
					break;
				case UnicodeBidiClass.LeftToRightEmbedding:
					direction = Bidi.Direction.LeftToRight;
					break;
				case UnicodeBidiClass.RightToLeftEmbedding:
					direction = Bidi.Direction.RightToLeft;
					break;
				case UnicodeBidiClass.LeftToRightOverride:
					direction = Bidi.Direction.LeftToRight;
					break;
				case UnicodeBidiClass.RightToLeftOverride:
					direction = Bidi.Direction.RightToLeft;
					break;
				case UnicodeBidiClass.LeftToRightIsolate:
					direction = Bidi.Direction.LeftToRight;
					break;
				case UnicodeBidiClass.RightToLeftIsolate:
					direction = Bidi.Direction.RightToLeft;
					break;
				case UnicodeBidiClass.FirstStrongIsolate:
					break;
				case UnicodeBidiClass.PopDirectionalIsolate:
					break;
				}
				if (direction != this.CurrentDirection) {
					this.Flush();
					this.CurrentDirection = direction;
				}
				this.mTextRun.Append(this.mRuns[i]);
			}
			if (this.mTextRun.Length > 0) {
				// Holding the run on the stack makes consecutive right-to-left Appends come out
				// newest first. With a left-to-right base, Append(x), Append(y), Flush() on
				// right-to-left x and y writes y reversed, then x reversed.
				if (this.CurrentDirection == this.BaseDirection) {
					this.Flush();
					return;
				}
				int item = (this.StartPositions != null) ? (this.StartPositions.Count - 1) : -1;
				this.mStack.Push(new Tuple<StringBuilder, int>(this.mTextRun, item));
				this.mTextRun = new StringBuilder();
			}
		}

		private void SetDirections(string input) {
			UnicodeBidiClass item;
			// Slot 0 carries the last class of the previous call's table, so resolution can look
			// back across Append boundaries. The first call seeds it from BaseDirection.
			if (this.mTypeTable.Count > 0) {
				item = this.mTypeTable[this.mTypeTable.Count - 1];
			} else {
				item = ((this.BaseDirection == Bidi.Direction.LeftToRight) ? UnicodeBidiClass.LeftToRight : UnicodeBidiClass.RightToLeft);
			}
			this.mTypeTable.Clear();
			this.mTypeTable.Add(item);
			this.mRuns.Clear();
			for (int i = 0; i < input.Length; i++) {
				// A surrogate pair takes two table entries of the same class, one for each half
				// stored in mRuns, which keeps mRuns the same length as the table minus its first slot.
				bool isSurrogatePair = char.IsSurrogatePair(input, i);
				uint charCode = (uint)char.ConvertToUtf32(input, i);
				UnicodeBidiClass unicodeBidiClass = NDoc.GetUnicodeBidiClass(charCode);
				this.mTypeTable.Add(unicodeBidiClass);
				this.mRuns.Add(input[i]);
				if (isSurrogatePair) {
					i++;
					this.mTypeTable.Add(unicodeBidiClass);
					this.mRuns.Add(input[i]);
				}
			}
		}

		private void ResolveDirections() {
			// Keeps the carried-in class at slot 0 and reverses the rest, so [c, t1, t2, t3]
			// becomes [c, t3, t2, t1]. The backward scans below then run in the opposite text
			// order. The same three steps at the end restore the original order.
			if (this.Conversion == Bidi.ConversionType.GlyphsToChars) {
				this.mTypeTable.Add(this.mTypeTable[0]);
				this.mTypeTable.RemoveAt(0);
				this.mTypeTable.Reverse();
			}
			// A nonspacing mark takes the class before it, or OtherNeutral when the next class
			// lies in the enum range FirstStrongIsolate to PopDirectionalIsolate. The last entry
			// is skipped because it has no next entry.
			for (int i = 1; i < this.mTypeTable.Count - 1; i++) {
				if (this.mTypeTable[i] == UnicodeBidiClass.NonspacingMark) {
					UnicodeBidiClass unicodeBidiClass = this.mTypeTable[i + 1];
					if (unicodeBidiClass >= UnicodeBidiClass.FirstStrongIsolate && unicodeBidiClass <= UnicodeBidiClass.PopDirectionalIsolate) {
						this.mTypeTable[i] = UnicodeBidiClass.OtherNeutral;
					} else {
						this.mTypeTable[i] = this.mTypeTable[i - 1];
					}
				}
			}
			// A European number looks back for the nearest class at or below RightToLeft in enum
			// order. If it meets an ArabicLetter first, it becomes ArabicNumber. This pass must
			// run before ArabicLetter is turned into RightToLeft below, or it would never match.
			for (int j = 1; j < this.mTypeTable.Count; j++) {
				if (this.mTypeTable[j] == UnicodeBidiClass.EuropeanNumber) {
					for (int k = j - 1; k >= 0; k--) {
						UnicodeBidiClass unicodeBidiClass2 = this.mTypeTable[k];
						if (unicodeBidiClass2 > UnicodeBidiClass.RightToLeft) {
							if (unicodeBidiClass2 == UnicodeBidiClass.ArabicLetter) {
								this.mTypeTable[j] = UnicodeBidiClass.ArabicNumber;
								k = -1;
							}
						} else {
							k = -1;
						}
					}
				}
			}
			for (int l = 1; l < this.mTypeTable.Count; l++) {
				if (this.mTypeTable[l] == UnicodeBidiClass.ArabicLetter) {
					this.mTypeTable[l] = UnicodeBidiClass.RightToLeft;
				}
			}
			// A single separator between two numbers of the same kind joins them. EN ES EN or EN
			// CS EN becomes three EN, and AN CS AN becomes three AN.
			for (int m = 1; m < this.mTypeTable.Count - 1; m++) {
				if (this.mTypeTable[m] == UnicodeBidiClass.EuropeanSeparator && this.mTypeTable[m - 1] == UnicodeBidiClass.EuropeanNumber && this.mTypeTable[m + 1] == UnicodeBidiClass.EuropeanNumber) {
					this.mTypeTable[m] = UnicodeBidiClass.EuropeanNumber;
				}
				if (this.mTypeTable[m] == UnicodeBidiClass.CommonSeparator) {
					if (this.mTypeTable[m - 1] == UnicodeBidiClass.EuropeanNumber && this.mTypeTable[m + 1] == UnicodeBidiClass.EuropeanNumber) {
						this.mTypeTable[m] = UnicodeBidiClass.EuropeanNumber;
					} else if (this.mTypeTable[m - 1] == UnicodeBidiClass.ArabicNumber && this.mTypeTable[m + 1] == UnicodeBidiClass.ArabicNumber) {
						this.mTypeTable[m] = UnicodeBidiClass.ArabicNumber;
					}
				}
			}
			// Because the scan runs left to right in place, every terminator after a number
			// converts, so "5%%" gives three EN. Before a number, only the terminator touching it
			// converts, so "$$5" leaves the first $ unchanged.
			for (int n = 1; n < this.mTypeTable.Count; n++) {
				if (this.mTypeTable[n] == UnicodeBidiClass.EuropeanTerminator) {
					if (this.mTypeTable[n - 1] == UnicodeBidiClass.EuropeanNumber) {
						this.mTypeTable[n] = UnicodeBidiClass.EuropeanNumber;
					} else if (n + 1 < this.mTypeTable.Count && this.mTypeTable[n + 1] == UnicodeBidiClass.EuropeanNumber) {
						this.mTypeTable[n] = UnicodeBidiClass.EuropeanNumber;
					}
				}
			}
			// Separators and terminators not absorbed into a number, along with paragraph and
			// segment separators, become OtherNeutral.
			for (int num = 1; num < this.mTypeTable.Count; num++) {
				UnicodeBidiClass unicodeBidiClass = this.mTypeTable[num];
				switch (unicodeBidiClass) {
				case UnicodeBidiClass.EuropeanSeparator:
					break;
				case UnicodeBidiClass.EuropeanTerminator:
					break;
				case UnicodeBidiClass.CommonSeparator:
					break;
				case UnicodeBidiClass.ParagraphSeparator:
					break;
				case UnicodeBidiClass.SegmentSeparator:
					break;
				default:
					continue;
				}
				this.mTypeTable[num] = UnicodeBidiClass.OtherNeutral;
			}
			// Each European number takes the class of the nearest LeftToRight or RightToLeft entry
			// before it, slot 0 included. If there is none, it stays EN, which Append treats as
			// left-to-right.
			for (int num2 = 1; num2 < this.mTypeTable.Count; num2++) {
				if (this.mTypeTable[num2] == UnicodeBidiClass.EuropeanNumber) {
					for (int num3 = num2 - 1; num3 >= 0; num3--) {
						UnicodeBidiClass unicodeBidiClass = this.mTypeTable[num3];
						if (unicodeBidiClass != UnicodeBidiClass.LeftToRight) {
							if (unicodeBidiClass != UnicodeBidiClass.RightToLeft) {
								continue;
							}
							this.mTypeTable[num2] = UnicodeBidiClass.RightToLeft;
						} else {
							this.mTypeTable[num2] = UnicodeBidiClass.LeftToRight;
						}
						num3 = -1;
					}
				}
			}
			if (this.Conversion == Bidi.ConversionType.GlyphsToChars) {
				this.mTypeTable.Add(this.mTypeTable[0]);
				this.mTypeTable.RemoveAt(0);
				this.mTypeTable.Reverse();
			}
		}

		public void Flush() {
			// For a right-to-left run, the recorded start is where the run's first logical
			// character lands after reversal. Appending "abc" to a 5-character Text puts "cba" at
			// 5 to 7, so the start is 7.
			int startPosition = this.Text.Length;
			if (this.CurrentDirection != Bidi.Direction.LeftToRight) {
				Bidi.Reverse(this.mTextRun);
				startPosition += this.mTextRun.Length - 1;
			}
			this.Text.Append(this.mTextRun);
			this.mTextRun.Clear();
			if (this.StartPositions != null) {
				this.StartPositions[this.StartPositions.Count - 1] = startPosition;
			}
			while (this.mStack.Count > 0) {
				Tuple<StringBuilder, int> tuple = this.mStack.Pop();
				int stackedStartPosition = this.Text.Length;
				if (this.CurrentDirection != Bidi.Direction.LeftToRight) {
					Bidi.Reverse(tuple.Item1);
					stackedStartPosition += tuple.Item1.Length - 1;
				}
				this.Text.Append(tuple.Item1);
				if (this.StartPositions != null) {
					this.StartPositions[tuple.Item2] = stackedStartPosition;
				}
			}
		}

		/// <summary>
		/// The first loop swaps j with its mirror while j &lt; i - j, stopping at the middle; an
		/// empty builder is left alone. For example, [a, high, low] becomes [low, high, a], then
		/// [high, low, a].
		/// </summary>
		private static void Reverse(StringBuilder chars) {
			for (int i = chars.Length - 1, j = 0; j < i - j; j++) {
				char value = chars[j];
				chars[j] = chars[i - j];
				chars[i - j] = value;
			}
			// Surrogate pairs are put back in their high-then-low order.
			for (int k = 0; k + 1 < chars.Length; k++) {
				if (char.IsLowSurrogate(chars[k]) && char.IsHighSurrogate(chars[k + 1])) {
					char value = chars[k];
					chars[k] = chars[k + 1];
					chars[k + 1] = value;
					k++;
				}
			}
		}

		/// <summary>
		/// Null by default, which turns position tracking off.
		/// </summary>
		public List<int> StartPositions;
		private Bidi.ConversionType mConversion;
		private Bidi.Direction mBaseDirection;
		private Bidi.Direction mCurrentDirection;
		private StringBuilder mText;
		/// <summary>
		/// Slot 0 is the carried-in class, and slot i + 1 is the class of mRuns[i].
		/// </summary>
		private List<UnicodeBidiClass> mTypeTable = new List<UnicodeBidiClass>();
		private List<char> mRuns = new List<char>();
		private StringBuilder mTextRun = new StringBuilder();
		private Stack<Tuple<StringBuilder, int>> mStack = new Stack<Tuple<StringBuilder, int>>();

		public enum ConversionType {
			CharsToGlyphs,
			GlyphsToChars
		}

		public enum Direction {
			LeftToRight,
			RightToLeft
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal {
	using System.Collections.Generic;
	using System.Text;
	using Internal.MSOfficeDetails;
	/// <summary>
	/// Adds a bookmark and sets its title, a fixed value and the page index. When the rect parses,
	/// its first and fourth numbers go under one key in that order. Otherwise a fixed value is
	/// written twice under another key. One more fixed value then follows under the first key
	/// either way.
	/// </summary>
	internal static class BookmarkBuilder {
		public static int MakeAndAddBookmark(MSOfficeDetails.IDoc doc, string rect, string title, int pageIndex) {
			int newBookmark = doc.AddNewBookmark();
			double[] array = ConversionUtils.RectToDoubles(rect);
			doc.SetInfo(newBookmark, ae.amy(-1439009470), title);
			doc.SetInfo(newBookmark, ae.amy(-1439009424), ae.amy(-1439009436));
			doc.SetInfo(newBookmark, ae.amy(-1439009431), pageIndex);
			if (array != null) {
				doc.SetInfo(newBookmark, ae.amy(-1439009610), array[0]);
				doc.SetInfo(newBookmark, ae.amy(-1439009610), array[3]);
			} else {
				doc.SetInfo(newBookmark, ae.amy(-1439009660), ae.amy(-1438972361));
				doc.SetInfo(newBookmark, ae.amy(-1439009660), ae.amy(-1438972361));
			}
			doc.SetInfo(newBookmark, ae.amy(-1439009610), ae.amy(-1438955452));
			return newBookmark;
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal {
	
	/// <summary>
	/// Compares byte arrays by content. The same reference, including two nulls, counts as equal;
	/// one null, or different lengths, does not.
	/// </summary>
	internal sealed class ByteArrayComparer : IEqualityComparer<byte[]> {
		public bool Equals(byte[] x, byte[] y) {
			return StaticEquals(x, y);
		}

		public static bool StaticEquals(byte[] x, byte[] y) {
			if (x == y) {
				return true;
			}
			if (x == null || y == null || x.Length != y.Length) {
				return false;
			}
			for (int i = 0; i < x.Length; i++) {
				if (x[i] != y[i]) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Starts from the length and folds in each byte and its index as hash * 33 + byte + index,
		/// so {1, 2} goes 2, 67, 2214. Equal contents always hash alike. A null array throws
		/// NullReferenceException.
		/// </summary>
		public int GetHashCode(byte[] data) {
			int hash = data.Length;
			for (int i = 0; i < data.Length; i++) {
				hash = (hash << 5) + hash + data[i] + i;
			}
			return hash;
		}
	}
}
