/*
 * Wraps a PDF Type 3 (radial) shading dictionary. The Coords, Domain and Extend arrays and the
 * Function entry are each wrapped on first access and cached in protected fields until ClearCache
 * clears them. Validate requires ShadingType 3, exactly six coordinates and a Function entry. It
 * also requires Domain and Extend, when present, to hold exactly two items each. While reading an
 * array's items, it attaches the shared ValidationContext to that array and detaches it in a
 * finally block. Each function found is validated recursively.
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
	/// Encapsulates Type 3 shading specification.
	/// </summary>
	/// <remarks>See section 4.6.4 of the PDF Reference Manual (version 1.5).</remarks>
	public class Type3ShadingElement : ShadingElement
	{
		#region Constructors
		/// <summary>
		/// Initialize a new uninitialized instance of the <see cref="Type3ShadingElement"/> class.
		/// </summary>
		public Type3ShadingElement()
		{
		}

		/// <summary>
		/// Fails with ArgumentException when Assign rejects the atom, rather than returning a
		/// partly assigned shading.
		/// </summary>
		public Type3ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Errors.CtorException);
		}

		public Type3ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Errors.CtorException);
		}

		/// <summary>
		/// Only an explicit Indirect or Direct option changes the base setting. The shading is then
		/// created in relation's host.
		/// </summary>
		public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The copy is requested with the same direct or indirect form as this instance.
			return Clone(this, Indirect);
		}
		#endregion

		#region Format

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Domain and Extend are not added to this list, although GetEntryVersion still gives
			// them a version.
			entries.AddRange(new[] { sShadingType, sCoords, sFunction });
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins unless it is Auto. In that case all five keys of this class map
			// to PDF10, and other keys stay Auto.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Auto)
				return result;
			switch (entry) {
				case sShadingType: return PDFVersion.PDF10;
				case sCoords: return PDFVersion.PDF10;
				case sDomain: return PDFVersion.PDF10;
				case sFunction: return PDFVersion.PDF10;
				case sExtend: return PDFVersion.PDF10;
			}
			return result;
		}

		#endregion

		#region Validation
		/// <summary>
		/// Validate an object.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		public override void Validate(Validation validation)
		{
			// Exceptions are reported against this shading and end the walk. The finally block
			// always clears the context and calls Finish, even after the early return when Start
			// declines.
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(sShadingType);
				int? entry1 = EntryShadingType;
				if (entry1 == null)
					validation.ReportMissingRequiredEntry();
				if (entry1 != null && entry1 != 3)
					validation.ReportIncorrectEntryValue(entry1.ToString());

				validation.Start(sCoords);
				var entry2 = EntryCoords;
				if (entry2 == null)
					validation.ReportMissingRequiredEntry();
				if (entry2 != null) {
					int cursor = entry2.Count;
					// Radial shadings take two circles as x0 y0 r0 x1 y1 r1. Five numbers give
					// ReportIncorrectNumberOfEntries(6, 5), and all five are still read.
					if (cursor != 6)
						validation.ReportIncorrectNumberOfEntries(6, cursor);
					try {
						// The getter has just filled mEntryCoords, so it is non-null here. The
						// finally block detaches the context even if reading an item throws.
						mEntryCoords.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							_ = entry2[pos];//touch to validate
						}
					}
					finally {
						mEntryCoords.ValidationContext = null;
					}
				}

				validation.Start(sDomain);
				var entry3 = EntryDomain;
				// Domain is optional, so its absence goes unreported. When it is present, an array
				// such as [0 1 0.5] is reported as 3 items against the expected 2.
				if (entry3 != null) {
					int cursor = entry3.Count;
					if (cursor != 2)
						validation.ReportIncorrectNumberOfEntries(2, cursor);
					try {
						mEntryDomain.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							_ = entry3[pos];//touch to validate
						}
					}
					finally {
						mEntryDomain.ValidationContext = null;
					}
				}

				validation.Start(sFunction);
				var entry4 = EntryFunction;
				if (entry4 == null)
					validation.ReportMissingRequiredEntry();
				// Function is required. Each function item present validates itself through the
				// same Validation, and null items are skipped.
				if (entry4 != null) {
					int cursor = entry4.Count;
					try {
						mEntryFunction.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							FunctionElement sub = entry4[pos];
							sub?.Validate(validation);
						}
					}
					finally {
						mEntryFunction.ValidationContext = null;
					}
				}

				validation.Start(sExtend);
				var entry5 = EntryExtend;
				// Extend holds two booleans, one for each end of the shading, and gets the same
				// two-item count check as Domain.
				if (entry5 != null) {
					int cursor = entry5.Count;
					if (cursor != 2)
						validation.ReportIncorrectNumberOfEntries(2, cursor);
					try {
						mEntryExtend.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							_ = entry5[pos];//touch to validate
						}
					}
					finally {
						mEntryExtend.ValidationContext = null;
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

		const string sCoords = "Coords";//+PDF10
		const string sDomain = "Domain";//+PDF10
		const string sFunction = "Function";//+PDF10
		const string sExtend = "Extend";//+PDF10

		/// <summary>
		/// Get or set the required coordinates.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryCoords
		{
			get {
				if (mEntryCoords == null)
					mEntryCoords = GetAtomicArrayElement<double>(sCoords, false, AtomicTypes.Numbers);
				return mEntryCoords;
			}
			set {
				mEntryCoords = SetAtomicArrayElement<double>(sCoords, AtomicTypes.Numbers, mEntryCoords, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;

		/// <summary>
		/// Get or set the optional domain.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryDomain
		{
			get {
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>(sDomain, false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set {
				mEntryDomain = SetAtomicArrayElement<double>(sDomain, AtomicTypes.Numbers, mEntryDomain, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;

		/// <summary>
		/// Get or set the function.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public ArrayElement<FunctionElement> EntryFunction
		{
			get {
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>(sFunction, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set {
				mEntryFunction = SetArrayElement(sFunction, false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		/// <summary>
		/// Get or set the optional extend.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<bool> EntryExtend
		{
			get {
				// Read as booleans rather than numbers, so this wrapper has a different type from
				// the other three arrays.
				if (mEntryExtend == null)
					mEntryExtend = GetAtomicArrayElement<bool>(sExtend, false, AtomicTypes.Booleans);
				return mEntryExtend;
			}
			set {
				mEntryExtend = SetAtomicArrayElement<bool>(sExtend, AtomicTypes.Booleans, mEntryExtend, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element value cache of all claimed entries - any previously read will be read from file on demand.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Resets every wrapper this class caches, so each one is read again on its next get.
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
		#endregion
	}
}
