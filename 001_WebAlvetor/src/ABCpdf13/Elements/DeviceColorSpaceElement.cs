using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// A device colour space may be written either as a bare name or as an array, and both forms
	/// are accepted.
	/// </summary>
	public class DeviceColorSpaceElement : ColorSpaceElement {
	        public DeviceColorSpaceElement()
	            : base() {
	        }
	        public DeviceColorSpaceElement(Atom atom, IndirectObject host)
	            : this() {
	            if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
	        }
	        public DeviceColorSpaceElement(IndirectObject obj)
	            : this() {
	            if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
	        }
	        public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
	            : this() {
	            if (options == CreationOptions.Indirect) {
	                Indirect = true;
	            }
	            if (options == CreationOptions.Direct) {
	                Indirect = false;
	            }
	            Create(relation.Host);
	        }

	
		/// <summary>
		/// Sets the atom and host for this DeviceColorSpace.
		/// </summary>
		/// <param name="atom">DeviceColorSpace atom.</param>
		/// <param name="host">The document the atom is attached to.</param>
		/// <returns>True if the DeviceColorSpace was successfully created, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Any other atom kind makes Assign fail, and the atom-taking constructors then throw
			// ArgumentException.
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
	}
}
