/*
 * Builds a string-keyed tree over values of type T, taking the given node as its Root.
 */
namespace WebAlvetor.ABCpdf11.Elements {

	public class NameTree< T > : NameOrNumberTree< string, T > where T : Element, new() {

		// -----------------------------------------------------------------------------------
		public NameTree( NameTreeNodeElement< T > root ) {
			Root = root;
		}

	}

}
