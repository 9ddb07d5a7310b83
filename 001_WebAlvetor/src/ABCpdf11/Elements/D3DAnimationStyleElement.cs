using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Helpers;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a Animation Style PDF Element.
	/// </summary>
	public class D3DAnimationStyleElement : Element
	{
		#region D3DAnimationStyleElement
		/// <summary>
		/// Create a new Animation Style Element.
		/// </summary>
		/// <remarks>
		/// In the case of D3DAnimationStyleElement(relation), the newly created element will be a child of the relational element.
		/// The CreationOptions.Default option depends on how the D3DAnimationStyleElement was constructed.
		/// We recommend CreationOptions.Indirect for most purposes.
		/// </remarks>
		public D3DAnimationStyleElement() : base() { }

		/// <summary>
		/// Wraps an Atom within a new Animation Style Element.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when "atom" is null or not a dictionary.</exception>
		public D3DAnimationStyleElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException("atom");
		}

		/// <summary>
		/// Wraps an IndirectObject within a new Animation Style Element.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when "obj" is null or not a dictionary.</exception>
		public D3DAnimationStyleElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException("obj");
		}

		/// <summary>
		/// Adds a new Animation Style Element to the related element.
		/// </summary>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Wraps an Atom within an Element.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when "atom" is invalid.</exception>
		/// <returns>"true" if the Element was successfully wrapped, "false" otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment alone is not enough: the wrapped atom must also be a dictionary.
			// This makes the Atom constructor throw for arrays, names and other atoms.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Returns a new Animation Style Element that is an exact copy of this one.
		/// </summary>
		/// <returns>The new cloned Animation Style Element.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAnimationStyleElement>(this, Indirect);
		}
		/// <summary>
		/// Returns which version of the PDF specification that includes a given entry.
		/// </summary>
		/// <returns>The PDF version or PDFVersion.None.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version defined by the base class takes precedence over this table.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "PC": return PDFVersion.PDF10;
				case "TM": return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		/// <summary>
		/// Validates this Animation Style Element.
		/// </summary>
		/// <remarks>The validation result is reported in the Validation object.</remarks>
		/// <exception cref="System.ArgumentException">Thrown when "validation" is null.</exception>
		/// <param name="validation">The Validation object into which the validation result is reported.</param>
		public override void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is cleared in the finally block so later reads outside validation do
				// not report into this run.
				ValidationContext = validation;
				validation.Start("Type");
				// A missing Type is accepted, and only a name other than 3DAnimationStyle is
				// reported.
				switch (EntryType) {
					case /* Required */ "3DAnimationStyle": break;
					default: if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start("Subtype");
				// Subtype may be absent. When present it must be P, L or O, and any other name is
				// reported.
				switch (EntrySubtype) {
					case /* Required */ "P": break;
					case /* Required */ "L": break;
					case /* Required */ "O": break;
					default: if (EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}
				validation.Start("PC");
				{
					var val = EntryPC;
				}
				validation.Start("TM");
				{
					var val = EntryTM;
					// A missing TM is null, so the comparison is false and nothing is reported
					// here even though the entry is described as required. Zero and negative
					// durations are reported.
					if (val <= 0) validation.ReportIncorrectEntryValue(val.ToString());
				}
			} catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Entries
		/// <summary>
		/// Type [Required] The name 3DAnimationStyle
		/// Versions: 1.0
		/// </summary>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Subtype (Optional) Animation style, determined if "Type" is "Model"
		/// Versions: 1.0
		/// </summary>
		public string EntrySubtype {
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// PC (Optional) For palindrome animations, specified the number of times an animation plays before it plays in reverse
		/// Versions: 1.0
		/// </summary>
		public System.Nullable<int> EntryPC {
			get { return GetNum("PC"); }
			set { SetNum("PC", value); }
		}

		/// <summary>
		/// TM [Required] Time duration of one cycle of the animation sequence, in seconds
		/// Versions: 1.0
		/// </summary>
		public System.Nullable<double> EntryTM {
			get { return GetReal("TM"); }
			set { SetReal("TM", value); }
		}
		#endregion

		#region Cleanup
		/// <summary>
		/// Clears any cached element references.
		/// </summary>
		/// <remarks>
		/// Element references are cached to avoid repeated instantiation. This method ensures that changes to the underlying PDF will be recognised.
		/// </remarks>
		public override void ClearCache()
		{
			// This element caches no fields of its own; all four entries are read from the
			// dictionary on every access.
			base.ClearCache();
		}
		#endregion
	}
}
