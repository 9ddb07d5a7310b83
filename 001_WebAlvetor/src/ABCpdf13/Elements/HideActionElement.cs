/*
 * Presents an action dictionary whose target entry may hold a string, an array or some other
 * object, alongside a name and a boolean. The EntryT getter resolves the raw atom through the host
 * to choose the element kind and caches the result in mEntryT. Validate walks whichever kind the
 * getter built. The setter branches on the value's runtime type so each kind is written through a
 * matching helper. Construction, required entries and version lookup extend ActionElement with
 * this type's keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class HideActionElement : ActionElement
{
	/// <summary>
	/// Holds whichever element kind EntryT built; overwritten by the setter and reset by
	/// ClearCache.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryT;

	///
 /// Default constructor.
 /// 
 public HideActionElement()
		: base()
	{
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public HideActionElement(Atom atom, IndirectObject host)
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
 public HideActionElement(IndirectObject obj)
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
 public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	public override object Clone()
	{
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// Adds two required keys: the one EntryS reads and the one EntryT reads.
		entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512991442) });
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkj(1512988249))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else
		{
			if (entry == am.bkj(1512991442) || entry == am.bkj(1512991810))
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
			validation.Start(am.bkj(1512988249));
			string entryS = EntryS;
			if (entryS == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entryS != am.bkj(1512993232) && entryS != null)
			{
				validation.ReportIncorrectEntryValue(entryS);
			}
			validation.Start(am.bkj(1512991442));
			Element entryT = EntryT;
			// The text is read only so that a failure while reading it is reported through the
			// catch below.
			if (entryT != null && entryT.Atom is StringAtom)
			{
				_ = (entryT.Atom as StringAtom).Text;
			}
			// Matches any constructed ArrayElement<T>, not only ArrayElement<Element>; if the
			// instance does not implement IList<Element>, the cast throws and the catch reports
			// it.
			if (entryT != null && entryT.GetType().IsGenericType && entryT.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
			{
				IList<Element> list = (IList<Element>)entryT;
				if (list != null)
				{
					int count = list.Count;
					for (int i = 0; i < count; i++)
					{
						Element item = list[i];
						item?.Validate(validation);
					}
				}
			}
			// Runs for every non-null target, including arrays whose items were just validated one
			// by one.
			if (entryT != null)
			{
				entryT.Validate(validation);
			}
			validation.Start(am.bkj(1512991810));
			_ = EntryH;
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

	public Element EntryT
	{
		get
		{
			if (mEntryT == null)
			{
				// The unresolved atom is wrapped in the string case, so a string stored by
				// reference keeps its reference, while the resolved atom decides the branch.
				Atom atom = DictAtom[am.bkj(1512991442)];
				Atom atom2 = Host.Resolve(atom);
				// When Resolve returns null, mEntryT stays null and the lookup repeats on the next
				// read.
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryT = new Element(atom, Host);
					}
					else if (atom2 is ArrayAtom)
					{
						mEntryT = GetArrayElement<Element>(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory);
					}
					else
					{
						mEntryT = GetElement<AnnotationElement>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryT;
		}
		set
		{
			// The string test comes before the type tests; the final branch clears the entry by
			// writing null with no factory.
			if (value != null && value.Atom is StringAtom)
			{
				mEntryT = SetElement(am.bkj(1512991442), false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is ArrayElement<Element>)
			{
				mEntryT = SetArrayElement(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			}
			else if (value is AnnotationElement)
			{
				mEntryT = SetElement(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
			}
			else if (value != null)
			{
				mEntryT = SetElement(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryT = SetElement<Element>(am.bkj(1512991442), false, (Factory)null, (Element)null);
			}
		}
	}

	public bool? EntryH
	{
		get
		{
			return GetBool(am.bkj(1512991810));
		}
		set
		{
			SetBool(am.bkj(1512991810), value);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
		mEntryT = null;
	}
}
}
