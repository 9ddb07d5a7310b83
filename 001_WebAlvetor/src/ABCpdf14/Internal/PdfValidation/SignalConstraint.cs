/*
 * Constraint of type Signal that names a signal by Index and Global and carries ConstraintFlags.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal class SignalConstraint : SignalConstraintBase
	{
		public readonly bool Global;
		public readonly int Index;
		public readonly ConstraintFlags Flags;

		public SignalConstraint(int index, ConstraintFlags flags)
			: this(false, index, flags)
		{
		}

		/// <summary>
		/// Only subclasses can set global to true; the public constructor always passes false.
		/// </summary>
		protected SignalConstraint(bool global, int index, ConstraintFlags flags)
		{
			Global = global;
			Index = index;
			Flags = flags;
		}

		public override ConstraintType Type
		{
			get
			{
				return ConstraintType.Signal;
			}
		}
	}
}
