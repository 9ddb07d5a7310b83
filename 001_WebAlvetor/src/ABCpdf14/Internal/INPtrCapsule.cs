namespace WebAlvetor.ABCpdf14.Internal {

	/// <summary>
	/// A managed object that wraps a native pointer and hands it out through NPtr.
	/// </summary>
	interface INPtrCapsule<T> {

		T NPtr { get; }

	}

	/// <summary>
	/// Builds managed wrappers around native fonts handed back by the native side.
	/// </summary>
	interface INPtrCapsuleFactory<T, TPtr> {

		T New(NFont.XConstruct construct);

	}

}
