/*
 * Presents a dictionary atom as a typed element with three script entries and an array entry. Each
 * script entry holds either a string or a TextStreamElement. Entries that hold elements are
 * resolved on their first get, cached in the protected fields and reset by ClearCache. Validate
 * checks the four entries in a fixed order under their own Start calls. GetEntryVersion gives the
 * PDF version the code assigns to each key.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements;

public class FDFJavaScriptElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryBefore;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryAfter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryAfterPermsReady;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryDoc;

	public FDFJavaScriptElement()
	{
	}

	/// <summary>
	/// Throws ArgumentException when Assign returns false, which happens for any atom that is not a
	/// DictAtom.
	/// </summary>
	public FDFJavaScriptElement(Atom atom, Objects.IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkj(1512992882));
		}
	}

	public FDFJavaScriptElement(Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkj(1512992830));
		}
	}

	/// <summary>
	/// Only relation.Host is used. Options other than Indirect and Direct leave Indirect unchanged.
	/// </summary>
	public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	public override bool Assign(Atom atom, Objects.IndirectObject host)
	{
		return base.Assign(atom, host) && base.Atom is DictAtom;
	}

	public override object Clone()
	{
		return Clone(this, Indirect);
	}

	/// <summary>
	/// A nonzero base result wins. Otherwise the key is compared with four strings in turn: the
	/// third match gives PDF16 and the others give PDF10. A key that matches none of them, or a
	/// null key, returns the base value of 0.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkj(1513010328))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1513010325))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1513010273))
		{
			entryVersion = PDFVersion.PDF16;
		}
		else if (entry == am.bkj(1513010251))
		{
			entryVersion = PDFVersion.PDF10;
		}
		return entryVersion;
	}

	/// <summary>
	/// The early return still runs the finally block, so Finish(this) is always paired with
	/// Start(this). Exceptions are reported through ReportException instead of being thrown.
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
			validation.Start(am.bkj(1513010328));
			Element entryBefore = EntryBefore;
			if (entryBefore != null && entryBefore.Atom is StringAtom beforeAtom)
			{
				_ = beforeAtom.Text;
			}
			entryBefore?.Validate(validation);
			validation.Start(am.bkj(1513010325));
			Element entryAfter = EntryAfter;
			if (entryAfter != null && entryAfter.Atom is StringAtom afterAtom)
			{
				_ = afterAtom.Text;
			}
			entryAfter?.Validate(validation);
			validation.Start(am.bkj(1513010273));
			Element entryAfterPermsReady = EntryAfterPermsReady;
			if (entryAfterPermsReady != null && entryAfterPermsReady.Atom is StringAtom afterPermsReadyAtom)
			{
				_ = afterPermsReadyAtom.Text;
			}
			entryAfterPermsReady?.Validate(validation);
			validation.Start(am.bkj(1513010251));
			ArrayElement<Element> entryDoc = EntryDoc;
			if (entryDoc != null)
			{
				int num = entryDoc.Count;
				try
				{
					// EntryDoc's getter has just filled the field. The context is reset in finally
					// even if an item's Validate throws.
					mEntryDoc.ValidationContext = ValidationContext;
					for (int i = 0; i < num; i++)
					{
						Element element = entryDoc[i];
						element?.Validate(validation);
					}
				}
				finally
				{
					mEntryDoc.ValidationContext = null;
				}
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

	/// <summary>
	/// A resolved string is wrapped as a plain Element over the unresolved atom, and any other
	/// resolved atom is read as a TextStreamElement. When Resolve returns null, nothing is cached
	/// and the next get looks again.
	/// </summary>
	public Element EntryBefore
	{
		get
		{
			if (mEntryBefore == null)
			{
				Atom atom = DictAtom[am.bkj(1513010328)];
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryBefore = new Element(atom, Host);
					}
					else
					{
						mEntryBefore = GetElement<TextStreamElement>(am.bkj(1513010328), true, null);
					}
				}
			}
			return mEntryBefore;
		}
		// A string value is written with the second argument false through AutodetectFactory. A
		// TextStreamElement is written with it true and no factory. Any other non-null value is
		// written with it true through AutodetectFactory. Null passes null to SetElement.
		set
		{
			if (value != null && value.Atom is StringAtom)
			{
				mEntryBefore = SetElement(am.bkj(1513010328), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is TextStreamElement textStreamElement)
			{
				mEntryBefore = SetElement(am.bkj(1513010328), true, null, textStreamElement);
			}
			else if (value != null)
			{
				mEntryBefore = SetElement(am.bkj(1513010328), true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryBefore = SetElement<Element>(am.bkj(1513010328), false, null, null);
			}
		}
	}

	/// <summary>
	/// Follows the same getter and setter rules as EntryBefore, using its own key.
	/// </summary>
	public Element EntryAfter
	{
		get
		{
			if (mEntryAfter == null)
			{
				Atom atom = DictAtom[am.bkj(1513010325)];
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryAfter = new Element(atom, Host);
					}
					else
					{
						mEntryAfter = GetElement<TextStreamElement>(am.bkj(1513010325), true, null);
					}
				}
			}
			return mEntryAfter;
		}
		set
		{
			if (value != null && value.Atom is StringAtom)
			{
				mEntryAfter = SetElement(am.bkj(1513010325), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is TextStreamElement textStreamElement)
			{
				mEntryAfter = SetElement(am.bkj(1513010325), true, null, textStreamElement);
			}
			else if (value != null)
			{
				mEntryAfter = SetElement(am.bkj(1513010325), true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryAfter = SetElement<Element>(am.bkj(1513010325), false, null, null);
			}
		}
	}

	/// <summary>
	/// Follows the same getter and setter rules as EntryBefore, using its own key.
	/// </summary>
	public Element EntryAfterPermsReady
	{
		get
		{
			if (mEntryAfterPermsReady == null)
			{
				Atom atom = DictAtom[am.bkj(1513010273)];
				Atom atom2 = Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryAfterPermsReady = new Element(atom, Host);
					}
					else
					{
						mEntryAfterPermsReady = GetElement<TextStreamElement>(am.bkj(1513010273), true, null);
					}
				}
			}
			return mEntryAfterPermsReady;
		}
		set
		{
			if (value != null && value.Atom is StringAtom)
			{
				mEntryAfterPermsReady = SetElement(am.bkj(1513010273), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is TextStreamElement textStreamElement)
			{
				mEntryAfterPermsReady = SetElement(am.bkj(1513010273), true, null, textStreamElement);
			}
			else if (value != null)
			{
				mEntryAfterPermsReady = SetElement(am.bkj(1513010273), true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryAfterPermsReady = SetElement<Element>(am.bkj(1513010273), false, null, null);
			}
		}
	}

	/// <summary>
	/// No factory is passed, unlike the option array in FDFFieldElement, which uses
	/// AutodetectFactory.
	/// </summary>
	public ArrayElement<Element> EntryDoc
	{
		get
		{
			if (mEntryDoc == null)
			{
				mEntryDoc = GetArrayElement<Element>(am.bkj(1513010251), false, false, false, null);
			}
			return mEntryDoc;
		}
		set
		{
			mEntryDoc = SetArrayElement<Element>(am.bkj(1513010251), false, false, false, null, value);
		}
	}

	/// <summary>
	/// Each of the four cache fields must be reset here, or a later get would return the old
	/// element.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryBefore = null;
		mEntryAfter = null;
		mEntryAfterPermsReady = null;
		mEntryDoc = null;
	}
}
