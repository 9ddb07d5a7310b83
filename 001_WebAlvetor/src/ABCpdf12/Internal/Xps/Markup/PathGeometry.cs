/*
 * Writes an XPS PathGeometry element made of its key, fill rule and optional Transform attribute,
 * followed by each figure's markup.
 */
using System.Collections.Generic;
using System.Xml;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class PathGeometry : Element
	{
		public enum EFillRule
		{
			EvenOdd,
			NonZero
		}
		/// <summary>
		/// The sequence is fixed here, has no setter and is enumerated on every Add, so it must not
		/// be null.
		/// </summary>
		public PathGeometry(IEnumerable<PathFigure> figures)
		{
			mFigures = figures;
		}

		public override void Add(XpsDocumentResources resources, XmlWriter writer)
		{
			writer.WriteStartElement("PathGeometry");

			// Element
			AddKey(resources, writer);

			// Element.FillRule
			writer.WriteAttributeString("FillRule", FillRule.ToString());

			// Element.Transform
			if (Transform != null)
				writer.WriteAttributeString("Transform", Transform.ToString());

			// Element.Figures
			foreach (PathFigure figure in Figures)
				figure.Add(resources, writer);

			writer.WriteEndElement();
			WriteNewLine(writer);
		}

		#region Properties...
		public IEnumerable<PathFigure> Figures
		{ get { return mFigures; } }

		public Matrix Transform
		{
			get { return mMatrix; }
			set { mMatrix = value; }
		}

		public EFillRule FillRule
		{
			get { return mFillRule; }
			set { mFillRule = value; }
		}
		#endregion

		#region Fields...
		IEnumerable<PathFigure> mFigures;
		Matrix mMatrix;
		/// <summary>
		/// Defaults to EvenOdd, the first enum member; FillRule is always written, with the member
		/// name as the attribute value.
		/// </summary>
		EFillRule mFillRule;
		#endregion
	}
}
