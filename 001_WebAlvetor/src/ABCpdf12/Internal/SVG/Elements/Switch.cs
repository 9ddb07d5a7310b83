/*
 * Implements SVG conditional processing: the switch reads its children while its own attribute
 * level is on the document stack, then at render time draws only the first child that passes its
 * requiredFeatures, requiredExtensions and systemLanguage tests. That level is pushed again around
 * reparsing and rendering so children resolve inherited attributes the same way they did when they
 * were read. The drawing happens inside a saved graphics state that carries the element's own
 * transform.
 */
using System;
using System.Globalization;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class Switch : Container
	{
		/// <summary>
		/// Attribute level captured from the reader in Read and pushed back onto the stack whenever
		/// styles are reparsed or the switch is drawn.
		/// </summary>
		AttributesLevel stack;

		public Switch(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			this.Read();
		}

		static readonly String[] Features = new String[] { "http://www.w3.org/TR/SVG11/feature#SVG", "http://www.w3.org/TR/SVG11/feature#SVG-static",
			"http://www.w3.org/TR/SVG11/feature#SVGDOM", "http://www.w3.org/TR/SVG11/feature#SVGDOM-static", "http://www.w3.org/TR/SVG11/feature#Structure",
			"http://www.w3.org/TR/SVG11/feature#Structure-static", "http://www.w3.org/TR/SVG11/feature#BasicStructure", "http://www.w3.org/TR/SVG11/feature#Gradient",
			"http://www.w3.org/TR/SVG11/feature#Pattern", "http://www.w3.org/TR/SVG11/feature#GraphicsAttribute","http://www.w3.org/TR/SVG11/feature#Paint", 
			"http://www.w3.org/TR/SVG11/feature#Opacity", "http://www.w3.org/TR/SVG11/feature#BasicGraphicsAttribute", "http://www.w3.org/TR/SVG11/feature#Marker",
			"http://www.w3.org/TR/SVG11/feature#ColorProfile", "http://www.w3.org/TR/SVG11/feature#Clip", "http://www.w3.org/TR/SVG11/feature#Mask",
			"http://www.w3.org/TR/SVG11/feature#Filter", "http://www.w3.org/TR/SVG11/feature#BasicFilter" };
		/// <summary>
		/// Because this list is empty, any non-null requiredExtensions value rejects the child:
		/// Split always yields at least one entry, and none can be found here.
		/// </summary>
		static readonly String[] Extensions = new String[] { };

		public override void Read()
		{
			// The level must be read before base.Read and the child parsing, and released only
			// after ParseContent, so children see the switch's attributes as inherited.
			this.stack = this.mDoc.Attributes.ReadLevel(this.mReader);
			base.Read();

			this.mDoc.ParseContent("Switch", this, this.mElements);
			this.mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes levels, SVGElement.ReparsedStyles factory)
		{
			if (this.stack != null) levels.AddLevel(this.stack);
			this.ReparseStyleInternal(levels, factory, false);
			if (this.stack != null) levels.ReleaseLevel();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles factory)
		{
			this.UndoReparseStyle(factory, false);
		}

		bool IsValidChild(SVGElement child)
		{
			if (child.RequiredFeatures != null)
			{
				// Each comma-separated entry is compared exactly with the Features list, with no
				// trimming, and one unknown entry is enough to reject the child.
				string[] features = child.RequiredFeatures.Split(',');
				for (int i = 0; i < features.Length; ++i)
				{
					if (Array.IndexOf<String>(Features, features[i]) == -1) return false;
				}
			}
			if (child.RequiredExtensions != null)
			{
				string[] extensions = child.RequiredExtensions.Split(',');
				for (int i = 0; i < extensions.Length; ++i)
				{
					if (extensions.Length != 0 && Array.IndexOf<String>(Extensions, extensions[i]) == -1) return false;
				}
			}
			if (child.SystemLanguage != null)
			{
				string[] languages = child.SystemLanguage.Split(',');
				bool match = false;
				// The child matches when the current culture's two-letter language code appears
				// among its comma-separated languages. For example, "en,fr" passes under an
				// English culture.
				string cultures = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				for (int i = 0; i < languages.Length; ++i)
				{
					if (Array.IndexOf<String>(languages, cultures) >= 0)
					{
						match = true; break;
					}
				}
				if (!match) return false;
			}
			return true;
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
			if (attributes != null && this.stack != null) attributes.AddLevel(this.stack);

			SVGElement.ReparsedStyles grs = attributes == null ? null : this.ReparseStyle(attributes);

			pdf.SaveState();
			if (this.mMatrix != null) pdf.Transform(this.mMatrix);
			// Children are tried in document order and the loop stops after the first valid one is
			// drawn, so later valid children are never rendered.
			for (int i = 0; i < this.mElements.Count; ++i)
			{
				SVGElement e = this.mElements[i];
				if (this.IsValidChild(e))
				{
					e.ToPDF(pdf, p, attributes);
					break;
				}
			}
			pdf.RestoreState();

			if (grs != null) this.UndoReparseStyle(grs);
			if (attributes != null && this.stack != null) attributes.ReleaseLevel();
		}
	}
}
