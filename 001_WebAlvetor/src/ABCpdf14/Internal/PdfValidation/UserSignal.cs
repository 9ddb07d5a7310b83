/*
 * Signal of type User that stores a second Global and Index pair alongside its own Index, matching
 * the shape of SignalConstraint's Global and Index fields.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class UserSignal : Signal
	{
		public readonly bool IndepGlobal;
		public readonly int IndepIndex;

		internal UserSignal(int index, bool indepGlobal, int indepIndex)
			: base(SignalFlags.None, index)
		{
			IndepGlobal = indepGlobal;
			IndepIndex = indepIndex;
		}

		public override SignalType Type
		{
			get
			{
				return SignalType.User;
			}
		}
	}
}
