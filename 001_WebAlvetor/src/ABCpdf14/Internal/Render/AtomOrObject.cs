/*
 * Wraps either an Atom with an id and path, or an IndirectObject whose ID supplies the id. Only
 * the fields for the chosen form are set, and the rest stay null. FullName and its byte form build
 * a key from the id and path once and cache it.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using ABCpdf14.Atoms;
    using ABCpdf14.Objects;

    internal sealed class AtomOrObject
    {
        private Atom _atom;
        private int _id;
        private string _name;
        private IndirectObject _object;
        private string _fullName;
        private byte[] _fullNameBytes;

        public AtomOrObject(Atom atom, int id, string name)
        {
            _atom = atom;
            _id = id;
            _name = name;
        }

        public AtomOrObject(IndirectObject obj)
        {
            _object = obj;
            _id = _object.ID;
        }

        public Atom Atom
        {
            get => _atom;
        }

        public int AtomObjectId
        {
            get => _id;
        }

        public string AtomObjectPath
        {
            get => _name;
        }

        public IndirectObject Object
        {
            get => _object;
        }

        public bool IsNull
        {
            // With no Atom, the null test goes to the wrapped object's Atom; otherwise the Atom
            // itself must be a NullAtom.
            get => _atom is null ? PdfValidator.IsNull(_object.Atom) : _atom is NullAtom;
        }

        public string FullName
        {
            get
            {
                if (_fullName is null)
                {
                    if (_name is null)
                    {
                        // Id 12 with no path gives "12" plus a NUL char; with a path, a CR
                        // separates the id from the path.
                        _fullName = _id.ToString() + (char)0;
                    }
                    else
                    {
                        _fullName = _id.ToString() + (char)13 + _name;
                    }
                }
                return _fullName;
            }
        }

        public byte[] FullNameBytes
        {
            get
            {
                if (_fullNameBytes is null)
                {
                    string fullName = FullName;
                    _fullNameBytes = new byte[fullName.Length];
                    for (int i = 0; i < fullName.Length; i++)
                    {
                        // Each char is cast to byte, keeping its low 8 bits, and the same cached
                        // array is returned on every call.
                        _fullNameBytes[i] = (byte)fullName[i];
                    }
                }
                return _fullNameBytes;
            }
        }
    }
}
