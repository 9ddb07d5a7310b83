/*
 * Gives typed read and write access to a PDF dictionary whose Type, if present, must be FWParams,
 * mapping each key to a property through the base element's Get and Set helpers. Construction
 * either binds an existing atom or indirect object, failing unless the atom is a dictionary, or
 * creates a new object in a related element's host. The D and TT arrays are cached in fields that
 * ClearCache resets, while scalar entries are read fresh on every access. Validate walks the keys
 * in a fixed order and reports a wrong Type, a missing or wrongly sized D, and negative D values.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

	public class FloatingWindowParametersElement : Element {
		public FloatingWindowParametersElement() : base() {
		}

		/// <summary>
		/// Throws ArgumentException whenever Assign rejects the pair, for instance when the atom is
		/// not a dictionary.
		/// </summary>
		public FloatingWindowParametersElement(Atom atom, IndirectObject? host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am._("DOC_Construction"));
			}
		}

		public FloatingWindowParametersElement(IndirectObject? obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am._("DOC_Construction"));
			}
		}

		/// <summary>
		/// Default keeps the Indirect value left by the base constructor; Indirect and Direct
		/// override it, and both do so before Create runs.
		/// </summary>
		public FloatingWindowParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}

			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			Create(relation.Host);
		}

		#region Implementation

		//<inheritdoc />
		public override bool Assign(Atom? atom, IndirectObject? host) {
			// The dictionary check runs only after the base assignment has succeeded, because the
			// && operator short-circuits.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//<inheritdoc />
		public override object Clone() {
			return Clone<FloatingWindowParametersElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string>? entries) {
			base.GetRequiredEntries(entries);
			// The caller must pass a non-null list; D is the only key this class adds to it.
			entries!.AddRange(new string[] { "D" });
		}

		//<inheritdoc />
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class wins, and only None falls through to this class's
			// own keys.
			PDFVersion r = base.GetEntryVersion(entry);
			if (r != PDFVersion.None) {
				return r;
			}

			// The lookup narrows by length, then by a character, then by a full compare: "RT" has
			// length 2 and starts with 'R', so it matches PDF10, while "RX" stays None. A null
			// entry matches no case and returns the base result.
			switch (entry?.Length) {
			case 1:
				switch (entry[0]) {
				case 'D':
				case 'O':
				case 'P':
				case 'R':
				case 'T':
					r = PDFVersion.PDF10;
					break;
				}
				break;
			case 2:
				switch (entry[0]) {
				case 'R':
					if ("RT" == entry) {
						r = PDFVersion.PDF10;
					}
					break;
				case 'T':
					if ("TT" == entry) {
						r = PDFVersion.PDF10;
					}
					break;
				case 'U':
					if ("UC" == entry) {
						r = PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 4:
				if ("Type" == entry) {
					r = PDFVersion.PDF10;
				}

				break;
			}

			return r;
		}

		//<inheritdoc />
		public override void Validate(Validation validation) {
			try {
				// When Start declines, the method returns early, but the finally block still calls
				// Finish.
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				switch (EntryType) {
				case "FWParams":
				// A missing Type is accepted, and any other name is reported.
				case null:
					break;
				default:
					validation.ReportIncorrectEntryValue(EntryType!);
					break;
				}

				validation.Start("D");
				var entryD = EntryD;
				if (entryD == null) {
					// A missing D is reported, but validation carries on with the remaining keys.
					validation.ReportMissingRequiredEntry();
				}

				if (entryD != null) {
					int i, iCount = entryD.Count;
					// For example, [3] reports 2 expected and 1 found, and its values are still
					// checked below.
					if (iCount != 2) {
						validation.ReportIncorrectNumberOfEntries(2, iCount);
					}

					try {
						// mEntryD is not null here because the EntryD getter caches its result
						// there. The context is detached in finally even if an element read
						// throws.
						mEntryD!.ValidationContext = ValidationContext;
						for (i = 0; i < iCount; i++) {
							int iValue = entryD[i];
							if (iValue < 0) {
								validation.ReportIncorrectEntryValue(iValue.ToString());
							}
						}
					}
					finally {
						mEntryD!.ValidationContext = null;
					}
				}

				validation.Start("RT");
				// These scalar entries are only read, each after its own Start call, and their
				// values are not checked.
				var entryRT = EntryRT;
				validation.Start("P");
				var entryP = EntryP;
				validation.Start("O");
				var entryO = EntryO;
				validation.Start("T");
				var entryT = EntryT;
				validation.Start("UC");
				var entryUC = EntryUC;
				validation.Start("R");
				var entryR = EntryR;
				validation.Start("TT");
				var entryTT = EntryTT;
				if (entryTT != null) {
					int i, iCount = entryTT.Count;
					try {
						mEntryTT!.ValidationContext = ValidationContext;
						for (i = 0; i < iCount; i++) {
							// Each TT item is read and discarded, with no check on its value.
							string sValue = entryTT[i];
						}
					}
					finally {
						mEntryTT!.ValidationContext = null;
					}
				}
			}
			catch (System.Exception exception) {
				// Exceptions are reported against this element instead of propagating to the
				// caller.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Entry Type of type string?;
		/// </summary>
		public string? EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Entry D of type System.Collections.Generic.IList&lt;int&gt;;
		/// </summary>
		/// <value>
		/// (Required) An array of two non-negative integers.
		/// </value>
		public System.Collections.Generic.IList<int>? EntryD {
			get {
				if (mEntryD == null) {
					// The array is fetched once and reused until ClearCache runs or the setter
					// replaces it.
					mEntryD = GetAtomicArrayElement<int>("D", false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers);
				}

				return mEntryD;
			}
			set {
				// The cache is replaced by whatever SetAtomicArrayElement returns, so later reads
				// see the new array.
				mEntryD = SetAtomicArrayElement("D", WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers, mEntryD, value);
			}
		}

		/// <summary>
		/// Entry RT of type int?;
		/// </summary>
		public int? EntryRT {
			get {
				return GetNum("RT");
			}
			set {
				SetNum("RT", value);
			}
		}

		/// <summary>
		/// Entry P of type int?;
		/// </summary>
		public int? EntryP {
			get {
				return GetNum("P");
			}
			set {
				SetNum("P", value);
			}
		}

		/// <summary>
		/// Entry O of type int?;
		/// </summary>
		public int? EntryO {
			get {
				return GetNum("O");
			}
			set {
				SetNum("O", value);
			}
		}

		/// <summary>
		/// Entry T of type bool?;
		/// </summary>
		public bool? EntryT {
			get {
				return GetBool("T");
			}
			set {
				SetBool("T", value);
			}
		}

		/// <summary>
		/// Entry UC of type bool?;
		/// </summary>
		public bool? EntryUC {
			get {
				return GetBool("UC");
			}
			set {
				SetBool("UC", value);
			}
		}

		/// <summary>
		/// Entry R of type int?;
		/// </summary>
		public int? EntryR {
			get {
				return GetNum("R");
			}
			set {
				SetNum("R", value);
			}
		}

		/// <summary>
		/// Entry TT of type System.Collections.Generic.IList&lt;string&gt;;
		/// </summary>
		public System.Collections.Generic.IList<string>? EntryTT {
			get {
				if (mEntryTT == null) {
					mEntryTT = GetAtomicArrayElement<string>("TT", false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Strings);
				}

				return mEntryTT;
			}
			set {
				mEntryTT = SetAtomicArrayElement("TT", WebAlvetor.ABCpdf14.Elements.AtomicTypes.Strings, mEntryTT, value);
			}
		}

		#endregion

		#region Internal

		//<inheritdoc />
		public override void ClearCache() {
			base.ClearCache();
			// Dropping both caches makes the next EntryD or EntryTT read fetch the array from the
			// dictionary again.
			mEntryD = null;
			mEntryTT = null;
		}

		#region Data
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int>? mEntryD;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>? mEntryTT;
		#endregion
		#endregion
	}
}
