/*
 * Renders an SVG use element by looking up the referenced element in the document's referenced
 * objects and drawing it with this element's style, transform and x/y offset. Read captures a copy
 * of the attribute stack, including its own level, so the referenced element has an attribute
 * context even when ToPDF receives null attributes.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class Use : Graphics
	{
		private AttributesCollection mAttributes;
		private AttributesLevel mLevel;
		private String mLink;
		private LengthAttribute mX = new LengthAttribute(0);
		private LengthAttribute mY = new LengthAttribute(0);

		public Use(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			this.mElementType = "use";
			this.Read();
		}

		public override void Read()
		{
			base.Read();

			SVGOptions options = this.SVGDoc.SVGOptions;
      this.mLevel = this.mDoc.Attributes.ReadLevel(this.mReader);
      this.mLink = this.mReader.GetAttribute("xlink:href");
			this.mX = SVGUtils.ReadLength(this.mReader.GetAttribute("x"), options);
			this.mY = SVGUtils.ReadLength(this.mReader.GetAttribute("y"), options);
			// An identity matrix is created when no transform was given, so ToPDF can always
			// translate it.
			if (this.mMatrix == null) this.mMatrix = new WebAlvetor.FlashEngine.MatrixD();
			// Snapshot of the attribute stack taken while this element's level is still pushed; it
			// is used when ToPDF is called without attributes.
			this.mAttributes = new AttributesCollection(this.mDoc.Attributes);
			this.mDoc.Attributes.ReleaseLevel();
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
			// The translation is applied to the stored matrix for this call and undone afterwards,
			// so repeated draws use the same offset.
			double dx = this.mX.ToPixels(p.BBox.Width);
			double dy = this.mY.ToPixels(p.BBox.Height);
			this.mMatrix.Translate(dx, dy);
			if (this.mLink != null)
			{
        // Removes any literal "xlink:href" text from the stored link before it is used as the
        // lookup key; if the key is not found, nothing is drawn.
        string lookup = this.mLink.Replace("xlink:href", String.Empty);
        SVGElement reference;
        if (this.mDoc.ReferencedObjects.TryGetValue(lookup, out reference))
				{
					SVGElement.ReparsedStyles grs = attributes == null ? null : this.ReparseStyle(attributes);
					if (attributes != null && this.mLevel != null) attributes.AddLevel(this.mLevel);
					pdf.SaveState();
					this.SetStyle(pdf);
					// The referenced element is drawn inside the saved state after SetStyle, so
					// this use element's style and transform apply to it.
					reference.ToPDF(pdf, p, attributes ?? this.mAttributes);
					pdf.RestoreState();
					if (attributes != null && this.mLevel != null) attributes.ReleaseLevel();
					if (grs != null) this.UndoReparseStyle(grs);
				}
			}
			this.mMatrix.Translate(-dx, -dy);
		}
	}
}
