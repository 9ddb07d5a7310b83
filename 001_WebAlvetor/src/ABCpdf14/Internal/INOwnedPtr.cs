/*
 * Extends a nullable handle with an explicit Delete for owned targets.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	interface INOwnedPtr: INPtr {

		void Delete();

	}

}
