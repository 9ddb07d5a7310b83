/*
 * Describes one run of text for export: the string, its transform, per-glyph widths, advances,
 * offsets, indices and clusters, and the text state such as spacing, scaling, rise, font size,
 * leading, alpha and soft mask. The constructor turns an integer render mode into Fill, Stroke and
 * Clip flags, which IsFill, IsOutline and IsInvisible then read. AddToLayout writes a layout ID
 * into the shared serialized string. Clone builds an independent copy that is not tied to any
 * serialized string.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Exporters
{
	// used for text support
	internal sealed class TextObject : ICloneable, ILayoutContent {
		[Flags]
		public enum RenderingModeFlags : int {
			None = 0,
			Fill = 0x1,
			Stroke = 0x2,
			Clip = 0x4
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private string m_text;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private XTransform m_matrix;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double[] m_widths;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double[] m_advances;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double[] m_addOffsets;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private int[] m_indices;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private int[] m_clusters;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_alpha;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private int m_softMaskId;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_charSpacing;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_wordSpacing;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_horizScaling;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_textRise;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private RenderingModeFlags m_renderingMode;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_fontSize;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private double m_textLeading;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private bool m_vertical;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private SerializableString m_serString;

		/// <summary>
		/// Called only by Clone. It gives the matrix a fresh XTransform, which Clone disposes
		/// before putting in a copy.
		/// </summary>
		private TextObject() {
			this.m_matrix = new XTransform();
		}
		/// <summary>
		/// Array arguments are stored as passed, so the caller's arrays stay shared with this
		/// instance.
		/// </summary>
		internal TextObject(SerializableString serializedString, XTransform mtx, string text, double[] widths, double[] advances, double[] addOffsets, int[] indices, int[] clusters, double alpha, int softmaskID, double charSpacing, double wordSpacing, double horizScaling, double textRise, int renderMode, double fontSize, double textLeading, bool vertical) {
			this.m_serString = serializedString;
			this.m_matrix = mtx;
			this.m_text = text;
			this.m_widths = widths;
			this.m_advances = advances;
			this.m_addOffsets = addOffsets;
			this.m_indices = indices;
			this.m_clusters = clusters;

			Alpha = alpha;
			SoftMaskID = softmaskID;
			m_charSpacing = charSpacing;
			m_wordSpacing = wordSpacing;
			m_horizScaling = horizScaling;
			m_textRise = textRise;
			// Maps the integer render mode 0 to 7 onto flags: 0 is fill, 1 is stroke, 2 is fill
			// and stroke, and 3 is none. Modes 4 to 6 are modes 0 to 2 plus clip, and 7 is clip
			// only. For example, 5 matches the stroke and clip tests, giving Stroke|Clip. Any
			// value outside 0 to 7 leaves the flags at None.
			switch (renderMode) {
				case 0: case 2: case 4: case 6: this.m_renderingMode|=RenderingModeFlags.Fill; break;
			}
			if (renderMode==(int)1 || renderMode==(int)2 || renderMode==(int)5 || renderMode==(int)6) this.m_renderingMode|=RenderingModeFlags.Stroke;
			if (renderMode==(int)4 || renderMode==(int)5 || renderMode==(int)6 || renderMode==(int)7) this.m_renderingMode|=RenderingModeFlags.Clip;
			this.m_fontSize = fontSize;
			this.m_textLeading = textLeading;
			this.m_vertical = vertical;
		}

		/// <summary>
		/// Stores the layout ID in the serialized string shared with its creator and always reports
		/// success.
		/// </summary>
		public bool AddToLayout(string layoutID) {
			this.m_serString.Set(layoutID);
			return true;
		}
		public object Clone() {
			TextObject t = new TextObject();
			// The copy is not linked to any serialized string, unlike an instance built by the
			// internal constructor.
			t.m_serString = null;
			t.m_text = this.Text;
			// Disposes the transform made by the private constructor and replaces it with one
			// built from this object's elements, so the two objects do not share a matrix.
			t.Matrix.Dispose();
			t.m_matrix = new XTransform(this.Matrix.Elements);
			// Each array is cloned when present and left null otherwise. The elements are value
			// types, so the copies are fully independent.
			t.m_widths = this.Widths==null ? null : (double[])this.Widths.Clone();
			t.m_advances = this.Advances==null ? null : (double[])this.Advances.Clone();
			t.m_addOffsets = this.AddOffsets==null ? null : (double[])this.AddOffsets.Clone();
			t.m_indices = this.Indexes==null ? null : (int[])this.Indexes.Clone();
			t.m_clusters = this.Clusters==null ? null : (int[])this.Clusters.Clone();
			t.Alpha = this.Alpha;
			t.SoftMaskID = this.SoftMaskID;
			t.m_charSpacing = this.CharSpacing;
			t.m_wordSpacing = this.WordSpacing;
			t.m_horizScaling = this.HorizScaling;
			t.m_textRise = this.TextRise;
			t.m_renderingMode = this.RenderingMode;
			t.m_fontSize = this.FontSize;
			t.m_textLeading = this.TextLeading;
			t.m_vertical = this.IsVertical;
			return t;
		}

		public string Text {
			get { return this.m_text; }
		}
		public XTransform Matrix {
			get { return this.m_matrix; }
		}
		public double[] Widths {
			get { return this.m_widths; }
		}
		public double[] Advances {
			get { return this.m_advances; }
		}
		public double[] AddOffsets {
			get { return this.m_addOffsets; }
		}
		public int[] Indexes {
			get { return this.m_indices; }
		}
		public int[] Clusters {
			get { return this.m_clusters; }
		}

		/// <summary>
		/// The DefaultValue attribute is metadata only; the value always comes from the constructor
		/// argument or from Clone.
		/// </summary>
		[DefaultValueAttribute(1.0)] public double Alpha {
			get { return this.m_alpha; }
			private set { this.m_alpha = value; }
		}
		[DefaultValueAttribute(-1)] public int SoftMaskID {
			get { return this.m_softMaskId; }
			private set { this.m_softMaskId = value; }
		}
		public double CharSpacing {
			get { return this.m_charSpacing; }
		}
		public double WordSpacing {
			get { return this.m_wordSpacing; }
		}
		public double HorizScaling {
			get { return this.m_horizScaling; }
		}
		public double TextRise {
			get { return this.m_textRise; }
		}
		public RenderingModeFlags RenderingMode {
			get { return this.m_renderingMode; }
		}
		internal bool IsFill {
			get { return (this.m_renderingMode & RenderingModeFlags.Fill)!=0; }
		}
		internal bool IsOutline {
			get { return (this.m_renderingMode & RenderingModeFlags.Stroke)!=0; }
		}
		/// <summary>
		/// True for modes 3 and 7, where nothing is painted; clip-only text counts as invisible.
		/// </summary>
		internal bool IsInvisible {
			get { return !this.IsFill && !this.IsOutline; }
		}
		public double FontSize {
			get { return this.m_fontSize; }
		}
		public double TextLeading {
			get { return this.m_textLeading; }
		}
		public bool IsVertical {
			get { return this.m_vertical; }
		}
	}
}
