using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A helper class for converting Atoms to different types.
    ///
    /// Atoms form the underlying PDF file structure, but the .NET API will wrap lists of atoms
    /// into user friendly objects - specifically Objects and Elements. Atoms will still be
    /// accessed in some case, but the Objects/Elements will generally perform this conversion.
    ///
    /// Conversion is driven by the underlying objects, or atoms, and not by the .NET objects.  As a
    /// result if you have a boolean atom then you can only convert it to bool.  If it is a user
    /// created object however then it would be possible to convert to a variety of different
    /// C# types.
    ///
    /// Conversion can often result in failure - for instance if the underlying atom is a double
    /// then a conversion to bool will fail.  Most Converter methods handle this by returning
    /// default values.
    ///
    /// If the underlying atom is a reference it will be resolved, which means that indirect
    /// objects will be used as required.  In this situation it is still possible that an atom
    /// cannot be converted to a certain type - for instance maybe the referred object is a dictionary.
    ///
    /// The converter includes methods for resolving this kind of mismatch for a variety of different pieces
    /// of information - say when retrieving stuff from a dictionary or trying to create arrays.
    /// </summary>

    [Category("Component")]
    [Description("A class for converting Atoms to different types while resolving any references.")]
    public sealed class Converter
    {
        #region Constructors/Destructors

        /// <summary>
        /// Blocks construction without a soup, since every resolving call uses Soup.mSoup.
        /// </summary>
        private Converter() { }

        /// <summary>
        /// Create a Converter for a given ObjectSoup.
        /// </summary>
        public Converter(ObjectSoup soup)
        {
            Soup = soup;
        }

        #endregion

        #region Internal Functions

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        ObjectSoup _soup;

        private const int TypeBool = 1;
        private const int TypeNumber = 2;
        private const int TypeString = 4;
        private const int TypeName = 8;
        /// <summary>
        /// Asks the native side for an object number rather than a value, which is then looked up
        /// in Soup.
        /// </summary>
        private const int TypeIndirect = 256;
        /// <summary>
        /// int.MinValue is the high bit alone, so it can be OR-ed with any of the Type flags
        /// without changing them.
        /// </summary>
        private const int ByIndex = int.MinValue;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get or set the ObjectSoup.
        /// </summary>
        public ObjectSoup Soup { get { return _soup; } set { _soup = value; } }

        #endregion

        #region Public Functions

        /// <summary>
        /// Resolve reference then convert to a bool, if possible.
        /// </summary>
        public bool? ToBool(Atom atom, int index)
        {
            int val = 0;
            // ByIndex sets the sign bit, so OR-ing it into the type mask selects the positional
            // overload of the lookup, while the key-based methods pass the bare type mask. The
            // type bits are distinct powers of two and never overlap it.
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, ByIndex | TypeBool, index, ref val);
            // Soup and atom wrap native objects, so both are kept alive until the native call has
            // returned. Without this the finalizer could free the native object while it is still
            // being read.
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            // A bool comes back through the int channel, where any non-zero value counts as true.
            return val != 0;
        }

        /// <summary>
        /// Resolve reference then convert to a int, if possible.
        /// </summary>
        public int? ToInt32(Atom atom, int index)
        {
            int val = 0;
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, ByIndex | TypeNumber, index, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a double, if possible.
        /// </summary>
        public double? ToDouble(Atom atom, int index)
        {
            double val = 0;
            bool ok = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, ByIndex | TypeNumber, index, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a string, if possible.
        /// </summary>
        public string ToString(Atom atom, int index)
        {
            string val = atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, ByIndex | TypeString, index);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a name, if possible.
        /// </summary>
        public string ToName(Atom atom, int index)
        {
            string val = atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, ByIndex | TypeName, index);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a IndirectObject, if possible.
        /// </summary>
        public IndirectObject ToIndirectObject(Atom atom, int index)
        {
            int val = 0;
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, ByIndex | TypeIndirect, index, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            // val is the object number of the referenced indirect object, and Soup[val] maps it to
            // its wrapper.
            return Soup[val];
        }

        /// <summary>
        /// Resolve reference then convert to a int[], if possible.
        /// </summary>
        public int[] ToInt32Array(Atom atom, int def)
        {
            // The 2 here is the TypeNumber flag written as a literal. The def value is passed to
            // the native side with it.
            int[] v = atom == null ? null : atom.mAtom.ToInt32Arr(Soup.mSoup, 2, def);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a double[], if possible.
        /// </summary>
        public double[] ToDoubleArray(Atom atom, double def)
        {
            double[] v = atom == null ? null : atom.mAtom.ToDoubleArr(Soup.mSoup, 2, def);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a string[], if possible.
        /// </summary>
        public string[] ToStringArray(Atom atom)
        {
            // Strings and names share one native array call, and only the type flag tells them
            // apart. Passing TypeName instead yields name entries.
            string[] v = atom == null ? null : atom.mAtom.ToStringArr(Soup.mSoup, TypeString);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a string[] of names, if possible.
        /// </summary>
        public string[] ToNameArray(Atom atom)
        {
            string[] v = atom == null ? null : atom.mAtom.ToStringArr(Soup.mSoup, TypeName);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a bool, if possible.
        /// </summary>
        public bool? ToBool(Atom atom, string key)
        {
            int val = 0;
            // The key overloads pass the type mask without ByIndex, so key is looked up as a
            // dictionary entry rather than a position.
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, TypeBool, key, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return val != 0;
        }

        /// <summary>
        /// Resolve reference then convert to a int, if possible.
        /// </summary>
        public int? ToInt32(Atom atom, string key)
        {
            int val = 0;
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, TypeNumber, key, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a double, if possible.
        /// </summary>
        public double? ToDouble(Atom atom, string key)
        {
            double val = 0;
            bool ok = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, TypeNumber, key, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return val;
        }

        /// <summary>
        /// Resolve reference then convert to a string, if possible.
        /// </summary>
        public string ToString(Atom atom, string key)
        {
            string ch = atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, TypeString, key);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return ch;
        }

        /// <summary>
        /// Resolve reference then convert to a string, if possible.
        /// </summary>
        public string ToName(Atom atom, string key)
        {
            string ch = atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, TypeName, key);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return ch;
        }

        /// <summary>
        /// Resolve reference then convert to a IndirectObject, if possible.
        /// </summary>
        public IndirectObject ToIndirectObject(Atom atom, string key)
        {
            int val = 0;
            bool ok = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, TypeIndirect, key, ref val);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!ok)
                return null;
            return Soup[val];
        }

        /// <summary>
        /// Resolve reference then convert to a Dictionary&lt;string, int&gt;, if possible.
        /// </summary>
        public Dictionary<string, int> ToInt32Dictionary(Atom atom, int def)
        {
            // The 2 is TypeNumber, as in the array overloads.
            Dictionary<string, int> v = atom == null ? null : atom.mAtom.ToInt32Dict(Soup.mSoup, 2, def);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a Dictionary&lt;string, double&gt;, if possible.
        /// </summary>
        public Dictionary<string, double> ToDoubleDictionary(Atom atom, double def)
        {
            Dictionary<string, double> v = atom == null ? null : atom.mAtom.ToDoubleDict(Soup.mSoup, 2, def);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a Dictionary&lt;string, string&gt;, if possible.
        /// </summary>
        public Dictionary<string, string> ToStringDictionary(Atom atom)
        {
            Dictionary<string, string> v = atom == null ? null : atom.mAtom.ToStringDict(Soup.mSoup, TypeString);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convert to a Dictionary&lt;string, string&gt;, if possible.
        /// </summary>
        public Dictionary<string, string> ToNameDictionary(Atom atom)
        {
            Dictionary<string, string> v = atom == null ? null : atom.mAtom.ToStringDict(Soup.mSoup, TypeName);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Resolve reference then convery to a bool, if possible.
        /// </summary>
        public bool? ToBool(Atom atom)
        {
            // Only a RefAtom goes to the native resolver. Direct atoms are converted in managed
            // code, so a null Soup still works for them.
            if (atom is RefAtom && Soup != null)
            {
                int val = 0;
                bool ok = atom.mAtom.GetInt32(Soup.mSoup, TypeBool, ref val);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!ok)
                    return null;
                return val != 0;
            }
            // A direct atom of any other type, or a null atom, gives null rather than throwing.
            BoolAtom ba = atom as BoolAtom;
            if (ba == null)
                return null;
            return ba.Truth;
        }

        /// <summary>
        /// Resolve reference then convery to a int, if possible.
        /// </summary>
        public int? ToInt32(Atom atom)
        {
            if (atom is RefAtom && Soup != null)
            {
                int val = 0;
                bool ok = atom.mAtom.GetInt32(Soup.mSoup, TypeNumber, ref val);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!ok)
                    return null;
                return val;
            }
            NumAtom na = atom as NumAtom;
            if (na == null)
                return null;
            return na.Num;
        }

        /// <summary>
        /// Resolve reference then convery to a double, if possible.
        /// </summary>
        public double? ToDouble(Atom atom)
        {
            if (atom is RefAtom && Soup != null)
            {
                double val = 0;
                bool ok = atom.mAtom.GetDouble(Soup.mSoup, TypeNumber, ref val);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!ok)
                    return null;
                return val;
            }
            NumAtom na = atom as NumAtom;
            if (na == null)
                return null;
            return na.Real;
        }

        /// <summary>
        /// Resolve reference then convery to a string, if possible.
        /// </summary>
        public string ToString(Atom atom)
        {
            if (atom is RefAtom && Soup != null)
            {
                string val = atom.mAtom.GetString(Soup.mSoup, TypeString);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                return val;
            }
            StringAtom a = atom as StringAtom;
            if (a == null)
                return null;
            return a.Text;
        }

        /// <summary>
        /// Resolve reference then convery to a string, if possible.
        /// </summary>
        public string ToName(Atom atom)
        {
            if (atom is RefAtom && Soup != null)
            {
                string val = atom.mAtom.GetString(Soup.mSoup, TypeName);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                return val;
            }
            NameAtom nam = atom as NameAtom;
            if (nam == null)
                return null;
            return nam.Text;
        }

        /// <summary>
        /// Resolve reference then convery to a IndirectObject, if possible.
        /// </summary>
        public IndirectObject ToIndirectObject(Atom atom)
        {
            if (atom is RefAtom && Soup != null)
            {
                int val = 0;
                bool ok = atom.mAtom.GetInt32(Soup.mSoup, TypeIndirect, ref val);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!ok)
                    return null;
                return Soup[val];
            }
            // A direct atom is never an indirect object, so only a resolved reference can produce
            // one.
            return null;
        }

        #endregion
    }
}
