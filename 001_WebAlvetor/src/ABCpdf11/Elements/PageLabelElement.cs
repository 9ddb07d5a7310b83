/*
 * Wraps a PDF dictionary element with two name entries, a string entry and a nullable integer
 * entry. All four are read and written directly through base accessors, with no cached fields.
 * Validate reads each entry under its own validation step. A name entry is reported only when it
 * is present and outside its fixed set of allowed values.
 */
using System;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
		public class PageLabelElement : Element
		{
		public PageLabelElement() : base() { }
		/// <summary>
		/// Throws ArgumentException when Assign fails, including for atoms that are not a DictAtom.
		/// </summary>
		public PageLabelElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public PageLabelElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public PageLabelElement(Element relation,CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		// Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}


		public override object Clone()
		{
			return Element.Clone<PageLabelElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion;
			// Every entry this class knows maps to PDF10. Keys it does not know fall through with
			// the zero the base returned.
			if ((entryVersion = base.GetEntryVersion(entry)) != 0)
			{
				return entryVersion;
			}
			if (entry == am.bkj(1512978064))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512988249))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512964928))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019963))
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, which clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					var entryType = EntryType;
					// A missing entry (null) passes. Any value other than the single allowed name
					// is reported as incorrect, and validation carries on.
					if (entryType != am.bkj(1513012493) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512988249));
				{
					var entryS = EntryS;
					// EntryS must be absent or one of five fixed names. Anything else is reported
					// without stopping validation.
					if (entryS != am.bkj(1512994389) && entryS != am.bkj(1512987189) && entryS != am.bkj(1513019952) && entryS != am.bkj(1512987307) && entryS != am.bkj(1513019912) && entryS != null) validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkj(1512964928));
				_ = EntryP;
				validation.Start(am.bkj(1513019963));
				_ = EntrySt;
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Properties
		public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
		public string EntryS { get { return GetName(am.bkj(1512988249)); } set { SetName(am.bkj(1512988249), value); } }
		public string EntryP { get { return GetString(am.bkj(1512964928)); } set { SetString(am.bkj(1512964928), value); } }
		public int? EntrySt { get { return GetNum(am.bkj(1513019963)); } set { SetNum(am.bkj(1513019963), value); } }
		// Cache Mgmt
		public override void ClearCache()
		{
			// No cached fields exist here, so clearing only defers to the base.
			base.ClearCache();
		}
		}
}
