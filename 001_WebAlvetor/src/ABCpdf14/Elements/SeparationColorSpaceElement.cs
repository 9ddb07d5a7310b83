/*
 * Wraps an array-form color space and reads its parts by position: the name at index 1, an
 * alternate color space at index 2, and a tint transform function at index 3. None of the three is
 * cached, so each property read builds or fetches afresh. Validate requires all three positions:
 * it reports a missing name, and reports and then validates the alternate space and the function.
 * GetEntryVersion reports PDF12 for any key the base class does not handle.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	///<summary>Separation color space.</summary>
	public class SeparationColorSpaceElement : ColorSpaceElement {
		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public SeparationColorSpaceElement()
			: base() {
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public SeparationColorSpaceElement(Atom atom, IndirectObject host)
			: this() {
			// A rejected atom makes the constructor throw instead of leaving an unassigned
			// element.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public SeparationColorSpaceElement(IndirectObject obj)
			: this() {
			// The indirect-object overload throws likewise when assignment fails.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default keeps the Indirect state left by the base constructor; only the two explicit
			// options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The relation's host decides the document; the relation must not be null.
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (2) 

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			// Every key the base class does not resolve, whatever its name, is reported as PDF12.
			return PDFVersion.PDF12;
		}

		/// <summary>Validate an element.</summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation) {
			try {
				// An early return still runs the finally block, so Finish and the context reset
				// happen on every path.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// The entries are read by array index, but each check is still opened with a key
				// so that reports are grouped per entry.
				validation.Start(StringTable.Get(1512998614));
				if (null == EntryName) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(StringTable.Get(1513012001));
				// A missing alternate space is reported, and the null-conditional call below then
				// skips its validation. A present one is validated.
				ColorSpaceElement e_AlternateColorSpace = EntryAlternateColorSpace;
				if (null == e_AlternateColorSpace) {
					validation.ReportMissingRequiredEntry();
				}
				e_AlternateColorSpace?.Validate(validation);
				validation.Start(StringTable.Get(1513011983));
				// The tint transform follows the same rule: it is reported when missing and
				// validated when present.
				FunctionElement e_TintTransform = EntryTintTransform;
				if (null == e_TintTransform) {
					validation.ReportMissingRequiredEntry();
				}
				e_TintTransform?.Validate(validation);
			} catch (Exception e) {
				// Any exception ends the remaining positional checks and is recorded instead of
				// being thrown.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (3) 

		/// <summary>Name entry.</summary>
		public string EntryName {
			// The name sits at array index 1; index 0 is not read by this class.
			get { return GetName(ArrayAtom, 1); }
			set { SetName(ArrayAtom, 1, value); }
		}

		/// <summary>Alternate color space.</summary>
		public ColorSpaceElement EntryAlternateColorSpace {
			// There is no backing field, so each get builds a new element for index 2 through
			// ColorSpaceFactory.
			get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); }
		}

		/// <summary>Tint transform.</summary>
		public FunctionElement EntryTintTransform {
			// Index 3 is resolved through AutodetectFactory and cast to FunctionElement on every
			// read.
			get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); }
			set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); }
		}

		#endregion Public properties 
	}

}
