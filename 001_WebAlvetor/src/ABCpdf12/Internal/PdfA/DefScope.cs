/*
 * A reference-counted scope for an atom and its parent, which also stores per-scope signals and
 * array-constraint values. The constructor starts the count at one, each AddRef needs a matching
 * SubtractRef, and Completed handlers run once the count reaches zero. Signals and constraints
 * live in 16-slot arrays created on first write.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class DefScope
	{
		int mRefs;
		public readonly Atom Atom;
		public readonly Atom Parent;
		CompleteMethod mCompleted;
		public event CompleteMethod Completed
		{
			// Retries the combine until no other thread has replaced the delegate between the read
			// and the compare-exchange; remove works the same way.
			add
			{
				CompleteMethod original = mCompleted, prev;
				do
				{
					prev = original;
					CompleteMethod combination = (CompleteMethod)Delegate.Combine(prev, value);
					original = Interlocked.CompareExchange(ref mCompleted, combination, prev); }
				while (!ReferenceEquals(original, prev));
			}
			remove
			{
				CompleteMethod original = mCompleted, prev;
				do
				{ 
					prev = original;
					CompleteMethod deletion = (CompleteMethod)Delegate.Remove(prev, value);
					original = Interlocked.CompareExchange(ref mCompleted, deletion, prev);
				}
				while (!ReferenceEquals(original, prev));
			}
		}
		public delegate void CompleteMethod();
		public DefScope(Atom atom, Atom parent)
		{
			mRefs = 1;
			Atom = atom;
			Parent = parent;
		}
		public void AddRef()
		{
			++mRefs;
		}
		public void SubtractRef()
		{
			// The handlers run on every call that leaves the count at or below zero, not only the
			// first.
			if (--mRefs <= 0 && mCompleted != null)
				mCompleted();
		}
		Signal[] mSignals;
		public Signal GetSignal(int index)
		{
			return mSignals == null ? null : mSignals[index];
		}
		public void Signal(Signal signal)
		{
			// Slots are indexed by signal.Index, so the index must be below 16. GetSignal returns
			// null for a slot until a signal is stored there.
			if (mSignals == null) mSignals = new Signal[16];
			mSignals[signal.Index] = signal;
		}
		Constraint[] mArrayConstraints;
		/// <summary>
		/// Max holds a single value per constraint. Values holds per-index values, and Index
		/// records the index written last.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		struct ArrayValue
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double Max;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Index;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double[] Values;
		}
		ArrayValue[] mArrayValues;
		/// <summary>
		/// Returns the constraint's slot, or the complement of the first free slot, or of the
		/// length if all slots are full. The -1 returned before any arrays exist equals ~0, meaning
		/// slot 0 is free. For slots A, B, empty, looking up C gives ~2, which is -3.
		/// </summary>
		public int GetArrayConstraintIndex(Constraint constraint)
		{
			if (mArrayConstraints == null)
				return -1;
			for (int i = 0; i < mArrayConstraints.Length; i++)
			{
				if (ReferenceEquals(mArrayConstraints[i], constraint))
					return i;
				if (mArrayConstraints[i] == null)
					return ~i;
			}
			return ~mArrayConstraints.Length;
		}
		public double GetArrayValue(int constraintIndex)
		{
			return mArrayValues[constraintIndex].Max;
		}
		public int GetArrayIndex(int constraintIndex)
		{
			return mArrayValues[constraintIndex].Index;
		}
		public double GetArrayValue(int constraintIndex, int index)
		{
			return mArrayValues[constraintIndex].Values[index];
		}
		public void SetArray(int constraintIndex, double value)
		{
			mArrayValues[constraintIndex].Max = value;
		}
		public void SetArray(int constraintIndex, int index, double value)
		{
			mArrayValues[constraintIndex].Index = index;
			mArrayValues[constraintIndex].Values[index] = value;
		}
		public void AddArrayConstraint(int constraintIndex, Constraint constraint, double value)
		{
			if (mArrayConstraints == null)
			{
				mArrayConstraints = new Constraint[16];
				mArrayValues = new ArrayValue[16];
			}
			mArrayConstraints[constraintIndex] = constraint;
			SetArray(constraintIndex, value);
		}
		public void AddArrayConstraint(int constraintIndex, Constraint constraint, int index, int numIndex, double value)
		{
			if (mArrayConstraints == null)
			{
				mArrayConstraints = new Constraint[16];
				mArrayValues = new ArrayValue[16];
			}
			mArrayConstraints[constraintIndex] = constraint;
			// Values is sized by numIndex only on first use; later calls keep the original array.
			if (mArrayValues[constraintIndex].Values == null)
				mArrayValues[constraintIndex].Values = new double[numIndex];
			SetArray(constraintIndex, index, value);
		}
	}
}
