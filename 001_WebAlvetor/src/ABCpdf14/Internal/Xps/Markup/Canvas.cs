/*
 * Groups child elements into an XPS Canvas element. It writes its own attributes first, then the
 * optional resource, clip and opacity-mask property elements, then the children in list order. The
 * three-argument Add is the full path; the override passes no resource dictionary. Nested canvases
 * are always written through that override, so only the canvas a caller hands a dictionary to gets
 * Canvas.Resources and the x namespace declaration. Callers fill the Elements list before calling
 * Add.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // Canvas
    //------------------------------------------------------
    internal sealed class Canvas : Element
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public Canvas()
            : base()
        {
        }

        #endregion Public Constructors
        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            Add(resources, xmlWriter, null);
        }

        public void Add(XpsDocumentResources resources, XmlWriter xmlWriter, XpsPageResourceDictionary resourceDictionary)
        {
            xmlWriter.WriteStartElement("Canvas");
            // The x prefix is declared only alongside a resource dictionary, and before AddKey can
            // write an x:Key attribute on this element.
            if (resourceDictionary != null)
                xmlWriter.WriteAttributeString("xmlns", "x", null, "http://schemas.microsoft.com/winfx/2006/xaml");
            AddKey(resources, xmlWriter);
            if (Opacity != 1.0)
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            if (EdgeMode != EEdgeMode.Default)
                xmlWriter.WriteAttributeString("EdgeMode", EdgeMode.ToString());
            // RenderTransform reads the same _renderTransform field, and that field's ToString()
            // text becomes the attribute value.
            if (RenderTransform != null)
                xmlWriter.WriteAttributeString("RenderTransform", _renderTransform.ToString());
            // A clip string takes priority: it is written as the Clip attribute, and the
            // PathGeometry in Clip is then skipped below.
            if (AbbreviatedClip != null)
                xmlWriter.WriteAttributeString("Clip", AbbreviatedClip);

            // All attributes are written above this point because XmlWriter cannot add attributes
            // once a child element has started. The property elements and children must therefore
            // follow, in this order.
            if (resourceDictionary != null)
            {
                xmlWriter.WriteStartElement("Canvas.Resources");
                resourceDictionary.Write(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            // The nested Canvas.Clip form is used only when there is a PathGeometry and no
            // abbreviated string.
            if (Clip != null && AbbreviatedClip == null)
            {
                xmlWriter.WriteStartElement("Canvas.Clip");
                Clip.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            if (OpacityMask != null)
            {
                xmlWriter.WriteStartElement("Canvas.OpacityMask");
                OpacityMask.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }

            foreach (Element element in Elements)
            {
                // Child canvases with no elements are skipped, so no empty Canvas tags are
                // written. The check goes only one level deep, so a canvas holding only empty
                // canvases is still written.
                if (element is Canvas)
                {
                    if ((element as Canvas).Elements.Count > 0)
                        element.Add(resources, xmlWriter);
                }
                else element.Add(resources, xmlWriter);
            }

            xmlWriter.WriteEndElement();
            WriteNewLine(xmlWriter);
        }
        #endregion Public Methods
        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public List<Element> Elements
        {
            // The list is created with the canvas and has no setter, so callers add children to
            // this list in place.
            get
            {
                return _elements;
            }
        }

        public Matrix RenderTransform
        {
            get
            {
                return _renderTransform;
            }
            set
            {
                _renderTransform = value;
            }
        }

        public EEdgeMode EdgeMode
        {
            get
            {
                return _edgeMode;
            }
            set
            {
                _edgeMode = value;
            }
        }

        public PathGeometry Clip
        {
            get
            {
                return _clip;
            }
            set
            {
                _clip = value;
            }
        }

        public string AbbreviatedClip
        {
            get
            {
                return _abbreviatedClip;
            }
            set
            {
                _abbreviatedClip = value;
            }
        }

        #endregion Public Properties
        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum EEdgeMode
        {
            Default,
            Aliased
        }

        #endregion Public Enumerations
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private List<Element> _elements = new List<Element>();
        private Matrix _renderTransform;
        private EEdgeMode _edgeMode;
        private PathGeometry _clip;
        private string _abbreviatedClip;
        #endregion Private Fields
    }
}
