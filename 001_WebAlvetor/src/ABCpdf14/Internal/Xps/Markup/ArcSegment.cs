/*
 * Represents one elliptical-arc step of a path figure and writes it as an ArcSegment XML element.
 * Either constructor fixes the end point and the size, while rotation, the large-arc flag and the
 * sweep direction stay settable until Add writes them out. The stroke flag comes from the Segment
 * base and is written only when it is false.
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // ArcSegment
    //------------------------------------------------------
    internal sealed class ArcSegment : Segment
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public ArcSegment(Point p, Point s, double rotAngle, bool isLarge, ESweepDirection sweepDir)
        {
            // End point and size are set only in the constructors; the Point and Size properties
            // have no setters.
            _point = p;
            _size = s;
            _rotAngle = rotAngle;
            _isLarge = isLarge;
            _sweepDir = sweepDir;
        }

        public ArcSegment(string p, string s, double rotAngle, bool isLarge, ESweepDirection sweepDir)
        {
            // Both strings go through the same StringHelper.MakePoint parser, so the size string
            // must use the same coordinate-pair syntax as the end point.
            _point = StringHelper.MakePoint(p);
            _size = StringHelper.MakePoint(s);
            _rotAngle = rotAngle;
            _isLarge = isLarge;
            _sweepDir = sweepDir;
        }

        #endregion Public Constructors

        //------------------------------------------------------
        // Protected Methods
        //------------------------------------------------------
        #region Protected Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ArcSegment");
            // IsStroked is written only when it is false, so a stroked segment carries no
            // IsStroked attribute.
            if (!IsStroked)
                xmlWriter.WriteAttributeString("IsStroked", StringHelper.MakeString(IsStroked));
            // Every remaining attribute is always written, even when it holds a default such as a
            // zero rotation or a false IsLargeArc.
            xmlWriter.WriteAttributeString("Point", StringHelper.MakeString(Point));
            xmlWriter.WriteAttributeString("Size", StringHelper.MakeString(Size));
            xmlWriter.WriteAttributeString("RotationAngle", StringHelper.MakeString(RotationAngle));
            xmlWriter.WriteAttributeString("IsLargeArc", StringHelper.MakeString(IsLargeArc));
            // The enum name is written as it stands, so the member names Counterclockwise and
            // Clockwise are the exact attribute values, and renaming them changes the output.
            xmlWriter.WriteAttributeString("SweepDirection", SweepDirection.ToString());
            xmlWriter.WriteEndElement();
            WriteNewLine(xmlWriter);
        }

        #endregion Protected Methods

        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public Point Point
        {
            get
            {
                return _point;
            }
        }

        public Point Size
        {
            get
            {
                return _size;
            }
        }

        public double RotationAngle
        {
            get
            {
                return _rotAngle;
            }
            set
            {
                _rotAngle = value;
            }
        }

        public bool IsLargeArc
        {
            get
            {
                return _isLarge;
            }
            set
            {
                _isLarge = value;
            }
        }

        public ESweepDirection SweepDirection
        {
            get
            {
                return _sweepDir;
            }
            set
            {
                _sweepDir = value;
            }
        }

        #endregion Public Properties

        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum ESweepDirection
        {
            /// <summary>
            /// Member spelling matters, because SweepDirection.ToString() in Add writes these names
            /// verbatim.
            /// </summary>
            Counterclockwise,
            Clockwise
        }

        #endregion Public Enumerations
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private Point _point;
        private Point _size;
        private double _rotAngle;
        private bool _isLarge;
        private ESweepDirection _sweepDir;

        #endregion Private Fields
    }
}
