/*
 * One colour stop of a gradient. It pairs an offset with a Color and writes a GradientStop
 * element, whose Color attribute is produced by the Color itself.
 */
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // GradientStop
    //------------------------------------------------------
    internal sealed class GradientStop : Element
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public GradientStop(Color color, double offset)
            : base()
        {
            _color = color;
            _offset = offset;
        }

        public GradientStop(Argb color, double offset)
            : base()
        {
            // An Argb colour is stored as an sRGB Color through Color.New.
            _color = Color.New(color);
            _offset = offset;
        }

        #endregion Public Constructors
        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("GradientStop");
            // Offset comes first. Color.Add then adds a Color attribute to this same open element,
            // so a colour that needs an unresolved profile throws after the element has started.
            xmlWriter.WriteAttributeString("Offset", StringHelper.MakeString(Offset));
            _color.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
            WriteNewLine(xmlWriter);
        }

        #endregion Public Methods
        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        /// <summary>
        /// The Color can be read but not replaced; its channels stay changeable through Color's own
        /// setters.
        /// </summary>
        public Color TheColor
        {
            get
            {
                return _color;
            }
        }

        #endregion Public Properties
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private double _offset;
        /// <summary>
        /// Set only by the constructors.
        /// </summary>
        private Color _color;
        #endregion Private Fields
    }
}
