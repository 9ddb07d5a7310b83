/*
 * Wraps a PDF number-format dictionary, mapping each key to a typed property and checking required
 * keys and allowed names during validation. Properties read and write the dictionary directly with
 * no cached wrappers, so ClearCache has nothing of its own to reset. Validate visits every key in
 * order, calling validation.Start before each so that reports land under that key.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NumberFormatElement : Element
	{

		/// <summary>
		/// Indirect is not set here, so the base class default applies unless the relation
		/// constructor overrides it.
		/// </summary>
		public NumberFormatElement()
		{
		}

		public NumberFormatElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Atom is not valid.");
		}

		public NumberFormatElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("IndirectObject is not valid.");
		}

		public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override Boolean Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<NumberFormatElement>(this, Indirect);
		}

		/// <summary>
		/// U and C are required; Validate reports either one as missing when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "U", "C" });
		}

		/// <summary>
		/// Every listed key maps to PDF10 unless the base class already gives a version.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			switch (entry)
			{
				case "Type":
				case "U":
				case "C":
				case "F":
				case "D":
				case "FD":
				case "RT":
				case "RD":
				case "PS":
				case "SS":
				case "O":
					return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, which clears the context and calls
				// Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start("Type");
				String t = this.EntryType;
				switch (t)
				{
					case "NumberFormat":
						break;
					default:
						if (t != null)
							validation.ReportIncorrectEntryValue(t);
						break;
				}
				validation.Start("U");
				if (this.EntryU == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("C");
				// C is numeric, so its presence is tested with HasValue rather than a null check.
				if (!this.EntryC.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("F");
				String z0 = this.EntryF;
				// F, when present, must be one of D, F, P or S.
				switch (z0)
				{
					case "D":
					case "F":
					case "P":
					case "S":
						break;
					default:
						if (z0 != null)
							validation.ReportIncorrectEntryValue(z0);
						break;
				}
				validation.Start("D");
				int? z1 = this.EntryD;
				// This is a lifted comparison. An absent D gives null, which is not less than 1,
				// so it passes. D = 0 or a negative value is reported.
				if (z1 < 1)
					validation.ReportIncorrectEntryValue(z1.ToString());
				validation.Start("FD");
				bool? z2 = this.EntryFD;
				validation.Start("RT");
				String z3 = this.EntryRT;
				validation.Start("RD");
				String z4 = this.EntryRD;
				validation.Start("PS");
				String z5 = this.EntryPS;
				validation.Start("SS");
				String z6 = this.EntrySS;
				validation.Start("O");
				String z7 = this.EntryO;
				// O, when present, must be S or A.
				switch (z7)
				{
					case "S":
					case "A":
						break;
					default:
						if (z7 != null)
							validation.ReportIncorrectEntryValue(z7);
						break;
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public String EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public String EntryU { get { return GetString("U"); } set { SetString("U", value); } }
		public Double? EntryC { get { return GetReal("C"); } set { SetReal("C", value); } }
		public String EntryF { get { return GetName("F"); } set { SetName("F", value); } }
		public Int32? EntryD { get { return GetNum("D"); } set { SetNum("D", value); } }
		public Boolean? EntryFD { get { return GetBool("FD"); } set { SetBool("FD", value); } }
		public String EntryRT { get { return GetString("RT"); } set { SetString("RT", value); } }
		public String EntryRD { get { return GetString("RD"); } set { SetString("RD", value); } }
		public String EntryPS { get { return GetString("PS"); } set { SetString("PS", value); } }
		public String EntrySS { get { return GetString("SS"); } set { SetString("SS", value); } }
		public String EntryO { get { return GetName("O"); } set { SetName("O", value); } }

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
