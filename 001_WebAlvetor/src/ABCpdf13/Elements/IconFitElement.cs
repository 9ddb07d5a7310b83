/*
 * Presents a dictionary with two name entries, a number array and a boolean, and checks the names
 * against fixed sets of allowed values. Construction and Assign follow the dictionary-element
 * pattern and reject atoms that are not DictAtom. GetEntryVersion maps three keys to PDF10 and the
 * boolean's key to PDF15 when the base gives none. The array is cached in mEntryA. Validate
 * borrows that field to attach the validation context while reading the array, and ClearCache
 * resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class IconFitElement : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryA;

	///
 /// Default constructor.
 /// 
 public IconFitElement()
		: base()
	{
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public IconFitElement(Atom atom, IndirectObject host)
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
 public IconFitElement(IndirectObject obj)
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
 public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkj(1513008706))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else
		{
			if (entry == am.bkj(1512988249) || entry == am.bkj(1512987307))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513008731))
			{
				entryVersion = PDFVersion.PDF15;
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
			validation.Start(am.bkj(1513008706));
			string entrySW = EntrySW;
			// An absent value is allowed; a present name outside the four allowed ones is reported
			// once.
			if (entrySW != am.bkj(1512987307) && entrySW != am.bkj(1512982751) && entrySW != am.bkj(1512988249) && entrySW != am.bkj(1512993842) && entrySW != null)
			{
				validation.ReportIncorrectEntryValue(entrySW);
			}
			validation.Start(am.bkj(1512988249));
			string entryS = EntryS;
			// Only absence or one of two names passes.
			if (entryS != am.bkj(1512987307) && entryS != am.bkj(1512964928) && entryS != null)
			{
				validation.ReportIncorrectEntryValue(entryS);
			}
			validation.Start(am.bkj(1512987307));
			IList<double> entryA = EntryA;
			if (entryA != null)
			{
				int count = entryA.Count;
				// A wrong length is reported, but the elements are still read: a three-number
				// array gives one report with expected 2 and actual 3, followed by three reads.
				if (count != 2)
				{
					validation.ReportIncorrectNumberOfEntries(2, count);
				}
				try
				{
					// mEntryA is the same instance as entryA, filled by the EntryA read above, so
					// it is non-null here.
					mEntryA.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++)
					{
						_ = entryA[i];
					}
				}
				finally
				{
					mEntryA.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1513008731));
			_ = EntryFB;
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

	public string EntrySW
	{
		get
		{
			return GetName(am.bkj(1513008706));
		}
		set
		{
			SetName(am.bkj(1513008706), value);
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

	public IList<double> EntryA
	{
		get
		{
			if (mEntryA == null)
			{
				// An absent entry leaves the cache null, so it is looked up again on each read.
				mEntryA = GetAtomicArrayElement<double>(am.bkj(1512987307), false, AtomicTypes.Numbers);
			}
			return mEntryA;
		}
		set
		{
			// The cached array is passed to the helper along with the new value, and the helper's
			// return replaces the cache.
			mEntryA = SetAtomicArrayElement(am.bkj(1512987307), AtomicTypes.Numbers, mEntryA, value);
		}
	}

	public bool? EntryFB
	{
		get
		{
			return GetBool(am.bkj(1513008731));
		}
		set
		{
			SetBool(am.bkj(1513008731), value);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
		mEntryA = null;
	}
}
}
