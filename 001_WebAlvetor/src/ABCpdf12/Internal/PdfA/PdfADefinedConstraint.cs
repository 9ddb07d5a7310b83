/*
 * Defines a PdfA constraint that carries the PdfSpec it belongs to and reports its type as
 * Defined, leaving number, flags and clause to PdfAConstraint.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.Resolvers;
using WebAlvetor.ABCpdf12.Internal.Security;
using WebAlvetor.ABCpdf12.Internal.Tile;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class PdfADefinedConstraint : PdfAConstraint
	{
		public readonly PdfSpec PdfSpec;

		public PdfADefinedConstraint(int Number, ConstraintFlags Flags, PdfAClause Clause, PdfSpec PdfSpec) : base(Number, Flags, Clause)
		{
			this.PdfSpec = PdfSpec;
		}

		public override PdfAConstraintType PdfAType
		{
			get { return PdfAConstraintType.Defined; }
		}
	}
}
