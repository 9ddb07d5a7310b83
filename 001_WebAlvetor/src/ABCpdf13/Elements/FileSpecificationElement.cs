/*
 * Wraps a file specification and accepts either a dictionary atom or a string atom to back it.
 * Construction either binds to an existing atom or object, or creates a new object, indirect by
 * default, in a related element's host.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

#nullable disable
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CS1591
#pragma warning disable CS0109  

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FileSpecificationElement : Element
	{
		/// <include file='elements.xml' path='doc/member[@name="FileSpecificationElementCtor1"]/*' />
		/// 
		public FileSpecificationElement()
				: base() 
		{
			// The relation constructor can still switch this to a direct object before Create
			// runs.
			Indirect = true;
		}

		/// <include file='elements.xml' path='doc/member[@name="FileSpecificationElementCtor2"]/*' />
		/// 
		public FileSpecificationElement(Atom atom, IndirectObject host)
				: this() 
		{
			if (!Assign(atom, host)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileSpecificationElementCtor3"]/*' />
		/// 
		public FileSpecificationElement(IndirectObject obj)
				: this() 
		{
			if (!Assign(obj)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileSpecificationElementCtor4"]/*' />
		/// 
		public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default)
				: this() 
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementAssign"]/*' />
		/// 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign must succeed first; the && then rejects any atom that is neither a
			// DictAtom nor a StringAtom, which makes the binding constructors throw
			// ArgumentException.
			return base.Assign(atom, host) 
					&& ((Atom is DictAtom) || (Atom is StringAtom));
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementClone"]/*' />
		/// 
		public override Object Clone()
		{
			return Elements.Element.Clone<FileSpecificationElement>(this, Indirect);
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementClearCache"]/*' />
		/// 
		public override void ClearCache()
		{
			// This class caches no entries of its own, so only the base cache needs clearing.
			base.ClearCache();
		}

	}// End of Class: FileSpecificationElement
}// End of Namespace
