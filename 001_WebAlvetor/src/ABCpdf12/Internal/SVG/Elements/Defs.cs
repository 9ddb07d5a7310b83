namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Definitions elements.
    /// </summary>
    internal sealed class Defs : Container
    {
        #region Fields

        /// <summary>
        /// Kept after parsing so the same attributes can be pushed again when styles are reparsed.
        /// </summary>
        private AttributesLevel mAttrLevel;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent SVG element</param>
        public Defs(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            // Definitions are never painted directly.
            mVisible = false;
            Read();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the element attributes and adds them to SVG attribute stack.
        /// </summary>
        public override void Read()
        {
            // The level stays pushed only while children are parsed, so they inherit the defs
            // attributes. ReleaseLevel must follow ParseContent to keep the stack balanced.
            mAttrLevel = mDoc.Attributes.ReadLevel(mReader);
            mDoc.ParseContent("defs", this, mElements);
            mDoc.Attributes.ReleaseLevel();
        }

        /// <summary>
        /// Sets up SVG attributes for the child elements.
        /// </summary>
        /// <param name="inAttrs">SVG attribute level</param>
        /// <param name="styles">Reparsed styles structure</param>
        protected override void ReparseStyleInternal(InheritedAttributes inAttrs, SVGElement.ReparsedStyles styles)
        {
            // Pushes the saved level around the base reparse so children resolve against it again,
            // then pops it to leave the stack balanced.
            if (mAttrLevel != null)
                inAttrs.AddLevel(mAttrLevel);
            base.ReparseStyleInternal(inAttrs, styles);
            if (mAttrLevel != null)
                inAttrs.ReleaseLevel();
        }

        /// <summary>
        /// Definitions are not painted directly.
        /// </summary>
        /// <param name="content">PDF content</param>
        /// <param name="prms">SVG element parameters</param>
        /// <param name="atts">Element's attributes (can be null if no local attributes are present)</param>
        public override sealed void ToPDF(PDFContent content, SVGParams prms, AttributesCollection atts)
        {
        }
        #endregion
    }
}
