/*
 * Writes a run of glyphs as an XPS Glyphs element. Add resolves the font key, writes the origin,
 * text and style attributes, asks GetClusterAndAdvAttribute for the Indices string, then writes
 * the fill, clip and opacity mask. GetClusterAndAdvAttribute checks that the index, width, cluster
 * and text arrays agree in length, folds Advances into the widths, carries negative widths forward
 * as offsets, and joins one entry per glyph. Any mismatch returns null, so the Indices attribute
 * is left out while the rest of the element is still written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // Glyphs
    //------------------------------------------------------
    internal sealed class Glyphs : Element
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public Glyphs(string fontUri, double fontSize)
            : base()
        {
            _fontUri = fontUri;
            _fontSize = fontSize;
        }

        #endregion Public Constructors

        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            // The font key is resolved first, so a missing font throws before the Glyphs element
            // is started.
            string fonturi = resources[_fontUri];
            if (fonturi == null)
                throw new InvalidOperationException(XpsStrings.XpsGlyphsFontUriNotAvailable);
            xmlWriter.WriteStartElement("Glyphs");
            AddKey(resources, xmlWriter);
            if (RenderTransform != null)
                xmlWriter.WriteAttributeString("RenderTransform", RenderTransform.ToString());
            xmlWriter.WriteAttributeString("FontUri", fonturi);
            // Size and origin go through StringHelper.MakeString, and the origin is always
            // written, even at (0,0).
            xmlWriter.WriteAttributeString("FontRenderingEmSize", StringHelper.MakeString(FontSize));
            xmlWriter.WriteAttributeString("OriginX", StringHelper.MakeString(Origin.X));
            xmlWriter.WriteAttributeString("OriginY", StringHelper.MakeString(Origin.Y));
            string us = StringHelper.ReplaceInvalidXmlChars(UnicodeString);
            if (us != null && us.Length > 0)
            {
                // A leading '{' would be read as a markup extension, so the string gets the "{}"
                // escape prefix. A null or empty string writes no attribute.
                if (us[0] == '{')
                    xmlWriter.WriteAttributeString("UnicodeString", "{}" + us);
                else xmlWriter.WriteAttributeString("UnicodeString", us);
            }
            // Opacity, style simulation and IsSideways are written only when they differ from 1.0,
            // None and false.
            if (Opacity != 1.0)
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            if (StyleSimulations != EStyleSimulations.None)
                xmlWriter.WriteAttributeString("StyleSimulations", StyleSimulations.ToString());
            string cluster = GetClusterAndAdvAttribute();
            if (cluster != null)
                xmlWriter.WriteAttributeString("Indices", cluster);
            if (IsSideways)
                xmlWriter.WriteAttributeString("IsSideways", "true");
            if (Fill != null)
            {
                // A keyed brush becomes a Fill attribute; otherwise it is nested as Glyphs.Fill.
                // This comes after every attribute write because no attribute can be added once a
                // child element is open.
                if (!Fill.AddAsAttribute("Fill", resources, xmlWriter))
                {
                    xmlWriter.WriteStartElement("Glyphs.Fill");
                    Fill.Add(resources, xmlWriter);
                    xmlWriter.WriteEndElement();
                }
            }
            if (Clip != null)
            {
                xmlWriter.WriteStartElement("Glyphs.Clip");
                Clip.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            if (OpacityMask != null)
            {
                xmlWriter.WriteStartElement("Glyphs.OpacityMask");
                OpacityMask.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            WriteNewLine(xmlWriter);
        }

        private string GetClusterAndAdvAttribute()
        {
            // widths is the stored Widths array itself, so the subtraction and carrying below
            // change Widths in place.
            double[] widths = Widths;
            // If there is no data, or the index, width and cluster arrays differ in length, the
            // method returns null.
            if (widths == null && Indexes == null)
                return null;
            if (widths != null && Indexes != null && widths.Length != Indexes.Length)
                return null;
            if (Indexes != null && Clusters != null && Indexes.Length != Clusters.Length)
                return null;

            // Check that UnicodeString length matches glyph count or cluster map count
            if (UnicodeString != null && UnicodeString.Length > 0)
            {
                // When text is present and widths are given: without clusters, the width count
                // must equal the text length; with clusters, the cluster counts must add up to it.
                // For example, clusters (1,2) need three characters.
                if (widths != null && Clusters == null && UnicodeString.Length != widths.Length)
                    return null;

                if (widths != null && Clusters != null)
                {
                    int nUnicode = 0;  // Count of Chars in UnicodeString used by glyphs described in Clusters
                    if (Clusters != null)
                        foreach (int clusterCount in Clusters)
                            nUnicode += clusterCount;
                    if (UnicodeString.Length != nUnicode)
                        return null;
                }
            }

            // Determine number of glyphs
            int numGlyphs;
            // When widths are present they set the glyph count, and the check above guarantees
            // that Indexes, if given, has the same length.
            if (widths != null)
                numGlyphs = widths.Length;
            else if (Indexes != null)
                numGlyphs = Indexes.Length;
            else numGlyphs = 0;
            // Empty arrays reach this point with zero glyphs and also return null.
            if (numGlyphs == 0)
                return null;

            // Convert AdvancesToWidths if necessary
            SortedDictionary<int, double> adjust = null;
            if (widths != null)
            {
                // Each width loses the next glyph's advance: widths (10,12,8) with Advances
                // (0,11,9) become (-1,3,8). Advances[0] is never used.
                int n = (Advances != null) ? Advances.Length : 0;
                for (int i = 1; i < n; i++)
                    widths[i - 1] -= Advances[i];
                int gi = 0;
                while (gi < widths.Length)
                {
                    // A negative width is zeroed, and its amount is carried into the next glyph
                    // and recorded in adjust for that glyph: (-1,3,8) becomes (0,2,8) with adjust
                    // {1: -1}. A negative last width is simply zeroed. The carry can make the next
                    // width negative too, and that amount then carries on.
                    if (widths[gi] < 0.0)
                    {
                        if (adjust == null)
                            adjust = new SortedDictionary<int, double>();
                        if (gi + 1 < widths.Length)
                        {
                            adjust[gi + 1] = widths[gi];
                            widths[gi + 1] += widths[gi];
                        }
                        widths[gi] = 0.0;
                    }
                    gi++;
                }
            }

            // Zero indexes are left blank only when the glyph count equals the text length;
            // otherwise every index is written explicitly.
            bool alwaysUseExplicitIndex = (UnicodeString != null && numGlyphs == UnicodeString.Length) ? false : true;
            StringBuilder buf = new StringBuilder();
            for (int gi = 0; gi < numGlyphs; gi++)
            {
                // Clusters is read only inside this branch, where the earlier check guarantees it
                // matches Indexes in length.
                if (Indexes != null)
                {
                    // A cluster count other than 1 is written in parentheses before the index, as
                    // in (2)37.
                    if (Clusters != null && Clusters[gi] != 1)
                    {
                        buf.Append('(');
                        buf.Append(StringHelper.MakeString(Clusters[gi]));
                        buf.Append(')');
                    }
                    if (alwaysUseExplicitIndex || Indexes[gi] != 0)
                        buf.Append(StringHelper.MakeString(Indexes[gi]));
                }
                // The comma is written even when there are no widths, so indexes (5,7) alone give
                // "5,;7,".
                buf.Append(',');
                if (widths != null)
                {
                    buf.Append(StringHelper.MakeString(widths[gi]));
                    double advAdjust;
                    // A glyph that received a carried amount gets it as its next field. Its first
                    // AddOffsets value is added when the offsets cover every glyph, and its second
                    // offset times 100 follows.
                    if (adjust != null && adjust.TryGetValue(gi, out advAdjust))
                    {
                        if (AddOffsets != null && AddOffsets.Length >= numGlyphs * 2)
                            advAdjust += AddOffsets[gi * 2];
                        buf.Append(',');
                        buf.Append(StringHelper.MakeString(advAdjust));
                        if (AddOffsets != null && AddOffsets.Length >= numGlyphs * 2)
                        {
                            double d = AddOffsets[gi * 2 + 1] * 100.0;
                            buf.Append(',');
                            buf.Append(StringHelper.MakeString(d));
                        }
                    }
                    else if (AddOffsets != null && AddOffsets.Length >= numGlyphs * 2)
                    {
                        // Without a carried amount, the glyph's two offsets at gi*2 and gi*2+1 are
                        // each written times 100. AddOffsets arrays shorter than twice the glyph
                        // count are ignored.
                        buf.Append(',');
                        double d = AddOffsets[gi * 2] * 100.0;
                        buf.Append(StringHelper.MakeString(d));
                        buf.Append(',');
                        d = AddOffsets[gi * 2 + 1] * 100.0;
                        buf.Append(StringHelper.MakeString(d));
                    }
                }
                // Entries are separated by ';', with none after the last.
                if (gi != numGlyphs - 1)
                    buf.Append(';');
            }

            return buf.ToString();
        }

        #endregion Public Methods

        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public string FontUri
        {
            get
            {
                return _fontUri;
            }
            set
            {
                _fontUri = value;
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        public Point Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                _origin = value;
            }
        }

        public string UnicodeString
        {
            get
            {
                return _unicodeString;
            }
            set
            {
                _unicodeString = value;
            }
        }

        public Brush Fill
        {
            get
            {
                return _fill;
            }
            set
            {
                _fill = value;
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

        /// <summary>
        /// The array is returned and stored by reference, and Add rewrites it in place when it
        /// builds Indices.
        /// </summary>
        public double[] Widths
        {
            get
            {
                return _widths;
            }
            set
            {
                _widths = value;
            }
        }

        public double[] Advances
        {
            get
            {
                return _advances;
            }
            set
            {
                _advances = value;
            }
        }

        /// <summary>
        /// Holds two values per glyph, used only when the array has at least twice the glyph count.
        /// </summary>
        public double[] AddOffsets
        {
            get
            {
                return _addOffsets;
            }
            set
            {
                _addOffsets = value;
            }
        }

        public int[] Indexes
        {
            get
            {
                return _indexes;
            }
            set
            {
                _indexes = value;
            }
        }

        /// <summary>
        /// Characters per glyph cluster, checked against the text length before use.
        /// </summary>
        public int[] Clusters
        {
            get
            {
                return _clusters;
            }
            set
            {
                _clusters = value;
            }
        }

        public EStyleSimulations StyleSimulations
        {
            get
            {
                return _styleSimulations;
            }
            set
            {
                _styleSimulations = value;
            }
        }

        public bool IsSideways
        {
            get
            {
                return _isSideways;
            }
            set
            {
                _isSideways = value;
            }
        }

        #endregion Public Properties
        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum EStyleSimulations
        {
            None,
            ItalicSimulation,
            BoldSimulation,
            BoldItalicSimulation
        }

        #endregion Public Enumerations
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private string _fontUri;
        private double _fontSize = 12.0;
        private Point _origin = new Point(0.0, 0.0);
        private string _unicodeString;
        private Brush _fill;
        private PathGeometry _clip;
        private Matrix _renderTransform;
        private double[] _widths;
        private double[] _advances;
        private double[] _addOffsets;
        private int[] _indexes;
        private int[] _clusters;
        private EStyleSimulations _styleSimulations;
        private bool _isSideways;

        #endregion Private Fields
    }
}
