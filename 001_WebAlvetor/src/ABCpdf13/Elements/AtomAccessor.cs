/*
 * Reads an instance property of Atom, looked up once by reflection under the name
 * IDS.__UNWRAPPED_ATOM, as a pointer-sized value; GetUniqueID returns that value as a long, or 0
 * for a null atom.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System.Reflection;
	using WebAlvetor.ABCpdf13.Atoms;

	internal class AtomAccessor {
		public AtomAccessor() { }

		private static PropertyInfo _propUnwrappedAtom = typeof(Atom).GetProperty(IDS.__UNWRAPPED_ATOM, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
		public static System.IntPtr GetUnwrappedAtom(Atom atom) { return (System.IntPtr)_propUnwrappedAtom.GetValue(atom, null); }
		public static long GetUniqueID(Atom atom) {
			if(atom==null) { return 0; }
			return GetUnwrappedAtom(atom).ToInt64();
		}

	}

}
