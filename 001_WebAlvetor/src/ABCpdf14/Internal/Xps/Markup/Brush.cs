/*
 * Base for brushes written as XPS markup. Add writes the shared attributes (resource key,
 * transform, opacity, viewbox and viewport with their units, and tile mode) into an element that a
 * subclass has already opened. AddAsAttribute lets an owner refer to a keyed brush instead of
 * nesting it. A subclass such as ImageBrush opens its element, writes its own attributes, calls
 * this Add and then closes the element. Because XmlWriter needs all attributes before any child
 * content, that call must come before any nested elements are written.
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // Brush
    //------------------------------------------------------
    internal abstract class Brush : Element
    {
        //------------------------------------------------------
        // Protected Constructors
        //------------------------------------------------------
        #region Protected Constructors

        protected Brush() : base() { }

        #endregion Protected Constructors

        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            // This method opens no element itself; every write below lands on the element the
            // caller has just started.
            AddKey(resources, xmlWriter);
            if (Transform != null)
                xmlWriter.WriteAttributeString("Transform", Transform.ToString());
            // Opacity is left out at the default 1.0 inherited from Element, and TileMode is left
            // out at None below.
            if (Opacity != 1.0)
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            // Viewbox and Viewport are always written, even when never set; an unset Rect field
            // keeps the struct's default value.
            xmlWriter.WriteAttributeString("Viewbox", StringHelper.MakeString(ViewBox));
            // EMappingMode has one member, so both unit attributes always read Absolute.
            xmlWriter.WriteAttributeString("ViewboxUnits", ViewBoxUnits.ToString());
            xmlWriter.WriteAttributeString("Viewport", StringHelper.MakeString(ViewPort));
            xmlWriter.WriteAttributeString("ViewportUnits", ViewPortUnits.ToString());
            if (TileMode != ETileMode.None)
                xmlWriter.WriteAttributeString("TileMode", TileMode.ToString());
        }

        public virtual bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            // A keyed brush is referenced rather than written out. With Key "b1", the owner gets
            // attributeName="{StaticResource b1}" and the method returns true. Without a key
            // nothing is written, and the false result tells the caller to nest the brush as a
            // property element, as Glyphs.Add does for Fill.
            if (Key != null)
            {
                xmlWriter.WriteAttributeString(attributeName, "{StaticResource " + Key + "}");
                return true;
            }
            return false;
        }

        #endregion Public Methods

        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum EMappingMode
        {
            Absolute
        }

        public enum ETileMode
        {
            /// <summary>
            /// TileMode.ToString() writes these names verbatim; None is never written.
            /// </summary>
            None,
            Tile,
            FlipX,
            FlipY,
            FlipXY
        }

        #endregion Public Enumerations

        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public Rect ViewBox
        {
            get
            {
                return _viewBox;
            }
            set
            {
                _viewBox = value;
            }
        }

        public EMappingMode ViewBoxUnits
        {
            get
            {
                return _viewBoxUnits;
            }
            set
            {
                _viewBoxUnits = value;
            }
        }

        public Rect ViewPort
        {
            get
            {
                return _viewPort;
            }
            set
            {
                _viewPort = value;
            }
        }

        public EMappingMode ViewPortUnits
        {
            get
            {
                return _viewPortUnits;
            }
            set
            {
                _viewPortUnits = value;
            }
        }

        public ETileMode TileMode
        {
            get
            {
                return _tileMode;
            }
            set
            {
                _tileMode = value;
            }
        }

        public Matrix Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
            }
        }

        #endregion Public Properties
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private Rect _viewBox;
        private EMappingMode _viewBoxUnits;
        private Rect _viewPort;
        private EMappingMode _viewPortUnits;
        private ETileMode _tileMode;
        private Matrix _transform;
        #endregion Private Fields
    }
}
