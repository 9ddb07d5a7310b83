using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Represents MK (Appearance characteristics) dictionary.
	/// </summary>
	/// <remarks>
	/// This dictionary may hold a R (Rotation) value, the BC (Border color) and BG (Background color) arrays, 
	/// captions, icons and icon fit settings. It is optionally used by a widget annotation to describe 
	/// the appearance of its background and border.
	/// </remarks>
	public class AppearanceCharacteristicsElement : Element {
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AppearanceCharacteristicsElement"/> instance.
		/// </summary>
		public AppearanceCharacteristicsElement() : base() {
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceCharacteristicsElement"/> instance from an existing atom.
		/// </summary>
		/// <param name="atom">An atom to assign to this element.</param>
		/// <param name="host">The host object (<see cref="IndirectObject"/> or <see cref="Doc"/> object).</param>
		public AppearanceCharacteristicsElement(Atom atom, IndirectObject host) : this() {
			// Assign rejects any atom that is not a dictionary, so a number, array or string atom
			// ends up here as an exception rather than as an empty element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(Tx.Get("Cannot create {0} instance from the provided {2} object.", "AppearanceCharacteristicsElement", "atom"));
			}
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceCharacteristicsElement"/> instance from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to assign.</param>
		public AppearanceCharacteristicsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Tx.Get("Cannot create {0} instance from the provided {1} object.", "AppearanceCharacteristicsElement", "IndirectObject"));
			}
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceCharacteristicsElement"/> instance.
		/// </summary>
		/// <param name="relation">An element which belongs to the target document.</param>
		/// <param name="options">Creation options.</param>
		public AppearanceCharacteristicsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// The Indirect flag is changed only for an explicit Indirect or Direct option; with
			// Default it keeps the value the base constructor gave it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			// Create must come after Indirect is set, since it builds the element in the host of
			// the relation with that setting already in place.
			Create(relation.Host);
		} // AppearanceCharacteristicsElement

		/// <summary>
		/// Assigns a new value to this instance.
		/// </summary>
		/// <param name="atom">An atom to assign to this element.</param>
		/// <param name="host">The host object (<see cref="IndirectObject"/> or <see cref="Doc"/> object).</param>
		/// <returns><c>true</c> if the value has been successfully assigned, <c>false</c> otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			if (!base.Assign(atom, host)) {
				return false;
			}

			// The base assignment has already succeeded at this point, yet the result is still
			// false unless the atom is a dictionary, because MK is only defined as a dictionary.
			if (Atom is DictAtom) {
				return true;
			} else {
				return false;
			}
		} // Assign

		/// <summary>
		/// Creates a copy of the element.
		/// </summary>
		/// <returns>The copy of the element.</returns>
		public override object Clone() {
			return Element.Clone<AppearanceCharacteristicsElement>(this, Indirect);
		} // Clone

		/// <summary>
		/// Returns the PDF specification version for the specified entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDF specification version if the entry or <see cref="PDFVersion.None"/> if not.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class takes precedence; the entries of this dictionary
			// are only consulted when the base returns None.
			PDFVersion version = base.GetEntryVersion(entry);

			if (version != PDFVersion.None) {
				return version;
			}

			// Every MK entry dates from PDF 1.0, so any name not listed here gives None and is
			// treated as unknown to this dictionary.
			switch (entry) {
				case "R": return PDFVersion.PDF10;
				case "BC": return PDFVersion.PDF10;
				case "BG": return PDFVersion.PDF10;
				case "CA": return PDFVersion.PDF10;
				case "RC": return PDFVersion.PDF10;
				case "AC": return PDFVersion.PDF10;
				case "I": return PDFVersion.PDF10;
				case "RI": return PDFVersion.PDF10;
				case "IX": return PDFVersion.PDF10;
				case "IF": return PDFVersion.PDF10;
				case "TP": return PDFVersion.PDF10;
			}

			return PDFVersion.None;
		} // GetEntryVersion

		#endregion

		#region Validation

		/// <summary>
		/// Validates the element as per ISO 32000 and ISO 24517.
		/// </summary>
		/// <param name="validation">An object representing the validation process.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);
				// ValidationContext is set after base.Validate, so the base checks run without it;
				// the finally block clears it again even when an exception is thrown.
				ValidationContext = validation;

				validation.Start("R");
				// R and TP are read only so that a malformed value surfaces through the getter
				// during validation; no range check, such as a multiple of 90 for R, is made here.
				int? entryR = EntryR;

				validation.Start("BC");
				IList<double> entryBC = EntryBC;
				if (entryBC != null) {
					int count = entryBC.Count;
					try {
						// The array element reports through this context only while its values are
						// checked, and the finally block detaches it so no stale context remains.
						mEntryBC.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++) {
							double val = entryBC[i];
							// Each colour component must lie in 0 to 1, and the two bounds are
							// tested separately; for example [0.5, 1.2] reports only 1.2, while an
							// empty array reports nothing.
							if (val < 0) {
								validation.ReportIncorrectEntryValue(val.ToString());
							}
							if (val > 1) {
								validation.ReportIncorrectEntryValue(val.ToString());
							}
						}
					}
					finally {
						mEntryBC.ValidationContext = null;
					}
				}

				validation.Start("BG");
				IList<double> entryBG = EntryBG;
				if (entryBG != null) {
					int count = entryBG.Count;
					try {
						mEntryBG.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++) {
							double val = entryBG[i];
							if (val < 0) {
								validation.ReportIncorrectEntryValue(val.ToString());
							}
							if (val > 1) {
								validation.ReportIncorrectEntryValue(val.ToString());
							}
						}
					}
					finally {
						mEntryBG.ValidationContext = null;
					}
				}

				validation.Start("CA");
				string entryCA = EntryCA;

				validation.Start("RC");
				string entryRC = EntryRC;

				validation.Start("AC");
				string entryAC = EntryAC;

				validation.Start("I");
				FormXObjectElement entryI = EntryI;
				if (entryI != null) {
					// An icon must be an indirect stream, so a direct object is reported, yet its
					// contents are still validated after that.
					if (entryI.Ref == null) {
						if (ValidationContext != null) {
							ValidationContext.ReportNotIndirectObject();
						}
					}
					entryI.Validate(validation);
				}

				validation.Start("RI");
				FormXObjectElement entryRI = EntryRI;
				if (entryRI != null) {
					if (entryRI.Ref == null) {
						if (ValidationContext != null) {
							ValidationContext.ReportNotIndirectObject();
						}
					}
					entryRI.Validate(validation);
				}

				validation.Start("IX");
				FormXObjectElement entryIX = EntryIX;
				if (entryIX != null) {
					if (entryIX.Ref == null) {
						if (ValidationContext != null) {
							ValidationContext.ReportNotIndirectObject();
						}
					}
					entryIX.Validate(validation);
				}

				validation.Start("IF");
				IconFitElement entryIF = EntryIF;
				if (entryIF != null) {
					entryIF.Validate(validation);
				}
				validation.Start("TP");
				int? entryTP = EntryTP;
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;

				validation.Finish(this);
			}
		} // Validate

		#endregion

		#region Entry access

		/// <summary>
		/// Gets and sets the value of the <c>R</c> entry.
		/// </summary>
		/// <remarks>
		/// The number of degrees by which the widget is rotated counterclockwise relative to 
		/// the page. It shall be a multiple of 90. 
		/// </remarks>
		public int? EntryR {
			get {
				return GetNum("R");
			}
			set {
				SetNum("R", value);
			}
		} // EntryR

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;

		/// <summary>
		/// Gets and sets the value of the <c>BC</c> entry.
		/// </summary>
		/// <remarks>
		/// An array of numbers in the range 0.0 to 1.0 representing the colour of the widget 
		/// annotation's border. Each element of the array specifies a colour component.
		/// </remarks>
		public IList<double> EntryBC {
			get {
				// The wrapper is built once and cached; ClearCache must reset it whenever the
				// underlying dictionary is replaced.
				if (mEntryBC == null) {
					mEntryBC = GetAtomicArrayElement<double>("BC", false, AtomicTypes.Numbers);
				}
				return mEntryBC;
			}
			set {
				// The setter returns the element to cache, which keeps later reads consistent with
				// what was written.
				mEntryBC = SetAtomicArrayElement<double>("BC", AtomicTypes.Numbers, mEntryBC, value);
			}
		} // EntryBC

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBG;

		/// <summary>
		/// Gets and sets the value of the <c>BG</c> entry.
		/// </summary>
		/// <remarks>
		/// An array of numbers in the range 0.0 to 1.0 representing the colour of the widget 
		/// annotation's background. Each element of the array specifies a colour component.
		/// </remarks>
		public IList<double> EntryBG {
			get {
				if (mEntryBG == null) {
					mEntryBG = GetAtomicArrayElement<double>("BG", false, AtomicTypes.Numbers);
				}
				return mEntryBG;
			}
			set {
				mEntryBG = SetAtomicArrayElement<double>("BG", AtomicTypes.Numbers, mEntryBG, value);
			}
		} // EntryBG

		/// <summary>
		/// Gets and sets the value of the <c>CA</c> entry.
		/// </summary>
		/// <remarks>
		/// The annotation's normal caption (which shall be displayed when the annotation is not pressed). 
		/// </remarks>
		public string EntryCA {
			get {
				return GetString("CA");
			}
			set {
				SetString("CA", value);
			}
		} // EntryCA

		/// <summary>
		/// Gets and sets the value of the <c>RC</c> entry.
		/// </summary>
		/// <remarks>
		/// The caption that shall be displayed when the mouse is within the annotation's active area, 
		/// but not when it is pressed. 
		/// </remarks>
		public string EntryRC {
			get {
				return GetString("RC");
			}
			set {
				SetString("RC", value);
			}
		} // EntryRC

		/// <summary>
		/// Gets and sets the value of the <c>AC</c> entry.
		/// </summary>
		/// <remarks>
		/// The caption that shall be displayed when the annotation is pressed. 
		/// </remarks>
		public string EntryAC {
			get {
				return GetString("AC");
			}
			set {
				SetString("AC", value);
			}
		} // EntryAC

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryI;

		/// <summary>
		/// Gets and sets the value of the <c>I</c> entry.
		/// </summary>
		/// <remarks>
		/// A form XObject defining the annotation's normal icon (when it is not hovered over or 
		/// pressed). 
		/// </remarks>
		public FormXObjectElement EntryI {
			get {
				if (mEntryI == null) {
					// The true argument requests an indirect object, which matches the
					// ReportNotIndirectObject check that Validate makes for I, RI and IX.
					mEntryI = GetElement<FormXObjectElement>("I", true, null);
				}
				return mEntryI;
			}
			set {
				mEntryI = SetElement<FormXObjectElement>("I", true, null, value);
			}
		} // EntryI

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRI;

		/// <summary>
		/// Gets and sets the value of the <c>RI</c> entry.
		/// </summary>
		/// <remarks>
		/// A form XObject defining the annotation's rollover icon (when it is hovered over). 
		/// </remarks>
		public FormXObjectElement EntryRI {
			get {
				if (mEntryRI == null) {
					mEntryRI = GetElement<FormXObjectElement>("RI", true, null);
				}
				return mEntryRI;
			}
			set {
				mEntryRI = SetElement<FormXObjectElement>("RI", true, null, value);
			}
		} // EntryRI

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryIX;

		/// <summary>
		/// Gets and sets the value of the <c>IX</c> entry.
		/// </summary>
		/// <remarks>
		/// A form XObject defining the annotation's down icon (when it is pressed). 
		/// </remarks>
		public FormXObjectElement EntryIX {
			get {
				if (mEntryIX == null) {
					mEntryIX = GetElement<FormXObjectElement>("IX", true, null);
				}
				return mEntryIX;
			}
			set {
				mEntryIX = SetElement<FormXObjectElement>("IX", true, null, value);
			}
		} // EntryIX

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF;

		/// <summary>
		/// Gets and sets the value of the <c>IF</c> entry.
		/// </summary>
		/// <remarks>
		/// An icon fit dictionary indicating how to scale or position the annotation's icon within 
		/// its annotation rectangle. 
		/// </remarks>
		public IconFitElement EntryIF {
			get {
				if (mEntryIF == null) {
					// IF is read as a direct dictionary, unlike the icon entries.
					mEntryIF = GetElement<IconFitElement>("IF", false, null);
				}
				return mEntryIF;
			}
			set {
				mEntryIF = SetElement<IconFitElement>("IF", false, null, value);
			}
		} // EntryIF

		/// <summary>
		/// Gets and sets the value of the <c>TP</c> entry.
		/// </summary>
		/// <remarks>
		/// A code specifying how the annotation's caption is placed relative to its icon.
		/// </remarks>
		public int? EntryTP {
			get {
				return GetNum("TP");
			}
			set {
				SetNum("TP", value);
			}
		} // EntryTP

		/// <summary>
		/// Every cached wrapper field must be cleared here; a field left out would keep returning
		/// the old value after the atom changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryBC = null;
			mEntryBG = null;
			mEntryI = null;
			mEntryRI = null;
			mEntryIX = null;
			mEntryIF = null;
		}

		#endregion
	} // AppearanceCharacteristicsElement
} // WebAlvetor.ABCpdf12.Elements
