/*
 * Keeps one shared font-family object for each built-in font and each generic family, created on
 * first access. Each object comes from FontAccessorT, which makes a new FontFamilyObj and exposes
 * its FontFamilyV for initialisation. Every combination of the two type arguments gets its own set
 * of static fields and its own SyncRoot. Creation uses double-checked locking on SyncRoot. A
 * generic family that finds no installed font shares the object of its built-in counterpart, so
 * GenericSerif can be the very same instance as TimesRoman.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal static class FontStatic<FontFamilyObj, FontAccessorT> where FontFamilyObj : class where FontAccessorT : IFontAccessor<FontFamilyObj, FontFamilyV>, new()
    {
        /// <summary>
        /// Each generic property passes the slot of its built-in counterpart, so that a fallback
        /// can reuse or fill that slot.
        /// </summary>
        public static FontFamilyObj GenericSerif => LazyInit(ref genericSerif, ref timesRoman, GenericFontFamiliesT.Serif);
        public static FontFamilyObj GenericSansSerif => LazyInit(ref genericSansSerif, ref helvetica, GenericFontFamiliesT.SansSerif);
        public static FontFamilyObj GenericMonospace => LazyInit(ref genericMonospace, ref courier, GenericFontFamiliesT.Monospace);
        public static FontFamilyObj TimesRoman => LazyInit(ref timesRoman, FontV.TimesRoman); 
        public static FontFamilyObj Helvetica => LazyInit(ref helvetica, FontV.Helvetica);
        public static FontFamilyObj Courier => LazyInit(ref courier, FontV.Courier);
        public static FontFamilyObj Symbol => LazyInit(ref symbol, FontV.Symbol);
        public static FontFamilyObj ZapfDingbats => LazyInit(ref zapfDingbats, FontV.ZapfDingbats);
        /// <summary>
        /// These aliases return the same cached objects as TimesRoman, Helvetica and Courier.
        /// </summary>
        public static FontFamilyObj BuiltInSerif => TimesRoman;
        public static FontFamilyObj BuiltInSansSerif => Helvetica;
        public static FontFamilyObj BuiltInMonospace => Courier;

        //=========================================================================================================
        //	Static Methods
        //=========================================================================================================

        public static FontFamilyObj BuiltInFamilyFromGeneric(GenericFontFamiliesT family)
        {
            // An unknown value returns null rather than throwing.
            switch (family)
            {
	            case GenericFontFamiliesT.Serif:
		            return BuiltInSerif;
	            case GenericFontFamiliesT.SansSerif:
		            return BuiltInSansSerif;
	            case GenericFontFamiliesT.Monospace:
		            return BuiltInMonospace;
	            default:
		            return null;
            }
        }

        public static FontFamilyObj BuiltInFamilyFromName(string name)
        {
            // The length switch, plus the character at index 5 for length 11, narrows the
            // candidates to a single exact comparison. A null name passes through with length 0
            // and matches no case.
            switch (name != null ? name.Length : 0)
            {
                case 11:
                    switch (name[5])
                    {
                        case ' ':
                            if (name == am.bkk(-916359258))
                                return TimesRoman;
                            break;
                        case '-':
                            if (name == am.bkk(-916221423))
                                return TimesRoman;
                            break;
                    }
                    break;
                case 5:
                    if (name == am.bkk(-916359238))
                        return TimesRoman;
                    break;
                case 9:
                    if (name == am.bkk(-916221322))
                        return Helvetica;
                    break;
                case 7:
                    if (name == am.bkk(-916220985))
                        return Courier;
                    break;
                case 6:
                    if (name == am.bkk(-916368458))
                        return Symbol;
                    break;
                case 12:
                    if (name == am.bkk(-916244557))
                        return ZapfDingbats;
                    break;
                case 13:
                    if (name == am.bkk(-916359272))
                        return ZapfDingbats;
                    break;
            }
            // When there is no exact match, the same names are compared again, ignoring case under
            // invariant culture rules. A null name compares unequal to each of them.
            if (string.Compare(name, am.bkk(-916359238), StringComparison.InvariantCultureIgnoreCase) == 0 || 
                string.Compare(name, am.bkk(-916221423), StringComparison.InvariantCultureIgnoreCase) == 0 || 
                string.Compare(name, am.bkk(-916359258), StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return TimesRoman;
            }
            if (string.Compare(name, am.bkk(-916221322), StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return Helvetica;
            }
            if (string.Compare(name, am.bkk(-916220985), StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return Courier;
            }
            if (string.Compare(name, am.bkk(-916368458), StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return Symbol;
            }
            if (string.Compare(name, am.bkk(-916244557), StringComparison.InvariantCultureIgnoreCase) == 0 || 
                string.Compare(name, am.bkk(-916359272), StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return ZapfDingbats;
            }
            // An unrecognised name gives null.
            return default;
        }

        public static readonly object SyncRoot = new();
        
        //=========================================================================================================
        //	Private Methods
        //=========================================================================================================

        private static FontFamilyObj LazyInit(ref FontFamilyObj obj, ref FontFamilyObj other1, GenericFontFamiliesT family)
        {
            // Double-checked: the unlocked test skips the lock once the slot is set. The second
            // test, inside the lock, stops two threads from both creating the object.
            if (obj == null)
            {
                lock (SyncRoot)
                {
                    if (obj == null)
                    {
                        // Activator.CreateInstance builds the accessor that the new() constraint
                        // allows. The accessor supplies the new object and access to its
                        // FontFamilyV.
                        var accessor = Activator.CreateInstance<FontAccessorT>();
                        var newFamilyObj = accessor.NewFontFamily();
                        // A generic value that TryInit does not recognise raises
                        // InvalidEnumArgumentException.
                        if (!accessor.GetFamily(newFamilyObj).TryInit(family, out var builtIn))
                            throw new InvalidEnumArgumentException();
                        // The barrier orders initialisation before publication, so an unlocked
                        // reader that sees the slot set sees a fully initialised family.
                        Thread.MemoryBarrier();
                        if (builtIn)
                        {
                            // When the fallback was used, the built-in slot is filled with this
                            // object if it is still empty; otherwise the new object is dropped and
                            // the existing built-in one is shared. For example, reading
                            // GenericSerif first when the serif lookup fails stores one object in
                            // both genericSerif and timesRoman.
                            other1 ??= newFamilyObj;
                            obj = other1;
                        }
                        else
                        {
                            obj = newFamilyObj;
                        }
                    }
                }
            }
            return obj;
        }

        private static FontFamilyObj LazyInit(ref FontFamilyObj obj, NFont other1)
        {
            if (obj == null)
            {
                lock (SyncRoot)
                {
                    if (obj == null)
                    {
                        var accessor = Activator.CreateInstance<FontAccessorT>();
                        var newFamilyObj = accessor.NewFontFamily();
                        // Built-in slots are initialised directly from the given FontV font, with
                        // no lookup and no failure path.
                        accessor.GetFamily(newFamilyObj).InitBuiltIn(other1);
                        Thread.MemoryBarrier();
                        obj = newFamilyObj;
                    }
                }
            }
            return obj;
        }

        //=========================================================================================================
        //	Fields
        //=========================================================================================================

		private static FontFamilyObj genericSerif;
		private static FontFamilyObj genericSansSerif;
		private static FontFamilyObj genericMonospace;
		private static FontFamilyObj timesRoman;
		private static FontFamilyObj helvetica;
		private static FontFamilyObj courier;
		private static FontFamilyObj symbol;
		private static FontFamilyObj zapfDingbats;
    }
}
