/*
 * Base for elements that own child elements. It adds two things to SVGElement: a bounding box
 * built from the children, and style reparsing that also reaches each child. The first time styles
 * are reparsed, the children's previous styles are kept in the container's ReparsedStyles so that
 * UndoReparseStyle can hand each one back. Any ReparsedStyles passed in must be the Container
 * type, since both paths cast to it.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for Container.
	/// </summary>
	internal abstract class Container: SVGElement
	{
		#region protected members

		protected List<SVGElement> mElements=new List<SVGElement>();

		#endregion
				
			

		#region Constructors

		public Container(SVGElement parent, Container.ReparsedStyles styles)
			:base(parent, styles)
		{

		}

		public Container(SVGDoc parent, Container.ReparsedStyles styles)
			:base(parent, styles)
		{

		}


		#endregion


		#region BBox property

		/// <summary>
		/// Unions the boxes of displayed children; returns null when there are no such children or
		/// none of them has a box.
		/// </summary>
		public override XRect BBox
		{
			get
			{
				BBoxConstructor BBoxConst=new BBoxConstructor();
				for(int i=0;i<this.mElements.Count;i++)
				{
					SVGElement elem =this.mElements[i];
					if (elem!=null && elem.Displayed)
					{
						XRect elemBB=elem.BBox;
						BBoxConst.AddRect(elemBB);
					}
				}
				if (!BBoxConst.Empty)
					return BBoxConst.BBox;
				return null;
			}
		}

		#endregion		

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			ReparseStyleInternal(inherited, oldStyles, true);
		}

		protected void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles, bool doElements)
		{
			base.ReparseStyleInternal (inherited, oldStyles);

            if (doElements)
            {

                ReparsedStyles r = (ReparsedStyles)(object)oldStyles;
                // Children's old styles are stored only on the first pass; later passes restyle
                // the children without replacing what was saved.
                if (r.ElementsStyles == null)
                {
                    r.ElementsStyles = new SVGElement.ReparsedStyles[mElements.Count];
                    for (int i = 0; i < mElements.Count; i++)
                    {
                        r.ElementsStyles[i] = mElements[i].ReparseStyle(inherited.Attributes);
                    }
                }
                else
                {
                    for (int i = 0; i < mElements.Count; i++)
                    {
                        mElements[i].ReparseStyle(inherited.Attributes);
                    }
                }
            }
        }

		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			UndoReparseStyle(oldStyles, true);
		}

		protected void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles, bool doElements)
		{
			// There is nothing to undo when the given styles are already the current ones.
			if (ReferenceEquals(oldStyles, this.mRpStyles))
				return;

			base.UndoReparseStyle (oldStyles);
            if (doElements)
            {
                ReparsedStyles r = (ReparsedStyles)(object)oldStyles;
                if (r.ElementsStyles != null)
                {
                    for (int i = 0; i < mElements.Count; i++)
                    {
                        // The bounds check guards against children added after the styles were
                        // saved.
                        if (i < r.ElementsStyles.Length)
                            this.mElements[i].UndoReparseStyle(r.ElementsStyles[i]);
                    }
                }
            }
        }

		#region ReparsedStyles class
		
		public class ReparsedStyles: SVGElement.ReparsedStyles
		{
			public SVGElement.ReparsedStyles[] ElementsStyles;

			public ReparsedStyles()
			{
			}

			/// <summary>
			/// Returns the container-specific type so that the new object has room for
			/// ElementsStyles.
			/// </summary>
			public override SVGElement.ReparsedStyles Create()
			{
				return new ReparsedStyles();
			}
		}

		#endregion
	}
}
