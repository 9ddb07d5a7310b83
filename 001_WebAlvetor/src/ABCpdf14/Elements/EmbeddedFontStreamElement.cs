using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The EmbeddedFontStreamElement class represents embedded font streams.
	/// </summary>
	public class EmbeddedFontStreamElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the EmbeddedFontStreamElement class.
		/// </summary>
		public EmbeddedFontStreamElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFontStreamElement class with the specified atom in the specified document.
		/// </summary>
		/// <param name="atom">The atom that the element is created from.</param>
		/// <param name="host">The indirect object that the atom is part of.</param>
		public EmbeddedFontStreamElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFontStreamElement class retrieved from the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the element from.</param>
		public EmbeddedFontStreamElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFontStreamElement class as a new object in the specified object's document,
		/// and having the specified object's initial value.
		/// </summary>
		/// <param name="relation">The element whose document the new element will belong to.</param>
		/// <param name="options">Initial options for the new object.</param>
		public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Clone<EmbeddedFontStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] 
			{ 
				am.bkj(1513010733), // "Length1"
				am.bkj(1513010751), // "Length2"
				am.bkj(1513010697), // "Length3"
				am.bkj(1512964490), // "Subtype"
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

			if (entry == am.bkj(1513010733)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513010751)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513010697)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF12;
			if (entry == am.bkj(1512990833)) return PDFVersion.PDF14;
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

				// Length1
				validation.Start(am.bkj(1513010733));
				int? nEntryLength1 = EntryLength1;

				// Length2
				validation.Start(am.bkj(1513010751));
				int? nEntryLength2 = EntryLength2;

				// Length3
				validation.Start(am.bkj(1513010697));
				int? nEntryLength3 = EntryLength3;

				// Subtype
				validation.Start(am.bkj(1512964490));
				string sEntrySubtype = EntrySubtype;
				if (sEntrySubtype != am.bkj(1512964423) && sEntrySubtype != am.bkj(1512964432) && sEntrySubtype != am.bkj(1513010715) && sEntrySubtype != null)
					validation.ReportIncorrectEntryValue(sEntrySubtype);

				// Metadata
				validation.Start(am.bkj(1512990833));
				MetadataStreamElement eEntryMetadata = EntryMetadata;
				if (null != eEntryMetadata)
				{
					if (null == eEntryMetadata.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryMetadata.Validate(validation);
				}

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
		/// The stream element underlying this embedded font stream.
		/// </summary>
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}

		/// <summary>
		/// EMBEDDED FONT STREAM ENTRY "Length1"; The length in bytes of the clear-text (i.e. unencrypted) portion of the embedded font program, as described in 7.5.3.2, "FontFile streams". Required. 
		/// </summary>
		public int? EntryLength1
		{
			get { return GetNum(am.bkj(1513010733)); }
			set { SetNum(am.bkj(1513010733), value); }
		}

		/// <summary>
		/// EMBEDDED FONT STREAM ENTRY "Length2"; The length in bytes of the encrypted portion of the embedded font program, as described in 7.5.3.2, "FontFile streams".
		/// </summary>
		public int? EntryLength2
		{
			get { return GetNum(am.bkj(1513010751)); }
			set { SetNum(am.bkj(1513010751), value); }
		}

		/// <summary>
		/// EMBEDDED FONT STREAM ENTRY "Length3"; The length in bytes of the fixed content portion of the embedded font program, as described in 7.5.3.2, "FontFile streams".
		/// </summary>
		public int? EntryLength3
		{
			get { return GetNum(am.bkj(1513010697)); }
			set { SetNum(am.bkj(1513010697), value); }
		}

		/// <summary>
		/// EMBEDDED FONT STREAM ENTRY "Subtype"; A name specifying the format of the embedded font program.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		/// <summary>
		/// Clears the element's underlying cache. All the element's cached children are destroyed but not unassigned, and new elements will be created on subsequent queries for cached children.
		/// This method is commonly called when a page has been flattened.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion
	}
}
