/*
 * Wraps a dictionary element carrying a name, a time and an action, and checks them during
 * Validate. Name, T and A are added to the required list and reported when missing, while Type and
 * Subtype are optional but must match allowed names when present. The action is cached in mEntryA,
 * created through the autodetecting factory and validated recursively.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class CuePointElement : Element
	{	
		/// <summary>
		/// Cache for EntryA; null until first read or set, and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected ActionElement mEntryA;
		public CuePointElement()
			: base()
		{}
		public CuePointElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException("5058088"); }
		public CuePointElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException("5058042"); }
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }
		public override Object Clone()
		{ return Element.Clone<CuePointElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[]
			{
				"5058070",// Name
				"5057370",// T
				"5057415",// A
			});
		}
		/// <summary>
		/// Every entry of this type maps to PDF17Extension3, so each of them needs that extension
		/// level unless the base reports a version first.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			switch (entry)
			{
				case "5052026": return PDFVersion.PDF17Extension3;// Type
				case "5058081": return PDFVersion.PDF17Extension3;// Subtype
				case "5058070": return PDFVersion.PDF17Extension3;// Name
				case "5057370": return PDFVersion.PDF17Extension3;// T
				case "5057415": return PDFVersion.PDF17Extension3;// A
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("5052026");// Type
				{
					String val = EntryType;
					if (val != "5057359")// Cue
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058081");// Subtype
				{
					String val = EntrySubtype;
					// Subtype accepts Video or Audio; absence is not reported.
					if (val != "5057384")// Video
					if (val != "5057361")// Audio
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058070");// Name
				{
					// Name is stored as a string and read with GetString, unlike Type and Subtype,
					// which are read as names.
					String val = EntryName;
					if (val == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start("5057370");// T
				{
					Nullable<double> val = EntryTime;
					// Time is a nullable double, so an absent T shows as no value rather than zero
					// and is reported as missing.
					if (!val.HasValue) validation.ReportMissingRequiredEntry();
				}
				validation.Start("5057415");// A
				{
					ActionElement val = EntryA;
					// A missing action is reported and its validation skipped; a present one is
					// validated under the same Validation.
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) val.Validate(validation);
				}
			}
			catch (Exception e)
			{ validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
// Type-matching greedy accessor
		public String EntryType
		{ get { return GetName("5052026"); } set { SetName("5052026", value); } }
// Type-matching greedy accessor
		public String EntrySubtype
		{ get { return GetName("5058081"); } set { SetName("5058081", value); } }
// Type-matching greedy accessor
		public String EntryName
		{ get { return GetString("5058070"); } set { SetString("5058070", value); } }
// Type-matching greedy accessor
		public Nullable<double> EntryTime
		{ get { return GetReal("5057370"); } set { SetReal("5057370", value); } }
// Deep element
		public ActionElement EntryA
		{
			get
			{
				// The entry is resolved once through AutodetectFactory and cached; the setter
				// replaces the cache with the element SetElement returns.
				if (mEntryA == null)
					mEntryA = GetElement<ActionElement>("5057415", false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set
			{ mEntryA = SetElement("5057415", false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Clears the cached action so the next EntryA read resolves it again.
		/// </summary>
		public override void ClearCache()
		{ base.ClearCache(); mEntryA = null; }
	}
}
