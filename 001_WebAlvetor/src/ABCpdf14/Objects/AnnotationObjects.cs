using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using System;
using System.Diagnostics;
#if !NETFX_CORE
#endif

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A square annotation.
	/// </summary>
	public class SquareAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SquareAnnotationElement mSquare;

		public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, "Square")
		{
			SetSquareElement(new SquareAnnotationElement(AnnotationElement.Object));

			SquareElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			SquareElement.EntryC = borderColor.Components;
			SquareElement.EntryIC = fillColor.Components;
		}

		internal SquareAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			SetSquareElement(new SquareAnnotationElement(this));
		}

		public SquareAnnotationElement SquareElement
		{
			get { return mSquare; }
		}

		private void SetSquareElement(SquareAnnotationElement value)
		{
			mSquare = value;
		}
	}

	/// <summary>
	/// A rubber stamp annotation.
	/// </summary>
	public class StampAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RubberStampAnnotationElement mRubberStamp;

		public StampAnnotation(Doc doc, XRect rect, string caption, XColor color) : base(doc, "Stamp")
		{
			double stampRatio;
			FormXObject stampXObject = StampFromText(doc, caption, color, out stampRatio);

			// N.B. - if not overridden, stamps get drawn in an awkward narrow size, so force a more
			// reasonable default here.
			rect.Width = rect.Height * stampRatio;

			SetStampElement(new RubberStampAnnotationElement(AnnotationElement.Object));

			StampElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			StampElement.EntryContents = caption;

			// We're going to check if there's embedded a stamp name at the start of the stamp text.
			// If there is, we'll expand this into the equivalent PDF name in 7.2 of 32000-1:2008.
			if (!string.IsNullOrEmpty(caption))
			{
				string mcsStamp = System.Text.RegularExpressions.Regex.Replace(caption, @"^\s*(\S+).*", "$1");
				mcsStamp = mcsStamp.ToUpperInvariant();
				string stampName = mcsStamp switch
				{
					"DRAFT"            => "Draft",
					"FINAL"            => "Final",
					"CONFIDENTIAL"     => "Confidential",
					"APPROVED"         => "Approved",
					"EXPERIMENTAL"     => "Experimental",
					"NOTAPPROVED"      => "NotApproved",
					"ASIS"             => "AsIs",
					"EXPIRED"          => "Expired",
					"NOTFORPUBLICRELEASE" => "NotForPublicRelease",
					"SOLD"             => "Sold",
					"TOPSECRET"        => "TopSecret",
					"DEPARTMENTAL"     => "Departmental",
					"FORCOMMENT"       => "ForComment",
					"FORPUBLICRELEASE" => "ForPublicRelease",
					_ => null,
				};
				if (null != stampName)
				{
					StampElement.EntryName = stampName;
				}
			}

			int componentCount = color.GetComponentCount();
			if (1 == componentCount || 3 == componentCount || 4 == componentCount)
			{
				StampElement.EntryC = color.Components;
			}

			if (color.Alpha < 255)
			{
				StampElement.EntryCA = color.Alpha / 255.0;
			}

			StampElement.EntryAP = new AppearanceElement(StampElement, CreationOptions.Default);
			StampElement.EntryAP.EntryN = new FormXObjectElement(stampXObject);
		}

		internal StampAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			SetStampElement(new RubberStampAnnotationElement(this));
		}

		public RubberStampAnnotationElement StampElement
		{
			get { return mRubberStamp; }
		}

		private void SetStampElement(RubberStampAnnotationElement value)
		{
			mRubberStamp = value;
		}

		private FormXObject StampFromText(Doc doc, string text, XColor color, out double stampRatio)
		{
			// We need to draw to a virtual page in order to get an accurate size for the
			// stamp text.  We then build a rubber stamp from copies of the pdf annotation.
			const double kHInset = 10.0;
			const double kVInset = 10.0;

			int page = doc.Page;
			DirectRect rect = doc.Rect.DirectRect;
			string oldRect = rect.String;
			double oldWidth = doc.Width;
			string oldColor = doc.Color.String;
			int oldFont = doc.Font;
			int oldFontSize = doc.FontSize;
			double oldSpacing = doc.TextStyle.CharSpacing;
			int oldAlpha = doc.Color.Alpha;
			double oldHPos = doc.TextStyle.HPos;
			double oldVPos = doc.TextStyle.VPos;
			string oldPos = doc.Pos.String;

			try
			{
				var abcVirtualPage = new VirtualPageOperation(doc, 600, 44);

				doc.Page = abcVirtualPage.Page;
				rect.SetRect(doc.MediaBox.DirectRect);
				doc.Color.String = color.String;
				doc.Font = doc.AddFont("Helvetica");
				doc.FontSize = 28;
				doc.TextStyle.HPos = 0;
				doc.TextStyle.VPos = 0;
				doc.Pos.String = "Center";

				// S0155 - put in a slight kern (charspacing) so the opening T doesn't cross the
				// calculated left margin, which would result in our panel being too small.
				doc.TextStyle.CharSpacing = -1;
				int id = doc.AddText(text);

				XRect textRect = new XRect(doc.GetInfo(id, "Rect"));
				rect.Width = 23 + textRect.Width;
				doc.Width = 1;
				doc.FrameRect(kHInset, kVInset, true);

				// we're going to turn this into a different type of annotation so reduce the
				// alpha to a tenth so we don't have a double coloured stamp.
				doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
				doc.FillRect(kHInset, kVInset);

				FormXObject stampXObj = abcVirtualPage.GetFormXObject();
				stampXObj.BBox = doc.Rect;
				stampRatio = doc.Rect.Width / doc.Rect.Height;
				return stampXObj;
			}
			finally
			{
				doc.Page = page;
				rect.String = oldRect;
				doc.Width = oldWidth;
				doc.Color.String = oldColor;
				doc.FontSize = oldFontSize;
				doc.Font = oldFont;
				doc.TextStyle.CharSpacing = oldSpacing;
				doc.Color.Alpha = oldAlpha;
				doc.TextStyle.HPos = oldHPos;
				doc.TextStyle.VPos = oldVPos;
				doc.Pos.String = oldPos;
			}
		}
	}
}
