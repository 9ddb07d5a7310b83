using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stores text data.
	/// </summary>
	internal sealed class TextObject : ICloneable, ILayoutContent
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _text;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform _matrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] _widths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] _advances;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] _addOffsets;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _indexes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _clusters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _alpha;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _softMaskID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _charSpacing;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _wordSpacing;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _horizScaling;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _textRise;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RenderingModeFlags _renderingMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _fontSize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _textLeading;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isVertical;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SerializableString _layoutID;

		/// <summary>
		/// This constructor is used only by Clone, which replaces the identity matrix set here.
		/// </summary>
		private TextObject()
		{
			SetMatrix(new XTransform());
		}

		/// <summary>
		/// The parameters beginning with "do" are stored as given. The only exception is dotmode,
		/// which is decoded into rendering mode flags.
		/// </summary>
		internal TextObject(SerializableString layout, XTransform matrix, string rendered, double[] widths, double[] advances, double[] adds, int[] glyphs, int[] clusters, double docol, int dosm, double dochar, double doword, double dohoriz, double dotexti, int dotmode, double dof, double dol, bool dovertical)
		{
			SetLayoutID(layout);
			SetMatrix(matrix);
			SetText(rendered);
			SetWidths(widths);
			SetAdvances(advances);
			SetAddOffsets(adds);
			SetIndexes(glyphs);
			SetClusters(clusters);
			Alpha = docol;
			SoftMaskID = dosm;
			SetCharSpacing(dochar);
			SetWordSpacing(doword);
			SetHorizScaling(dohoriz);
			SetTextRise(dotexti);
			// Rendering modes 0, 2, 4 and 6 include fill; 1, 2, 5 and 6 include stroke; 4 through
			// 7 include clip. For example, mode 6 gives Fill, Stroke and Clip, and mode 3 gives no
			// flags, so the text is invisible.
			switch(dotmode)
			{
				default: break;
				case 0:
				case 2:
				case 4:
				case 6:
					SetRenderingMode(RenderingMode | RenderingModeFlags.Fill);
					break;
			}

			if(dotmode == 1 || dotmode == 2 || dotmode == 5 || dotmode == 6)
				SetRenderingMode(RenderingMode | RenderingModeFlags.Stroke);
			if(dotmode == 4 || dotmode == 5 || dotmode == 6 || dotmode == 7)
				SetRenderingMode(RenderingMode | RenderingModeFlags.Clip);

			SetFontSize(dof);
			SetTextLeading(dol);
			SetIsVertical(dovertical);
		}

		/// <summary>
		/// See <see cref="ILayoutContent.AddToLayout"/>.
		/// </summary>
		/// <param name="layout">
		/// The layout ID.
		/// </param>
		/// <returns>
		/// true if handled; false otherwise.
		/// </returns>
		public bool AddToLayout(string layout)
		{
			// The shared layout ID is updated in place. A clone has a null layout ID, so calling
			// this on a clone throws.
			GetLayoutID().Set(layout);
			return true;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public object Clone()
		{
			TextObject newItem = new TextObject();
			// The clone does not take the layout ID, so it is not tied to any layout.
			newItem.SetLayoutID(null);
			newItem.SetText(Text);
			// The placeholder matrix from the private constructor is disposed before it is
			// replaced by a copy built from this object's elements.
			newItem.Matrix.Dispose();
			newItem.SetMatrix(new XTransform(Matrix.Elements));
			// Each array is cloned so the copy and the original do not share mutable state; null
			// arrays stay null.
			newItem.SetWidths(Widths == null ? null : (double[])Widths.Clone());
			newItem.SetAdvances(Advances == null ? null : (double[])Advances.Clone());
			newItem.SetAddOffsets(AddOffsets == null ? null : (double[])AddOffsets.Clone());
			newItem.SetIndexes(Indexes == null ? null : (int[])Indexes.Clone());
			newItem.SetClusters(Clusters == null ? null : (int[])Clusters.Clone());
			newItem.Alpha = Alpha;
			newItem.SoftMaskID = SoftMaskID;
			newItem.SetCharSpacing(CharSpacing);
			newItem.SetWordSpacing(WordSpacing);
			newItem.SetHorizScaling(HorizScaling);
			newItem.SetTextRise(TextRise);
			newItem.SetRenderingMode(RenderingMode);
			newItem.SetFontSize(FontSize);
			newItem.SetTextLeading(TextLeading);
			newItem.SetIsVertical(IsVertical);
			return newItem;
		}

		/// <summary>
		/// Returns the rendered string.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		private void SetText(string value) { _text = value; }

		/// <summary>
		/// Returns the text matrix.
		/// </summary>
		public XTransform Matrix
		{
			get { return _matrix; }
		}
		private void SetMatrix(XTransform value) { _matrix = value; }

		/// <summary>
		/// Returns an array of character widths if a text layout was used, or a null value.
		/// </summary>
		public double[] Widths
		{
			get { return _widths; }
		}
		private void SetWidths(double[] value) { _widths = value; }

		/// <summary>
		/// Returns an array of character advances if a text layout was used, or a null value.
		/// </summary>
		public double[] Advances
		{
			get { return _advances; }
		}
		private void SetAdvances(double[] value) { _advances = value; }

		/// <summary>
		/// Returns an array of character offsets if a text layout was used, or a null value.
		/// </summary>
		public double[] AddOffsets
		{
			get { return _addOffsets; }
		}
		private void SetAddOffsets(double[] value) { _addOffsets = value; }

		/// <summary>
		/// Returns an array of glyph indices if a text layout was used, or a null value.
		/// </summary>
		public int[] Indexes
		{
			get { return _indexes; }
		}
		private void SetIndexes(int[] value) { _indexes = value; }

		/// <summary>
		/// Returns an array of clusters if a text layout was used, or a null value.
		/// </summary>
		public int[] Clusters
		{
			get { return _clusters; }
		}
		private void SetClusters(int[] value) { _clusters = value; }

		/// <summary>
		/// Returns the alpha value required.
		/// </summary>
		[DefaultValue(1.0)]
		public double Alpha
		{
			get { return _alpha; }
			private set { _alpha = value; }
		}

		/// <summary>
		/// Returns the soft mask ID required, or -1 if none.
		/// </summary>
		[DefaultValue(-1)]
		public int SoftMaskID
		{
			get { return _softMaskID; }
			private set { _softMaskID = value; }
		}

		/// <summary>
		/// Gets the character spacing in text space.
		/// </summary>
		public double CharSpacing
		{
			get { return _charSpacing; }
		}
		private void SetCharSpacing(double value) { _charSpacing = value; }

		/// <summary>
		/// Gets the word spacing in text space.
		/// </summary>
		public double WordSpacing
		{
			get { return _wordSpacing; }
		}
		private void SetWordSpacing(double value) { _wordSpacing = value; }

		/// <summary>
		/// Gets the horizontal scaling, which is multiplied by the font size to give the width of each character in text space.
		/// </summary>
		public double HorizScaling
		{
			get { return _horizScaling; }
		}
		private void SetHorizScaling(double value) { _horizScaling = value; }

		/// <summary>
		/// Gets the text rise.
		/// </summary>
		public double TextRise
		{
			get { return _textRise; }
		}
		private void SetTextRise(double value) { _textRise = value; }

		/// <summary>
		/// Gets the rendering mode flags.
		/// </summary>
		public RenderingModeFlags RenderingMode
		{
			get { return _renderingMode; }
		}
		private void SetRenderingMode(RenderingModeFlags value) { _renderingMode = value; }
		/// <summary>
		/// Clip does not count toward IsFill or IsOutline, so clip-only text, such as mode 7,
		/// counts as invisible.
		/// </summary>
		internal bool IsFill
		{
			get { return (RenderingMode & RenderingModeFlags.Fill) != 0; }
		}
		internal bool IsOutline
		{
			get { return (RenderingMode & RenderingModeFlags.Stroke) != 0; }
		}
		internal bool IsInvisible
		{
			get { return !IsFill && !IsOutline; }
		}

		/// <summary>
		/// Gets the font size.
		/// </summary>
		public double FontSize
		{
			get { return _fontSize; }
		}
		private void SetFontSize(double value) { _fontSize = value; }

		/// <summary>
		/// Gets the text leading.
		/// </summary>
		public double TextLeading
		{
			get { return _textLeading; }
		}
		private void SetTextLeading(double value) { _textLeading = value; }

		/// <summary>
		/// Gets a value indicating whether the text was vertical.
		/// </summary>
		public bool IsVertical
		{
			get { return _isVertical; }
		}

		private void SetIsVertical(bool value) { _isVertical = value; }

		/// <summary>
		/// Gets the layout ID associated with this item (if any).
		/// </summary>
		private SerializableString GetLayoutID() { return _layoutID; }
		private void SetLayoutID(SerializableString value) { _layoutID = value; }

		/// <summary>
		/// Describes the rendering mode.
		/// </summary>
		[Flags]
		public enum RenderingModeFlags : int
		{
			/// <summary>
			/// No flags.
			/// </summary>
			None = 0,

			/// <summary>
			/// Fill the text.
			/// </summary>
			Fill = 1,

			/// <summary>
			/// Stroke the text.
			/// </summary>
			Stroke = 2,

			/// <summary>
			/// Use the glyph to set the clipping path.
			/// </summary>
			Clip = 4
		}
	}
}
