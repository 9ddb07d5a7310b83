using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Container SVG element.
    /// </summary>
    internal abstract class Container : SVGElement
    {
        #region Fields

        /// <summary>
        /// Child elements in document order. ElementsStyles in ReparsedStyles is indexed in
        /// parallel with this list.
        /// </summary>
        protected List<SVGElement> mElements = new List<SVGElement>();
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent SVG element</param>
        public Container(SVGElement parent, ReparsedStyles rpStyles) : base(parent, rpStyles)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="doc">SVG structure</param>
        public Container(SVGDoc doc, ReparsedStyles rpStyles) : base(doc, rpStyles)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets container object bound box.
        /// </summary>
        public override XRect BBox
        {
            get
            {
                // Union of the boxes of displayed children. Null child boxes add nothing, and null
                // is returned when no child contributes.
                BBoxConstructor bbox = new BBoxConstructor();
                for (int i = 0; i < mElements.Count; i++)
                {
                    SVGElement el = mElements[i];
                    if (el != null && el.Displayed)
                    {
                        XRect xr = el.BBox;
                        bbox.AddRect(xr);
                    }
                }
                if (!bbox.Empty)
                    return bbox.BBox;
                return null;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets up SVG attributes for the child elements.
        /// </summary>
        /// <param name="inAttrs">SVG attribute level</param>
        /// <param name="styles">Reparsed styles structure</param>
        protected override void ReparseStyleInternal(InheritedAttributes inAttrs, SVGElement.ReparsedStyles styles)
        {
            ReparseStyleInternal(inAttrs, styles, true);
        }

        /// <summary>
        /// Sets up SVG attributes for the child elements.
        /// </summary>
        /// <param name="inAttrs">SVG attribute level</param>
        /// <param name="styles">Reparsed styles structure</param>
        /// <param name="reparseElementsStyles">Set is if child ememnts styles should also be reparsed.</param>
        protected void ReparseStyleInternal(InheritedAttributes inAttrs, SVGElement.ReparsedStyles styles, bool reparseElementsStyles)
        {
            base.ReparseStyleInternal(inAttrs, styles);
            if (reparseElementsStyles)
            {
                // styles must be a Container.ReparsedStyles, otherwise the cast throws
                // InvalidCastException.
                Container.ReparsedStyles cs = (ReparsedStyles)styles;
                // The first call records each child's reparsed styles so they can be undone later,
                // in an array sized to the child count at that time. Later calls reparse the
                // children but keep the array already stored.
                if (cs.ElementsStyles == null)
                {
                    cs.ElementsStyles = new SVGElement.ReparsedStyles[mElements.Count];
                    for (int i = 0; i < mElements.Count; i++)
                        cs.ElementsStyles[i] = mElements[i].ReparseStyle(inAttrs.Attributes);
                }
                else
                    for (int i = 0; i < mElements.Count; i++)
                        mElements[i].ReparseStyle(inAttrs.Attributes);
            }
        }

        /// <summary>
        /// Rewinds SVG attributes level for the child elements.
        /// </summary>
        /// <param name="styles">Reparsed style structure</param>
        public override void UndoReparseStyle(SVGElement.ReparsedStyles styles)
        {
            UndoReparseStyle(styles, true);
        }

        /// <summary>
        /// Rewinds SVG attributes level for the child elements.
        /// </summary>
        /// <param name="styles">Reparsed styles structure</param>
        /// <param name="undoChildElementsReparseStyle">Set to true if child elements should be alsi rewinded.</param>
        protected void UndoReparseStyle(SVGElement.ReparsedStyles styles, bool undoChildElementsReparseStyle)
        {
            // The element's own default styles are never undone. The object casts force a
            // reference comparison.
            if ((object)styles == (object)mRpStyles)
                return;
            base.UndoReparseStyle(styles);
            if (undoChildElementsReparseStyle)
            {
                Container.ReparsedStyles cs = (ReparsedStyles)styles;
                // Children beyond the recorded array length are not undone.
                if (cs.ElementsStyles != null)
                    for (int i = 0; i < mElements.Count; i++)
                        if (i < cs.ElementsStyles.Length)
                            mElements[i].UndoReparseStyle(cs.ElementsStyles[i]);
            }
        }
        #endregion
        
        /// <summary>
        /// Reparsed styles structure.
        /// </summary>
		public new class ReparsedStyles : SVGElement.ReparsedStyles
            {
            #region Fields

            /// <summary>
            /// One entry per child, set by the first reparse and indexed like mElements.
            /// </summary>
            public SVGElement.ReparsedStyles[] ElementsStyles;
            #endregion

            #region Constructors
            
            /// <summary>
			/// Constructor
			/// </summary>
			public ReparsedStyles() : base()
            {
            }
            #endregion

            #region Methods
            
            /// <summary>
			/// Creates new ReparsedStyles
			/// </summary>
			/// <returns>New ReparsedStyles</returns>
			public override SVGElement.ReparsedStyles Create()
            {
                // Instances created through the base type come out as this subtype and carry
                // ElementsStyles.
                return new Container.ReparsedStyles();
            }
            #endregion
        }
    }
}
