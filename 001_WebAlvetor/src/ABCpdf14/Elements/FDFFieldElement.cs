/*
 * Presents a dictionary atom as a typed element whose entries hold child FieldElement items, a
 * value, integer flags, appearances, icon fit, options, actions and a rich value. Entries that
 * hold elements are resolved on their first get and cached in the protected fields. Setters write
 * to the dictionary through SetElement, SetArrayElement, SetString or SetNum and cache what comes
 * back, and ClearCache empties every cache so the next get reads the atom again. Validate visits
 * the entries in a fixed order, calling validation.Start with each key before checking that entry.
 * GetEntryVersion maps entry keys to the PDF version that the code gives for each.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements;

public class FDFFieldElement : Element
{
	/// <summary>
	/// Cache for EntryKids. Null means not yet read or absent from the dictionary, so the getter
	/// tries again on each call until it finds a value, and ClearCache resets it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FieldElement> mEntryKids;

	/// <summary>
	/// Holds whichever element type the EntryV getter or setter chose, so its runtime type depends
	/// on the kind of atom stored under the value key.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryV;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AppearanceElement mEntryAP;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AppearanceElement mEntryAPRef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IconFitElement mEntryIF;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryOpt;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ActionElement mEntryA;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FormFieldAdditionalActionsElement mEntryAA;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryRV;

	public FDFFieldElement()
	{
	}

	/// <summary>
	/// Throws ArgumentException whenever Assign returns false, which the override below does for
	/// any atom that does not end up as a DictAtom.
	/// </summary>
	public FDFFieldElement(Atom atom, Objects.IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkj(1512992882));
		}
	}

	public FDFFieldElement(Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkj(1512992830));
		}
	}

	/// <summary>
	/// Only relation.Host is used, so the new dictionary is created in the same host as relation.
	/// Options other than Indirect and Direct leave Indirect at its existing value.
	/// </summary>
	public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		if (options == CreationOptions.Indirect)
		{
			base.Indirect = true;
		}
		if (options == CreationOptions.Direct)
		{
			base.Indirect = false;
		}
		Create(relation.Host);
	}

	/// <summary>
	/// Both conditions must hold: base.Assign has to succeed first, and only then is the resulting
	/// Atom checked to be a DictAtom.
	/// </summary>
	public override bool Assign(Atom atom, Objects.IndirectObject host)
	{
		return base.Assign(atom, host) && base.Atom is DictAtom;
	}

	public override object Clone()
	{
		// Passes the current Indirect flag, so the clone keeps this element's direct or indirect
		// form.
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// The key added here is the one Validate reports when it is absent, and it is also the
		// key it checks with ReportMissingRequiredEntry.
		entries.AddRange(new string[1]
		{
			am.bkj(1512991442)
		});
	}

	/// <summary>
	/// A nonzero base result always wins. Otherwise the key is sorted by its length and then by one
	/// character before any full string comparison is made. A near miss, such as a key of the right
	/// length and first character but different text, keeps the base value of 0, and so does a null
	/// key.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry != null)
		{
			switch (entry.Length)
			{
			case 4:
				switch (entry[0])
				{
				case 'C':
					if (entry == am.bkj(1513010373))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'K':
					if (entry == am.bkj(1512965796))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'S':
					if (entry == am.bkj(1513010382))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			// Single-character keys are not compared as full strings, so any one-character key
			// starting with A, F, T or V gets PDF10.
			case 1:
				switch (entry[0])
				{
				case 'A':
				case 'F':
				case 'T':
				case 'V':
					entryVersion = PDFVersion.PDF10;
					break;
				}
				break;
			case 2:
				// Two-character keys are sorted by their second character rather than their first.
				// For example, a key whose second character is 'F' is compared with one string
				// and, if it matches, gets PDF13.
				switch (entry[1])
				{
				case 'A':
					if (entry == am.bkj(1512990803))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'F':
					if (entry == am.bkj(1512993876))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 'P':
					if (entry == am.bkj(1512976453))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'V':
					if (entry == am.bkj(1513010384))
					{
						entryVersion = PDFVersion.PDF15;
					}
					break;
				case 'f':
					if (entry == am.bkj(1512992682))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 5:
				switch (entry[0])
				{
				case 'A':
					if (entry == am.bkj(1513010353))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 'C':
					if (entry == am.bkj(1513010341))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'S':
					if (entry == am.bkj(1513010345))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 3:
				if (entry == am.bkj(1512980459))
				{
					entryVersion = PDFVersion.PDF10;
				}
				break;
			}
		}
		return entryVersion;
	}

	/// <summary>
	/// Start(this) returning false sends control to the return, but the finally block still clears
	/// ValidationContext and calls Finish(this). Any exception thrown while checking entries goes
	/// to ReportException instead of propagating.
	/// </summary>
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
			validation.Start(am.bkj(1512965796));
			ArrayElement<FieldElement> entryKids = EntryKids;
			if (entryKids != null)
			{
				int num = entryKids.Count;
				try
				{
					// The field can be used here because the EntryKids getter has just filled it.
					// The context is cleared in finally so the array does not keep a reference to
					// the validation object after an item throws.
					mEntryKids.ValidationContext = ValidationContext;
					for (int i = 0; i < num; i++)
					{
						FieldElement fieldElement = entryKids[i];
						// Null items are skipped without any report.
						fieldElement?.Validate(validation);
					}
				}
				finally
				{
					mEntryKids.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1512991442));
			if (EntryT == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1512991402));
			Element entryV = EntryV;
			if (entryV != null && entryV.Atom is NameAtom nameAtom)
			{
				_ = nameAtom.Text;
			}
			// This check succeeds when the getter produced an AtomicArrayElement<string> from an
			// array or string atom, and that type is read here as a string list.
			if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
			{
				IList<string> list = (IList<string>)entryV;
				if (list != null)
				{
					int num = list.Count;
					for (int j = 0; j < num; j++)
					{
						_ = list[j];
					}
				}
			}
			entryV?.Validate(validation);
			validation.Start(am.bkj(1512992682));
			// The six integer flag entries are only read through their getters, each under its own
			// Start call. No range or bit check is made here.
			_ = EntryFf;
			validation.Start(am.bkj(1513010345));
			_ = EntrySetFf;
			validation.Start(am.bkj(1513010341));
			_ = EntryClrFf;
			validation.Start(am.bkj(1512980394));
			_ = EntryF;
			validation.Start(am.bkj(1513010382));
			_ = EntrySetF;
			validation.Start(am.bkj(1513010373));
			_ = EntryClrF;
			validation.Start(am.bkj(1512976453));
			EntryAP?.Validate(validation);
			validation.Start(am.bkj(1513010353));
			EntryAPRef?.Validate(validation);
			validation.Start(am.bkj(1512993876));
			EntryIF?.Validate(validation);
			validation.Start(am.bkj(1512980459));
			ArrayElement<Element> entryOpt = EntryOpt;
			// This entry is optional, so a dictionary without it gets no report.
			if (entryOpt != null)
			{
				int num = entryOpt.Count;
				try
				{
					mEntryOpt.ValidationContext = ValidationContext;
					for (int k = 0; k < num; k++)
					{
						Element element = entryOpt[k];
						element?.Validate(validation);
					}
				}
				finally
				{
					mEntryOpt.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1512987307));
			EntryA?.Validate(validation);
			validation.Start(am.bkj(1512990803));
			EntryAA?.Validate(validation);
			validation.Start(am.bkj(1513010384));
			Element entryRV = EntryRV;
			if (entryRV != null && entryRV.Atom is StringAtom stringAtom)
			{
				_ = stringAtom.Text;
			}
			entryRV?.Validate(validation);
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

	/// <summary>
	/// A FieldElement factory builds the items, and the array returned by the getter or setter is
	/// cached until ClearCache runs.
	/// </summary>
	public ArrayElement<FieldElement> EntryKids
	{
		get
		{
			if (mEntryKids == null)
			{
				mEntryKids = GetArrayElement<FieldElement>(am.bkj(1512965796), true, false, false, ElementFactories.FieldElementFromAtom);
			}
			return mEntryKids;
		}
		set
		{
			mEntryKids = SetArrayElement<FieldElement>(am.bkj(1512965796), true, false, false, ElementFactories.FieldElementFromAtom, value);
		}
	}

	/// <summary>
	/// Not cached: each get reads the string from the dictionary again.
	/// </summary>
	public string EntryT
	{
		get
		{
			return GetString(am.bkj(1512991442));
		}
		set
		{
			SetString(am.bkj(1512991442), value);
		}
	}

	/// <summary>
	/// The raw atom is kept so that a name value wraps the unresolved atom, while the resolved atom
	/// decides the type. A name gives a plain Element. An array or a single string gives an
	/// AtomicArrayElement&lt;string&gt;. A null atom gives null. A dictionary holding any of three
	/// keys gives a SignatureElement. Anything else gives a StreamElement. When Resolve returns
	/// null, or the atom is a null atom, nothing is cached and the lookup runs again on the next
	/// get.
	/// </summary>
	public Element EntryV
	{
		get
		{
			if (mEntryV == null)
			{
				Atom atom = DictAtom[am.bkj(1512991402)];
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryV = new Element(atom, Host);
					}
					else if (atom2 is ArrayAtom || atom2 is StringAtom)
					{
						mEntryV = GetAtomicArrayElement<string>(am.bkj(1512991402), true, AtomicTypes.Strings);
					}
					else if (atom2 is NullAtom)
					{
						mEntryV = null;
					}
					else if (atom2 is DictAtom dict && (dict[am.bkj(1512994790)] != null || dict[am.bkj(1513011110)] != null || dict[am.bkj(1513010317)] != null))
					{
						mEntryV = GetElement<SignatureElement>(am.bkj(1512991402));
					}
					else
					{
						mEntryV = GetElement<StreamElement>(am.bkj(1512991402));
					}
				}
			}
			return mEntryV;
		}
		// Branches are tried in order. A name value, or any other non-null value, goes through
		// AutodetectFactory. String arrays are written as atomic string arrays. Null atoms,
		// signatures and streams are written as given with no factory. A null value passes null to
		// SetElement.
		set
		{
			if (value != null && value.Atom is NameAtom)
			{
				mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is AtomicArrayElement<string> atomicArrayElement)
			{
				mEntryV = SetAtomicArrayElement(am.bkj(1512991402), AtomicTypes.Strings, atomicArrayElement, (IList<string>)value);
			}
			else if (value != null && value.Atom is NullAtom)
			{
				mEntryV = SetElement(am.bkj(1512991402), false, null, value);
			}
			else if (value is SignatureElement signatureElement)
			{
				mEntryV = SetElement(am.bkj(1512991402), false, null, signatureElement);
			}
			else if (value is StreamElement streamElement)
			{
				mEntryV = SetElement(am.bkj(1512991402), false, null, streamElement);
			}
			else if (value != null)
			{
				mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryV = SetElement<Element>(am.bkj(1512991402), false, null, null);
			}
		}
	}

	/// <summary>
	/// The six integer entries are not cached. A null value passed to a setter goes straight to
	/// SetNum.
	/// </summary>
	public int? EntryFf
	{
		get
		{
			return GetNum(am.bkj(1512992682));
		}
		set
		{
			SetNum(am.bkj(1512992682), value);
		}
	}

	public int? EntrySetFf
	{
		get
		{
			return GetNum(am.bkj(1513010345));
		}
		set
		{
			SetNum(am.bkj(1513010345), value);
		}
	}

	public int? EntryClrFf
	{
		get
		{
			return GetNum(am.bkj(1513010341));
		}
		set
		{
			SetNum(am.bkj(1513010341), value);
		}
	}

	public int? EntryF
	{
		get
		{
			return GetNum(am.bkj(1512980394));
		}
		set
		{
			SetNum(am.bkj(1512980394), value);
		}
	}

	public int? EntrySetF
	{
		get
		{
			return GetNum(am.bkj(1513010382));
		}
		set
		{
			SetNum(am.bkj(1513010382), value);
		}
	}

	public int? EntryClrF
	{
		get
		{
			return GetNum(am.bkj(1513010373));
		}
		set
		{
			SetNum(am.bkj(1513010373), value);
		}
	}

	public AppearanceElement EntryAP
	{
		get
		{
			if (mEntryAP == null)
			{
				mEntryAP = GetElement<AppearanceElement>(am.bkj(1512976453));
			}
			return mEntryAP;
		}
		set
		{
			mEntryAP = SetElement(am.bkj(1512976453), false, null, value);
		}
	}

	public AppearanceElement EntryAPRef
	{
		get
		{
			if (mEntryAPRef == null)
			{
				mEntryAPRef = GetElement<AppearanceElement>(am.bkj(1513010353));
			}
			return mEntryAPRef;
		}
		set
		{
			mEntryAPRef = SetElement(am.bkj(1513010353), false, null, value);
		}
	}

	public IconFitElement EntryIF
	{
		get
		{
			if (mEntryIF == null)
			{
				mEntryIF = GetElement<IconFitElement>(am.bkj(1512993876));
			}
			return mEntryIF;
		}
		set
		{
			mEntryIF = SetElement(am.bkj(1512993876), false, null, value);
		}
	}

	/// <summary>
	/// Items are built by AutodetectFactory, so the array can hold elements of different types.
	/// </summary>
	public ArrayElement<Element> EntryOpt
	{
		get
		{
			if (mEntryOpt == null)
			{
				mEntryOpt = GetArrayElement<Element>(am.bkj(1512980459), false, false, false, ElementFactories.AutodetectFactory);
			}
			return mEntryOpt;
		}
		set
		{
			mEntryOpt = SetArrayElement<Element>(am.bkj(1512980459), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}

	/// <summary>
	/// Unlike the other single elements, this one is read and written through AutodetectFactory
	/// rather than without a factory.
	/// </summary>
	public ActionElement EntryA
	{
		get
		{
			if (mEntryA == null)
			{
				mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory);
			}
			return mEntryA;
		}
		set
		{
			mEntryA = SetElement(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
		}
	}

	public FormFieldAdditionalActionsElement EntryAA
	{
		get
		{
			if (mEntryAA == null)
			{
				mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkj(1512990803));
			}
			return mEntryAA;
		}
		set
		{
			mEntryAA = SetElement(am.bkj(1512990803), false, null, value);
		}
	}

	/// <summary>
	/// The getter follows the EntryV pattern. A resolved string wraps the unresolved atom as a
	/// plain Element, and anything else is read as a TextStreamElement. The setter writes strings
	/// with the second argument false, writes streams and other values with it true (the same value
	/// the getter uses), and passes null when the value is null.
	/// </summary>
	public Element EntryRV
	{
		get
		{
			if (mEntryRV == null)
			{
				Atom atom = DictAtom[am.bkj(1513010384)];
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryRV = new Element(atom, Host);
					}
					else
					{
						mEntryRV = GetElement<TextStreamElement>(am.bkj(1513010384), true, null);
					}
				}
			}
			return mEntryRV;
		}
		set
		{
			if (value != null && value.Atom is StringAtom)
			{
				mEntryRV = SetElement(am.bkj(1513010384), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is TextStreamElement textStreamElement)
			{
				mEntryRV = SetElement(am.bkj(1513010384), true, null, textStreamElement);
			}
			else if (value != null)
			{
				mEntryRV = SetElement(am.bkj(1513010384), true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryRV = SetElement<Element>(am.bkj(1513010384), false, null, null);
			}
		}
	}

	/// <summary>
	/// Every cached field must be reset here. A cache field added later but left out of this method
	/// would keep returning the old element after the dictionary changes. EntryT and the integer
	/// entries have no cache.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryKids = null;
		mEntryV = null;
		mEntryAP = null;
		mEntryAPRef = null;
		mEntryIF = null;
		mEntryOpt = null;
		mEntryA = null;
		mEntryAA = null;
		mEntryRV = null;
	}
}
