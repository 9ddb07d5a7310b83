namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// DictUpdate records a modification to a dictionary entry, which is applied on Commit.
	/// </summary>
	class DictUpdate {
		private DictUpdate() {}
		public DictUpdate(Atoms.DictAtom dict,string entry,Atoms.Atom atom) {
			mDict=dict;
			mEntry=entry;
			mAtom=atom;
		}

		/// <summary>
		/// Applies a pending update if there is one and always returns null, so callers can write x
		/// = Commit(x) to apply and clear in one step.
		/// </summary>
		public static DictUpdate Commit(DictUpdate update) {
			if (update!=null) update.mDict[update.mEntry]=update.mAtom;
			return null;
		}

		private Atoms.DictAtom mDict;
		private string mEntry;
		private Atoms.Atom mAtom;
	}
}
