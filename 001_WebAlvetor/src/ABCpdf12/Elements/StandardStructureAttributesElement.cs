/*
 * Wraps a PDF attribute-object dictionary whose O entry names the attribute owner (Layout, List,
 * PrintField, Table or UserProperties), and exposes the list, print-field and table attributes as
 * typed get/set properties. GetRequiredEntries adds O to the base's required list. GetEntryVersion
 * maps each known entry to a PDF version once the base has no answer. Validate walks the entries
 * in a fixed order and reports a missing O or any value outside its allowed name set. The Headers
 * array is read lazily into mEntryHeaders, and ClearCache drops that cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class StandardStructureAttributesElement : AttributesElement {
		/// <summary>
		/// Lazy cache for the Headers array, where null means not read yet. Validate reads
		/// EntryHeaders before it touches this field, and that read is what fills it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryHeaders = null;

		public StandardStructureAttributesElement() {}
		public StandardStructureAttributesElement(Atom atom, IndirectObject host) : this() {
			// Assign reports an atom of the wrong shape by returning false, and the constructor
			// turns that into an ArgumentException.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid cast.");
		}
		public StandardStructureAttributesElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Invalid cast.");
		}
		public StandardStructureAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only an explicit Indirect or Direct option changes Indirect. Default keeps the value
			// the parameterless constructor left, and the new object is created in the same host
			// as relation.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "O" });
		}
		/// <summary>
		/// The base gets the first word, and this switch runs only when the base returns Auto.
		/// Names it does not list also fall through to Auto. The lowercase "checked" entry returns
		/// PDF10 combined with the PDF20Deprecated flag, while "Checked" returns PDF20.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Auto) return version;
			switch (entry) {
				case "O":               return PDFVersion.PDF10;
				case "ListNumbering":   return PDFVersion.PDF10;
				case "ContinuedList":   return PDFVersion.PDF20;
				case "ContinuedFrom":   return PDFVersion.PDF20;
				case "Role":            return PDFVersion.PDF10;
				case "checked":         return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "Checked":         return PDFVersion.PDF20;
				case "Desc":            return PDFVersion.PDF10;
				case "RowSpan":         return PDFVersion.PDF10;
				case "ColSpan":         return PDFVersion.PDF10;
				case "Headers":         return PDFVersion.PDF15;
				case "Scope":           return PDFVersion.PDF15;
				case "Summary":         return PDFVersion.PDF17;
				case "Short":           return PDFVersion.PDF20;
            }
            return PDFVersion.Auto;
        }
		public override void Validate(Validation validation) {
			try {
				// When Start declines, the return still passes through the finally block, so
				// Finish is called for this element either way.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set for the length of the walk so that nested arrays can be handed the same
				// context; the finally block clears it.
				ValidationContext = validation;
				validation.Start("O");
				string EntryO = this.EntryO;
				// O is the only required entry here. A null value is reported as missing, and any
				// value other than the five owner names is reported as incorrect.
				if (EntryO == null) validation.ReportMissingRequiredEntry();
				else if (EntryO != "Layout" && EntryO != "List" && EntryO != "PrintField" && EntryO != "Table" && EntryO != "UserProperties" && EntryO != null) validation.ReportIncorrectEntryValue(EntryO);
				validation.Start("ListNumbering");
				string EntryListNumbering = this.EntryListNumbering;
				// ListNumbering is optional, so null is skipped. Any non-null name outside these
				// nine is reported.
				if (EntryListNumbering != null) switch (EntryListNumbering) {
					case "Disc":
					case "None":
					case "Circle":
					case "Square":
					case "LowerAlpha":
					case "LowerRoman":
					case "UpperAlpha":
					case "UpperRoman":
					case "Decimal":
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryListNumbering);
						break;
				}
				validation.Start("ContinuedList");
				// ContinuedList and several later entries are only read, not range-checked. A read
				// that throws is caught below and reported through ReportException.
				bool? EntryContinuedList = this.EntryContinuedList;
				validation.Start("ContinuedFrom");
				string EntryContinuedFrom = this.EntryContinuedFrom;
				validation.Start("Role");
				string EntryRole = this.EntryRole;
				// Role accepts only these four names or absence. For example, "rb" passes and "xx"
				// is reported.
				if (EntryRole != "rb" && EntryRole != "cb" && EntryRole != "pb" && EntryRole != "tv" && EntryRole != null) validation.ReportIncorrectEntryValue(EntryRole);
				validation.Start("checked");
				string Entry_checked = this.Entry_checked;
				if (Entry_checked != "off" && Entry_checked != "on" && Entry_checked != "neutral" && Entry_checked != null) validation.ReportIncorrectEntryValue(Entry_checked);
				validation.Start("Checked");
				string EntryChecked = this.EntryChecked;
				if (EntryChecked != "off" && EntryChecked != "on" && EntryChecked != "neutral" && EntryChecked != null) validation.ReportIncorrectEntryValue(EntryChecked);
				validation.Start("Desc");
				string EntryDesc = this.EntryDesc;
				validation.Start("RowSpan");
				int? EntryRowSpan = this.EntryRowSpan;
				validation.Start("ColSpan");
				int? EntryColSpan = this.EntryColSpan;
				validation.Start("Headers");
				// This read fills mEntryHeaders through the getter, which is why the next lines
				// can set a context on that field without a null check.
				IList<string> EntryHeaders = this.EntryHeaders;
				if (EntryHeaders != null) {
					int __EntryHeaders_Count = EntryHeaders.Count;
					try {
						// The array carries the validation context while its items are read. The
						// finally block resets it even when reading an item throws.
						mEntryHeaders.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __EntryHeaders_Count; __index++) {
							string EntryHeader = EntryHeaders[__index];
						}
					} finally {
						mEntryHeaders.ValidationContext = null;
					}
				}
				validation.Start("Scope");
				string EntryScope = this.EntryScope;
				if (EntryScope != "Both" && EntryScope != "Column" && EntryScope != "Row" && EntryScope != null) validation.ReportIncorrectEntryValue(EntryScope);
				validation.Start("Summary");
				string EntrySummary = this.EntrySummary;
				validation.Start("Short");
				string EntryShort = this.EntryShort;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				// Cleared so that later ordinary reads of this element do not report into a
				// finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryListNumbering {
			get { return GetName("ListNumbering"); }
			set { SetName("ListNumbering", value); }
		}
		public bool? EntryContinuedList {
			get { return GetBool("ContinuedList"); }
			set { SetBool("ContinuedList", value); }
		}
		public string EntryContinuedFrom {
			get { return GetString("ContinuedFrom"); }
			set { SetString("ContinuedFrom", value); }
		}
		public string EntryRole {
			get { return GetName("Role"); }
			set { SetName("Role", value); }
		}
		public string Entry_checked {
			get { return GetName("checked"); }
			set { SetName("checked", value); }
		}
		public string EntryChecked {
			get { return GetName("Checked"); }
			set { SetName("Checked", value); }
		}
		public string EntryDesc {
			get { return GetString("Desc"); }
			set { SetString("Desc", value); }
		}
		public int? EntryRowSpan {
			get { return GetNum("RowSpan"); }
			set { SetNum("RowSpan", value); }
		}
		public int? EntryColSpan {
			get { return GetNum("ColSpan"); }
			set { SetNum("ColSpan", value); }
		}
		/// <summary>
		/// The getter builds the array once and keeps it. The setter passes the old cache to
		/// SetAtomicArrayElement and keeps whatever that call returns as the new cache.
		/// </summary>
		public IList<string> EntryHeaders {
			get {
				if (mEntryHeaders == null) mEntryHeaders = GetAtomicArrayElement<string>("Headers", false, AtomicTypes.Strings);
				return mEntryHeaders;
			}
			set {
				mEntryHeaders = SetAtomicArrayElement<string>("Headers", AtomicTypes.Strings, mEntryHeaders, value);
			}
		}
		public string EntryScope {
			get { return GetName("Scope"); }
			set { SetName("Scope", value); }
		}
		public string EntrySummary {
			get { return GetString("Summary"); }
			set { SetString("Summary", value); }
		}
		public string EntryShort {
			get { return GetString("Short"); }
			set { SetString("Short", value); }
		}

		/// <summary>
		/// Dropping the cache makes the next EntryHeaders read rebuild the array from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryHeaders = null;
		}
	}
}
