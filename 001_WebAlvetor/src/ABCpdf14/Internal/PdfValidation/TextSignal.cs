/*
 * Signal of type Text that carries a string. NewGlobal builds one with the Global flag, so
 * Signal.Global reports true.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class TextSignal : Signal
	{
		public readonly string Text;

		/// <summary>
		/// Plain instances carry no flags, so they are neither global nor negated.
		/// </summary>
		public TextSignal(int index, string text)
			: this(SignalFlags.None, index, text)
		{
		}

		private TextSignal(SignalFlags flags, int index, string text)
			: base(flags, index)
		{
			Text = text;
		}

		public static TextSignal NewGlobal(int index, string text)
		{
			return new TextSignal(SignalFlags.Global, index, text);
		}

		public override SignalType Type
		{
			get
			{
				return SignalType.Text;
			}
		}
	}
}
