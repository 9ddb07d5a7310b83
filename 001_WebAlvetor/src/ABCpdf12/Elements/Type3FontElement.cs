/*
 * Wraps a PDF Type 3 font dictionary, giving typed get and set access to its keys and checking
 * them against the Type 3 font rules. Simple values such as Subtype, Name, FirstChar and LastChar
 * are read or written through GetName and GetNum on every access. Array, dictionary and element
 * entries are wrapped once and cached in protected fields until ClearCache drops them. Validate
 * walks the keys in a fixed order and calls validation.Start on each key before reporting on it.
 * It attaches the shared ValidationContext to a cached array only while that array's items are
 * read. GetEntryVersion and GetRequiredEntries extend the base class answers with this subtype's
 * keys.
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
	/// Encapsulates a Type 3 font specification.
	/// </summary>
	/// <remarks>See section 5.5.4 of the PDF Reference Manual (version 1.5).</remarks>
	public partial class Type3FontElement : FontElement
	{
		#region Constructors

		/// <summary>
		/// Initialize a new uninitialized instance of the <see cref="Type3FontElement"/> class.
		/// </summary>
		public Type3FontElement()
		{
			// Every other constructor chains here, so a Type 3 font starts out indirect; only the
			// relation constructor can switch it to direct afterwards.
			Indirect = true;
		}

		/// <summary>
		/// If Assign rejects the atom, the constructor throws ArgumentException, so no partly
		/// assigned font reaches the caller.
		/// </summary>
		public Type3FontElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Errors.CtorException);
		}

		/// <summary>
		/// Follows the same rule as the atom overload, but wraps a whole indirect object.
		/// </summary>
		public Type3FontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Errors.CtorException);
		}

		/// <summary>
		/// Relation only supplies the host that the new dictionary is created in, so a null
		/// relation throws NullReferenceException before anything is created.
		/// </summary>
		public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the indirect setting from the parameterless constructor, and only an
			// explicit Indirect or Direct option changes it; either way the form is settled before
			// Create is called.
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
			// The copy is requested with this instance's current Indirect flag, so it asks for the
			// same direct or indirect form.
			return Clone(this, Indirect);
		}

		#endregion

		#region Format

		/// <summary>
		/// Appends the Type 3 keys, in this order, after whatever keys the base class has already
		/// gathered.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { sType, sSubtype, sName, sFontBBox, sFontMatrix,
				sCharProcs, sEncoding, sFirstChar, sLastChar, sWidths, sFontDescriptor, sResources });
		}

		/// <summary>
		/// Get the PDF version of an entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answer wins for any key it knows; the switch is consulted only when
			// the base returns Auto. For example, "Resources" falls through to PDF12, and an
			// unknown key such as "Foo" comes back as Auto.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Auto)
				return result;
			switch (entry) {
				case sType: return PDFVersion.PDF10;
				case sSubtype: return PDFVersion.PDF10;
				case sName: return PDFVersion.PDF10;
				case sFontBBox: return PDFVersion.PDF10;
				case sFontMatrix: return PDFVersion.PDF10;
				case sCharProcs: return PDFVersion.PDF10;
				case sEncoding: return PDFVersion.PDF10;
				case sFirstChar: return PDFVersion.PDF10;
				case sLastChar: return PDFVersion.PDF10;
				case sWidths: return PDFVersion.PDF10;
				case sFontDescriptor: return PDFVersion.PDF10;
				case sResources: return PDFVersion.PDF12;
				case sToUnicode: return PDFVersion.PDF12;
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
			// An exception while reading any entry is reported against this font and ends the
			// walk, so later keys go unchecked in that pass. The finally block clears the context
			// and calls Finish even when Start declines and the method returns early.
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				// This is set after base.Validate, so the base pass runs without it. The array
				// reads and the indirect-object checks below rely on it until the finally block
				// clears it.
				ValidationContext = validation;

				// Each Start names the key that the reports after it belong to, so every report
				// must stay below its own Start call.
				validation.Start(sType);
				var entry1 = EntryType;
				if (entry1 == null)
					validation.ReportMissingRequiredEntry();
				// A present value is reported only when it differs from rValTypeFont; a missing
				// value gets just the missing-entry report above, not both.
				if (entry1 != rValTypeFont && entry1 != null)
					validation.ReportIncorrectEntryValue(entry1);

				validation.Start(sSubtype);
				var entry2 = EntrySubtype;
				if (entry2 == null)
					validation.ReportMissingRequiredEntry();
				if (entry2 != rValType3 && entry2 != null)
					validation.ReportIncorrectEntryValue(entry2);

				validation.Start(sName);
				_ = EntryName; //no validation - only if present

				validation.Start(sFontBBox);
				var entry3 = EntryFontBBox;
				if (entry3 == null)
					validation.ReportMissingRequiredEntry();
				// The bounding box validates itself through its own element whenever it is
				// present.
				entry3?.Validate(validation);

				validation.Start(sFontMatrix);
				var entry4 = EntryFontMatrix;
				if (entry4 == null)
					validation.ReportMissingRequiredEntry();
				if (entry4 != null) {
					// A matrix of the wrong length still has every item read. For example, 4
					// numbers give ReportIncorrectNumberOfEntries(6, 4) and then all 4 items are
					// touched.
					int cursor = entry4.Count;
					if (cursor != 6)
						validation.ReportIncorrectNumberOfEntries(6, cursor);
					try {
						// The getter has just filled mEntryFontMatrix, so the field is non-null
						// here. The context is attached only for these reads and detached in
						// finally, so the array keeps no stale validation.
						mEntryFontMatrix.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							_ = entry4[pos];//touch to validate
						}
					}
					finally {
						mEntryFontMatrix.ValidationContext = null;
					}
				}

				validation.Start(sCharProcs);
				var entry5 = EntryCharProcs;
				// No missing-entry report is made for this key. Each glyph procedure stream
				// present validates itself, and null values are skipped.
				if (entry5 != null) {
					foreach (KeyValuePair<string, StreamElement> entry in entry5) {
						entry.Value?.Validate(validation);
					}
				}

				validation.Start(sEncoding);
				var entry6 = EntryEncoding;
				if (entry6 == null)
					validation.ReportMissingRequiredEntry();
				entry6?.Validate(validation);

				validation.Start(sFirstChar);
				// Only the presence of FirstChar and LastChar is checked, not their values.
				int? fc = EntryFirstChar;
				if (fc == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(sLastChar);
				int? lc = EntryLastChar;
				if (lc == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(sWidths);
				var entry7 = EntryWidths;
				if (entry7 == null)
					validation.ReportMissingRequiredEntry();
				// Widths gets no length check. Each number is read with the context attached, so
				// problems with individual items are reported under Widths.
				if (entry7 != null) {
					int cursor = entry7.Count;
					try {
						mEntryWidths.ValidationContext = ValidationContext;
						for (int pos = 0; pos < cursor; pos++) {
							double width = entry7[pos];
						}
					}
					finally {
						mEntryWidths.ValidationContext = null;
					}
				}

				validation.Start(sFontDescriptor);
				FontDescriptorElement dict = EntryFontDescriptor;
				if (dict != null) {
					// Switches the descriptor to its Type 3 rules before it validates itself; the
					// flag is not reset afterwards.
					dict.ValidateAsType3Font = true;
					// A descriptor held directly rather than by reference is reported as not
					// indirect, but it is still validated.
					if (dict.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					dict.Validate(validation);
				}

				validation.Start(sResources);
				var entry8 = EntryResources;
				entry8?.Validate(validation);

				validation.Start(sToUnicode);
				var entry9 = EntryToUnicode;
				if (entry9 != null) {
					// The ToUnicode stream has the same indirect-reference requirement as the
					// descriptor, and it is validated either way.
					if (entry9.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entry9.Validate(validation);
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

		/// <summary>
		/// These are dictionary key names; the trailing notes give the PDF version each key dates
		/// from and match GetEntryVersion.
		/// </summary>
		const string sSubtype = "Subtype";//+PDF10
		const string sName = "Name";//+PDF10
		const string sFontBBox = "FontBBox";//+PDF10
		const string sFontMatrix = "FontMatrix";//+PDF10
		const string sCharProcs = "CharProcs";//+PDF10
		const string sEncoding = "Encoding";//+PDF10
		const string sFirstChar = "FirstChar";//+PDF10
		const string sLastChar = "LastChar";//+PDF10
		const string sWidths = "Widths";//+PDF10
		const string sFontDescriptor = "FontDescriptor";//+PDF10
		const string sResources = "Resources";//+PDF12
		const string sToUnicode = "ToUnicode";//+PDF12

		/// <summary>
		/// Get or set the required font subtype.
		/// </summary>
		/// <remarks>No other values are currently allowed.</remarks>
		/// <seealso cref="rValType3"/>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public string EntrySubtype
		{
			get {
				// Not cached: every get reads the name from the dictionary and every set writes it
				// straight back, so ClearCache has nothing to reset for this entry.
				return GetName(sSubtype);
			}
			set {
				SetName(sSubtype, value);
			}
		}

		/// <summary>
		/// Get or set the optional font name.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public string EntryName
		{
			get {
				return GetName(sName);
			}
			set {
				SetName(sName, value);
			}
		}

		/// <summary>
		/// Get or set the required font bounding box.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public RectangleElement EntryFontBBox
		{
			get {
				// The wrapper is made on first access and reused until the setter replaces it or
				// ClearCache drops it. A missing key leaves the field null, so the lookup is
				// repeated on the next get.
				if (mEntryFontBBox == null)
					mEntryFontBBox = GetElement<RectangleElement>(sFontBBox, false, null);
				return mEntryFontBBox;
			}
			set {
				mEntryFontBBox = SetElement(sFontBBox, false, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;

		/// <summary>
		/// Get or set the required font matrix.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryFontMatrix
		{
			get {
				// The cached number array is the same object that Validate attaches its
				// ValidationContext to while reading items.
				if (mEntryFontMatrix == null)
					mEntryFontMatrix = GetAtomicArrayElement<double>(sFontMatrix, false, AtomicTypes.Numbers);
				return mEntryFontMatrix;
			}
			set {
				// The current wrapper is passed to SetAtomicArrayElement together with the new
				// values, and the result becomes the cached field.
				mEntryFontMatrix = SetAtomicArrayElement<double>(sFontMatrix, AtomicTypes.Numbers, mEntryFontMatrix, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFontMatrix;

		/// <summary>
		/// Get or set the required character procedures dictionary.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public DictElement<StreamElement> EntryCharProcs
		{
			get {
				if (mEntryCharProcs == null)
					mEntryCharProcs = GetDictElement<StreamElement>(sCharProcs, false, ElementFactories.AutodetectFactory);
				return mEntryCharProcs;
			}
			set {
				mEntryCharProcs = SetDictElement(sCharProcs, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected DictElement<StreamElement> mEntryCharProcs;

		/// <summary>
		/// Get or set the required encoding.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public EncodingElement EntryEncoding
		{
			get {
				if (mEntryEncoding == null)
					mEntryEncoding = GetElement<EncodingElement>(sEncoding, false, null);
				return mEntryEncoding;
			}
			set {
				mEntryEncoding = SetElement(sEncoding, false, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected EncodingElement mEntryEncoding;

		/// <summary>
		/// Get or set the required first char.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public int? EntryFirstChar
		{
			get {
				return GetNum(sFirstChar);
			}
			set {
				SetNum(sFirstChar, value);
			}
		}

		/// <summary>
		/// Get or set the required last char.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public int? EntryLastChar
		{
			get {
				return GetNum(sLastChar);
			}
			set {
				SetNum(sLastChar, value);
			}
		}

		/// <summary>
		/// Get or set the required character widths.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public IList<double> EntryWidths
		{
			get {
				if (mEntryWidths == null)
					mEntryWidths = GetAtomicArrayElement<double>(sWidths, false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set {
				mEntryWidths = SetAtomicArrayElement<double>(sWidths, AtomicTypes.Numbers, mEntryWidths, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;

		/// <summary>
		/// Get or set the optional font descriptor.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public FontDescriptorElement EntryFontDescriptor
		{
			get {
				// This getter passes true where the other element getters pass false. It and
				// EntryToUnicode cover the two entries that Validate requires to be indirect
				// references.
				if (mEntryFontDescriptor == null)
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(sFontDescriptor, true, null);
				return mEntryFontDescriptor;
			}
			set {
				mEntryFontDescriptor = SetElement(sFontDescriptor, true, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;

		/// <summary>
		/// Get or set the font resources.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public ResourceElement EntryResources
		{
			get {
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>(sResources, false, null);
				return mEntryResources;
			}
			set {
				mEntryResources = SetElement(sResources, false, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;

		/// <summary>
		/// Get or set the optional ToUnicode stream.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		public StreamElement EntryToUnicode
		{
			get {
				if (mEntryToUnicode == null)
					mEntryToUnicode = GetElement<StreamElement>(sToUnicode, true, null);
				return mEntryToUnicode;
			}
			set {
				mEntryToUnicode = SetElement(sToUnicode, true, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element value cache of all claimed entries - any previously read will be read from file on demand.
		/// </summary>
		public override void ClearCache()
		{
			// Only wrapper fields are reset, because name and number entries are never cached. Any
			// new cached entry must also be nulled here, or its stale wrapper survives a reload.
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
		#endregion
	}
}
