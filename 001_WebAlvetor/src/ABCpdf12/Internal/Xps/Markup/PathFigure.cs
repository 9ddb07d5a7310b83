/*
 * Writes one XPS PathFigure element: StartPoint as "x,y", IsClosed and IsFilled as lowercase
 * "true" or "false", then each segment's own markup in enumeration order.
 */
using System.Xml;
using System.Collections.Generic;
using System.Windows;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class PathFigure : Element
	{
		public PathFigure()
		{ }

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("PathFigure");
			writer.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
			writer.WriteAttributeString("IsClosed", StringHelper.MakeString(IsClosed));
			writer.WriteAttributeString("IsFilled", StringHelper.MakeString(IsFilled));
			foreach (Segment segment in Segments)
				segment.Add(resources, writer);
			writer.WriteEndElement();
			WriteNewLine(writer);
		}

		#region Properties...
		public Point StartPoint
		{
			get
			{ return mStartPoint; }
			set
			{ mStartPoint = value; }
		}
		public bool IsClosed
		{
			get { return mIsClosed; }
			set { mIsClosed = value; }
		}
		public bool IsFilled
		{
			get { return mIsFilled; }
			set { mIsFilled = value; }
		}
		/// <summary>
		/// Starts null and must be assigned before Add, which enumerates it without a check; an
		/// empty sequence writes a figure with no segments.
		/// </summary>
		public IEnumerable<Segment> Segments
		{
			get { return mSegments; }
			set { mSegments = value; }
		}
		#endregion

		#region Fields...
		Point mStartPoint;
		bool mIsClosed;
		/// <summary>
		/// A figure is filled unless told otherwise, while IsClosed starts false.
		/// </summary>
		bool mIsFilled = true;
		IEnumerable<Segment> mSegments;
		#endregion
	}
}
