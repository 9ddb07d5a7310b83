/*
 * Narrows the offset dictionary to the time kind. S must equal the string that is also the key of
 * the required T entry, wrapped as a TimespanElement. Validate runs MediaOffsetElement's checks
 * first, then accepts only the time name for S. It reports a missing T and recurses into T when
 * present. The T wrapper is cached in a field and dropped by ClearCache after the base class
 * clears its own state.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaOffsetTimeElement : MediaOffsetElement
	{
		public MediaOffsetTimeElement() { }
		public MediaOffsetTimeElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaOffsetTimeElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaOffsetTimeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override object Clone() { return Element.Clone<MediaOffsetTimeElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// T is required in addition to the keys MediaOffsetElement contributes.
			entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512991442)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// Type and S return early with the base class's PDF10, so only T is decided here.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512988249) || entry == am.bkj(1512991442))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start((Element)this)) return;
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
					// Only the name that matches the T key passes.
					if ((entry != am.bkj(1512991442)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512991442));
				{
					var entry = this.EntryT;
					// Unlike MediaDurationElement, where T is optional, a missing T is reported
					// here.
					if (entry == null) validation.ReportMissingRequiredEntry();
					// Only a present T is descended into, so a missing T produces the single
					// report above.
					if (entry != null) (entry).Validate(validation);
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

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT;

		public TimespanElement EntryT {
			// Built once from the dictionary and reused until the setter or ClearCache replaces
			// it.
			get { if (mEntryT == null) mEntryT = GetElement<TimespanElement>(am.bkj(1512991442)); return mEntryT; }
			set { mEntryT = SetElement<TimespanElement>(am.bkj(1512991442), value); }
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the T wrapper declared in this class after the base class has cleared its own
			// cache.
			mEntryT = null;
		}
		
	}
}
