/*
 * A single-colour brush that writes itself either as a SolidColorBrush element or, where it can,
 * as a short attribute value on the element that uses it.
 */
using System.Xml;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class SolidColorBrush : Brush
	{
		public SolidColorBrush(WebAlvetor.FlashEngine.Argb argb)
		{
			mColor = Color.New(argb);
		}

		public SolidColorBrush(Color color)
		{
			mColor = color;
		}
		#region Methods...

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("SolidColorBrush");

			AddKey(resources, writer);

			// Brush.Opacity
			if (Opacity != 1.0)
				writer.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));

			// SolidColorBrush.Color
			color.Add(resources, writer);
			writer.WriteEndElement();
			WriteNewLine(writer);

		}

		public override bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter writer)
		{
			// A keyed brush is written as "{StaticResource key}". Otherwise only the colour is
			// written, and only at Opacity 1.0, because this form has no place for the brush
			// opacity. Returning false tells the caller to write the full element instead.
			if (Key != null)
			{
				writer.WriteAttributeString(attributeName, "{StaticResource " + Key + "}");
				return true;
			}

			if (color != null && Opacity == 1.0)
			{
				writer.WriteAttributeString(attributeName, color.GetAttribute(resources));
				return true;
			}
			return false;
		}
		#endregion

		#region Properties...
		public Color color
		{
			get { return mColor; }
		}
		#endregion

		#region Fields...
		Color mColor;
		#endregion
	}
}
