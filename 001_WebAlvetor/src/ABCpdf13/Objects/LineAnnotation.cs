namespace WebAlvetor.ABCpdf13.Objects
{
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Elements;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// Represents a line annotation.
	/// </summary>
	public class LineAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LineAnnotationElement mLine;

		/// <summary>Creates a new line annotation object.</summary>
		/// <param name="doc">Destination document for the annotation.</param>
		/// <param name="p1">The start of the line in points.</param>
		/// <param name="p2">The end of the line in points.</param>
		/// <param name="color">The color to use.</param>
		public LineAnnotation(Doc doc, XPoint p1, XPoint p2, XColor color) : base(doc, __("Line"))
		{
			SetLine(new LineAnnotationElement(AnnotationElement.Object));
			// The rectangle is the box spanning both end points; for a horizontal or vertical line
			// one dimension is zero.
			LineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(XRect.FromPoints(new[] { p1, p2 })), this);
			// L holds the end points in the order x1, y1, x2, y2.
			LineElement.EntryL = new[] { p1.X, p1.Y, p2.X, p2.Y };
			LineElement.EntryC = color.Components;
		}

		internal LineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			SetLine(new LineAnnotationElement(this));
		}

		/// <summary>Returns a Line annotation element that supports adding and modifying all Line annotation entries within the annotation dictionary.</summary>
		public LineAnnotationElement LineElement => mLine;

		private void SetLine(LineAnnotationElement inLine) => mLine = inLine;

		/// <summary>
		/// Style of the line annotation's endings. Example &quot;Square Circle&quot;.
		/// </summary>
		public string LineEndingsStyle { set {
				// The input is split on single spaces only, so a double space produces an empty
				// part and the value is ignored.
				string[] Values = value.Split(' ');
				// Any count other than two endings is silently dropped and the previous value
				// stays.
				if (Values.Length == 2) {
					LineElement.EntryLE = Values;
				}
			} }

		/// <summary>
		/// Sets the text of the Caption.
		/// </summary>
		/// <remarks>
		/// Writing a value to this will set the Annotation's Caption flag to true, and the Caption entry.
		/// </remarks>
		public string Caption { set {
				// Setting null clears the caption flag but still writes null contents.
				LineElement.EntryCap = (value != null);
				LineElement.EntryContents = value;
			} }

		/// <summary>
		/// Sets the rich text of the Caption.
		/// </summary>
		/// <remarks>
		/// Writing a value to this will set the Annotation's Caption flag to true, and the RC entry.
		/// </remarks>
		public string RichTextCaption { set {
				LineElement.EntryCap = (value != null);
				// The flag tracks null, yet a string atom is built even when the value is null.
				LineElement.EntryRC = new Element(new StringAtom(value), this);
			} }

		/// <summary>
		/// The interior color used to fill the annotation's line endings.
		/// </summary>
		public XColor FillColor { set {
				LineElement.EntryIC = value.Components;
			} }
	}
}
