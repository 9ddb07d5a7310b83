using System;

namespace WebAlvetor.ABCpdf14.Util {
	/// <summary>
	/// Messages for the exceptions that elements throw.
	/// </summary>
	internal static class AppMessages {
		/// <summary>
		/// The element of the named type could not be assigned to the atom or object it was given.
		/// </summary>
		internal static string FailedToLoad(string typeName) {
			return "Unable to load " + typeName + " from the given atom or object.";
		}
	}
}
