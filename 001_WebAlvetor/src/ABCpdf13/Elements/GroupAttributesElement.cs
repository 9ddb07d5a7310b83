/*
 * Presents a dictionary atom as a typed element with accessors for its entries, and checks those
 * entries during validation. Constructors either bind an existing atom or object, throwing
 * ArgumentException when Assign rejects it, or create a new object in another element's host.
 * GetRequiredEntries and GetEntryVersion add this type's keys to the base class's answers.
 * Validate reads each entry in turn between validation.Start and Finish. The color space accessor
 * caches its element in mEntryCS until ClearCache resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class GroupAttributesElement : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ColorSpaceElement mEntryCS;

	///
 /// Default constructor.
 /// 
 public GroupAttributesElement()
		: base()
	{
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public GroupAttributesElement(Atom atom, IndirectObject host)
		: this()
	{
		// Assign also fails when the bound atom is not a DictAtom, so a non-dictionary input
		// throws here.
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkj(1512992882));
		}
	}

	///
 /// Constructor from an IndirectObject.
 /// 
 public GroupAttributesElement(IndirectObject obj)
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
 public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// Default leaves Indirect as the default constructor set it; only Indirect or Direct
		// override it. Only relation.Host is used, so relation must not be null.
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
		entries.AddRange(new string[] { am.bkj(1512988249) });
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		// A nonzero base answer wins; zero falls through to this type's keys, and any key not
		// listed here stays zero.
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
			if (entry == am.bkj(1512988249) || entry == am.bkj(1512966154) || entry == am.bkj(1512993850) || entry == am.bkj(1512981740))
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
			// The early return still runs the finally block, so Finish follows every Start(this).
			if (!validation.Start(this))
			{
				return;
			}
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			if (entryType != am.bkj(1513012268) && entryType != null)
			{
				validation.ReportIncorrectEntryValue(entryType);
			}
			validation.Start(am.bkj(1512988249));
			string entryS = EntryS;
			// A null value is reported as missing once; the null test in the next check keeps it
			// from also counting as incorrect.
			if (entryS == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entryS != am.bkj(1513009223) && entryS != null)
			{
				validation.ReportIncorrectEntryValue(entryS);
			}
			validation.Start(am.bkj(1512966154));
			ColorSpaceElement entryCS = EntryCS;
			if (entryCS != null)
			{
				entryCS.Validate(validation);
			}
			validation.Start(am.bkj(1512993850));
			// Read only so that any exception it throws is reported by the catch below.
			_ = EntryI;
			validation.Start(am.bkj(1512981740));
			_ = EntryK;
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

	public string EntryS
	{
		get
		{
			return GetName(am.bkj(1512988249));
		}
		set
		{
			SetName(am.bkj(1512988249), value);
		}
	}

	public ColorSpaceElement EntryCS
	{
		get
		{
			// A null result is not cached, so an absent entry is looked up again on each read.
			if (mEntryCS == null)
			{
				mEntryCS = GetElement<ColorSpaceElement>(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory);
			}
			return mEntryCS;
		}
		set
		{
			mEntryCS = SetElement(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory, value);
		}
	}

	public bool? EntryI
	{
		get
		{
			return GetBool(am.bkj(1512993850));
		}
		set
		{
			SetBool(am.bkj(1512993850), value);
		}
	}

	public bool? EntryK
	{
		get
		{
			return GetBool(am.bkj(1512981740));
		}
		set
		{
			SetBool(am.bkj(1512981740), value);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
		mEntryCS = null;
	}
}
}
