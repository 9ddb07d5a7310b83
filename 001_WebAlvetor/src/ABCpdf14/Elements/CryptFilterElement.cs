/*
 * Wraps a dictionary element and checks its Type, CFM, AuthEvent and Length entries, each exposed
 * through a property that reads or writes the entry directly without caching. Validate treats
 * every one of these entries as optional, reports a present value outside the allowed names, and
 * keeps the same Start, context and Finish order used by the other elements.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class CryptFilterElement : Element
	{	
		/// <summary>
		/// Does not set Indirect, so the flag keeps the base default unless an option overrides it.
		/// </summary>
		public CryptFilterElement()
			: base()
		{}
		public CryptFilterElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException("5058088"); }
		public CryptFilterElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException("5058042"); }
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Only a DictAtom is accepted, so the atom constructor throws ArgumentException for any
		/// other atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }
		public override Object Clone()
		{ return Element.Clone<CryptFilterElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			switch (entry)
			{
				case "5052026": return PDFVersion.PDF10;// Type
				case "5058053": return PDFVersion.PDF10;// CFM
				case "5058063": return PDFVersion.PDF10;// AuthEvent
				// Length combines two flags with bitwise OR: usable from PDF10 and marked
				// deprecated from PDF20.
				case "5058051": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;// Length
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
					if (val != "5058049")// CryptFilter
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058053");// CFM
				{
					String val = EntryCFM;
					// The chained ifs act as an AND: a value is reported only when present and
					// equal to none of Identity, AESV2, AESV3 or V2.
					if (val != "5049123")// Identity
					if (val != "5058036")// AESV2
					if (val != "5058034")// AESV3
					if (val != "5058077")// V2
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058063");// AuthEvent
				{
					String val = EntryAuthEvent;
					// AuthEvent accepts DocOpen, EFOpen or absence.
					if (val != "5058078")// DocOpen
					if (val != "5058064")// EFOpen
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058051");// Length
				{
					Nullable<int> val = EntryLength;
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
		public String EntryCFM
		{ get { return GetName("5058053"); } set { SetName("5058053", value); } }
// Type-matching greedy accessor
		public String EntryAuthEvent
		{ get { return GetName("5058063"); } set { SetName("5058063", value); } }
// Type-matching greedy accessor
		public Nullable<int> EntryLength
		{ get { return GetNum("5058051"); } set { SetNum("5058051", value); } }
		/// <summary>
		/// No cached fields here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{ base.ClearCache(); }
	}
}
