/*
 * Wraps a font dictionary held in a host indirect object, exposing its entries as typed properties
 * and checking them in Validate. Name and number entries are read and written straight through
 * GetName and GetNum. The widths array, descriptor, encoding and stream entries are wrapped on
 * first read and cached in the m-fields. ClearCache drops those fields, so the next read rebuilds
 * them from the dictionary. Validate walks the entries in a fixed order, calling Start on each key
 * before reporting against it.
 */
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements;

public class TrueTypeFontElement : FontElement
{
	/// <summary>
	/// Cached wrapper for the widths array; it is null until EntryWidths is first read or set, and
	/// ClearCache resets it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryWidths;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FontDescriptorElement mEntryFontDescriptor;

	/// <summary>
	/// Holds either a plain Element around a name atom or an EncodingElement, depending on what the
	/// entry resolves to in the getter.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryEncoding;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StreamElement mEntryToUnicode;

	public TrueTypeFontElement()
	{
		// New wrappers default to indirect; only the relation constructor can change this
		// afterwards.
		Indirect = true;
	}

	public TrueTypeFontElement(Atom atom, ABCpdf11.Objects.IndirectObject host)
		: this()
	{
		// A false result from Assign means the atom could not be wrapped as this element, and the
		// constructor turns that into an ArgumentException.
		if (!Assign(atom, host))
		{
			throw new System.ArgumentException(am.bkj(1512992882));
		}
	}

