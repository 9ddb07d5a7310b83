/*
 * Represents an a element: it keeps its link target and its parsed children, and draws nothing
 * itself; rendering delegates each child to the same content and attributes.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Link : SVGElement
	{
		#region Constructor

		public Link(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = "a";
			Read();
		}

		#endregion Constructor

		#region Fields

		private string mXlink;
		private List<SVGElement> mChildren = new List<SVGElement>();

		#endregion Fields

		#region Properties

		public string XLink
		{
			get
			{
				return mXlink;
			}
		}

		#endregion Properties

		#region Methods

		public override void Read()
		{
			mXlink = mReader.GetAttribute("xlink:href");
			mDoc.ParseContent("a", this, mChildren);
		}

		public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			// When attributes are passed, the styles are reparsed before the children draw so that
			// they inherit them. The same oldStyles object is undone afterwards to restore the
			// previous state.
			ReparsedStyles oldStyles = (attributes == null) ? null : ReparseStyle(attributes);
			for (int i = 0; i < mChildren.Count; i++)
			{
				mChildren[i].ToPDF(content, p, attributes);
			}
			if (oldStyles != null)
			{
				UndoReparseStyle(oldStyles);
			}
		}

		#endregion Methods
	}
}
