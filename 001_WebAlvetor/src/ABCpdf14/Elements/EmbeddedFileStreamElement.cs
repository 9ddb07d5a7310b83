using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The EmbeddedFileStreamElement class represents embedded file streams.
	/// </summary>
	public class EmbeddedFileStreamElement : Element
	{
		/// <summary>
		/// The underlying EmbeddedFileParameterElement for the EMBEDDED FILE STREAM ENTRY "Params" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileParameterElement mEntryParams = null;

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileStreamElement class.
		/// </summary>
		public EmbeddedFileStreamElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileStreamElement class with the specified atom in the specified document.
		/// </summary>
		/// <param name="atom">The atom that the element is created from.</param>
		/// <param name="host">The indirect object that the atom is part of.</param>
		public EmbeddedFileStreamElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileStreamElement class retrieved from the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the element from.</param>
		public EmbeddedFileStreamElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileStreamElement class as a new object in the specified object's document,
		/// and having the specified object's initial value.
		/// </summary>
		/// <param name="relation">The element whose document the new element will belong to.</param>
		/// <param name="options">Initial options for the new object.</param>
		public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new element in the specified document, ready to be assigned.
		/// </summary>
		/// <param name="host">The document that the element should be created in.</param>
		protected override void Create(Objects.IndirectObject host)
		{
			Assign(new Objects.StreamObject(host.Soup));
		}

		/// <summary>
		/// Assigns an element's value by specifying the specific type, attached document, and specific value.
		/// </summary>
		/// <param name="atom">The specific value for the element; this is taken directly (not as a copy).</param>
		/// <param name="host">The document that the element should be attached to.</param>
		/// <returns>If the assignment was successful it returns true; otherwise it return false.</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && (Object is Objects.StreamObject));
		}

		/// <summary>
		/// An element-specific implementation of IElement.Clone.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			return Clone<EmbeddedFileStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] 
			{ 
			});
		}

		/// <summary>
		/// An element-specific implementation of IElement.GetEntryVersion.
		/// </summary>
		/// <param name="entry">The relative entry name. This could point be a value, a dictionary key, or something more complex.</param>
		/// <returns>An entry specific PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pv = base.GetEntryVersion(entry);
			if (pv != 0)
				return pv;

			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				pv = streamElement.GetEntryVersion(entry);
				if (pv != 0)
				{
					return pv;
				}
			}

			if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513011805)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513010756)) return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
			return pv;
		}

		/// <summary>
		/// Validates the element against a validation process.
		/// </summary>
		/// <param name="validation">The validation object to record errors against and to reference state.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				StreamElement streamElement = StreamElement;
				if (streamElement != null)
					streamElement.Validate(validation);

				if (streamElement == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1512978064));
				string eEntryType = EntryType;
				if (eEntryType != am.bkj(1512979251) && eEntryType != null)
					validation.ReportIncorrectEntryValue(eEntryType);

				// Subtype
				validation.Start(am.bkj(1512964490));
				string sEntrySubtype = EntrySubtype;

				// Params
				validation.Start(am.bkj(1513011805));
				EmbeddedFileParameterElement eEntryParams = EntryParams;
				if (null != eEntryParams)
					eEntryParams.Validate(validation);

				// EncryptionRevision
				validation.Start(am.bkj(1513010756));
				int? nEntryEncryptionRevision = EntryEncryptionRevision;

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Generated from XPS Schema

		// XPS code generate v14.3.0.0
		// <auto-generated />

		/// <summary>
		/// The stream element underlying this embedded file stream.
		/// </summary>
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}

		/// <summary>
		/// EMBEDDED FILE STREAM ENTRY "Type"; The name EmbeddedFile for an DOS, Mac or Unix embedded file stream, which can be used to associate an object stream dictionary with its type when it is accessed out of context (for example, from an embedded file dictionary).
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>
		/// EMBEDDED FILE STREAM ENTRY "Subtype"; A name that shall be interpreted as an Internet media type specifier, as defined in Internet RFC 2046, Multipurpose Internet Mail Extensions (MIME), Part Two: Media Types with embedded file streams in which the text “+” is replaced with the text “#2B” inside the value of this entry.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		/// <summary>
		/// EMBEDDED FILE STREAM ENTRY "Params"; An embedded file parameter dictionary containing additional, file-specific information
		/// </summary>
		public EmbeddedFileParameterElement EntryParams
		{
			get
			{
				if (mEntryParams == null) mEntryParams = GetElement<EmbeddedFileParameterElement>(am.bkj(1513011805) /* "Params" */, false, null /* no default factory */);
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetElement<EmbeddedFileParameterElement>(am.bkj(1513011805) /* "Params" */, false, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE STREAM ENTRY "EncryptionRevision"; A private entry that is added to the file stream dictionary when an embedded file stream is encrypted. This entry indicates the revision number of the encryption algorithm used. This entry is not typically used.
		/// </summary>
		public int? EntryEncryptionRevision
		{
			get { return GetNum(am.bkj(1513010756)); }
			set { SetNum(am.bkj(1513010756), value); }
		}

		/// <summary>
		/// Clears the element's underlying cache. All the element's cached children are destroyed but not unassigned, and new elements will be created on subsequent queries for cached children.
		/// This method is commonly called when a page has been flattened.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryParams = null;
		}

		#endregion
	}
}
