/*
 * Wraps a dictionary of four string entries, one of which is required, with typed get/set
 * properties, version lookup and validation. Assign only succeeds when the base accepts the atom
 * and the atom is a dictionary. Unlike the sibling elements, its default constructor leaves
 * Indirect unchanged. It has no cached children, so ClearCache only defers to the base.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Collections.Generic;
	public class WindowsLaunchParameterElement : Element
	{
		/// <summary>
		/// Indirect is not set here, so it keeps the Element default unless the relation
		/// constructor is given Indirect or Direct.
		/// </summary>
		public WindowsLaunchParameterElement()
		{
		}
		public WindowsLaunchParameterElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public WindowsLaunchParameterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the result is false when the base rejects the atom or when
			// the atom is not a DictAtom. The constructors turn that false into an
			// ArgumentException.
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<WindowsLaunchParameterElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512980394) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
			{
				return version;
			}
			// All four keys of this element map to PDF10, and any other key stays Unknown.
			if (entry == am.bkj(1512980394) || entry == am.bkj(1512994389) || entry == am.bkj(1512994265) || entry == am.bkj(1512964928))
			{
				version = PDFVersion.PDF10;
			}
			return version;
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
				validation.Start(am.bkj(1512980394));
				// Only the presence of this key is checked. The other three entries are read after
				// their Start calls with no further test, and any exception thrown while reading
				// them is caught and reported below.
				if (EntryF == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512994389));
				string entryD = EntryD;
				validation.Start(am.bkj(1512994265));
				string entryO = EntryO;
				validation.Start(am.bkj(1512964928));
				string entryP = EntryP;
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
		public string EntryF
		{
			get
			{
				return GetString(am.bkj(1512980394));
			}
			set
			{
				SetString(am.bkj(1512980394), value);
			}
		}
		public string EntryD
		{
			get
			{
				return GetString(am.bkj(1512994389));
			}
			set
			{
				SetString(am.bkj(1512994389), value);
			}
		}
		public string EntryO
		{
			get
			{
				return GetString(am.bkj(1512994265));
			}
			set
			{
				SetString(am.bkj(1512994265), value);
			}
		}
		public string EntryP
		{
			get
			{
				return GetString(am.bkj(1512964928));
			}
			set
			{
				SetString(am.bkj(1512964928), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
