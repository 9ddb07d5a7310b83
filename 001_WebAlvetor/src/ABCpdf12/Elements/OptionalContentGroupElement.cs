using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.AtomicMonkey;

namespace WebAlvetor.ABCpdf12.Elements
{
	// class OptionalContentGroupElement

	/// <summary>
	/// OCG dictionary
	/// </summary>
	/// <remarks>
	/// (<b>Required</b>) A dictionary defining a group of content that can be made visible or invisible.
	/// </remarks>
	public class OptionalContentGroupElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <see cref="OptionalContentGroupElement" />.
		/// </summary>
		public OptionalContentGroupElement()
			: base()
		{
			// Groups start out indirect, so a new group is written as its own object and can be
			// referenced from arrays such as the document's OCGs list. The Element-based
			// constructor can still override this through CreationOptions.
			Indirect = true;
		}

		public OptionalContentGroupElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the atom is not a dictionary, because the Assign override below
			// requires a DictAtom. The constructor then throws instead of leaving a wrapper around
			// the wrong kind of object.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentGroupElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// The Default option leaves Indirect as this() set it, and only the explicit Indirect and
		/// Direct options change it. The new dictionary is created in the same host as relation.
		/// </summary>
		public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// These two checks are separate if statements, not else-if, but only one of them can
			// match a single option value.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first, so Atom is set before the type test reads it. A false result
			// means the wrapper must not be used.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<OptionalContentGroupElement>(this, Indirect);
		}

		/// <summary>
		/// The required keys are added after the base class's own, so the list holds the inherited
		/// keys followed by these.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512978064), am.bkj(1512998614) });
		}


		/// <summary>
		/// The base class is asked first and wins whenever it knows the entry. Only entries it
		/// reports as PDFAny fall through to the keys listed here, and an unknown key stays PDFAny.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDFAny)
				return result;
			if (entry == am.bkj(1512978064))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1512998614))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008678))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006189))
				result = PDFVersion.PDF10;
			return result;
		}


		/// <summary>
		/// Validation follows the same pattern in every wrapper. When Start refuses the element,
		/// nothing is checked, which keeps objects reachable by several paths from being validated
		/// twice. ValidationContext is set only while the entries are being checked and is always
		/// cleared in finally, and Finish runs even after an early return or an exception.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still passes through finally, so Finish is called whether or not
				// Start accepted the element.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start call selects the entry that the reports after it are filed under. The
				// order of the Start calls therefore decides where each report lands.
				validation.Start(am.bkj(1512978064));
				// A missing Type is reported as missing, and a present Type is reported only when
				// it differs from the expected name.
				string Type = EntryType;
				if (Type == null)
					validation.ReportMissingRequiredEntry();
				else if (Type != am.bkj(1512993940))
					validation.ReportIncorrectEntryValue(Type);
				validation.Start(am.bkj(1512998614));
				if (EntryName == null)
					validation.ReportMissingRequiredEntry();
				// Usage is optional. Its dictionary is validated recursively only when present,
				// and an absent entry produces no report.
				validation.Start(am.bkj(1513006189));
				OptionalContentUsageElement Usage = EntryUsage;
				if (Usage != null)
					Usage.Validate(validation);
			}
			catch (Exception exception)
			{
				// An exception from any entry check is recorded against this element and stops the
				// remaining checks for it. It is not rethrown.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'Type'
		/// </summary>
		public string EntryType
		{
			get => GetName(am.bkj(1512978064));
			set => SetName(am.bkj(1512978064), value);
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'Name'
		/// </summary>
		public string EntryName
		{
			get => GetString(am.bkj(1512998614));
			set => SetString(am.bkj(1512998614), value);
		}

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Intent'
		/// </summary>
		/// <remarks>
		/// Name|ArrayElement
		/// (Optional; PDF 1.5) One or more intents that reflect the author's intended use of the content. Valid names are View and Design.
		/// </remarks>
		public IList<string> EntryIntent
		{
			get
			{
				// The wrapped array is created on first read and cached. Writes go through the
				// setter so the cache and the dictionary stay in step, and ClearCache drops the
				// cached wrapper.
				if (mEntryIntent == null)
					mEntryIntent = GetAtomicArrayElement<string>(am.bkj(1513008678), true, AtomicTypes.Names);
				return mEntryIntent;
			}
			// The setter hands the old cached wrapper to SetAtomicArrayElement and keeps whatever
			// wrapper that call returns.
			set => mEntryIntent = SetAtomicArrayElement<string>(am.bkj(1513008678), AtomicTypes.Names, mEntryIntent, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Usage'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageElement
		/// (Optional; PDF 1.5) A usage dictionary describing the nature of the content controlled by the group.
		/// </remarks>
		public OptionalContentUsageElement EntryUsage
		{
			get
			{
				// The child wrapper is cached once found. When the entry is absent, the field
				// stays null, so later reads try again.
				if (mEntryUsage == null)
					mEntryUsage = GetElement<OptionalContentUsageElement>(am.bkj(1513006189), false, null);
				return mEntryUsage;
			}
			set => mEntryUsage = SetElement<OptionalContentUsageElement>(am.bkj(1513006189), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;


		/// <summary>
		/// ClearCache must null every cached child wrapper declared in this class. A wrapper left
		/// behind would keep reading a stale object after the dictionary has been changed
		/// underneath it.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryIntent = null;
			mEntryUsage = null;
		}
	}

	// class OptionalContentMembershipElement

	/// <summary>
	/// OCMD dictionary
	/// </summary>
	/// <remarks>
	/// (<b>Required</b>) The Type key, which identifies the dictionary type, must be OCMD.
	/// </remarks>
	public class OptionalContentMembershipElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <see cref="OptionalContentMembershipElement" />.
		/// </summary>
		public OptionalContentMembershipElement()
			: base()
		{
		}

		public OptionalContentMembershipElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentMembershipElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<OptionalContentMembershipElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512978064) });
		}


		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDFAny)
				return result;
			// The last key in this chain maps to PDF16, and every other key here maps to PDF10.
			if (entry == am.bkj(1512978064))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006201))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1512964928))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006196))
				result = PDFVersion.PDF16;
			return result;
		}


		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string Type = EntryType;
				if (Type == null)
					validation.ReportMissingRequiredEntry();
				else if (Type != am.bkj(1513012385))
					validation.ReportIncorrectEntryValue(Type);
				validation.Start(am.bkj(1513006201));
				// OCGs is optional in a membership dictionary, so it is checked only when present.
				// Each group in it is validated recursively.
				ArrayElement<OptionalContentGroupElement> OCGs = EntryOCGs;
				if (OCGs != null)
				{
					int d;
					int argCount = OCGs.Count;
					try
					{
						// The array wrapper shares this element's context only while its items are
						// read. The finally block resets it even when an item throws.
						mEntryOCGs.ValidationContext = ValidationContext;
						// The item count is read once before the loop, so the loop walks the array
						// as it was at the start.
						for (d = 0; d < argCount; ++d)
						{
							OptionalContentGroupElement OCGsdItem = OCGs[d];
							// Null items are skipped and not reported.
							if (OCGsdItem != null)
								OCGsdItem.Validate(validation);
						}
					}
					finally
					{
						mEntryOCGs.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512964928));
				string P = EntryP;
				// P may be absent. When present, it must be one of four allowed names, and any
				// other value is reported as incorrect.
				if (P != am.bkj(1513006157) && P != am.bkj(1513006169) && P != am.bkj(1513006165) && P != am.bkj(1513006118) && P != null)
					validation.ReportIncorrectEntryValue(P);
				validation.Start(am.bkj(1513006196));
				// Each VE item goes through the autodetect factory, so items of mixed kinds are
				// validated through the base Element type.
				ArrayElement<Element> VE = EntryVE;
				if (VE != null)
				{
					int d;
					int argCount = VE.Count;
					try
					{
						mEntryVE.ValidationContext = ValidationContext;
						for (d = 0; d < argCount; ++d)
						{
							Element VEdItem = VE[d];
							if (VEdItem != null)
								VEdItem.Validate(validation);
						}
					}
					finally
					{
						mEntryVE.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'Type'
		/// </summary>
		public string EntryType
		{
			get => GetName(am.bkj(1512978064));
			set => SetName(am.bkj(1512978064), value);
		}

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'OCGs'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentGroupElement
		/// </remarks>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null)
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, true, true, null);
				return mEntryOCGs;
			}
			set => mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, true, true, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'P'
		/// </summary>
		/// <remarks>
		/// (Optional) visibility policy
		/// </remarks>
		public string EntryP
		{
			get => GetName(am.bkj(1512964928));
			set => SetName(am.bkj(1512964928), value);
		}

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'VE'
		/// </summary>
		/// <remarks>
		/// Int|Dict|ArrayElement
		/// (Optional; PDF 1.6) A visibility expression used to compute visibility based on the state of OCGs.
		/// </remarks>
		public ArrayElement<Element> EntryVE
		{
			get
			{
				if (mEntryVE == null)
					mEntryVE = GetArrayElement<Element>(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVE;
			}
			set => mEntryVE = SetArrayElement<Element>(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVE;

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryOCGs = null;
			mEntryVE = null;
		}
	}

	// class OptionalContentPropertiesElement

	/// <summary>
	/// OCProperties dictionary
	/// </summary>
	public class OptionalContentPropertiesElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <see cref="OptionalContentPropertiesElement" />.
		/// </summary>
		public OptionalContentPropertiesElement()
			: base()
		{
		}

		public OptionalContentPropertiesElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentPropertiesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<OptionalContentPropertiesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513006201), am.bkj(1512994389) });
		}


		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDFAny)
				return result;
			if (entry == am.bkj(1513006201))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994389))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006131))
				result = PDFVersion.PDF10;
			return result;
		}


		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513006201));
				ArrayElement<OptionalContentGroupElement> OCGs = EntryOCGs;
				// Here OCGs is required, so an absent array is reported as missing. Items are
				// still validated only when the array exists.
				if (OCGs == null)
					validation.ReportMissingRequiredEntry();
				if (OCGs != null)
				{
					int d;
					int argCount = OCGs.Count;
					try
					{
						mEntryOCGs.ValidationContext = ValidationContext;
						for (d = 0; d < argCount; ++d)
						{
							OptionalContentGroupElement OCGsdItem = OCGs[d];
							if (OCGsdItem != null)
								OCGsdItem.Validate(validation);
						}
					}
					finally
					{
						mEntryOCGs.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994389));
				OptionalContentConfigElement entryD = EntryD;
				// D is required. When present, it is validated recursively, and when absent it is
				// reported as missing.
				if (entryD == null)
					validation.ReportMissingRequiredEntry();
				if (entryD != null)
					entryD.Validate(validation);
				validation.Start(am.bkj(1513006131));
				ArrayElement<OptionalContentConfigElement> Configs = EntryConfigs;
				// Configs is optional, so each alternate configuration is validated only when the
				// array is present.
				if (Configs != null)
				{
					int d;
					int argCount = Configs.Count;
					try
					{
						mEntryConfigs.ValidationContext = ValidationContext;
						for (d = 0; d < argCount; ++d)
						{
							OptionalContentConfigElement ConfigsdItem = Configs[d];
							if (ConfigsdItem != null)
								ConfigsdItem.Validate(validation);
						}
					}
					finally
					{
						mEntryConfigs.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'OCGs'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentGroupElement
		/// (Required) An array of indirect references to the OCG dictionaries in the document.
		/// </remarks>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null)
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), true, false, false, null);
				return mEntryOCGs;
			}
			set => mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), true, false, false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'D'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentConfigElement
		/// (Required) The default viewing optional content configuration dictionary.
		/// </remarks>
		public OptionalContentConfigElement EntryD
		{
			get
			{
				if (mEntryD == null)
					mEntryD = GetElement<OptionalContentConfigElement>(am.bkj(1512994389), false, null);
				return mEntryD;
			}
			set => mEntryD = SetElement<OptionalContentConfigElement>(am.bkj(1512994389), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentConfigElement mEntryD;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Configs'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentConfigElement
		/// (Optional; PDF 1.5) An array of alternate optional content configuration dictionaries.
		/// </remarks>
		public ArrayElement<OptionalContentConfigElement> EntryConfigs
		{
			get
			{
				if (mEntryConfigs == null)
					mEntryConfigs = GetArrayElement<OptionalContentConfigElement>(am.bkj(1513006131), false, false, false, null);
				return mEntryConfigs;
			}
			set => mEntryConfigs = SetArrayElement<OptionalContentConfigElement>(am.bkj(1513006131), false, false, false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryOCGs = null;
			mEntryD = null;
			mEntryConfigs = null;
		}
	}

	// class OptionalContentUsageCreatorElement

	/// <summary>
	/// CreatorInfo dictionary
	/// </summary>
	/// <remarks>
	/// (<b>Required</b>) A dictionary containing further information for the subtype.
	/// </remarks>
	public class OptionalContentUsageCreatorElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <see cref="OptionalContentUsageCreatorElement" />.
		/// </summary>
		public OptionalContentUsageCreatorElement()
			: base()
		{
			// Keys outside the known entries are accepted without being reported, so extra creator
			// data in this dictionary passes validation.
			AnyEntryOK = true;
		}

		public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentUsageCreatorElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<OptionalContentUsageCreatorElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513011538), am.bkj(1512964490) });
		}


		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDFAny)
				return result;
			if (entry == am.bkj(1513011538))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1512964490))
				result = PDFVersion.PDF10;
			return result;
		}


		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513011538));
				// Only presence is checked for Creator and Subtype. Their values are not compared
				// with any allowed set.
				if (EntryCreator == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512964490));
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry();
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'Creator'
		/// </summary>
		public string EntryCreator
		{
			get => GetString(am.bkj(1513011538));
			set => SetString(am.bkj(1513011538), value);
		}

		/// <summary>
		/// (<b>Required</b>) Gets the value associated with the entry 'Subtype'
		/// </summary>
		public string EntrySubtype
		{
			get => GetName(am.bkj(1512964490));
			set => SetName(am.bkj(1512964490), value);
		}

		/// <summary>
		/// This class caches no child wrappers, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}

	// class OptionalContentUsageElement

	/// <summary>
	/// Usage dictionary
	/// </summary>
	/// <remarks>
	/// (<b>Optional</b>; PDF 1.5) A dictionary containing further information about the content controlled.
	/// </remarks>
	public class OptionalContentUsageElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <see cref="OptionalContentUsageElement" />.
		/// </summary>
		public OptionalContentUsageElement()
			: base()
		{
		}

		public OptionalContentUsageElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentUsageElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<OptionalContentUsageElement>(this, Indirect);
		}

		/// <summary>
		/// This class adds no required entries, because every key of a usage dictionary is
		/// optional. GetRequiredEntries is therefore not overridden.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDFAny)
				return result;
			if (entry == am.bkj(1513006093))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006561))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006576))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006541))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006551))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991901))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006552))
				result = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006099))
				result = PDFVersion.PDF10;
			return result;
		}


		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Every sub-dictionary is optional. Each one present is validated recursively
				// under its own entry, in this fixed order.
				validation.Start(am.bkj(1513006093));
				OptionalContentUsageCreatorElement CreatorInfo = EntryCreatorInfo;
				if (CreatorInfo != null)
					CreatorInfo.Validate(validation);
				validation.Start(am.bkj(1513006561));
				OptionalContentUsageLanguageElement Language = EntryLanguage;
				if (Language != null)
					Language.Validate(validation);
				validation.Start(am.bkj(1513006576));
				OptionalContentUsageExportElement Export = EntryExport;
				if (Export != null)
					Export.Validate(validation);
				validation.Start(am.bkj(1513006541));
				OptionalContentUsageZoomElement Zoom = EntryZoom;
				if (Zoom != null)
					Zoom.Validate(validation);
				validation.Start(am.bkj(1513006551));
				OptionalContentUsagePrintElement Print = EntryPrint;
				if (Print != null)
					Print.Validate(validation);
				validation.Start(am.bkj(1512991901));
				OptionalContentUsageViewElement View = EntryView;
				if (View != null)
					View.Validate(validation);
				validation.Start(am.bkj(1513006552));
				OptionalContentUsageUserElement User = EntryUser;
				if (User != null)
					User.Validate(validation);
				validation.Start(am.bkj(1513006099));
				OptionalContentUsagePageElement PageElement = EntryPageElement;
				if (PageElement != null)
					PageElement.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'CreatorInfo'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageCreatorElement
		/// (Optional; PDF 1.5) A dictionary containing further information for the subtype.
		/// </remarks>
		public OptionalContentUsageCreatorElement EntryCreatorInfo
		{
			get
			{
				if (mEntryCreatorInfo == null)
					mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>(am.bkj(1513006093), false, null);
				return mEntryCreatorInfo;
			}
			set => mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>(am.bkj(1513006093), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageCreatorElement mEntryCreatorInfo;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Language'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageLanguageElement
		/// (Optional; PDF 1.5) A dictionary containing language information for the content in the OCG.
		/// </remarks>
		public OptionalContentUsageLanguageElement EntryLanguage
		{
			get
			{
				if (mEntryLanguage == null)
					mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>(am.bkj(1513006561), false, null);
				return mEntryLanguage;
			}
			set => mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>(am.bkj(1513006561), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageLanguageElement mEntryLanguage;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Export'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageExportElement
		/// </remarks>
		public OptionalContentUsageExportElement EntryExport
		{
			get
			{
				if (mEntryExport == null)
					mEntryExport = GetElement<OptionalContentUsageExportElement>(am.bkj(1513006576), false, null);
				return mEntryExport;
			}
			set => mEntryExport = SetElement<OptionalContentUsageExportElement>(am.bkj(1513006576), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageExportElement mEntryExport;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Zoom'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageZoomElement
		/// </remarks>
		public OptionalContentUsageZoomElement EntryZoom
		{
			get
			{
				if (mEntryZoom == null)
					mEntryZoom = GetElement<OptionalContentUsageZoomElement>(am.bkj(1513006541), false, null);
				return mEntryZoom;
			}
			set => mEntryZoom = SetElement<OptionalContentUsageZoomElement>(am.bkj(1513006541), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageZoomElement mEntryZoom;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'Print'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsagePrintElement
		/// (Optional; PDF 1.5) A dictionary containing print-related information. The viewer application may use this information to automatically select suitable content to print.
		/// </remarks>
		public OptionalContentUsagePrintElement EntryPrint
		{
			get
			{
				if (mEntryPrint == null)
					mEntryPrint = GetElement<OptionalContentUsagePrintElement>(am.bkj(1513006551), false, null);
				return mEntryPrint;
			}
			set => mEntryPrint = SetElement<OptionalContentUsagePrintElement>(am.bkj(1513006551), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePrintElement mEntryPrint;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'View'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageViewElement
		/// (Optional; PDF 1.5) A dictionary containing view-related information. A viewer application may use this information to automatically set the state of groups when the document is first opened.
		/// </remarks>
		public OptionalContentUsageViewElement EntryView
		{
			get
			{
				if (mEntryView == null)
					mEntryView = GetElement<OptionalContentUsageViewElement>(am.bkj(1512991901), false, null);
				return mEntryView;
			}
			set => mEntryView = SetElement<OptionalContentUsageViewElement>(am.bkj(1512991901), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageViewElement mEntryView;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'User'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsageUserElement
		/// (Optional; PDF 1.5) A dictionary used as a filter for determining who should see the group.
		/// </remarks>
		public OptionalContentUsageUserElement EntryUser
		{
			get
			{
				if (mEntryUser == null)
					mEntryUser = GetElement<OptionalContentUsageUserElement>(am.bkj(1513006552), false, null);
				return mEntryUser;
			}
			set => mEntryUser = SetElement<OptionalContentUsageUserElement>(am.bkj(1513006552), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageUserElement mEntryUser;

		/// <summary>
		/// (Optional) Gets the value associated with the entry 'PageElement'
		/// </summary>
		/// <remarks>
		/// Dict|OptionalContentUsagePageElement
		/// (Optional; PDF 1.6) A dictionary specifying the page element feature.
		/// </remarks>
		public OptionalContentUsagePageElement EntryPageElement
		{
			get
			{
				if (mEntryPageElement == null)
					mEntryPageElement = GetElement<OptionalContentUsagePageElement>(am.bkj(1513006099), false, null);
				return mEntryPageElement;
			}
			set => mEntryPageElement = SetElement<OptionalContentUsagePageElement>(am.bkj(1513006099), false, null, value);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePageElement mEntryPageElement;

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryCreatorInfo = null;
			mEntryLanguage = null;
			mEntryExport = null;
			mEntryZoom = null;
			mEntryPrint = null;
			mEntryView = null;
			mEntryUser = null;
			mEntryPageElement = null;
		}
	}


} // namespace WebAlvetor.ABCpdf12.Elements
