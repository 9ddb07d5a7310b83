namespace WebAlvetor.ABCpdf12.Objects {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	/// <summary>
	/// The class helps to convert Atoms into different output types. You can access 
	/// an instance of this class by calling Converter on the ObjectSoup. The object 
	/// helps to get values of Atoms whilst fully resolving any references. It also 
	/// aids in resolving IndirectObjects.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("A class for converting Atoms to different types while resolving any references.")]
	public sealed class Converter {

		#region Private Constants
		/// <summary>
		/// Type flags are combined by bitwise OR into the selector passed to the native accessors,
		/// so each one must stay a distinct bit.
		/// </summary>
		private const int BoolType = 1;
		private const int NumType = 2;
		private const int StrType = 4;
		private const int NameType = 8;
		/// <summary>
		/// RefType is 256 rather than 16 or 32, so it sits well clear of the value-type bits; it
		/// must not overlap them or a lookup would accept the wrong kind.
		/// </summary>
		private const int RefType = 256;
		/// <summary>
		/// The sign bit asks the accessor to follow references before checking the type. The
		/// index-based getters pass it, but the key-based getters and the array and dictionary
		/// converters do not.
		/// </summary>
		private const int Resolve = unchecked((int)0x80000000);
		#endregion//Private Constants

		#region Protected Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ObjectSoup _soup;
		#endregion//Protected Fields

		#region Private
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private Converter() {
		}
		#endregion//Private

		#region Constructor
		/// <summary>
		/// Creates an instance which knows how to resolve references that point into the 
		/// passed ObjectSoup. You can access an instance of this class by calling 
		/// Converter on the ObjectSoup.
		/// </summary>
		/// <param name="soup">The object store containing obejcts to interrogate.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
		public Converter(ObjectSoup soup) {
			// Soup is never checked for null here. Every getter except the attribute forms
			// dereferences Soup.mSoup, so a null soup throws when one of them is called.
			Soup = soup;
		}
		#endregion//Constructor

		#region Public Properties
		/// <summary>
		/// The ObjectSoup used to resolve references.
		/// </summary>
		public ObjectSoup Soup {
			get {
				return _soup;
			}
			set {
				_soup = value;
			}
		}
		#endregion//Public Properties

		#region Public Methods
		/// <summary>
		/// Gets the bool value at the specified index. If the Atom is not a bool null is 
		/// returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		public bool? ToBool(Atom atom, int index) {
			// The native accessor reports a bool as an int. Any nonzero value is taken as true,
			// and retVal is only read when the call succeeds.
			int retVal = 0;
			// A null atom short-circuits to failure before Soup is touched, so the method returns
			// null rather than throwing.
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, BoolType | Resolve, index, ref retVal);
			// The native call holds only the inner handles. The KeepAlive calls stop the collector
			// from finalizing Soup or atom, and so freeing those handles, while the call is still
			// running.
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (bool?)(retVal != 0) : null;
		}

		/// <summary>
		/// Gets the Int32 primitive type value at the specified index. If the Atom is not an Int32 a 
		/// value of null is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		public int? ToInt32(Atom atom, int index) {
			int retVal = 0;
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, NumType | Resolve, index, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (int?)retVal : null;
		}
		
		/// <summary>
		/// Gets the double primitive at the specified index. If the Atom is not an double a value of null 
		/// is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public double? ToDouble(Atom atom, int index) {
			double retVal = 0;
			bool success = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, NumType | Resolve, index, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (double?)retVal : null;
		}

		/// <summary>
		/// Gets the string at the specified index. If the Atom is not a string null is 
		/// returned.
		/// </summary>
		public string ToString(Atom atom, int index) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, StrType | Resolve, index) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Gets the name at the specified index. If the Atom is not a name null is returned.
		/// </summary>
		public string ToName(Atom atom, int index) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, NameType | Resolve, index) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Gets the IndirectObject at the specified index. If the Atom is not a reference 
		/// null is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
		public IndirectObject ToIndirectObject(Atom atom, int index) {
			int retVal = 0;
			// On success retVal holds an object id rather than a value. That id is then looked up
			// in Soup, so a dangling id gives whatever Soup's indexer returns for it.
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, RefType | Resolve, index, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? Soup[retVal] : null;
		}

		/// <summary>
		/// Returns an array containing integers from an ArrayAtom. 
		/// Objects within the ArrayAtom which are not primitive integers are replaced with 
		/// the passed default value. If the ArrayAtom cannot be found null is returned.
		/// </summary>
		public int[] ToInt32Array(Atom atom, int def) {
			// Only NumType is passed, without Resolve. Elements that are references are not
			// followed and are replaced with def.
			int[] retVal = atom != null ? atom.mAtom.ToInt32Arr(Soup.mSoup, NumType, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns an array containg doubles from an ArrayAtom. 
		/// Objects within the ArrayAtom which are not primitive doubles are replaced with 
		/// the passed default value. If the ArrayAtom cannot be found null is returned.
		/// </summary>
		public double[] ToDoubleArray(Atom atom, double def) {
			double[] retVal = atom != null ? atom.mAtom.ToDoubleArr(Soup.mSoup, NumType, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns an array containg strings from an ArrayAtom. 
		/// Objects within the ArrayAtom which are not StringAtoms are replaced with 
		/// null. If the ArrayAtom cannot be found null is returned.
		/// </summary>
		public string[] ToStringArray(Atom atom) {
			string[] retVal = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, StrType) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns an array containg strings from an ArrayAtom. 
		/// Objects within the ArrayAtom which are not NameAtoms are replaced with 
		/// null. If the ArrayAtom cannot be found null is returned.
		/// </summary>
		public string[] ToNameArray(Atom atom) {
			string[] retVal = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, NameType) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		#endregion//Public Methods

		#region Public Methods [Dict]
		/// <summary>
		/// Gets the bool value at the specified key. If the Atom is not a bool null is 
		/// returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		public bool? ToBool(Atom atom, string key) {
			int retVal = 0;
			// No Resolve flag here. A dictionary entry that is a reference to a bool gives null
			// rather than the target's value.
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, BoolType, key, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (bool?)(retVal != 0) : null;
		}

		/// <summary>
		/// Gets the Int32 value at the specified key. If the Atom is not an Int32 a 
		/// value of null is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		public int? ToInt32(Atom atom, string key) {
			int retVal = 0;
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, NumType, key, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (int?)retVal : null;
		}
		
		/// <summary>
		/// Gets the double primitive at the specified key. If the Atom is not an double a value of null 
		/// is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public double? ToDouble(Atom atom, string key) {
			double retVal = 0;
			bool success = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, NumType, key, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success ? (double?)retVal : null;
		}

		/// <summary>
		/// Gets the string at the specified key. If the Atom is not a string null is 
		/// returned.
		/// </summary>
		public string ToString(Atom atom, string key) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, StrType, key) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Gets the name at the specified key. If the Atom is not a name null is 
		/// returned.
		/// </summary>
		public string ToName(Atom atom, string key) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, NameType, key) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Gets the IndirectObject at the specified key. If the Atom is not a reference 
		/// null is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
		public IndirectObject ToIndirectObject(Atom atom, string key) {
			int retVal = 0;
			// Without Resolve, only a direct reference entry gives an object. The id is resolved
			// through Soup's indexer as in the index-based form.
			bool success = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, RefType, key, ref retVal);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return success?Soup[retVal]:null;
		}

		/// <summary>
		/// Returns a dictionary containing integers from a DictAtom. 
		/// Objects within the DictAtom which are not primitive integers are replaced with 
		/// the passed default value. If the DictAtom cannot be found null is returned.
		/// </summary>
		public Dictionary<string, int> ToInt32Dictionary(Atom atom, int def) {
			Dictionary<string, int> retVal = atom != null ? atom.mAtom.ToInt32Dict(Soup.mSoup, NumType, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns a dictionary containg doubles from a DictAtom. 
		/// Objects within the DictAtom which are not primitive doubles are replaced with 
		/// the passed default value. If the DictAtom cannot be found null is returned.
		/// </summary>
		public Dictionary<string, double> ToDoubleDictionary(Atom atom, double def) {
			Dictionary<string, double> retVal = atom != null ? atom.mAtom.ToDoubleDict(Soup.mSoup, NumType, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns a dictionary containg Strings from a DictAtom. 
		/// Objects within the DictAtom which are not StringAtoms are replaced with 
		/// null. If the DictAtom cannot be found null is returned.
		/// </summary>
		public Dictionary<string, string> ToStringDictionary(Atom atom) {
			Dictionary<string, string> retVal = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, StrType) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Returns a dictionary containg strings from a DictAtom. 
		/// Objects within the DictAtom which are not NameAtoms are replaced with 
		/// null. If the DictAtom cannot be found null is returned.
		/// </summary>
		public Dictionary<string, string> ToNameDictionary(Atom atom) {
			Dictionary<string, string> retVal = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, NameType) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		#endregion//Public Methods [Dict]

		#region Public Methods [Att]
		/// <summary>
		/// Gets the passed Atom as a bool. Any reference to a bool is also resolved. If the 
		/// Atom is not a bool or a reference to a bool extracted from the Soup the null 
		/// value is returned.
		/// </summary>
		public bool? ToBool(Atom atom) {
			// Only a RefAtom needs the soup. Any other atom is read directly, so these overloads
			// work on a null Soup and a null atom.
			if ((atom is RefAtom) && (Soup != null)) {
				int retVal = 0;
				// GetInt32 on a RefAtom follows the reference and returns failure when the target
				// is not of the requested type.
				bool success = atom.mAtom.GetInt32(Soup.mSoup, BoolType, ref retVal);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return success ? (bool?)(retVal != 0) : null;
			}
			// A RefAtom with a null Soup also ends up here. The cast fails and null is returned,
			// so the reference is left unresolved.
			BoolAtom atm = atom as BoolAtom;
			return (atm != null) ? (bool?)atm.Truth : null;
		}

		/// <summary>
		/// Gets the passed Atom as an Int32 primitive. Any reference to a Int32 is also resolved. 
		/// If the Atom is not a Int32 or a reference to an Int32 extracted from the Soup the null 
		/// value is returned.
		/// </summary>
		public int? ToInt32(Atom atom) {
			if ((atom is RefAtom) && (Soup != null)) {
				int retVal = 0;
				bool success = atom.mAtom.GetInt32(Soup.mSoup, NumType, ref retVal);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return success ? (int?)retVal : null;
			}
			NumAtom atm = atom as NumAtom;
			// Num is taken from the NumAtom whether the atom holds an integer or a real; what it
			// returns for a real comes from NumAtom.
			return (atm != null) ? (int?)atm.Num : null;
		}

		/// <summary>
		/// Gets the passed Atom as a double. Any reference to a double is also resolved. If the 
		/// Atom is not a double or a reference to an double extracted from the Soup the null value 
		/// is returned.
		/// </summary>
		public double? ToDouble(Atom atom) {
			if ((atom is RefAtom) && (Soup != null)) {
				double retVal = 0;
				bool success = atom.mAtom.GetDouble(Soup.mSoup, NumType, ref retVal);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return success ? (double?)retVal : null;
			}
			NumAtom atm = atom as NumAtom;
			// Real is read from any NumAtom, so integer atoms also give a double here.
			return (atm != null) ? (double?)atm.Real : null;
		}

		/// <summary>
		/// Gets the passed Atom as a string. Any reference to a string is also resolved. If the 
		/// Atom is not a string or a reference to a string extracted from the Soup the null value 
		/// is returned.
		/// </summary>
		public string ToString(Atom atom) {
			if ((atom is RefAtom) && (Soup != null)) {
				string retVal = atom.mAtom.GetString(Soup.mSoup, StrType);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return retVal;
			}
			StringAtom atm = atom as StringAtom;
			return atm == null ? null : atm.Text;
		}

		/// <summary>
		/// Gets the passed Atom as a name. Any reference to a name is also resolved. If the 
		/// Atom is not a name or a reference to a name extracted from the Soup the null value 
		/// is returned.
		/// </summary>
		public string ToName(Atom atom) {
			if ((atom is RefAtom) && (Soup != null)) {
				string retVal = atom.mAtom.GetString(Soup.mSoup, NameType);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return retVal;
			}
			NameAtom atm = atom as NameAtom;
			return atm == null ? null : atm.Text;
		}

		/// <summary>
		/// Gets the passed Atom as an IndirectObject by resolving it in the Soup. If the Atom is not 
		/// a reference to an IndirectObject in the Soup null is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#")]
		public IndirectObject ToIndirectObject(Atom atom) {
			if ((atom is RefAtom) && (Soup != null)) {
				int objectId = 0;
				bool success = atom.mAtom.GetInt32(Soup.mSoup, RefType, ref objectId);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return success?Soup[objectId]:null;
			}
			// A non-reference atom is never treated as an object, even if it holds an integer id.
			return null;
		}
		#endregion//Public Methods [Att]
	}
}
