/*
 * Holds the entries shared by the offset dictionaries: a Type name and a required S name that
 * selects the kind. Validate accepts S only when it equals one of three names. Those are the same
 * three strings that MediaOffsetTimeElement, MediaOffsetFrameElement and MediaOffsetMarkerElement
 * use as the keys of their extra entry and require S to equal. Assign is inherited by those
 * classes, so all of them accept only dictionary atoms.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaOffsetElement : Element
	{
		public MediaOffsetElement() { }
		public MediaOffsetElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaOffsetElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaOffsetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override bool Assign(Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Element.Clone<MediaOffsetElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Subclasses call this first and then add their own keys, so S is required for every
			// offset kind.
			entries.AddRange(new[]{am.bkj(1512988249)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			// Type and S map to PDF10 only when the base class returns Unknown for them.
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512988249))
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
					// The three subclasses check Type against this same accepted value.
					if ((entry != am.bkj(1513005690)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1512988249));
				{
					var entry = this.EntryS;
					// A missing S is reported here, and the null guard in the next check keeps it
					// from also being reported as a wrong value.
					if (entry == null) validation.ReportMissingRequiredEntry();
					// Any of the three kind names passes, each one matching the key of one
					// subclass's extra entry, for example the T key used by
					// MediaOffsetTimeElement.
					if ((entry != am.bkj(1512991442)) && entry != am.bkj(1512980394) && (entry != am.bkj(1512994750)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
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

		/// <summary>
		/// Nothing is cached at this level; MediaOffsetTimeElement overrides this, calls base first
		/// and then drops its own T wrapper.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
