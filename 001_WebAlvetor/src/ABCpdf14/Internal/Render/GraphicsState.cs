/*
 * Holds one level of rendering state: the current transform, stroke and fill colour spaces,
 * colours and patterns, text parameters, line style, blending, soft mask and alpha. The transform
 * has two parts: an outer part, which TransferTransformToOuter folds the inner part into, and an
 * inner part, which MultiplyTransform extends. GlobalTransform and GetGlobalTransform combine the
 * two. Rarely set parameters live in an Extended object that is created only when a non-default
 * value is written. The copy constructor behind Clone gives each copy its own colour arrays and
 * inner matrix and shares the other references.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf14.Internal.Render
{
	internal class GraphicsState
	{
		/// <summary>
		/// Shared name atoms. DeviceGray is the starting colour space for both stroke and fill.
		/// </summary>
		public static readonly NameAtom DefaultDeviceGray = new NameAtom(ObjectModel.Names.DeviceGray);
		public static readonly NameAtom DefaultDeviceRgb = new NameAtom(ObjectModel.Names.DeviceRGB);
		public static readonly NameAtom DefaultDeviceCmyk = new NameAtom(ObjectModel.Names.DeviceCMYK);
		public static readonly NameAtom PatternColorSpace = new NameAtom(ObjectModel.Names.Pattern);
		/// <summary>
		/// The transform accumulated by TransferTransformToOuter; null means there is none. This
		/// class only ever replaces it and never alters it, which lets copies share it.
		/// </summary>
		private MatrixD outerTransform;
		/// <summary>
		/// The current transform, relative to outerTransform. It is set by both constructors, and
		/// each copy gets its own clone because TransferTransformToOuter resets it in place.
		/// </summary>
		private MatrixD innerTransform;
		private Atom patternStrokeColorSpace;
		private Atom patternFillColorSpace;
		private double[] strokeColor;
		private AtomOrObject strokePattern;
		private double[] fillColor;
		private AtomOrObject fillPattern;
		private double fontSize;
		private double charSpacing;
		private double wordSpacing;
		private double horzTextScale;
		private double textLeading;
		private TextRenderingMode textRender;
		private double textRise;
		private double lineWidth;
		private MediaLineCap lineCap;
		private MediaLineJoin lineJoin;
		private double miterLimit;
		private double[] dashPattern;
		private double dashStart;
		private RenderingIntent renderingIntent;
		private AtomOrObject font;
		private bool strokeAdjustment;
		private BlendMode blendMode;
		private object softMask;
		private MatrixD softMaskTransform;
		private double strokeAlpha;
		private double fillAlpha;
		/// <summary>
		/// A multiplier applied to both stroke and fill alpha; see CombinedStrokeAlpha.
		/// </summary>
		private double pendingAlpha;
		private bool alphaIsShape;
		private bool textKnockout;
		/// <summary>
		/// Stays null while every parameter it holds has its default value; the properties near the
		/// end of the class report those defaults in that case.
		/// </summary>
		private Extended extended;
		/// <summary>
		/// The defaults are no overprint, mode 0, null functions and halftone, flatness 1 and no
		/// smoothness.
		/// </summary>
		private sealed class Extended
		{
			private bool strokeOverprint;
			private bool fillOverprint;
			private int overprintMode;
			private AtomOrObject blackGenerationFunction;
			private AtomOrObject undercolorRemovalFunction;
			private AtomOrObject transferFunction;
			private AtomOrObject halftone;
			private double flatness;
			private double? smoothness;
			public Extended()
			{
				flatness = 1;
			}
			/// <summary>
			/// Copies the values; AtomOrObject references are shared, not duplicated.
			/// </summary>
			public Extended(Extended v)
			{
				strokeOverprint = v.strokeOverprint;
				fillOverprint = v.fillOverprint;
				overprintMode = v.overprintMode;
				blackGenerationFunction = v.blackGenerationFunction;
				undercolorRemovalFunction = v.undercolorRemovalFunction;
				transferFunction = v.transferFunction;
				halftone = v.halftone;
				flatness = v.flatness;
				smoothness = v.smoothness;
			}
			public bool StrokeOverprint
			{
				get { return strokeOverprint; }
				set { strokeOverprint = value; }
			}
			public bool FillOverprint
			{
				get { return fillOverprint; }
				set { fillOverprint = value; }
			}
			public int OverprintMode
			{
				get { return overprintMode; }
				set { overprintMode = value; }
			}
			public AtomOrObject BlackGenerationFunction
			{
				get { return blackGenerationFunction; }
				set { blackGenerationFunction = value; }
			}
			public AtomOrObject UndercolorRemovalFunction
			{
				get { return undercolorRemovalFunction; }
				set { undercolorRemovalFunction = value; }
			}
			public AtomOrObject TransferFunction
			{
				get { return transferFunction; }
				set { transferFunction = value; }
			}
			public AtomOrObject Halftone
			{
				get { return halftone; }
				set { halftone = value; }
			}
			public double Flatness
			{
				get { return flatness; }
				set { flatness = value; }
			}
			public double? Smoothness
			{
				get { return smoothness; }
				set { smoothness = value; }
			}
		}
		/// <summary>
		/// The initial state: identity inner transform, no outer transform, gray colour spaces with
		/// no colour set, horizontal scale 100, fill text rendering, line width 1 with flat caps
		/// and miter joins at limit 10, and full opacity.
		/// </summary>
		public GraphicsState()
		{
			innerTransform = new MatrixD();
			patternStrokeColorSpace = DefaultDeviceGray;
			patternFillColorSpace = DefaultDeviceGray;
			horzTextScale = 100;
			textRender = TextRenderingMode.Fill;
			lineWidth = 1;
			lineCap = MediaLineCap.Flat;
			lineJoin = MediaLineJoin.Miter;
			miterLimit = 10;
			renderingIntent = RenderingIntent.RelativeColorimetric;
			strokeAlpha = 1;
			fillAlpha = 1;
			pendingAlpha = 1;
			textKnockout = true;
		}
		/// <summary>
		/// The colour arrays are copied so that writes into them do not reach the source state. The
		/// dash pattern, patterns, font, soft mask and its transform remain shared references.
		/// </summary>
		public GraphicsState(GraphicsState v)
		{
			outerTransform = v.outerTransform;
			// TransferTransformToOuter resets innerTransform in place, so each state needs its own
			// instance.
			innerTransform = v.innerTransform.Clone();
			patternStrokeColorSpace = v.patternStrokeColorSpace;
			patternFillColorSpace = v.patternFillColorSpace;
			if (v.strokeColor != null)
			{
				strokeColor = new double[v.strokeColor.Length];
				Array.Copy(v.strokeColor, strokeColor, strokeColor.Length);
			}
			strokePattern = v.strokePattern;
			if (v.fillColor != null)
			{
				fillColor = new double[v.fillColor.Length];
				Array.Copy(v.fillColor, fillColor, fillColor.Length);
			}
			fillPattern = v.fillPattern;
			font = v.font;
			fontSize = v.fontSize;
			charSpacing = v.charSpacing;
			wordSpacing = v.wordSpacing;
			horzTextScale = v.horzTextScale;
			textLeading = v.textLeading;
			textRender = v.textRender;
			textRise = v.textRise;
			lineWidth = v.lineWidth;
			lineCap = v.lineCap;
			lineJoin = v.lineJoin;
			miterLimit = v.miterLimit;
			dashPattern = v.dashPattern;
			dashStart = v.dashStart;
			renderingIntent = v.renderingIntent;
			if (v.extended != null)
			{
				extended = new Extended(v.extended);
			}
			strokeAdjustment = v.strokeAdjustment;
			blendMode = v.blendMode;
			softMask = v.softMask;
			softMaskTransform = v.softMaskTransform;
			strokeAlpha = v.strokeAlpha;
			fillAlpha = v.fillAlpha;
			pendingAlpha = v.pendingAlpha;
			alphaIsShape = v.alphaIsShape;
			textKnockout = v.textKnockout;
		}
		public virtual GraphicsState Clone()
		{
			return new GraphicsState(this);
		}
		/// <summary>
		/// Returns original itself when the current transform equals it, so callers can detect
		/// "unchanged" by reference. Otherwise it returns a fresh copy, or null if there is no
		/// inner transform.
		/// </summary>
		public MatrixD CloneTransformIfDifferent(MatrixD original)
		{
			if (innerTransform == null) return null;
			if (original != null && innerTransform.Equals(original)) return original;
			return innerTransform.Clone();
		}
		/// <summary>
		/// Moves the inner transform into the outer one and resets the inner to identity.
		/// GlobalTransform still yields the same combined matrix, while later MultiplyTransform
		/// calls build on identity. An identity inner leaves the outer untouched.
		/// </summary>
		public void TransferTransformToOuter()
		{
			if (!innerTransform.IsIdentity)
			{
				// A new matrix is built instead of changing outerTransform, because copies of this
				// state may share that object.
				outerTransform = outerTransform != null ? new MatrixD(outerTransform, innerTransform) : innerTransform.Clone();
			}
			innerTransform.SetIdentity();
		}
		/// <summary>
		/// needsClone is true when the result is one of the stored matrices, which the caller must
		/// copy before changing it, and false when a newly combined matrix was built. When one part
		/// is absent or identity, the other is returned directly.
		/// </summary>
		public MatrixD GetGlobalTransform(out bool needsClone)
		{
			if (outerTransform == null) { needsClone = true; return innerTransform; }
			if (innerTransform.IsIdentity) { needsClone = true; return outerTransform; }
			needsClone = false;
			return new MatrixD(outerTransform, innerTransform);
		}
		/// <summary>
		/// Uses the same combination as GetGlobalTransform without the flag; the result may be a
		/// stored matrix, so changing it changes this state.
		/// </summary>
		public MatrixD GlobalTransform
		{
			get
			{
				if (outerTransform != null) return !innerTransform.IsIdentity ? new MatrixD(outerTransform, innerTransform) : outerTransform;
				return innerTransform;
			}
		}
		/// <summary>
		/// Returns the live inner matrix, not a copy.
		/// </summary>
		public MatrixD Transform
		{
			get { return innerTransform; }
		}
		public Atom StrokeColorSpace
		{
			get { return patternStrokeColorSpace; }
		}
		/// <summary>
		/// Sets colour space, colour and pattern together. The array is stored as given, not
		/// copied; the same holds for the other colour setters.
		/// </summary>
		public void SetStrokeColorSpace(Atom colorSpace, double[] color, AtomOrObject pattern)
		{
			patternStrokeColorSpace = colorSpace; strokeColor = color; strokePattern = pattern;
		}
		public Atom FillColorSpace
		{
			get { return patternFillColorSpace; }
		}
		public void SetFillColorSpace(Atom colorSpace, double[] color, AtomOrObject pattern)
		{
			patternFillColorSpace = colorSpace; fillColor = color; fillPattern = pattern;
		}
		public double[] StrokeColor
		{
			get { return strokeColor; }
		}
		public AtomOrObject StrokePattern
		{
			get { return strokePattern; }
		}
		public void SetStrokeColor(double[] color, AtomOrObject pattern)
		{
			strokeColor = color; strokePattern = pattern;
		}
		public double[] FillColor
		{
			get { return fillColor; }
		}
		public AtomOrObject FillPattern
		{
			get { return fillPattern; }
		}
		public void SetFillColor(double[] color, AtomOrObject pattern)
		{
			fillColor = color; fillPattern = pattern;
		}
		public AtomOrObject Font
		{
			get { return font; }
			set { font = value; }
		}
		public double FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}
		public double CharSpacing
		{
			get { return charSpacing; }
			set { charSpacing = value; }
		}
		public double WordSpacing
		{
			get { return wordSpacing; }
			set { wordSpacing = value; }
		}
		public double HorzTextScale
		{
			get { return horzTextScale; }
			set { horzTextScale = value; }
		}
		public double TextLeading
		{
			get { return textLeading; }
			set { textLeading = value; }
		}
		public TextRenderingMode TextRender
		{
			get { return textRender; }
			set { textRender = value; }
		}
		public double TextRise
		{
			get { return textRise; }
			set { textRise = value; }
		}
		public double LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}
		public MediaLineCap LineCap
		{
			get { return lineCap; }
			set { lineCap = value; }
		}
		public MediaLineJoin LineJoin
		{
			get { return lineJoin; }
			set { lineJoin = value; }
		}
		public double MiterLimit
		{
			get { return miterLimit; }
			set { miterLimit = value; }
		}
		public double[] DashPattern
		{
			get { return dashPattern; }
			set { dashPattern = value; }
		}
		public double DashStart
		{
			get { return dashStart; }
			set { dashStart = value; }
		}
		public RenderingIntent RenderingIntent
		{
			get { return renderingIntent; }
			set { renderingIntent = value; }
		}
		public bool StrokeAdjustment
		{
			get { return strokeAdjustment; }
			set { strokeAdjustment = value; }
		}
		public BlendMode BlendMode
		{
			get { return blendMode; }
			set { blendMode = value; }
		}
		public object SoftMask
		{
			get { return softMask; }
		}
		public MatrixD SoftMaskTransform
		{
			get { return softMaskTransform; }
		}
		/// <summary>
		/// The mask and its matrix are always set as a pair.
		/// </summary>
		public void SetSoftMask(object mask, MatrixD transform)
		{
			softMask = mask; softMaskTransform = transform;
		}
		public double StrokeAlpha
		{
			get { return strokeAlpha; }
			set { strokeAlpha = value; }
		}
		public double FillAlpha
		{
			get { return fillAlpha; }
			set { fillAlpha = value; }
		}
		public double PendingAlpha
		{
			get { return pendingAlpha; }
			set { pendingAlpha = value; }
		}
		/// <summary>
		/// The effective alpha. Example: pendingAlpha 0.5 and strokeAlpha 0.8 give 0.4; the fill
		/// version works the same way.
		/// </summary>
		public double CombinedStrokeAlpha { get { return pendingAlpha * strokeAlpha; } }
		public double CombinedFillAlpha { get { return pendingAlpha * fillAlpha; } }
		public bool AlphaIsShape
		{
			get { return alphaIsShape; }
			set { alphaIsShape = value; }
		}
		public bool TextKnockout
		{
			get { return textKnockout; }
			set { textKnockout = value; }
		}
		/// <summary>
		/// Each setter backed by Extended skips allocation when it writes the default to a state
		/// that has no Extended yet, so reading back still returns that default.
		/// </summary>
		public bool StrokeOverprint
		{
			get { return extended != null && extended.StrokeOverprint; }
			set
			{
				if (extended == null)
				{
					if (!value) return;
					extended = new Extended();
				}
				extended.StrokeOverprint = value;
			}
		}
		
		public bool FillOverprint
		{
			get { return extended != null && extended.FillOverprint; }
			set
			{
				if (extended == null)
				{
					if (!value) return;
					extended = new Extended();
				}
				extended.FillOverprint = value;
			}
		}
		public int OverprintMode
		{
			get { return extended != null ? extended.OverprintMode : 0; }
			set
			{
				if (extended == null)
				{
					if (value == 0) return;
					extended = new Extended();
				}
				extended.OverprintMode = value;
			}
		}
		public AtomOrObject BlackGenerationFunction
		{
			get { return extended != null ? extended.BlackGenerationFunction : null; }
			set
			{
				if (extended == null)
				{
					if (value == null) return;
					extended = new Extended();
				}
				extended.BlackGenerationFunction = value;
			}
		}
		public AtomOrObject UndercolorRemovalFunction
		{
			get { return extended != null ? extended.UndercolorRemovalFunction : null; }
			set
			{
				if (extended == null)
				{
					if (value == null) return;
					extended = new Extended();
				}
				extended.UndercolorRemovalFunction = value;
			}
		}
		public AtomOrObject TransferFunction
		{
			get { return extended != null ? extended.TransferFunction : null; }
			set
			{
				if (extended == null)
				{
					if (value == null) return;
					extended = new Extended();
				}
				extended.TransferFunction = value;
			}
		}
		public AtomOrObject Halftone
		{
			get { return extended != null ? extended.Halftone : null; }
			set
			{
				if (extended == null)
				{
					if (value == null) return;
					extended = new Extended();
				}
				extended.Halftone = value;
			}
		}
		/// <summary>
		/// The default of 1 here matches the flatness set in the Extended constructor.
		/// </summary>
		public double Flatness
		{
			get { return extended != null ? extended.Flatness : 1; }
			set
			{
				if (extended == null)
				{
					if (value == 1) return;
					extended = new Extended();
				}
				extended.Flatness = value;
			}
		}
		/// <summary>
		/// No value means smoothness has not been set.
		/// </summary>
		public double? Smoothness
		{
			get { return extended != null ? extended.Smoothness : null; }
			set
			{
				if (extended == null)
				{
					if (!value.HasValue) return;
					extended = new Extended();
				}
				extended.Smoothness = value;
			}
		}
		/// <summary>
		/// Replaces the innerTransform reference with a newly built MatrixD formed from the current
		/// inner matrix and transform.
		/// </summary>
		public void MultiplyTransform(MatrixD transform)
		{
			innerTransform = new MatrixD(innerTransform, transform);
		}
	}
}
