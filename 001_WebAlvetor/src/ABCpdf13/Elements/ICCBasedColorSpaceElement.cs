/*
 * Extends the color space element with one accessor, for the element read with index 1, and a
 * validation step that requires it. GetEntryVersion returns PDF13 for every entry the base gives
 * no version for, instead of using a per-key table. Assign, Clone and the required-entry list are
 * inherited from ColorSpaceElement.
 */
using System;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class ICCBasedColorSpaceElement : ColorSpaceElement
{
	///
 /// Default constructor.
 /// 
 public ICCBasedColorSpaceElement()
		: base()
	{
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public ICCBasedColorSpaceElement(Atom atom, IndirectObject host)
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
 public ICCBasedColorSpaceElement(IndirectObject obj)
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
 public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		return PDFVersion.PDF13;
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
			validation.Start(am.bkj(1512991627));
			ICCProfileStreamElement entryAttributes = EntryAttributes;
			// A null profile is reported as missing and skips the nested validation; a present one
			// is validated recursively.
			if (entryAttributes == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entryAttributes != null)
			{
				entryAttributes.Validate(validation);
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

	public ICCProfileStreamElement EntryAttributes
	{
		get
		{
			// No field caches this value, so each read calls GetElement again.
			return GetElement<ICCProfileStreamElement>(1, true, (Factory)null);
		}
		set
		{
			SetElement(1, true, (Factory)null, value);
		}
	}
}
}
