/*
 * Abstract base for validation signals: an Index plus flags. Global reads one flag, and Operate
 * applies the Not flag to a boolean.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal abstract class Signal
	{
		public const int NoneIndex = Int32.MaxValue;
		public const int VersionIndex = Int32.MaxValue - 1;
		public const int IsTreeRootIndex = -1;
		public const int UserIndex = -2;
		private readonly SignalFlags flags;
		public readonly int Index;

		protected Signal(SignalFlags flags, int index)
		{
			this.flags = flags;
			Index = index;
		}

		public bool Global
		{
			get { return (flags & SignalFlags.Global) != 0; }
		}

		public virtual string SignalMessage
		{
			get { return null; }
		}

		public bool Operate(bool v)
		{
			// XOR with the Not flag: with Not set, true becomes false. Because XOR undoes itself,
			// Unoperate performs the same operation.
			return (flags & SignalFlags.Not) != 0 ^ v;
		}

		public bool Unoperate(bool v)
		{
			return Operate(v);
		}

		public abstract SignalType Type
		{
			get;
		}
	}
}
