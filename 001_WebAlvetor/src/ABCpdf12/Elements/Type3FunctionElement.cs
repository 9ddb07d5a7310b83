/*
 * Wraps a PDF Type 3 (stitching) function dictionary, which combines the sub-functions in
 * Functions with the Bounds and Encode number arrays. The three array entries are wrapped on first
 * access and cached in protected fields until ClearCache clears them; FunctionType comes through
 * the base class. Validate checks that FunctionType is 3 and that all three arrays are present. It
 * validates each sub-function recursively and reads every number while the array's
 * ValidationContext is attached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VSODscua = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Encapsulates Type 3 function specification.
	/// </summary>
	/// <remarks>See section 3.9.4 of the PDF Reference Manual (version 1.5).</remarks>
	public class Type3FunctionElement : FunctionElement
	{
		#region Constructors
		/// <summary>
		/// Initialize a new uninitialized instance of the <see cref="Type3FunctionElement"/> class.
		/// </summary>
		public Type3FunctionElement()
		{
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, so callers never get a partly
		/// assigned function.
		/// </summary>
		public Type3FunctionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Errors.CtorException);
		}

		public Type3FunctionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Errors.CtorException);
		}

		/// <summary>
		/// Default leaves the base class's indirect setting untouched. The new dictionary is
		/// created in relation's host, so relation must not be null.
		/// </summary>
		public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Create a copy of the current instance.
		/// </summary>
		/// <returns>A copy of the current instance.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		#endregion

		#region Format

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the Type 3 keys after the keys the base class gathered; sFunctionType itself is
			// not declared in this class.
			entries.AddRange(new[] { sFunctionType, sFunctions, sBounds, sEncode });
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer is kept unless it is Auto. In that case each of the four keys maps
			// to PDF10, and any other key stays Auto.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Auto)
				return result;
			switch (entry) {
				case sFunctionType: return PDFVersion.PDF10;
				case sFunctions: return PDFVersion.PDF10;
				case sBounds: return PDFVersion.PDF10;
				case sEncode: return PDFVersion.PDF10;
			}
			return result;
		}

		#endregion

		#region Validation
		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			// An exception from any entry is reported against this function and skips the
			// remaining keys. The finally block still clears the context and calls Finish,
			// including after the early return when Start declines.
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(sFunctionType);
				int? entry1 = EntryFunctionType;
				if (entry1 == null)
					validation.ReportMissingRequiredEntry();
				// For example, a FunctionType of 2 is reported as the text "2". A missing value
				// gets only the missing-entry report.
				if (entry1 != null && entry1 != 3)
					validation.ReportIncorrectEntryValue(entry1.ToString());

				validation.Start(sFunctions);
				var entry2 = EntryFunctions;
				if (entry2 == null)
					validation.ReportMissingRequiredEntry();
				if (entry2 != null) {
					int cursor = entry2.Count;
					try {
						// The getter has just filled the field, so it is non-null here. The
						// context is attached only while the items are read, and finally detaches
						// it even if a read throws.
						mEntryFunctions.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							FunctionElement sub = entry2[pos];
							// Each sub-function validates itself through the same Validation, so
							// nested stitching functions are walked depth first; null items are
							// skipped.
							sub?.Validate(validation);
						}
					}
					finally {
						mEntryFunctions.ValidationContext = null;
					}
				}

				validation.Start(sBounds);
				var entry3 = EntryBounds;
				if (entry3 == null)
					validation.ReportMissingRequiredEntry();
				// Bounds and Encode get no length check against the number of functions. Their
				// numbers are only read while the context is attached.
				if (entry3 != null) {
					int cursor = entry3.Count;
					try {
						mEntryBounds.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							double bound = entry3[pos];
						}
					}
					finally {
						mEntryBounds.ValidationContext = null;
					}
				}

				validation.Start(sEncode);
				var entry4 = EntryEncode;
				if (entry4 == null)
					validation.ReportMissingRequiredEntry();
				if (entry4 != null) {
					int cursor = entry4.Count;
					try {
						mEntryEncode.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							double encode = entry4[pos];
						}
					}
					finally {
						mEntryEncode.ValidationContext = null;
					}
				}
			}
			catch (Exception x) {
				validation.ReportException(this, x);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries

		const string sFunctions = "Functions";//+PDF10
		const string sBounds = "Bounds";//+PDF10
		const string sEncode = "Encode";//+PDF10

		/// <summary>
		/// Get or set the required functions.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public ArrayElement<FunctionElement> EntryFunctions
		{
			get {
				if (mEntryFunctions == null)
					mEntryFunctions = GetArrayElement<FunctionElement>(sFunctions, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFunctions;
			}
			set {
				mEntryFunctions = SetArrayElement(sFunctions, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunctions;

		/// <summary>
		/// Get or set the required bounds.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryBounds
		{
			get {
				if (mEntryBounds == null)
					mEntryBounds = GetAtomicArrayElement<double>(sBounds, false, AtomicTypes.Numbers);
				return mEntryBounds;
			}
			set {
				mEntryBounds = SetAtomicArrayElement<double>(sBounds, AtomicTypes.Numbers, mEntryBounds, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;

		/// <summary>
		/// Get or set the required encode.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryEncode
		{
			get {
				if (mEntryEncode == null)
					mEntryEncode = GetAtomicArrayElement<double>(sEncode, false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set {
				mEntryEncode = SetAtomicArrayElement<double>(sEncode, AtomicTypes.Numbers, mEntryEncode, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element value cache of all claimed entries - any previously read will be read from file on demand.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Resets all three cached arrays so the next get reads them again from the dictionary.
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}
		#endregion
	}
}
