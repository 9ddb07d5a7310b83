/*
 * Wraps another element as a brush and writes it as an XPS VisualBrush element: the base Brush
 * output, then the wrapped element's own markup inside a VisualBrush.Visual property element.
 */
using System.Xml;
using System.Windows;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class VisualBrush : Brush
	{
		public VisualBrush(Element visualParams, Rect viewBox, Rect viewPort)
		{
			mVisual = visualParams;
			ViewBox = viewBox;
			ViewPort = viewPort;
		}

		/// <summary>
		/// Each rectangle string needs four comma-separated numbers, "x,y,width,height"; MakeRect
		/// throws otherwise.
		/// </summary>
		public VisualBrush(Element visualParams, string viewBox, string viewPort)
		{
			mVisual = visualParams;
			ViewBox = StringHelper.MakeRect(viewBox);
			ViewPort = StringHelper.MakeRect(viewPort);
		}
		#region Methods...

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("VisualBrush");

			// Brush
			base.Add(resources, writer);

			writer.WriteStartElement("VisualBrush.Visual");

			Visual.Add(resources, writer);

			writer.WriteEndElement();
			writer.WriteEndElement();
			WriteNewLine(writer);
		}
		#endregion

		#region Properties...
		public Element Visual
		{
			get { return mVisual; }
		}
		#endregion

		#region Fields...
		Element mVisual;
		#endregion
	}
}
