using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A class used to convert atoms to specified types.
	/// </summary>
    [Category("Component")]
    [Description("A class for converting Atoms to different types while resolving any references.")]
	public sealed class Converter
	{
		/// <summary>
		/// Hidden from the debugger view. Reach it through Soup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ObjectSoup fSoup;

		/// <summary>
		/// Converter constructor.
		/// </summary>
		Converter()
		{
		}

		/// <summary>
		/// Converter constructor.
		/// </summary>
		/// <param name="soup">The soup providing source objects.</param>
		public Converter(ObjectSoup soup)
		{
			// Soup may be null here. Conversions that read Soup.mSoup need it set before a
			// non-null atom is passed.
			this.Soup = soup;
		}

		/// <summary>
		/// The soup providing source objects.
		/// </summary>
		public ObjectSoup Soup
		{
			get
			{
				return this.fSoup;
			}
			set
			{
				this.fSoup = value;
			}
		}

		/// <summary>
		/// Convert an atom in a list to a bool.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public bool? ToBool(Atom atom, int index)
		{
			// Receives the native integer result. Only a non-zero value counts as true.
			var truth = 0;
			// A null atom gives null without touching Soup. A non-null atom with a null Soup
			// throws.
			var result = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, -2147483647, index, ref truth));
			// Keeps the managed wrappers reachable until the native call returns, so finalization
			// cannot free the native soup or atom during the call.
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			// A failed lookup returns null rather than false, so callers can tell a missing value
			// from false.
			return result ? truth != 0 : new bool?();
		}

		/// <summary>
		/// Convert an atom in a list to an int.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public int? ToInt32(Atom atom, int index)
		{
			var result = 0;
			// The flag selects the kind of value requested. The index overloads use different flag
			// values from the key overloads, so copy a flag only from the matching overload.
			var ret = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, -2147483646, index, ref result));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret ? result : new int?();
		}

		/// <summary>
		/// Convert an atom in a list to a double.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public double? ToDouble(Atom atom, int index)
		{
			var result = 0.0;
			var ret = (atom == null ? false : atom.mAtom.GetItemDouble(Soup.mSoup, -2147483646, index, ref result));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret ? result : new double?();
		}

		/// <summary>
		/// Convert an atom in a list to a string.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public string ToString(Atom atom, int index)
		{
			var ret = (atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, -2147483644, index));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert an atom in a list to a PDF name.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public string ToName(Atom atom, int index)
		{
			var ret = (atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, -2147483640, index));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert a single atom in a list to an indirect object.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="index">The index to be converted.</param>
		public IndirectObject ToIndirectObject(Atom atom, int index)
		{
			var id = 0;
			// Yields an object id. The object is then fetched from Soup, and null is returned if
			// the item is not found.
			var found = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, -2147483392, index, ref id));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found ? Soup[id] : null;
		}

		/// <summary>
		/// Convert all the atoms in a list to an array of ints.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="def">The value to use when there is a problem with an individual item.</param>
		public int[] ToInt32Array(Atom atom, int def)
		{
			// def replaces any item that cannot be converted, so the array keeps one slot per list
			// item. A null atom gives null, not an empty array.
			var ret = (atom == null ? null : atom.mAtom.ToInt32Arr(Soup.mSoup, 2, def));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a list to an array of doubles.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="def">The value to use when there is a problem with an individual item.</param>
		public double[] ToDoubleArray(Atom atom, double def)
		{
			var ret = (atom == null ? null : atom.mAtom.ToDoubleArr(Soup.mSoup, 2, def));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a list to an array of strings.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public string[] ToStringArray(Atom atom)
		{
			// Strings and names use different flags (4 and 8). The same flags appear in the key
			// and direct overloads.
			var ret = (atom == null ? null : atom.mAtom.ToStringArr(Soup.mSoup, 4));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a list to an array of names.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public string[] ToNameArray(Atom atom)
		{
			var ret = (atom == null ? null : atom.mAtom.ToStringArr(Soup.mSoup, 8));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert an atom in a dictionary to a bool.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public bool? ToBool(Atom atom, string key)
		{
			var truth = 0;
			// These key overloads pass positive flags where the index overloads pass negative
			// ones. A missing key gives null.
			var result = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, 1, key, ref truth));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return result ? truth != 0 : new bool?();
		}

		/// <summary>
		/// Convert an atom in a dictionary to an int.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public int? ToInt32(Atom atom, string key)
		{
			var result = 0;
			var ret = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, 2, key, ref result));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret ? result : new int?();
		}

		/// <summary>
		/// Convert an atom in a dictionary to a double.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public double? ToDouble(Atom atom, string key)
		{
			var result = 0.0;
			var ret = (atom == null ? false : atom.mAtom.GetItemDouble(Soup.mSoup, 2, key, ref result));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret ? result : new double?();
		}

		/// <summary>
		/// Convert an atom in a dictionary to a string.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public string ToString(Atom atom, string key)
		{
			var ret = (atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, 4, key));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert an atom in a dictionary to a PDF name.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public string ToName(Atom atom, string key)
		{
			var ret = (atom == null ? null : atom.mAtom.GetItemString(Soup.mSoup, 8, key));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert a single atom in a dictionary to an indirect object.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="key">The key to be converted.</param>
		public IndirectObject ToIndirectObject(Atom atom, string key)
		{
			var id = 0;
			var found = (atom == null ? false : atom.mAtom.GetItemInt32(Soup.mSoup, 256, key, ref id));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found ? Soup[id] : null;
		}

		/// <summary>
		/// Convert all the atoms in a dictionary to a dictionary of ints.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="def">The value to use when there is a problem with an individual item.</param>
		public Dictionary<string,int> ToInt32Dictionary(Atom atom, int def)
		{
			// def stands in for any entry that cannot be converted, so every key of the source
			// dictionary is kept.
			var ret = (atom == null ? null : atom.mAtom.ToInt32Dict(Soup.mSoup, 2, def));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a dictionary to a dictionary of doubles.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		/// <param name="def">The value to use when there is a problem with an individual item.</param>
		public Dictionary<string,double> ToDoubleDictionary(Atom atom, double def)
		{
			var ret = (atom == null ? null : atom.mAtom.ToDoubleDict(Soup.mSoup, 2, def));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a dictionary to a dictionary of strings.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public Dictionary<string,string> ToStringDictionary(Atom atom)
		{
			var ret = (atom == null ? null : atom.mAtom.ToStringDict(Soup.mSoup, 4));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert all the atoms in a dictionary to a dictionary of names.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public Dictionary<string,string> ToNameDictionary(Atom atom)
		{
			var ret = (atom == null ? null : atom.mAtom.ToStringDict(Soup.mSoup, 8));
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return ret;
		}

		/// <summary>
		/// Convert an atom to a bool, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public bool? ToBool(Atom atom)
		{
			// A reference is resolved through the soup only when Soup is set. Otherwise the atom
			// is read as it stands, and an unresolved reference gives null.
			if (atom is RefAtom && Soup != null)
			{
				var result = 0;
				var ret = atom.mAtom.GetInt32(Soup.mSoup, 1, ref result);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return !ret ? new bool?() : result != 0;
			}
			// Only a BoolAtom converts. A NumAtom, for example, gives null, not a truth value.
			var real = atom as BoolAtom;
			return real == null ? new bool?() : real.Truth;
		}

		/// <summary>
		/// Convert an atom to an int, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public int? ToInt32(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				var result = 0;
				var ret = atom.mAtom.GetInt32(Soup.mSoup, 2, ref result);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return ret ? result : new int?();
			}
			// The direct value comes from NumAtom.Num and needs no soup.
			var real = atom as NumAtom;
			return real == null ? new int?() : real.Num;
		}

		/// <summary>
		/// Convert an atom to a double, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public double? ToDouble(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				var result = 0.0;
				var ret = atom.mAtom.GetDouble(Soup.mSoup, 2, ref result);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return ret ? result : new double?();
			}
			var real = atom as NumAtom;
			return real == null ? new double?() : real.Real;
		}

		/// <summary>
		/// Convert an atom to a string, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public string ToString(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				var ret = atom.mAtom.GetString(Soup.mSoup, 4);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return ret;
			}
			// Only a StringAtom counts as text. A NameAtom gives null here; use ToName for it.
			var real = atom as StringAtom;
			return real == null ? null : real.Text;
		}

		/// <summary>
		/// Convert an atom to a PDF name, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public string ToName(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				var ret = atom.mAtom.GetString(Soup.mSoup, 8);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return ret;
			}
			var real = atom as NameAtom;
			return real == null ? null : real.Text;
		}

		/// <summary>
		/// Convert an atom to an indirect object, resolving a reference if needed and possible.
		/// </summary>
		/// <param name="atom">The atom to be converted.</param>
		public IndirectObject ToIndirectObject(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				var id = 0;
				var found = atom.mAtom.GetInt32(Soup.mSoup, 256, ref id);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return found ? Soup[id] : null;
			}
			// A direct, non-reference atom never yields an indirect object.
			return null;
		}
	}
}
