/*
 * Holds a radial gradient, built from Point values or "x,y" strings, and writes it as an XPS
 * RadialGradientBrush element. The output is the Center, GradientOrigin, RadiusX and RadiusY
 * attributes, then the base Brush output, then a RadialGradientBrush.GradientStops element holding
 * each stop's markup. Center and GradientOrigin are fixed at construction, while both radii can be
 * changed afterwards.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class RadialGradientBrush : GradientBrush
	{
		public RadialGradientBrush(Point center, Point gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops)
		{
			mCenter = center;
			mGradientOrigin = gradientOrigin;

			RadiusX = radiusX;
			RadiusY = radiusY;
			MappingMode = mappingMode;
			foreach (GradientStop gradientStop in gradientStops)
				GradientStops.Add(gradientStop);
		}

		/// <summary>
		/// Each point string must contain exactly one comma, e.g. "0.5,0.5"; StringHelper.MakePoint
		/// throws otherwise.
		/// </summary>
		public RadialGradientBrush(string center, string gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops)
		{
			mCenter = StringHelper.MakePoint(center);
			mGradientOrigin = StringHelper.MakePoint(gradientOrigin);
			RadiusX = radiusX;
			RadiusY = radiusY;
			MappingMode = mappingMode;
			foreach (GradientStop gradientStop in gradientStops)
				GradientStops.Add(gradientStop);
		}
		#region Methods...

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("RadialGradientBrush");

			writer.WriteAttributeString("Center", StringHelper.MakeString(Center));
			writer.WriteAttributeString("GradientOrigin", StringHelper.MakeString(GradientOrigin));

			// The radii go through MakeString(double), so NaN or infinity is written as "0" and
			// other values are cut to six decimals, e.g. 0.3333333 becomes "0.333333".
			writer.WriteAttributeString("RadiusX", StringHelper.MakeString(RadiusX));
			writer.WriteAttributeString("RadiusY", StringHelper.MakeString(RadiusY));

			// base (Brush)
			base.Add(resources, writer);

			// Element.GradientStops
			writer.WriteStartElement("RadialGradientBrush.GradientStops");
			foreach (GradientStop gradientStop in GradientStops)
				gradientStop.Add(resources, writer);
			writer.WriteEndElement();

			writer.WriteEndElement();
			WriteNewLine(writer);
		}
		#endregion

		#region Properties...
		public Point Center
		{ get { return mCenter; } }

		public Point GradientOrigin
		{ get { return mGradientOrigin; } }

		public double RadiusX
		{
			get
			{ return mRadiusX; }
			set
			{ mRadiusX = value; }
		}

		public double RadiusY
		{
			get
			{ return mRadiusY; }
			set
			{ mRadiusY = value; }
		}
		#endregion
		Point mCenter;
		Point mGradientOrigin;

		double mRadiusX;
		double mRadiusY;
	}
}
