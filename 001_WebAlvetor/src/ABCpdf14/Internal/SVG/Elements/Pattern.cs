/*
 * Represents a pattern element: it parses its children and its own attribute level, and is marked
 * as not displayed. ToPDF draws nothing. The overrides carry style reparsing through to the
 * children, and the pattern subtype of ReparsedStyles keeps each child's prior styles so that an
 * undo can restore them.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Pattern : SVGElement
	{
		#region Constructor

		public Pattern(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			Read();
			mDisplayed = false;
		}

		#endregion Constructor

		#region Fields

		private AttributesLevel mLevel;
		private List<SVGElement> mChildren = new List<SVGElement>();

		#endregion Fields

		#region Methods

		public override void Read()
		{
			// The attribute level is pushed while the children are parsed, so they inherit it, and
			// it is released afterwards.
			mLevel = mDoc.Attributes.ReadLevel(mReader);
			base.Read();
			mDoc.ParseContent("pattern", this, mChildren);
			mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			if (mLevel != null)
			{
				// The pattern's own level is re-added while reparsing, so the children see it the
				// same way they did during Read.
				inherited.AddLevel(mLevel);
			}
			base.ReparseStyleInternal(inherited, oldStyles);
			// The cast requires oldStyles to be of the pattern's ReparsedStyles subtype.
			ReparsedStyles reparsedStyles = (ReparsedStyles)oldStyles;
			if (reparsedStyles.ElementsStyles == null)
			{
				// Only the first reparse stores each child's returned styles for undo. Later
				// reparses keep those first values.
				reparsedStyles.ElementsStyles = new SVGElement.ReparsedStyles[mChildren.Count];
				for (int i = 0; i < mChildren.Count; i++)
				{
					reparsedStyles.ElementsStyles[i] = mChildren[i].ReparseStyle(inherited.Attributes);
				}
			}
			else
			{
				for (int i = 0; i < mChildren.Count; i++)
				{
					mChildren[i].ReparseStyle(inherited.Attributes);
				}
			}
			if (mLevel != null)
			{
				inherited.ReleaseLevel();
			}
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			// If oldStyles is the same object as mRpStyles, nothing is undone.
			if (oldStyles == mRpStyles)
			{
				return;
			}
			base.UndoReparseStyle(oldStyles);
			ReparsedStyles reparsedStyles = (ReparsedStyles)oldStyles;
			if (reparsedStyles.ElementsStyles != null)
			{
				for (int i = 0; i < mChildren.Count; i++)
				{
					// The bound check covers children added after the array was sized.
					if (i < reparsedStyles.ElementsStyles.Length)
					{
						mChildren[i].UndoReparseStyle(reparsedStyles.ElementsStyles[i]);
					}
				}
			}
		}

		public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
		}

		#endregion Methods

		#region Inner classes

		/// <summary>
		/// Create is overridden so a new instance is of this subtype, which carries ElementsStyles.
		/// </summary>
		public sealed class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public SVGElement.ReparsedStyles[] ElementsStyles;

			public override SVGElement.ReparsedStyles Create()
			{
				return new ReparsedStyles();
			}
		}

		#endregion Inner classes
	}
}
