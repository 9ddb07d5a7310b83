/*
 * Configures a PdfAssociationConformer from two options and supplies its identification values: a
 * fixed type and part, with no amendment, corrigendum or conformance value.
 */
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;



namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
internal sealed class PdfUAConformer : PdfAssociationConformer
{

public PdfUAConformer(Doc doc, bool fixMetadata, bool fixFonts) : base(doc)
    {
        this.FinishCreate();

        if (fixMetadata)
        {
            this.SetFlag(PdfAConformityName.HasDocXMP, true);
            this.SetFlag(PdfAConformityName.DocXMPFromInfo, true);
        }

        if (fixFonts)
        {
            this.SetFlag(PdfAConformityName.EmbedFont, true);
            this.SetFlag(PdfAConformityName.FontHasToUnicode, true);
        }
    }

public override string GetIdentificationType()
    {return am.bkj(1512574968);}

/// <summary>
/// Each identification getter sets outKeep to null, and only the type and part getters return a
/// value.
/// </summary>
public override string GetIdentificationPart(out string outKeep)
    {
        outKeep = null;
        return am.bkj(1512979699);
    }

public override string GetIdentificationAmd(out string outKeep)
    {
        outKeep = null;
        return null;
    }

public override string GetIdentificationCorr(out string outKeep)
    {
        outKeep = null;
        return null;
    }

public override string GetIdentificationConformance(out string outKeep)
    {
        outKeep = null;
        return null;
    }

}

}
