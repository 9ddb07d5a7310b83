/*
 * Holds one line of extracted text with its page, source stream position, rectangle and dominant
 * font attributes. A line can come from a pixmap region, from an annotation, or from a slice of a
 * TextOperation. The slice constructor gathers the fragments for the slice and optionally trims
 * whitespace-only fragments from both ends. It then unions their rectangles and picks font, size
 * and colour by how many characters use each. Last, it derives the list prefix, font family and
 * style, rotation and a quarter-turn rotated rectangle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
  [DebuggerDisplay("{Text}")]
  internal sealed class TextLine
  {
    public int LineNumber;
    public string Text;
    public int PageID;
    public XRect Rect;
    public IList<TextFragment> Fragments;
    public PixMap PixMap;
    public Annotation Annotation;

    // where this line came from
    public int StreamID;
    public int StreamOffset;

    // measurements
    public int TabNumber;
    public int TabCount;
    public string FontName;
    public double FontSize;
    public string FontColor;
    public string ListItemPrefix;
    public TagUtils.ListType ListType;
    public string FontFamily;
    public Boolean FontItalic;
    public Boolean FontOblique;
    public int FontWeight;
    public int Rotation;
    public XRect RotatedRect;

    /// <summary>
    /// Font fields get fixed defaults, and RotatedRect refers to the same XRect object as Rect
    /// because rotation is zero.
    /// </summary>
    public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
    {
      LineNumber = lineNumber;
      Text = text;
      PageID = pageID;
      Rect = rect;
      PixMap = pixMap;
      StreamID = streamID;
      StreamOffset = offset;
      FontName = "ABCDEE+Unknown";
      FontFamily = "unknown";
      FontColor = "000000";
      FontSize = 12;
      FontWeight = 400;
      Rotation = 0;
      RotatedRect = Rect;
    }

    /// <summary>
    /// Fragments stays null here, and the annotation must not be null because its Rect is read
    /// directly.
    /// </summary>
    public TextLine(int lineNumber, int pageID, Annotation annotation, string text)
    {
      LineNumber = lineNumber;
      Text = text;
      PageID = pageID;
      Rect = annotation.Rect;
      Annotation = annotation;
      FontName = "ABCDEH+Helvetica";
      FontFamily = "Helvetica";
      FontColor = "000000";
      FontSize = 12;
      FontWeight = 400;
      Rotation = 0;
      RotatedRect = Rect;
    }


    //we need the fontcache since the font name derived from the original pdf might not be installed on this system
    public TextLine(Dictionary<string, XFont[]> fontCache,
      TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset, bool trim)
    {
      LineNumber = lineNumber;
      Text = text;
      // The slice length comes from the text, so text must not be null.
      Fragments = op.Select(offset, Text.Length);
      if (trim)
      {
        //chop the ends of the lines to get rid of redundant whitespace.
        while (Fragments.Count > 0 && string.IsNullOrWhiteSpace(Fragments[0].Text)) Fragments.RemoveAt(0);
        while (Fragments.Count > 0 && string.IsNullOrWhiteSpace(Fragments[Fragments.Count - 1].Text)) Fragments.RemoveAt(Fragments.Count - 1);
      }
      // If trimming leaves no fragments, the page and stream are 0 and Rect stays empty.
      PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
      Rect = new XRect(); ;
      StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
      StreamOffset = offset;
      TabNumber = tabNumber;
      TabCount = tabCount;

      // Each table weights a value by the characters drawn with it. For example, "Hello" in font
      // F1 and "Hi" in font F2 give F1 a count of 5 and F2 a count of 2.
      Dictionary<string, int> fonts = new Dictionary<string, int>();
      Dictionary<double, int> sizes = new Dictionary<double, int>();
      Dictionary<string, int> colors = new Dictionary<string, int>();
      foreach (TextFragment frag in Fragments)
      {
        Rect.Union(frag.Rect);
        FontObject font = frag.Font;
        if (font != null)
        {
          string baseFont = font.BaseFont;
          int fontCount = 0;
          fonts.TryGetValue(baseFont, out fontCount);
          fonts[baseFont] = fontCount + frag.Text.Length;
        }
        double size = frag.FontSize;
        int sizeCount = 0;
        sizes.TryGetValue(size, out sizeCount);
        sizes[size] = sizeCount + frag.Text.Length;
        string color = frag.FontColor.String;
        int colorCount = 0;
        colors.TryGetValue(color, out colorCount);
        colors[color] = colorCount + frag.Text.Length;
      }
      // The strict comparison keeps the first enumerated key on a tie. FontName stays null when no
      // fragment resolves a font, which skips the family lookup below.
      int n = 0;
      foreach (KeyValuePair<string, int> kp in fonts)
        if (kp.Value > n)
        {
          n = kp.Value;
          FontName = kp.Key;
        }
      int m = 0;
      foreach (KeyValuePair<double, int> kp in sizes)
        if (kp.Value > m)
        {
          m = kp.Value;
          FontSize = kp.Key;
        }
      int q = 0;
      foreach (KeyValuePair<string, int> kp in colors)
        if (kp.Value > q)
        {
          q = kp.Value;
          FontColor = kp.Key;
        }
      TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);
      //We're abusing the font cache - it's a text:XFont table - but we needed that functionality without actually doing
      //any drawing.
      if (!string.IsNullOrEmpty(FontName))
        TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
      if (Fragments != null && Fragments.Count > 0)
      {
        // Rotation comes from the first fragment alone and stays 0 when there are none.
        Rotation = Fragments[0].Rotation;
      }
      // Snaps to the nearest quarter turn, e.g. 88 gives Round(0.978) = 1, so 90, and 350 gives
      // Round(3.89) = 4, so 360.
      int rot = (int)Math.Round(Rotation / 90.0) * 90;
      RotatedRect = TagUtils.RotateRect(Rect, rot);
    }
  }
}
