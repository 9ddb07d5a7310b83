/*
 * Writes an XPS ImageBrush, with the ImageSource attribute first and then the base Brush
 * attributes, all inside one element. The image source key must resolve through the document
 * resources, and when a ColorProfile is set, that key must resolve too.
 */
using System;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class ImageBrush : Brush {
	public ImageBrush(string imageSourceUri, Rect viewBox, Rect viewPort) {
		_imageSource = imageSourceUri;
		ViewBox = viewBox;
		ViewPort = viewPort;
	}
	public ImageBrush(string imageSourceUri, string viewBox, string viewPort) {
		_imageSource = imageSourceUri;
		ViewBox = StringHelper.MakeRect(viewBox);
		ViewPort = StringHelper.MakeRect(viewPort);
	}

	private string GetImageSourceAttribute(XpsDocumentResources resources) {
		string imageUri = resources[_imageSource];
		if (imageUri == null)
			throw new InvalidOperationException("Attempted to use an XPS image resource that isn't in the x-resources.");

		if (ColorProfile == null)
			return imageUri;

		string colorProfileUri = resources[ColorProfile];
		if (colorProfileUri == null)
			throw new InvalidCastException("Attempted to use an XPS color profile that isn't in resources.");

		// With a profile, the attribute becomes a markup-extension form that carries the image URI
		// and the profile URI separated by a comma, with DpiScale set to False.
		return "{ImageBrush DpiScale=\"False\" " + imageUri + ',' + colorProfileUri + '}';
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		writer.WriteStartElement("ImageBrush");
		writer.WriteAttributeString("ImageSource", GetImageSourceAttribute(resources));
		base.Add(resources, writer);
		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	public string ImageSource {
		get { return _imageSource; }
	}
	readonly string _imageSource;

	public string ColorProfile {
		set { _colorProfile = value; }
		get { return _colorProfile; }
	}
	string _colorProfile;
}
}
