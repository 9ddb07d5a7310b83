/*
 * Global signal constraint tied to a PdfSpec. Its index, Int32.MaxValue - 1, equals
 * Signal.VersionIndex.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class VersionConstraint : SignalConstraint
	{
		public readonly PdfSpec Spec;

		public VersionConstraint(PdfSpec pdfSpec, ConstraintFlags flags)
			: base(true, Int32.MaxValue - 1, flags)
		{
			Spec = pdfSpec;
		}
	}
}
