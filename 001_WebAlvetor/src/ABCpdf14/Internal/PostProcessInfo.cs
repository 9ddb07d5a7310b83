/*
 * Holds the annotations with their positions and the command URIs for a post-processing step.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class PostProcessInfo {
		public List<AnnotationsWithPosition> Annotations;
		public CommandUriCollection CommandUris;
	}
}
