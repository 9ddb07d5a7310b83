/*
 * Two PDF/A constraint kinds that each add one payload to the base constraint's index, flags and
 * clause: a set of text strings, or an index into a fixed set of unique-object signals. Each
 * reports its kind through PdfAType.
 */
#region

using System;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

#endregion

namespace WebAlvetor.ABCpdf14.Internal.PdfA {
  sealed class PdfATextConstraint : PdfAConstraint {
    public readonly String[] Texts;

    public PdfATextConstraint(Int32 index, ConstraintFlags flags, PdfAClause clause, params String[] texts)
      : base(index, flags, clause) {
      Texts = texts;
    }

    public override PdfAConstraintType PdfAType {
      get { return PdfAConstraintType.Text; }
    }
  } // class PdfATextConstraint

  sealed class PdfAUniqueObjConstraint : PdfAConstraint {
    /// <summary>
    /// UniqueSignalCount is one past the single index constant defined here.
    /// </summary>
    public const Int32 OutputIntent_DestOutputProfileSignalIndex = 0;
    public const Int32 UniqueSignalCount = 1;

    public readonly Int32 UniqueIndex;

    public PdfAUniqueObjConstraint(Int32 index, ConstraintFlags flags, PdfAClause clause, Int32 uniqueIndex)
      : base(index, flags, clause) {
      UniqueIndex = uniqueIndex;
    }

    public override PdfAConstraintType PdfAType {
      get { return PdfAConstraintType.UniqueObject; }
    }
  } // class PdfAUniqueObjConstraint
} // namespace WebAlvetor.ABCpdf14.Internal.PdfA
