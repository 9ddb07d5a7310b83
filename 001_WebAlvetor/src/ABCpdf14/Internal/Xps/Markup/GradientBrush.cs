/*
 * Shared base for gradient brushes. It holds the mapping mode, spread method, colour interpolation
 * mode and the list of GradientStop entries, and its Add writes the gradient-level attributes into
 * an element that a subclass has opened. It overrides Brush.Add without calling it, so Brush's
 * viewbox, viewport and tile mode attributes are not written for gradients.
 */
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // GradientBrush
    //------------------------------------------------------
    internal abstract class GradientBrush : Brush
    {
        /// <summary>
        /// Nothing is set here: the stop list starts empty and each enum starts at its first
        /// member.
        /// </summary>
        protected GradientBrush()
            : base()
        {
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            // This writes the shared attributes into the element the subclass has opened;
            // GradientStops are not emitted here.
            AddKey(resources, xmlWriter);
            if (Opacity != 1.0)
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            // MappingMode is always written, and since EMappingMode has a single member it is
            // always Absolute. Spread and interpolation modes are written only when they differ
            // from their defaults, Pad and SRgbLinearInterpolation.
            xmlWriter.WriteAttributeString("MappingMode", MappingMode.ToString());
            if (SpreadMethod != ESpreadMethod.Pad)
                xmlWriter.WriteAttributeString("SpreadMethod", SpreadMethod.ToString());
            if (ColorInterpretationMode != EColorInterpretationMode.SRgbLinearInterpolation)
                xmlWriter.WriteAttributeString("ColorInterpolationMode", ColorInterpretationMode.ToString());
            // The transform is written under the name Transform, as in Brush.Add.
            if (Transform != null)
                xmlWriter.WriteAttributeString("Transform", Transform.ToString());
        }

        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public Brush.EMappingMode MappingMode
        {
            get
            {
                return _mappingMode;
            }
            set
            {
                _mappingMode = value;
            }
        }

        public ESpreadMethod SpreadMethod
        {
            get
            {
                return _spreadMethod;
            }
            set
            {
                _spreadMethod = value;
            }
        }

        public EColorInterpretationMode ColorInterpretationMode
        {
            get
            {
                return _colorInterpMode;
            }
            set
            {
                _colorInterpMode = value;
            }
        }

        /// <summary>
        /// The list is created with the brush and has no setter. Stops are added to it in place and
        /// must be written by whatever opens the element, since this Add does not write them.
        /// </summary>
        public List<GradientStop> GradientStops
        {
            get
            {
                return _stops;
            }
        }

        #endregion Public Properties

        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum EColorInterpretationMode
        {
            /// <summary>
            /// Member names become the attribute values, and the first member of each enum is the
            /// default that Add leaves out.
            /// </summary>
            SRgbLinearInterpolation,
            ScRgbLinearInterpolation
        }

        public enum ESpreadMethod
        {
            Pad,
            Reflect,
            Repeat
        }

        #endregion Public Enumerations
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private Brush.EMappingMode _mappingMode;
        private ESpreadMethod _spreadMethod;
        private EColorInterpretationMode _colorInterpMode;
        private List<GradientStop> _stops = new List<GradientStop>();
        #endregion Private Fields
    }
}
