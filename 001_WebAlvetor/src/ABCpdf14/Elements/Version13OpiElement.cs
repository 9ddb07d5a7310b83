/*
 * Wraps one dictionary object in a PDF document and exposes its entries as typed properties, each
 * read or written through base-class helpers keyed by an encoded name. Array and element entries
 * are fetched lazily and cached in protected fields, and ClearCache drops them so the next read
 * goes back to the underlying object. Validate walks the entries in a fixed order and calls
 * validation.Start for each key before checking it, so each report attaches to that key.
 * GetRequiredEntries and the missing-entry checks in Validate cover the same five keys and must
 * stay in step.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Extends OpiElement: GetRequiredEntries, GetEntryVersion and Validate each consult the base
	/// first, and this type only adds its own keys.
	/// </summary>
	public class Version13OpiElement : OpiElement
	{
		/// <summary>
		/// The cached wrappers are hidden from the debugger, so inspection shows the lazily loaded
		/// properties rather than fields that may still be null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntrySize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCropFixed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryResolution;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryImageType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryGrayMap;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTags;

		public Version13OpiElement()
			: base()
		{
		}

		/// <summary>
		/// Binds to an existing atom within a host object; an ArgumentException is thrown when
		/// Assign rejects the pair, so a constructed instance is always bound.
		/// </summary>
		public Version13OpiElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Same contract as the constructor above, but bound to a whole indirect object.
		/// </summary>
		public Version13OpiElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a new empty dictionary in the relation's host, so relation must be non-null
		/// because its Host is read. Default leaves Indirect as the base constructor set it, while
		/// Indirect and Direct force it one way or the other before Create runs.
		/// </summary>
		public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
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

		/// <summary>
		/// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<Version13OpiElement>(this, Indirect);
		}

		/// <summary>
		/// Appends this type's five required keys after the base list; Validate reports a missing
		/// entry for exactly these five, so adding a required key means changing both places.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1512991578),
				am.bkj(1512980394),
				am.bkj(1512991803),
				am.bkj(1513016521),
				am.bkj(1512992137)
			});
		}

		/// <summary>
		/// A non-None answer from the base wins; otherwise each key listed here maps to PDF10, and
		/// any other key falls through and returns the base's None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.None)
			{
				return entryVersion;
			}
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512991578)
				|| entry == am.bkj(1512980394)
				|| entry == am.bkj(1512997238)
				|| entry == am.bkj(1513016508)
				|| entry == am.bkj(1512991803)
				|| entry == am.bkj(1513016521)
				|| entry == am.bkj(1513016463)
				|| entry == am.bkj(1512992137)
				|| entry == am.bkj(1513020160)
				|| entry == am.bkj(1513016479)
				|| entry == am.bkj(1512993983)
				|| entry == am.bkj(1513016536)
				|| entry == am.bkj(1513016431)
				|| entry == am.bkj(1513016447)
				|| entry == am.bkj(1513016482)
				|| entry == am.bkj(1513009223)
				|| entry == am.bkj(1513016535))
			{
				return PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still passes through the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set here so the cached arrays below can be given this context while their items
				// are read.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// An absent value is allowed; a present value other than the one expected name is
				// reported with the value found.
				if (!(entryType == am.bkj(1513007999)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512991578));
				if (!EntryVersion.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement entryF = EntryF;
				if (entryF == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
				validation.Start(am.bkj(1512997238));
				string entryID = EntryID;
				validation.Start(am.bkj(1513016508));
				string entryComments = EntryComments;
				validation.Start(am.bkj(1512991803));
				IList<int> entrySize = EntrySize;
				if (entrySize == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entrySize != null)
				{
					// Size must hold exactly 2 numbers; a 3-item array is reported as expected 2,
					// found 3, and its items are still read.
					int count = entrySize.Count;
					if (count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count);
					}
					try
					{
						// Each item is read while the array carries the context, and the finally
						// block detaches it even if a read throws, so the context does not outlive
						// this pass.
						mEntrySize.ValidationContext = ValidationContext;
						for (int x = 0; x < count; x++)
						{
							int item = entrySize[x];
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513016521));
				RectangleElement entryCropRect = EntryCropRect;
				if (entryCropRect == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryCropRect != null)
				{
					entryCropRect.Validate(validation);
				}
				validation.Start(am.bkj(1513016463));
				// Optional, unlike Size: a missing array is not reported, but a present one must
				// hold 4 numbers.
				IList<double> entryCropFixed = EntryCropFixed;
				if (entryCropFixed != null)
				{
					int count2 = entryCropFixed.Count;
					if (count2 != 4)
					{
						validation.ReportIncorrectNumberOfEntries(4, count2);
					}
					try
					{
						mEntryCropFixed.ValidationContext = ValidationContext;
						for (int x2 = 0; x2 < count2; x2++)
						{
							double item2 = entryCropFixed[x2];
						}
					}
					finally
					{
						mEntryCropFixed.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512992137));
				// Required, and must hold 8 numbers.
				IList<double> entryPosition = EntryPosition;
				if (entryPosition == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryPosition != null)
				{
					int count3 = entryPosition.Count;
					if (count3 != 8)
					{
						validation.ReportIncorrectNumberOfEntries(8, count3);
					}
					try
					{
						mEntryPosition.ValidationContext = ValidationContext;
						for (int x3 = 0; x3 < count3; x3++)
						{
							double item3 = entryPosition[x3];
						}
					}
					finally
					{
						mEntryPosition.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513020160));
				// Optional, and must hold 2 numbers when present.
				IList<double> entryResolution = EntryResolution;
				if (entryResolution != null)
				{
					int count4 = entryResolution.Count;
					if (count4 != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count4);
					}
					try
					{
						mEntryResolution.ValidationContext = ValidationContext;
						for (int x4 = 0; x4 < count4; x4++)
						{
							double item4 = entryResolution[x4];
						}
					}
					finally
					{
						mEntryResolution.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513016479));
				string entryColorType = EntryColorType;
				// When present, the value must be one of three allowed names; null skips the
				// check.
				if (!(entryColorType == am.bkj(1513012086)) && !(entryColorType == am.bkj(1513016399)) && !(entryColorType == am.bkj(1512979324)) && entryColorType != null)
				{
					validation.ReportIncorrectEntryValue(entryColorType);
				}
				validation.Start(am.bkj(1512993983));
				ArrayElement<Element> entryColor = EntryColor;
				// No length rule applies here; each non-null item validates itself with the same
				// validation object, and null items are skipped.
				if (entryColor != null)
				{
					int count5 = entryColor.Count;
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (int x5 = 0; x5 < count5; x5++)
						{
							Element element = entryColor[x5];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryColor.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513016536));
				double? entryTint = EntryTint;
				double? num = entryTint;
				double num2 = 0.0;
				// The non-short-circuit & with the null test lets an absent tint pass; a present
				// value must lie in 0 to 1, so 1.5 fails the upper test and -0.2 the lower, and
				// each is reported as text.
				if ((num.GetValueOrDefault() < num2) & (num != null))
				{
					validation.ReportIncorrectEntryValue(entryTint.ToString());
				}
				num = entryTint;
				num2 = 1.0;
				if ((num.GetValueOrDefault() > num2) & (num != null))
				{
					validation.ReportIncorrectEntryValue(entryTint.ToString());
				}
				validation.Start(am.bkj(1513016431));
				// Read only so that any problem fetching the value falls under this key; no value
				// rule applies.
				bool? entryOverprint = EntryOverprint;
				validation.Start(am.bkj(1513016447));
				IList<int> entryImageType = EntryImageType;
				if (entryImageType != null)
				{
					// Optional, and must hold 2 integers when present.
					int count6 = entryImageType.Count;
					if (count6 != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count6);
					}
					try
					{
						mEntryImageType.ValidationContext = ValidationContext;
						for (int x6 = 0; x6 < count6; x6++)
						{
							int item5 = entryImageType[x6];
						}
					}
					finally
					{
						mEntryImageType.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513016482));
				IList<int> entryGrayMap = EntryGrayMap;
				if (entryGrayMap != null)
				{
					// Optional, with no length rule.
					int count7 = entryGrayMap.Count;
					try
					{
						mEntryGrayMap.ValidationContext = ValidationContext;
						for (int x7 = 0; x7 < count7; x7++)
						{
							int item6 = entryGrayMap[x7];
						}
					}
					finally
					{
						mEntryGrayMap.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513009223));
				bool? entryTransparency = EntryTransparency;
				validation.Start(am.bkj(1513016535));
				ArrayElement<Element> entryTags = EntryTags;
				// Tags items validate the same way as Color's: each non-null item recursively,
				// with nulls skipped.
				if (entryTags != null)
				{
					int count8 = entryTags.Count;
					try
					{
						mEntryTags.ValidationContext = ValidationContext;
						for (int x8 = 0; x8 < count8; x8++)
						{
							Element element2 = entryTags[x8];
							if (element2 != null)
							{
								element2.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryTags.ValidationContext = null;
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
		/// Loaded on first read and cached; the setter stores whatever wrapper SetElement returns,
		/// so later reads reuse it.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Strings, names, reals and bools are not cached; they are read from the dictionary on
		/// every access.
		/// </summary>
		public string EntryID
		{
			get
			{
				return GetString(am.bkj(1512997238));
			}
			set
			{
				SetString(am.bkj(1512997238), value);
			}
		}

		public string EntryComments
		{
			get
			{
				return GetString(am.bkj(1513016508));
			}
			set
			{
				SetString(am.bkj(1513016508), value);
			}
		}

		/// <summary>
		/// The setter hands SetAtomicArrayElement the current cached wrapper and keeps the wrapper
		/// it returns as the new cache.
		/// </summary>
		public IList<int> EntrySize
		{
			get
			{
				if (mEntrySize == null)
				{
					mEntrySize = GetAtomicArrayElement<int>(am.bkj(1512991803), false, AtomicTypes.Numbers);
				}
				return mEntrySize;
			}
			set
			{
				mEntrySize = SetAtomicArrayElement<int>(am.bkj(1512991803), AtomicTypes.Numbers, mEntrySize, value);
			}
		}

		/// <summary>
		/// Loaded with no factory, unlike EntryF.
		/// </summary>
		public RectangleElement EntryCropRect
		{
			get
			{
				if (mEntryCropRect == null)
				{
					mEntryCropRect = GetElement<RectangleElement>(am.bkj(1513016521), false, null);
				}
				return mEntryCropRect;
			}
			set
			{
				mEntryCropRect = SetElement<RectangleElement>(am.bkj(1513016521), false, null, value);
			}
		}

		public IList<double> EntryCropFixed
		{
			get
			{
				if (mEntryCropFixed == null)
				{
					mEntryCropFixed = GetAtomicArrayElement<double>(am.bkj(1513016463), false, AtomicTypes.Numbers);
				}
				return mEntryCropFixed;
			}
			set
			{
				mEntryCropFixed = SetAtomicArrayElement<double>(am.bkj(1513016463), AtomicTypes.Numbers, mEntryCropFixed, value);
			}
		}

		public IList<double> EntryPosition
		{
			get
			{
				if (mEntryPosition == null)
				{
					mEntryPosition = GetAtomicArrayElement<double>(am.bkj(1512992137), false, AtomicTypes.Numbers);
				}
				return mEntryPosition;
			}
			set
			{
				mEntryPosition = SetAtomicArrayElement<double>(am.bkj(1512992137), AtomicTypes.Numbers, mEntryPosition, value);
			}
		}

		public IList<double> EntryResolution
		{
			get
			{
				if (mEntryResolution == null)
				{
					mEntryResolution = GetAtomicArrayElement<double>(am.bkj(1513020160), false, AtomicTypes.Numbers);
				}
				return mEntryResolution;
			}
			set
			{
				mEntryResolution = SetAtomicArrayElement<double>(am.bkj(1513020160), AtomicTypes.Numbers, mEntryResolution, value);
			}
		}

		public string EntryColorType
		{
			get
			{
				return GetName(am.bkj(1513016479));
			}
			set
			{
				SetName(am.bkj(1513016479), value);
			}
		}

		/// <summary>
		/// Items are built by the autodetect factory, so each may be of any element type; EntryTags
		/// is read the same way.
		/// </summary>
		public ArrayElement<Element> EntryColor
		{
			get
			{
				if (mEntryColor == null)
				{
					mEntryColor = GetArrayElement<Element>(am.bkj(1512993983), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryColor;
			}
			set
			{
				mEntryColor = SetArrayElement<Element>(am.bkj(1512993983), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Null means the entry is absent; when present, Validate accepts only values from 0 to 1.
		/// </summary>
		public double? EntryTint
		{
			get
			{
				return GetReal(am.bkj(1513016536));
			}
			set
			{
				SetReal(am.bkj(1513016536), value);
			}
		}

		public bool? EntryOverprint
		{
			get
			{
				return GetBool(am.bkj(1513016431));
			}
			set
			{
				SetBool(am.bkj(1513016431), value);
			}
		}

		public IList<int> EntryImageType
		{
			get
			{
				if (mEntryImageType == null)
				{
					mEntryImageType = GetAtomicArrayElement<int>(am.bkj(1513016447), false, AtomicTypes.Numbers);
				}
				return mEntryImageType;
			}
			set
			{
				mEntryImageType = SetAtomicArrayElement<int>(am.bkj(1513016447), AtomicTypes.Numbers, mEntryImageType, value);
			}
		}

		public IList<int> EntryGrayMap
		{
			get
			{
				if (mEntryGrayMap == null)
				{
					mEntryGrayMap = GetAtomicArrayElement<int>(am.bkj(1513016482), false, AtomicTypes.Numbers);
				}
				return mEntryGrayMap;
			}
			set
			{
				mEntryGrayMap = SetAtomicArrayElement<int>(am.bkj(1513016482), AtomicTypes.Numbers, mEntryGrayMap, value);
			}
		}

		public bool? EntryTransparency
		{
			get
			{
				return GetBool(am.bkj(1513009223));
			}
			set
			{
				SetBool(am.bkj(1513009223), value);
			}
		}

		public ArrayElement<Element> EntryTags
		{
			get
			{
				if (mEntryTags == null)
				{
					mEntryTags = GetArrayElement<Element>(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryTags;
			}
			set
			{
				mEntryTags = SetArrayElement<Element>(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Drops every cached wrapper after the base cache, so each property re-reads its entry on
		/// next access; any new cached field must be cleared here too, or it would keep returning
		/// stale data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntrySize = null;
			mEntryCropRect = null;
			mEntryCropFixed = null;
			mEntryPosition = null;
			mEntryResolution = null;
			mEntryColor = null;
			mEntryImageType = null;
			mEntryGrayMap = null;
			mEntryTags = null;
		}
	}
}
