/*
 * Carries a numeric value, with its index, as a Number signal with no signal flags.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal sealed class NumberSignal : Signal
{
	public readonly double Number;

	public override SignalType Type => SignalType.Number;

	public NumberSignal(int index, double num)
		: base(SignalFlags.None, index)
	{
		Number = num;
	}
}
