namespace WebAlvetor.ABCpdf13.Objects
{
	using System.Diagnostics;

	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Elements;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// Represents a link annotation.
	/// </summary>

	public class LinkAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LinkAnnotationElement mLink;

		/// <summary>
		/// Creates a new link annotation object
		/// </summary>
		/// <param name="doc">
		/// Destination document for the link.
		/// </param>
		/// <param name="rect">
		/// Bounds of the Link in points.
		/// </param>
		public LinkAnnotation(Doc doc, XRect rect) : base(doc, __("Link"))
		{
			// The rectangle is taken as given, in points, with no normalisation.
			SetLink(new LinkAnnotationElement(AnnotationElement.Object));
			LinkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal LinkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// Loaded links wrap this object so edits go to the existing dictionary.
			SetLink(new LinkAnnotationElement(this));
		}

		/// <summary>
		/// Returns a Link annotation element that supports adding and modifying all link annotation
		/// entries within the annotation dictionary.
		/// </summary>
		public LinkAnnotationElement LinkElement => mLink;

		/// <summary>
		/// All constructors assign the element through this single setter.
		/// </summary>
		private void SetLink(LinkAnnotationElement inLink)
		{
			mLink = inLink;
		}
	}
}
