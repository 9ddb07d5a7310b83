/*
 * Signal of type RectangleEmpty. It is made plain, or through NewNotEmpty with the Not flag, which
 * makes Signal.Operate invert its input.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class RectangleEmptySignal : Signal
	{
		public RectangleEmptySignal(int index)
			: base(SignalFlags.None, index)
		{
		}

		private RectangleEmptySignal(SignalFlags flags, int index)
			: base(flags, index)
		{
		}

		/// <summary>
		/// Sets the Not flag, which turns the signal into its negation.
		/// </summary>
		public static RectangleEmptySignal NewNotEmpty(int index)
		{
			return new RectangleEmptySignal(SignalFlags.Not, index);
		}

		public override SignalType Type
		{
			get
			{
				return SignalType.RectangleEmpty;
			}
		}
	}
}
