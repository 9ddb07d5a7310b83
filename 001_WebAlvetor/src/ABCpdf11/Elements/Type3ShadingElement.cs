using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// The Type3ShadingElement class represents a shading object of type 3
	/// (radial shading). Please see <see cref="ShadingElement"/> for more background.
	/// </summary>
	public class Type3ShadingElement : ShadingElement {

		/// <summary>
		/// Create new element.
		/// </summary>
		public Type3ShadingElement() {
		}

		/// <summary>
		/// Create new element around an existing atom and host.
		/// </summary>
		/// <param name="atom">Valid element atom.</param>
		/// <param name="host">Valid host.</param>
		public Type3ShadingElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom or object cannot be wrapped by this element, and the
			// constructor throws.
			if (!Assign(atom, host)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element around an existing indirect object.
		/// </summary>
		/// <param name="obj">Valid indirect object.</param>
		public Type3ShadingElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(XRef.NewOrReused);
			}
		}

		/// <summary>
		/// Create new element in the current host.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options/policy.</param>
		public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			// Domain and Extend are optional, so only these three are added on creation.
			entries.AddRange(new string[] { ET.ShadingType, ET.Coords, ET.Function });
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
			// Every radial shading entry is available from PDF 1.0.
			if (entry == ET.ShadingType) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Coords) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Domain) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Function) {
				return PDFVersion.PDF10;
			} else if (entry == ET.Extend) {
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
				validation.Start(ET.ShadingType);
				int? EntryShadingType = this.EntryShadingType;
				if (EntryShadingType == null)
					validation.ReportMissingRequiredEntry();
				// ShadingType must be 3 for a radial shading; any other number is reported.
				if (EntryShadingType != null && EntryShadingType != 3)
					validation.ReportIncorrectEntryValue(EntryShadingType.ToString());
				validation.Start(ET.Coords);
				IList<double> EntryCoords = this.EntryCoords;
				if (EntryCoords == null)
					validation.ReportMissingRequiredEntry();
				if (EntryCoords != null) {
					int n = EntryCoords.Count;
					// Coords must hold six numbers, two centres with a radius each; for example
					// four numbers reports expected 6, found 4.
					if (n != 6)
						validation.ReportIncorrectNumberOfEntries(6, n);
					try {
						mEntryCoords.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryCoords[i];
						}
					} finally {
						mEntryCoords.ValidationContext = null;
					}
				}
				validation.Start(ET.Domain);
				IList<double> EntryDomain = this.EntryDomain;
				// Domain is optional, so it is only checked when present, and then must hold
				// exactly two numbers.
				if (EntryDomain != null) {
					int n = EntryDomain.Count;
					if (n != 2)
						validation.ReportIncorrectNumberOfEntries(2, n);
					try {
						mEntryDomain.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							double v = EntryDomain[i];
						}
					} finally {
						mEntryDomain.ValidationContext = null;
					}
				}
				validation.Start(ET.Function);
				ArrayElement<FunctionElement> EntryFunction = this.EntryFunction;
				if (EntryFunction == null)
					validation.ReportMissingRequiredEntry();
				// Function may be a single function or an array; the true flag in the accessor
				// lets one function be read as an array of one.
				if (EntryFunction != null) {
					int n = EntryFunction.Count;
					try {
						mEntryFunction.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							FunctionElement v = EntryFunction[i];
							// Null functions are skipped and each present one is validated.
							if (v != null) {
								v.Validate(validation);
							}
						}
					} finally {
						mEntryFunction.ValidationContext = null;
					}
				}
				validation.Start(ET.Extend);
				IList<bool> EntryExtend = this.EntryExtend;
				// Extend is optional and, when present, must hold two booleans.
				if (EntryExtend != null) {
					int n = EntryExtend.Count;
					if (n != 2)
						validation.ReportIncorrectNumberOfEntries(2, n);
					try {
						mEntryExtend.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							bool v = EntryExtend[i];
						}
					} finally {
						mEntryExtend.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// Exceptions are recorded against this shading so the rest of the document is
				// still validated.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Accessor functions for entry Coords.
		/// </summary>
		public IList<double> EntryCoords {
			get {
				if (mEntryCoords == null)
					mEntryCoords = GetAtomicArrayElement<double>(ET.Coords, false, AtomicTypes.Numbers);
				return mEntryCoords;
			}
			set { mEntryCoords = SetAtomicArrayElement<double>(ET.Coords, AtomicTypes.Numbers, mEntryCoords, value); }
		}

		/// <summary>
		/// Accessor functions for entry Domain.
		/// </summary>
		public IList<double> EntryDomain {
			get {
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>(ET.Domain, false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement<double>(ET.Domain, AtomicTypes.Numbers, mEntryDomain, value); }
		}

		/// <summary>
		/// Accessor functions for entry Function.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>(ET.Function, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement<FunctionElement>(ET.Function, false, true, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Accessor functions for entry Extend.
		/// </summary>
		public IList<bool> EntryExtend {
			get {
				if (mEntryExtend == null)
					mEntryExtend = GetAtomicArrayElement<bool>(ET.Extend, false, AtomicTypes.Booleans);
				return mEntryExtend;
			}
			set { mEntryExtend = SetAtomicArrayElement<bool>(ET.Extend, AtomicTypes.Booleans, mEntryExtend, value); }
		}

		/// <summary>
		/// Clear cached information.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// All cached arrays are dropped so the next read rebuilds them from the dictionary.
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;
	}
}
