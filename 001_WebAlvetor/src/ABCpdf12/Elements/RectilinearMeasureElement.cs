/*
 * Exposes one PDF dictionary of Type Measure and Subtype RL as typed properties, reading and
 * writing entries through the base Element helpers. The array entries are parsed on first read and
 * cached in the protected fields. ClearCache drops that cache so the next read parses again.
 * Validate visits each entry in a fixed order, calls validation.Start with the entry key before
 * its checks, and reports required entries that are absent. It hands each number-format item to
 * that item's own Validate. The validation context is attached to the element and to each array
 * only while that array is being walked, and is cleared in finally blocks.
 */
namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Security.Cryptography;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// Measure dictionary whose X, Y, D, A, T and S entries are arrays of number-format
	/// dictionaries and whose O entry is a plain array of numbers.
	/// </summary>
	public class RectilinearMeasureElement
		: MeasureElement {
		#region Entries
		/// <summary>
		/// horizontal axis
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryX;
		/// <summary>
		/// vertical axis
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryY;
		/// <summary>
		/// distance
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryD;
		/// <summary>
		/// area
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryA;
		/// <summary>
		/// angle
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryT;
		/// <summary>
		/// slope
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryS;
		/// <summary>
		/// origin
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryO;
		#endregion Entries
		public RectilinearMeasureElement()
			: base() {
		}
		/// <summary>
		/// Wraps an existing atom inside host. If Assign rejects it, the constructor throws
		/// ArgumentException and no half-bound element is returned.
		/// </summary>
		public RectilinearMeasureElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) throw new System.ArgumentException(Element.qv.atr);
		}

		public RectilinearMeasureElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) throw new System.ArgumentException(Element.qv.atr);
		}
		
		/// <summary>
		/// Creates a new dictionary in the host of relation. Default leaves Indirect as the base
		/// constructor set it, while Indirect or Direct forces it. A null relation throws when Host
		/// is read.
		/// </summary>
		public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() {
			// Passes the current Indirect flag so the copy is stored the same way, direct or
			// indirect, as this element.
			return Element.Clone<RectilinearMeasureElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds R, X, Y, D and A to the keys the base class already requires. Validate reports
			// only R, X, D and A as missing, so Y is not checked here.
			entries.AddRange(new string[] {
				"R",
				"X",
				"Y",
				"D",
				"A"
			});
		}
		
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// The base class answers first. This switch is reached only for keys the base does not
			// know, and a key outside it stays PDFVersion.None.
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case "Type": // NAME
				case "Subtype": // NAME
				case "R": // STRING (REQUIRED)
				case "X": // ARRAY (REQUIRED)
				case "Y": // ARRAY
				case "D": // ARRAY (REQUIRED)
				case "A": // ARRAY (REQUIRED)
				case "T": // ARRAY
				case "S": // ARRAY
				case "O": // ATOMIC
				case "CYX": // decimal
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				// The early return still runs the finally block, so validation.Finish(this) and
				// the context reset happen even when Start declines the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                // The context is set only after base.Validate has run, and the outer finally
                // clears it again.
                ValidationContext = validation;

				#region "Type"
				validation.Start("Type");
				string F = this.EntryType;
				// An absent Type passes. Only a present value other than Measure is reported, and
				// the same holds for Subtype with RL.
				if (F != "Measure"
				    && F != null)
					validation.ReportIncorrectEntryValue(F);
				#endregion "Type"
				#region "Subtype"
				validation.Start("Subtype");
				string S = EntrySubtype;
				if (S != "RL"
				    && S != null)
					validation.ReportIncorrectEntryValue(S);
				#endregion "Subtype"
				#region "R"
				validation.Start("R");
				string R = EntryR;
				// R is read as a string, and only its absence is reported.
				if (R == null) validation.ReportMissingRequiredEntry();
				#endregion "R"
				#region "X"
				validation.Start("X");
				ArrayElement<NumberFormatElement> X = EntryX;
				if (X == null) validation.ReportMissingRequiredEntry();
				if (X != null) {
					int XCount = X.Count;
					try {
						// mEntryX is safe to use here because reading EntryX just above filled it
						// with the same object that X refers to.
						mEntryX.ValidationContext = this.ValidationContext;
						for (int i = 0; i < XCount; i++) {
							NumberFormatElement atomX = X[i];
							if (atomX != null) atomX.Validate(validation);
						}
					} finally {
						mEntryX.ValidationContext = null;
					}
				}
				#endregion "X"
				#region "Y"
				validation.Start("Y");
				ArrayElement<NumberFormatElement> Y = EntryY;
				// Y, T and S are optional: a missing array is silent, and a present one has its
				// items validated like X.
				if (Y != null) {
					int YCount = Y.Count;
					try {
						mEntryY.ValidationContext = this.ValidationContext;
						for (int i = 0; i < YCount; i++) {
							NumberFormatElement atomY = Y[i];
							if (atomY != null) atomY.Validate(validation);
						}
					} finally {
						mEntryY.ValidationContext = null;
					}
				}
				#endregion "Y"
				#region "D"
				validation.Start("D");
				ArrayElement<NumberFormatElement> D = EntryD;
				if (D == null) validation.ReportMissingRequiredEntry();
				if (D != null) {
					int DCount = D.Count;
					try {
						mEntryD.ValidationContext = this.ValidationContext;
						for (int i = 0; i < DCount; i++) {
							NumberFormatElement atomD = D[i];
							if (atomD != null) atomD.Validate(validation);
						}
					} finally {
						mEntryD.ValidationContext = null;
					}
				}
				#endregion "D"
				#region "A"
				validation.Start("A");
				ArrayElement<NumberFormatElement> A = EntryA;
				if (A == null) validation.ReportMissingRequiredEntry();
				if (A != null) {
					int ACount = A.Count;
					try {
						mEntryA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < ACount; i++) {
							NumberFormatElement atomA = A[i];
							if (atomA != null) atomA.Validate(validation);
						}
					} finally {
						mEntryA.ValidationContext = null;
					}
				}
				#endregion "A"
				#region "T"
				validation.Start("T");
				ArrayElement<NumberFormatElement> T = EntryT;
				if (T != null) {
					int TCount = T.Count;
					try {
						mEntryT.ValidationContext = this.ValidationContext;
						for (int i = 0; i < TCount; i++) {
							NumberFormatElement atomT = T[i];
							if (atomT != null) atomT.Validate(validation);
						}
					} finally {
						mEntryT.ValidationContext = null;
					}
				}
				#endregion "T"
				#region "S"
				validation.Start("S");
				ArrayElement<NumberFormatElement> Slope = EntryS;
				if (Slope != null) {
					int SCount = Slope.Count;
					try {
						mEntryS.ValidationContext = this.ValidationContext;
						for (int i = 0; i < SCount; i++) {
							NumberFormatElement atomS = Slope[i];
							if (atomS != null) atomS.Validate(validation);
						}
					} finally {
						mEntryS.ValidationContext = null;
					}
				}
				#endregion "S"
				#region "O"
				validation.Start("O");
				IList<double> O = EntryO;
				if (O != null) {
					int OCount = O.Count;
					// The origin must hold exactly two numbers. For example, [0 0 5] is reported
					// as 2 expected and 3 found, and its values are then still read.
					if (OCount != 2) validation.ReportIncorrectNumberOfEntries(2, OCount);
					try {
						mEntryO.ValidationContext = this.ValidationContext;
						for (int i = 0; i < OCount; i++) {
							double valueO = O[i];
							//number... no validation
						}
					} finally {
						mEntryO.ValidationContext = null;
					}
				}
				#endregion "O"
				#region "CYX"
				validation.Start("CYX");
				// CYX is read but applies no check, so an absent or any numeric value passes.
				double? NYX = EntryCYX;
				//number... no validation
				#endregion "CYX"
			} catch (Exception X) {
				// Any exception raised while checking is recorded against this element and not
				// rethrown. Entries after the failing one are then not validated.
				validation.ReportException(this, X);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region EntryR
		public string EntryR {
			get { return this.GetString("R"); }
			set { this.SetString("R", value); }
		}
		#endregion EntryR
		#region EntryX
		public ArrayElement<NumberFormatElement> EntryX {
			get {
				// The array is read once. Later reads return the cached instance until ClearCache
				// or the setter replaces it.
				if (mEntryX == null) mEntryX = this.GetArrayElement<NumberFormatElement>("X", false, false, false, null);
				return mEntryX;
			}
			// The setter stores whatever SetArrayElement returns, so the cache follows the
			// dictionary's new X entry.
			set { mEntryX = this.SetArrayElement<NumberFormatElement>("X", false, false, false, null, value); }
		}
		#endregion EntryX
		#region EntryY
		public ArrayElement<NumberFormatElement> EntryY {
			get {
				if (mEntryY == null) mEntryY = this.GetArrayElement<NumberFormatElement>("Y", false, false, false, null);
				return mEntryY;
			}
			set { mEntryY = this.SetArrayElement<NumberFormatElement>("Y", false, false, false, null, value); }
		}
		#endregion EntryY
		#region EntryD
		public ArrayElement<NumberFormatElement> EntryD {
			get {
				if (mEntryD == null) mEntryD = this.GetArrayElement<NumberFormatElement>("D", false, false, false, null);
				return mEntryD;
			}
			set { mEntryD = this.SetArrayElement<NumberFormatElement>("D", false, false, false, null, value); }
		}
		#endregion EntryD
		#region EntryA
		public ArrayElement<NumberFormatElement> EntryA {
			get {
				if (mEntryA == null) mEntryA = this.GetArrayElement<NumberFormatElement>("A", false, false, false, null);
				return mEntryA;
			}
			set { mEntryA = this.SetArrayElement<NumberFormatElement>("A", false, false, false, null, value); }
		}
		#endregion EntryA
		#region EntryT
		public ArrayElement<NumberFormatElement> EntryT {
			get {
				if (mEntryT == null) mEntryT = this.GetArrayElement<NumberFormatElement>("T", false, false, false, null);
				return mEntryT;
			}
			set { mEntryT = this.SetArrayElement<NumberFormatElement>("T", false, false, false, null, value); }
		}
		#endregion EntryT
		#region EntryS
		public ArrayElement<NumberFormatElement> EntryS {
			get {
				if (mEntryS == null) mEntryS = this.GetArrayElement<NumberFormatElement>("S", false, false, false, null);
				return mEntryS;
			}
			set { mEntryS = this.SetArrayElement<NumberFormatElement>("S", false, false, false, null, value); }
		}
		#endregion EntryS
		#region EntryO
		public IList<double> EntryO {
			get {
				// O is read as an atomic array of numbers, not as number-format elements.
				if (mEntryO == null) mEntryO = this.GetAtomicArrayElement<double>("O", false, AtomicTypes.Numbers);
				return mEntryO;
			}
			set { mEntryO = this.SetAtomicArrayElement<double>("O", AtomicTypes.Numbers, mEntryO, value); }
		}
		#endregion EntryO
		#region EntryCYX
		public double? EntryCYX {
			// R and CYX are scalars read straight from the dictionary on every access, so they
			// have no cache field.
			get { return this.GetReal("CYX"); }
			set { this.SetReal("CYX", value); }
		}
		#endregion EntryCYX
		/// <summary>
		/// Drops every cached array so the next getter call parses the dictionary again, for
		/// example after the underlying atoms change.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryX = null;
			this.mEntryY = null;
			this.mEntryD = null;
			this.mEntryA = null;
			this.mEntryT = null;
			this.mEntryS = null;
			this.mEntryO = null;
		}
	} //class
} //nms
