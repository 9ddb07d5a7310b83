/*
 * Presents a stream object whose dictionary carries an integer, an optional alternate color space,
 * a number array and a metadata stream. Unlike the dictionary-only elements, it defaults to
 * indirect, creates a StreamObject in the host's Soup, and accepts only stream objects. Version
 * lookup and validation both consult the object's StreamElement before this type's own keys. The
 * alternate space and the number array are cached until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class ICCProfileStreamElement : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ColorSpaceElement mEntryAlternate;

	/// <summary>
	/// Validate also uses this field to attach the validation context while the array is read.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryRange;

	///
 /// Default constructor.
 /// 
 public ICCProfileStreamElement()
		: base()
	{
		// Every other constructor chains here first, so CreationOptions.Default keeps this element
		// indirect.
		Indirect = true;
	}

	///
 /// Constructor from a private Atom and IndirectObject.
 /// 
 public ICCProfileStreamElement(Atom atom, IndirectObject host)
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
 public ICCProfileStreamElement(IndirectObject obj)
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
 public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	protected override void Create(IndirectObject host)
	{
		// The bool result of Assign is ignored, so a rejected object does not throw here, unlike
		// in the Assign-based constructors.
		Assign(new StreamObject(host.Soup));
	}

	public override bool Assign(Atom atom, IndirectObject host)
	{
		return base.Assign(atom, host) && Object is StreamObject;
	}

	public override object Clone()
	{
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkj(1512993842) });
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		// Keys the stream element answers for take precedence over the local table; a zero answer
		// falls through.
		StreamElement streamElement = StreamElement;
		if (streamElement != null)
		{
			entryVersion = streamElement.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
		}
		if (entry == am.bkj(1512993842))
		{
			entryVersion = PDFVersion.PDF10;
		}
		else
		{
			if (entry == am.bkj(1512976488))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else
			{
				if (entry == am.bkj(1513007229))
				{
					entryVersion = PDFVersion.PDF10;
				}
				else
				{
					// This is the only key here that maps to PDF14 instead of PDF10.
					if (entry == am.bkj(1512990833))
					{
						entryVersion = PDFVersion.PDF14;
					}
				}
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
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				streamElement.Validate(validation);
			}
			if (streamElement == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1512993842));
			if (!EntryN.HasValue)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1512976488));
			ColorSpaceElement entryAlternate = EntryAlternate;
			if (entryAlternate != null)
			{
				entryAlternate.Validate(validation);
			}
			validation.Start(am.bkj(1513007229));
			// Reading EntryRange fills mEntryRange, so the context assignment below has an
			// instance to use.
			IList<double> entryRange = EntryRange;
			if (entryRange != null)
			{
				int count = entryRange.Count;
				try
				{
					// The context is attached only while the elements are read, and finally
					// detaches it even if a read throws; no array length is enforced here.
					mEntryRange.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++)
					{
						_ = entryRange[i];
					}
				}
				finally
				{
					mEntryRange.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1512990833));
			MetadataStreamElement entryMetadata = EntryMetadata;
			if (entryMetadata != null)
			{
				// Metadata stored directly rather than by reference is reported, but it is still
				// validated.
				if (entryMetadata.Ref == null && ValidationContext != null)
				{
					ValidationContext.ReportNotIndirectObject();
				}
				entryMetadata.Validate(validation);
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

	public StreamElement StreamElement
	{
		get
		{
			return GetStreamElement();
		}
	}

	public int? EntryN
	{
		get
		{
			return GetNum(am.bkj(1512993842));
		}
		set
		{
			SetNum(am.bkj(1512993842), value);
		}
	}

	public ColorSpaceElement EntryAlternate
	{
		get
		{
			if (mEntryAlternate == null)
			{
				mEntryAlternate = GetElement<ColorSpaceElement>(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory);
			}
			return mEntryAlternate;
		}
		set
		{
			mEntryAlternate = SetElement(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory, value);
		}
	}

	public IList<double> EntryRange
	{
		get
		{
			if (mEntryRange == null)
			{
				// Only a non-null array is cached; the setter hands the cached instance to its
				// helper together with the new value.
				mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
			}
			return mEntryRange;
		}
		set
		{
			mEntryRange = SetAtomicArrayElement(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
		mEntryAlternate = null;
		mEntryRange = null;
	}
}
}
