/*
 * Reads typed values out of atoms. The index overloads read array elements, the key overloads read
 * dictionary entries, the array and dictionary overloads convert whole containers, and the
 * single-atom overloads convert the atom itself. Each native read is given the soup's native
 * handle and AtomRead flags naming the expected kind. A failed read becomes null, which lets
 * callers tell a missing or mistyped value from a real zero or false. GC.KeepAlive after each
 * native call keeps the soup and atom wrappers reachable until the read has finished. The index,
 * key and container overloads dereference Soup.mSoup whenever the atom is non-null, so Soup must
 * be set before they are called.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using Internal = WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf11.Objects {
/// <summary>Facilitates reading of Atoms.</summary>
internal sealed class Converter {
    // @private Instance fields.
    ObjectSoup mSoup;
    /// <summary>
    /// Private, so outside code has to supply a soup through the other constructor.
    /// </summary>
    private Converter() {
    }
    /// <summary>Creates a converter for the given ObjectSoup.</summary>
    public Converter(ObjectSoup soup) {
        // Null is accepted here, and Soup may be reassigned later; every read uses whatever soup
        // is current at the time.
        Soup = soup;
    }
    /// <summary>Represents current ObjectSoup.</summary>
    public ObjectSoup Soup {
        get { return mSoup; }
        set { mSoup = value; }
    }
    /// <summary>Converts to a Boolean.</summary>
    public bool? ToBool(Atom atom, int index) {
        int value = 0;
        // Index combined with Boolean reads the element at position index as a boolean; a null
        // atom short-circuits to failure without any native call.
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Boolean, index, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        // A failed read gives null; otherwise any nonzero value is true, so a native result of 1
        // gives true and 0 gives false.
        return ok ? (value != 0) : null;
    }
    /// <summary>Converts to an Int32.</summary>
    public int? ToInt32(Atom atom, int index) {
        int value = 0;
        // Same pattern with the Num flag; value is only trusted when ok is true.
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Num, index, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? value : (int?)null;
    }
    /// <summary>Converts to a Double.</summary>
    public double? ToDouble(Atom atom, int index) {
        double value = 0.0;
        bool ok = (atom != null) ? atom.mAtom.GetItemDouble(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Num, index, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? value : (double?)null;
    }
    /// <summary>Converts to a String.</summary>
    public string ToString(Atom atom, int index) {
        // String reads report no success flag, so the native result is returned as is, and a null
        // atom gives null.
        string value = (atom != null) ? atom.mAtom.GetItemString(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Text, index) : null;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return value;
    }
    /// <summary>Converts to a Name.</summary>
    public string ToName(Atom atom, int index) {
        string value = (atom != null) ? atom.mAtom.GetItemString(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Name, index) : null;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return value;
    }
    /// <summary>Converts to an IndirectObject.</summary>
    public IndirectObject ToIndirectObject(Atom atom, int index) {
        int value = 0;
        // The Ref flag reads an object number, which is then resolved through the soup's indexer.
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Index | Internal.AtomRead.Ref, index, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? Soup[value] : null;
    }
    /// <summary>Converts to an Int32Array.</summary>
    public int[] ToInt32Array(Atom atom, int def) {
        // The def argument is passed straight to the native conversion, and a null atom gives null
        // rather than an empty array.
        int[] value = (atom !=null) ? atom.mAtom.ToInt32Arr(Soup.mSoup, Internal.AtomRead.Num, def) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an DoubleArray.</summary>
    public double[] ToDoubleArray(Atom atom, double def) {
        double[] value = (atom != null) ? atom.mAtom.ToDoubleArr(Soup.mSoup, Internal.AtomRead.Num, def) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an StringArray.</summary>
    public string[] ToStringArray(Atom atom) {
        string[] value = (atom != null) ? atom.mAtom.ToStringArr(Soup.mSoup, Internal.AtomRead.Text) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an StringArray.</summary>
    public string[] ToNameArray(Atom atom) {
        string[] value = (atom != null) ? atom.mAtom.ToStringArr(Soup.mSoup, Internal.AtomRead.Name) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to a Boolean.</summary>
    public bool? ToBool(Atom atom, string key) {
        int value = 0;
        // Key overloads use the same flags as the index overloads but without Index, so the lookup
        // is by dictionary key instead of position.
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Boolean, key, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? (value != 0) : null;
    }
    /// <summary>Converts to an Int32.</summary>
    public int? ToInt32(Atom atom, string key) {
        int value = 0;
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Num, key, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? value : (int?)null;
    }
    /// <summary>Converts to a Double.</summary>
    public double? ToDouble(Atom atom, string key) {
        double value = 0.0;
        bool ok = (atom != null) ? atom.mAtom.GetItemDouble(Soup.mSoup, Internal.AtomRead.Num, key, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? value : (double?)null;
    }
    /// <summary>Converts to a String.</summary>
    public string ToString(Atom atom, string key) {
        string value = (atom != null) ? atom.mAtom.GetItemString(Soup.mSoup, Internal.AtomRead.Text, key) : null;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return value;
    }
    /// <summary>Converts to a Name.</summary>
    public string ToName(Atom atom, string key) {
        string value = (atom != null) ? atom.mAtom.GetItemString(Soup.mSoup, Internal.AtomRead.Name, key) : null;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return value;
    }
    /// <summary>Converts to an IndirectObject.</summary>
    public IndirectObject ToIndirectObject(Atom atom, string key) {
        int value = 0;
        bool ok = (atom != null) ? atom.mAtom.GetItemInt32(Soup.mSoup, Internal.AtomRead.Ref, key, ref value) : false;
        GC.KeepAlive(Soup);
        GC.KeepAlive(atom);
        return ok ? Soup[value] : null;
    }
    /// <summary>Converts to an Int32Dictionary.</summary>
    public System.Collections.Generic.Dictionary<string,int> ToInt32Dictionary(Atom atom, int def) {
        // Whole-dictionary conversion: each entry is read with the Num flag, def is passed
        // through, and a null atom gives null.
        System.Collections.Generic.Dictionary<string,int> value = (atom !=null) ? atom.mAtom.ToInt32Dict(Soup.mSoup, Internal.AtomRead.Num, def) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an DoubleDictionary.</summary>
    public System.Collections.Generic.Dictionary<string,double> ToDoubleDictionary(Atom atom, double def) {
        System.Collections.Generic.Dictionary<string,double> value = (atom != null) ? atom.mAtom.ToDoubleDict(Soup.mSoup, Internal.AtomRead.Num, def) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an StringDictionary.</summary>
    public System.Collections.Generic.Dictionary<string,string> ToStringDictionary(Atom atom) {
        System.Collections.Generic.Dictionary<string,string> value = (atom != null) ? atom.mAtom.ToStringDict(Soup.mSoup, Internal.AtomRead.Text) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }
    /// <summary>Converts to an StringDictionary.</summary>
    public System.Collections.Generic.Dictionary<string,string> ToNameDictionary(Atom atom) {
        System.Collections.Generic.Dictionary<string,string> value = (atom != null) ? atom.mAtom.ToStringDict(Soup.mSoup, Internal.AtomRead.Name) : null;
		GC.KeepAlive(Soup);
		GC.KeepAlive(atom);
		return value;
    }

    /// <summary>Converts to a Boolean.</summary>
    public bool? ToBool(Atom atom) {
        // A reference is resolved natively only when a soup is present. Without one, a RefAtom
        // falls through to the type test below, which fails, so the result is null.
        if ((atom is RefAtom) && (Soup != null)) {
            int value = 0;
			bool ok = atom.mAtom.GetInt32(Soup.mSoup, Internal.AtomRead.Boolean, ref value);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ok ? (value != 0) : null;
        }
        WebAlvetor.ABCpdf11.Atoms.BoolAtom bools = atom as WebAlvetor.ABCpdf11.Atoms.BoolAtom;
		// A direct atom converts only if it is already a BoolAtom; a NumAtom holding 1 still gives
		// null.
		return (bools != null) ? bools.Truth : (bool?)null;
    }
    /// <summary>Converts to an Int32.</summary>
    public int? ToInt32(Atom atom) {
        if ((atom is RefAtom) && (Soup != null)) {
			int value = 0;
			bool ok = atom.mAtom.GetInt32(Soup.mSoup, Internal.AtomRead.Num, ref value);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ok ? value : (int?)null;
        }
        WebAlvetor.ABCpdf11.Atoms.NumAtom ints = atom as WebAlvetor.ABCpdf11.Atoms.NumAtom;
		return (ints != null) ? ints.Num : (int?)null;
    }
    /// <summary>Converts to a Double.</summary>
    public double? ToDouble(Atom atom) {
        if ((atom is RefAtom) && (Soup != null)) {
			double value = 0.0;
			bool ok = atom.mAtom.GetDouble(Soup.mSoup, Internal.AtomRead.Num, ref value);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ok ? value : (double?)null;
        }
        WebAlvetor.ABCpdf11.Atoms.NumAtom doubles = atom as WebAlvetor.ABCpdf11.Atoms.NumAtom;
		return (doubles != null) ? doubles.Real : (double?)null;
    }
    /// <summary>Converts to a String.</summary>
    public string ToString(Atom atom) {
        if ((atom is RefAtom) && (Soup != null)) {
			string value = atom.mAtom.GetString(Soup.mSoup, Internal.AtomRead.Text);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
        }
        WebAlvetor.ABCpdf11.Atoms.StringAtom strings = atom as WebAlvetor.ABCpdf11.Atoms.StringAtom;
        // Only a StringAtom converts; a NameAtom gives null here and has to be read with ToName
        // instead.
        return (strings != null) ? strings.Text : null;
    }
    /// <summary>Converts to a Name.</summary>
    public string ToName(Atom atom) {
        if ((atom is RefAtom) && (Soup != null)) {
			string value = atom.mAtom.GetString(Soup.mSoup, Internal.AtomRead.Name);
			GC.KeepAlive((Soup));
			GC.KeepAlive(atom);
			return value;
        }
        WebAlvetor.ABCpdf11.Atoms.NameAtom names = atom as WebAlvetor.ABCpdf11.Atoms.NameAtom;
		return (names!= null) ? names.Text : null;
    }
    /// <summary>Converts to an IndirectObject.</summary>
    public IndirectObject ToIndirectObject(Atom atom) {
        // Only a RefAtom read through a soup can produce an object; a direct atom of any kind
        // gives null.
        if ((atom is RefAtom) && (Soup != null)) {
			int value = 0;
			bool ok = atom.mAtom.GetInt32(Soup.mSoup, Internal.AtomRead.Ref, ref value);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ok ? Soup[value] : null;
        }
        return null;
    }
}

}
