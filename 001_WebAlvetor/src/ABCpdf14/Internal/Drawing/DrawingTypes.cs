/*
 * Declares the value kinds and contracts the drawing code builds on. The enums cover units, fill,
 * caps, joins, dashes, fonts and PDF operators; the interfaces cover matrices, color quantizing,
 * paths, fonts and graphics. IGraphics and IFont share the FontCoreT type parameter, so a font is
 * measured and drawn only with graphics of the same core type. IGraphicsPath writes geometry into
 * a caller's context, which it takes by ref. ResourceKind is read by Content.Buf: AddResource
 * records it for each op, and WriteTo switches on it to ask the canvas for each name, with XObject
 * as the default branch.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	// The drawing enums: values match their System.Drawing counterparts (GraphicsUnit, FillMode, LineCap, ...)
	// so they can be cast across; the PDF ones hold the values of the PDF line cap and line join operators.

	internal enum GraphicsUnitT { World = 0, Display = 1, Pixel = 2, Point = 3, Inch = 4, Document = 5, Millimeter = 6 }

	/// <summary>
	/// Alternate fills by the even-odd rule and Winding by the nonzero rule, as in System.Drawing.
	/// </summary>
	internal enum FillModeT { Alternate = 0, Winding = 1 }

	/// <summary>
	/// The anchors past DiamondAnchor are drawn by CustomLineCapV.FromType only.
	/// </summary>
	internal enum LineCapT {
		Flat = 0, Square = 1, Round = 2, Triangle = 3,
		/// <summary>
		/// The anchor caps start at 0x10, so value &amp; 0xF0 is nonzero for every anchor and zero
		/// for the four plain caps.
		/// </summary>
		NoAnchor = 0x10, SquareAnchor = 0x11, RoundAnchor = 0x12, DiamondAnchor = 0x13, ArrowAnchor = 0x14,
		/// <summary>
		/// These take implicit values counting up from 0x15: OpenArrowAnchor is 21 and
		/// CompassArrowAnchor is 28. Inserting a member here shifts every value after it.
		/// </summary>
		OpenArrowAnchor, ClosedArrowAnchor, ButtAnchor, BigButtAnchor, ReverseOpenArrowAnchor, ReverseClosedArrowAnchor,
		SlashAnchor, CompassArrowAnchor
	}

	/// <summary>
	/// The Bevel and Round values differ from PdfLineJoin (Bevel 1 here but 2 there), so a join is
	/// mapped to the PDF one by member, not by cast.
	/// </summary>
	internal enum LineJoinT { Miter = 0, Bevel = 1, Round = 2, MiterClipped = 3 }

	internal enum DashStyleT { Solid = 0, Dash = 1, Dot = 2, DashDot = 3, DashDotDot = 4, Custom = 5 }

	/// <summary>
	/// No member has the value 1; Round is 2, as in System.Drawing.
	/// </summary>
	internal enum DashCapT { Flat = 0, Round = 2 }

	internal enum SmoothingModeT { HighSpeed = 1, None = 3 }

	internal enum InterpolationModeT { NearestNeighbor = 5 }

	internal enum TextRenderingHintT { SingleBitPerPixelGridFit = 1, SingleBitPerPixel = 2 }

	internal enum CompositingQualityT { Default = 0 }

	/// <summary>
	/// The flags combine bit by bit, e.g. Bold | Italic is 3 and Bold | Underline is 5.
	/// </summary>
	[System.Flags]
	internal enum FontStyleT { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

	internal enum WrapModeT { }

	[System.Flags]
	internal enum StringFormatFlagsT { }

	internal enum StringDigitSubstituteT { }

	internal enum StringTrimmingT { Character = 1 }

	internal enum HotkeyPrefixT { }

	internal enum HatchStyleT { }

	internal enum LinearGradModeT { Horizontal = 0, Vertical = 1, ForwardDiagonal = 2, BackwardDiagonal = 3 }

	internal enum GenericFontFamiliesT { Serif = 0, SansSerif = 1, Monospace = 2 }

	/// <summary>
	/// Flush writes the pending operators; Complete also finishes the graphics off.
	/// </summary>
	internal enum FlushIntentionT { Flush = 0, Complete = 1 }

	/// <summary>
	/// LineCapT has Square 1 and Round 2, the reverse of these. A direct cast of LineCapT.Round (2)
	/// would give Square, so caps are mapped by member.
	/// </summary>
	internal enum PdfLineCap { Butt = 0, Round = 1, Square = 2 }

	/// <summary>
	/// Mitre is an alias of Miter with the same value 0, so Enum.GetName for 0 may return either
	/// name.
	/// </summary>
	internal enum PdfLineJoin { Miter = 0, Mitre = Miter, Round = 1, Bevel = 2 }

	internal enum BasicColorSpace { DeviceGray, DeviceRgb, DeviceCmyk }

	/// <summary>
	/// The resources whose names the content buffer asks the canvas for when it is written out.
	/// </summary>
	internal enum ResourceKind { XObject, FillAlpha, StrokeAlpha, Font }

	/// <summary>
	/// Pdf is the only member and has the value 0, so default(CanvasFormat) is Pdf; the same holds
	/// for FrameDim.Page.
	/// </summary>
	internal enum CanvasFormat { Pdf }

	internal enum FrameDim { Page }

	internal interface IMatrixV {
		double M00 { get; }
		double M01 { get; }
		double M10 { get; }
		double M11 { get; }
		double M20 { get; }
		double M21 { get; }
		bool TypeIsRightAngle { get; }
		RectV TransformRect(RectV rect);
	}

	internal interface IColorSystem {
		bool AlphaIsVisible(double v);
		double QuantizeAlpha(double v);
		double QuantizeColorComp(double v);
	}

	/// <summary>
	/// A path that PathValueId entries point at.
	/// </summary>
	internal interface IPath {
		void CopyValue(PathValueId id);
		void Detach(PathValueId id);
	}

	internal interface ICanvas {
	}

	/// <summary>
	/// These let the same code read colors, index ranges, points and rectangles out of lists of any
	/// element type T.
	/// </summary>
	internal interface IColorAccessor<T> { ColorV GetItem(IList<T> list, int i); }
	internal interface IIndexRangeAccessor<T> { IndexRange GetItem(IList<T> list, int i); }
	internal interface IPointAccessor<T> { PointV GetItem(IList<T> list, int i); }
	internal interface IPointIntAccessor<T> { PointVInt GetItem(IList<T> list, int i); }
	internal interface IRectAccessor<T> { RectV GetItem(IList<T> list, int i); }
	internal interface IRectIntAccessor<T> { RectVInt GetItem(IList<T> list, int i); }

	internal interface IFontFamily<FamilyT> {
	}

	internal interface IFontAccessor<FontFamilyObj, FamilyT> {
		FontFamilyObj NewFontFamily();
		/// <summary>
		/// The family comes back by ref, so the caller can change the copy stored in obj in place.
		/// </summary>
		ref FamilyT GetFamily(FontFamilyObj obj);
	}

	internal interface IFont<FontT, FontCoreT> {
		FontCoreT Core { get; }
		FontStyleT SyntheticStyle { get; }
		bool Italic { get; }
		bool Underline { get; }
		bool Strikeout { get; }
		double Size { get; }
		GraphicsUnitT Unit { get; }
		/// <summary>
		/// The graphics passed here must use the same FontCoreT as the font, which ties measuring
		/// to that core type.
		/// </summary>
		double GetHeight(IGraphics<FontCoreT> g);
	}

	internal interface IFont<FontT, FamilyT, FontCoreT> : IFont<FontT, FontCoreT> where FamilyT : IFontFamily<FamilyT> {
	}

	/// <summary>
	/// The target that path geometry is written to, point by point.
	/// </summary>
	internal interface IGraphicsPath<ContextT> {
		void MoveTo(ref ContextT context, PointV pt);
		void ContinueAt(ref ContextT context, PointV pt);
		bool LineTo(ref ContextT context, PointV pt);
		bool ClosedLineTo(ref ContextT context, PointV pt);
		bool BezierTo(ref ContextT context, [In] ref BezierToPoints pts);
		bool ClosedBezierTo(ref ContextT context, [In] ref BezierToPoints pts);
	}

	internal interface IGraphics<FontCoreT> {
		GraphicsUnitT PageUnit { get; set; }
		double DpiY { get; }
		int TextContrast { get; set; }
		CompositingQualityT CompositingQuality { get; set; }
		/// <summary>
		/// Complete both writes the pending operators and finishes the graphics off; Flush only
		/// writes the operators.
		/// </summary>
		void Flush(FlushIntentionT intention);
		void SetClip(in RectV rect);
		void IntersectClip(in RectV rect);
		void UnionClip(in RectV rect);
		void FillRect(BrushV brush, in RectV rect);
		void FillRect(BrushV brush, in RectV rect, SizeV radii);
		void FillEllipse(BrushV brush, in RectV rect);
		void FillPie(BrushV brush, in RectV rect, double startAngle, double sweepAngle);
		void DrawRect(ref PenV pen, in RectV rect);
		void DrawRect(ref PenV pen, in RectV rect, SizeV radii);
		void DrawEllipse(ref PenV pen, in RectV rect);
		void DrawArc(ref PenV pen, in RectV rect, double startAngle, double sweepAngle);
		void DrawPie(ref PenV pen, in RectV rect, double startAngle, double sweepAngle);
		/// <summary>
		/// The constraint FontT : IFont&lt;FontT, FontCoreT&gt; limits the fonts drawn here to ones
		/// whose core type matches this graphics.
		/// </summary>
		void DrawString<FontT>(string s, ref FontT font, BrushV brush, PenV? pen, in RectV layoutRectangle, ref StringFormatV format) where FontT : IFont<FontT, FontCoreT>;
		List<List<RectV>> MeasureCharacterRanges<FontT>(string text, ref FontT font, in RectV rect, ref StringFormatV format) where FontT : IFont<FontT, FontCoreT>;
	}
}
