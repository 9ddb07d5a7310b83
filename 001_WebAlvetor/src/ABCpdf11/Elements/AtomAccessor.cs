/*
 * Uses reflection, including non-public members, to read an IntPtr-valued property from an Atom.
 * GetUniqueID turns that pointer into a long that serves as an identity value for the atom.
 */
using System;
using System.Reflection;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    internal class AtomAccessor
    {
        public AtomAccessor() { }
        static PropertyInfo unwrappedAtomProperty = typeof(Atom).GetProperty(XA.DA[940979782], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        public static IntPtr GetUnwrappedAtom(Atom atom)
        {
            return (IntPtr)unwrappedAtomProperty.GetValue(atom, null);
        }
        public static long GetUniqueID(Atom atom)
        {
            // A null atom gives 0 instead of a reflection call.
            if (atom == null) return 0;
            return GetUnwrappedAtom(atom).ToInt64();
        }
    }
}
