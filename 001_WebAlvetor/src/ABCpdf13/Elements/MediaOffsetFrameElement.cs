/*
 * Narrows the offset dictionary to the frame kind. S must equal the string that is also the key of
 * the required integer entry F, read through EntryF. Validate first runs MediaOffsetElement's
 * checks through base.Validate, then repeats the Type check and applies the narrower S rule and
 * the F presence check. Assign is inherited, so only dictionary atoms are accepted.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaOffsetFrameElement : MediaOffsetElement
	{
		public MediaOffsetFrameElement() { }
		public MediaOffsetFrameElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaOffsetFrameElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaOffsetFrameElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override object Clone() { return Element.Clone<MediaOffsetFrameElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// F is required in addition to the keys MediaOffsetElement contributes.
			entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512980394)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// MediaOffsetElement already maps Type and S to PDF10, so for those keys the base
			// result returns early and only F is decided here.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512988249) || entry == am.bkj(1512980394))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start((Element)this)) return;
				// Runs MediaOffsetElement's checks, which accept S as any of three names; the
				// check below then accepts only one of them.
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
					// Only the name that matches the F key passes.
					if ((entry != am.bkj(1512980394)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512980394));
				{
					var entry = this.EntryF;
					// F is checked only for presence; no range is checked on its value.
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

		public int? EntryF {
			// A null read here is what Validate reports as a missing F.
			get { return GetNum(am.bkj(1512980394)); }
			set { SetNum(am.bkj(1512980394), value); }
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
