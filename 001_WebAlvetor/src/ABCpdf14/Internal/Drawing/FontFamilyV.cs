/*
 * Represents a font family as a base NFont plus four faces, for regular, bold, italic and
 * bold-italic, that are resolved lazily. TryInit or InitBuiltIn sets the base in one of two ways.
 * The base may be a whole family that is searched for each style, or a single face whose own
 * weight and slant fill the matching slot. The private GetFont(style) fills the other slots on
 * first use and records each in a bitmask, so a style whose bit is set is never looked up again,
 * even when it resolved to null. Name, equality, hashing and the metric getters all read through
 * that cache, falling back to the base where no regular face exists.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    /// <summary>
    /// Represents a font family.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct FontFamilyV : IFontFamily<FontFamilyV>
    {
        //=========================================================================================================
        //	Private Methods
        //=========================================================================================================

        /// <summary>
        /// Initialise from a built-in font - used internally.
        /// </summary>
        internal void InitBuiltIn(NFont regular)
        {
            // A built-in font is treated as a single face, so only the slot that matches its own
            // style is filled up front.
            Init(regular, false);
        }

        //=========================================================================================================
        //	Public Methods
        //=========================================================================================================

        /// <summary>
        /// Try initialising from a family name.
        /// </summary>
        /// <param name="name">The name of the font family.</param>
        /// <returns><see langword="True"/> if the family could be initialised, otherwise <see langword="false"/>.</returns>
        public bool TryInit(string name)
        {
            // An unknown name leaves the struct unchanged and returns false.
            var family = NFont.FindFamily(name);
            if (family.IsNull)
                return false;
            // Passing true leaves all four faces to be found later by style lookups on the family.
            Init(family, true);
            return true;
        }

        public bool TryInit(GenericFontFamiliesT family)
        {
            return TryInit(family, out _);
        }

        /// <summary>
        /// Try initialising from a generic family.
        /// </summary>
        /// <param name="family">The generic family.</param>
        /// <param name="builtIn">True iff the family has been set to a built-in one when a matching installed one was not found.</param>
        /// <returns><see langword="True"/> if the family is known, otherwise <see langword="false"/>.</returns>
        public bool TryInit(GenericFontFamiliesT family, out bool builtIn)
        {
            // Each generic family first tries installed fonts by fixed name. If none is found it
            // falls back to the matching FontV built-in and reports this through builtIn. An
            // unrecognised value returns false without changing the struct.
            builtIn = false;
            NFont nfont;
            switch (family)
            {
                case GenericFontFamiliesT.Serif:
                    nfont = NFont.FindFamily(am.bkk(-916359365));
                    if (nfont.IsNull)
                    {
                        builtIn = true;
                        nfont = FontV.TimesRoman;
                    }
                    break;
                case GenericFontFamiliesT.SansSerif:
                    if (sansSerifFamilyNames == null)
                    {
                        var names = new[] { am.bkk(-916359407), am.bkk(-916221773), am.bkk(-916359413) };
                        // The barrier makes the array's contents visible before the shared static
                        // reference is. A thread that sees a non-null reference therefore never
                        // reads an unfilled array. Two threads may both build the array, but both
                        // build the same names.
                        Thread.MemoryBarrier();
                        sansSerifFamilyNames = names;
                    }
                    nfont = NFont.FindFamily(sansSerifFamilyNames);
                    if (nfont.IsNull)
                    {
                        builtIn = true;
                        nfont = FontV.Helvetica;
                    }
                    break;
                case GenericFontFamiliesT.Monospace:
                    if (monospaceFamilyNames == null)
                    {
                        var names = new[] { am.bkk(-916359178), am.bkk(-916359192) };
                        Thread.MemoryBarrier();
                        monospaceFamilyNames = names;
                    }
                    nfont = NFont.FindFamily(monospaceFamilyNames);
                    if (nfont.IsNull)
                    {
                        builtIn = true;
                        nfont = FontV.Courier;
                    }
                    break;
                default:
                    return false;
            }
            // Even an installed family that was found is initialised here as a single face, not as
            // a family.
            Init(nfont, false);
            return true;
        }

        internal void Init(NFont font, bool isFamily)
        {
            // A single face is sorted by its own style, with a weight of 700 or more counting as
            // bold. For example, a weight-600 italic face goes into the italic slot.
            if (!isFamily)
            {
                FontStyleT style = FontStyleT.Regular;
                if (font.Weight >= 700)
                    style |= FontStyleT.Bold;
                if (font.Italic)
                    style |= FontStyleT.Italic;
                switch (style)
                {
                    case FontStyleT.Regular:
                        regular = font;
                        break;
                    case FontStyleT.Bold:
                        bold = font;
                        break;
                    case FontStyleT.Italic:
                        italic = font;
                        break;
                    case FontStyleT.Bold | FontStyleT.Italic:
                        boldItalic = font;
                        break;
                }
                // This is an assignment, not an OR: only the seeded style's bit is set, which
                // clears any bits left from an earlier initialisation.
                flags = 1 << (int)style;
            }
            _base = font;
            _isFamily = isFamily;
        }

        /// <summary>
        /// Resolves one style of a base font. A single face that already has the requested boldness
        /// and slant is returned as it is. Otherwise the family is asked for weight 700 or 400 with
        /// the requested slant.
        /// </summary>
        internal static NFont GetFont(NFont family, FontStyleT style, bool isFamily)
        {
            if (!isFamily && 
                (family.Weight >= 700) == ((style & FontStyleT.Bold) != 0) &&
                family.Italic == ((style & FontStyleT.Italic) != 0))
            {
	            return family;
            }
            var result = family.GetFontWithStyle(default, (style & FontStyleT.Bold) != 0 ? 700 : 400, (style & FontStyleT.Italic) != 0);
            NFont newFont = new(result.Font);
            // When no face is found, the base is returned in its place in two cases: italic was
            // requested and either bold was requested or the base is not bold, or the base is not
            // italic at all. Otherwise the null face is returned. For example, an italic base
            // asked for Regular with no match returns null, so IsStyleAvailable(Regular) is false.
            // A non-italic base asked for Bold returns the base.
            if (newFont.IsNull && ((
	            ((style & FontStyleT.Bold) != 0 || 
	            family.Weight < 700) &&
	            (style & FontStyleT.Italic) != 0) || 
	            !family.Italic))
	            return family;
            return newFont;
        }

        public string Name
        {
            get
            {
                // Computed once from the regular face's family name, or from the base's when there
                // is no regular face, then cached in name.
                if (name == null)
                {
	                var font = GetFont(FontStyleT.Regular);
                    var result = font.IsNull ? this._base.FamilyName : font.FamilyName;
                    Thread.MemoryBarrier();
                    name = result;
                }
                return name;
            }
        }

        public override string ToString()
        {
            return string.Format(am.bkk(-916359201), Name);
        }

        /// <summary>
        /// Two values are equal when their regular faces are the same; when both faces are null,
        /// the bases decide. v is passed by reference, so any cache entries filled in it here stay
        /// in the caller's copy.
        /// </summary>
        public bool ValueEquals([In] ref FontFamilyV v)
        {
            var f1 = GetFont(FontStyleT.Regular);
            var f2 = v.GetFont(FontStyleT.Regular);
            return (f1 == f2 && (!f1.IsNull || this._base == v._base));
        }

        public override int GetHashCode()
        {
            int hash = 0;
            var font = GetFont(FontStyleT.Regular);
            // Hashes the same font that ValueEquals compares, so equal values give equal hashes.
            NumAlgorithm.CombineHash(ref hash, font.IsNull ? _base.GetHashCode() : font.GetHashCode());
            return hash;
        }

        private NFont GetFont(FontStyleT style)
        {
	        // result refers to the style's slot, so assigning to it below stores into that field.
	        ref NFont result = ref regular;
            switch (style & (FontStyleT.Bold | FontStyleT.Italic))
            {
                case FontStyleT.Regular:
	                break;
                case FontStyleT.Bold:
	                result = ref bold;
	                break;
                case FontStyleT.Italic:
	                result = ref italic;
	                break;
                case FontStyleT.Bold | FontStyleT.Italic:
	                result = ref boldItalic;
	                break;
            }
            // A set bit means the slot is already resolved, possibly to null, so a missing style
            // is not searched for again.
            if ((flags & (1 << (int)style)) == 0)
            {
                result = GetFont(_base, style, _isFamily);
                // The barrier makes the stored font visible before the bit that marks it as
                // resolved.
                Thread.MemoryBarrier();
                flags |= (1 << (int)style);
            }
            return result;
        }

        public string GetName(int language)
        {
	        var nfont = GetFont(FontStyleT.Regular);
	        if (nfont.IsNull)
		        nfont = _base;
	        return nfont.GetFamilyName(language);
        }

        public bool IsStyleAvailable(FontStyleT style)
        {
            return !GetFont(style).IsNull;
        }

        public int GetEmHeight(FontStyleT style)
        {
	        var nfont = GetFont(style);
	        // The metric getters throw ArgumentException when the style resolves to no face.
	        // IsStyleAvailable can be used to check for this first.
	        if (nfont.IsNull)
		        throw new ArgumentException();
	        return nfont.RawEmHeight;
        }

        public int GetCellAscent(FontStyleT style)
        {
	        var nfont = GetFont(style);
	        if (nfont.IsNull)
		        throw new ArgumentException();
	        return nfont.RawAscent;
        }

        public int GetCellDescent(FontStyleT style)
        {
	        var nfont = GetFont(style);
	        if (nfont.IsNull)
		        throw new ArgumentException();
	        // Returns the negation of RawDescent; for example, a raw value of -200 becomes 200.
	        return -nfont.RawDescent;
        }

        public int GetLineSpacing(FontStyleT style)
        {
	        var nfont = GetFont(style);
	        if (nfont.IsNull)
		        throw new ArgumentException();
	        return nfont.RawLineSpacing;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string[] sansSerifFamilyNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string[] monospaceFamilyNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        /// <summary>
        /// The font supplied at initialisation. It is used for style lookups and as a fallback for
        /// names and hashing.
        /// </summary>
        internal NFont _base;

        /// <summary>
        /// True when _base was found as a family by name, and false when it is a single face.
        /// </summary>
        internal bool _isFamily;

        /// <summary>
        /// One bit per style, at position (int)style, set once that style's slot holds its resolved
        /// value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int flags;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFont regular;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFont bold;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFont italic;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFont boldItalic;
    }
}
