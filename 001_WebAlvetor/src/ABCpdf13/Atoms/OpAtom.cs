using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;

using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// An atom representing an operator.
	/// </summary>
	[Category("Component")]
	[Description("An atom which represents a content stream operator.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class OpAtom : Atom,
		IEquatable<OpAtom>, IComparable<OpAtom> {

		/// <summary>
		/// Shared zero-length arrays act as a flag meaning "caller does not want this output". They
		/// are never written to.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly Atom[] emptyParams = new Atom[0];
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly int[] emptyParamIndices = new int[0];

		/// <summary>
		/// Wraps an existing native atom; the public constructors below create a new one instead.
		/// </summary>
		internal OpAtom(Internal.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create an operator atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create an operator atom.")]
		public OpAtom() {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Op);
		}

		/// <summary>
		/// Create an operator atom for a string.
		/// </summary>
		/// <param name="value">The string to use.</param>
		[Category("Settings")]
		[Description("Create an operator atom for a string.")]
		public OpAtom(string value) {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Op);
			// A null value leaves the operator text unset instead of passing null to the native
			// setter.
			if (value != null) mAtom.set_PropString(Internal.AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the operator.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the operator.")]
		public string Text {
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropString(Internal.AtomMethod.Text, 0)); }
			set { mAtom.set_PropString(Internal.AtomMethod.Text, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Test whether the two OpAtoms are the same.
		/// </summary>
		/// <param name="other">The object to compare against.</param>
		/// <returns>Whether the two objects are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two OpAtoms are the same.")]
		public bool Equals(OpAtom other) {
			return base.Equals(other);
		}

		public int CompareTo(OpAtom other) { return base.CompareTo(other); }

		/// <summary>
		/// Finds all the OpAtom entries in an array.
		/// </summary>
		/// <remarks>
		/// The return value maps pairs of operator names and indices into the array.
		/// </remarks>
		/// <param name="array">The array to search.</param>
		/// <returns>The list of operator names and indices found.</returns>
		[Category("Settings")]
		[Description("Finds all the OpAtom entries in an array.")]
		public static IList<Tuple<string, int>> Find(ArrayAtom array) {
			// A null name set means operators of every name are returned.
			var result = Internal.ObjectUtils.FindOpAtoms(array.mAtom, null);
			GC.KeepAlive(array);
			return result;
		}

		/// <summary>
		/// Finds all the <see cref="OpAtom"/> entries in an <see cref="ArrayAtom"/>. The operators
		/// must have names in the given set.
		/// </summary>
		/// <param name="array"><see cref="ArrayAtom"/> to search.</param>
		/// <param name="names">Set of acceptable names.</param>
		/// <returns>List of operator names and indices found.</returns>
		[Category("Settings")]
		[Description("Finds all the OpAtom entries in an array.")]
		public static IList<Tuple<string, int>> Find(ArrayAtom array, string[] names) {
			var result = Internal.ObjectUtils.FindOpAtoms(array.mAtom, names);
			GC.KeepAlive(array);
			return result;
		}

		/// <summary>
		/// Returns the parameter atom using the standard parse for a given operator/index pair.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="index">The index of the operator.</param>
		/// <returns>The parameter atom or null.</returns>
		public static Atom GetParameter(ArrayAtom array, int index) {
			// Both array outputs are given as empty arrays, so only single-operand operators
			// produce a result here. Multi-operand operators return null.
			Atom singleResult = null;
			Atom[] result = emptyParams;
			int singleIndex = -1;
			int[] indices = emptyParamIndices;
			GetFollowing(array, index, false, out singleResult, ref result, out singleIndex, ref indices);
			return singleResult;
		}

		/// <summary>
		/// Returns the parameter atoms using the standard parse for a given operator/index pair.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="index">The index of the operator.</param>
		/// <returns>The parameter atoms or null.</returns>
		public static Atom[] GetParameters(ArrayAtom array, int index) {
			Atom singleResult = null;
			// A null result asks GetFollowing to fill the atom array. Indices are marked as not
			// wanted.
			Atom[] result = null;
			int singleIndex = -1;
			int[] indices = emptyParamIndices;
			GetFollowing(array, index, false, out singleResult, ref result, out singleIndex, ref indices);
			// A single operand is wrapped in a one-element array, so callers always receive an
			// array or null.
			return singleResult == null ? result : new Atom[] { singleResult };
		}

		/// <summary>
		/// Returns the parameter index using the standard parse for a given operator/index pair.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="index">The index of the operator.</param>
		/// <returns>The parameter index or -1.</returns>
		internal static int GetParameterIndex(ArrayAtom array, int index) {
			Atom singleResult = null;
			// Both array outputs are marked as not wanted, so only single-operand operators
			// produce an index. Others give -1.
			Atom[] result = emptyParams;
			int singleIndex = -1;
			int[] indices = emptyParamIndices;
			GetFollowing(array, index, false, out singleResult, ref result, out singleIndex, ref indices);
			return singleIndex;
		}

		/// <summary>
		/// Returns the parameter indices using the standard parse for a given operator/index pair.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="index">The index of the operator.</param>
		/// <returns>The parameter indices.</returns>
		internal static int[] GetParameterIndices(ArrayAtom array, int index) {
			Atom singleResult = null;
			Atom[] result = emptyParams;
			int singleIndex = -1;
			// A null indices value asks GetFollowing to fill the index array. Atoms are marked as
			// not wanted.
			int[] indices = null;
			GetFollowing(array, index, false, out singleResult, ref result, out singleIndex, ref indices);
			return singleIndex < 0 ? indices : new int[] { singleIndex };
		}

		/// <summary>
		/// Operands are read backwards from the operator position. A null ref array means "fill
		/// it"; a non-null array is left as it is. Every caller shown here passes strict as false.
		/// </summary>
		private static void GetFollowing(ArrayAtom array, int index,
			bool strict,
			out Atom singleResult, ref Atom[] result,
			out int singleIndex, ref int[] indices) {
			singleResult = null;
			singleIndex = -1;
			// Throws InvalidCastException if the element at index is not an operator.
			var op = (OpAtom)array[index];
			var text = op.Text;
			if (text == null) return;
			switch (text) {
				case "b":
				case "B":
				case "b*":
				case "B*":
				case "f":
				case "F":
				case "f*":
				case "h":
				case "n":
				case "q":
				case "Q":
				case "s":
				case "S":
				case "W":
				case "W*":
				case "T*":
				case "BT":
				case "ET":
				case "BX":
				case "EX":
				case "EMC":
					// no operands
					result = emptyParams;
					indices = emptyParamIndices;
					return;
				case "cs":
				case "CS":
				case "gs":
				case "Do":
				case "MP":
				case "ri":
				case "sh":
				case "BMC":
					// name
					singleResult = index > 0 ? array[index - 1] as NameAtom : null;
					singleIndex = singleResult != null ? index - 1 : -1;
					return;
				case "g":
				case "G":
				case "i":
				case "j":
				case "J":
				case "M":
				case "w":
				case "Tc":
				case "TL":
				case "Tr":
				case "Ts":
				case "Tw":
				case "Tz":
					// number
					singleResult = index > 0 ? array[index - 1] as NumAtom : null;
					singleIndex = singleResult != null ? index - 1 : -1;
					return;
				case "'":
				case "Tj":
					// string
					singleResult = index > 0 ? array[index - 1] as StringAtom : null;
					singleIndex = singleResult != null ? index - 1 : -1;
					return;
				case "TJ": {
						// array of numbers and strings
						if (index <= 0) return;
						var textArray = array[index - 1] as ArrayAtom;
						// Strict mode rejects a TJ array that holds anything other than numbers
						// and strings.
						if (textArray != null && strict) {
							int count = textArray.Count;
							for (int i = 0; i < count; i++) {
								var item = textArray[i];
								if (!(item is NumAtom) && !(item is StringAtom)) {
									textArray = null;
									break;
								}
							}
						}
						singleResult = textArray;
						singleIndex = singleResult != null ? index - 1 : -1;
						return;
					}
				case "d": {
						// array number
						if (index <= 1 || (result != null && indices != null)) return;
						var dashArray = array[index - 2] as ArrayAtom;
						var phase = array[index - 1] as NumAtom;
						if (dashArray != null && strict) {
							int count = dashArray.Count;
							for (int i = 0; i < count; i++) {
								if (!(dashArray[i] is NumAtom)) {
									dashArray = null;
									break;
								}
							}
						}
						// Nothing is filled unless both operands have the right type, so the two
						// outputs stay consistent.
						if (dashArray == null || phase == null) return;
						if (result == null) {
							result = new Atom[] { dashArray, phase };
						}
						if (indices == null) {
							indices = new int[] { index - 2, index - 1 };
						}
						return;
					}
				case "DP":
				case "BDC": {
						// name and name or dict
						if (index <= 1 || (result != null && indices != null)) return;
						var tag = array[index - 2] as NameAtom;
						var properties = array[index - 1];
						if (tag == null || (!(properties is NameAtom) && !(properties is DictAtom))) return;
						if (result == null) {
							result = new Atom[] { tag, properties };
						}
						if (indices == null) {
							indices = new int[] { index - 2, index - 1 };
						}
						return;
					}
				case "Tf": {
						// name number
						if (index <= 1 || (result != null && indices != null)) return;
						var nameAtom = array[index - 2] as NameAtom;
						var numAtom = array[index - 1] as NumAtom;
						if (nameAtom == null || numAtom == null) return;
						if (result == null) {
							result = new Atom[] { nameAtom, numAtom };
						}
						if (indices == null) {
							indices = new int[] { index - 2, index - 1 };
						}
						return;
					}
				case "\"": {
						// 2 x num string
						if (index <= 2 || (result != null && indices != null)) return;
						var s0 = array[index - 3] as NumAtom;
						var s1 = array[index - 2] as NumAtom;
						var s2 = array[index - 1] as StringAtom;
						if (s0 == null || s1 == null || s2 == null) return;
						if (result == null) {
							result = new Atom[] { s0, s1, s2 };
						}
						if (indices == null) {
							indices = new int[] { index - 3, index - 2, index - 1 };
						}
						return;
					}
				case "l":
				case "m":
				case "d0":
				case "Td":
				case "TD":
					// Fixed-count numeric operators; the count matches the operator's operand
					// list.
					if (result != null && indices != null) return;
					GetParameters(array, index, 2, ref result, ref indices);
					return;
				case "rg":
				case "RG":
					if (result != null && indices != null) return;
					GetParameters(array, index, 3, ref result, ref indices);
					return;
				case "k":
				case "K":
				case "v":
				case "y":
				case "re":
					if (result != null && indices != null) return;
					GetParameters(array, index, 4, ref result, ref indices);
					return;
				case "c":
				case "cm":
				case "Tm":
				case "d1":
					if (result != null && indices != null) return;
					GetParameters(array, index, 6, ref result, ref indices);
					return;
				case "sc":
				case "SC":
				case "scn":
				case "SCN": {
						// numbers or last name if present
						bool endsWithName = text.Length == 3;
						if (index > 0) {
							if (result == null || indices == null) {
								List<Atom> dr = (result == null) ? new List<Atom>() : null;
								List<int> di = (indices == null) ? new List<int>() : null;
								if (endsWithName) {
									var nameAtom = array[index - 1] as NameAtom;
									if (nameAtom != null) {
										if (dr != null) dr.Add(nameAtom);
										if (di != null) di.Add(index - 1);
										// Steps past the name so that the number scan starts just
										// before it.
										--index;
									}
								}
								// Numbers are collected backwards until a non-number is reached,
								// then reversed into document order.
								for (int i = 1; i <= index; ++i) {
									var numAtom = array[index - i] as NumAtom;
									if (numAtom == null) break;
									if (dr != null) dr.Add(numAtom);
									if (di != null) di.Add(index - i);
								}
								// Empty lists leave the outputs null, so an operator with no
								// operands reports none.
								if (dr != null && dr.Count > 0) {
									dr.Reverse();
									result = dr.ToArray();
								}
								if (di != null && di.Count > 0) {
									di.Reverse();
									indices = di.ToArray();
								}
							}
						}
						return;
					}
				default:
					return;
			}
		}

		/// <summary>
		/// Reads count numbers just before index. A zero-length array, as passed by callers that do
		/// not want that output, receives no writes.
		/// </summary>
		private static void GetParameters(ArrayAtom array, int index, int count, ref Atom[] result, ref int[] indices) {
			// Too few earlier elements leaves both outputs unchanged.
			if (index >= count) {
				if (result == null) {
					result = new Atom[count];
				}
				if (indices == null) {
					indices = new int[count];
				}
				for (var i = 0; i < count; i++) {
					var p = array[index - count + i] as NumAtom;
					if (p == null) {
						if (i < result.Length) {
							// A non-number operand discards the atom result.
							result = null;
						}
						if (i >= indices.Length) {
							break;
						}
						indices = null;
						return;
					}
					else {
						if (i < result.Length) {
							result[i] = p;
						}
						if (i < indices.Length) {
							indices[i] = index - count + i;
						}
					}
				}
			}
		}
	}
}
