/*
 * Wraps a PDF dictionary atom whose entries are a type name, a symbology name, a caption string
 * and a set of real numbers. None of its entries are cached, so every getter reads the atom, every
 * setter writes it, and ClearCache does no more than the base. Unlike the page-tree node, the
 * default constructor leaves Indirect as the base sets it, and only CreationOptions.Indirect or
 * Direct changes it. GetRequiredEntries, GetEntryVersion and Validate each work from their own
 * list of keys, and Validate checks presence and allowed values key by key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class PaperMetaDataGenerationParametersElement : Element
	{
		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PaperMetaDataGenerationParametersElement()
        {
        }

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host) : this()
        {
			// Assign fails when the base rejects the atom or when the atom is not a DictAtom; the
			// constructor turns that false result into an ArgumentException.
			if (!Assign(atom, host))
            {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PaperMetaDataGenerationParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the value it had
			// after the default constructor.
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
		/// Inner method. Not for public use.
		/// Takes a nonindirect PDF Atom object and tries to connect to it, rather than creating a new Atom.
		/// If the input is invalid, the function returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Because of the short-circuit, the DictAtom test sees the Atom only after base.Assign
			// has succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<PaperMetaDataGenerationParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Ten keys are added after the base keys; the last three are the keys read by
			// EntryECC, EntryNCodeWordRow and EntryNCodeWordCol.
			entries.AddRange(new string[]
			{
				am.bkj(1512978064),
				am.bkj(1512991578),
				am.bkj(1513020305),
				am.bkj(1512975010),
				am.bkj(1512975038),
				am.bkj(1513020257),
				am.bkj(1513020273),
				am.bkj(1513020230),
				am.bkj(1513020252),
				am.bkj(1513020195)
			});
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A known base version wins, and a null entry returns Unknown unchanged.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown)
			{
				return result;
			}
			if (entry == null)
			{
				return result;
			}
			// Ten keys map to PDF17Extension3 and two map to PDF10. For example, the key of
			// EntryECC gives PDF17Extension3, the key of EntryNCodeWordRow gives PDF10, and an
			// unlisted key stays Unknown.
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512991578)
				|| entry == am.bkj(1513020214)
				|| entry == am.bkj(1513020160)
				|| entry == am.bkj(1513020273)
				|| entry == am.bkj(1513020305)
				|| entry == am.bkj(1513020257)
				|| entry == am.bkj(1512975010)
				|| entry == am.bkj(1512975038)
				|| entry == am.bkj(1513020230))
			{
				result = PDFVersion.PDF17Extension3;
			}
			else if (entry == am.bkj(1513020252) || entry == am.bkj(1513020195))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still reaches the finally block, which clears the context and
				// calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is assigned only after base.Validate has run, and it is cleared
				// again in finally.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null type is reported once, as missing, and never as an incorrect value.
				if (!(entryType == am.bkj(1513010120)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512991578));
				double? entryVersion = EntryVersion;
				// EntryVersion is a double?, so only its absence is reported; its value is not
				// compared with anything.
				if (entryVersion == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513020160));
				double? entryResolution = EntryResolution;
				validation.Start(am.bkj(1513020214));
				string entryCaption = EntryCaption;
				validation.Start(am.bkj(1513020305));
				string entrySymbology = EntrySymbology;
				if (entrySymbology == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Three symbology constants are accepted; any other name that is present is
				// reported as incorrect, and null is left to the missing-entry report above.
				if (!(entrySymbology == am.bkj(1513020177)) && !(entrySymbology == am.bkj(1513019618)) && !(entrySymbology == am.bkj(1513019647)) && entrySymbology != null)
				{
					validation.ReportIncorrectEntryValue(entrySymbology);
				}
				validation.Start(am.bkj(1512975010));
				double? entryWidth = EntryWidth;
				if (entryWidth == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512975038));
				double? entryHeight = EntryHeight;
				if (entryHeight == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513020257));
				double? entryXSymWidth = EntryXSymWidth;
				if (entryXSymWidth == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513020273));
				double? entryXSymHeight = EntryXSymHeight;
				if (entryXSymHeight == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513020230));
				double? entryECC = EntryECC;
				// Resolution, Caption, ECC and the two code-word entries are only read, so any
				// exception thrown by their getters goes to ReportException through the catch
				// below.
				validation.Start(am.bkj(1513020252));
				double? entryNCodeWordRow = EntryNCodeWordRow;
				validation.Start(am.bkj(1513020195));
				double? entryNCodeWordCol = EntryNCodeWordCol;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context here pairs with the assignment above on every path out of
				// the try, including a thrown exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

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

		public double? EntryVersion
		{
			get
			{
				// All numeric entries, including the code-word counts, are read with GetReal and
				// come back as double?, null when the key is absent.
				return GetReal(am.bkj(1512991578));
			}
			set
			{
				SetReal(am.bkj(1512991578), value);
			}
		}

		public double? EntryResolution
		{
			get
			{
				return GetReal(am.bkj(1513020160));
			}
			set
			{
				SetReal(am.bkj(1513020160), value);
			}
		}

		public string EntryCaption
		{
			get
			{
				return GetString(am.bkj(1513020214));
			}
			set
			{
				SetString(am.bkj(1513020214), value);
			}
		}

		public string EntrySymbology
		{
			get
			{
				return GetName(am.bkj(1513020305));
			}
			set
			{
				SetName(am.bkj(1513020305), value);
			}
		}

		public double? EntryWidth
		{
			get
			{
				return GetReal(am.bkj(1512975010));
			}
			set
			{
				SetReal(am.bkj(1512975010), value);
			}
		}

		public double? EntryHeight
		{
			get
			{
				return GetReal(am.bkj(1512975038));
			}
			set
			{
				SetReal(am.bkj(1512975038), value);
			}
		}

		public double? EntryXSymWidth
		{
			get
			{
				return GetReal(am.bkj(1513020257));
			}
			set
			{
				SetReal(am.bkj(1513020257), value);
			}
		}

		public double? EntryXSymHeight
		{
			get
			{
				return GetReal(am.bkj(1513020273));
			}
			set
			{
				SetReal(am.bkj(1513020273), value);
			}
		}

		public double? EntryECC
		{
			get
			{
				return GetReal(am.bkj(1513020230));
			}
			set
			{
				SetReal(am.bkj(1513020230), value);
			}
		}

		public double? EntryNCodeWordRow
		{
			get
			{
				return GetReal(am.bkj(1513020252));
			}
			set
			{
				SetReal(am.bkj(1513020252), value);
			}
		}

		public double? EntryNCodeWordCol
		{
			get
			{
				return GetReal(am.bkj(1513020195));
			}
			set
			{
				SetReal(am.bkj(1513020195), value);
			}
		}

		public override void ClearCache()
		{
			// No wrapper fields are cached in this class, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
