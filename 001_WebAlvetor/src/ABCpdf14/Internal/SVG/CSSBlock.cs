/*
 * Pairs a CSS selector string with its parsed declarations; CSSClassCollection.ParseCSS creates
 * these and its FindAttribute searches them.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for CSSBlock.
	/// </summary>
	internal class CSSBlock
	{	
		protected string mSelector;
		protected Attributes.CSSStyleAttribute mStyle;

		public CSSBlock(string selector, Attributes.CSSStyleAttribute style)
		{
			this.mSelector=selector;
			this.mStyle=style;
		}

		public string Selector
		{
			get { return mSelector;}
		}

		public CSSStyleAttribute Style
		{
			get { return mStyle; }
		}
	}
}
