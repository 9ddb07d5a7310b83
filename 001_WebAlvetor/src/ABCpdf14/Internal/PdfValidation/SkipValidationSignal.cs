/*
 * Signal of type SkipValidation with no flags, so it is never global and Operate passes its input
 * through unchanged.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class SkipValidationSignal : Signal
	{
		public SkipValidationSignal(int index)
			: base(SignalFlags.None, index)
		{
		}

		public override SignalType Type
		{
			get
			{
				return SignalType.SkipValidation;
			}
		}
	}
}
