using System.Collections.Generic;
using System;
#nullable enable

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning restore 1591

	/// <summary>
	/// Represents a document part element.
	/// </summary>
	public class DocumentPartElement : Element {
		#region Caches


		/// <summary>
		/// Each cache holds the wrapper created on first read; ClearCache must reset every one of
		/// these fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryParent entry.
		/// </summary>
		protected DocumentPartElement? mEntryParent;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryDParts entry.
		/// </summary>
		protected ArrayElement<Element>? mEntryDParts;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryStart entry.
		/// </summary>
		protected PageObjectElement? mEntryStart;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryEnd entry.
		/// </summary>
		protected PageObjectElement? mEntryEnd;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryDPM entry.
		/// </summary>
		protected Element? mEntryDPM;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryAF entry.
		/// </summary>
		protected ArrayElement<FileSpecificationElement>? mEntryAF;

		#endregion

		/// <summary>
		/// Creates a document part element.
		/// </summary>
		public DocumentPartElement() : base() {
			// Document parts are indirect objects by default, as Parent and Dp references require.
			Indirect = true;
		}

		/// <summary>
		/// Creates a document part element from the supplied atom.
		/// </summary>
		/// <param name="atom">The atom to parse the document part element from. This can either 
		/// be a dictionary atom or a reference atom to a dictionary atom.</param>
		/// <param name="host">The PDF document that the atom relates to. This is used to resolve references 
		/// for modification and can be null if no modification is required.</param>
		public DocumentPartElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create a document part from the supplied indirect object. If the indirect object 
		/// contains more than 1 object it will only be used if it is a dictionary.
		/// </summary>
		public DocumentPartElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new copy of document part relation, and inserts it into the relation's PDF document.
		/// </summary>
		/// <param name="relation">An related element that helps to define the destination of the copied non-root 
		/// objects. The element's <see cref="Element.Host" qualifyHint="false"/> property cannot be null.</param>
		public DocumentPartElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default keeps Indirect true from the parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom to the current element. This should be done very carefully since the 
		/// object will be left in an inconsistent state, primarily used by Doc.Objects.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) {
			// Succeeds only when the base accepts the atom and the resolved atom is a dictionary.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}

		/// <summary>
		/// Create a copy of the current element
		/// </summary>
		public override object Clone() {
			return Element.Clone<DocumentPartElement>(this, Indirect);
		}

		/// <summary>
		/// Adds this dictionary's required entries after those the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512976456),
			});
		}

		/// <summary>
		/// Get the minimum PDF version that a named entry can be exported into PDF from.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			var res = base.GetEntryVersion(entry);
			if (res != 0)
				return res;

			// Every entry of a document part dictionary requires PDF 2.0.
			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1512976456))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1513012963))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1513012988))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1513012936))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1513012934))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1512994759))
				return PDFVersion.PDF20;

			return 0;
		}

		/// <summary>
		/// Implements the Validate method specified in the <see cref="Element"/> object, applicable element 
		/// levels are published below.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				{
					string? entry = EntryType;
					if (entry != am.bkj(1513012956) && entry != null)
						validation.ReportIncorrectEntryValue(entry);
				}

				validation.Start(am.bkj(1512976456));
				{
					// Parent is required and must be an indirect reference; a missing value is
					// reported and no further checks run for it.
					DocumentPartElement? element = EntryParent;
					if (element == null)
						validation.ReportMissingRequiredEntry();
					if (element != null) {
						// An element with no Ref was stored directly rather than by reference.
						if ((element.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();
						element.Validate(validation);
					}
				}

				validation.Start(am.bkj(1513012963));
				// The array is validated only when present, although DParts is listed as required.
				if (EntryDParts != null) {
					var coll = EntryDParts;
					var count = coll.Count;
					try {
						// mEntryDParts is set by the EntryDParts read just above, so it is
						// non-null here; the context is cleared in finally even if an item throws.
						mEntryDParts.ValidationContext = ValidationContext;
						for (int n = 0; n < count; ++n) {
							// Null items are skipped rather than reported.
							Element? element = coll[n];
							if (element != null) {
								element.Validate(validation);
							}
						}
					} finally {
						mEntryDParts.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513012988));
				{
					PageObjectElement? element = EntryStart;
					// Start and End are checked for indirectness only when present.
					if (element != null) {
						if ((element.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();
						element.Validate(validation);
					}
				}

				validation.Start(am.bkj(1513012936));
				{
					PageObjectElement? element = EntryEnd;
					if (element != null) {
						if ((element.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();
						element.Validate(validation);
					}
				}

				validation.Start(am.bkj(1513012934));
				{
					Element? element = EntryDPM;
					if (element != null)
						element.Validate(validation);
				}

				validation.Start(am.bkj(1512994759));
				if (EntryAF != null) {
					var coll = EntryAF;
					var count = coll.Count;
					try {
						// Same context handling as DParts: set for the loop and cleared in
						// finally.
						mEntryAF.ValidationContext = ValidationContext;
						for (int n = 0; n < count; ++n) {
							FileSpecificationElement? element = coll[n];
							if (element != null) {
								element.Validate(validation);
							}
						}
					} finally {
						mEntryAF.ValidationContext = null;
					}
				}
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				// Finish runs on every path so Start and Finish stay paired.
				validation.Finish(this);
			}
		}

		#region Data Accessors

		/// <summary>
		/// Optional. The type of PDF object that this dictionary describes.
		/// </summary>
		public string? EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>
		/// Required; indirect reference. The parent of this node in the hierarchy document part tree.
		/// </summary>
		public DocumentPartElement? EntryParent {
			get {
				if (mEntryParent == null) {
					// True marks the entry as an indirect reference; a null result is not cached.
					mEntryParent = GetElement<DocumentPartElement>(am.bkj(1512976456), true, null);
				}
				return mEntryParent;
			}
			set {
				mEntryParent = SetElement<DocumentPartElement>(am.bkj(1512976456), true, null, value);
			}
		}

		/// <summary>
		/// Required; array of dictionaries or dictionary references. The immediate document parts of this document part.
		/// </summary>
		public ArrayElement<Element>? EntryDParts {
			get {
				if (mEntryDParts == null) {
					// Items are built by autodetection, so each may be any Element subtype.
					mEntryDParts = GetArrayElement<Element>(am.bkj(1513012963), true, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryDParts;
			}
			set {
				// The cache takes the array returned by SetArrayElement rather than the value
				// passed in.
				mEntryDParts = SetArrayElement<Element>(am.bkj(1513012963), true, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Required; indirect reference. The first page within this document part.
		/// </summary>
		/// <remarks>
		/// <para>The first page within this document part. This page shall be either the first page 
		/// whose content is defined by this document part or has one or more placed resources within 
		/// this document part.</para>
		/// </remarks>
		public PageObjectElement? EntryStart {
			get {
				if (mEntryStart == null) {
					// Start and End both require an indirect page reference, hence true.
					mEntryStart = GetElement<PageObjectElement>(am.bkj(1513012988), true, null);
				}
				return mEntryStart;
			}
			set {
				mEntryStart = SetElement<PageObjectElement>(am.bkj(1513012988), true, null, value);
			}
		}

		/// <summary>
		/// Required; indirect reference. The last page within this document part.
		/// </summary>
		/// <remarks>
		/// <para>The last page within this document part. This page shall be either the last page whose 
		/// content is defined by this document part or has one or more placed resources within this 
		/// document part.</para>
		/// </remarks>
		public PageObjectElement? EntryEnd {
			get {
				if (mEntryEnd == null) {
					mEntryEnd = GetElement<PageObjectElement>(am.bkj(1513012936), true, null);
				}
				return mEntryEnd;
			}
			set {
				mEntryEnd = SetElement<PageObjectElement>(am.bkj(1513012936), true, null, value);
			}
		}

		/// <summary>
		/// Optional; dictionary. A DPM dictionary that contains metadata about a document part.
		/// </summary>
		public Element? EntryDPM {
			get {
				if (mEntryDPM == null) {
					// DPM is read as a plain Element with no specific wrapper type.
					mEntryDPM = GetElement<Element>(am.bkj(1513012934), false, null);
				}
				return mEntryDPM;
			}
			set {
				mEntryDPM = SetElement<Element>(am.bkj(1513012934), false, null, value);
			}
		}

		/// <summary>
		/// Optional; array of file specification dictionaries. An array of file specification 
		/// dictionaries that reference files associated with a document part dictionary.
		/// </summary>
		public ArrayElement<FileSpecificationElement>? EntryAF {
			get {
				if (mEntryAF == null) {
					// Items are built through the file specification factory.
					mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set {
				mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears cached properties held in the element. This is useful when sharing elements 
		/// between PDF documents, passing from one PDF document to another. A call to the 
		/// method has the potential to impact performance, so it should be used sparingly.
		/// </summary>
		public override void ClearCache() {
			// All six caches are dropped so the next read reloads them from the dictionary.
			base.ClearCache();
			this.mEntryParent = null;
			this.mEntryDParts = null;
			this.mEntryStart = null;
			this.mEntryEnd = null;
			this.mEntryDPM = null;
			this.mEntryAF = null;
		}
	}
}
