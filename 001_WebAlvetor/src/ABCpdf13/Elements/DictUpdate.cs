using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Holds one pending dictionary write so it can be applied later through Commit rather than at
	/// construction time.
	/// </summary>
	internal class DictUpdate
	{
		private DictAtom mDict;
		private String mEntry;
		private Atom mAtom;

		///------------------------------------------------------------------------
		/// <summary>
		///		Prevent default constructor usage
		/// </summary>
		///------------------------------------------------------------------------
		private DictUpdate()
		{
		}

		///------------------------------------------------------------------------
		/// <summary>
		///		Constructor for setting defered update
		/// </summary>
		///
		/// <param name="dict">
		///		Dictionary to update (Dictionary can be null)
		/// </param>
		/// <param name="entry">
		///		Entry to update
		/// </param>
		/// <param name="atom">
		///		New value, may be null
		/// </param>
		///------------------------------------------------------------------------
		public DictUpdate(DictAtom dict, String entry, Atom atom)
		{
			mDict = dict;
			mEntry = entry;
			mAtom = atom;
		}

		///------------------------------------------------------------------------
		/// <summary>
		///		Commits the dictionary update
		/// </summary>
		/// <param name="update">
		///		The dictionary update to process, may be null
		/// </param>
		/// <returns>
		///		Always null
		/// </returns>
		///------------------------------------------------------------------------
		public static DictUpdate Commit(DictUpdate update)
		{
			// The write happens only when an update exists; a null update is a no-op. The
			// dictionary itself is not null-checked here, so an update built with a null
			// dictionary throws when committed.
			if ( update != null ) update.mDict[update.mEntry] = update.mAtom;
			// Returning null lets callers write "pending = DictUpdate.Commit(pending);", which
			// applies the update and clears the reference in one step, so it cannot be committed
			// twice.
			return null;
		}
	}
}
