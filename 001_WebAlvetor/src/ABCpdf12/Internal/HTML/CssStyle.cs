/*
 * Holds the graphics state and font size for a run of text and writes them out as one style rule
 * with a generated class name. Each constructor builds its own Snapshot from the one passed in and
 * calls CreateHash only after its fields are assigned. Serialize picks a font source from the
 * exporter's embedded fonts and a cleaned font name, then prints the rule. ClassName stays null
 * until Serialize has run.
 */
using System;
using System.IO;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.ProxyObjects;

namespace WebAlvetor.ABCpdf12.Internal.HTML {
  internal sealed class CssStyle <ProxyFactoryT, PathT> : Style<ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
    private string mClassName;
    private double mFontSizePt;
    
    public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot graphicsStack) {
      mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(graphicsStack);
      CreateHash();
    }
    
    /// <summary>
    /// Only this constructor sets the font and size; the other leaves the size at 0, which ToString
    /// shows as an empty string.
    /// </summary>
    public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot graphicsStack, double fontSizePt) {
      mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(graphicsStack);
      mFont = mGraphicsStack.Font;
      mFontSizePt = fontSizePt;
      CreateHash();
    }
    
    public override string ToString() {
      return string.Format(StringTable.Decode(-1438673424), mFont == null ? string.Empty : mFont.FullName, mGraphicsStack.ToString(), mFontSizePt <= 0 ? string.Empty : UserNumUtils.MakeString(mFontSizePt));
    }
    
    public void Serialize(TextWriter w, uint enumerator, HTMLExporter<ProxyFactoryT, PathT> exporter) {
      string fontUrl;
      // A font whose FullName is not among the exporter's embedded fonts falls back to its plain
      // Name; mFont must not be null here.
      if (!exporter.EmbeddedFonts.TryGetValue(mFont.FullName, out fontUrl)) {
        fontUrl = mFont.Name;
      }
      string fontName = mFont.IsSubstituted ? mFont.FamilyName : mFont.Name;
      if (!mFont.IsSubstituted) {
        if (fontName.Contains(StringTable.Decode(-1438950577))) {
          // Drops everything up to and including the first '+', e.g. "ABCDEF+Arial" becomes
          // "Arial".
          fontName = fontName.Substring(fontName.IndexOf('+') + 1);
        }
        if (fontName.Contains(StringTable.Decode(-1438673426))) {
          // Keeps only the text before the first '#', e.g. "Arial#2C" becomes "Arial".
          fontName = fontName.Substring(0, fontName.IndexOf('#'));
        }
      }
      string s = string.Format(StringTable.Decode(-1438673642), fontUrl, fontName);
      // The class name comes only from the enumerator passed in, so each style needs a distinct
      // value to get a distinct rule.
      mClassName = string.Format(StringTable.Decode(-1438673640), UserNumUtils.MakeString(enumerator));
      // Italic follows the font, but bold is emitted only for substituted fonts.
      w.WriteLine(string.Format(StringTable.Decode(-1438673654), new object[]{mClassName, Font.Italic ? StringTable.Decode(-1438673762) : StringTable.Decode(-1438673555), Font.Bold && Font.IsSubstituted ? StringTable.Decode(-1438673789) : StringTable.Decode(-1438673555), s, TextUtils.MakeString(Fill), UserNumUtils.MakeString(mFontSizePt)}));
      w.WriteLine();
    }
    
    public string ClassName {
      get {
        return mClassName;
      }
    }
    
    public double FontSize {
      get {
        return mFontSizePt;
      }
    }
  }
}
