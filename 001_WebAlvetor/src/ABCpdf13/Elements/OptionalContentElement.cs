namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Tokens;

	using ASType = WebAlvetor.ABCpdf13.ObjectSoup.ObjectSoup.tp;
	using AT = WebAlvetor.ABCpdf13.Atoms.Atom;
	using ST = WebAlvetor.ABCpdf13.ObjectSoup.ObjectSoup.st;
	using AW = WebAlvetor.ABCpdf13.Atoms.AtomWrapper;
	using VType = PDFVersion;
	using WebAlvetor.ABCpdf13.ObjectSoup;

	// Type dict, table 4.25 p383, Optional Content Group Dictionary / Optional Content Properties Dictionary

	/// <summary>
	/// Provides access to the optional content group element.
	/// </summary>
	public class OptionalContentGroupElement : Element
	{
		#region **Variables**

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;									// Intent
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;                                  // Usage

		#endregion

		#region **Constructors**

		public OptionalContentGroupElement()
		{
			// Groups default to indirect objects. The Element constructor can still override this
			// through CreationOptions, while the atom and object constructors keep whatever Assign
			// establishes.
			Indirect = true;
		}
		public OptionalContentGroupElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign succeeds only for a dictionary atom, so wrapping an array or scalar fails
			// here and throws.
			if (!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}
		public OptionalContentGroupElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}
		public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the parameterless constructor set it: true for groups,
			// and the base default for the other types.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only the relation's host is used; the new dictionary is created in that document and
			// is not linked to the relation.
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, and the result is accepted only if the resulting
			// Atom is a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// The clone keeps this element's direct or indirect form.
			return Element.Clone<OptionalContentGroupElement>(this, Indirect);
		}

		#endregion

		#region ++GetRequiredEntries ++GetEntryVersion ++Validate ++ClearCache

		/// <summary>
		/// The required list is the base entries plus Type and Name; the order follows the AddRange
		/// call.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{ am.bkj(1512978064),am.bkj(1512998614)}); // "Type","Name"
		}

		/// <summary>
		/// Base versions take precedence; only keys the base reports as unknown fall through to
		/// this switch, and keys not listed here stay PDFUnknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			VType version = base.GetEntryVersion(entry);
			if (version != VType.PDFUnknown)
				return version;

			switch (entry)
			{
//                Key Type                #Table                      # Summary
//                Type Name(Req)                              # The standard Type value is OCG.
			case am.bkj(1512978064): //"Type":
				version = VType.PDF10;
				break;
//                Name Text string (Req)                      # The name of the optional content group, suitable for presentation in a viewer application's user interface.
			case am.bkj(1512998614): //"Name":
				version = VType.PDF10;
				break;
//                Intent Name or array    (Opt.) Default: View    Used to describe the intent of the optional content group:
			case am.bkj(1513008678): //"Intent":
				version = VType.PDF10;
				break;
//                Usage Dictionary (Opt.)    Additional information to assist the conforming application in determining an appropriate state for this OCG (see 8.11.4.3, "Usage Application Dictionaries").
			case am.bkj(1513006189): //"Usage":
				version = VType.PDF10;
				break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the element is not checked again. The finally still
				// clears the context and calls Finish, so every Start is paired with a Finish.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// The context is set after base validation so that entry reads below report into
				// this run; the finally clears it on every path.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064)); // "Type"
				string str = EntryType;
				if (str == null)
					validation.ReportMissingRequiredEntry();
				// A missing Type is reported once above; the null check here keeps an absent value
				// from also being reported as incorrect.
				if (str != am.bkj(1512993940))  // "/OCG"
					if (str != null)
						validation.ReportIncorrectEntryValue(str);

				validation.Start(am.bkj(1512998614)); // "Name"
				if (EntryName == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513006189)); // "Usage"
				// Usage is optional, so only a present dictionary is checked.
				OptionalContentUsageElement element = EntryUsage;
				if (element != null)
					element.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
            }
		}

		/// <summary>
		/// Base caches are cleared first, then the cached wrappers, so the next read rebuilds them
		/// from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryIntent = null;
			mEntryUsage = null;
		}

		#endregion

		#region **Public**

		public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } } // Type
		public string EntryName { get { return GetString(am.bkj(1512998614)); } set { SetString(am.bkj(1512998614), value); } } // Name
		/// <summary>
		/// The array wrapper is built on first read and cached in mEntryIntent until ClearCache.
		/// The setter replaces the cache with whatever SetAtomicArrayElement returns, so the field
		/// and the dictionary stay in step.
		/// </summary>
		public IList<string> EntryIntent { get { if (mEntryIntent == null) mEntryIntent = GetAtomicArrayElement<string>(am.bkj(1513008678), true, AtomicTypes.Names); return mEntryIntent; } set { mEntryIntent = SetAtomicArrayElement<string>(am.bkj(1513008678), AtomicTypes.Names, mEntryIntent, value); } } // Intent
		/// <summary>
		/// The usage dictionary is wrapped lazily and cached; ClearCache must drop the cache or a
		/// later read returns a wrapper over a replaced entry.
		/// </summary>
		public OptionalContentUsageElement EntryUsage { get { if (mEntryUsage == null) mEntryUsage = GetElement<OptionalContentUsageElement>(am.bkj(1513006189), false, null); return mEntryUsage;} set { mEntryUsage = SetElement<OptionalContentUsageElement>(am.bkj(1513006189), false, null, value); } } // Usage

		#endregion
	}

	// Type dict, table 4.26 p391, Optional Content Membership Dictionary

	/// <summary>
	/// Provides access to the optional content membership element.
	/// </summary>
	public class OptionalContentMembershipElement : Element
	{
		#region **Variables**

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;						// OCGs
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVE;												// VE

		#endregion

		#region **Constructors**

		public OptionalContentMembershipElement()
		{
		}

		public OptionalContentMembershipElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		public OptionalContentMembershipElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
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
			return Element.Clone<OptionalContentMembershipElement>(this, Indirect);
		}
		#endregion

		#region ++GetRequiredEntries ++GetEntryVersion ++Validate ++ClearCache

		/// <summary>
		/// Only Type is added as required here.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512978064) }); // "Type"
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFUnknown)
				return version;

			switch (entry)
			{
				//                Key Type                    # Table Summary
				//                Type Name (Req)             # The type of PDF object that this dictionary describes; if present, shall be OCMD for an optional content membership dictionary.
			case am.bkj(1512978064): //"Type":
				version = PDFVersion.PDF10;
				break;
				//                OCGs Dictionary or Array    (Opt.)              # A dictionary or array of optional content group dictionaries, from which the membership is determined.
			case am.bkj(1513006201): //"OCGs":
				version = PDFVersion.PDF10;
				break;
				//                P                           # Name (Opt.) Default: AnyOn  # A visibility policy which is used to determine the visibility of content when multiple OCGs appear in a dictionary's OCGs entry:
			case am.bkj(1512964928): //"P":
				version = PDFVersion.PDF10;
				break;
				//                VE                          # Array (Opt.) Default: Empty # An expression (see 8.11.2.5.3, "Visibility Expressions") used to determine
			case am.bkj(1513006196): //"VE":
				version = PDFVersion.PDF16;
				break;
			}
			return version;
		}

		/// <summary>
		/// The checks follow the same pattern as the group's Validate: Start per entry, report, and
		/// recurse into present child elements.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064)); // "Type"
				string str = EntryType;
				if (str == null)
					validation.ReportMissingRequiredEntry();
				// As with the group check, a null Type gives only the missing-entry report, never
				// a second incorrect-value report.
				if (str != am.bkj(1513012385))  // "/OCMD"
                    if (str != null)
						validation.ReportIncorrectEntryValue(str);

				validation.Start(am.bkj(1513006201)); // "OCGs"
				// Reading EntryOCGs fills mEntryOCGs, which the block below relies on when it sets
				// the array's validation context.
				ArrayElement<OptionalContentGroupElement> array = EntryOCGs;
				if (array != null)
				{
					int count = array.Count;
					try
					{
						// The array's own context is set for the loop so that items it resolves
						// while being walked report into the same validation; the finally clears
						// it again even if one item throws.
						mEntryOCGs.ValidationContext = ValidationContext;
						for (int n = 0; n < count; ++n)
						{
							// Null items are skipped rather than reported, so an array holding
							// unresolvable entries still validates its remaining groups.
							OptionalContentGroupElement element = array[n];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						// The context is cleared on the cached field. This is the same object as
						// the local array because the getter returned it.
						mEntryOCGs.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512964928)); // "P"
				str = EntryP;
				// P is accepted when absent or when it is one of four fixed names; any other value
				// is reported as incorrect, and absence is never an error here.
				if (str != am.bkj(1513006157) && str != am.bkj(1513006169) && str != am.bkj(1513006165) && str != am.bkj(1513006118) && str != null)
					validation.ReportIncorrectEntryValue(str);

				validation.Start(am.bkj(1513006196)); // "VE",
				// Reading EntryVE fills mEntryVE, which the loop's context handling below depends
				// on.
				ArrayElement<Element> array2 = EntryVE;
				if (array2 != null)
				{
					int count = array2.Count;
					try
					{
						mEntryVE.ValidationContext = ValidationContext;
						for (int n = 0; n < count; ++n)
						{
							// A null VE item is skipped without a report.
							Element element = array2[n];
							if (element != null)
								element.Validate(validation);
						}
					}
					finally
					{
						mEntryVE.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Dropping both array caches makes the next read wrap the current dictionary entries
		/// again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryOCGs = null;
			mEntryVE = null;
		}

		#endregion

		#region **Public**
		public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } } // Type
		/// <summary>
		/// OCGs is read with different flags from the properties dictionary's OCGs. The cached
		/// wrapper is what Validate walks, so Validate reads the property first to fill the field
		/// it then sets a context on.
		/// </summary>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs { get { if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, true, true, null); return mEntryOCGs; } set { mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, true, true, null, value); } } // OCGs
		public string EntryP { get { return GetName(am.bkj(1512964928)); } set { SetName(am.bkj(1512964928), value); } } // P
		/// <summary>
		/// VE items are built through the autodetect factory, so each item may come back as a
		/// different Element subtype and is validated through the base type.
		/// </summary>
		public ArrayElement<Element> EntryVE { get { if (mEntryVE == null) mEntryVE = GetArrayElement<Element>(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory); return mEntryVE; } set { mEntryVE = SetArrayElement<Element>(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory,  value); } } // VE


		#endregion
	}

	// Type dict, table 4.27 p393, Optional Content Configuration Dictionary

	/// <summary>
	/// Provides access to the optional content properties element.
	/// </summary>
	public class OptionalContentPropertiesElement : Element
	{
		#region **Variables**

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;						// OCGs
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentConfigElement mEntryD;											// D
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;						// Configs

		#endregion

		#region **Constructors**

		public OptionalContentPropertiesElement()
		{
		}
		public OptionalContentPropertiesElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}
		public OptionalContentPropertiesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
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
			return Element.Clone<OptionalContentPropertiesElement>(this, Indirect);
		}

		#endregion

		#region ++GetRequiredEntries ++GetEntryVersion ++Validate ++ClearCache

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
            // Both OCGs and D are required; Configs is optional.
            entries.AddRange(new string[] { am.bkj(1513006201), am.bkj(1512994389) }); // "OCGs", "D"
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFUnknown)
				return version;

			switch (entry)
			{
// Key              Type                    # V    Notes           # Summary
//                  # Table Txt                  Page View
// OCGs             dictionary array                # (Req)            #  (PDF 1.5) Complete list of the optional content groups in the document.  Every optional content group dictionary in the document shall be included in the array associated with this key.
case am.bkj(1513006201): //"OCGs":
                version = PDFVersion.PDF10;
                break;
// D                dictionary              1.5         (Req)            #  (PDF 1.5) Default viewing optional content configuration dictionary for the document (see 8.11.4.2, "Optional Content Configurations").  Optional content configuration dictionaries in addition to this default configuration may be included in the Configs entry.
case am.bkj(1512994389): //"D":
                version = PDFVersion.PDF10;
                break;
// Configs          array                   1.5             8.11.4.3    #  (PDF 1.5) An array of alternate optional content configuration dictionaries
case am.bkj(1513006131): //"Configs":
                version = PDFVersion.PDF10;
                break;
            }
			return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1513006201)); // "OCGs"
                // A missing OCGs is reported, and then the null check skips the walk, so absence
                // yields exactly one report.
                ArrayElement<OptionalContentGroupElement> array = EntryOCGs;
                if (array == null)
                    validation.ReportMissingRequiredEntry();
                if (array != null)
                {
					int count = array.Count;
						// The array's context covers only the loop and is cleared even if an
						// item's validation throws.
						try
						{
							mEntryOCGs.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n)
							{
								OptionalContentGroupElement element = array[n];
								if (element != null)
								element.Validate(validation);
							}
						}
						finally
						{
							mEntryOCGs.ValidationContext = null;
						}
                }

                validation.Start(am.bkj(1512994389)); // "D"
                OptionalContentConfigElement element2 = EntryD;
                // D is required; when present it is validated recursively as a configuration
                // dictionary.
                if (element2 == null)
                    validation.ReportMissingRequiredEntry();
                if (element2 != null)
                    element2.Validate(validation);

                validation.Start(am.bkj(1513006131)); // "Configs"
                // Configs is optional; each present configuration is validated in array order and
                // null items are skipped.
                ArrayElement<OptionalContentConfigElement> array2 = EntryConfigs;
                if (array2 != null)
                {
					int count = array2.Count;
						try
						{
							mEntryConfigs.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n)
							{
								OptionalContentConfigElement element = array2[n];
								if (element != null)
									element.Validate(validation);
							}
                    }
						finally
						{
							mEntryConfigs.ValidationContext = null;
						}
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
				ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached wrappers are dropped together so none outlives an edit made
            // directly to the dictionary.
            mEntryOCGs = null;
            mEntryD = null;
            mEntryConfigs = null;
        }

        #endregion

        #region **Public**
		/// <summary>
		/// The first flag passed for OCGs differs from the membership form; the cached wrapper is
		/// the one Validate sets its context on.
		/// </summary>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs { get { if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), true, false, false, null); return mEntryOCGs; } set { mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), true, false, false, null, value); } } // OCGs
		public OptionalContentConfigElement EntryD { get { if (mEntryD == null) mEntryD = GetElement<OptionalContentConfigElement>(am.bkj(1512994389), false, null); return mEntryD; } set { mEntryD = SetElement<OptionalContentConfigElement>(am.bkj(1512994389), false, null, value); } } // D
		public ArrayElement<OptionalContentConfigElement> EntryConfigs { get { if (mEntryConfigs == null) mEntryConfigs = GetArrayElement<OptionalContentConfigElement>(am.bkj(1513006131), false, false, false, null); return mEntryConfigs; } set { mEntryConfigs = SetArrayElement<OptionalContentConfigElement>(am.bkj(1513006131), false, false, false, null, value); } } // Configs

        #endregion
    }
}
