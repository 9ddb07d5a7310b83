/*
 * Writes an XPS Glyphs element for one text run. The font URI is resolved through the document
 * resources, and then the position, text, style and Indices string are written as attributes, with
 * fill, clip and opacity mask nested after them when needed. BuildIndices turns the parallel
 * Indexes, Clusters, Widths, Advances and AddOffsets arrays into the semicolon-separated Indices
 * syntax. It returns null to leave the attribute out when the arrays disagree in length.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class Glyphs : Element {
	public Glyphs(string fontUri, double fontSize) {
		_fontUri = fontUri;
		_fontSize = fontSize;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		// The resources indexer maps the stored font key to the URI recorded for the document. A
		// null result means the font was never registered, and it is treated as an error.
		string resolvedFontUri = resources[_fontUri];
		if (resolvedFontUri == null) {
			throw new InvalidOperationException("Tried associate a font in the XPS writer that wasn't recorded by the resources mechanism.");
		}

		writer.WriteStartElement("Glyphs");
		AddKey(resources, writer);
		if (RenderTransform != null) {
			writer.WriteAttributeString("RenderTransform", RenderTransform.ToString());
		}
		writer.WriteAttributeString("FontUri", resolvedFontUri);
		writer.WriteAttributeString("FontRenderingEmSize", StringHelper.MakeString(FontSize));
		writer.WriteAttributeString("OriginX", StringHelper.MakeString(Origin.X));
		writer.WriteAttributeString("OriginY", StringHelper.MakeString(Origin.Y));
		string filteredUnicodeString = StringHelper.ReplaceInvalidXmlChars(this.UnicodeString);
		if (filteredUnicodeString != null && filteredUnicodeString.Length > 0) {
			// A value that starts with '{' gets the "{}" escape prefix so that it is not read as a
			// markup extension.
			if (filteredUnicodeString[0] == '{')
			{
				writer.WriteAttributeString("UnicodeString", "{}" + filteredUnicodeString);
			}
			else {
				writer.WriteAttributeString("UnicodeString", filteredUnicodeString);
			}
		}
		if (this.Opacity != 1.0) {
			writer.WriteAttributeString("Opacity", StringHelper.MakeString(this.Opacity));
		}
		if (StyleSimulations != EStyleSimulations.None) {
			writer.WriteAttributeString("StyleSimulations", StyleSimulations.ToString());
		}
		string indices = BuildIndices();
		if (indices != null) {
			writer.WriteAttributeString("Indices", indices);
		}
		if (IsSideways) {
			// Sideways runs are written with the IsSideways attribute.
			writer.WriteAttributeString("IsSideways", "true");
		}
		// A keyed fill becomes a StaticResource attribute, and an unkeyed fill is nested as a
		// child element after all attributes are written.
		if (Fill != null && !Fill.AddAsAttribute("Fill", resources, writer)) {
			writer.WriteStartElement("Glyphs.Fill");
			Fill.Add(resources, writer);
			writer.WriteEndElement();
		}
		if (Clip != null) {
			writer.WriteStartElement("Glyphs.Clip");
			Clip.Add(resources, writer);
			writer.WriteEndElement();
		}
		if (OpacityMask != null) {
			writer.WriteStartElement("Glyphs.OpacityMask");
			OpacityMask.Add(resources, writer);
			writer.WriteEndElement();
		}

		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	/// <summary>
	/// The consistency checks come first. Widths and Indexes must match in length, and so must
	/// Indexes and Clusters. A nonempty UnicodeString must have the same length as widths, or as
	/// the cluster sum when Clusters is set. Any mismatch returns null.
	/// </summary>
	private string BuildIndices() {
		var widths = Widths;
		if (widths == null && Indexes == null) {
			return null;
		}

		if (widths != null && Indexes != null && widths.Length != Indexes.Length) {
			return null;
		}

		if (Indexes != null && Clusters != null && Indexes.Length != Clusters.Length) {
			return null;
		}

		int clusterLength = 0;
		if (Clusters != null) {
			foreach(int clusterNum in Clusters) {
				clusterLength += clusterNum;
			}
		}
		if (UnicodeString != null && UnicodeString.Length > 0) {
			if (widths != null && Clusters == null && UnicodeString.Length != widths.Length) {
				return null;
			}

			if (widths != null && Clusters != null && UnicodeString.Length != clusterLength) {
				return null;
			}
		}

		// Xps Spec v1.0 5.1.3.4 Handling of Negative Widths
		// we have to deal with negative advances, the xps spec expects same direction 
		// advances in the character widths

		int filledCount = widths != null ? widths.Length : Indexes != null ? Indexes.Length : 0;
		if (filledCount == 0)
			return null;

		SortedDictionary<int, double> negAdv = null;
		// widths is the same array as Widths, so these edits change the stored values. Each
		// Advances[i] from index 1 on is subtracted from the previous width. A negative width is
		// then set to zero and added to the next width, and its value is kept in negAdv under that
		// next position. For example, widths 10,5,8 with Advances 0,12,0 become -2,5,8 and then
		// 0,3,8, with negAdv holding {1: -2}.
		if (widths != null) {
			int n = Advances != null ? Advances.Length : 0;
			for (int i = 1; i < n; i++) {
				widths[i - 1] -= Advances[i];
			}

			for (int i = 0; i < widths.Length; i++) {
				if (widths[i] < 0) {
					if (negAdv == null)
						negAdv = new SortedDictionary<int, double>();

					if (i + 1 < widths.Length) {
						negAdv[i + 1] = widths[i];
						widths[i + 1] += widths[i];
					}

					widths[i] = 0;
				}
			}
		}

		// An index of 0 is left out only when UnicodeString is set and has exactly one character
		// per entry.
		bool bAllowEmptyCluster = UnicodeString == null || filledCount != UnicodeString.Length;
		StringBuilder indices = new StringBuilder();
		double advance;
		for (int i = 0; i < filledCount; i++) {
			if (Indexes != null) {
				// A cluster count other than 1 is written as a "(count)" prefix before the index.
				if (Clusters != null && Clusters[i] != 1) {
					indices.Append('(');
					indices.Append(StringHelper.MakeString(Clusters[i]));
					indices.Append(')');
				}

				// when there is no cluster mapping, show an empty cluster as index '0'.
				if (bAllowEmptyCluster || Indexes[i] != 0) {
					indices.Append(StringHelper.MakeString(Indexes[i]));
				}
			}

			indices.Append(',');
			if (widths != null) {
				indices.Append(StringHelper.MakeString(widths[i]));
				// A glyph that received a negative advance writes it as an extra field, adding the
				// first AddOffsets value of its pair unscaled and writing the second value scaled
				// by 100. Otherwise both AddOffsets values are scaled by 100. AddOffsets is used
				// only when it holds at least two values per entry.
				if (negAdv != null && negAdv.TryGetValue(i, out advance)) {
					if (AddOffsets != null && AddOffsets.Length >= filledCount * 2)
						advance += AddOffsets[i * 2];
					indices.Append(',');
					indices.Append(StringHelper.MakeString(advance));
					if (AddOffsets != null && AddOffsets.Length >= filledCount * 2) {
						double offset;
						offset = AddOffsets[i * 2 + 1] * 100.0;

						indices.Append(',');
						indices.Append(StringHelper.MakeString(offset));
					}
				}
				else if (AddOffsets != null && AddOffsets.Length >= filledCount * 2) {
					indices.Append(',');
					double offset;
					offset = AddOffsets[i * 2] * 100.0;
					indices.Append(StringHelper.MakeString(offset));
					indices.Append(',');
					offset = AddOffsets[i * 2 + 1] * 100.0;
					indices.Append(StringHelper.MakeString(offset));
				}
			}

			// Continuing the example above with no Indexes or AddOffsets, the entries hold 0, then
			// 3 and -2, then 8, each after a leading comma and joined by ';'.
			if (i != filledCount - 1) {
				indices.Append(';');
			}
		}

		return indices.ToString();
	}

	public string FontUri {
		set { _fontUri = value; }
		get { return _fontUri; }
	}

	public double FontSize {
		set { _fontSize = value; }
		get { return _fontSize; }
	}
	double _fontSize = 12.0;

	public Point Origin {
		set { _origin = value; }
		get { return _origin; }
	}
	Point _origin = new Point(0.0, 0.0);

	public string UnicodeString {
		set { _unicodeString = value; }
		get { return _unicodeString; }
	}

	public Brush Fill {
		set { _fill = value; }
		get { return _fill; }
	}

	public PathGeometry Clip {
		set { _clip = value; }
		get { return _clip; }
	}

	public Matrix RenderTransform {
		set { _renderTransform = value; }
		get { return _renderTransform; }
	}

	public double[] Widths {
		set { _widths = value; }
		get { return _widths; }
	}

	public double[] Advances {
		set { _advances = value; }
		get { return _advances; }
	}

	public double[] AddOffsets {
		set { _addOffsets = value; }
		get { return _addOffsets; }
	}

	public int[] Indexes {
		set { _indexes = value; }
		get { return _indexes; }
	}

	public int[] Clusters {
		set { _clusters = value; }
		get { return _clusters; }
	}

	public EStyleSimulations StyleSimulations {
		set { _styleSimulations = value; }
		get { return _styleSimulations; }
	}

	public bool IsSideways {
		set {_isSideways = value;}
		get {return _isSideways;}
	}

	public enum EStyleSimulations {
		None,
		ItalicSimulation,
		BoldSimulation,
		BoldItalicSimulation,
	}

	string _fontUri;

	string _unicodeString;

	Brush _fill;

	PathGeometry _clip;

	Matrix _renderTransform;

	double[] _widths;

	double[] _advances;
	
	double[] _addOffsets;

	int[] _indexes;

	int[] _clusters;

	EStyleSimulations _styleSimulations;

	bool _isSideways;
}
}
