/*
 * Holds per-font data for a Type 3 font: its definition, glyphs keyed by name with width and
 * description id, and a flag for inconsistent widths. Type3GlyphItem ties a single glyph's width
 * and name to its font record, and Assign overwrites all three fields at once.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  internal sealed class Type3FontInfo{
    public FormatObjectDef<DictDef> Def;
    public readonly Dictionary<string,Glyph> Glyphs;
    public bool WidthsInconsistent;

    public Type3FontInfo(ref FormatObjectDef<DictDef> def){
      Def=def;
      Glyphs=new Dictionary<string,Glyph>();
    }

    [StructLayout(LayoutKind.Auto)]
    public struct Glyph{
      public double Width;
      public int DescriptionId;
      public Glyph(double width,int id){
        Width=width;
        DescriptionId=id;
      }
    }
  }

  [StructLayout(LayoutKind.Auto)]
  internal struct Type3GlyphItem{
    public double Width;
    public Type3FontInfo FontInfo;
    public string Name;

    public void Assign(double width,Type3FontInfo info,string name){
      Width=width;
      FontInfo=info;
      Name=name;
    }
  }
}
