/*
 * Wraps a media duration dictionary in which the entry EntryS reads chooses one of three accepted
 * names and the entry EntryT reads holds a TimespanElement. Both keys are declared required
 * through GetRequiredEntries. Validate reports only a missing S and checks T when it is present.
 * The timespan wrapper is cached in mEntryT until ClearCache.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaDurationElement : Element
	{
		/// <summary>
		/// Cache for EntryT; null makes the getter fetch the timespan from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT;

		public MediaDurationElement() : base() { }

		/// <summary>Wraps a media duration object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaDurationElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the base assignment fails or the atom is not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media duration object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaDurationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media duration object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base constructor set it; relation must not be null
			// because its Host is read.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Requires a dictionary atom in addition to the base assignment.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)             { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()                                          { return Element.Clone<MediaDurationElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			// Adds the keys read by EntryS and EntryT to the base list.
			entries.AddRange(new string[]{Encoding.Get_stringXYZ(1512988249), Encoding.Get_stringXYZ(1512991442)});
        }
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A base version wins; otherwise the keys read by EntryType, EntryS and EntryT map to
			// PDF10, and any other key stays None.
			if (version != PDFVersion.None) return version;
			if (entry == Encoding.Get_stringXYZ(1512978064)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512988249)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512991442)) { version = PDFVersion.PDF10; }
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called for every
				// Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1512978064));
				string x_type = EntryType;
				// An absent entry passes; only a present value other than the single allowed name
				// is reported.
				if (!(x_type == Encoding.Get_stringXYZ(1513010100)) && x_type != null) { validation.ReportIncorrectEntryValue(x_type); }
				validation.Start(Encoding.Get_stringXYZ(1512988249));
				string x_s = EntryS;
				// A missing S is reported here, and the null then passes the value test below.
				if (x_s == null) { validation.ReportMissingRequiredEntry(); }
				// Three names are accepted, one of them the same encoded string as the key EntryT
				// reads; any other present value is reported.
				if (!(x_s == Encoding.Get_stringXYZ(1512993850)) && !(x_s == Encoding.Get_stringXYZ(1512980394)) && !(x_s == Encoding.Get_stringXYZ(1512991442)) && x_s != null) { validation.ReportIncorrectEntryValue(x_s); }
				validation.Start(Encoding.Get_stringXYZ(1512991442));
				TimespanElement x_T = EntryT;
				// T is checked only when present; its requirement is listed in GetRequiredEntries,
				// not reported here.
				if (x_T != null) x_T.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public string    EntryType { get { return GetName(Encoding.Get_stringXYZ(1512978064)); } set { SetName(Encoding.Get_stringXYZ(1512978064), value); } }
        
		public string    EntryS { get { return GetName(Encoding.Get_stringXYZ(1512988249)); } set { SetName(Encoding.Get_stringXYZ(1512988249), value); } }
        
		/// <summary>
		/// Fetched with no factory as a TimespanElement; the setter caches the element SetElement
		/// returns.
		/// </summary>
		public TimespanElement EntryT { get { if (mEntryT== null) mEntryT= GetElement<TimespanElement>(Encoding.Get_stringXYZ(1512991442), false, null); return mEntryT; } set { mEntryT= SetElement<TimespanElement>(Encoding.Get_stringXYZ(1512991442), false, null, value); } }
        				
		/// <summary>
		/// Dropping the cached timespan makes the next read wrap the current dictionary value.
		/// </summary>
		public override void ClearCache() { base.ClearCache();mEntryT = null; }
	}
}
