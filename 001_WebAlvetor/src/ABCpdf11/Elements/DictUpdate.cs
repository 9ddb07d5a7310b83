using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Class to describe an update to the given dictionary. The update is
    /// not committed until .Commit() is called, which means the changes
    /// can easily be rolled back by not calling .Commit().
    /// This class is an internal part of the implementation of the DictElement
    /// class.
    /// </summary>
    class DictUpdate
    {
        // Internal use only.
        DictAtom _dict;

        // Internal use only.
        string _entry;

        // Internal use only.
        Atom _atom;

        // Private constructor
        DictUpdate() { }

        /// <summary>
        /// Constructor initializing the update object with the dictionary,
        /// new atom, and entry to update.
        /// </summary>
        /// <param name="dict">The dictionary to update.</param>
        /// <param name="entry">The entry in the dictionary to update.</param>
        /// <param name="atom">The new atom to store in the dictionary.</param>
        public DictUpdate(DictAtom dict, string entry, Atom atom)
        {
            _dict = dict;
            _entry = entry;
            _atom = atom;
        }

        /// <summary>
        /// Commits the stored dictionary update to the underlying atom entry.
        /// </summary>
        /// <param name="update">Any update object.</param>
        /// <returns>Always null, as a convenience way to null out any update
        /// that was being tracked after committing it.</returns>
        public static DictUpdate Commit(DictUpdate update)
        {
            // A null update is accepted and does nothing, so callers can commit whatever they hold
            // without checking.
            if (update != null)
            {
                // Assigning through the indexer replaces any existing entry for this key, so
                // committing is a write; not committing leaves the dictionary untouched.
                update._dict[update._entry] = update._atom;
            }
            // Returning null lets a caller write "pending = DictUpdate.Commit(pending)" to commit
            // and clear in one step, which stops a second commit of the same change.
            return null;
        }


    }
}
