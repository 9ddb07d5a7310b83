/*
 * Describes a text style as a CSS class. It holds a graphics-state snapshot built from the
 * caller's one and, for text, a font and size. Serialize writes a rule named x_ followed by the
 * counter, and ClassName then returns that name.
 */
using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.HTML
{
    internal sealed class CssStyle<ProxyFactoryT, PathT> : Style<ProxyFactoryT, PathT> where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        /// <summary>
        /// Leaves the font unset and the size at 0; ToString prints both as empty.
        /// </summary>
        public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot inGraphicsStack)
        {
            mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(inGraphicsStack);

            CreateHash();
        }

        public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot inGraphicsStack, double inFontSize)
        {
            mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(inGraphicsStack);
            mFont = mGraphicsStack.Font;
            mFontSize = inFontSize;

            CreateHash();
        }

        public override string ToString()
        {
            return string.Format("font family: {0}; graphics stack: {1}; font size: {2}", mFont == null ? string.Empty : mFont.FullName, mGraphicsStack.ToString(), mFontSize <= 0 ? string.Empty : UserNumUtils.MakeString(mFontSize));
        }

        /// <summary>
        /// Reads mFont without a null check, so the style needs a font, as the second constructor
        /// sets. ClassName stays null until this runs.
        /// </summary>
        public void Serialize(TextWriter inWriter, uint inCounter, HTMLExporter<ProxyFactoryT, PathT> inExporter)
        {
            string aFontName;
            // Uses the embedded font's registered name for the src URLs when one exists under the
            // full name, and otherwise the font's own name.
            if (!inExporter.EmbeddedFonts.TryGetValue(mFont.FullName, out aFontName))
                aFontName = mFont.Name;
            string aFontFamily = mFont.IsSubstituted ? mFont.FamilyName : mFont.Name;

            // For non-substituted names, the text up to the first + and from the first # is
            // stripped, so XYZ+Body#1 becomes Body.
            if (!mFont.IsSubstituted)
            {
                if (aFontFamily.Contains("+"))
                    aFontFamily = aFontFamily.Substring(aFontFamily.IndexOf('+') + 1);

                if (aFontFamily.Contains("#"))
                    aFontFamily = aFontFamily.Substring(0, aFontFamily.IndexOf('#'));
            }
            string aFont = string.Format("url('{0}.woff') format('woff'), url('{0}.ttf') format('ttf')", aFontName, aFontFamily);

            mClassName = string.Format("x_{0}", UserNumUtils.MakeString(inCounter));

            // Doubled braces are literal braces in string.Format. Bold is written only for
            // substituted fonts, and font-size is written as a bare number.
            inWriter.WriteLine(string.Format(".{0} {{ font-family : '{6}'; font-style : {1}; font-weight : {2}; src : {3}; color : {4}; font-size : {5}; }}", mClassName, Font.Italic ? "italic" : "normal", Font.Bold && Font.IsSubstituted ? "bold" : "normal", aFont, TextUtils.MakeString(Fill), UserNumUtils.MakeString(mFontSize), aFontFamily));
            inWriter.WriteLine();
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        public double FontSize
        {
            get { return mFontSize; }
        }

        private string mClassName;
        private double mFontSize;
    }
}
