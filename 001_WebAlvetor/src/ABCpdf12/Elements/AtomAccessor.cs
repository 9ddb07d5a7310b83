/*
 * Reads a pointer-valued property of Atom through reflection, with its PropertyInfo looked up once
 * into a static field, and turns the pointer into a long ID, giving 0 for a null atom.
 */
using System;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	class AtomAccessor
	{
		public AtomAccessor()
		{
		}

		static PropertyInfo myProp = typeof(Atom).GetProperty(Resources.Q(134), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

		public static IntPtr GetUnwrappedAtom(Atom atom)
		{
			return (IntPtr)(myProp.GetValue(atom, null));
		}

		public static long GetUniqueID(Atom atom)
		{
			if (atom == null) return 0;
			return GetUnwrappedAtom(atom).ToInt64();
		}
	}
}
