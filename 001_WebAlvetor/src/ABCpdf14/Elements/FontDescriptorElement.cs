/*
 * Wraps a dictionary atom that describes a font's metrics and its embedded font programs. Each
 * dictionary entry is exposed as a typed property, and the dictionary is checked against a rule
 * for each entry. Scalar entries (names, strings and numbers) are read and written straight
 * through the base helpers on every access. Entries that are themselves elements are fetched once
 * and cached in protected fields until ClearCache drops them. GetRequiredEntries and
 * GetEntryVersion give the base Element metadata for each key. Validate walks the entries in a
 * fixed order, reports missing, wrong or non-indirect entries into the Validation object, and
 * recurses into child elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region FontDescriptorElement
	
	/// <summary>
	/// Instances start out as indirect objects, and the internal ValidateAsType3Font switch relaxes
	/// four of the required-entry checks in Validate.
	/// </summary>
	public class FontDescriptorElement : WebAlvetor.ABCpdf14.Elements.Element
	{
		#region constructors

		#region FontDescriptorElement()
		
		/// <summary>
		/// The other constructors chain here first, so the indirect default set here can be changed
		/// by what they do afterwards.
		/// </summary>
		public FontDescriptorElement() :
			base()
		{
			Indirect = true;
		}

		#endregion

		#region FontDescriptorElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public FontDescriptorElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) :
			this()
		{
			// Throws when Assign reports failure. The override below fails both when the base
			// assignment fails and when the atom is not a dictionary, so the caller never receives
			// an instance holding a non-dictionary atom.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		#endregion

		#region FontDescriptorElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
		
		public FontDescriptorElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) :
			this()
		{
			// Uses the single-argument Assign overload and throws ArgumentException when it
			// reports failure.
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		#endregion

		#region FontDescriptorElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options)

		/// <summary>
		/// Creates the element in relation's host. CreationOptions.Default leaves the indirect
		/// setting from this() unchanged, so only Indirect or Direct alter it. A null relation
		/// fails at relation.Host with NullReferenceException.
		/// </summary>
		public FontDescriptorElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options = WebAlvetor.ABCpdf14.Elements.CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion
	
		#endregion

		#region Overrides

		#region Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The && short-circuits, so the atom type is tested only after the base assignment
			// succeeds. A false result makes the constructors above throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Clone()
		
		public override object Clone()
		{
			// Passes this element's current Indirect flag to the shared clone helper, so the copy
			// is made with the same direct or indirect setting.
			return WebAlvetor.ABCpdf14.Elements.Element.Clone(this, Indirect);
		}

		#endregion

		#region GetRequiredEntries(List<string> entries)

		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first. Nine keys follow: those read by EntryType,
			// EntryFontName, EntryFlags, EntryFontBBox, EntryItalicAngle, EntryAscent,
			// EntryDescent, EntryCapHeight and EntryStemV. The list is appended to the caller's
			// list, so a key the base already added would appear twice.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { 
				am.bkj(1512978064), 
				am.bkj(1513010543), 
				am.bkj(1513010558), 
				am.bkj(1512979633), 
				am.bkj(1513010506), 
				am.bkj(1512979552), 
				am.bkj(1512979581), 
				am.bkj(1513010520), 
				am.bkj(1513010472)});
		}

		#endregion

		#region GetEntryVersion(string entry)
		
		/// <summary>
		/// Maps an entry key to the version flags that go with it, or PDFVersion.None for a key it
		/// does not know. A non-None answer from the base class always wins, and a null entry
		/// returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret;
			
			ret = base.GetEntryVersion(entry);

			if (ret != PDFVersion.None) return ret;
			if (entry == null) return ret;

			// Dispatches on length and then on one character before the exact string comparison,
			// so each key costs only a few comparisons. A key whose character test fails stays
			// None even when its length matches. For example, a four-character entry starting with
			// 'L' is compared only with the key EntryLang uses, and gives PDF15 when equal.
			switch (entry.Length)
			{
				case 4:
				{ 
					switch(entry[0])
					{
						case 'L':
							if (entry == am.bkj(1512994795)) ret = PDFVersion.PDF15;
							break;
						case 'T':
							if (entry == am.bkj(1512978064)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				// Eight-character keys are told apart by their fifth character (index 4). Two keys
				// share 'i' and are both tested in that branch.
				case 8:
				{ 
					switch(entry[4])
					{
						case 'B':
							if (entry == am.bkj(1512979633)) ret = PDFVersion.PDF10;
							break;
						case 'F':
							if (entry == am.bkj(1513010438)) ret = PDFVersion.PDF10;
							break;
						case 'N':
							if (entry == am.bkj(1513010543)) ret = PDFVersion.PDF10;
							break;
						case 'i':
							if (entry == am.bkj(1513010468)) ret = PDFVersion.PDF10;
							if (entry == am.bkj(1513010487)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				case 10:
				{ 
					switch(entry[4])
					{
						case 'W':
							if (entry == am.bkj(1513007846)) ret = PDFVersion.PDF15;
							break;
						case 'F':
							if (entry == am.bkj(1513010449)) ret = PDFVersion.PDF15;
							break;
					}
					break;
				}
				case 11:
				{ 
					switch(entry[0])
					{
						case 'F':
							if (entry == am.bkj(1513007863)) ret = PDFVersion.PDF15;
							break;
						case 'I':
							if (entry == am.bkj(1513010506)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				case 5:
				{ 
					switch(entry[4])
					{
						case 's':
							if (entry == am.bkj(1513010558)) ret = PDFVersion.PDF10;
							break;
						case 'V':
							if (entry == am.bkj(1513010472)) ret = PDFVersion.PDF10;
							break;
						case 'H':
							if (entry == am.bkj(1513007813)) ret = PDFVersion.PDF10;
							break;
						case 'e':
							if (entry == am.bkj(1512998443)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				case 6:
				{ 
					switch(entry[0])
					{
						case 'A':
							if (entry == am.bkj(1512979552)) ret = PDFVersion.PDF10;
							break;
						case 'C':
							// Results can combine flags. The key used by EntryCIDSet returns PDF10
							// together with PDF20Deprecated, and the seven-character key used by
							// EntryCharSet below returns PDF11 together with PDF20Deprecated.
							if (entry == am.bkj(1513007825)) ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
							break;
					}
					break;
				}
				case 7:
				{ 
					switch(entry[0])
					{
						case 'C':
							if (entry == am.bkj(1512965834)) ret = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
							break;
						case 'D':
							if (entry == am.bkj(1512979581)) ret = PDFVersion.PDF10;
							break;
						case 'L':
							if (entry == am.bkj(1513007778)) ret = PDFVersion.PDF10;
							break;
						case 'X':
							if (entry == am.bkj(1513007804)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				case 9:
				{ 
					// Nine-character keys are split by their last character (index 8). The keys
					// used by EntryFontFile2 and EntryFontFile3 map to PDF11 and PDF12, not PDF10.
					switch(entry[8])
					{
						case '2':
							if (entry == am.bkj(1513007758)) ret = PDFVersion.PDF11;
							break;
						case '3':
							if (entry == am.bkj(1512964471)) ret = PDFVersion.PDF12;
							break;
						case 't':
							if (entry == am.bkj(1513010520)) ret = PDFVersion.PDF10;
							break;
					}
					break;
				}
				case 12:
				{ 
					if (entry == am.bkj(1513007774)) ret = PDFVersion.PDF10;
					break;
				}
				case 2:
				{ 
					if (entry == am.bkj(1513007725)) ret = PDFVersion.PDF10;
					break;
				}
			}

			return ret;
		}

		#endregion

		#region checkvalidate
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mValidateAsType3Font = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ValidateAsType3Font { get { return mValidateAsType3Font; } set { mValidateAsType3Font = value; } }

		#endregion

		#region Validate(Validation validation)
		
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns early, but the finally block still runs, so Finish(this)
				// is called on every exit: early return, normal completion or exception.
				if (!validation.Start(this)) return;

				base.Validate(validation);

				// Set only after base.Validate and cleared in finally, so the context exists only
				// while this element's own entries are being checked.
				ValidationContext = validation;

				// Each entry's check is preceded by a Start call with that entry's key, and the
				// order of these calls is the order in which entries are visited.
				validation.Start(am.bkj(1512978064));

				string entry;

				#region Type

				if ((entry = EntryType) == null) validation.ReportMissingRequiredEntry();
				if (entry != null)
				{
					// The value must equal one fixed name. A present but different value is
					// reported as incorrect, and a missing one has already been reported as
					// missing, so each case produces at most one report.
					if (entry != am.bkj(1512964450)) validation.ReportIncorrectEntryValue(entry);

				}

				#endregion

				validation.Start(am.bkj(1513010543));

				#region FontName

				if (EntryFontName == null) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1513010449));

				#region FontFamily

				string willbeused;
				willbeused = EntryFontFamily;

				#endregion

				validation.Start(am.bkj(1513007863));

				#region FontStretch

				// This entry is optional, but when present it must equal one of a fixed set of
				// names exactly. Length selects the candidates, and for 13 and 14 characters the
				// first letter narrows them. A 13-character value starting with anything other
				// than S, E or U is invalid without any comparison. Any length other than 6, 8, 9,
				// 12, 13 or 14 leaves valid false, so the value is reported.
				if ((entry = EntryFontStretch) != null)
				{
					bool valid = false;

					switch (entry.Length)
					{
						case 14:
						{ 
							if (entry[0] == 'E') valid = entry == am.bkj(1513007657);
							else if (entry[0] == 'U') valid = entry == am.bkj(1513007684);
							break;
						}
						case 13:
						{ 
							if (entry[0] == 'S') valid = entry == am.bkj(1513007618);
							else if (entry[0] == 'E') valid = entry == am.bkj(1513007638);
							else if (entry[0] == 'U') valid = entry == am.bkj(1513008122);
							break;
						}
						case 9:
						{ 
							valid = entry == am.bkj(1513007666);
							break;
						}
						case 6:
						{ 
							valid = entry == am.bkj(1512994702);
							break;
						}
						case 12:
						{ 
							valid = entry == am.bkj(1513008078);
							break;
						}
						case 8:
						{ 
							valid = entry == am.bkj(1513007733);
							break;
						}
					}
				
					if (!valid) validation.ReportIncorrectEntryValue(entry);
				}

				#endregion

				validation.Start(am.bkj(1513007846));

				#region FontWeight

				_ = EntryFontWeight;

				#endregion

				validation.Start(am.bkj(1513010558));

				#region Flags

				if (EntryFlags == null) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1512979633));

				#region FontBBox

				RectangleElement fontBBox;
				fontBBox = EntryFontBBox;
				// A missing box is tolerated in Type3 mode, but a present box is validated
				// recursively in either mode.
				if (fontBBox == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
				if (fontBBox != null) fontBBox.Validate(validation);

				#endregion

				validation.Start(am.bkj(1513010506));

				#region ItalicAngle

				// Unlike the Ascent, Descent and StemV checks below, this entry is reported as
				// missing even when ValidateAsType3Font is set.
				if (EntryItalicAngle == null) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1512979552));

				#region Ascent

				if (EntryAscent == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1512979581));

				#region Descent

				if (EntryDescent == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1513007778));

				#region Leading

				_ = EntryLeading;

				#endregion

				validation.Start(am.bkj(1513010520));

				#region CapHeight

				_ = EntryCapHeight;

				#endregion

				validation.Start(am.bkj(1513007804));

				#region XHeight

				_ = EntryXHeight;

				#endregion

				validation.Start(am.bkj(1513010472));

				#region StemV

				if (EntryStemV == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				#endregion

				validation.Start(am.bkj(1513007813));

				#region StemH

				_ = EntryStemH;

				#endregion

				validation.Start(am.bkj(1513010468));

				#region AvgWidth

				_ = EntryAvgWidth;

				#endregion

				validation.Start(am.bkj(1513010487));

				#region MaxWidth

				_ = EntryMaxWidth;

				#endregion

				validation.Start(am.bkj(1513007774));

				#region MissingWidth

				_ = EntryMissingWidth;

				#endregion

				validation.Start(am.bkj(1513010438));

				#region FontFile

				EmbeddedFontStreamElement fontFile;

				if ((fontFile = EntryFontFile) != null)
				{
					// An embedded font stream held directly instead of by reference is reported,
					// yet still validated so its own problems appear too. The same pattern repeats
					// for the other two font-file entries and the CIDSet stream.
					if (fontFile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

					fontFile.Validate(validation);
				}

				#endregion

				validation.Start(am.bkj(1513007758));

				#region FontFile2

				EmbeddedFontStreamElement fontFile2;

				if ((fontFile2 = EntryFontFile2) != null)
				{
					if (fontFile2.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

					fontFile2.Validate(validation);
				}

				#endregion

				validation.Start(am.bkj(1512964471));

				#region FontFile3

				EmbeddedFontStreamElement fontFile3;

				if ((fontFile3 = EntryFontFile3) != null)
				{
					if (fontFile3.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

					fontFile3.Validate(validation);
				}

				#endregion

				validation.Start(am.bkj(1512965834));

				#region CharSet

				willbeused = EntryCharSet;

				#endregion

				validation.Start(am.bkj(1512998443));

				#region Style

				Element style;
				// Optional child elements are validated only when present, and their absence is
				// never reported.
				if (null != (style = EntryStyle))
				{
					style.Validate(validation);
				}
 
				#endregion

				validation.Start(am.bkj(1512994795));

				#region Lang

				willbeused = EntryLang;

				#endregion

				validation.Start(am.bkj(1513007725));

				#region FD

				Element fd;
				if (null != (fd = EntryFD))
				{
					fd.Validate(validation);
				}
 
				#endregion

				validation.Start(am.bkj(1513007825));

				#region CIDSet

				StreamElement cIDSet;

				if ((cIDSet = EntryCIDSet) != null)
				{
					if (cIDSet.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

					cIDSet.Validate(validation);
				}

				#endregion

				// The normal path ends here, and the finally block still clears the context and
				// calls Finish.
				return;
			}
			catch (Exception t)
			{
				// Any exception raised while reading or checking entries is reported against this
				// element and not rethrown, so the remaining entries of this element are skipped.
				validation.ReportException(this, t);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#endregion
		#region typed
		
		#region Type
		
		/// <summary>
		/// Scalar accessors like this one keep no cache: every get and set goes straight to the
		/// dictionary. Validate treats a null from the getter as a missing entry.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		#endregion
		#region FontName
		
		public string EntryFontName
		{
			get
			{
				return GetName(am.bkj(1513010543));
			}
			set
			{
				SetName(am.bkj(1513010543), value);
			}
		}
		#endregion
		#region FontFamily
		
		/// <summary>
		/// Uses the string helpers, while EntryFontName, EntryFontStretch and EntryLang use the
		/// name helpers for their values.
		/// </summary>
		public string EntryFontFamily
		{
			get
			{
				return GetString(am.bkj(1513010449));
			}
			set
			{
				SetString(am.bkj(1513010449), value);
			}
		}
		#endregion
		#region FontStretch
		
		public string EntryFontStretch
		{
			get
			{
				return GetName(am.bkj(1513007863));
			}
			set
			{
				SetName(am.bkj(1513007863), value);
			}
		}
		#endregion
		#region FontWeight
		
		/// <summary>
		/// Whole-number entries such as this one and EntryFlags use int?, while the metric entries
		/// below use double? through the real-number helpers.
		/// </summary>
		public int? EntryFontWeight
		{
			get
			{
				return GetNum(am.bkj(1513007846));
			}
			set
			{
				SetNum(am.bkj(1513007846), value);
			}
		}
		#endregion
		#region Flags
		
		public int? EntryFlags
		{
			get
			{
				return GetNum(am.bkj(1513010558));
			}
			set
			{
				SetNum(am.bkj(1513010558), value);
			}
		}
		#endregion
		#region FontBBox
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		public RectangleElement EntryFontBBox
		{
			get
			{
				// Because of ??, a null lookup is not stored, so an absent entry is looked up
				// again on every get.
				return mEntryFontBBox ?? (mEntryFontBBox = GetElement<RectangleElement>(am.bkj(1512979633), false, null));
			}
			set
			{
				// Stores SetElement's return value rather than the argument itself, so later gets
				// return what SetElement produced.
				mEntryFontBBox = SetElement<RectangleElement>(am.bkj(1512979633), false, null, value);
			}
		}
		#endregion
		#region ItalicAngle
		
		public double? EntryItalicAngle
		{
			get
			{
				return GetReal(am.bkj(1513010506));
			}
			set
			{
				SetReal(am.bkj(1513010506), value);
			}
		}
		#endregion
		#region Ascent
		
		public double? EntryAscent
		{
			get
			{
				return GetReal(am.bkj(1512979552));
			}
			set
			{
				SetReal(am.bkj(1512979552), value);
			}
		}
		#endregion
		#region Descent
		
		public double? EntryDescent
		{
			get
			{
				return GetReal(am.bkj(1512979581));
			}
			set
			{
				SetReal(am.bkj(1512979581), value);
			}
		}
		#endregion
		#region Leading
		
		public double? EntryLeading
		{
			get
			{
				return GetReal(am.bkj(1513007778));
			}
			set
			{
				SetReal(am.bkj(1513007778), value);
			}
		}
		#endregion
		#region CapHeight
		
		public double? EntryCapHeight
		{
			get
			{
				return GetReal(am.bkj(1513010520));
			}
			set
			{
				SetReal(am.bkj(1513010520), value);
			}
		}
		#endregion
		#region XHeight
		
		public double? EntryXHeight
		{
			get
			{
				return GetReal(am.bkj(1513007804));
			}
			set
			{
				SetReal(am.bkj(1513007804), value);
			}
		}
		#endregion
		#region StemV
		
		public double? EntryStemV
		{
			get
			{
				return GetReal(am.bkj(1513010472));
			}
			set
			{
				SetReal(am.bkj(1513010472), value);
			}
		}
		#endregion
		#region StemH
		
		public double? EntryStemH
		{
			get
			{
				return GetReal(am.bkj(1513007813));
			}
			set
			{
				SetReal(am.bkj(1513007813), value);
			}
		}
		#endregion
		#region AvgWidth
		
		public double? EntryAvgWidth
		{
			get
			{
				return GetReal(am.bkj(1513010468));
			}
			set
			{
				SetReal(am.bkj(1513010468), value);
			}
		}
		#endregion
		#region MaxWidth
		
		public double? EntryMaxWidth
		{
			get
			{
				return GetReal(am.bkj(1513010487));
			}
			set
			{
				SetReal(am.bkj(1513010487), value);
			}
		}
		#endregion
		#region MissingWidth
		
		public double? EntryMissingWidth
		{
			get
			{
				return GetReal(am.bkj(1513007774));
			}
			set
			{
				SetReal(am.bkj(1513007774), value);
			}
		}
		#endregion
		#region FontFile
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile;
		public EmbeddedFontStreamElement EntryFontFile
		{
			get
			{
				// Passes true as the second GetElement argument, as the other two font-file
				// entries and CIDSet do, while the box, Style and FD entries pass false.
				return mEntryFontFile ?? (mEntryFontFile = GetElement<EmbeddedFontStreamElement>(am.bkj(1513010438), true, null));
			}
			set
			{
				mEntryFontFile = SetElement<EmbeddedFontStreamElement>(am.bkj(1513010438), true, null, value);
			}
		}
		#endregion
		#region FontFile2
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile2;
		public EmbeddedFontStreamElement EntryFontFile2
		{
			get
			{
				return mEntryFontFile2 ?? (mEntryFontFile2 = GetElement<EmbeddedFontStreamElement>(am.bkj(1513007758), true, null));
			}
			set
			{
				mEntryFontFile2 = SetElement<EmbeddedFontStreamElement>(am.bkj(1513007758), true, null, value);
			}
		}
		#endregion
		#region FontFile3
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile3;
		public EmbeddedFontStreamElement EntryFontFile3
		{
			get
			{
				return mEntryFontFile3 ?? (mEntryFontFile3 = GetElement<EmbeddedFontStreamElement>(am.bkj(1512964471), true, null));
			}
			set
			{
				mEntryFontFile3 = SetElement<EmbeddedFontStreamElement>(am.bkj(1512964471), true, null, value);
			}
		}
		#endregion
		#region CharSet
		
		public string EntryCharSet
		{
			get
			{
				return GetString(am.bkj(1512965834));
			}
			set
			{
				SetString(am.bkj(1512965834), value);
			}
		}
		#endregion
		#region Style
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStyle;
		public Element EntryStyle
		{
			get
			{
				return mEntryStyle ?? (mEntryStyle = GetElement<Element>(am.bkj(1512998443), false, null));
			}
			set
			{
				mEntryStyle = SetElement<Element>(am.bkj(1512998443), false, null, value);
			}
		}
		#endregion
		#region Lang
		
		public string EntryLang
		{
			get
			{
				return GetName(am.bkj(1512994795));
			}
			set
			{
				SetName(am.bkj(1512994795), value);
			}
		}
		#endregion
		#region FD
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFD;
		public Element EntryFD
		{
			get
			{
				return mEntryFD ?? (mEntryFD = GetElement<Element>(am.bkj(1513007725), false, null));
			}
			set
			{
				mEntryFD = SetElement<Element>(am.bkj(1513007725), false, null, value);
			}
		}
		#endregion
		#region CIDSet
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryCIDSet;
		public StreamElement EntryCIDSet
		{
			get
			{
				return mEntryCIDSet ?? (mEntryCIDSet = GetElement<StreamElement>(am.bkj(1513007825), true, null));
			}
			set
			{
				mEntryCIDSet = SetElement<StreamElement>(am.bkj(1513007825), true, null, value);
			}
		}
		#endregion
		#endregion
		#region Cache
		/// <summary>
		/// Drops every cached element field so the next get reads the dictionary again. A new
		/// element-typed entry needs its field cleared here too, or it would keep returning the old
		/// element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFontBBox = null;
			mEntryFontFile = null;
			mEntryFontFile2 = null;
			mEntryFontFile3 = null;
			mEntryStyle = null;
			mEntryFD = null;
			mEntryCIDSet = null;
		}
		#endregion
	}

	#endregion
}