	public TrueTypeFontElement(ABCpdf11.Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new System.ArgumentException(am.bkj(1512992830));
		}
	}

	public TrueTypeFontElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// With CreationOptions.Default neither branch runs, so the Indirect value set by the
		// chained constructor stands.
		if (options == CreationOptions.Indirect)
		{
			Indirect = true;
		}
		if (options == CreationOptions.Direct)
		{
			Indirect = false;
		}
		// The new object is created in the same host as relation.
		Create(relation.Host);
	}

	public override object Clone()
	{
		return Elements.Element.Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
	{
		// The base class's keys are added first, so the list ends up holding both sets.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[8]
		{
			am.bkj(1512978064), am.bkj(1512964490), am.bkj(1512998614), am.bkj(1512991329), am.bkj(1513016072), am.bkj(1513016088), am.bkj(1513015531), am.bkj(1512964450)
		});
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion pDFVersion = base.GetEntryVersion(entry);
		// A non-zero version from the base class wins. Otherwise the eight required keys and one
		// more map to PDF10, a further key maps to PDF12, and any other key returns the base
		// result of zero.
		if (pDFVersion != 0)
		{
			return pDFVersion;
		}
		if (entry == am.bkj(1512978064) || entry == am.bkj(1512964490) || entry == am.bkj(1512998614) || entry == am.bkj(1512991329) || entry == am.bkj(1513016072) || entry == am.bkj(1513016088) || entry == am.bkj(1513015531) || entry == am.bkj(1512964450) || entry == am.bkj(1512964595))
		{
			pDFVersion = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1512979679))
		{
			pDFVersion = PDFVersion.PDF12;
		}
		return pDFVersion;
	}

	public override void Validate(Validation validation)
	{
		try
		{
			// When Start refuses this element, the finally block still runs Finish, so Start and
			// Finish stay paired.
			if (!validation.Start(this))
			{
				return;
			}
			base.Validate(validation);
			ValidationContext = validation;
			// The report calls below take no key, so each applies to the entry most recently
			// passed to Start.
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			if (entryType == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			// A null value was already reported as missing, so only a value that is present but
			// different is reported as incorrect.
			if (entryType != am.bkj(1512967825) && entryType != null)
			{
				validation.ReportIncorrectEntryValue(entryType);
			}
			validation.Start(am.bkj(1512964490));
			string entrySubtype = EntrySubtype;
			if (entrySubtype == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entrySubtype != am.bkj(1512984484) && entrySubtype != null)
			{
				validation.ReportIncorrectEntryValue(entrySubtype);
			}
			validation.Start(am.bkj(1512998614));
			_ = EntryName;
			validation.Start(am.bkj(1512991329));
			if (EntryBaseFont == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1513016072));
			_ = EntryFirstChar;
			validation.Start(am.bkj(1513016088));
			_ = EntryLastChar;
			validation.Start(am.bkj(1513015531));
			System.Collections.Generic.IList<double> entryWidths = EntryWidths;
			if (entryWidths != null)
			{
				int count = entryWidths.Count;
				try
				{
					// Each element is read while the array holds this validation as its context,
					// so the array can report into it. The finally clears the context even if a
					// read throws.
					mEntryWidths.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++)
					{
						_ = entryWidths[i];
					}
				}
				finally
				{
					mEntryWidths.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1512964450));
			FontDescriptorElement entryFontDescriptor = EntryFontDescriptor;
			if (entryFontDescriptor != null)
			{
				// A descriptor stored inline has no Ref and is reported as not indirect, but it is
				// still validated.
				if (entryFontDescriptor.Ref == null && ValidationContext != null)
				{
					ValidationContext.ReportNotIndirectObject();
				}
				entryFontDescriptor.Validate(validation);
			}
			validation.Start(am.bkj(1512964595));
			Element entryEncoding = EntryEncoding;
			// Only a name-valued encoding is checked against the three allowed names; any encoding
			// element is passed to its own Validate below.
			if (entryEncoding != null && entryEncoding.Atom is NameAtom)
			{
				string text = ((NameAtom)entryEncoding.Atom).Text;
				if (text != am.bkj(1512976918) && text != am.bkj(1512977401) && text != am.bkj(1512979726) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
			}
			if (entryEncoding != null && entryEncoding != null)
			{
				entryEncoding.Validate(validation);
			}
			validation.Start(am.bkj(1512979679));
			StreamElement entryToUnicode = EntryToUnicode;
			if (entryToUnicode != null)
			{
				if (entryToUnicode.Ref == null && ValidationContext != null)
				{
					ValidationContext.ReportNotIndirectObject();
				}
				entryToUnicode.Validate(validation);
			}
		}
		catch (System.Exception e)
		{
			// Exceptions are recorded against this element rather than thrown to the caller.
			validation.ReportException(this, e);
		}
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public string EntrySubtype
	{
		get
		{
			return GetName(am.bkj(1512964490));
		}
		set
		{
			SetName(am.bkj(1512964490), value);
		}
	}

	public string EntryName
	{
		get
		{
			return GetName(am.bkj(1512998614));
		}
		set
		{
			SetName(am.bkj(1512998614), value);
		}
	}

	public string EntryBaseFont
	{
		get
		{
			return GetName(am.bkj(1512991329));
		}
		set
		{
			SetName(am.bkj(1512991329), value);
		}
	}

	public int? EntryFirstChar
	{
		get
		{
			return GetNum(am.bkj(1513016072));
		}
		set
		{
			SetNum(am.bkj(1513016072), value);
		}
	}

	public int? EntryLastChar
	{
		get
		{
			return GetNum(am.bkj(1513016088));
		}
		set
		{
			SetNum(am.bkj(1513016088), value);
		}
	}

	public System.Collections.Generic.IList<double> EntryWidths
	{
		get
		{
			if (mEntryWidths == null)
			{
				// Built on first read with writable: false. If the lookup gives null, the field
				// stays null and the lookup repeats on the next read.
				mEntryWidths = GetAtomicArrayElement<double>(am.bkj(1513015531), writable: false, AtomicTypes.Numbers);
			}
			return mEntryWidths;
		}
		set
		{
			// The current cached wrapper is handed to SetAtomicArrayElement and is replaced by
			// whatever that call returns.
			mEntryWidths = SetAtomicArrayElement(am.bkj(1513015531), AtomicTypes.Numbers, mEntryWidths, value);
		}
	}

	public FontDescriptorElement EntryFontDescriptor
	{
		get
		{
			if (mEntryFontDescriptor == null)
			{
				mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkj(1512964450), required: true);
			}
			return mEntryFontDescriptor;
		}
		set
		{
			mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkj(1512964450), required: true, null, value);
		}
	}

	public Element EntryEncoding
	{
		get
		{
			if (mEntryEncoding == null)
			{
				Atom atom = DictAtom[am.bkj(1512964595)];
				// The atom is resolved through Host so that a reference to a name is still
				// recognised as a name; the unresolved atom is what gets wrapped.
				Atom atom2 = Host.Resolve(atom);
				// An absent entry leaves the cache null, so later reads look it up again.
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryEncoding = new Element(atom, Host);
					}
					else
					{
						// Any value that does not resolve to a name is wrapped as an
						// EncodingElement.
						mEntryEncoding = GetElement<EncodingElement>(am.bkj(1512964595), required: false);
					}
				}
			}
			return mEntryEncoding;
		}
		set
		{
			// Name atoms and elements other than EncodingElement go through the autodetect
			// factory. An EncodingElement is stored as typed, and null is passed to SetElement
			// with no factory.
			if (value != null && value.Atom is NameAtom)
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is EncodingElement)
			{
				mEntryEncoding = SetElement<EncodingElement>(am.bkj(1512964595), required: false, null, value as EncodingElement);
			}
			else if (value != null)
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: false, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: false, null, null);
			}
		}
	}

	public StreamElement EntryToUnicode
	{
		get
		{
			if (mEntryToUnicode == null)
			{
				mEntryToUnicode = GetElement<StreamElement>(am.bkj(1512979679), required: true);
			}
			return mEntryToUnicode;
		}
		set
		{
			mEntryToUnicode = SetElement<StreamElement>(am.bkj(1512979679), required: true, null, value);
		}
	}

	public override void ClearCache()
	{
		// Clears every cached wrapper so the next property read rebuilds it from the dictionary.
		base.ClearCache();
		mEntryWidths = null;
		mEntryFontDescriptor = null;
		mEntryEncoding = null;
		mEntryToUnicode = null;
	}
}
