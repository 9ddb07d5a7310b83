/*
 * Wraps a dictionary-backed stream object and exposes its cross-reference entries as typed
 * properties, checking them in a Validation pass. Constructors either bind to an existing atom or
 * object, throwing ArgumentException when Assign rejects it, or build a new stream in the related
 * element's host. Array and element entries are fetched lazily and cached in protected fields that
 * ClearCache resets, while scalar entries are read from the atom on each access. GetEntryVersion
 * asks the base class, then the attached stream element, then its own table. Validate walks the
 * entries in a fixed order, attaching the validation context to itself and to cached arrays only
 * for the duration of the checks.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Cross reference stream element.
	/// </summary>
	public class CrossReferenceStreamElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public CrossReferenceStreamElement()
		{
			// Indirect by default; the relation constructor only overrides this for Indirect or
			// Direct options, so CreationOptions.Default keeps the element indirect.
			Indirect = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">A host.</param>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host) :
			this()
		{
			// Assign returning false means the atom is not usable here, for example one that is
			// not a DictAtom, and construction fails instead of yielding a half-bound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">An object.</param>
		public CrossReferenceStreamElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">An element with a relation.</param>
		/// <param name="options">Creation options.</param>
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Only the relation's Host is used; the new stream is created in that host, not
			// attached to the relation itself.
			Create(relation.Host);
		}

		#endregion

		#region Elements.Implementation

		/// <summary>
		/// Create underlying atom tree.
		/// </summary>
		/// <param name="host">Host.</param>
		override protected void Create(IndirectObject host)
		{
			// Backs the element with a fresh StreamObject in the host's Soup, so newly created
			// elements carry a stream rather than a bare dictionary.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Assign element to an atom.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Logical host.</param>
		/// <returns>True if assignment succeeded.</returns>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			// Short-circuit order matters: Atom is only inspected after base.Assign has bound it,
			// and the element is rejected unless that atom is a DictAtom.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}

		///<inheritdoc/>
		override public object Clone()
		{
			// Passes the current Indirect flag so the copy is made with the same directness as
			// this element.
			return Clone<CrossReferenceStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends this class's seven keys after whatever the base class listed, so base
			// entries come first.
			entries.AddRange(new string[] {am.bkj(1512978064),am.bkj(1512991803),am.bkj(1512997266),am.bkj(1512983319),am.bkj(1512997225),am.bkj(1512997220),am.bkj(1512997238)});
		}

		/// <summary>
		/// Get the PDF version for an entry.
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A version.</returns>
		override public PDFVersion GetEntryVersion(string entry)
		{
			// First non-None answer wins: base class, then the stream element's own keys, then the
			// table below; a key found nowhere returns None.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) {
				return result;
			}
			StreamElement e = StreamElement;
			if (e != null) {
				result = e.GetEntryVersion(entry);
				if (result != PDFVersion.None) {
					return result;
				}
			}
			if (entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512991803)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997210)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997266)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512983319)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997225)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997220)) {
				// Two keys in this table map to PDF11 and the rest to PDF10; for example a key
				// unknown to the base and stream but equal to this one yields PDF11.
				result = PDFVersion.PDF11;
			} else if (entry == am.bkj(1512997199)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997238)) {
				result = PDFVersion.PDF11;
			}
			return result;
		}

		/// <inheritdoc/>
		override public void Validate(Validation validation)
		{
			// A return inside try still runs the finally block, so Finish and the context reset
			// happen even when Start declines the element.
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so the nested checks below, such as the indirect-object
				// reports, use this validation; cleared in finally.
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if (stream != null) {
					stream.Validate(validation);
				}
				if (stream == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512978064));
				string typeValue = EntryType;
				if (typeValue == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (typeValue != am.bkj(1512997206) && typeValue != null) {
					validation.ReportIncorrectEntryValue(typeValue);
				}
				validation.Start(am.bkj(1512991803));
				int? size = EntrySize;
				if (!size.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				// A lifted comparison on a null size is false, so only a present, non-positive
				// value is reported here; absence was reported just above.
				if (size <= 0) {
					validation.ReportIncorrectEntryValue(size.ToString());
				}
				if (GetEntryHasReferences(am.bkj(1512991803))) {
					validation.ReportIncorrectEntryValue(size.ToString());
				}
				validation.Start(am.bkj(1512997210));
				IList<int> vIndex = EntryIndex;
				if (GetEntryHasReferences(am.bkj(1513027506))) {
					validation.ReportIncorrectEntryValue(vIndex.ToString());
				}
				if (vIndex != null) {
					int count = vIndex.Count;
					if (count % 2 != 0) {
						// The post-decrement reports the original odd count and then drops the
						// unpaired last value, so the pair loop never reads past the end.
						validation.ReportIncorrectNumberOfEntries(count + 1, count--);
					}
					try {
						// Safe to dereference because a non-null vIndex came from the EntryIndex
						// getter, which stores the same object in mEntryIndex.
						mEntryIndex.ValidationContext = ValidationContext;
						int start = -1;
						for (int k = 0; k < count; k += 2) {
							int iStart = vIndex[k];
							int iSize = vIndex[k + 1];
							// Subsections must be non-negative and strictly ascending: [0,5,10,3]
							// passes (start becomes 4, then 12), while [0,5,3,2] is reported
							// because 4 >= 3; only the first bad pair is reported.
							if (iStart < 0 || iSize < 0 || start >= iStart) {
								validation.ReportIncorrectEntryValue(vIndex.ToString());
								break;
							}
							// A zero-size subsection leaves start unchanged, so the next pair is
							// compared with the last non-empty one.
							if (iSize > 0) {
								start = iStart + iSize - 1;
							}
						}
					} finally {
						// Detached in finally so the cached array does not keep reporting into
						// this validation after a break or exception.
						mEntryIndex.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512997266));
				int? prev = EntryPrev;
				if (GetEntryHasReferences(am.bkj(1512997266))) {
					validation.ReportIncorrectEntryValue(prev.ToString());
				}
				validation.Start(am.bkj(1512983319));
				IList<int> w = EntryW;
				if (w == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (w != null) {
					int count = w.Count;
					try {
						mEntryW.ValidationContext = ValidationContext;
						for (int k = 0; k < count; k++) {
							int wVal = w[k];
							// Only the first negative width is reported because the loop stops
							// there.
							if (wVal < 0) {
								validation.ReportIncorrectEntryValue(wVal.ToString());
								break;
							}
						}
					} finally {
						mEntryW.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512997225));
				CatalogElement root = EntryRoot;
				if (root == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (root != null) {
					// Root and Info are reported when they have no Ref, meaning they are held
					// directly instead of as indirect objects.
					if (root.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					root.Validate(validation);
				}
				validation.Start(am.bkj(1512997220));
				EncryptionElement encrypt = EntryEncrypt;
				if (encrypt != null) {
					encrypt.Validate(validation);
				}
				validation.Start(am.bkj(1512997199));
				DocumentInformationElement info = EntryInfo;
				if (info != null) {
					if (info.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					info.Validate(validation);
				}
				validation.Start(am.bkj(1512997238));
				IList<string> id = EntryID;
				if (id != null) {
					int count = id.Count;
					// Expects exactly two strings and reports expected 2 against the actual count,
					// then still reads whatever entries exist.
					if (count != 2) {
						validation.ReportIncorrectNumberOfEntries(2, count);
					}
					try {
						mEntryID.ValidationContext = ValidationContext;
						for (int k = 0; k < count; k++) {
							string s = id[k];
						}
					} finally {
						mEntryID.ValidationContext = null;
					}
				}
			} catch (Exception exception) {
				// Exceptions thrown while reading entries are recorded against this element
				// instead of escaping Validate.
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Documented

		/// <summary>
		/// Element <c>StreamElement</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public StreamElement StreamElement
		{
			get {
				return GetStreamElement();
			}
		}

		/// <summary>
		/// Element <c>Type</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryType
		{
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>
		/// Element <c>Size</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public int? EntrySize
		{
			get {
				return GetNum(am.bkj(1512991803));
			}
			set {
				SetNum(am.bkj(1512991803), value);
			}
		}

		/// <summary>
		/// Element <c>Index</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public IList<int> EntryIndex
		{
			get {
				if (mEntryIndex == null) {
					// An absent entry leaves the cache null, so each later read tries the lookup
					// again.
					mEntryIndex = GetAtomicArrayElement<int>(am.bkj(1512997210), false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set {
				// The previous cached wrapper is passed in and the returned one replaces it,
				// keeping cache and atom in step.
				mEntryIndex = SetAtomicArrayElement(am.bkj(1512997210), AtomicTypes.Numbers, mEntryIndex, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIndex;

		/// <summary>
		/// Element <c>Prev</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public int? EntryPrev
		{
			get {
				return GetNum(am.bkj(1512997266));
			}
			set {
				SetNum(am.bkj(1512997266), value);
			}
		}

		/// <summary>
		/// Element <c>W</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public IList<int> EntryW
		{
			get {
				if (mEntryW == null) {
					mEntryW = GetAtomicArrayElement<int>(am.bkj(1512983319), false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set {
				mEntryW = SetAtomicArrayElement(am.bkj(1512983319), AtomicTypes.Numbers, mEntryW, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryW;

		/// <summary>
		/// Element <c>Root</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public CatalogElement EntryRoot
		{
			get {
				if (mEntryRoot == null) {
					// Root and Info are looked up with true and no factory, whereas Encrypt passes
					// false and the encryption factory.
					mEntryRoot = GetElement<CatalogElement>(am.bkj(1512997225), true, null);
				}
				return mEntryRoot;
			}
			set {
				mEntryRoot = SetElement(am.bkj(1512997225), true, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;

		/// <summary>
		/// Element <c>Encrypt</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public EncryptionElement EntryEncrypt
		{
			get {
				if (mEntryEncrypt == null) {
					mEntryEncrypt = GetElement<EncryptionElement>(am.bkj(1512997220), false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = SetElement(am.bkj(1512997220), false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;

		/// <summary>
		/// Element <c>Info</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public DocumentInformationElement EntryInfo
		{
			get {
				if (mEntryInfo == null) {
					mEntryInfo = GetElement<DocumentInformationElement>(am.bkj(1512997199), true, null);
				}
				return mEntryInfo;
			}
			set {
				mEntryInfo = SetElement(am.bkj(1512997199), true, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;

		/// <summary>
		/// Element <c>ID</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public IList<string> EntryID
		{
			get {
				if (mEntryID == null) {
					mEntryID = GetAtomicArrayElement<string>(am.bkj(1512997238), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set {
				mEntryID = SetAtomicArrayElement(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;

		/// <summary>
		///  Releases cached entry factories and data.
		/// </summary>
		override public void ClearCache()
		{
			// Resets all six cached fields so the next property read rebuilds them from the atoms;
			// a newly added cached field must be cleared here too.
			base.ClearCache();
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}
		#endregion
	} // CrossReferenceStreamElement
} // WebAlvetor.ABCpdf12.Elements
