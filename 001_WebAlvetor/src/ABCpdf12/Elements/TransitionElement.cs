/*
 * Wraps a transition dictionary, exposing name, number and boolean entries that are read straight
 * from the dictionary on every access, plus a Di entry that may hold either a number or a name.
 * Only the Di wrapper is cached, so ClearCache has one field to reset. Assign accepts only atoms
 * that are dictionaries, and GetEntryVersion reports the version each key needs. Validate checks
 * the name-valued entries against fixed sets of allowed names and reports each mismatch under the
 * key started just before it.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class TransitionElement : Element
	{
		#region Entries
		#region EntryType
		public string EntryType
		{
			get {return GetName(am.bkj(1512978064));}
			set {	SetName(am.bkj(1512978064),value); }
		}
		#endregion
		#region EntryS
		public string EntryS
		{
			get {return GetName(am.bkj(1512988249));}
			set {	SetName(am.bkj(1512988249),value); }
		}
		#endregion
		#region EntryD
		public double? EntryD
		{
			get {return GetReal(am.bkj(1512994389));}
			set {	SetReal(am.bkj(1512994389),value); }
		}
		#endregion
		#region EntryDm
		public string EntryDm
		{
			get {return GetName(am.bkj(1513015840));}
			set {	SetName(am.bkj(1513015840),value); }
		}
		#endregion
		#region EntryM
		public string EntryM
		{
			get {return GetName(am.bkj(1512994750));}
			set {	SetName(am.bkj(1512994750),value); }
		}
		#endregion
		#region EntryDi
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDi;
		public Element EntryDi
		{
			get
			{
				 if (mEntryDi == null)
				 {
			 		Atoms.Atom atom = DictAtom[am.bkj(1513015865)];
					// The entry may be a reference, so the type test uses the resolved atom while
					// the wrapper is built from the unresolved one.
					Atoms.Atom resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null)
					{
						if (resolvedAtom is Atoms.NumAtom)
						{
							mEntryDi = new Element(atom, Host);
						}
						else if (resolvedAtom is Atoms.NameAtom)
						{
							mEntryDi = new Element(atom, Host);
						}
					}
				}
				return mEntryDi;
			}
			set
			{
				// Every non-null value is stored through the autodetecting factory, whatever atom
				// it wraps; only null reaches the last call, which passes no factory.
				if (value != null && value.Atom is Atoms.NumAtom)
				{
					mEntryDi = (Element)SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null && value.Atom is Atoms.NameAtom)
				{
					mEntryDi = (Element)SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null)
				{
					mEntryDi = (Element)SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntryDi = (Element)SetElement(am.bkj(1513015865), false, null, (Element)null);
			}
		}
		#endregion
		#region EntrySS
		public double? EntrySS
		{
			get {return GetReal(am.bkj(1513006883));}
			set {	SetReal(am.bkj(1513006883),value); }
		}
		#endregion
		#region EntryB
		public bool? EntryB
		{
			get {return GetBool(am.bkj(1512982751));}
			set {	SetBool(am.bkj(1512982751),value); }
		}
		#endregion
		#endregion

		#region Construction
		public TransitionElement() : base()
		{
		}

		public TransitionElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public TransitionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			// Binding succeeds only when the base binding succeeds and the atom is a dictionary;
			// otherwise the atom/host constructor throws.
			return base.Assign(atom, host) &&
				Atom is Atoms.DictAtom;
		}

		public override Object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion
		#region Requirements
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      // Base answer first; only keys unknown to the base fall through, and an unmatched key
      // returns 0.
      if (version != 0)
        return version;
			
			// Every key here reports PDF10 except SS and B, which report PDF15.
			if (entry == am.bkj(1512978064))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512988249))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994389))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513015840))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994750))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513015865))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006883))
				version = PDFVersion.PDF15;
			else if (entry == am.bkj(1512982751))
				version = PDFVersion.PDF15;
			return version;
    }

    public override void Validate(Validation validation)
    {
      try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				
				ValidationContext = validation;
				
				validation.Start(am.bkj(1512978064));
				{
					string Type = EntryType;
					// Type is optional; only a present value that differs from the string used as
					// the transition key in TransitionActionElement is reported.
					if (Type != am.bkj(1512993131) && Type != null)
						validation.ReportIncorrectEntryValue(Type);
				}
				validation.Start(am.bkj(1512988249));
				{
					string S = EntryS;
					// Twelve names are allowed; a missing S passes with no report, unlike in
					// TransitionActionElement where S is required.
					if (S != am.bkj(1512991862)
						&& S != am.bkj(1513015862)
						&& S != am.bkj(1513015839)
						&& S != am.bkj(1513015829)
						&& S != am.bkj(1513016291)
						&& S != am.bkj(1513016318)
						&& S != am.bkj(1513016309)
						&& S != am.bkj(1513016275)
						&& S != am.bkj(1513016237)
						&& S != am.bkj(1513015810)
						&& S != am.bkj(1513016256)
						&& S != am.bkj(1512987189)
						&& S != null)
						validation.ReportIncorrectEntryValue(S);
				}
				validation.Start(am.bkj(1512994389));
				{
					// D is only read; no range check is applied to it.
					double? D = EntryD;
				}
				validation.Start(am.bkj(1513015840));
				{
					string Dm = EntryDm;
					// Dm and M each accept one of two names, or absence.
					if (Dm != am.bkj(1512991810) && Dm != am.bkj(1512991402) && Dm != null)
						validation.ReportIncorrectEntryValue(Dm);
				}
				validation.Start(am.bkj(1512994750));
				{
					string M = EntryM;
					if (M != am.bkj(1512993850) && M != am.bkj(1512994265) && M != null)
						validation.ReportIncorrectEntryValue(M);
				}
				validation.Start(am.bkj(1513015865));
				{
					Element Di = EntryDi;
					// A numeric Di is read without any range check; only a name is compared, and
					// it must equal one allowed name.
					if (Di != null && Di.Atom is Atoms.NumAtom)
					{
						double? value = ((Atoms.NumAtom)Di.Atom).Real;
					}
					if (Di != null && Di.Atom is Atoms.NameAtom)
					{
						string value = ((Atoms.NameAtom)Di.Atom).Text;
						// A name that differs from the single allowed value is reported; for
						// example a numeric Di never reaches this comparison.
						if (value != am.bkj(1512991603) && value != null)
							validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1513006883));
				{
					double? SS = EntrySS;
				}
				validation.Start(am.bkj(1512982751));
				{
					bool? B = EntryB;
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
      finally
      {
				// Cleared in finally so the context is dropped even if an entry getter throws and
				// the catch reports it.
				ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion
    
    #region Cache
    public override void ClearCache()
    {
			base.ClearCache();
			// The scalar entries are never cached, so only the Di wrapper needs resetting.
			mEntryDi = null;
    }
	#endregion
	}
}
