/*
 * Gives typed access to a dictionary of mostly numeric values: a type name, a symbology name, a
 * version, width, height, XSymWidth, XSymHeight, resolution, ECC and codeword row and column
 * counts, plus a caption string. GetEntryVersion dates most keys to PDF17Extension3. Validate
 * requires the type, version, symbology, width, height, XSymWidth and XSymHeight entries, limits
 * the type to one name and the symbology to three, and only reads the rest. No entry is an
 * element, so nothing is cached and ClearCache simply defers to the base class.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PaperMetaDataGenerationParametersElement : Element
	{
		#region Construction

		public PaperMetaDataGenerationParametersElement() : base() {}
		public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public PaperMetaDataGenerationParametersElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<PaperMetaDataGenerationParametersElement>(this, this.Indirect);
		}

		#endregion
		#region Validation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Lists ten keys: those of EntryType, EntryVersion, EntrySymbology, EntryWidth,
			// EntryHeight, EntryXSymWidth, EntryXSymHeight, EntryECC, EntryNCodeWordRow and
			// EntryNCodeWordCol.
			entries.AddRange(new string[]{am.bkj(1512978064), am.bkj(1512991578), am.bkj(1513020305), am.bkj(1512975010), am.bkj(1512975038), am.bkj(1513020257), am.bkj(1513020273), am.bkj(1513020230), am.bkj(1513020252), am.bkj(1513020195)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			if (entry == null) return result;
			// Dispatch works on length first, so, for example, a 3-character key is compared only
			// with the EntryECC key. Lengths with no case, such as 8 or 11, fall through with the
			// base result of zero.
			switch (entry.Length)
			{
				case 3:
					// ECC
					if (entry == am.bkj(1513020230)) result = PDFVersion.PDF17Extension3;
					break;
				case 4:
					// Type
					if (entry == am.bkj(1512978064)) result = PDFVersion.PDF17Extension3;
					break;
				case 5:
					// Width
					if (entry == am.bkj(1512975010)) result = PDFVersion.PDF17Extension3;
					break;
				case 6:
					// Height
					if (entry == am.bkj(1512975038)) result = PDFVersion.PDF17Extension3;
					break;
				case 7:
					switch (entry[0])
					{
						case 'V': // Version
							if (entry == am.bkj(1512991578)) result = PDFVersion.PDF17Extension3;
							break;
						case 'C': // Caption
							if (entry == am.bkj(1513020214)) result = PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 9:
					switch (entry[0])
					{
						case 'S': // Symbology
							if (entry == am.bkj(1513020305)) result = PDFVersion.PDF17Extension3;
							break;
						case 'X': // XSymWidth
							if (entry == am.bkj(1513020257)) result = PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 10:
					switch (entry[0])
					{
						case 'R': // Resolution
							if (entry == am.bkj(1513020160)) result = PDFVersion.PDF17Extension3;
							break;
						case 'X': // XSymHeight
							if (entry == am.bkj(1513020273)) result = PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 12:
					// For the two 12-character keys, the character at index 9, not the first,
					// decides which key to compare against. Unlike the other keys in this method,
					// both map to PDF10.
					switch (entry[9])
					{
						case 'C': // NCodeWordCol
							if (entry == am.bkj(1513020195)) result = PDFVersion.PDF10;
							break;
						case 'R': // NCodeWordRow
							if (entry == am.bkj(1513020252)) result = PDFVersion.PDF10;
							break;
					}
					break;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				
				// check entries exist where required
				validation.Start(am.bkj(1512978064));
				var n1 = this.EntryType;
				if (n1 == null) validation.ReportMissingRequiredEntry();
				// Only one type name is accepted. A missing type was already reported as missing,
				// so the null check keeps it from being reported a second time.
				if ((n1 != am.bkj(1513010120)) && (n1 != null)) validation.ReportIncorrectEntryValue(n1);
				
				// check entries exist where required
				validation.Start(am.bkj(1512991578));
				// Only presence is checked. No range is enforced on the version number.
				if (!this.EntryVersion.HasValue) validation.ReportMissingRequiredEntry();
				
				validation.Start(am.bkj(1513020160));
				// Optional entries are only read. Any exception from the getter is caught below
				// and reported under the section just started.
				_ = this.EntryResolution;
				
				validation.Start(am.bkj(1513020214));
				_ = this.EntryCaption;
				
				// check entries exist where required
				validation.Start(am.bkj(1513020305));
				var n3 = this.EntrySymbology;
				if (n3 == null) validation.ReportMissingRequiredEntry();
				// The symbology must be one of exactly three names. As with the type, a null value
				// is reported as missing once, not also as incorrect.
				if ((n3 != am.bkj(1513020177)) && (n3 != am.bkj(1513019618)) && (n3 != am.bkj(1513019647)) && (n3 != null)) validation.ReportIncorrectEntryValue(n3);
				
				// check entries exist where required
				validation.Start(am.bkj(1512975010));
				if (!this.EntryWidth.HasValue) validation.ReportMissingRequiredEntry();
				
				// check entries exist where required
				validation.Start(am.bkj(1512975038));
				if (!this.EntryHeight.HasValue) validation.ReportMissingRequiredEntry();
				
				// check entries exist where required
				validation.Start(am.bkj(1513020257));
				if (!this.EntryXSymWidth.HasValue) validation.ReportMissingRequiredEntry();
				
				// check entries exist where required
				validation.Start(am.bkj(1513020273));
				if (!this.EntryXSymHeight.HasValue) validation.ReportMissingRequiredEntry();
				
				validation.Start(am.bkj(1513020230));
				_ = this.EntryECC;
				
				validation.Start(am.bkj(1513020252));
				_ = this.EntryNCodeWordRow;
				
				validation.Start(am.bkj(1513020195));
				_ = this.EntryNCodeWordCol;
			}
			catch(Exception x)
			{
				// Reporting the exception ends this element's checks early, but Finish still runs
				// in the finally block.
				validation.ReportException(this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		#region Name

		public string EntryType
		{
			get
			{
				return this.GetName(am.bkj(1512978064));
			}
			set
			{
				this.SetName(am.bkj(1512978064), value);
			}
		}

		#endregion
		#region Number

		public double? EntryVersion
		{
			get
			{
				// Every numeric entry here goes through GetReal as double?, so whole-number counts
				// also come back as reals. A null result is what Validate reports as missing.
				return this.GetReal(am.bkj(1512991578));
			}
			set
			{
				this.SetReal(am.bkj(1512991578), value);
			}
		}

		#endregion
		#region Number

		public double? EntryResolution
		{
			get
			{
				return this.GetReal(am.bkj(1513020160));
			}
			set
			{
				this.SetReal(am.bkj(1513020160), value);
			}
		}

		#endregion
		#region String

		public string EntryCaption
		{
			get
			{
				return this.GetString(am.bkj(1513020214));
			}
			set
			{
				this.SetString(am.bkj(1513020214), value);
			}
		}

		#endregion
		#region Name

		public string EntrySymbology
		{
			get
			{
				return this.GetName(am.bkj(1513020305));
			}
			set
			{
				this.SetName(am.bkj(1513020305), value);
			}
		}

		#endregion
		#region Number

		public double? EntryWidth
		{
			get
			{
				return this.GetReal(am.bkj(1512975010));
			}
			set
			{
				this.SetReal(am.bkj(1512975010), value);
			}
		}

		#endregion
		#region Number

		public double? EntryHeight
		{
			get
			{
				return this.GetReal(am.bkj(1512975038));
			}
			set
			{
				this.SetReal(am.bkj(1512975038), value);
			}
		}

		#endregion
		#region Number

		public double? EntryXSymWidth
		{
			get
			{
				return this.GetReal(am.bkj(1513020257));
			}
			set
			{
				this.SetReal(am.bkj(1513020257), value);
			}
		}

		#endregion
		#region Number

		public double? EntryXSymHeight
		{
			get
			{
				return this.GetReal(am.bkj(1513020273));
			}
			set
			{
				this.SetReal(am.bkj(1513020273), value);
			}
		}

		#endregion
		#region Number

		public double? EntryECC
		{
			get
			{
				return this.GetReal(am.bkj(1513020230));
			}
			set
			{
				this.SetReal(am.bkj(1513020230), value);
			}
		}

		#endregion
		#region Number

		public double? EntryNCodeWordRow
		{
			get
			{
				return this.GetReal(am.bkj(1513020252));
			}
			set
			{
				this.SetReal(am.bkj(1513020252), value);
			}
		}

		#endregion
		#region Number

		public double? EntryNCodeWordCol
		{
			get
			{
				return this.GetReal(am.bkj(1513020195));
			}
			set
			{
				this.SetReal(am.bkj(1513020195), value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			// No field caches a child element here, so there is nothing of this class's own to
			// reset.
			base.ClearCache ();
		}
	}
}
