using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A <c>Element</c> wrapper around a PDF CIDFont.
	/// </summary>
	/// <seealso cref="CompositeFont"/>
	public class CIDFontElement : FontElement
	{
		// special entries
		/// <summary>
		/// CIDSystemInfo
		/// </summary>
		/// <seealso cref="EntryCIDSystemInfo"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CIDSystemInfoElement mEntryCIDSystemInfo = null;

		/// <summary>
		/// FontDescriptor
		/// </summary>
		/// <seealso cref="EntryFontDescriptor"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor = null;

		/// <summary>
		/// W
		/// </summary>
		/// <seealso cref="EntryW"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW = null;

		/// <summary>
		/// DW2
		/// </summary>
		/// <seealso cref="EntryDW2"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDW2 = null;

		/// <summary>
		/// W2
		/// </summary>
		/// <seealso cref="EntryW2"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW2 = null;

		/// <summary>
		/// CIDToGIDMap
		/// </summary>
		/// <seealso cref="EntryCIDToGIDMap"/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCIDToGIDMap = null;

		/// <summary>
		/// Create an empty indirect CIDFontElement.
		/// </summary>
		public CIDFontElement() : base()
		{
			// A default-constructed CIDFont is indirect; the relation constructor may still switch
			// it to direct before Create runs.
			Indirect = true;
		}

		/// <summary>
		/// Create a new CIDFontElement from an existing atom and associated indirect object.
		/// </summary>
		/// <param name="atom">An existing atom in the indirect object</param>
		/// <param name="host">The indirect object that the atom belongs to</param>
		public CIDFontElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false means the atom or host does not fit this element type, so
			// construction fails rather than yielding an unbound wrapper.
			if (!Assign(atom, host)) throw new ArgumentException(am._("CtorBadAssign"));
		}

		/// <summary>
		/// Create a new CIDFontElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object containing the element's data</param>
		public CIDFontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am._("CtorBadAssignObj"));
		}

		/// <summary>
		/// Create a new CIDFontElement.
		/// </summary>
		/// <remarks>
		/// If no options are specified, the element will be created using the <see cref="CreationOptions">creation options</see> 
		/// set on the element's relative.
		/// </remarks>
		/// <param name="relation">The relation in which to create the element</param>
		/// <param name="options">Optional settings to use when creating the element</param>
		public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect or Direct options override the indirect default from
			// this(); Default leaves it untouched.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			// The new element is created in the same host as the relation, so both end up in the
			// same document.
			Create(relation.Host);
		}

		/// <summary>
		/// Create a new CIDFontElement as a duplicate of an existing element.
		/// </summary>
		/// <returns>Returns the new CIDFontElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <internal />
		override internal void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first, so the list holds inherited required entries followed
			// by the CIDFont ones.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
				"Type",
				"Subtype",
				"BaseFont",
				"CIDSystemInfo",
				"FontDescriptor",
			});
		}

		/// <summary>
		/// Returns the version of the PDF specification in which an entry was last changed.
		/// </summary>
		/// <param name="entry">The name of the entry</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the switch below only answers for entries
			// the base leaves NotSet.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return(version);
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "Subtype": version = PDFVersion.PDF10; break;
				case "BaseFont": version = PDFVersion.PDF10; break;
				case "CIDSystemInfo": version = PDFVersion.PDF10; break;
				case "FontDescriptor": version = PDFVersion.PDF10; break;
				case "DW": version = PDFVersion.PDF10; break;
				case "W": version = PDFVersion.PDF10; break;
				case "DW2": version = PDFVersion.PDF10; break;
				case "W2": version = PDFVersion.PDF10; break;
				case "CIDToGIDMap": version = PDFVersion.PDF10; break;
			}
			// Entries not listed here come back as NotSet, meaning no version is known for them.
			return(version);
		}


		/// <summary>
		/// Check a CIDFontElement for standards compliance.
		/// </summary>
		/// <param name="validation">Used to guide and report the validation process</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation at once, and the finally block still calls
				// Finish for this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after the base validation, and it is cleared in finally
				// so it never outlives this call.
				ValidationContext = validation;

				validation.Start("Type"); 
				string entry_type = EntryType;
				if (entry_type == null) validation.ReportMissingRequiredEntry(); 
				// A missing Type is reported once as missing, not again as a wrong value, because
				// null is excluded here.
				if (entry_type != "Font" && entry_type != null) validation.ReportIncorrectEntryValue(entry_type); 

				validation.Start("Subtype"); 
				string entry_subtype = EntrySubtype;
				if (entry_subtype == null) validation.ReportMissingRequiredEntry(); 
				// Only CIDFontType0 and CIDFontType2 are accepted subtypes.
				if (entry_subtype != "CIDFontType0" && entry_subtype != "CIDFontType2" && entry_subtype != null) validation.ReportIncorrectEntryValue(entry_subtype); 

				validation.Start("BaseFont"); 
				if (EntryBaseFont == null) validation.ReportMissingRequiredEntry(); 

				validation.Start("CIDSystemInfo"); 
				CIDSystemInfoElement entry_cidsysteminfo = EntryCIDSystemInfo;
				if (entry_cidsysteminfo == null) validation.ReportMissingRequiredEntry(); 
				if (entry_cidsysteminfo != null) entry_cidsysteminfo.Validate(validation);

				validation.Start("FontDescriptor"); 
				FontDescriptorElement entry_fontdescriptor = EntryFontDescriptor;
				if (entry_fontdescriptor == null) validation.ReportMissingRequiredEntry(); 
				if (entry_fontdescriptor != null)
				{
					// FontDescriptor must be an indirect object; a direct dictionary has no Ref
					// and is reported, but still validated.
					if (entry_fontdescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entry_fontdescriptor.Validate(validation);
				}

				validation.Start("DW"); 
				// DW is read so a malformed value can surface as an exception, but its value is
				// not range checked.
				int? entry_dw = EntryDW;
				// no range checking defined
				
				validation.Start("W"); 
				ArrayElement<Element> entry_w = EntryW;
				if (entry_w != null)
				{
					int entry_w_count = entry_w.Count;
					try
					{
						// The W array gets the context while its items are checked, and the
						// finally block clears it even when an item throws.
						mEntryW.ValidationContext = ValidationContext;

						for (int index = 0; index < entry_w_count; index++)
						{
							Element item = entry_w[index];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}

				validation.Start("DW2"); 
				IList<double> entry_dw2 = EntryDW2;
				if (entry_dw2 != null)
				{
					int entry_dw2_count = entry_dw2.Count;
					// DW2 must hold exactly two numbers; a wrong count is reported, yet the items
					// are still walked.
					if (entry_dw2_count != 2) validation.ReportIncorrectNumberOfEntries(2, entry_dw2_count); 
					try
					{
						mEntryDW2.ValidationContext = ValidationContext;

						for (int index = 0; index < entry_dw2_count; index++)
						{
							double item = entry_dw2[index];
							// no range checking defined
						}
					}
					finally
					{
						mEntryDW2.ValidationContext = null;
					}
				}

				validation.Start("W2"); 
				ArrayElement<Element> entry_w2 = EntryW2;
				if (entry_w2 != null)
				{
					int entry_w2_count = entry_w2.Count;
					try
					{
						mEntryW2.ValidationContext = ValidationContext;

						for (int index = 0; index < entry_w2_count; index++)
						{
							Element item = entry_w2[index];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryW2.ValidationContext = null;
					}
				}

				validation.Start("CIDToGIDMap"); 
				Element entry_cidtogidmap = EntryCIDToGIDMap;
				// A name value for CIDToGIDMap must be Identity; any other form goes straight to
				// the generic validation below.
				if (entry_cidtogidmap != null && entry_cidtogidmap.Atom is NameAtom)
				{
					string name = ((NameAtom)entry_cidtogidmap.Atom).Text;
					if (name != "Identity" && name != null) validation.ReportIncorrectEntryValue(name); 
				}
				if (entry_cidtogidmap != null && entry_cidtogidmap is Element) ((Element)entry_cidtogidmap).Validate(validation);
			}
			catch (System.Exception e)
			{
				// An exception thrown while checking is reported against this element instead of
				// escaping from Validate.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// Gets or sets the font subtype.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the font subtype.
		/// </value>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.6.4<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public string EntrySubtype
		{
			get
			{
				return(GetName("Subtype"));
			}
			set
			{
				SetName("Subtype", value);
			}
		}


		/// <summary>
		/// Gets or sets the PostScript name of the font.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the PostScript name of the font.
		/// </value>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.6.4<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public string EntryBaseFont
		{
			get
			{
				return(GetName("BaseFont"));
			}
			set
			{
				SetName("BaseFont", value);
			}
		}


		/// <summary>
		/// Gets or sets the CIDSystemInfo.
		/// </summary>
		/// <value>
		/// A <c><see cref="CIDSystemInfoElement"/></c> representing the CIDSystemInfo.
		/// </value>
		/// <remarks>
		/// A dictionary containing entries that define the character collection of the CIDFont.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.6.4<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public CIDSystemInfoElement EntryCIDSystemInfo
		{
			get
			{
				// The wrapper is cached on first read; ClearCache must be called if the dictionary
				// entry is changed externally.
				if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null);
				return(mEntryCIDSystemInfo);
			}
			set
			{
				mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null, value);
			}
		}


		/// <summary>
		/// Gets or sets the FontDescriptor.
		/// </summary>
		/// <value>
		/// A <c><see cref="FontDescriptorElement"/></c> representing the FontDescriptor.
		/// </value>
		/// <remarks>
		/// A font descriptor describing the CIDFont's default metrics other than its glyph widths.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.6.4<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				// The true argument marks FontDescriptor as an indirect entry, which is what
				// Validate expects.
				if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true, null);
				return(mEntryFontDescriptor);
			}
			set
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor", true, null, value);
			}
		}


		/// <summary>
		/// Gets or sets the DW.
		/// </summary>
		/// <value>
		/// A <c>System.Nullable&lt;int&gt;</c> representing the DW.
		/// </value>
		/// <remarks>
		/// The default width for glyphs in the CIDFont.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.4.3<newline />PDFRef5 5.6.3</note>
		/// </remarks>
		public int? EntryDW
		{
			get
			{
				return(GetNum("DW"));
			}
			set
			{
				SetNum("DW", value);
			}
		}


		/// <summary>
		/// Gets or sets the W.
		/// </summary>
		/// <value>
		/// A <c><see cref="ArrayElement<T>"/></c> representing the W.
		/// </value>
		/// <remarks>
		/// <para>A description of the widths for the glyphs in the CIDFont.</para>
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.4.3<newline />PDFRef5 5.6.3</note>
		/// </remarks>
		public ArrayElement<Element> EntryW
		{
			get
			{
				// W items can be numbers or arrays, so the autodetect factory picks the wrapper
				// type for each item.
				if (mEntryW == null) mEntryW = GetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory);
				return(mEntryW);
			}
			set
			{
				mEntryW = SetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}


		/// <summary>
		/// Gets or sets the DW2.
		/// </summary>
		/// <value>
		/// A <c>IList&lt;double&gt;</c> representing the DW2.
		/// </value>
		/// <remarks>
		/// The default metrics for vertical writing.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.4.3<newline />PDFRef5 5.6.3</note>
		/// </remarks>
		public IList<double> EntryDW2
		{
			get
			{
				if (mEntryDW2 == null) mEntryDW2 = GetAtomicArrayElement<double>("DW2", false, AtomicTypes.Numbers);
				return(mEntryDW2);
			}
			set
			{
				// The current cached wrapper is passed in so the setter can reuse or replace it.
				mEntryDW2 = SetAtomicArrayElement<double>("DW2", AtomicTypes.Numbers, mEntryDW2, value);
			}
		}


		/// <summary>
		/// Gets or sets the W2.
		/// </summary>
		/// <value>
		/// A <c><see cref="ArrayElement<T>"/></c> representing the W2.
		/// </value>
		/// <remarks>
		/// <para>A description of the metrics for vertical writing for the glyphs in the CIDFont.</para>
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.4.3<newline />PDFRef5 5.6.3</note>
		/// </remarks>
		public ArrayElement<Element> EntryW2
		{
			get
			{
				if (mEntryW2 == null) mEntryW2 = GetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory);
				return(mEntryW2);
			}
			set
			{
				mEntryW2 = SetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}


		/// <summary>
		/// Gets or sets the CIDToGIDMap.
		/// </summary>
		/// <value>
		/// A <c><see cref="Element"/></c> representing the CIDToGIDMap.
		/// </value>
		/// <remarks>
		/// For CIDFonts based on TrueType font programs, a stream containing a table that maps character codes to glyph indices.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.4.2<newline />PDFRef5 5.6.2</note>
		/// </remarks>
		public Element EntryCIDToGIDMap
		{
			get
			{
				// CIDToGIDMap may be a name or a stream, so the resolved atom decides which
				// wrapper is built and cached.
				if (mEntryCIDToGIDMap == null)
				{
					Atom original = DictAtom["CIDToGIDMap"];
					Atom resolved = Host.Resolve(original);
					if (resolved != null)
					{
						// The unresolved atom is kept so that a name reached through a reference
						// still wraps the original entry.
						if (resolved is NameAtom) mEntryCIDToGIDMap = new Element(original, Host);
						else mEntryCIDToGIDMap = GetElement<StreamElement>("CIDToGIDMap", true, null);
					}
				}
				return(mEntryCIDToGIDMap);
			}
			set
			{
				// Setter order matters: names are stored direct, streams indirect, other elements
				// indirect, and null removes the entry.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is StreamElement)
				{
					mEntryCIDToGIDMap = SetElement<StreamElement>("CIDToGIDMap", true, null, (StreamElement)value);
					return;
				}
				if (value != null)
				{
					mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", true, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, null, null);
			}
		}


		// Clear cache

		/// <summary>
		/// Clears the element's internal cache.
		/// </summary>
		/// <remarks>
		/// Only required if atoms are being added to or removed from the element's underlying dictionary externally.
		/// </remarks>
		public override void ClearCache()
		{
			// Every lazily cached wrapper is dropped so the next read rebuilds it from the
			// dictionary.
			base.ClearCache();
			mEntryCIDSystemInfo = null;
			mEntryFontDescriptor = null;
			mEntryW = null;
			mEntryDW2 = null;
			mEntryW2 = null;
			mEntryCIDToGIDMap = null;
		}

	}
}
