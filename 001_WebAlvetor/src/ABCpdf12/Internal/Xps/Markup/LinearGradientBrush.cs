/*
 * Holds a linear gradient, given either as Point values or as comma-separated "x,y" strings, and
 * writes it as an XPS LinearGradientBrush element. The output is the two end points and the base
 * Brush output first, then a LinearGradientBrush.GradientStops element in which each stop writes
 * its own markup.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class LinearGradientBrush : GradientBrush
	{
		public LinearGradientBrush(Point startPoint, Point endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops)
		{
			mStartPoint = startPoint;
			mEndPoint = endPoint;
			MappingMode = mappingMode;
			foreach (GradientStop gradientStop in gradientStops)
				GradientStops.Add(gradientStop);
		}

		/// <summary>
		/// The string form goes through StringHelper.MakePoint, so each argument must hold exactly
		/// one comma and invariant-culture numbers, e.g. "0,0.5"; anything else throws.
		/// </summary>
		public LinearGradientBrush(string startPoint, string endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops)
		{
			mStartPoint = StringHelper.MakePoint(startPoint);
			mEndPoint = StringHelper.MakePoint(endPoint);
			MappingMode = mappingMode;
			foreach (GradientStop gradientStop in gradientStops)
				GradientStops.Add(gradientStop);
		}
		#region Methods...

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("LinearGradientBrush");

			writer.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
			// An XmlWriter cannot add attributes once a child element has started, so these
			// attributes and whatever base.Add writes must come before the GradientStops element.
			writer.WriteAttributeString("EndPoint", StringHelper.MakeString(EndPoint));

			// base (Brush)
			base.Add(resources, writer);

			// Element.GradientStops
			writer.WriteStartElement("LinearGradientBrush.GradientStops");
			foreach (GradientStop gradientStop in GradientStops)
				gradientStop.Add(resources, writer);
			writer.WriteEndElement();

			writer.WriteEndElement();
			WriteNewLine(writer);
		}
		#endregion

		#region Properties...
		public Point StartPoint
		{ get { return mStartPoint; } }
		#endregion

		public Point EndPoint
		{ get { return mEndPoint; } }

		#region Fields...
		Point mStartPoint;
		Point mEndPoint;
		#endregion
	}
}
