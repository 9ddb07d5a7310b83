/*
 * Holds one pending write of an atom under a key of a DictAtom; Commit applies it when the update
 * is not null and returns null.
 */
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements;

//helper class for dict updates
internal class DictUpdate {
	private DictAtom _dict;
	private string _key;
	private Atom _atom;

	private DictUpdate() {
		//	nothing
	}

	public DictUpdate(DictAtom dict, string entry, Atom atom) {
		_dict = dict;
		_key = entry;
		_atom = atom;
	}

	public static DictUpdate Commit(DictUpdate update) {
		if (update != null)
			update._dict[update._key] = update._atom;
		return null;
	}
}
