/*
 * Handle contract whose only member reports whether it is null.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	interface INPtr {

		bool IsNull { get; }

	}

}
