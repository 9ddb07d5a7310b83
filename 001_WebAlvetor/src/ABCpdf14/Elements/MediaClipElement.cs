/*
 * Wraps a PDF dictionary and exposes three entries: EntryType and EntryS, read as PDF names, and
 * EntryN, read as a string. Assign accepts only dictionary atoms. MediaClipDataElement and
 * MediaClipSectionElement do not override Assign, so their atom-based constructors reject other
 * atoms the same way. Those subclasses call Validate, GetRequiredEntries and GetEntryVersion here
 * first, then add narrower rules of their own.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MediaClipElement : Element
	{
		public MediaClipElement() : base()
		{
		}

		public MediaClipElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public MediaClipElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// CreationOptions.Default leaves Indirect untouched; a null relation throws
		/// NullReferenceException at relation.Host.
		/// </summary>
		public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the EntryS key is required at this level; subclasses call this first and then
			// append their own keys.
			entries.AddRange(new[] { am.bkj(1512988249) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			// Each of the three keys this class reads maps to PDF10, but only when the base
			// returns None.
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512993842)) version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A refused Start still reaches the finally block, so Finish is always paired with
				// it.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				{
					var value = EntryType;
					if (value != am.bkj(1513005701) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512988249));
				{
					var value = EntryS;
					if (value == null) validation.ReportMissingRequiredEntry();
					// Either of two S values passes here; MediaClipDataElement and
					// MediaClipSectionElement each accept only one of them in their own Validate.
					if (value != am.bkj(1513009194) && value != am.bkj(1513009184) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512993842));
				{
					var value = EntryN;
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared in finally, so the context never outlives this call, even after an
				// exception; subclasses set it again after calling this method.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				// Read as a PDF name, unlike EntryN, which is read as a string.
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		public string EntryS
		{
			get
			{
				return GetName(am.bkj(1512988249));
			}
			set
			{
				SetName(am.bkj(1512988249), value);
			}
		}

		public string EntryN
		{
			get
			{
				return GetString(am.bkj(1512993842));
			}
			set
			{
				SetString(am.bkj(1512993842), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
