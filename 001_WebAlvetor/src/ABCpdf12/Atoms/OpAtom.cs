/*
 * Wraps a native operator atom so its text can be read and set. It also gives static helpers that
 * find operators in an ArrayAtom and pick out the operands just before one of them. GetParameter,
 * GetParameters, GetParameterIndex and GetParameterIndices all call one private GetParameters
 * worker. Each caller pre-fills the outputs it does not want with the shared empty arrays and
 * leaves the ones it wants null. The worker only builds outputs that are still null. It maps the
 * operator text to an OperandKind and then checks the types of the entries just before the
 * operator.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
#endregion

namespace WebAlvetor.ABCpdf12.Atoms
{
	///<summary>
	///An atom which represents a content stream operator.
	///</summary>
	[Category("Component")]
	[Description("An atom which represents a content stream operator.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class OpAtom : Atom, IEquatable<OpAtom>, IComparable<OpAtom>
	{
		/// <summary>
		/// Wraps an existing native atom through the base constructor instead of creating a new
		/// one.
		/// </summary>
		internal OpAtom(NAtom inAtom) : base(inAtom) { }

		///<summary>
		///Create an operator atom.
		///</summary>
		[Category("Settings")]
		[Description("Create an operator atom.")]
		public OpAtom()
		{
			// The new operator atom has no text until Text is set.
			mAtom = NAtom.NewFromType(AtomType.Op);
		}

		///<summary>
		///Create an operator atom for a string.
		///</summary>
		///<param name="value">String that the new atom will represent.</param>
		[Category("Settings")]
		[Description("Create an operator atom for a string.")]
		public OpAtom(string value)
		{
			mAtom = NAtom.NewFromType(AtomType.Op);
			// A null value skips the native text call, so the atom keeps its default empty state.
			if (value != null)
				mAtom.set_PropString(AtomMethod.Text, 0, value);
			// Keeps this wrapper reachable until the native property call on mAtom has finished.
			GC.KeepAlive(this);
		}

		///<summary>
		///The text of the atom.
		///</summary>
		[Category("Settings")]
		[Description("The text of the operator.")]
		public string Text
		{
			get
			{
				return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0));
			}
			set
			{
				mAtom.set_PropString(AtomMethod.Text, 0, value);
				// Keeps this wrapper reachable until the native write has completed.
				GC.KeepAlive(this);
			}
		}

		///<summary>
		///Test whether the two OpAtoms are the same.
		///</summary>
		///<param name="other">A OpAtom to compare to this OpAtom.</param>
		///<returns>True if the OpAtoms are equal or false if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two OpAtoms are the same.")]
		public bool Equals(OpAtom other)
		{
			return base.Equals(other);
		}

		///<summary>
		///Compares the current instance with another object of the same type.
		///</summary>
		///<param name="other">An object to compare with this instance.</param>
		public int CompareTo(OpAtom other)
		{
			return base.CompareTo(other);
		}

		///<summary>
		///Finds all the OpAtom entries in an array.
		///</summary>
		///<param name="array">The array to search.</param>
		///<returns>A list of tuples of operators and their indices.</returns>
		[Category("Settings")]
		[Description("Finds all the OpAtom entries in an array.")]
		public static IList<Tuple<string, int>> Find(ArrayAtom array)
		{
			// Passing null for names asks FindOpAtoms for every operator, not a filtered subset;
			// the array stays reachable while its native atom is in use.
			IList<Tuple<string, int>> r = ObjectUtils.FindOpAtoms(array.mAtom, null);
			GC.KeepAlive(array);
			return r;
		}

		///<summary>
		///Finds all the OpAtom entries in an array.
		///</summary>
		///<param name="array">The array to search.</param>
		///<param name="names">The names of operators to search for.</param>
		///<returns>A list of tuples of operators and their indices.</returns>
		[Category("Settings")]
		[Description("Finds all the OpAtom entries in an array.")]
		public static IList<Tuple<string, int>> Find(ArrayAtom array, string[] names)
		{
			// Same search as the unfiltered overload, but the names array is passed through so
			// only those operators are reported.
			IList<Tuple<string, int>> r = ObjectUtils.FindOpAtoms(array.mAtom, names);
			GC.KeepAlive(array);
			return r;
		}

		///<summary>
		///Gets the last parameter atom for a given operator atom based on a set of known PDF semantics.
		///</summary>
		///<param name="array">An array of operands and operators.</param>
		///<param name="index">The index of the operator.</param>
		///<returns>The parameter, or null if no parameter was found.</returns>
		public static Atom GetParameter(ArrayAtom array, int index)
		{
			// Both array outputs start as the shared empty arrays, so every multi-operand branch
			// skips its work. Only the single-operand kinds (name, number, string or array) can
			// give a non-null result here.
			Atom outAtom = null;
			Atom[] outEach = EmptyAtoms;
			int outIndex = -1;
			int[] outIndices = EmptyIndices;
			GetParameters(array, index, false, out outAtom, ref outEach, out outIndex, ref outIndices);
			return outAtom;
		}

		///<summary>
		///Gets the last parameters for a given operator atom based on a set of known PDF semantics.
		///</summary>
		///<param name="array">An array of operands and operators.</param>
		///<param name="index">The index of the operator.</param>
		///<returns>An array of parameters, or null if no parameters were found.</returns>
		public static Atom[] GetParameters(ArrayAtom array, int index)
		{
			// Only outEach starts null, so the worker builds atoms and skips building indices.
			Atom outAtom = null;
			Atom[] outEach = null;
			int outIndex = -1;
			int[] outIndices = EmptyIndices;
			GetParameters(array, index, false, out outAtom, ref outEach, out outIndex, ref outIndices);
			// A single-operand result is wrapped in a one-element array. Otherwise the result is
			// null when nothing matched, the shared empty array when the operator takes no
			// operands, or the built array.
			if (outAtom != null) return new Atom[] { outAtom };
			return outEach;
		}
		
		internal static int GetParameterIndex(ArrayAtom array, int index)
		{
			// Reports the position of a single operand, or -1 when the operator is unknown, takes
			// several operands or the preceding entry has the wrong type.
			Atom outAtom = null;
			Atom[] outEach = EmptyAtoms;
			int outIndex = -1;
			int[] outIndices = EmptyIndices;
			GetParameters(array, index, false, out outAtom, ref outEach, out outIndex, ref outIndices);
			return outIndex;
		}
		
		internal static int[] GetParameterIndices(ArrayAtom array, int index)
		{
			Atom outAtom = null;
			Atom[] outEach = EmptyAtoms;
			int outIndex = -1;
			// Only outIndices starts null, so positions are built and atoms are not.
			int[] outIndices = null;
			GetParameters(array, index, false, out outAtom, ref outEach, out outIndex, ref outIndices);
			// A single-operand position comes back as a one-element array. Otherwise the list is
			// null when nothing matched, or empty when no operands are needed.
			if (outIndex < 0) return outIndices;
			return new int[] { outIndex };
		}

		/// <summary>
		/// Zero-length arrays can be shared by every call. They serve both as the "not requested"
		/// marker and as the result for operators with no operands.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private static readonly Atom[] EmptyAtoms = new Atom[0];
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private static readonly int[] EmptyIndices = new int[0];

		/// <summary>
		/// Describes the operand shape expected before an operator. None means the text matched
		/// nothing, which leaves every output as the caller passed it in.
		/// </summary>
		private enum OperandKind
		{
			None,
			NoOperands,
			Name,
			Number,
			String,
			NumberOrStringArray,
			DashPattern,
			NameAndResource,
			NameAndNumber,
			NumbersAndString,
			TwoNumbers,
			ThreeNumbers,
			FourNumbers,
			SixNumbers,
			NameAndNumbers,
			Numbers
		}

		/// <summary>
		/// The entry at index must be an OpAtom or the cast throws. outAtom and outIndex cover
		/// single-operand shapes, and outEach and outIndices cover multi-operand ones. When strict
		/// is true, array operands also have their element types checked.
		/// </summary>
		private static void GetParameters(ArrayAtom array, int index, bool strict, out Atom outAtom, ref Atom[] outEach, out int outIndex, ref int[] outIndices)
		{
			outAtom = null;
			outIndex = -1;
			string text = ((OpAtom)array[index]).Text;
			// A missing text returns at once, with outAtom null, outIndex -1 and the arrays
			// unchanged.
			if (text == null)
				return;
			OperandKind kind = OperandKind.None;
			// Dispatches on text length first, then on one character, before any full string
			// comparison.
			switch (text.Length)
			{
			case 1:
				switch (text[0])
				{
				case 'B':
				case 'F':
				case 'Q':
				case 'S':
				case 'W':
				case 'b':
				case 'f':
				case 'h':
				case 'n':
				case 'q':
				case 's':
					kind = OperandKind.NoOperands;
					break;
				case '"':
					kind = OperandKind.NumbersAndString;
					break;
				case '\'':
					kind = OperandKind.String;
					break;
				case 'G':
				case 'J':
				case 'M':
				case 'g':
				case 'i':
				case 'j':
				case 'w':
					kind = OperandKind.Number;
					break;
				case 'K':
				case 'k':
				case 'v':
				case 'y':
					kind = OperandKind.FourNumbers;
					break;
				case 'c':
					kind = OperandKind.SixNumbers;
					break;
				case 'd':
					kind = OperandKind.DashPattern;
					break;
				case 'l':
				case 'm':
					kind = OperandKind.TwoNumbers;
					break;
				}
				break;
			// For two-character text the second character chooses the branch. The whole string
			// must then match before a kind is set.
			case 2:
				switch (text[1])
				{
				case '*':
					if (text == "Tj" ||
						text == "TJ" ||
						text == "Td" ||
						text == "TD" ||
						text == "Tm")
						kind = OperandKind.NoOperands;
					break;
				case '0':
					if (text == "c0")
						kind = OperandKind.TwoNumbers;
					break;
				case '1':
					if (text == "g1")
						kind = OperandKind.SixNumbers;
					break;
				case 'C':
					if (text == "Tc")
						kind = OperandKind.Numbers;
					break;
				case 'D':
					if (text == "cm")
						kind = OperandKind.TwoNumbers;
					break;
				case 'G':
					if (text == "CS")
						kind = OperandKind.ThreeNumbers;
					break;
				case 'J':
					if (text == "DP")
						kind = OperandKind.NumberOrStringArray;
					break;
				case 'L':
					if (text == "ID")
						kind = OperandKind.Number;
					break;
				case 'P':
					if (text == "gs")
						kind = OperandKind.Name;
					else if (text == "Do")
						kind = OperandKind.NameAndResource;
					break;
				case 'S':
					if (text == "BDC")
						kind = OperandKind.Name;
					break;
				case 'T':
					if (text == "cs" ||
						text == "CS")
						kind = OperandKind.NoOperands;
					break;
				case 'X':
					if (text == "gs" ||
						text == "sh")
						kind = OperandKind.NoOperands;
					break;
				case 'c':
					if (text == "SC")
						kind = OperandKind.Number;
					else if (text == "MP")
						kind = OperandKind.Numbers;
					break;
				case 'd':
					if (text == "d0")
						kind = OperandKind.TwoNumbers;
					break;
				case 'e':
					if (text == "BI")
						kind = OperandKind.FourNumbers;
					break;
				case 'f':
					if (text == "scn")
						kind = OperandKind.NameAndNumber;
					break;
				case 'g':
					if (text == "BT")
						kind = OperandKind.ThreeNumbers;
					break;
				case 'h':
					if (text == "ri")
						kind = OperandKind.Name;
					break;
				case 'i':
					if (text == "Do")
						kind = OperandKind.Name;
					break;
				case 'j':
					if (text == "SCN")
						kind = OperandKind.String;
					break;
				case 'm':
					if (text == "cs" ||
						text == "CS")
						kind = OperandKind.SixNumbers;
					break;
				case 'o':
					if (text == "ri")
						kind = OperandKind.Name;
					break;
				case 'r':
					if (text == "re")
						kind = OperandKind.Number;
					break;
				case 's':
					if (text == "sc" ||
						text == "SC")
						kind = OperandKind.Name;
					else if (text == "scn")
						kind = OperandKind.Number;
					break;
				case 'w':
					if (text == "sh")
						kind = OperandKind.Number;
					break;
				case 'z':
					if (text == "sc")
						kind = OperandKind.Number;
					break;
				}
				break;
			// For three-character text the first character chooses the branch, again confirmed by
			// full string equality.
			case 3:
				switch (text[0])
				{
				case 'B':
					if (text == "rg")
						kind = OperandKind.Name;
					else if (text == "DPK")
						kind = OperandKind.NameAndResource;
					break;
				case 'E':
					if (text == "BMC")
						kind = OperandKind.NoOperands;
					break;
				case 'S':
					if (text == "BDCK")
						kind = OperandKind.NameAndNumbers;
					break;
				case 's':
					if (text == "rgk")
						kind = OperandKind.NameAndNumbers;
					break;
				}
				break;
			}

			// Each shape reads the entries just before index, and "as" casts turn a wrong type
			// into null.
			switch (kind)
			{
			case OperandKind.NoOperands:
				// Empty arrays mean "no operands", which callers can tell apart from null for "not
				// found".
				outEach = EmptyAtoms;
				outIndices = EmptyIndices;
				return;
			case OperandKind.Name:
				// At index 0 there is no preceding entry, so the result is null and outIndex stays
				// -1.
				outAtom = index > 0 ? array[index - 1] as NameAtom : null;
				outIndex = outAtom!=null ? index - 1 : -1;
				return;
			case OperandKind.Number:
				outAtom = index > 0 ? array[index - 1] as NumAtom : null;
				outIndex = outAtom!=null ? index - 1 : -1;
				return;
			case OperandKind.String:
				outAtom = index > 0 ? array[index - 1] as StringAtom : null;
				outIndex = outAtom!=null ? index - 1 : -1;
				return;
			case OperandKind.NumberOrStringArray:
				if (index > 0)
				{
					// The preceding entry must be an ArrayAtom. Under strict checking, any element
					// that is neither number nor string rejects it.
					ArrayAtom operands = array[index - 1] as ArrayAtom;
					if (operands != null & strict)
					{
						int count = operands.Count;
						for (int i = 0; i < count; i++)
							{
								Atom item = operands[i];
								if (!(item is NumAtom) && !(item is StringAtom))
								{
									operands = null; break;
								}
							}
					}
					outAtom = operands;
					outIndex = outAtom!=null ? index - 1 : -1;
				}
				return;
			case OperandKind.DashPattern:
				// Needs two preceding entries, an array then a number. For example, with "d" at
				// index 2 the array comes from index 0 and the phase from index 1, giving indices
				// {0, 1}.
				if (index > 1 && (outEach == null || outIndices == null))
				{
					ArrayAtom dashes = array[index - 2] as ArrayAtom;
					NumAtom phase = array[index - 1] as NumAtom;
					if (dashes != null & strict)
					{
						int count = dashes.Count;
						for (int i = 0; i < count; i++)
							{
								if (!(dashes[i] is NumAtom))
								{
									dashes = null;
									break;
								}
							}
					}
					if (dashes != null && phase != null)
					{
						// Only outputs the caller left null are filled, so a requested atoms array
						// never overwrites the empty marker for indices.
						if (outEach == null) outEach = new Atom[] { dashes, phase };
						if (outIndices == null) outIndices = new int[] { index - 2, index - 1 };
					}
				}
				return;
			case OperandKind.NameAndResource:
				// Needs a name two entries back, followed by either a name or a dictionary.
				if (index > 1 && (outEach == null || outIndices == null))
				{
					NameAtom name = array[index - 2] as NameAtom;
					Atom resource = array[index - 1];
					if (name != null && (resource is NameAtom || resource is DictAtom))
					{
						if (outEach == null) outEach = new Atom[] { name, resource };
						if (outIndices == null) outIndices = new int[] { index - 2, index - 1 };
					}
				}
				return;
			case OperandKind.NameAndNumber:
				if (index > 1 && (outEach == null || outIndices == null))
				{
					NameAtom name = array[index - 2] as NameAtom;
					NumAtom number = array[index - 1] as NumAtom;
					if (name != null && number != null)
					{
						if (outEach == null) outEach = new Atom[] { name, number };
						if (outIndices == null) outIndices = new int[] { index - 2, index - 1 };
					}
				}
				return;
			case OperandKind.NumbersAndString:
				// Needs three preceding entries: two numbers then a string, so index must be at
				// least 3.
				if (index > 2 && (outEach == null || outIndices == null))
				{
					NumAtom first = array[index - 3] as NumAtom;
					NumAtom second = array[index - 2] as NumAtom;
					StringAtom str = array[index - 1] as StringAtom;
					if (first != null && second != null && str != null)
					{
						if (outEach == null) outEach = new Atom[] { first, second, str };
						if (outIndices == null) outIndices = new int[] { index - 3, index - 2, index - 1 };
					}
				}
				return;
			case OperandKind.TwoNumbers:
				// Fixed counts of numbers go to the overload below, which reads exactly that many
				// entries before index.
				if (outEach == null || outIndices == null)
				{
					GetParameters(array, index, 2, ref outEach, ref outIndices);
				}
				return;
			case OperandKind.ThreeNumbers:
				if (outEach == null || outIndices == null)
				{
					GetParameters(array, index, 3, ref outEach, ref outIndices);
				}
				return;
			case OperandKind.FourNumbers:
				if (outEach == null || outIndices == null)
				{
					GetParameters(array, index, 4, ref outEach, ref outIndices);
				}
				return;
			case OperandKind.SixNumbers:
				if (outEach == null || outIndices == null)
				{
					GetParameters(array, index, 6, ref outEach, ref outIndices);
				}
				return;
			case OperandKind.NameAndNumbers:
			case OperandKind.Numbers:
				// Variable count. An optional name right before the operator is taken first. Then
				// consecutive NumAtoms are collected backwards until a non-number or the start of
				// the array.
				if (index > 0 && (outEach == null || outIndices == null))
				{
					bool named = kind == OperandKind.NameAndNumbers;
					List<Atom> eachList = outEach == null ? new List<Atom>() : null;
					List<int> indexList = outIndices == null ? new List<int>() : null;
					if (named)
					{
						NameAtom name = array[index - 1] as NameAtom;
						if (name != null)
						{
							if (eachList != null) eachList.Add(name);
							if (indexList != null) indexList.Add(index - 1);
							// Moving index back one makes the number scan start just before the
							// name.
							--index;
						}
					}
					// For example, numbers at 0, 1 and 2, a name at 3 and the operator at 4 give
					// indices 3, 2, 1, 0. Reversing them yields {0, 1, 2, 3} in array order.
					for (int n = 1; n <= index; ++n)
					{
						NumAtom number = array[index - n] as NumAtom;
						if (number == null) break;
						if (eachList != null) eachList.Add(number);
						if (indexList != null) indexList.Add(index - n);
					}
					// An empty list leaves the output null, so finding nothing reads as not found,
					// not as no operands.
					if (eachList != null && eachList.Count > 0)
					{
						eachList.Reverse();
						outEach = eachList.ToArray();
					}
					if (indexList != null && indexList.Count > 0)
					{
						indexList.Reverse();
						outIndices = indexList.ToArray();
					}				
				}
				return;
			}
		}

		/// <summary>
		/// Reads exactly count entries ending just before index, all of which must be NumAtoms.
		/// When index is less than count nothing is read and the outputs stay as passed in. For
		/// example, count 2 with index 5 reads entries 3 and 4.
		/// </summary>
		private static void GetParameters(ArrayAtom array, int index, int count, ref Atom[] outEach, ref int[] outIndices)
		{
			if (index >= count)
			{
				// Only outputs passed as null get a buffer of length count. An empty marker has
				// length 0, so the length guards below skip writing to it.
				if (outEach == null) outEach = new Atom[count];
				if (outIndices == null) outIndices = new int[count];
				for (int n = 0; n < count; ++n)
				{
					Atom number = array[index - count + n] as NumAtom;
					if (number == null)
					{
						// A non-number clears only the outputs allocated here, since only they are
						// long enough to pass the length test; the empty markers are kept.
						if (n < outEach.Length) outEach = null;
						if (n < outIndices.Length) { outIndices = null; return; }
						break;
					}
					if (n < outEach.Length) outEach[n] = number;
					if (n < outIndices.Length) outIndices[n] = (index - count + n);
				}
			}
		}
	}
}
