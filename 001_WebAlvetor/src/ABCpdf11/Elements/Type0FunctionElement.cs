/*
 * Wraps a sampled function object that must be backed by a stream. Create makes a new StreamObject
 * in the host's soup, and Assign rejects any object that is not a StreamObject. Entry properties
 * read and write that object's dictionary, and the three array entries are wrapped on first read
 * and cached until ClearCache. GetEntryVersion and Validate both consult the stream element as
 * well as this element's own keys. Validate also checks the ranges that the numeric entries must
 * keep.
 */
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements;

public class Type0FunctionElement : FunctionElement
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntrySize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryEncode;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryDecode;

	public Type0FunctionElement()
	{
		// New wrappers default to indirect; only the relation constructor can change this
		// afterwards.
		Indirect = true;
	}

	public Type0FunctionElement(Atom atom, ABCpdf11.Objects.IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			// This throws when Assign fails, which includes the case where the atom is not backed
			// by a stream object.
			throw new System.ArgumentException(am.bkj(1512992882));
		}
	}

	public Type0FunctionElement(ABCpdf11.Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new System.ArgumentException(am.bkj(1512992830));
		}
	}

	public Type0FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// With CreationOptions.Default the object stays indirect. The overridden Create below then
		// builds a stream in relation's host.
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

	protected override void Create(ABCpdf11.Objects.IndirectObject host)
	{
		// The base creation is replaced so that a new function always gets a stream object in the
		// same soup as host.
		Assign(new ABCpdf11.Objects.StreamObject(host.Soup));
	}

	public override bool Assign(Atom atom, ABCpdf11.Objects.IndirectObject host)
	{
		if (base.Assign(atom, host))
		{
			// This succeeds only when the base assignment works and the wrapped object is a
			// StreamObject, so the atom and object constructors throw for any other object.
			return Object is ABCpdf11.Objects.StreamObject;
		}
		return false;
	}

	public override object Clone()
	{
		return Elements.Element.Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
	{
		// The base class's keys come first, followed by three keys required here.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[3]
		{
			am.bkj(1513009593), am.bkj(1512991803), am.bkj(1513015524)
		});
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		// The base class is checked first, then the stream element's own keys. Only after both
		// does the method map the six keys known here to PDF10; any other key returns zero.
		PDFVersion pDFVersion = base.GetEntryVersion(entry);
		if (pDFVersion != 0)
		{
			return pDFVersion;
		}
		StreamElement streamElement = StreamElement;
		if (streamElement != null)
		{
			pDFVersion = streamElement.GetEntryVersion(entry);
			if (pDFVersion != 0)
			{
				return pDFVersion;
			}
		}
		if (entry == am.bkj(1513009593) || entry == am.bkj(1512991803) || entry == am.bkj(1513015524) || entry == am.bkj(1513006324) || entry == am.bkj(1513015496) || entry == am.bkj(1513008691))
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
			// The stream is validated first. A missing stream is reported as a missing required
			// entry before any key is passed to Start.
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				streamElement.Validate(validation);
			}
			if (streamElement == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1513009593));
			int? entryFunctionType = EntryFunctionType;
			if (!entryFunctionType.HasValue)
			{
				validation.ReportMissingRequiredEntry();
			}
			// The function type must be present and equal to 0; for example, a value of 2 is
			// reported as "2".
			if (entryFunctionType.HasValue && entryFunctionType.GetValueOrDefault() != 0)
			{
				validation.ReportIncorrectEntryValue(entryFunctionType.ToString());
			}
			validation.Start(am.bkj(1512991803));
			System.Collections.Generic.IList<int> entrySize = EntrySize;
			if (entrySize == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entrySize != null)
			{
				int count = entrySize.Count;
				try
				{
					mEntrySize.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++)
					{
						int num = entrySize[i];
						// Every EntrySize element must be at least 1; for [4, 0] only the 0 is
						// reported.
						if (num < 1)
						{
							validation.ReportIncorrectEntryValue(num.ToString());
						}
					}
				}
				finally
				{
					mEntrySize.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1513015524));
			// Only the presence of this entry is checked, not its value.
			if (!EntryBitsPerSample.HasValue)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkj(1513006324));
			int? entryOrder = EntryOrder;
			int? num2 = entryOrder;
			int valueOrDefault = 1;
			// The order entry is optional. GetValueOrDefault gives 0 for a missing value, but the
			// HasValue test keeps that from being reported. A present value must lie in 1 to 3, so
			// 0 or 4 is reported.
			if (num2.GetValueOrDefault() < valueOrDefault && num2.HasValue)
			{
				validation.ReportIncorrectEntryValue(entryOrder.ToString());
			}
			num2 = entryOrder;
			valueOrDefault = 3;
			if (num2.GetValueOrDefault() > valueOrDefault && num2.HasValue)
			{
				validation.ReportIncorrectEntryValue(entryOrder.ToString());
			}
			validation.Start(am.bkj(1513015496));
			System.Collections.Generic.IList<double> entryEncode = EntryEncode;
			if (entryEncode != null)
			{
				int count2 = entryEncode.Count;
				try
				{
					// Elements are read with the array's context set, so the array can report into
					// this validation; the same pattern is used for the decode array below.
					mEntryEncode.ValidationContext = ValidationContext;
					for (int j = 0; j < count2; j++)
					{
						_ = entryEncode[j];
					}
				}
				finally
				{
					mEntryEncode.ValidationContext = null;
				}
			}
			validation.Start(am.bkj(1513008691));
			System.Collections.Generic.IList<double> entryDecode = EntryDecode;
			if (entryDecode != null)
			{
				int count3 = entryDecode.Count;
				try
				{
					mEntryDecode.ValidationContext = ValidationContext;
					for (int k = 0; k < count3; k++)
					{
						_ = entryDecode[k];
					}
				}
				finally
				{
					mEntryDecode.ValidationContext = null;
				}
			}
		}
		catch (System.Exception e)
		{
			validation.ReportException(this, e);
		}
		finally
		{
			ValidationContext = null;
			// The context is cleared and Finish runs even when Start refused the element or a
			// check threw.
			validation.Finish(this);
		}
	}

	/// <summary>
	/// This is fetched on each access and not cached, so ClearCache has nothing to reset for it.
	/// </summary>
	public StreamElement StreamElement => GetStreamElement();

	public System.Collections.Generic.IList<int> EntrySize
	{
		get
		{
			if (mEntrySize == null)
			{
				// Built on first read with writable: false. If the lookup gives null, it is
				// retried on the next read.
				mEntrySize = GetAtomicArrayElement<int>(am.bkj(1512991803), writable: false, AtomicTypes.Numbers);
			}
			return mEntrySize;
		}
		set
		{
			// The current cached wrapper is handed to SetAtomicArrayElement and is replaced by
			// whatever that call returns.
			mEntrySize = SetAtomicArrayElement(am.bkj(1512991803), AtomicTypes.Numbers, mEntrySize, value);
		}
	}

	public int? EntryBitsPerSample
	{
		get
		{
			return GetNum(am.bkj(1513015524));
		}
		set
		{
			SetNum(am.bkj(1513015524), value);
		}
	}

	public int? EntryOrder
	{
		get
		{
			return GetNum(am.bkj(1513006324));
		}
		set
		{
			SetNum(am.bkj(1513006324), value);
		}
	}

	public System.Collections.Generic.IList<double> EntryEncode
	{
		get
		{
			if (mEntryEncode == null)
			{
				mEntryEncode = GetAtomicArrayElement<double>(am.bkj(1513015496), writable: false, AtomicTypes.Numbers);
			}
			return mEntryEncode;
		}
		set
		{
			mEntryEncode = SetAtomicArrayElement(am.bkj(1513015496), AtomicTypes.Numbers, mEntryEncode, value);
		}
	}

	public System.Collections.Generic.IList<double> EntryDecode
	{
		get
		{
			if (mEntryDecode == null)
			{
				mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), writable: false, AtomicTypes.Numbers);
			}
			return mEntryDecode;
		}
		set
		{
			mEntryDecode = SetAtomicArrayElement(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
		}
	}

	public override void ClearCache()
	{
		// Clears the cached arrays so the next read rebuilds them from the stream's dictionary.
		base.ClearCache();
		mEntrySize = null;
		mEntryEncode = null;
		mEntryDecode = null;
	}
}
