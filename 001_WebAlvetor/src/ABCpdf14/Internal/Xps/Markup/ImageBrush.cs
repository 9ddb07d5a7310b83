/*
 * Image-filled brush. It resolves its image key, and optionally a colour-profile key, through
 * XpsDocumentResources into the ImageSource attribute. It then lets Brush.Add write the key, view
 * box, view port and tile attributes onto the same element. Both constructors store the image key
 * and two rectangles; the string form parses the rectangles with StringHelper.MakeRect.
 */
using System;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // ImageBrush
    //------------------------------------------------------
    internal sealed class ImageBrush : Brush
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public ImageBrush(string imageSource, Rect viewBox, Rect viewPort)
            : base()
        {
            _imageSource = imageSource;
            ViewBox = viewBox;
            ViewPort = viewPort;
        }

        public ImageBrush(string imageSource, string viewBox, string viewPort)
        {
            _imageSource = imageSource;
            ViewBox = StringHelper.MakeRect(viewBox);
            ViewPort = StringHelper.MakeRect(viewPort);
        }

        #endregion Public Constructors
        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        private string GetImageUri(XpsDocumentResources resources)
        {
            // An unresolved image or profile key throws, and by then Add has already started the
            // ImageBrush element.
            string imageSource = resources[_imageSource];
            if (imageSource == null)
                throw new InvalidOperationException(XpsStrings.XpsImageUriNotAvailable);
            if (ColorProfile == null)
                return imageSource;
            string profile = resources[ColorProfile];
            if (profile == null)
                throw new InvalidCastException(XpsStrings.XpsColorProfileUriNotAvailable);
            return "{XpsImageColorProfile " + imageSource + " " + profile + "}";
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ImageBrush");
            // ImageSource is written before base.Add, so it comes before x:Key and the shared
            // Brush attributes on the element.
            xmlWriter.WriteAttributeString("ImageSource", GetImageUri(resources));
            base.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
            WriteNewLine(xmlWriter);
        }

        #endregion Public Methods
        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public string ImageSource
        {
            get
            {
                return _imageSource;
            }
        }

        /// <summary>
        /// Resource key of a colour profile; when null, GetImageUri returns the plain image URI.
        /// </summary>
        public string ColorProfile
        {
            get
            {
                return _colorProfile;
            }
            set
            {
                _colorProfile = value;
            }
        }
        #endregion Public Properties
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private string _imageSource;
        private string _colorProfile;
        #endregion Private Fields
    }
}
