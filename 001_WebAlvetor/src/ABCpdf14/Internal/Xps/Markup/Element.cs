/*
 * Abstract base for every markup node. Each subclass writes itself through Add into an XmlWriter,
 * resolving resource keys through the shared XpsDocumentResources, and inherits the resource key,
 * opacity and opacity mask stored here. Leaf types such as ArcSegment open and close their own
 * element, while Brush, GradientBrush and Color only add attributes to the element the caller has
 * open.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // Element
    //------------------------------------------------------
    internal abstract class Element
    {
        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public abstract void Add(XpsDocumentResources resources, XmlWriter xmlWriter);
        #endregion Public Methods
        //------------------------------------------------------
        // Protected Constructors
        //------------------------------------------------------
        #region Protected Constructors

        protected Element() : base() { }

        #endregion Protected Constructors
        //------------------------------------------------------
        // Protected Methods
        //------------------------------------------------------
        #region Protected Methods

        protected void AddKey(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            // Writes x:Key only when a key is set. Canvas.Add declares the x prefix when it writes
            // a resource dictionary, and Brush.AddAsAttribute reads the same Key to reference the
            // element as a static resource.
            if (Key != null)
                xmlWriter.WriteAttributeString("x", "Key", null, Key);
        }

        protected static void WriteNewLine(XmlWriter xmlWriter)
        {
        }

        #endregion Protected Methods

        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
            }
        }

        public Brush OpacityMask
        {
            get
            {
                return _opacityMask;
            }
            set
            {
                _opacityMask = value;
            }
        }


        #endregion Public Properties
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private string _key;
        /// <summary>
        /// Starts at 1.0, the value that every shown Add writing Opacity treats as the default and
        /// leaves out.
        /// </summary>
        private double _opacity = 1.0;
        /// <summary>
        /// Subclasses write a set mask as a nested OpacityMask property element, as Canvas and
        /// Glyphs do.
        /// </summary>
        private Brush _opacityMask;

        #endregion Private Fields
    }
}
