using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Summary description for CIDFontElement.
	/// </summary>
	public class CIDFontElement : FontElement
	{
		#region Constructors

		/// <summary>Creates an empty <see cref="CIDFontElement"/>.</summary>
		public CIDFontElement()
		{
			// A CIDFont is indirect by default. Only the constructor taking CreationOptions.Direct
			// overrides this.
			Indirect = true;
		}

		/// <summary>
		/// Returns an element specified by an <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The specifying <see cref="Atom"/>.</param>
		/// <param name="host">The parent <see cref="IndirectObject"/>.</param>
		public CIDFontElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom or host is not an acceptable source. The element
			// would then be unusable, so construction fails instead.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Returns an element specified by an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The specifying <see cref="IndirectObject"/>.</param>
		public CIDFontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>Creates a new <see cref="CIDFontElement"/> and associates it with relation.</summary>
		/// <param name="relation">An element to associate with the new <see cref="CIDFontElement"/> (generally a <see cref="Doc"/>).</param>
		/// <param name="options">Specifies whether the object should be created <see cref="CreationOptions.Default"/>, explicitly <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</param>
		public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves the indirect flag as the parameterless constructor
			// set it. A new CIDFont is therefore indirect unless Direct is asked for.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// relation.Host is dereferenced, so a null relation throws NullReferenceException
			// before anything is created.
			Create(relation.Host);
		}

		#endregion Constructors

		#region Overrides

		/// <summary>Deep clones the element.</summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirect setting.
			return Clone<CIDFontElement>(this, Indirect);
		}

		#endregion Overrides

		#region Implementation

		/// <summary>
		/// The base entries come first, and this type's required keys are appended after them.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512978064), 
				am.bkj(1512964490), 
				am.bkj(1512991329), 
				am.bkj(1512991344), 
				am.bkj(1512964450)
			});
		}

		#endregion Implementation

		#region Versioning

		/// <summary>Determines which PDF version a given object key was required.</summary>
		/// <param name="entry">String containing the object key to test against (case-sensitive).</param>
		/// <returns>Returns a <see cref="PDFVersion"/> enumeration indicating the earliest version of the PDF specification that included the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-None answer from the base class always wins. Otherwise the keys listed below
			// give PDF10 and any other key stays None.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None)
			{
				return ver;
			}
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512964490)
				|| entry == am.bkj(1512991329)
				|| entry == am.bkj(1512991344)
				|| entry == am.bkj(1512964450)
				|| entry == am.bkj(1512991300)
				|| entry == am.bkj(1512983319)
				|| entry == am.bkj(1512991274)
				|| entry == am.bkj(1512991325)
				|| entry == am.bkj(1512991264))
			{
				ver = PDFVersion.PDF10;
			}
			return ver;
		}

		#endregion Versioning

		#region Validation

		/// <summary>Validates this <see cref="Element"/>.</summary>
		/// <param name="validation">An Element of type <see cref="Validation"/> to track validation results and progress.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, nothing is checked. The finally block still
				// calls Finish, so every Start is paired with a Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// This is set after the base check and cleared in finally. The context never
				// outlives this call, even when an entry throws.
				ValidationContext = validation;

				#region Required entries
				// Each Start names the entry that the following reports refer to.
				validation.Start(am.bkj(1512978064));
				{
					string tmpString = EntryType;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					// A null value is excluded here because it was already reported as missing.
					// One absent entry gives one report, not two.
					if ((tmpString != am.bkj(1512967825)) && tmpString != null)
					{
						validation.ReportIncorrectEntryValue(tmpString);
					}
					#endregion Additional properties
				}

				validation.Start(am.bkj(1512964490));
				{
					string tmpString = EntrySubtype;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					// Only two subtype names are accepted. Any other non-null value is reported as
					// incorrect.
					if ((tmpString != am.bkj(1512979502)) && (tmpString != am.bkj(1512979517)) && tmpString != null)
					{
						validation.ReportIncorrectEntryValue(tmpString);
					}
					#endregion Additional properties
				}

				validation.Start(am.bkj(1512991329));
				{
					string tmpString = EntryBaseFont;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output
				}

				validation.Start(am.bkj(1512991344));
				{
					CIDSystemInfoElement tmpCIDSystemInfoElement = EntryCIDSystemInfo;
					#region Required output
					if (tmpCIDSystemInfoElement == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					if (tmpCIDSystemInfoElement != null)
					{
						tmpCIDSystemInfoElement.Validate(validation);
					}
					#endregion Additional properties
				}

				validation.Start(am.bkj(1512964450));
				{
					FontDescriptorElement tmpFontDescriptorElement = EntryFontDescriptor;
					#region Required output
					if (tmpFontDescriptorElement == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					if (tmpFontDescriptorElement != null)
					{
						// The font descriptor is required to be an indirect object. A null Ref
						// means it is held directly in this dictionary.
						if ((tmpFontDescriptorElement.Ref == null) && (ValidationContext != null))
						{
							ValidationContext.ReportNotIndirectObject();
						}
						tmpFontDescriptorElement.Validate(validation);
					}
					#endregion Additional properties
				}
				#endregion Required entries

				#region Optional entries
				validation.Start(am.bkj(1512991300));
				{
					// The value is only read. A read that throws is caught below and reported
					// against this font.
					int? dummy_Optional_Number = EntryDW;
				}
				validation.Start(am.bkj(1512983319));
				{
					ArrayElement<Element> tmpArrayElement = EntryW;
					#region Optional output
					if (tmpArrayElement != null)
					{
						int cnt = tmpArrayElement.Count;
						// The array borrows this font's context only while its items are
						// validated. The finally block clears it again, even if an item throws.
						mEntryW.ValidationContext = ValidationContext;
						try
						{
							for (int i = 0; i < cnt; i++)
							{
								Element tmpElement = tmpArrayElement[i];
								if (tmpElement != null)
								{
									tmpElement.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryW.ValidationContext = null;
						}
					}
					#endregion Optional output
				}

				validation.Start(am.bkj(1512991274));
				{
					IList<double> tmpListNumbers = EntryDW2;
					#region Optional output
					if (tmpListNumbers != null)
					{
						int cnt = tmpListNumbers.Count;
						#region Additional properties
						// DW2 must hold exactly two numbers. A wrong count is reported, but the
						// items present are still read.
						if (cnt != 2)
						{
							validation.ReportIncorrectNumberOfEntries(2, cnt);
						}
						#endregion Additional properties
						mEntryDW2.ValidationContext = ValidationContext;
						try
						{
							for (int i = 0; i < cnt; i++)
							{
								double tmpNumber = tmpListNumbers[i];
							}
						}
						finally
						{
							mEntryDW2.ValidationContext = null;
						}
					}
					#endregion Optional output
				}

				validation.Start(am.bkj(1512991325));
				{
					ArrayElement<Element> tmpArrayElement = EntryW2;
					#region Optional output
					if (tmpArrayElement != null)
					{
						int cnt = tmpArrayElement.Count;
						mEntryW2.ValidationContext = ValidationContext;
						try
						{
							for (int i = 0; i < cnt; i++)
							{
								Element tmpElement = tmpArrayElement[i];
								if (tmpElement != null)
								{
									tmpElement.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryW2.ValidationContext = null;
						}
					}
					#endregion Optional output
				}

				validation.Start(am.bkj(1512991264));
				{
					Element tmpElement = EntryCIDToGIDMap;
					#region Optional output
					// Only a name value is compared with the single accepted name. A stream value
					// is passed straight to its own validation.
					if ((tmpElement != null) && (tmpElement.Atom is NameAtom))
					{
						string tmpString = ((NameAtom)tmpElement.Atom).Text;
						#region Additional properties
						if ((tmpString != am.bkj(1512983572)) && tmpString != null)
						{
							validation.ReportIncorrectEntryValue(tmpString);
						}
						#endregion Additional properties
					}
					if (tmpElement != null)
					{
						tmpElement.Validate(validation);
					}
					#endregion Optional output
				}
				#endregion Optional entries
			}
			catch (Exception ex)
			{
				// Any exception is recorded against this element instead of escaping. Validation
				// of the rest of the document can then continue.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entries

		/// <summary>
		/// Required. The type of CIDFont; shall always be CIDFontType0 for a CIDFont whose 
		/// glyph descriptions are based on Type 1 font technology, and CIDFontType2 for one 
		/// whose glyph descriptions are based on TrueType font technology. 
		/// This is stored as a <see cref="String"/>.
		/// Typically the value is <c>"CIDFontType0"</c> or <c>"CIDFontType2"</c>.
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}

		/// <summary>
		/// Required. The PostScript name of the font that shall be the name in the Name entry 
		/// of the embedded font program. 
		/// </summary>
		public string EntryBaseFont
		{
			get
			{
				return GetName(am.bkj(1512991329));
			}
			set
			{
				SetName(am.bkj(1512991329), value);
			}
		}

		/// <summary>
		/// Required. A dictionary whose value shall be a <see cref="CIDSystemInfoElement"/> dictionary 
		/// containing entries that collectively shall define the character collection of the CIDFont 
		/// </summary>
		public CIDSystemInfoElement EntryCIDSystemInfo
		{
			get
			{
				if (mEntryCIDSystemInfo == null)
				{
					// The element is looked up once and then cached. ClearCache drops it so the
					// next read fetches it again.
					mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>(am.bkj(1512991344), false);
				}
				return mEntryCIDSystemInfo;
			}
			set
			{
				mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>(am.bkj(1512991344), false, null, value);
			}
		}

		/// <summary>
		/// Required. A font descriptor (see <see cref="FontDescriptorElement"/>) describing the CIDFont's 
		/// default metrics other than its glyph widths. 
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				if (mEntryFontDescriptor == null)
				{
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkj(1512964450), true);
				}
				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkj(1512964450), true, null, value);
			}
		}

		/// <summary>
		/// Optional. The default width for glyphs in the CIDFont (see "Glyph Metrics in CIDFonts"). 
		/// This Is stored as a <see cref="Nullable{Int32}"/>.
		/// </summary>
		public int? EntryDW
		{
			get
			{
				return GetNum(am.bkj(1512991300));
			}
			set
			{
				SetNum(am.bkj(1512991300), value);
			}
		}

		/// <summary>
		/// Optional. A description of the widths for the glyphs in the CIDFont (see "Glyph Metrics in CIDFonts").
		/// </summary>
		public ArrayElement<Element> EntryW
		{
			get
			{
				if (mEntryW == null)
				{
					// This is cached like the other element entries. Assigning through the setter
					// replaces the cached array with what SetArrayElement returns.
					mEntryW = GetArrayElement<Element>(am.bkj(1512983319), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryW;
			}
			set
			{
				mEntryW = SetArrayElement<Element>(am.bkj(1512983319), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Optional. The default metrics for vertical writing (see "Vertical Writing" and "Glyph Metrics in CIDFonts").
		/// This Is stored as an IList{Double} of 2 items. It is <c>null</c> by default. 
		/// </summary>
		public IList<double> EntryDW2
		{
			get
			{
				if (mEntryDW2 == null)
				{
					// When the entry is absent, the cache stays null, and the lookup is repeated
					// on every read.
					mEntryDW2 = GetAtomicArrayElement<double>(am.bkj(1512991274), false, AtomicTypes.Numbers);
				}
				return mEntryDW2;
			}
			set
			{
				mEntryDW2 = SetAtomicArrayElement<double>(am.bkj(1512991274), AtomicTypes.Numbers, mEntryDW2, value);
			}
		}

		/// <summary>
		/// Optional. An array of alternating glyph indices and 3-number arrays (see "Vertical Writing" and 
		/// "Glyph Metrics in CIDFonts") describing vertical metrics for subsets of the glyphs in the CIDFont.
		/// </summary>
		public ArrayElement<Element> EntryW2
		{
			get
			{
				if (mEntryW2 == null)
				{
					mEntryW2 = GetArrayElement<Element>(am.bkj(1512991325), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryW2;
			}
			set
			{
				mEntryW2 = SetArrayElement<Element>(am.bkj(1512991325), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Optional. A stream (<see cref="StreamElement"/>) or name 
		/// (<see cref="NameAtom"/>) containing a CIDToGIDMap as described in "Glyph Selection in CIDFonts".
		/// </summary>
		public Element EntryCIDToGIDMap
		{
			get
			{
				// An absent entry leaves the cache null, so every read repeats the resolve.
				if (mEntryCIDToGIDMap == null)
				{
					// The value may be either a name or a stream,
					// so check what the entry resolves to.
					Atom atom = DictAtom[am.bkj(1512991264)];
					// The raw atom may be a reference. It is resolved only to decide between name
					// and stream; the element keeps the unresolved atom.
					Atom result = Host.Resolve(atom);
					if (result != null)
					{
						if (result is NameAtom)
						{
							mEntryCIDToGIDMap = new Element(atom, Host);
						}
						else
						{
							mEntryCIDToGIDMap = GetElement<StreamElement>(am.bkj(1512991264), true);
						}
					}
				}
				return mEntryCIDToGIDMap;
			}
			set
			{
				// Names are stored directly, and streams are stored with the indirect flag set.
				// Any other non-null value also goes through the indirect path. Null is passed on
				// to SetElement as is.
				if ((value != null) && (value.Atom is NameAtom))
				{
					mEntryCIDToGIDMap = SetElement<Element>(am.bkj(1512991264), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is StreamElement)
				{
					mEntryCIDToGIDMap = SetElement<StreamElement>(am.bkj(1512991264), true, null, value as StreamElement);
				}
				else
				{
					if (value != null)
					{
						mEntryCIDToGIDMap = SetElement<Element>(am.bkj(1512991264), true, ElementFactories.AutodetectFactory, value);
					}
					else
					{ 
						mEntryCIDToGIDMap = SetElement<Element>(am.bkj(1512991264), false, null, null);
					}
				}
			}
		}

		#endregion Entries

		#region Entries Cache

		/// <summary>Clears any element caches that may have been created. Remember to call your base class's <b>ClearCache</b> method from each overridden method.</summary>
		public override void ClearCache()
		{
			// The base caches are cleared first, then every cached entry of this class. Any new
			// cached entry field must be added here too.
			base.ClearCache();
			mEntryCIDSystemInfo = null;
			mEntryFontDescriptor = null;
			mEntryW = null;
			mEntryDW2 = null;
			mEntryW2 = null;
			mEntryCIDToGIDMap = null;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CIDSystemInfoElement mEntryCIDSystemInfo;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDW2;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW2;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCIDToGIDMap;

		#endregion Entries Cache
	}
}
