using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// The Type3FontElement represents a Font object used to help describe font entries in Resource objects. 
	/// See Font for more information about font entries.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This element inherits from <see cref="FontElement"/>.
	/// </para>
	/// </remarks>
	public class Type3FontElement : FontElement {

		/// <summary>
		/// Create new indirect element.
		/// </summary>
		public Type3FontElement() {
			// The parameterless constructor makes the font indirect by default; the relation
			// constructor only changes this when the options say Direct or Indirect.
			Indirect = true;
		}

		/// <summary>
		/// Create new element around an existing atom and host.
		/// </summary>
		/// <param name="atom">Valid element atom.</param>
		/// <param name="host">Valid host.</param>
		public Type3FontElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom or object cannot be wrapped by this element, and the
			// constructor then throws rather than leave an unbound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element around an existing indirect object.
		/// </summary>
		/// <param name="obj">Valid indirect object.</param>
		public Type3FontElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element in the current host.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options/policy.</param>
		public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the indirect setting from this() untouched; only the explicit options
			// override it, and Direct wins over nothing else because the two values are exclusive.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create runs after Indirect is settled so the new object is made direct or indirect
			// as chosen, in the same host as the related element.
			Create(relation.Host);
		}

		/// <summary>
		/// Create a deep copy of this element.
		/// Please see <see cref="Elements.Element.Clone{T}(T, bool)"/> for details.
		/// </summary>
		/// <returns>Deep copy of element.</returns>
		public override object Clone() {
			// The copy keeps this element's current indirect setting.
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Get the list of required entries for this element type.
		/// The entry is added to the element immediately after creation.
		/// </summary>
		/// <param name="entries">List of required entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These entries are added right after creation, so a new font starts with every one of
			// them present; ToUnicode is not in the list because it is optional.
			entries.AddRange(new string[] { ET.Type, ET.Subtype, ET.Name, ET.FontBBox, ET.FontMatrix, ET.CharProcs, ET.Encoding, ET.FirstChar, ET.LastChar, ET.Widths, ET.FontDescriptor, ET.Resources });
		}

		/// <summary>
		/// Get the minimum required version of PDF for this entry.
		/// </summary>
		/// <param name="entry">Entry identifier.</param>
		/// <returns>PDF version for this entry, or undefined (meaning the element does not have the given entry).</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class take precedence, so this switch only covers the
			// Type3 font entries.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Undefined)
				return v;
			if (entry != null) {
				// Switching on length first narrows each lookup to a few string compares; a new
				// entry must go under the case matching its exact name length or it will be
				// reported as undefined.
				switch (entry.Length) {
					case 4: // Name, Type
						if (entry == ET.Type) {
							return PDFVersion.PDF10;
						} else if (entry == ET.Name) {
							return PDFVersion.PDF10;
						}
						break;
					case 6: // Widths
						if (entry == ET.Widths) {
							return PDFVersion.PDF10;
						}
						break;
					case 7: // Subtype
						if (entry == ET.Subtype) {
							return PDFVersion.PDF10;
						}
						break;
					case 8: // Encoding, FontBBox, LastChar
						if (entry == ET.Encoding) {
							return PDFVersion.PDF10;
						} else if (entry == ET.FontBBox) {
							return PDFVersion.PDF10;
						} else if (entry == ET.LastChar) {
							return PDFVersion.PDF10;
						}
						break;
					case 9: // CharProcs, FirstChar, Resources, ToUnicode
						if (entry == ET.CharProcs) {
							return PDFVersion.PDF10;
						} else if (entry == ET.FirstChar) {
							return PDFVersion.PDF10;
						} else if (entry == ET.Resources) {
							// Resources and ToUnicode need PDF 1.2, while every other Type3 font
							// entry is available from PDF 1.0.
							return PDFVersion.PDF12;
						} else if (entry == ET.ToUnicode) {
							return PDFVersion.PDF12;
						}
						break;
					case 10: // FontMatrix
						if (entry == ET.FontMatrix) {
							return PDFVersion.PDF10;
						}
						break;
					case 14: // FontDescriptor
						if (entry == ET.FontDescriptor) {
							return PDFVersion.PDF10;
						}
						break;
				}
			}
			return PDFVersion.Undefined;
		}

		/// <summary>
		/// Validate the element and its hierarchy of child elements.
		/// This will check for child elements that are required but missing, and child
		/// elements that are incorrect.
		/// </summary>
		/// <param name="validation">Validation parameters and collection agent.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be checked again, so validation
				// stops early; the finally block still calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// ValidationContext is set only after the base check and is cleared in finally, so
				// child arrays read under it report against this element.
				ValidationContext = validation;
				validation.Start(ET.Type);
				string EntryType = this.EntryType;
				if (EntryType == null)
					validation.ReportMissingRequiredEntry();
				if (EntryType != NT.Font && EntryType != null)
					validation.ReportIncorrectEntryValue(EntryType);
				validation.Start(ET.Subtype);
				string EntrySubtype = this.EntrySubtype;
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry();
				if (EntrySubtype != ST.Type3 && EntrySubtype != null)
					validation.ReportIncorrectEntryValue(EntrySubtype);
				// Name is read but never checked, so a missing or odd Name produces no report.
				validation.Start(ET.Name);
				string EntryName = this.EntryName;
				validation.Start(ET.FontBBox);
				RectangleElement EntryFontBBox = this.EntryFontBBox;
				if (EntryFontBBox == null)
					validation.ReportMissingRequiredEntry();
				if (EntryFontBBox != null)
					EntryFontBBox.Validate(validation);
				validation.Start(ET.FontMatrix);
				IList<double> EntryFontMatrix = this.EntryFontMatrix;
				if (EntryFontMatrix == null)
					validation.ReportMissingRequiredEntry();
				if (EntryFontMatrix != null) {
					int n = EntryFontMatrix.Count;
					// A font matrix must hold exactly six numbers; for example five numbers
					// reports expected 6, found 5, and the elements are still read.
					if (n != 6)
						validation.ReportIncorrectNumberOfEntries(6, n);
					// Reading each element with the array's context set lets the array report
					// entries that are not numbers; the context is always cleared afterwards, even
					// on an exception.
					try {
						mEntryFontMatrix.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryFontMatrix[i];
						}
					} finally {
						mEntryFontMatrix.ValidationContext = null;
					}
				}
				validation.Start(ET.CharProcs);
				DictElement<StreamElement> EntryCharProcs = this.EntryCharProcs;
				// CharProcs is listed as required at creation but is not reported when missing
				// here; only the streams it holds are checked, and null values are skipped.
				if (EntryCharProcs != null) {
					foreach (KeyValuePair<string, StreamElement> item in EntryCharProcs) {
						if (item.Value != null) {
							item.Value.Validate(validation);
						}
					}
				}
				validation.Start(ET.Encoding);
				EncodingElement EntryEncoding = this.EntryEncoding;
				if (EntryEncoding == null)
					validation.ReportMissingRequiredEntry();
				if (EntryEncoding != null)
					EntryEncoding.Validate(validation);
				validation.Start(ET.FirstChar);
				int? EntryFirstChar = this.EntryFirstChar;
				if (EntryFirstChar == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(ET.LastChar);
				int? EntryLastChar = this.EntryLastChar;
				if (EntryLastChar == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(ET.Widths);
				IList<double> EntryWidths = this.EntryWidths;
				if (EntryWidths == null)
					validation.ReportMissingRequiredEntry();
				// Widths has no length check here, so a count that does not match FirstChar and
				// LastChar is not reported.
				if (EntryWidths != null) {
					int n = EntryWidths.Count;
					try {
						mEntryWidths.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryWidths[i];
						}
					} finally {
						mEntryWidths.ValidationContext = null;
					}
				}
				validation.Start(ET.FontDescriptor);
				FontDescriptorElement EntryFontDescriptor = this.EntryFontDescriptor;
				if (EntryFontDescriptor != null) {
					// FontDescriptor must be an indirect object; a direct one is reported but is
					// still validated.
					if (EntryFontDescriptor.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryFontDescriptor.Validate(validation);
				}
				validation.Start(ET.Resources);
				ResourceElement EntryResources = this.EntryResources;
				if (EntryResources != null)
					EntryResources.Validate(validation);
				validation.Start(ET.ToUnicode);
				StreamElement EntryToUnicode = this.EntryToUnicode;
				if (EntryToUnicode != null) {
					// ToUnicode likewise must be indirect; the report is made and validation
					// continues.
					if (EntryToUnicode.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryToUnicode.Validate(validation);
				}
			} catch (Exception e) {
				// Any exception while reading entries is recorded against this element instead of
				// escaping, so one bad font does not abort validation of the whole document.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Accessor functions for entry Subtype.
		/// </summary>
		public string EntrySubtype {
			get { return GetName(ET.Subtype); }
			set { SetName(ET.Subtype, value); }
		}

		/// <summary>
		/// Accessor functions for entry Name.
		/// </summary>
		public string EntryName {
			get { return GetName(ET.Name); }
			set { SetName(ET.Name, value); }
		}

		/// <summary>
		/// Accessor functions for entry FontBBox.
		/// </summary>
		public RectangleElement EntryFontBBox {
			get {
				if (mEntryFontBBox == null)
					mEntryFontBBox = GetElement<RectangleElement>(ET.FontBBox, false, null);
				return mEntryFontBBox;
			}
			set { mEntryFontBBox = SetElement<RectangleElement>(ET.FontBBox, false, null, value); }
		}

		/// <summary>
		/// Accessor functions for entry FontMatrix.
		/// </summary>
		public IList<double> EntryFontMatrix {
			get {
				if (mEntryFontMatrix == null)
					mEntryFontMatrix = GetAtomicArrayElement<double>(ET.FontMatrix, false, AtomicTypes.Numbers);
				return mEntryFontMatrix;
			}
			// The current cached array is passed in so the setter can reuse or replace it when
			// storing the new values.
			set { mEntryFontMatrix = SetAtomicArrayElement<double>(ET.FontMatrix, AtomicTypes.Numbers, mEntryFontMatrix, value); }
		}

		/// <summary>
		/// Accessor functions for entry CharProcs.
		/// </summary>
		public DictElement<StreamElement> EntryCharProcs {
			get {
				if (mEntryCharProcs == null)
					mEntryCharProcs = GetDictElement<StreamElement>(ET.CharProcs, false, ElementFactories.AutodetectFactory);
				return mEntryCharProcs;
			}
			set { mEntryCharProcs = SetDictElement<StreamElement>(ET.CharProcs, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Accessor functions for entry Encoding.
		/// </summary>
		public EncodingElement EntryEncoding {
			get {
				if (mEntryEncoding == null)
					mEntryEncoding = GetElement<EncodingElement>(ET.Encoding, false, null);
				return mEntryEncoding;
			}
			set { mEntryEncoding = SetElement<EncodingElement>(ET.Encoding, false, null, value); }
		}

		/// <summary>
		/// Accessor functions for entry FirstChar.
		/// </summary>
		public int? EntryFirstChar {
			get { return GetNum(ET.FirstChar); }
			set { SetNum(ET.FirstChar, value); }
		}

		/// <summary>
		/// Accessor functions for entry LastChar.
		/// </summary>
		public int? EntryLastChar {
			get { return GetNum(ET.LastChar); }
			set { SetNum(ET.LastChar, value); }
		}

		/// <summary>
		/// Accessor functions for entry Widths.
		/// </summary>
		public IList<double> EntryWidths {
			get {
				if (mEntryWidths == null)
					mEntryWidths = GetAtomicArrayElement<double>(ET.Widths, false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set { mEntryWidths = SetAtomicArrayElement<double>(ET.Widths, AtomicTypes.Numbers, mEntryWidths, value); }
		}

		/// <summary>
		/// Accessor functions for entry FontDescriptor.
		/// This entry must be an indirect element.
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor {
			get {
				if (mEntryFontDescriptor == null)
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(ET.FontDescriptor, true, null);
				return mEntryFontDescriptor;
			}
			set { mEntryFontDescriptor = SetElement<FontDescriptorElement>(ET.FontDescriptor, true, null, value); }
		}

		/// <summary>
		/// Accessor functions for entry Resources.
		/// </summary>
		public ResourceElement EntryResources {
			get {
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>(ET.Resources, false, null);
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>(ET.Resources, false, null, value); }
		}

		/// <summary>
		/// Accessor functions for entry ToUnicode.
		/// This entry must be an indirect element.
		/// </summary>
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode == null)
					mEntryToUnicode = GetElement<StreamElement>(ET.ToUnicode, true, null);
				return mEntryToUnicode;
			}
			set { mEntryToUnicode = SetElement<StreamElement>(ET.ToUnicode, true, null, value); }
		}

		/// <summary>
		/// Clear cached information.
		/// </summary>
		public override void ClearCache() {
			// Every cached entry wrapper is dropped here so the next read rebuilds it from the
			// dictionary; a new cached field must be added to this list.
			base.ClearCache();
			mEntryFontBBox = null;
			mEntryFontMatrix = null;
			mEntryCharProcs = null;
			mEntryEncoding = null;
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryResources = null;
			mEntryToUnicode = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFontMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<StreamElement> mEntryCharProcs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncodingElement mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
	}
}
