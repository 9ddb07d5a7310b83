/*
 * Wraps a PDF dictionary and exposes four of its keys as typed properties that read and write the
 * dictionary directly, with no cached wrapper fields. An instance either wraps an existing atom or
 * indirect object, throwing when that object is rejected, or creates a new dictionary in the host
 * of a related element. Validate reads every entry in a fixed order and checks the two name
 * entries against allowed values, while GetEntryVersion maps all four keys to PDF 1.0.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;

	public class PageLabelElement : Element
	{
        public PageLabelElement()
        {
        }

        public PageLabelElement(Atoms.Atom atom, IndirectObject host) : this()
        {
			// Assign fails when the base rejects the atom or the atom is not a dictionary, and the
			// constructor then throws instead of leaving an unusable wrapper.
			if (!Assign(atom, host))
			{				
				throw new System.ArgumentException(am.bkj(1512992882));
			}
        }

        public PageLabelElement(IndirectObject obj) : this()
        {
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
        }

        public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			// Default touches neither branch, so Indirect keeps whatever value it already has when
			// Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<PageLabelElement>(this, Indirect);
		}
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A base mapping always wins, and only NotSet falls through to this class's keys; any
            // key not listed here comes back as NotSet.
            if (ver != PDFVersion.NotSet) return ver;
			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1512988249))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1512964928))
				return PDFVersion.PDF10;
			if (entry == am.bkj(1513019963))
				return PDFVersion.PDF10;
            return ver;
        }
        public override void Validate(Validation validation)
        {
            try
            {
				// The return still runs the finally block below, so Finish is called even when
				// Start declines this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context stays set only while the entries are read and is cleared in finally,
				// even when a read throws.
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string Value60 = EntryType;
				// A null value means the entry is absent and passes; any other value besides the
				// one allowed constant is reported.
				if (Value60 != am.bkj(1513012493) && Value60 != null) validation.ReportIncorrectEntryValue(Value60);
				validation.Start(am.bkj(1512988249));
				string Value61 = EntryS;
				// Five name values are accepted here, plus absence.
				if (Value61 != am.bkj(1512994389) && Value61 != am.bkj(1512987189) && Value61 != am.bkj(1513019952) && Value61 != am.bkj(1512987307) && Value61 != am.bkj(1513019912) && Value61 != null) validation.ReportIncorrectEntryValue(Value61);
				// A string that shall be used as a prefix to the numeric portion. {Optional}
				validation.Start(am.bkj(1512964928));
				// The value is read only so that a failing read is caught below and passed to
				// ReportException rather than propagating to the caller.
				_ = EntryP;
				validation.Start(am.bkj(1513019963));
				_ = EntrySt;
			}
			catch (Exception E64)			{ validation.ReportException(this, E64); }			finally			{				ValidationContext=null;				validation.Finish(this);			}        }
		public string EntryType
		{
			get { return GetName(am.bkj(1512978064)); } 
			set { SetName(am.bkj(1512978064), value); }
		}
		public string EntryS
		{
			get { return GetName(am.bkj(1512988249)); } 
			set { SetName(am.bkj(1512988249), value); }
		}
		/// <summary>
		/// A string that shall be used as a prefix to the numeric portion. {Optional}
		/// </summary>
		public string EntryP
		{
			get { return GetString(am.bkj(1512964928)); } 
			set { SetString(am.bkj(1512964928), value); }
		}
		public int? EntrySt
		{
			get { return GetNum(am.bkj(1513019963)); } 
			set { SetNum(am.bkj(1513019963), value); }
		}
        /// <summary>
        /// There are no cached fields in this class, so only the base cache needs clearing.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
	}
}
