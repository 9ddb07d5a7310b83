using System;
using System.Security.Cryptography.X509Certificates;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// 3D Animation Style Element
	/// </summary>
	public class D3DAnimationStyleElement : Element {
public D3DAnimationStyleElement() { }

		#region Construction

		/// <summary>
		/// Recommended signature for Factory use.
		/// </summary>
		/// <param name="atom">Element atom.</param>
		/// <param name="host">IndirectObject owning the element.</param>
		public D3DAnimationStyleElement(Atom atom, IndirectObject host) : this() {
			// Assign refuses atoms that are not dictionaries, so this constructor throws for them.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructs a new element root object for this element within the same pdf file.
		/// </summary>
		/// <param name="obj">IndirectObject that should root this element.</param>
		public D3DAnimationStyleElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element prototype based on <c>relation</c>. If possible this will be within the same pdf file (otherwise it will be in a new doc).
		/// </summary>
		/// <param name="relation">The element to query as a model for this one. This need not be the same type, but the it must be a sub-type of your <c>T</c> (to avoid exceptions on read back).</param>
		/// <param name="options">Indicates whether a direct or indirect object should be returned. By default direct objects are returned.</param>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither test, so Indirect keeps its prior value.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only relation.Host is used; the new element is empty and shares relation's document.
			Create(relation.Host);
		}

		#endregion

		#region Adoption

		/// <summary>
		/// Adopts the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to adopt</param>
		/// <param name="host">The host object to use.</param>
		/// <returns>True if the assignment was successull, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first so that Atom is set before the dictionary test.
			if (!base.Assign(atom, host))
				return (false);
			if (!(Atom is DictAtom))
				return (false);
			return (true);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override object Clone() {
			// The copy keeps this element's direct or indirect state.
			return (Element.Clone<D3DAnimationStyleElement>(this, Indirect));
		}

		#endregion

		#region Versioning

		/// <summary>
		/// Returns the minimum valid PDF version where <c>entry</c> is legal.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The minimum entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version fixed by the base class wins; only names it reports as Any are decided
			// below.
			PDFVersion rslt = base.GetEntryVersion(entry);
			if (rslt != PDFVersion.Any)
				return (rslt);
    // Plain comparisons are used here, with no switch: a null or unlisted entry falls through all
    // four and yields Any.
    if (entry == am.bkj(1512978064)) { // Type
        return PDFVersion.PDF10;
    }
    if (entry == am.bkj(1512964490)) { // Subtype
        return PDFVersion.PDF10;
    }
    if (entry == am.bkj(1512994430)) { // PC
        return PDFVersion.PDF10;
    }
    if (entry == am.bkj(1512998731)) { // TM
        return PDFVersion.PDF10;
    }
			return PDFVersion.Any;
		}

		#endregion

		#region Validation

		/// <summary>
		/// Determines if an element is valid and returns an indication of any issues via the supplied validation object.
		/// </summary>
		/// <param name="validation">The validation object to use.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064)); // Type
				{
					string value = EntryType;
					if (value != am.bkj(1512998720) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				// Subtype is optional; a null value is accepted and no missing entry is reported.
				validation.Start(am.bkj(1512964490)); // Subtype
				{
					string value = EntrySubtype;
					if (value != am.bkj(1512991603) && value != am.bkj(1512998699) && value != am.bkj(1512998692) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512994430)); // PC
				{ var rit = EntryPC; } // int optional int
				// TM must be strictly positive. A TM of 0 or -1.5 is reported. For a missing TM
				// the lifted comparison with null is false, so nothing is reported.
				validation.Start(am.bkj(1512998731)); // TM
				{ var rrt = EntryTM; if (rrt <=0)
				validation.ReportIncorrectEntryValue(rrt.ToString()); } // double optional double
			} catch (Exception excep) {
				validation.ReportException(this, excep);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// Gets or sets an <see cref="String"/> representing the style type.
		/// </summary>
		#region Type (Atom name)
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064)); // Type
			}
			set {
				SetName(am.bkj(1512978064), value); // Type
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets an <see cref="String"/> representing the style subtype.
		/// </summary>
		#region Subtype (Atom name)
		public string EntrySubtype {
			get {
				return GetName(am.bkj(1512964490)); // Subtype
			}
			set {
				SetName(am.bkj(1512964490), value); // Subtype
			}
		}
		#endregion
		#region PC (Atom int)
		public int? EntryPC {
			get {
				return GetNum(am.bkj(1512994430)); // PC
			}
			set {
				SetNum(am.bkj(1512994430), value); // PC
			}
		}
		#endregion
		#region TM (Atom real)
		/// <summary>
		/// A null value means the key is absent; assigning null goes through SetReal with that
		/// null.
		/// </summary>
		public double? EntryTM {
			get {
				return (GetReal(am.bkj(1512998731))); // TM
			}
			set {
				SetReal(am.bkj(1512998731), value); // TM
			}
		}
		#endregion

		#endregion

		#region Cache

		/// <summary>
		/// Flushes any locally cached values of element entries.
		/// </summary>
		public override void ClearCache() {
			// This class keeps no cached wrappers of its own, so only the base cache needs
			// flushing.
			base.ClearCache();
		}

		#endregion
	}
}
