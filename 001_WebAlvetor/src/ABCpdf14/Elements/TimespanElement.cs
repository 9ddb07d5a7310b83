/*
 * Wraps a PDF timespan dictionary with a required EntryS, a required numeric EntryV, and an
 * optional EntryType that must match one accepted value. Assign rejects any atom that is not a
 * dictionary. GetEntryVersion lists the three keys, and Validate checks them in order. The class
 * keeps no cached wrappers.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF Timespan element.
	/// </summary>
	public class TimespanElement : Element
	{
		/// <summary>
		/// Indirect is not set, so new timespans keep the default from Element unless the relation
		/// constructor's options set it.
		/// </summary>
		public TimespanElement() : base()
		{
		}	
		
		public TimespanElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TimespanElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TimespanElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base check runs first. A non-dictionary atom makes this false, and the atom
			// constructor turns that into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<TimespanElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// EntryS and EntryV are always required. EntryType is not listed.
			entries.AddRange(new string[] { StringTable.Decode(1512988249), StringTable.Decode(1512991402) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			if (entry == StringTable.Decode(1512978064))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512988249))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512991402))
				retVal = PDFVersion.PDF10;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1512978064));
				string tmpEntryType = EntryType;
				if (tmpEntryType != StringTable.Decode(1513012245) && tmpEntryType != null)
					validation.ReportIncorrectEntryValue(tmpEntryType);
				validation.Start(StringTable.Decode(1512988249));
				string tmpEntryS = EntryS;
				if (tmpEntryS == null) validation.ReportMissingRequiredEntry();
				// The only accepted EntryS value is decoded from the same string table entry that
				// serves as its own key.
				if (tmpEntryS != StringTable.Decode(1512988249) && tmpEntryS != null)
					validation.ReportIncorrectEntryValue(tmpEntryS);
				validation.Start(StringTable.Decode(1512991402));
				// EntryV is read through GetReal, so only a null result counts as missing. The
				// number itself has no range check here.
				double? tmpEntryV = EntryV;
				if (tmpEntryV == null) validation.ReportMissingRequiredEntry();
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(StringTable.Decode(1512978064));
			}
			set
			{
				SetName(StringTable.Decode(1512978064), value);
			}
		}
	
		public string EntryS
		{
			get
			{
				return GetName(StringTable.Decode(1512988249));
			}
			set
			{
				SetName(StringTable.Decode(1512988249), value);
			}
		}
	
		public double? EntryV
		{
			get
			{
				return GetReal(StringTable.Decode(1512991402));
			}
			set
			{
				SetReal(StringTable.Decode(1512991402), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
