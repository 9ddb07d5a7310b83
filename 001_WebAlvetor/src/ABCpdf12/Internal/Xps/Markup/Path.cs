/*
 * Writes one XPS Path element from a set of optional drawing properties. Simple values become
 * attributes and are skipped when they equal the XPS defaults, which the fields also start with. A
 * new Path therefore writes only the attributes that were set on it. Each brush is first offered
 * the chance to write itself as an attribute. Those that decline are written as Path.OpacityMask,
 * Path.Fill or Path.Stroke property elements, after Path.Clip and before Path.Data. Geometry is
 * held as either an abbreviated data string or a PathGeometry, never both.
 */
using System.Xml;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class Path : Element
	{
		#region Enumerations...
		public enum ELineCap
		{
			Flat,
			Round,
			Square,
			Triangle
		}

		public enum ELineJoin
		{
			Miter,
			Bevel,
			Round
		}
		#endregion
		public Path()
		{ }

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("Path");

			// Element
			AddKey(resources, writer);

			// Element.RenderTransform
			if (RenderTransform != null)
				writer.WriteAttributeString("RenderTransform", RenderTransform.ToString());

			// Element.Data
			if (AbbreviatedData != null)
				writer.WriteAttributeString("Data", AbbreviatedData);

			// Element.Opacity
			if (Opacity != 1.0)
				writer.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));

			// Element.StrokeDashArray
			if (StrokeDashArray != null)
			{
				// Cap and offset matter only for dashes, so they are written only when a dash
				// array is set; the array becomes a space-separated list such as "2 1".
				writer.WriteAttributeString("StrokeDashArray", StringHelper.MakeString(StrokeDashArray));
				writer.WriteAttributeString("StrokeDashCap", StrokeDashCap.ToString());
				writer.WriteAttributeString("StrokeDashOffset", StringHelper.MakeString(StrokeDashOffset));
			}

			// Element.StrokeEndLineCap
			if (StrokeEndLineCap != ELineCap.Flat)
				writer.WriteAttributeString("StrokeEndLineCap", StrokeEndLineCap.ToString());

			// Element.StrokeStartLineCap
			if (StrokeStartLineCap != ELineCap.Flat)
				writer.WriteAttributeString("StrokeStartLineCap", StrokeStartLineCap.ToString());

			// Element.StrokeLineJoin
			if (StrokeLineJoin != ELineJoin.Miter)
				writer.WriteAttributeString("StrokeLineJoin", StrokeLineJoin.ToString());

			// Element.StrokeMiterLimit
			if (StrokeLineJoin == ELineJoin.Miter && StrokeMiterLimit != 10.0)
				writer.WriteAttributeString("StrokeMiterLimit", StringHelper.MakeString(StrokeMiterLimit));

			// Element.StrokeThickness
			if (StrokeThickness != 1.0)
				writer.WriteAttributeString("StrokeThickness", StringHelper.MakeString(StrokeThickness));

			// Element.NavigateUri
			if (NavigateUri != null)
				writer.WriteAttributeString("FixedPage.NavigateUri", NavigateUri);
			// These flags record which brushes were already written as attributes, so no brush is
			// written a second time as a property element below. Every AddAsAttribute call must
			// run before Path.Clip opens, because XmlWriter rejects attributes once element
			// content has begun.
			bool opacityMaskAsAttribute = false;
			bool fillAsAttribute = false;
			bool strokeAsAttribute = false;

			if (OpacityMask != null)
			{
				if (OpacityMask.AddAsAttribute("OpacityMask", resources, writer))
					opacityMaskAsAttribute = true;
			}

			if (Fill != null)
			{
				if (Fill.AddAsAttribute("Fill", resources, writer))
					fillAsAttribute = true;
			}

			if (Stroke != null)
			{
				if (Stroke.AddAsAttribute("Stroke", resources, writer))
					strokeAsAttribute = true;
			}

			if (Clip != null)
			{
				// Property elements come in the order clip, opacity mask, fill, stroke, data.
				writer.WriteStartElement("Path.Clip");
				Clip.Add(resources, writer);
				writer.WriteEndElement();
			}

			// Written as a property element only when the brush is set and its AddAsAttribute
			// returned false, e.g. a SolidColorBrush with Opacity 0.5 and no Key.
			if (OpacityMask != null && !opacityMaskAsAttribute)
			{
				writer.WriteStartElement("Path.OpacityMask");
				OpacityMask.Add(resources, writer);
				writer.WriteEndElement();
			}

			if (Fill != null && !fillAsAttribute)
			{
				writer.WriteStartElement("Path.Fill");
				Fill.Add(resources, writer);
				writer.WriteEndElement();
			}

			if (Stroke != null && !strokeAsAttribute)
			{
				writer.WriteStartElement("Path.Stroke");
				Stroke.Add(resources, writer);
				writer.WriteEndElement();
			}

			if (Data != null)
			{
				writer.WriteStartElement("Path.Data");
				Data.Add(resources, writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			WriteNewLine(writer);
		}

		#region Properties...
		/// <summary>
		/// Abbreviated Data syntax for PathGeometry.
		/// </summary>
		public string AbbreviatedData
		{
			get { return mAbbreviatedData; }
			// Assigning any value, null included, discards a PathGeometry set through Data, so Add
			// never writes both the Data attribute and a Path.Data element.
			set
			{
				mAbbreviatedData = value;
				mPathGeometry = null;
			}
		}

		public PathGeometry Data
		{
			get { return mPathGeometry; }
			// Likewise clears the abbreviated string.
			set
			{
				mPathGeometry = value;
				mAbbreviatedData = null;
			}
		}
		public Brush Fill
		{
			get
			{ return mBrush; }
			set
			{ mBrush = value; }
		}

		public Matrix RenderTransform
		{
			get
			{ return mMatrix; }
			set
			{ mMatrix = value; }
		}
		public PathGeometry Clip
		{
			get { return mPathGeometryClip; }
			set { mPathGeometryClip = value; }
		}
		public Brush Stroke
		{
			get { return mStroke; }
			set { mStroke = value; }
		}
		/// <summary>
		/// Null means a solid stroke; any non-null array, even an empty one, makes Add write all
		/// three dash attributes.
		/// </summary>
		public double[] StrokeDashArray
		{
			get { return mStrokeDashArray; }
			set { mStrokeDashArray = value; }
		}
		public ELineCap StrokeDashCap
		{
			get { return mStrokeDashCap; }
			set { mStrokeDashCap = value; }
		}
		public double StrokeDashOffset
		{
			get { return mStrokeDashOffset; }
			set { mStrokeDashOffset = value; }
		}
		public ELineCap StrokeEndLineCap
		{
			get { return mStrokeEndLineCap; }
			set { mStrokeEndLineCap = value; }
		}
		public ELineCap StrokeStartLineCap
		{
			get { return mStrokeStartLineCap; }
			set { mStrokeStartLineCap = value; }
		}
		public ELineJoin StrokeLineJoin
		{
			get { return mStrokeLineJoin; }
			set { mStrokeLineJoin = value; }
		}
		public double StrokeMiterLimit
		{
			get { return mStrokeMiterLimit; }
			set { mStrokeMiterLimit = value; }
		}
		public double StrokeThickness
		{
			get { return mStrokeThickness; }
			set { mStrokeThickness = value; }
		}
		public string NavigateUri
		{
			get { return mNavigateUri; }
			set { mNavigateUri = value; }
		}
		#endregion

		#region Fields...
		string mAbbreviatedData;
		PathGeometry mPathGeometry;
		Brush mBrush;
		Matrix mMatrix;
		PathGeometry mPathGeometryClip;
		Brush mStroke;
		double[] mStrokeDashArray;
		ELineCap mStrokeDashCap;
		double mStrokeDashOffset;
		ELineCap mStrokeEndLineCap;
		ELineCap mStrokeStartLineCap;
		ELineJoin mStrokeLineJoin;
		/// <summary>
		/// These start at the values Add compares against (miter limit 10, thickness 1), so neither
		/// is written unless it is changed.
		/// </summary>
		double mStrokeMiterLimit = 10.0;
		double mStrokeThickness = 1.0;
		string mNavigateUri;
		#endregion
	}
}
