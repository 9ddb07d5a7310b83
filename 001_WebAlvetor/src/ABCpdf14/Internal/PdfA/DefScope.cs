/*
 * Tracks a single object or atom under validation together with its parent. It holds a reference
 * count, signals and per-constraint array state that checks share while the scope is open. The
 * count starts at one, AddRef raises it, and the SubtractRef that takes it to zero raises
 * Completed. Signals and array constraints live in fixed 16-slot arrays that are created on first
 * use, so every index must lie below 16.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal sealed class DefScope
{
    /// <summary>
    /// Starts at one for the creator. A matching SubtractRef is needed before Completed can fire.
    /// </summary>
    private int mOutstandingCount = 1;

    public readonly IndirectObject Object;
    public readonly Atom Atom;
    public readonly IndirectObject ParentObj;
    public readonly Atom Parent;

    public delegate void CompleteMethod();
    private CompleteMethod mCompleted;

    private Signal[] mSignals;

    private Constraint[] mArr;
    private ArrayState[] mArrState;

    public DefScope(in ObjectAndAtom atom, in ObjectAndAtom parent)
    {
        Object = atom.Object;
        Atom = atom.Atom;
        ParentObj = parent.Object;
        Parent = parent.Atom;
    }

    public event CompleteMethod Completed
    {
        // Lock-free update: it rebuilds the delegate from the value just read. It retries if
        // another thread swapped the field in the meantime.
        add
        {
            CompleteMethod start, val;
            start = mCompleted;
            do
            {
                val = start;
                CompleteMethod newval = (CompleteMethod)System.Delegate.Combine(val, value);
                start = Interlocked.CompareExchange(ref mCompleted, newval, val);
            }
            while (start != val);
        }

        remove
        {
            CompleteMethod start, val;
            start = mCompleted;
            do
            {
                val = start;
                CompleteMethod newval = (CompleteMethod)System.Delegate.Remove(val, value);
                start = Interlocked.CompareExchange(ref mCompleted, newval, val);
            }
            while (start != val);
        }
    }

    public ObjectAndAtom ObjectAndAtom
        => new (Object, Atom);
    public void AddRef()
        => ++mOutstandingCount;

    public void SubtractRef()
    {
        // The event fires on every call that leaves the count at zero or below, not just the
        // first.
        if (--mOutstandingCount <= 0)
            mCompleted?.Invoke();
    }

    public Signal GetSignal(int i)
        => mSignals == null ? null : mSignals[i];

    public void Signal(Signal signal)
    {
        if (mSignals == null)
            mSignals = new Signal[16];
        mSignals[signal.Index] = signal;
    }

    /// <summary>
    /// Returns the slot that holds the constraint. Otherwise it returns the complement of the first
    /// free slot. For example, with slots 0 and 1 used and no match the result is ~2, which is -3,
    /// and ~result gives 2 back. A null array gives -1, which is slot 0. A full array gives ~16.
    /// </summary>
    public int GetArrayConstraintIndex(Constraint constraint)
    {
        if (mArr == null)
            return -1;
        for (int i = 0; i < mArr.Length; ++i)
        {
            if (mArr[i] == constraint)
                return i;
            if (mArr[i] == null)
                return ~i;
        }
        return ~mArr.Length;
    }

    public double GetArrayValue(int i)
        => mArrState[i].Value;

    public int GetArrayIndex(int i)
        => mArrState[i].Index;

    /// <summary>
    /// Reads from the per-slot array that the indexed AddArrayConstraint creates. It fails if that
    /// overload never ran for slot i.
    /// </summary>
    public double GetArrayValue(int i, int index)
        => mArrState[i].ValueArr[index];

    public void SetArray(int i, double value)
        => mArrState[i].Value = value;

    public void SetArray(int i, int index, double value)
    {
        // Index remembers the position written last.
        mArrState[i].Index = index;
        mArrState[i].ValueArr[index] = value;
    }

    public void AddArrayConstraint(int i, Constraint constraint, double value)
    {
        if (mArr == null)
        {
            mArr = new Constraint[16];
            mArrState = new ArrayState[16];
        }
        mArr[i] = constraint;
        SetArray(i, value);
    }

    public void AddArrayConstraint(int i, Constraint constraint, int index, int capacity, double value)
    {
        if (mArr == null)
        {
            mArr = new Constraint[16];
            mArrState = new ArrayState[16];
        }
        mArr[i] = constraint;
        // The per-slot array is sized by the first call only. A later, larger capacity is ignored.
        if (mArrState[i].ValueArr == null)
            mArrState[i].ValueArr = new double[capacity];
        SetArray(i, index, value);
    }

    [StructLayout(LayoutKind.Auto)]
    private struct ArrayState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public double Value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Index;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public double[] ValueArr;
    }
}
