/*
 * Number tree keyed by Int32 whose root is the supplied node.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	public class NumberTree<T> : NameOrNumberTree<Int32, T> where T : Element, new()
	{
		public NumberTree(NumberTreeNodeElement<T> root)
		{
			Root = root;
		}
	}
}
