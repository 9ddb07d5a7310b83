/*
 * Wraps a composite font dictionary in the same way as TrueTypeFontElement. Name entries pass
 * straight through, while the encoding, descendant-font array and stream entries are wrapped on
 * first read and cached until ClearCache. Validate checks the entries in order under a shared
 * ValidationContext. It also recurses into each descendant font, the encoding and the stream, so
 * their problems are reported in the same Validation.
 */
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements;

public class Type0FontElement : FontElement
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryEncoding;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<CIDFontElement> mEntryDescendantFonts;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StreamElement mEntryToUnicode;

	public Type0FontElement()
	{
		// New wrappers default to indirect; only the relation constructor can change this
		// afterwards.
		Indirect = true;
	}

	public Type0FontElement(Atom atom, ABCpdf11.Objects.IndirectObject host)
		: this()
	{
		// A false result from Assign means the atom could not be wrapped as this element, and the
		// constructor throws.
		if (!Assign(atom, host))
		{
			throw new System.ArgumentException(am.bkj(1512992882));
		}
	}

	public Type0FontElement(ABCpdf11.Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new System.ArgumentException(am.bkj(1512992830));
		}
	}

	public Type0FontElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// With CreationOptions.Default neither branch runs, so the object stays indirect. It is
		// created in the same host as relation.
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

	public override object Clone()
	{
		return Elements.Element.Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
	{
		// The base class's keys come first, followed by this type's five required keys.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[5]
		{
			am.bkj(1512978064), am.bkj(1512964490), am.bkj(1512991329), am.bkj(1512964595), am.bkj(1512964512)
		});
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion pDFVersion = base.GetEntryVersion(entry);
		// A non-zero base result wins. Otherwise each of the six listed keys maps to PDF10, and
		// any other key returns zero.
		if (pDFVersion != 0)
		{
			return pDFVersion;
		}
		if (entry == am.bkj(1512978064) || entry == am.bkj(1512964490) || entry == am.bkj(1512991329) || entry == am.bkj(1512964595) || entry == am.bkj(1512964512) || entry == am.bkj(1512979679))
		{
			pDFVersion = PDFVersion.PDF10;
		}
		return pDFVersion;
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
			if (entrySubtype != am.bkj(1513010042) && entrySubtype != null)
			{
				validation.ReportIncorrectEntryValue(entrySubtype);
			}
			validation.Start(am.bkj(1512991329));
			if (EntryBaseFont == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1512964595));
			Element entryEncoding = EntryEncoding;
			if (entryEncoding != null && entryEncoding.Atom is NameAtom)
			{
				_ = ((NameAtom)entryEncoding.Atom).Text;
			}
			if (entryEncoding != null && entryEncoding != null)
			{
				entryEncoding.Validate(validation);
			}
			validation.Start(am.bkj(1512964512));
			ArrayElement<CIDFontElement> entryDescendantFonts = EntryDescendantFonts;
			// The descendant array is required, so its absence is reported. When it is present,
			// each non-null entry is validated in turn.
			if (entryDescendantFonts == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entryDescendantFonts != null)
			{
				int count = entryDescendantFonts.Count;
				try
				{
					// The array holds this validation as its context while its elements are read,
					// and the finally clears the context even if a read or a nested Validate
					// throws.
					mEntryDescendantFonts.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++)
					{
						CIDFontElement cIDFontElement = entryDescendantFonts[i];
						if (cIDFontElement != null)
						{
							cIDFontElement.Validate(validation);
						}
					}
				}
				finally
				{
					mEntryDescendantFonts.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1512979679));
			StreamElement entryToUnicode = EntryToUnicode;
			if (entryToUnicode != null)
			{
				// A stream stored inline has no Ref and is reported as not indirect, but it is
				// still validated.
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

	public Element EntryEncoding
	{
		get
		{
			if (mEntryEncoding == null)
			{
				Atom atom = DictAtom[am.bkj(1512964595)];
				// The entry is resolved through Host so that a referenced name is recognised; the
				// unresolved atom is what gets wrapped.
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryEncoding = new Element(atom, Host);
					}
					else
					{
						// Unlike the encoding in TrueTypeFontElement, a value that is not a name
						// is wrapped here as a StreamElement.
						mEntryEncoding = GetElement<StreamElement>(am.bkj(1512964595), required: true);
					}
				}
			}
			return mEntryEncoding;
		}
		set
		{
			// Name atoms are stored through the autodetect factory and marked not required.
			// Streams and other elements are marked required, and null goes to SetElement with no
			// factory.
			if (value != null && value.Atom is NameAtom)
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is StreamElement)
			{
				mEntryEncoding = SetElement<StreamElement>(am.bkj(1512964595), required: true, null, value as StreamElement);
			}
			else if (value != null)
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryEncoding = SetElement<Element>(am.bkj(1512964595), required: false, null, null);
			}
		}
	}

	public ArrayElement<CIDFontElement> EntryDescendantFonts
	{
		get
		{
			if (mEntryDescendantFonts == null)
			{
				// The getter and setter pass the same three flags and null factory, so reads and
				// writes treat the array alike.
				mEntryDescendantFonts = GetArrayElement<CIDFontElement>(am.bkj(1512964512), false, false, false, null);
			}
			return mEntryDescendantFonts;
		}
		set
		{
			mEntryDescendantFonts = SetArrayElement(am.bkj(1512964512), false, false, false, null, value);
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
		mEntryEncoding = null;
		mEntryDescendantFonts = null;
		mEntryToUnicode = null;
	}
}
