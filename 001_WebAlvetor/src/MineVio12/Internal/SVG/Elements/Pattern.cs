/*
 * Keeps a pattern element's parsed child elements and carries them through style reparsing. Read
 * pushes the element's attribute level, parses the children into a private list and pops the
 * level. ReparseStyleInternal re-applies that level while reparsing each child, and
 * UndoReparseStyle gives each child back the styles it had before. The pattern itself is marked
 * not displayed.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {

	internal sealed class Pattern : SVGElement {

		//================================================================================

		public sealed class ReparsedStyles : SVGElement.ReparsedStyles {
			/// <summary>
			/// One entry per child, in child order, holding what each child's ReparseStyle returned
			/// so the undo step can restore it.
			/// </summary>
			public SVGElement.ReparsedStyles[] ElementsStyles;
			public ReparsedStyles() : base() {
			}

			public override SVGElement.ReparsedStyles Create() {
				return new ReparsedStyles();
			}
		}

		//================================================================================

		private System.Collections.Generic.List<SVGElement> mElements = new System.Collections.Generic.List<SVGElement>();
		private AttributesLevel mLevel;

		//================================================================================

		public Pattern(SVGElement parent) : base(parent, new ReparsedStyles()) {
			Read();
			// Set after Read, which may set it from a display attribute, so a pattern is never
			// displayed.
			mDisplayed = false;
		}

		//================================================================================

		public override void Read() {
			// Children are parsed between the push and the release, so they inherit the pattern's
			// attributes.
			mLevel = mDoc.Attributes.ReadLevel(mReader);
			base.Read();
			mDoc.ParseContent("pattern", this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}

		//================================================================================

		protected override void ReparseStyleInternal(InheritedAttributes attrs, SVGElement.ReparsedStyles styles) {
			if (mLevel != null) {
				attrs.AddLevel(mLevel);
			}
			base.ReparseStyleInternal(attrs, styles);
			ReparsedStyles rp = styles as ReparsedStyles;
			// Only the first pass records the children's prior styles; when the array already
			// exists the children are reparsed and the array is kept.
			if (rp.ElementsStyles == null) {
				rp.ElementsStyles = new SVGElement.ReparsedStyles[mElements.Count];
				for (int i = 0; i < mElements.Count; i++) {
					rp.ElementsStyles[i] = mElements[i].ReparseStyle(attrs.Attributes);
				}
			} else {
				for (int i = 0; i < mElements.Count; i++) {
					mElements[i].ReparseStyle(attrs.Attributes);
				}
			}
			if (mLevel != null) {
				attrs.ReleaseLevel();
			}
		}

		//================================================================================

		public override void UndoReparseStyle(SVGElement.ReparsedStyles styles) {
			// When ReparseStyle had nothing to inherit it returned the current styles, so equality
			// means there is nothing to undo.
			if (styles != mRpStyles) {
				base.UndoReparseStyle(styles);
				ReparsedStyles rp = styles as ReparsedStyles;
				if (rp.ElementsStyles != null) {
					for (int i = 0; i < mElements.Count; i++) {
						if (i < rp.ElementsStyles.Length) {
							mElements[i].UndoReparseStyle(rp.ElementsStyles[i]);
						}
					}
				}
			}
		}

		//================================================================================

		public sealed override void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl) {
		}
	}
}
