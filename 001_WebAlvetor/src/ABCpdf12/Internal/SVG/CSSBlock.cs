using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
    /// CSSBlock structure.
    /// </summary>
    internal class CSSBlock
    {
        #region Fields

        /// <summary>
        /// One parsed CSS rule. The selector text is kept exactly as written, and
        /// CSSClassCollection compares it by plain string equality.
        /// </summary>
        protected string mSelector;
        protected CSSStyleAttribute mStyle;

        #endregion        

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="selector">Block selector</param>
        /// <param name="style">Block style</param>
        public CSSBlock(string selector, CSSStyleAttribute style)
        {
            mSelector = selector;
            mStyle = style;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets blocks CSS selector
        /// </summary>
        public string Selector
        {
            get { return mSelector; }
        }

        /// <summary>
        /// Gets blocks style
        /// </summary>
        public CSSStyleAttribute Style
        {
            get { return mStyle; }
        }
        #endregion
    }
}
