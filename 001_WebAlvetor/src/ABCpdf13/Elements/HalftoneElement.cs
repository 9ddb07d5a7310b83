/*
 * Presents a dictionary atom with two accessors, one name and one integer, and validates them. It
 * follows the same constructor, required-entry and version-lookup pattern as the other dictionary
 * elements, and Assign rejects atoms that are not DictAtom. The key read by EntryHalftoneType is
 * the required entry, and both keys map to PDF10 when the base has no version for them. No field
 * is cached, so ClearCache only defers to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class HalftoneElement : Element
{
	///
 /// Default constructor.
 /// 
 public HalftoneElement()
		: base()
	{
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public HalftoneElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkj(1512992882));
		}
	}

	///
 /// Constructor from an IndirectObject.
 /// 
 public HalftoneElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkj(1512992830));
		}
	}

	///
 /// Constructor from an Element.
 /// 
 public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		if (options == CreationOptions.Indirect)
		{
			Indirect = true;
		}
		if (options == CreationOptions.Direct)
		{
			Indirect = false;
		}
		Create(relation.Host);
	}

	public override bool Assign(Atom atom, IndirectObject host)
	{
		return base.Assign(atom, host) && Atom is DictAtom;
	}

	public override object Clone()
	{
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkj(1513009504) });
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkj(1512978064))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else
		{
			if (entry == am.bkj(1513009504))
			{
				entryVersion = PDFVersion.PDF10;
			}
		}
		return entryVersion;
	}

	public override void Validate(Validation validation)
	{
		try
		{
			if (!validation.Start(this))
			{
				return;
			}
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			// A missing Type passes; only a present value other than the expected name is
			// reported.
			if (entryType != am.bkj(1513008755) && entryType != null)
			{
				validation.ReportIncorrectEntryValue(entryType);
			}
			validation.Start(am.bkj(1513009504));
			// Only presence is checked; any integer, including zero or a negative value, passes.
			if (!EntryHalftoneType.HasValue)
			{
				validation.ReportMissingRequiredEntry();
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

	public string EntryType
	{
		get
		{
			return GetName(am.bkj(1512978064));
		}
		set
		{
			SetName(am.bkj(1512978064), value);
		}
	}

	public int? EntryHalftoneType
	{
		get
		{
			// Null when the entry is absent, which Validate reports as a missing required entry.
			return GetNum(am.bkj(1513009504));
		}
		set
		{
			SetNum(am.bkj(1513009504), value);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
	}
}
}
