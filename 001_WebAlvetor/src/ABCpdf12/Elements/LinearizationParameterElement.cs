/*
 * Wraps the linearization parameter dictionary, giving typed access to its entries, and Validate
 * checks that Linearized, L, H, O, E, N and T are present. Only the H array is cached in a field;
 * the other entries are read and written directly on each access, and ClearCache resets just that
 * one field. Assign accepts only dictionary atoms, so the Atom and IndirectObject constructors
 * throw for anything else.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class LinearizationParameterElement : Element {
		#region Helpers
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH = null;
		#endregion

		/// <summary>
		/// Unlike the line annotation, Indirect is left at the base-class default here.
		/// </summary>
		public LinearizationParameterElement() : base() {
		}

		public LinearizationParameterElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Strings.objectNotCorrectType);
		}

		public LinearizationParameterElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Resources.Strings.objectNotCorrectType);
		}

		/// <summary>
		/// Default keeps the base-class Indirect setting; Indirect and Direct force it before
		/// Create builds the dictionary in relation's host.
		/// </summary>
		public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

			if (options == CreationOptions.Indirect)
				this.Indirect = true;

			if (options == CreationOptions.Direct)
				this.Indirect = false;

			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold: the base must accept the atom and the bound atom must be
			// a dictionary.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<LinearizationParameterElement>(this, this.Indirect);
		}

		/// <summary>
		/// Seven entries are required; P stays optional and appears only in GetEntryVersion and
		/// Validate.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
	SN.Linearized,
	SN.L,
	SN.H,
	SN.O,
	SN.E,
	SN.N,
	SN.T,
});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;

			// Every entry this class defines maps to PDF 1.2; names not listed return None.
			switch (entry) {
				case SN.Linearized:
					result = PDFVersion.PDF12;
					break;
				case SN.L:
					result = PDFVersion.PDF12;
					break;
				case SN.H:
					result = PDFVersion.PDF12;
					break;
				case SN.O:
					result = PDFVersion.PDF12;
					break;
				case SN.E:
					result = PDFVersion.PDF12;
					break;
				case SN.N:
					result = PDFVersion.PDF12;
					break;
				case SN.T:
					result = PDFVersion.PDF12;
					break;
				case SN.P:
					result = PDFVersion.PDF12;
					break;
			}

			return result;
		}

		public override void Validate(Validation validation) {
			try {
				// An early return still reaches the finally block, so Finish is paired with Start.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// Required
				validation.Start(SN.Linearized);
				if (this.EntryLinearized == null)
					validation.ReportMissingRequiredEntry();

				// Required
				validation.Start(SN.L);
				if (this.EntryL == null)
					validation.ReportMissingRequiredEntry();

				// Required
				validation.Start(SN.H);
				// H is checked for presence only; its length and items are not constrained, and
				// its items are only read under the array's validation context.
				IList<int> entryH = this.EntryH;
				if (entryH == null)
					validation.ReportMissingRequiredEntry();

				// If present...
				if (entryH != null) {
					int length = entryH.Count;
					try {
						mEntryH.ValidationContext = ValidationContext;
						for (int i = 0; i < length; ++i) {
							int item = entryH[i];
						}
					} finally {
						mEntryH.ValidationContext = null;
					}
				}

				// Required
				validation.Start(SN.O);
				if (this.EntryO == null)
					validation.ReportMissingRequiredEntry();

				// Required
				validation.Start(SN.E);
				if (this.EntryE == null)
					validation.ReportMissingRequiredEntry();

				// Required
				validation.Start(SN.N);
				if (this.EntryN == null)
					validation.ReportMissingRequiredEntry();

				// Required
				validation.Start(SN.T);
				if (this.EntryT == null)
					validation.ReportMissingRequiredEntry();

				// If present...
				validation.Start(SN.P);
				// P is only read; no value of it is reported.
				int? entryP = this.EntryP;

			} catch (Exception exception) {
				// Any exception is reported against this element and ends the remaining checks.
				validation.ReportException(this, exception);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Linearized
		/// <summary>
		/// Linearized is read as a real, while the other scalar entries are integers.
		/// </summary>
		public double? EntryLinearized {
			get {
				return GetReal(SN.Linearized);
			}
			set {
				SetReal(SN.Linearized, value);
			}
		}
		#endregion
		#region L
		public int? EntryL {
			get {
				return GetNum(SN.L);
			}
			set {
				SetNum(SN.L, value);
			}
		}
		#endregion
		#region H
		public IList<int> EntryH {
			get {
				// A null result is not stored, so an absent H is looked up again on every get.
				if (mEntryH == null) {
					mEntryH = GetAtomicArrayElement<int>(SN.H, false, AtomicTypes.Numbers);
				}
				return mEntryH;
			}
			set {
				mEntryH = SetAtomicArrayElement<int>(SN.H, AtomicTypes.Numbers, mEntryH, value);
			}
		}
		#endregion
		#region O
		public int? EntryO {
			get {
				return GetNum(SN.O);
			}
			set {
				SetNum(SN.O, value);
			}
		}
		#endregion
		#region E
		public int? EntryE {
			get {
				return GetNum(SN.E);
			}
			set {
				SetNum(SN.E, value);
			}
		}
		#endregion
		#region N
		public int? EntryN {
			get {
				return GetNum(SN.N);
			}
			set {
				SetNum(SN.N, value);
			}
		}
		#endregion
		#region T
		public int? EntryT {
			get {
				return GetNum(SN.T);
			}
			set {
				SetNum(SN.T, value);
			}
		}
		#endregion
		#region P
		public int? EntryP {
			get {
				return GetNum(SN.P);
			}
			set {
				SetNum(SN.P, value);
			}
		}
		#endregion

		public override void ClearCache() {
			base.ClearCache();

			// H is the only cached wrapper, so it is the only field reset here.
			mEntryH = null;
		}
	}
}
