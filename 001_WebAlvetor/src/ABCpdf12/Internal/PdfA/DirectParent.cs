/*
 * Records where a direct atom sits inside its parent: a dictionary with the entry key, or an array
 * with the element index. The other member is left as null or 0.
 */
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct DirectParent
	{
		public readonly Atom Atom;
		public readonly string Entry;
		public readonly int Index;
		public DirectParent(DictAtom atom, string entry)
			: this(atom, entry, true)
		{ }
		public DirectParent(DictAtom atom, string entry, bool withEntry)
		{
			Atom = atom;
			Entry = entry;
			Index = 0;
		}
		public DirectParent(ArrayAtom atom, int index)
		{
			Atom = atom;
			Entry = null;
			Index = index;
		}
	}
}
