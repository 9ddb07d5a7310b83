/*
 * Wraps a dictionary holding a required S name and a T entry wrapped as a TimespanElement.
 * Validate accepts a missing Type but rejects any other Type value than one name. It requires S to
 * be present and to be one of three names, and recurses into T only when T exists. The T wrapper
 * is cached in a field like other element-valued entries and is dropped by ClearCache. One of the
 * accepted S values is the same string used as the T key.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaDurationElement : Element
	{
		public MediaDurationElement() { }
		public MediaDurationElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaDurationElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override bool Assign(Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Element.Clone<MediaDurationElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the S and T keys to whatever keys the base class requires.
			entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512991442)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			// Only Type, S and T map to PDF10, and only when the base class returns Unknown for
			// the key.
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512988249) || entry == am.bkj(1512991442))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the early return still runs the finally block, so
				// Finish is called either way.
				if (!validation.Start((Element)this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					var entry = this.EntryType;
					if ((entry != am.bkj(1513010100)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512988249));
				{
					var entry = this.EntryS;
					// A missing S is reported once here; the value check below skips null, so it
					// adds no second report.
					if (entry == null) validation.ReportMissingRequiredEntry();
					if ((entry != am.bkj(1512993850)) && entry != am.bkj(1512980394) && (entry != am.bkj(1512991442)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512991442));
				{
					var entry = this.EntryT;
					// A missing T is not reported here; a present one validates its own entries
					// while the T key's scope is open.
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

		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}
		public string EntryS {
			get { return GetName(am.bkj(1512988249)); }
			set { SetName(am.bkj(1512988249), value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT;

		public TimespanElement EntryT {
			// The TimespanElement wrapper is built once and reused until the setter or ClearCache
			// replaces it.
			get { if (mEntryT == null) mEntryT = GetElement<TimespanElement>(am.bkj(1512991442)); return mEntryT; }
			set { mEntryT = SetElement<TimespanElement>(am.bkj(1512991442), value); }
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryT = null;
		}
		
	}
}
