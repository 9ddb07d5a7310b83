/*
 * Group draws the children of a g element inside one saved graphics state under the group's own
 * transform. While its children are read, and again while it is reparsed or drawn, it keeps the
 * group's attribute level on the inherited stack.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Group : Container
	{
		AttributesLevel _attrLevel;

		public Group(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			Read();
		}
		public override void Read()
		{
			// The level read here stays pushed while ParseContent creates the children, so they
			// inherit the group's attributes. It is kept in _attrLevel for later reparsing and
			// drawing.
			_attrLevel = mDoc.Attributes.ReadLevel(mReader);
			base.Read();

			mDoc.ParseContent(KW.g, this, mElements);

			mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			// Pushing the level before reparsing and popping it afterwards leaves the caller's
			// stack as it was.
			if (_attrLevel != null) inherited.AddLevel(_attrLevel);
			ReparseStyleInternal(inherited, oldStyles, false);
			if (_attrLevel != null) inherited.ReleaseLevel();
		}
		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			UndoReparseStyle(oldStyles, false);
		}
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			// With attributes supplied, the level is pushed and styles are reparsed; the undo and
			// release at the end run in the reverse order.
			if (attributes != null && _attrLevel != null) attributes.AddLevel(_attrLevel);
			SVGElement.ReparsedStyles oldStyle = attributes == null ? null : ReparseStyle(attributes);

			content.SaveState();
			if (mMatrix != null) content.Transform(mMatrix);
			for (int n = 0; n < mElements.Count; n++)
			{
				SVGElement item = mElements[n];
				// Hidden children are skipped unless the DrawInvisible option is set.
				Boolean show = item.Visible || mDoc.SVGOptions.DrawInvisible;
				if (show) item.ToPDF(content, p, attributes);
			}
			content.RestoreState();

			if (oldStyle != null) UndoReparseStyle(oldStyle);

			if (attributes != null && _attrLevel != null) attributes.ReleaseLevel();
		}
	}
}
