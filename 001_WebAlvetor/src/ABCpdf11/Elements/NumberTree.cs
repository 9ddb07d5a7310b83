namespace WebAlvetor.ABCpdf11.Elements
{
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Class of data referenced by NumberTree.
    /// </summary>
    public class NumberTree<T> : NameOrNumberTree<int, T> where T : Element, new()
    {
        /// <summary>
        /// Create a NumberTree from a node.
        /// </summary>
        /// <param name="root">Node containing NumberTree.</param>
        public NumberTree(NumberTreeNodeElement<T> root)
        {
            // The tree is defined by its root node; entries are reached through the shared name or
            // number tree logic of the base class.
            this.Root = root;
        }
    }
}
