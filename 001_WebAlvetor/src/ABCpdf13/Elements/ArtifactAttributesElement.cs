/*
 * Models an artifact attributes dictionary with a required O entry and optional Type, BBox and
 * Subtype entries, each dated to PDF 2.0 unless the base class gives a version. Validate checks
 * the entries in turn against fixed sets of allowed names and hands the BBox rectangle to its own
 * Validate. Any exception raised during validation is reported rather than thrown. The BBox
 * element is read lazily, held in mEntryBBox and dropped by ClearCache.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	public class ArtifactAttributesElement : AttributesElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;

		public ArtifactAttributesElement() { }
		public ArtifactAttributesElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) { throw new ArgumentException(IDS._ASSIGN_FAILED); } }
		public ArtifactAttributesElement(IndirectObject obj) : this() { if(!Assign(obj)) { throw new ArgumentException(IDS._ASSIGN_FAILED); } }
		public ArtifactAttributesElement(Element relation, CreationOptions options=CreationOptions.Default) : this() { if(options==CreationOptions.Indirect) { Indirect=true; } if(options==CreationOptions.Direct) { Indirect=false; } Create(relation.Host); }

		public override object Clone() { return Clone<ArtifactAttributesElement>(this, Indirect); }

		/// <summary>
		/// Adds O to whatever entries the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { IDS._ENTRY_O });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res = base.GetEntryVersion(entry);
			// The base class's version wins; only entries it leaves at the default get the PDF 2.0
			// mapping below, and any other name stays at the default.
			if(res!=default(PDFVersion)) { return res; }
			if(entry==IDS._ENTRY_O) { res=PDFVersion.PDF20; }
			else if(entry==IDS._ENTRY_TYPE) { res=PDFVersion.PDF20; }
			else if(entry==IDS._ENTRY_BBOX) { res=PDFVersion.PDF20; }
			else if(entry==IDS._ENTRY_SUBTYPE) { res=PDFVersion.PDF20; }
			return res;
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called after every
				// Start(this).
				if(!validation.Start(this)) { return; }
				base.Validate(validation);
				// Set only for these checks; the finally block resets it to null even after an
				// exception.
				ValidationContext=validation;

				validation.Start(IDS._ENTRY_O);
				string o = EntryO;
				// A missing O is reported as missing, and a present O outside the five allowed
				// names is reported as an incorrect value.
				if(o==null) { validation.ReportMissingRequiredEntry(); }
				else if(o!=IDS._O_LAYOUT && o!=IDS._O_PAGINATION && o!=IDS._O_PAGE && o!=IDS._O_BACKGROUND && o!=IDS._O_TABLECELL && o!=null) { validation.ReportIncorrectEntryValue(o); }

				validation.Start(IDS._ENTRY_TYPE);
				string type = EntryType;
				// Type and Subtype are optional: null passes, and any other name outside the
				// listed ones is reported.
				if(type!=IDS._TYPE_PAGINATION && type!=IDS._TYPE_LAYOUT && type!=IDS._O_LAYOUT && type!=IDS._TYPE_PAGE && type!=IDS._TYPE_INLINE && type!=null) { validation.ReportIncorrectEntryValue(type); }
				validation.Start(IDS._ENTRY_BBOX);
				RectangleElement bbox = EntryBBox;
				if(bbox!=null) { bbox.Validate(validation); }

				validation.Start(IDS._ENTRY_SUBTYPE);
				string subtype = EntrySubtype;
				if(subtype!=IDS._ST_HEADER && subtype!=null) { validation.ReportIncorrectEntryValue(subtype); }

			} catch(Exception x) {
				validation.ReportException(this, x);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}

		}

		public string EntryType { get { return GetName(IDS._ENTRY_TYPE); } set { SetName(IDS._ENTRY_TYPE, value); } }

		/// <summary>
		/// The setter stores what SetElement returns, so the cached value matches what was written.
		/// </summary>
		public RectangleElement EntryBBox { get { if(mEntryBBox==null) { mEntryBBox = GetElement<RectangleElement>(IDS._ENTRY_BBOX, false, null); } return mEntryBBox; } set { mEntryBBox = SetElement<RectangleElement>(IDS._ENTRY_BBOX, false, null, value); } }

		public string EntrySubtype { get { return GetName(IDS._ENTRY_SUBTYPE); } set { SetName(IDS._ENTRY_SUBTYPE, value); } }

		public override void ClearCache() { base.ClearCache(); mEntryBBox=null; }

	}

}
