using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>A class representing Matrix objects</summary>
	public class MatrixElement : Element {
		/// <summary>Cached value for Elements</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements;
		/// <summary>Initializes an empty object</summary>
		public MatrixElement() {}
		/// <summary>Initializes an object with an Atom and Host</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		public MatrixElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Initializes an object from an existing IndirectObject</summary>
		/// <param name="obj">IndirectObject object.</param>
		public MatrixElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Initializes an object with another Element</summary>
		/// <param name="relation">Element that provides the required host.</param>
		/// <param name="options">CreationOptions object.</param>
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>Create a new Atom and IndirectObject</summary>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		protected override void Create(IndirectObject host) {
			// Create builds an array rather than a dictionary, matching the ArrayAtom test in
			// Assign.
			this.Assign(new ArrayAtom(), host);
		}
		/// <summary>Assign an Atom and an IndirectObject</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		/// <returns>True or False depending on sucess</returns>
		/// <since>8.3</since>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assign succeeds only for array atoms, so a dictionary cannot be assigned as a
			// matrix.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		/// <summary>Specify if the object is valid</summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation) {
			try {
				{
				if (!validation.Start(this)) {
					return;
				};
				base.Validate (validation);
				this.ValidationContext = validation;
				// A matrix must hold exactly six numbers, for example the identity [1 0 0 1 0 0].
				// Five or seven entries are reported with both the expected and actual counts.
				validation.Start(am.bkj(1512977176));
				{
					System.Collections.Generic.IList<double> oo = this.Elements;
					if (oo == null) {
						validation.ReportMissingRequiredEntry();
					} else if (oo.Count != 6) {
						validation.ReportIncorrectNumberOfEntries(6, oo.Count);
					}
				}
				}
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}
		/// <summary>Get or set the elements of this element</summary>
		public System.Collections.Generic.IList<double> Elements {
			get {
				if (this.mElements == null) {
					// The wrapper works over this element's own array atom, and AtomicTypes
					// restricts its members to numbers.
					this.mElements = new AtomicArrayElement<double>(Atom, Host);
					if (this.mElements != null) {
						this.mElements.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return this.mElements;
			}
			set {
				// Reading Elements first forces the wrapper to be created. The array is then
				// refilled in place, so the atom itself is kept.
				if (this.mElements == null) {
					var elements = this.Elements;
				}
				if (this.mElements == null) {
					return;
				}
				this.mElements.Clear();
				// A null value leaves the matrix empty, which Validate then reports as the wrong
				// number of entries.
				if (value != null) {
					foreach (double oo in value) {
						this.mElements.Add(oo);
					}
				}
			}
		}
	}
}
