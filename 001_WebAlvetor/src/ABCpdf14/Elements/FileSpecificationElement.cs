using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Represents a File Specification. Normal File Specifications are dictionary objects, 
	/// but may also be File Specification Strings</summary>
	/// <remarks>
	/// A file specification may take the form of a simple string or a dictionary. 
	/// Some dictionaries refer to both embedded files and alternative files 
	/// without embedded file streams. See “Embedded File Streams.” 
	/// </remarks>
	/// <seealso cref="Atom"/>
	public class FileSpecificationElement : Element {
		/// <summary>Create a FileSpecificationElement</summary>
		public FileSpecificationElement() { Indirect = true;}
		
		/// <summary>Create a <see cref="FileSpecificationElement" /> from an <see cref="Atom" /></summary>
		/// <param name="atom">Atom to reference.</param>
		/// <param name="host">IndiretObject which contains the Atom.</param>
		public FileSpecificationElement(Atom atom, IndirectObject host)
			: this() {
				// Also fails when the atom is neither a dictionary nor a string, because Assign
				// below requires one of those.
				if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create a <see cref="FileSpecificationElement" /> from an <see cref="IndirectObject" />.</summary>
		/// <param name="obj">IndirectObject to reference.</param>
		public FileSpecificationElement(IndirectObject obj)
			: this() {
				// An object that cannot be assigned is rejected here rather than producing an
				// empty view.
				if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create a FileSpecificationElement that is a relation of relation.</summary>
		/// <param name="relation">Element to create a relation for.</param>
		/// <param name="options">How the objects should be created.</param>
		public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// With Default the element stays indirect, as set by the parameterless
				// constructor.
				if (options == CreationOptions.Indirect) Indirect = true;
				if (options == CreationOptions.Direct) Indirect = false;
				Create(relation.Host);
		}

		/// <summary>Assign this element to given atom</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A file specification may be a dictionary or a plain string, so both atom kinds are
			// accepted; any other kind fails even if the base accepts it.
			return base.Assign(atom, host) && (Atom is DictAtom || Atom is StringAtom);
		}

        /// <summary>
        /// Make a clone of this element.
        /// </summary>
        public override Object Clone() { return Clone<FileSpecificationElement>(this, Indirect);}

		/// <summary>Clear all cached data</summary>
        public override void ClearCache() {
            // No entries are cached here, so only the base cache needs clearing.
            base.ClearCache();
		}
	}
}
