/*
 * Draws a referenced element in place of this one. Reading stores the reference, the x and y
 * offsets, a matrix, and an attribute collection built while this element's level is on the
 * document's collection. At render time, the offsets are added to the matrix and the referenced
 * object is looked up by key in ReferencedObjects. It is drawn with the caller's attributes, or
 * with the stored collection when the caller passes none, and then the offsets are removed again.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class Use : Graphics
    {
        /// <summary>
        /// Built during Read while mLevel is still pushed, and used in place of a null caller
        /// collection.
        /// </summary>
        private AttributesCollection mAttributes;

        private AttributesLevel mLevel;

        private string mHref;

        private LengthAttribute mOffsetX = new LengthAttribute(0);

        private LengthAttribute mOffsetY = new LengthAttribute(0);

        public Use(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = am.bkj(1512582986);
            Read();
        }

        public override void Read()
        {
            base.Read();
            SVGOptions options = SVGDoc.SVGOptions;
            mLevel = mDoc.Attributes.ReadLevel(mReader);
            mHref = mReader.GetAttribute(am.bkj(1512584389));
            mOffsetX = SVGUtils.ReadLength(mReader.GetAttribute(am.bkj(1513027117)), options);
            mOffsetY = SVGUtils.ReadLength(mReader.GetAttribute(am.bkj(1512983303)), options);
            // ToPDF translates mMatrix unconditionally, so it must exist even when no transform
            // was read.
            if (mMatrix == null)
            {
                mMatrix = new WebAlvetor.FlashEngine.MatrixD();
            }
            mAttributes = new AttributesCollection(mDoc.Attributes);
            mDoc.Attributes.ReleaseLevel();
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // The offset is applied to the stored matrix for this call and taken off again at the
            // end, so repeated ToPDF calls use the same offset.
            double offsetX = mOffsetX.ToPixels(p.BBox.Width);
            double offsetY = mOffsetY.ToPixels(p.BBox.Height);
            mMatrix.Translate(offsetX, offsetY);
            if (mHref != null)
            {
                // The lookup key is mHref with every occurrence of one keyed substring removed. An
                // unknown key draws nothing, but the offset is still taken off below.
                string key = mHref.Replace(am.bkj(1512869975), string.Empty);
                SVGElement value;
                if (mDoc.ReferencedObjects.TryGetValue(key, out value))
                {
                    SVGElement.ReparsedStyles oldStyles = ((attributes == null) ? null : ReparseStyle(attributes));
                    if (attributes != null && mLevel != null)
                    {
                        attributes.AddLevel(mLevel);
                    }
                    content.SaveState();
                    // Whatever SetStyle applies is scoped by the saved state around it.
                    SetStyle(content);
                    // When the caller's collection is null, the referenced element gets the
                    // collection captured at read time.
                    value.ToPDF(content, p, attributes ?? mAttributes);
                    content.RestoreState();
                    if (attributes != null && mLevel != null)
                    {
                        attributes.ReleaseLevel();
                    }
                    if (oldStyles != null)
                    {
                        UndoReparseStyle(oldStyles);
                    }
                }
            }
            mMatrix.Translate(-offsetX, -offsetY);
        }
    }
}
