/*
 * Contract that yields a tagging Structure and, separately, a StructEleOrConstruct.
 */
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal interface IPdfTagging
{
	Structure GetStructure();
	StructEleOrConstruct GetDocEle();
}
