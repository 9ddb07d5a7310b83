/*
 * Pairs a list of positioned annotations with a command URI collection; both fields start as null.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf12.Internal;

internal sealed class PostProcessInfo
{
    public List<AnnotationsWithPosition> Annotations;

    public CommandUriCollection CommandUris;
}
