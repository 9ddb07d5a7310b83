using System;
#nullable enable

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning restore 1591

	/// <summary>
	/// Represents a document information element.
	/// </summary>
	public class DocumentInformationElement : Element {
		/// <summary>
		/// Creates a document information element.
		/// </summary>
		public DocumentInformationElement() : base() {
			// This dictionary is placed as an indirect object by default.
			Indirect = true;
			// Entries beyond the named ones are accepted, so custom keys do not count as unknown.
			AnyEntryOK = true;
		}

		/// <summary>
		/// Creates a document information element from the supplied atom.
		/// </summary>
		/// <param name="atom">The atom to parse the document information element from. This can either 
		/// be a dictionary atom or a reference atom to a dictionary atom.</param>
		/// <param name="host">The PDF document that the atom relates to. This is used to resolve references 
		/// for modification and can be null if no modification is required.</param>
		public DocumentInformationElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create a document information from the supplied indirect object. If the indirect object 
		/// contains more than 1 object it will only be used if it is a dictionary.
		/// </summary>
		public DocumentInformationElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new copy of document information relation, and inserts it into the relation's PDF document.
		/// </summary>
		/// <param name="relation">An related element that helps to define the destination of the copied non-root 
		/// objects. The element's <see cref="Element.Host" qualifyHint="false"/> property cannot be null.</param>
		public DocumentInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<DocumentInformationElement>(this, Indirect);
		}

		/// <summary>
		/// Get the minimum PDF version that a named entry can be exported into PDF from.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			var res = base.GetEntryVersion(entry);
			if (res != 0)
				return res;

			// Several entries combine a minimum version with the PDF 2.0 deprecation flag into one
			// value.
			if (entry == am.bkj(1513011573))
				return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;

			if (entry == am.bkj(1513011521))
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;

			if (entry == am.bkj(1512992675))
				return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;

			if (entry == am.bkj(1513011518))
				return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;

			if (entry == am.bkj(1513011538))
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;

			if (entry == am.bkj(1513011465))
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;

			// The two date entries carry no deprecation flag, unlike the other text entries.
			if (entry == am.bkj(1512991744))
				return PDFVersion.PDF10;

			if (entry == am.bkj(1512991798))
				return PDFVersion.PDF11;

			if (entry == am.bkj(1513011500))
				return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;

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

				validation.Start(am.bkj(1513011573));
				{
					// Reading the string is the only check; a read that throws is reported by the
					// catch below.
					_ = EntryTitle;
				}

				validation.Start(am.bkj(1513011521));
				{
					_ = EntryAuthor;
				}

				validation.Start(am.bkj(1512992675));
				{
					_ = EntrySubject;
				}

				validation.Start(am.bkj(1513011518));
				{
					_ = EntryKeywords;
				}

				validation.Start(am.bkj(1513011538));
				{
					_ = EntryCreator;
				}

				validation.Start(am.bkj(1513011465));
				{
					_ = EntryProducer;
				}

				validation.Start(am.bkj(1512991744));
				{
					_ = EntryCreationDate;
				}

				validation.Start(am.bkj(1512991798));
				{
					_ = EntryModDate;
				}

				validation.Start(am.bkj(1513011500));
				{
					string? entry = EntryTrapped;
					// Trapped is a name restricted to three accepted values; a missing entry is
					// not reported.
					if (entry != am.bkj(1513011480) && entry != am.bkj(1513011479) && entry != am.bkj(1512969958) && entry != null)
						validation.ReportIncorrectEntryValue(entry);
				}
			} catch (Exception ex) {
				// Exceptions from any entry read are reported against this element instead of
				// propagating.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Data Accessors

		/// <summary>
		/// Optional. The documents title.
		/// </summary>
		public string? EntryTitle {
			get {
				return GetString(am.bkj(1513011573));
			}
			set {
				SetString(am.bkj(1513011573), value);
			}
		}

		/// <summary>
		/// Optional. The name of the person who created the document.
		/// </summary>
		public string? EntryAuthor {
			get {
				return GetString(am.bkj(1513011521));
			}
			set {
				SetString(am.bkj(1513011521), value);
			}
		}

		/// <summary>
		/// Optional. The subject of the document.
		/// </summary>
		public string? EntrySubject {
			get {
				return GetString(am.bkj(1512992675));
			}
			set {
				SetString(am.bkj(1512992675), value);
			}
		}

		/// <summary>
		/// Optional. Keywords associated with the document.
		/// </summary>
		public string? EntryKeywords {
			get {
				return GetString(am.bkj(1513011518));
			}
			set {
				SetString(am.bkj(1513011518), value);
			}
		}

		/// <summary>
		/// Optional. If the document was converted to PDF from another format, the name of the conforming product that 
		/// created the original document from which it was converted.
		/// </summary>
		public string? EntryCreator {
			get {
				return GetString(am.bkj(1513011538));
			}
			set {
				SetString(am.bkj(1513011538), value);
			}
		}

		/// <summary>
		/// Optional. If the document was converted to PDF from another format, the name of the conforming product that 
		/// converted it to PDF.
		/// </summary>
		public string? EntryProducer {
			get {
				return GetString(am.bkj(1513011465));
			}
			set {
				SetString(am.bkj(1513011465), value);
			}
		}

		/// <summary>
		/// Optional. The date and time the document was created, in human-readable form ( 7.9.4, "Dates").
		/// </summary>
		public string? EntryCreationDate {
			get {
				return GetString(am.bkj(1512991744));
			}
			set {
				SetString(am.bkj(1512991744), value);
			}
		}

		/// <summary>
		/// Optional (PDF 1.1). The date and time the document was most recently modified, in human-readable form ( 7.9.4, 
		/// "Dates").
		/// </summary>
		public string? EntryModDate {
			get {
				return GetString(am.bkj(1512991798));
			}
			set {
				SetString(am.bkj(1512991798), value);
			}
		}

		/// <summary>
		/// Optional (PDF 1.3). A name object indicating whether the document has been modified to include trapping information ( 
		/// 14.11.6, "Trapping Support").
		/// </summary>
		public string? EntryTrapped {
			get {
				return GetName(am.bkj(1513011500));
			}
			set {
				SetName(am.bkj(1513011500), value);
			}
		}
		#endregion

		/// <summary>
		/// Clears cached properties held in the element. This is useful when sharing elements 
		/// between PDF documents, passing from one PDF document to another. A call to the 
		/// method has the potential to impact performance, so it should be used sparingly.
		/// </summary>
		public override void ClearCache() {
			// No child objects are cached here, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
