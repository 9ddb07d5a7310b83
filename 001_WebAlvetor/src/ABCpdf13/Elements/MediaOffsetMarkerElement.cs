/*
 * Narrows the offset dictionary to the marker kind. S must equal the string that is also the key
 * of the required string entry M. Validate runs MediaOffsetElement's broader checks through
 * base.Validate first. It then repeats the Type check, accepts only the marker name for S, and
 * reports a missing M. Nothing is cached, so ClearCache only defers to the base class, and Assign
 * is inherited with its dictionary-only rule.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaOffsetMarkerElement : MediaOffsetElement
	{
		public MediaOffsetMarkerElement() { }
		public MediaOffsetMarkerElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaOffsetMarkerElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaOffsetMarkerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override object Clone() { return Element.Clone<MediaOffsetMarkerElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// M is required in addition to the keys MediaOffsetElement contributes.
			entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512994750)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// Type and S are already mapped by MediaOffsetElement, so the base result returns
			// early for them and only M is decided here.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512988249) || entry == am.bkj(1512994750))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start((Element)this)) return;
				// Runs the base S check against three names before the single-name check below.
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					var entry = this.EntryType;
					if ((entry != am.bkj(1513005690)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512988249));
				{
					var entry = this.EntryS;
					if (entry == null) validation.ReportMissingRequiredEntry();
					// Only the name that matches the M key passes.
					if ((entry != am.bkj(1512994750)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512994750));
				{
					var entry = this.EntryM;
					// M is checked only for presence; its text is not inspected.
					if (entry == null) validation.ReportMissingRequiredEntry();
				}
			}
			catch (Exception x)
			{
				validation.ReportException((Element)this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish((Element)this);
			}
		}

		public string EntryM {
			// Uses GetString rather than GetName, unlike S and Type, so M is handled as a string
			// value.
			get { return GetString(am.bkj(1512994750)); }
			set { SetString(am.bkj(1512994750), value); }
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
