/*
 * Provides a two-item value-type tuple that stores a System.ValueTuple and forwards most equality,
 * ordering, hashing and formatting to it. It adds the structural interfaces, with per-item
 * comparer logic when the other object is also an XTuple and Utilities helpers otherwise.
 * Conversion operators move values to and from Tuple and ValueTuple; those involving ValueTuple
 * are implicit and those involving Tuple explicit.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14 {

	//	As Tuple<T, T2>, but a value type

	public struct XTuple<T1, T2>:
		IComparable, IComparable<XTuple<T1, T2>>, IEquatable<XTuple<T1, T2>>,
		IStructuralComparable, IStructuralEquatable, ITuple
	{

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.ValueTuple<T1, T2> mTuple;

		public XTuple(in T1 item1, in T2 item2) {
			mTuple = new System.ValueTuple<T1, T2>(item1, item2);
		}

		/// <summary>
		/// A null reference tuple throws, which also applies to the explicit conversion from Tuple.
		/// </summary>
		public XTuple(Tuple<T1, T2> tuple) {
			if (tuple == null) {
				throw new ArgumentNullException(nameof(tuple));
			}
			mTuple = new System.ValueTuple<T1, T2>(tuple.Item1, tuple.Item2);
		}

		public XTuple(in System.ValueTuple<T1, T2> tuple) {
			mTuple = tuple;
		}

		internal WTuple<T1, T2> WTuple => new WTuple<T1, T2>(in mTuple);
		#region ITuple

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int System.Runtime.CompilerServices.ITuple.Length => 2;

		object System.Runtime.CompilerServices.ITuple.this[int index] => Utilities.InvokeITuple_Indexer(ref mTuple, index);

		#endregion
		#region Public fields

		/// <summary>
		/// Setting an item on a copy of the struct leaves the original unchanged, since the tuple
		/// field is stored by value.
		/// </summary>
		public T1 Item1 {
			get => mTuple.Item1;
			set => mTuple.Item1 = value;
		}

		public T2 Item2 {
			get => mTuple.Item2;
			set => mTuple.Item2 = value;
		}
		#endregion

		#region Object overrides

		public override string ToString() => mTuple.ToString();


		public override int GetHashCode() => mTuple.GetHashCode();


		/// <summary>
		/// An XTuple compares by its inner tuple; any other object goes to ValueTuple.Equals, so a
		/// boxed ValueTuple with equal items also counts as equal.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj is XTuple<T1, T2> other) {
				return mTuple.Equals(other.mTuple);
			}
			return mTuple.Equals(obj);
		}

		/// <summary>
		/// Accepts an XTuple or a ValueTuple of the same types; null sorts before this (result 1),
		/// and any other type throws.
		/// </summary>
		int IComparable.CompareTo(object obj) {
			if (obj is XTuple<T1, T2> objTuple) {
				return mTuple.CompareTo(objTuple.mTuple);
			}
			if (obj is System.ValueTuple<T1, T2> valTuple) {
				return mTuple.CompareTo(valTuple);
			}
			if (obj != null) {
				throw new ArgumentException(ExceptionResource.G0_ARGUMENT_TUPLE_MUST_BE_TYPE_OF_ARG1);
			}
			return 1;
		}
		#endregion

		#region IEquatable<Tuple<T1, T2>>

		public bool Equals(XTuple<T1, T2> other) {
			return mTuple.Equals(other.mTuple);
		}
		#endregion

		#region IComparable<Tuple<T1, T2>>

		public int CompareTo(XTuple<T1, T2> other) {
			return mTuple.CompareTo(other.mTuple);
		}
		#endregion

		#region IStructuralEquatable

		int IStructuralEquatable.GetHashCode(IEqualityComparer comparer) {
			return Utilities.InvokeIStructuralEquatable_GetHashCode(ref mTuple, comparer);
		}


		bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer) {
			if (!(other is XTuple<T1, T2>)) {
				return Utilities.InvokeIStructuralEquatable_Equals(ref mTuple, other, comparer);
			}
			XTuple<T1, T2> objTuple = (XTuple<T1, T2>)other;
			// Items are compared pairwise with the supplied comparer, Item1 first, and the second
			// check short-circuits when the first fails.
			return comparer.Equals(this.mTuple.Item1, objTuple.mTuple.Item1) && comparer.Equals(mTuple.Item2, objTuple.mTuple.Item2);
		}
		#endregion

		#region IStructuralComparable

		int IStructuralComparable.CompareTo(object other, IComparer comparer) {
			if (!(other is XTuple<T1, T2>)) {
				return Utilities.InvokeIStructuralComparable_CompareTo(ref mTuple, other, comparer);
			}
			XTuple<T1, T2> objTuple = (XTuple<T1, T2>)other;
			int c;
			// Item1 decides the order; Item2 is compared only when Item1 ties.
			c = comparer.Compare(mTuple.Item1, objTuple.mTuple.Item1);
			if (c != 0) return c;
			return comparer.Compare(mTuple.Item2, objTuple.mTuple.Item2);
		}
		#endregion

		#region Conversion

		public static explicit operator XTuple<T1, T2>(Tuple<T1, T2> tuple) => new XTuple<T1, T2>(tuple);
		
		public static explicit operator Tuple<T1, T2>(XTuple<T1, T2> tuple) => new Tuple<T1, T2>(tuple.mTuple.Item1, tuple.mTuple.Item2);

		public static implicit operator XTuple<T1, T2>(System.ValueTuple<T1, T2> tuple) => new XTuple<T1, T2>(tuple);

		public static implicit operator System.ValueTuple<T1, T2>(XTuple<T1, T2> tuple) => tuple.mTuple;
		
		#endregion
	}
}
