using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// The Type3FunctionElement represents a function object of type
	/// 3 -- stitching function.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This element inherits from <see cref="FunctionElement"/>.
	/// </para>
	/// </remarks>
	public class Type3FunctionElement : FunctionElement {

		/// <summary>
		/// Create new element.
		/// </summary>
		public Type3FunctionElement() {
		}

		/// <summary>
		/// Create new element around an existing atom and host.
		/// </summary>
		/// <param name="atom">Valid element atom.</param>
		/// <param name="host">Valid host.</param>
		public Type3FunctionElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom or object cannot be wrapped by this element, and the
			// constructor throws rather than leave it unbound.
			if (!Assign(atom, host)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element around an existing indirect object.
		/// </summary>
		/// <param name="obj">Valid indirect object.</param>
		public Type3FunctionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element in the current host.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options/policy.</param>
		public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Unlike the font, this element has no default indirect setting, so Default keeps
			// whatever the base class sets.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Create a deep copy of this element.
		/// Please see <see cref="Elements.Element.Clone{T}(T, bool)"/> for details.
		/// </summary>
		/// <returns>Deep copy of element.</returns>
		public override object Clone() {
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Get the list of required entries for this element type.
		/// The entry is added to the element immediately after creation.
		/// </summary>
		/// <param name="entries">List of required entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// All four stitching entries are added on creation; Domain comes from the base
			// function class.
			entries.AddRange(new string[] { ET.FunctionType, ET.Functions, ET.Bounds, ET.Encode });
		}

		/// <summary>
		/// Get the minimum required version of PDF for this entry.
		/// </summary>
		/// <param name="entry">Entry identifier.</param>
		/// <returns>PDF version for this entry, or undefined (meaning the element does not have the given entry).</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Undefined)
				return v;
			// Every Type3 function entry is available from PDF 1.0.
			if (entry == ET.FunctionType) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Functions) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Bounds) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Encode) {
				return PDFVersion.PDF10;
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
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(ET.FunctionType);
				int? EntryFunctionType = this.EntryFunctionType;
				if (EntryFunctionType == null)
					validation.ReportMissingRequiredEntry();
				// FunctionType must be 3 for a stitching function; any other number is reported
				// using its text form.
				if (EntryFunctionType != null && EntryFunctionType != 3)
					validation.ReportIncorrectEntryValue(EntryFunctionType.ToString());
				validation.Start(ET.Functions);
				ArrayElement<FunctionElement> EntryFunctions = this.EntryFunctions;
				if (EntryFunctions == null)
					validation.ReportMissingRequiredEntry();
				if (EntryFunctions != null) {
					// The Functions array is not checked against the length of Bounds or Encode,
					// so mismatched counts are not reported here.
					int n = EntryFunctions.Count;
					try {
						mEntryFunctions.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							FunctionElement v = EntryFunctions[i];
							// Null sub-functions are skipped rather than reported, and each
							// present one is validated in turn.
							if (v != null) {
								v.Validate(validation);
							}
						}
					} finally {
						mEntryFunctions.ValidationContext = null;
					}
				}
				validation.Start(ET.Bounds);
				IList<double> EntryBounds = this.EntryBounds;
				if (EntryBounds == null)
					validation.ReportMissingRequiredEntry();
				if (EntryBounds != null) {
					// Bounds has no count or ordering check; reading each value only lets the
					// array report entries that are not numbers.
					int n = EntryBounds.Count;
					try {
						mEntryBounds.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryBounds[i];
						}
					} finally {
						mEntryBounds.ValidationContext = null;
					}
				}
				validation.Start(ET.Encode);
				IList<double> EntryEncode = this.EntryEncode;
				if (EntryEncode == null)
					validation.ReportMissingRequiredEntry();
				if (EntryEncode != null) {
					int n = EntryEncode.Count;
					try {
						mEntryEncode.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryEncode[i];
						}
					} finally {
						mEntryEncode.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// Exceptions are recorded against this function so validation of the rest of the
				// document continues.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Accessor functions for entry Functions.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunctions {
			get {
				if (mEntryFunctions == null)
					mEntryFunctions = GetArrayElement<FunctionElement>(ET.Functions, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFunctions;
			}
			set { mEntryFunctions = SetArrayElement<FunctionElement>(ET.Functions, false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Accessor functions for entry Bounds.
		/// </summary>
		public IList<double> EntryBounds {
			get {
				if (mEntryBounds == null)
					mEntryBounds = GetAtomicArrayElement<double>(ET.Bounds, false, AtomicTypes.Numbers);
				return mEntryBounds;
			}
			set { mEntryBounds = SetAtomicArrayElement<double>(ET.Bounds, AtomicTypes.Numbers, mEntryBounds, value); }
		}

		/// <summary>
		/// Accessor functions for entry Encode.
		/// </summary>
		public IList<double> EntryEncode {
			get {
				if (mEntryEncode == null)
					mEntryEncode = GetAtomicArrayElement<double>(ET.Encode, false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set { mEntryEncode = SetAtomicArrayElement<double>(ET.Encode, AtomicTypes.Numbers, mEntryEncode, value); }
		}

		/// <summary>
		/// Clear cached information.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached arrays forces the next read to rebuild them from the dictionary.
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunctions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;
	}
}
