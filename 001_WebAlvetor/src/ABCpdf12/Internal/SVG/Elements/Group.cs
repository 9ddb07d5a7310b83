/*
 * Pushes this container's attribute level while its children are parsed and again while they are
 * rendered. ToPDF wraps the children in a saved graphics state with the group's matrix, and draws
 * each child that is visible, or every child when DrawInvisible is set. It then undoes any style
 * reparse before it releases the level.
 */
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements {
	internal sealed class Group : Container {
		private AttributesLevel mLevel;
		public Group(SVGElement parent) : base(parent, new Container.ReparsedStyles()) {
			Read();
		}

		public override void Read() {
			// The level stays pushed until ParseContent returns, so the children read inherited
			// values from it.
			mLevel = mDoc.Attributes.ReadLevel(mReader);
			base.Read();
			mDoc.ParseContent(ae.amy(-1438947821), this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes attr, SVGElement.ReparsedStyles rpStyle) {
			if (mLevel != null)
				attr.AddLevel(mLevel);
			ReparseStyleInternal(attr, rpStyle, false);
			if (mLevel != null)
				attr.ReleaseLevel();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles rpStyle) {
			UndoReparseStyle(rpStyle, false);
		}

		public sealed override void ToPDF(PDFContent cont, SVGParams p, AttributesCollection attrColl) {
			// A null attrColl skips both the level and the reparse; the release at the end mirrors
			// this push, keeping the collection balanced.
			if (attrColl != null && mLevel != null)
				attrColl.AddLevel(mLevel);
			var ownStyle = attrColl == null ? null : ReparseStyle(attrColl);
			cont.SaveState();
			if (mMatrix != null)
				cont.Transform(mMatrix);
			for (int i = 0; i < mElements.Count; i++) {
				SVGElement element = mElements[i];
				if (element.Visible || mDoc.SVGOptions.DrawInvisible)
					element.ToPDF(cont, p, attrColl);
			}
			cont.RestoreState();
			if (ownStyle != null)
				UndoReparseStyle(ownStyle);
			if (attrColl != null && mLevel != null)
				attrColl.ReleaseLevel();
		}
	}
}
