using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>DocumentInformationElement holds document metadata.</summary>
	public class DocumentInformationElement : Element {
		/// <summary>Create a new, blank element.</summary>
		/// <remarks>Blank elements enable you to describe indirect objects. Use it to create a top-level
		/// container and then call Create for any child elements.
		/// This is useful when creating indirect objects, but is not desirable when creating direct objects
		/// as the object will not be associated with a host of indirect objects.</remarks>
		public DocumentInformationElement() {
			// Defaults to an indirect object, and AnyEntryOK lets entries outside the known list
			// be kept without complaint.
			Indirect=true;
			AnyEntryOK=true;
		}

		/// <summary>Create an element of a specific type that points to an atom.</summary>
		/// <remarks>This is, in part, an internal function. ABCpdf uses it during parsing.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="atom">Initial content.</param>
		/// <param name="host">The host of indirect objects.</param>
		public DocumentInformationElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an element of a specific type that points to an IndirectObject.</summary>
		/// <remarks>Associates the element with a parent IndirectObject and
		/// encapsulates the atom of that IndirectObject.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="obj">Indirect object to use.</param>
		public DocumentInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create an element that is logically related to the specified element.</summary>
		/// <remarks>Use this to create a new element that can be used as part of an existing structure.
		/// The new element will be in an indirect object if the related element has an indirect host, and
		/// will be in "free space" otherwise.</remarks>
		/// <param name="relation">Item to which the new element is being added.</param>
		/// <param name="options">Forces object type, if set to something other than Default.</param>
		public DocumentInformationElement(Element relation,CreationOptions options=CreationOptions.Default) : this() { 
			if (options==CreationOptions.Indirect) Indirect=true;
			else if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>This thin wrapper sets an Element to refer to a new nominal atom.</summary>
		/// <remarks>
		/// The primary purpose is to check added items.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) { return base.Assign(atom,host) && Atom is DictAtom; }

		/// <summary>Clones the entire element, resulting in a completely independent copy, detached from any
		/// underlying objects.</summary>
		/// <remarks>You can build detached elements into PDF objects by passing them to Element.Create. Clone
		/// is useful when you have an element that you wish to embed in more than one place.</remarks>
		/// <returns>Deep copy of the element.</returns>
		public override object Clone() { return Clone<DocumentInformationElement>(this,Indirect); }

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res=base.GetEntryVersion(entry);
			if (res!=0) return res;
			// Most entries are also flagged as deprecated in PDF 2.0; CreationDate and ModDate
			// carry only their introducing version.
			if (entry==am.bkj(1513011573)) return PDFVersion.PDF11|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1513011521)) return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1512992675)) return PDFVersion.PDF11|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1513011518)) return PDFVersion.PDF11|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1513011538)) return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1513011465)) return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			if (entry==am.bkj(1512991744)) return PDFVersion.PDF10;
			if (entry==am.bkj(1512991798)) return PDFVersion.PDF11;
			if (entry==am.bkj(1513011500)) return PDFVersion.PDF13|PDFVersion.PDF20Deprecated;
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				// Text entries are read so any failure while decoding them reaches the catch;
				// their values themselves are not checked.
				validation.Start(am.bkj(1513011573));
				string entryTitle=EntryTitle;
				validation.Start(am.bkj(1513011521));
				string entryAuthor=EntryAuthor;
				validation.Start(am.bkj(1512992675));
				string entrySubject=EntrySubject;
				validation.Start(am.bkj(1513011518));
				string entryKeywords=EntryKeywords;
				validation.Start(am.bkj(1513011538));
				string entryCreator=EntryCreator;
				validation.Start(am.bkj(1513011465));
				string entryProducer=EntryProducer;
				validation.Start(am.bkj(1512991744));
				string entryCreationDate=EntryCreationDate;
				validation.Start(am.bkj(1512991798));
				string entryModDate=EntryModDate;
				validation.Start(am.bkj(1513011500));
				string entryTrapped=EntryTrapped;
				// Trapped may be absent or one of three permitted names; anything else is
				// reported.
				if (entryTrapped!=am.bkj(1513011480) && entryTrapped!=am.bkj(1513011479) && entryTrapped!=am.bkj(1512969958) && entryTrapped!=null) validation.ReportIncorrectEntryValue(entryTrapped);
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets/sets the Title entry.</summary>
		public string EntryTitle {
			get { return GetString(am.bkj(1513011573)); } 
			set { SetString(am.bkj(1513011573),value); } 
		}
		/// <summary>Gets/sets the Author entry.</summary>
		public string EntryAuthor {
			get { return GetString(am.bkj(1513011521)); } 
			set { SetString(am.bkj(1513011521),value); } 
		}
		/// <summary>Gets/sets the Subject entry.</summary>
		public string EntrySubject {
			get { return GetString(am.bkj(1512992675)); } 
			set { SetString(am.bkj(1512992675),value); } 
		}
		/// <summary>Gets/sets the Keywords entry.</summary>
		public string EntryKeywords {
			get { return GetString(am.bkj(1513011518)); } 
			set { SetString(am.bkj(1513011518),value); } 
		}
		/// <summary>Gets/sets the Creator entry.</summary>
		public string EntryCreator {
			get { return GetString(am.bkj(1513011538)); } 
			set { SetString(am.bkj(1513011538),value); } 
		}
		/// <summary>Gets/sets the Producer entry.</summary>
		public string EntryProducer {
			get { return GetString(am.bkj(1513011465)); } 
			set { SetString(am.bkj(1513011465),value); } 
		}
		/// <summary>Gets/sets the CreationDate entry.</summary>
		public string EntryCreationDate {
			get { return GetString(am.bkj(1512991744)); } 
			set { SetString(am.bkj(1512991744),value); } 
		}
		/// <summary>Gets/sets the ModDate entry.</summary>
		public string EntryModDate {
			get { return GetString(am.bkj(1512991798)); } 
			set { SetString(am.bkj(1512991798),value); } 
		}
		/// <summary>Gets/sets the Trapped entry.</summary>
		public string EntryTrapped {
			get { return GetName(am.bkj(1513011500)); } 
			set { SetName(am.bkj(1513011500),value); } 
		}

		/// <summary>Clears all cached results related to this element and all its children.</summary>
		public override void ClearCache() { base.ClearCache(); }
	}
}
