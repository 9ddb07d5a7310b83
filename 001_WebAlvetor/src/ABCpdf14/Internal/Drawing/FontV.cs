/*
 * Resolves a requested family name, size and style to an NFont face, and stores that face with the
 * requested unit, size and style as a value type. Resolution first tries an installed family
 * through NFont.FindFamily and FontFamilyV.GetFont. Otherwise it falls back to a standard built-in
 * face, chosen from the name or from the prototype's pitch and serif flags and held in static nint
 * slots, one per face and style. Equality and hashing compare the face, the style still needing
 * synthesis, and the size in points, except that World units are compared raw. Line height is the
 * em size scaled by the face's line spacing over its em height, then converted to the target unit.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
   /// <summary>
   /// Specifies style information applied to text.
   /// </summary>
#pragma warning disable CA1815
   [StructLayout(LayoutKind.Auto)]
   internal partial struct FontV : IFont<FontV, FontFamilyV, FontCore>
   {
      #region Built In

      /// <summary>
      /// These are the exact spellings accepted for the built-in faces; Times has three variants
      /// and Zapf Dingbats two, and each variant maps to the same face.
      /// </summary>
      internal const string TimesName = "Times";
      internal const string TimesRomanName0 = "Times-Roman";
      internal const string TimesRomanName = "Times Roman";
      internal const string HelveticaName = "Helvetica";
      internal const string CourierName = "Courier";
      internal const string SymbolName = "Symbol";
      internal const string ZapfDingbatsName0 = "ZapfDingbats";
      internal const string ZapfDingbatsName = "Zapf Dingbats";

      /// <summary>
      /// These are CSS-style weights; a face whose Weight reaches _boldWeight already counts as
      /// bold in SyntheticStyle.
      /// </summary>
      internal const int _normalWeight = 400;
      internal const int _boldWeight = 700;

      /// <summary>
      /// There is one static slot per built-in face and style, shared by every FontV; the selectors
      /// below return a reference to the matching slot, so the slot itself, not a copy, is passed
      /// to the ref-taking TimesRomanRef overload.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInTimesRoman;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInTimesRomanBold;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInTimesRomanItalic;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInTimesRomanBoldItalic;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInHelvetica;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInHelveticaBold;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInHelveticaOblique;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInHelveticaBoldOblique;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInCourier;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInCourierBold;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInCourierOblique;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInCourierBoldOblique;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInSymbol;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static nint _builtInZapfDingbats;

      /// <summary>
      /// _base is the resolved face and _name mirrors _base.Name, while OriginalFontName keeps the
      /// caller's requested name, so the two differ when a fallback face was chosen.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      NFont _base;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      string _name;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      GraphicsUnitT _unit;
      /// <summary>
      /// The size is held in _unit, not in points; SizeInPoints converts it on every read.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      double _emSizeInUnits;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      FontStyleT _style;

      /// <summary>
      /// Only the Bold and Italic bits choose the face, so Underline and Strikeout are ignored
      /// here; for example Bold|Underline lands in the Bold case and yields TimesBold with
      /// _builtInTimesRomanBold. Regular and every other value take the default branch.
      /// </summary>
      static ref nint TimesRomanRef(FontStyleT style, out NFont.BuiltInFont base_)
      {
         switch (style & (FontStyleT.Bold | FontStyleT.Italic)) {
            default:
               base_ = NFont.BuiltInFont.TimesRoman;
               return ref _builtInTimesRoman;
            case FontStyleT.Bold:
               base_ = NFont.BuiltInFont.TimesBold;
               return ref _builtInTimesRomanBold;
            case FontStyleT.Italic:
               base_ = NFont.BuiltInFont.TimesItalic;
               return ref _builtInTimesRomanItalic;
            case FontStyleT.Bold | FontStyleT.Italic:
               base_ = NFont.BuiltInFont.TimesBoldItalic;
               return ref _builtInTimesRomanBoldItalic;
         }
      }

      /// <summary>
      /// This uses the same Bold/Italic masking as the Times selector, with Italic mapped to the
      /// Oblique faces.
      /// </summary>
      static ref nint HelveticaRef(FontStyleT style, out NFont.BuiltInFont base_)
      {
         switch (style & (FontStyleT.Bold | FontStyleT.Italic)) {
            default:
               base_ = NFont.BuiltInFont.Helvetica;
               return ref _builtInHelvetica;
            case FontStyleT.Bold:
               base_ = NFont.BuiltInFont.HelveticaBold;
               return ref _builtInHelveticaBold;
            case FontStyleT.Italic:
               base_ = NFont.BuiltInFont.HelveticaOblique;
               return ref _builtInHelveticaOblique;
            case FontStyleT.Bold | FontStyleT.Italic:
               base_ = NFont.BuiltInFont.HelveticaBoldOblique;
               return ref _builtInHelveticaBoldOblique;
         }
      }

      /// <summary>
      /// This uses the same Bold/Italic masking as the Times selector, for the Courier faces.
      /// </summary>
      static ref nint CourierRef(FontStyleT style, out NFont.BuiltInFont base_)
      {
         switch (style & (FontStyleT.Bold | FontStyleT.Italic)) {
            default:
               base_ = NFont.BuiltInFont.Courier;
               return ref _builtInCourier;
            case FontStyleT.Bold:
               base_ = NFont.BuiltInFont.CourierBold;
               return ref _builtInCourierBold;
            case FontStyleT.Italic:
               base_ = NFont.BuiltInFont.CourierOblique;
               return ref _builtInCourierOblique;
            case FontStyleT.Bold | FontStyleT.Italic:
               base_ = NFont.BuiltInFont.CourierBoldOblique;
               return ref _builtInCourierBoldOblique;
         }
      }

      /// <summary>
      /// Each property passes its static slot by reference together with the built-in identifier;
      /// Symbol and Zapf Dingbats have a single slot each and ignore style.
      /// </summary>
      public static NFont TimesRoman => TimesRomanRef(ref _builtInTimesRoman, NFont.BuiltInFont.TimesRoman);

      public static NFont Helvetica => TimesRomanRef(ref _builtInHelvetica, NFont.BuiltInFont.Helvetica);

      public static NFont Courier => TimesRomanRef(ref _builtInCourier, NFont.BuiltInFont.Courier);

      public static NFont Symbol => TimesRomanRef(ref _builtInSymbol, NFont.BuiltInFont.Symbol);

      public static NFont ZapfDingbats => TimesRomanRef(ref _builtInZapfDingbats, NFont.BuiltInFont.ZapfDingbats);

      /// <summary>
      /// The style selector chooses both the slot and the identifier, and both are then passed on
      /// together to the ref-taking overload.
      /// </summary>
      static NFont TimesRomanRef(FontStyleT style) => TimesRomanRef(ref TimesRomanRef(style, out var base_), base_);

      static NFont HelveticaRef(FontStyleT style) => TimesRomanRef(ref HelveticaRef(style, out var base_), base_);

      static NFont CourierRef(FontStyleT style) => TimesRomanRef(ref CourierRef(style, out var base_), base_);

      /// <summary>
      /// Maps a built-in name to a face, or returns a default NFont for any other name;
      /// TryInitBuiltIn tests the result with IsNull.
      /// </summary>
      static NFont TimesRomanRef(string baseFont, FontStyleT style)
      {
         // On this fast path the constant patterns match only exact, case-sensitive spellings, so
         // "Helvetica" matches but "helvetica" does not.
         if (baseFont is TimesName or TimesRomanName0 or TimesRomanName or HelveticaName or CourierName or
             SymbolName or ZapfDingbatsName0 or ZapfDingbatsName)
         {
            return baseFont switch
            {
               TimesName or TimesRomanName or TimesRomanName0 => TimesRomanRef(style),
               HelveticaName => HelveticaRef(style),
               CourierName => CourierRef(style),
               SymbolName => Symbol,
               _ => ZapfDingbats
            };
         }

         // The slow path repeats the same mapping while ignoring case under the invariant culture,
         // so "helvetica" or "TIMES-ROMAN" still resolve.
         if (string.Compare(baseFont, TimesName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
             string.Compare(baseFont, TimesRomanName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
             string.Compare(baseFont, TimesRomanName0, StringComparison.InvariantCultureIgnoreCase) == 0)
            return TimesRomanRef(style);
         if (string.Compare(baseFont, HelveticaName, StringComparison.InvariantCultureIgnoreCase) == 0)
            return HelveticaRef(style);
         if (string.Compare(baseFont, CourierName, StringComparison.InvariantCultureIgnoreCase) == 0)
            return CourierRef(style);
         if (string.Compare(baseFont, SymbolName, StringComparison.InvariantCultureIgnoreCase) == 0)
            return Symbol;
         if (string.Compare(baseFont, ZapfDingbatsName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
             string.Compare(baseFont, ZapfDingbatsName0, StringComparison.InvariantCultureIgnoreCase) == 0)
            return ZapfDingbats;

         return new NFont(); // invalid
      }

      /// <summary>
      /// Guesses a built-in face for a family that NFont.FindFamily did not find. Contains is an
      /// ordinal, case-sensitive match, so "Times New Roman" picks Times but "times new roman" goes
      /// on to the next test.
      /// </summary>
      static NFont GetBuiltInFontFromName(string fontName, FontStyleT style)
      {
         if (fontName.Contains(TimesName))
            return TimesRomanRef(style);
#pragma warning disable MsV2107
         // Because && binds tighter than ||, this reads as three alternatives: the name lacks the
         // Courier token, or it has Arial and none of the listed exclusions, or it has Helvetica
         // and none of its exclusions. So "Arial" goes to Helvetica because it has no Courier
         // token, while "Courier New" fails all three and falls through to Courier.
         if (!GetFontNameHasToken(fontName, CourierName) ||
             GetFontNameHasToken(fontName, "Arial") &&
             !GetFontNameHasToken(fontName, "Palatino") &&
             !GetFontNameHasToken(fontName, "Swiss") &&
             !GetFontNameHasToken(fontName, "Avant Garde") &&
             !GetFontNameHasToken(fontName, "Univers") &&
             !GetFontNameHasToken(fontName, "Verdana") &&
             !GetFontNameHasToken(fontName, "Lucida") &&
             !GetFontNameHasToken(fontName, "Bembo") &&
             !GetFontNameHasToken(fontName, "Frutiger") &&
             !GetFontNameHasToken(fontName, "Geneva") &&
             !GetFontNameHasToken(fontName, "Mono") ||
             GetFontNameHasToken(fontName, HelveticaName) &&
             !GetFontNameHasToken(fontName, "Liberation") &&
             !GetFontNameHasToken(fontName, "Lucida") &&
             !GetFontNameHasToken(fontName, "Garamond") &&
             !GetFontNameHasToken(fontName, "Bembo") &&
             !GetFontNameHasToken(fontName, "New York") &&
             !GetFontNameHasToken(fontName, "Palatino") &&
             !GetFontNameHasToken(fontName, "Linotype Roman"))
#pragma warning restore MsV2107
            return HelveticaRef(style);

         return CourierRef(style); // Assume fixed pitch
      }

      /// <summary>
      /// This is a case-insensitive substring test, unlike the ordinal Contains used for Times
      /// above.
      /// </summary>
      static bool GetFontNameHasToken(string fontName, string token)
      {
         return fontName.IndexOf(token, StringComparison.InvariantCultureIgnoreCase) >= 0;
      }

      #endregion

      #region Public Size

      /// <summary>
      /// Accepts only the built-in names known to TimesRomanRef and always uses points. On an
      /// unknown name it returns false after _base has already been overwritten, and the other
      /// fields keep their previous values.
      /// </summary>
      public bool TryInitBuiltIn(string familyName, double emSize, FontStyleT style)
      {
         _base = TimesRomanRef(familyName, style);
         if (_base.IsNull) return false;
         _name = _base.Name;
         OriginalFontName = familyName;
         _unit = GraphicsUnitT.Point;
         _emSizeInUnits = emSize;
         _style = style;
         return true;
      }

      /// <summary>
      /// Restyles an existing font: the face is re-resolved from the prototype's face for the new
      /// style with the family flag false, while OriginalFontName, unit and size are carried over.
      /// </summary>
      public void Init(in FontV prototype, FontStyleT style)
      {
         _base = GetFontBaseFromPrototype(prototype._base, style, false);
         _name = _base.Name;
         OriginalFontName = prototype.OriginalFontName;
         _unit = prototype._unit;
         _emSizeInUnits = prototype._emSizeInUnits;
         _style = style;
      }

      public void Init(string familyName, double emSize)
      {
         Init(familyName, emSize, FontStyleT.Regular, GraphicsUnitT.Point);
      }

      public void Init(string familyName, double emSize, FontStyleT style)
      {
         Init(familyName, emSize, style, GraphicsUnitT.Point);
      }

      public void Init(string familyName, double emSize, GraphicsUnitT unit)
      {
         Init(familyName, emSize, FontStyleT.Regular, unit);
      }

      /// <summary>
      /// Every string overload ends here, with Regular style and points filled in for any argument
      /// it omits.
      /// </summary>
      public void Init(string familyName, double emSize, FontStyleT style, GraphicsUnitT unit)
      {
         // An unknown family falls back to a guess from the name; a found family goes through
         // prototype resolution, which can itself still fall back to a built-in face.
         var family = NFont.FindFamily(familyName);
         _base = family.IsNull ? GetBuiltInFontFromName(familyName, style) : GetFontBaseFromPrototype(family, style, true);
         _name = _base.Name;
         OriginalFontName = familyName;
         _unit = unit;
         _emSizeInUnits = emSize;
         _style = style;
      }

      public void Init(in FontFamilyV family, double emSize)
      {
         Init(in family, emSize, FontStyleT.Regular, GraphicsUnitT.Point);
      }

      public void Init(in FontFamilyV family, double emSize, FontStyleT style)
      {
         Init(in family, emSize, style, GraphicsUnitT.Point);
      }

      public void Init(in FontFamilyV family, double emSize, GraphicsUnitT unit)
      {
         Init(in family, emSize, FontStyleT.Regular, unit);
      }

      /// <summary>
      /// Every FontFamilyV overload ends here, and the family's own _isFamily flag is forwarded to
      /// the face lookup.
      /// </summary>
      public void Init(in FontFamilyV family, double emSize, FontStyleT style, GraphicsUnitT unit)
      {
         _base = GetFontBaseFromPrototype(family._base, style, family._isFamily);
         _name = _base.Name;
         _unit = unit;
         _emSizeInUnits = emSize;
         _style = style;
      }

      #endregion

      /// <summary>
      /// Asks FontFamilyV.GetFont for the styled face; if none comes back, it picks a similar
      /// built-in face: Courier for fixed pitch, Times for serif, Helvetica otherwise. Fixed pitch
      /// is checked first, so a fixed-pitch serif face maps to Courier.
      /// </summary>
      static NFont GetFontBaseFromPrototype(NFont prototypeBase, FontStyleT style, bool family)
      {
         var result = FontFamilyV.GetFont(prototypeBase, style, family);
         if (result.IsNull == false)
            return result;
         if (prototypeBase.FixedPitch)
            return CourierRef(style);
         if (prototypeBase.Serif)
            return TimesRomanRef(style);
         return HelveticaRef(style);
      }

      #region IPrototype<FontCore> Members

      /// <summary>
      /// Only the face is exposed here; size, unit and style are not part of the core.
      /// </summary>
      FontCore IFont<FontV, FontCore>.Core => new(_base);

      #endregion

      #region Properties

      /// <summary>
      /// Gets the font name.
      /// </summary>
      public string Name => _name;

      /// <summary>
      /// Holds the name exactly as the caller passed it, and keeps it even when _base resolved to a
      /// different face.
      /// </summary>
      public string OriginalFontName { get; private set; }

      /// <summary>
      /// Gets the unit of measure for this font.
      /// </summary>
      public GraphicsUnitT Unit => _unit;

      /// <summary>
      /// Gets the font size. (in <see cref="Unit"/>'s)
      /// </summary>
      public double Size => _emSizeInUnits;

      /// <summary>
      /// Gets the font size. (in points)
      /// </summary>
      public double SizeInPoints => GdipMath.ConvertUnit(_unit, GraphicsUnitT.Point, _emSizeInUnits);

      /// <summary>
      /// Gets the style information for this font.
      /// </summary>
      public FontStyleT Style => _style;

      public bool Bold => (_style & FontStyleT.Bold) != 0;
      public bool Italic => (_style & FontStyleT.Italic) != 0;
      public bool Underline => (_style & FontStyleT.Underline) != 0;
      public bool Strikeout => (_style & FontStyleT.Strikeout) != 0;

      /// <summary>
      /// Returns the style bits the face cannot supply itself and that would therefore need
      /// synthesis. Bold is dropped when the face weight is at least 700, and Italic when the face
      /// is already italic. For example, Bold|Italic on an upright weight-700 face gives Italic;
      /// Underline and Strikeout are never removed.
      /// </summary>
      public FontStyleT SyntheticStyle
      {
         get
         {
            var model = _style;
            if (_base.Weight >= _boldWeight)
               model &= ~FontStyleT.Bold;
            if (_base.Italic)
               model &= ~FontStyleT.Italic;
            return model;
         }
      }

      #endregion

      /// <summary>
      /// Not used.
      /// </summary>
      public void NewCopy()
      {
      }

      /// <summary>
      /// Gets a string representation of this object.
      /// </summary>
      /// <returns>
      /// String that represents the name, size and style of this font.
      /// </returns>
      public override string ToString()
      {
         // The invariant format keeps the decimal separator fixed, giving output such as
         // "[Helvetica, 12pt, Regular]".
         return string.Format(NumberFormatInfo.InvariantInfo, "[{0}, {1}pt, {2}]", _name, SizeInPoints, SyntheticStyle);
      }

      #region IValueEquatable<FontV> Members

      /// <summary>
      /// Two fonts are equal when they share the face and synthetic style and have the same size in
      /// points. When this font uses World units, the other font must also use World and have the
      /// same raw size. Sizes are compared as exact doubles, without the ZeroLimit tolerance.
      /// </summary>
      public bool ValueEquals(in FontV v)
      {
         return _base == v._base && SyntheticStyle == v.SyntheticStyle &&
            (_unit != GraphicsUnitT.World
               ? SizeInPoints == v.SizeInPoints
               : v._unit == GraphicsUnitT.World && _emSizeInUnits == v._emSizeInUnits);
      }

      #endregion

      #region GetHashCode

      /// <summary>
      /// Hashes the face and synthetic style, then World sizes by unit and raw size, and every
      /// other unit by SizeInPoints tagged as Point; for example, 12pt and 16px both hash as 12
      /// points.
      /// </summary>
      public override int GetHashCode()
      {
         var hash = 0;
         NumAlgorithm.CombineHash(ref hash, _base.GetHashCode());
         NumAlgorithm.CombineHash(ref hash, SyntheticStyle.GetHashCode());
         if (_unit == GraphicsUnitT.World) {
            NumAlgorithm.CombineHash(ref hash, _unit.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, _emSizeInUnits.GetHashCode());
         }
         else {
            NumAlgorithm.CombineHash(ref hash, GraphicsUnitT.Point.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, SizeInPoints.GetHashCode());
         }
         return hash;
      }

      #endregion

      #region IFontCore

      /// <summary>
      /// Fills the given family from the resolved face and marks it as a family.
      /// </summary>
      public void GetFontFamily(ref FontFamilyV v) => v.Init(_base, true);

      /// <summary>
      /// The line height is em size × RawLineSpacing / RawEmHeight in the font's unit, converted to
      /// pixels at the fixed 96 per inch used by ConvertUnit. Example: 12pt with spacing 1150 over
      /// an em of 1000 gives 13.8pt, which is 13.8·96/72 = 18.4 pixels.
      /// </summary>
      public double GetHeight() => GdipMath.ConvertUnit(_unit, GraphicsUnitT.Pixel, _emSizeInUnits * _base.RawLineSpacing / _base.RawEmHeight);
      /// <summary>
      /// Computes the same height but converts with the given dpi instead of 96; a World-unit font
      /// returns the raw value unchanged.
      /// </summary>
      public double GetHeight(double dpi) => GdipMath.ConvertToWorld(_unit, GraphicsUnitT.Pixel, dpi, _emSizeInUnits * _base.RawLineSpacing / _base.RawEmHeight);

      /// <summary>
      /// Converts into the target graphics' page unit, using its vertical dpi.
      /// </summary>
      public double GetHeight(IGraphics<FontCore> g) => GdipMath.ConvertToWorld(_unit, g.PageUnit, g.DpiY, 
         _emSizeInUnits * _base.RawLineSpacing / _base.RawEmHeight);

      #endregion
   }
#pragma warning restore CA1815
}
