/*
 * Wraps a PDF dictionary holding Type, U, L, LI, H, HI and OS entries, giving typed access to
 * them, reporting the PDF version for each key, and checking the dictionary when validated. The L
 * and H integer arrays and the OS string array are cached in protected fields on first read, and
 * ClearCache discards them. Type, U, LI and HI are read straight from the dictionary each time.
 * Validate checks the keys in order, reporting a wrong Type name, a missing U, and negative
 * numbers in L or H.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Atoms;

	/// <summary>
	/// Represents a software identifier element.
	/// </summary>
	public class SoftwareIdentifierElement : Element {
		#region Construction

		/// <summary>
		/// SoftwareIdentifierElement()
		/// </summary>
		public SoftwareIdentifierElement() { }

		/// <summary>
		/// SoftwareIdentifierElement(atom, host)
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public SoftwareIdentifierElement(Atom atom, IndirectObject host)
			: this() {
			// Assign is the override below, so a non-dictionary atom also throws an
			// ArgumentException here.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// SoftwareIdentifierElement(obj)
		/// </summary>
		/// <param name="obj">indirect object</param>
		public SoftwareIdentifierElement(IndirectObject obj)
			: this() {
			// A false result from binding the indirect object aborts construction with an
			// ArgumentException.
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// SoftwareIdentifierElement()
		/// </summary>
		public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default leaves Indirect untouched. Create reads relation.Host, so relation must not
			// be null.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Assigns an atom to this element.
		/// Ensures the atom has the appropriate type.
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public override Boolean Assign(Atom atom, IndirectObject host) {
			// The type test reads the Atom bound by the base call, and it runs only if that call
			// succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone()
		/// </summary>
		public override object Clone() {
			// Passes the concrete type and the current Indirect flag to the generic clone helper.
			return Clone<SoftwareIdentifierElement>(this, Indirect);
		}

		/// <summary>
		/// GetRequiredEntries(entries)
		/// </summary>
		/// <param name="entries">entries</param>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// U is the only key this type adds to the base list of required entries.
			entries.AddRange(new String[] { am.bkj(1512994349) });
		}

		/// <summary>
		/// GetEntryVersion(entry)
		/// </summary>
		/// <param name="entry">entry</param>
		public override PDFVersion GetEntryVersion(String entry) {
			// The base answer takes priority. All seven local keys map to PDF10, and unmatched
			// keys stay Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// SoftwareIdentifier
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10; // Type
			else if (entry == am.bkj(1512994349)) version = PDFVersion.PDF10; // U
			else if (entry == am.bkj(1512998431)) version = PDFVersion.PDF10; // L
			else if (entry == am.bkj(1513018127)) version = PDFVersion.PDF10; // LI
			else if (entry == am.bkj(1512991810)) version = PDFVersion.PDF10; // H
			else if (entry == am.bkj(1513018116)) version = PDFVersion.PDF10; // HI
			else if (entry == am.bkj(1513019822)) version = PDFVersion.PDF10; // OS

			return version;
		}

		/// <summary>
		/// Validate(validation)
		/// </summary>
		/// <param name="validation">validation</param>
		public override void Validate(Validation validation) {
			try {
				// A return here still runs the finally block, so Finish and the context reset
				// happen on every path.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				var type = EntryType;
				// Type is optional; only a present name other than the single accepted one is
				// reported.
				if (type != am.bkj(1513010147) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkj(1512994349));
				var u = EntryU;
				// U is required, so a null string is reported as a missing entry.
				if (u == null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1512998431));
				var l = EntryL;
				if (l != null) {
					// Every negative integer is reported by its text. For example, L = [3, -1, -4]
					// produces two reports, "-1" and "-4". Reading EntryL filled mEntryL, which
					// holds the context until the finally block clears it.
					int key_l = l.Count;
					try {
						mEntryL.ValidationContext = ValidationContext;
						for (int i = 0; i < key_l; i++) {
							var l_i = l[i];
							if (l_i < 0) validation.ReportIncorrectEntryValue(l_i.ToString());
						}
					} finally { mEntryL.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513018127));
				var li = EntryLI;

				validation.Start(am.bkj(1512991810));
				var h = EntryH;
				if (h != null) {
					int key_h = h.Count;
					try {
						mEntryH.ValidationContext = ValidationContext;
						for (int i = 0; i < key_h; i++) {
							var h_i = h[i];
							// H gets the same check as L: each negative value is reported as its
							// ToString text.
							if (h_i < 0) validation.ReportIncorrectEntryValue(h_i.ToString());
						}
					} finally { mEntryH.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513018116));
				var hi = EntryHI;

				validation.Start(am.bkj(1513019822));
				var os = EntryOS;
				if (os != null) {
					int key_os = os.Count;
					try {
						// The cached OS array holds the context during the walk, and the finally
						// block clears it.
						mEntryOS.ValidationContext = ValidationContext;
						for (int i = 0; i < key_os; i++) {
							var os_i = os[i];
						}
					} finally { mEntryOS.ValidationContext = null; }
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public String EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>
		/// Gets or sets the U entry.
		/// </summary>
		public String EntryU {
			get { return GetString(am.bkj(1512994349)); }
			set { SetString(am.bkj(1512994349), value); }
		}

		/// <summary>
		/// Gets or sets the L entry.
		/// </summary>
		public IList<int> EntryL {
			get {
				// The entry is read as numbers into an int array and cached until ClearCache.
				if (mEntryL == null) mEntryL = GetAtomicArrayElement<int>(am.bkj(1512998431), false, AtomicTypes.Numbers);
				return mEntryL;
			}
			// The helper receives the current cached array together with the new value, and its
			// return value replaces the cache.
			set { mEntryL = SetAtomicArrayElement<int>(am.bkj(1512998431), AtomicTypes.Numbers, mEntryL, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;

		/// <summary>
		/// Gets or sets the LI entry.
		/// </summary>
		public Boolean? EntryLI {
			// Nullable, so the property can carry null as well as true or false.
			get { return GetBool(am.bkj(1513018127)); }
			set { SetBool(am.bkj(1513018127), value); }
		}

		/// <summary>
		/// Gets or sets the H entry.
		/// </summary>
		public IList<int> EntryH {
			get {
				if (mEntryH == null) mEntryH = GetAtomicArrayElement<int>(am.bkj(1512991810), false, AtomicTypes.Numbers);
				return mEntryH;
			}
			set { mEntryH = SetAtomicArrayElement<int>(am.bkj(1512991810), AtomicTypes.Numbers, mEntryH, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;

		/// <summary>
		/// Gets or sets the HI entry.
		/// </summary>
		public Boolean? EntryHI {
			get { return GetBool(am.bkj(1513018116)); }
			set { SetBool(am.bkj(1513018116), value); }
		}

		/// <summary>
		/// Gets or sets the OS entry.
		/// </summary>
		public IList<String> EntryOS {
			get {
				// Same lazy caching as L and H, but with string elements.
				if (mEntryOS == null) mEntryOS = GetAtomicArrayElement<String>(am.bkj(1513019822), false, AtomicTypes.Strings);
				return mEntryOS;
			}
			set { mEntryOS = SetAtomicArrayElement<String>(am.bkj(1513019822), AtomicTypes.Strings, mEntryOS, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryOS;

		/// <summary>
		/// ClearCache()
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only the three cached arrays are reset; the other entries are read directly from the
			// dictionary.
			mEntryL = null;
			mEntryH = null;
			mEntryOS = null;
		}

		#endregion
	}
}
