using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed view over a border effect dictionary; Assign accepts only a dictionary atom, so every
	/// instance wraps one.
	/// </summary>
	public class BorderEffectElement : Element
	{
		public BorderEffectElement()
		{
		}
		public BorderEffectElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public BorderEffectElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct choice overrides the flag; Default leaves
			// whatever the base class decides.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// IElement Members
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone()
		{
			return Clone<BorderEffectElement>(this, Indirect);
		}

		/// <summary>
		/// Entries the base class already dates win; only unknown entries fall through to the local
		/// table, and anything else stays Unspecified.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			if (entry == am.bkj(1512988249)) v = PDFVersion.PDF10;//S
			else if (entry == am.bkj(1512993850)) v = PDFVersion.PDF10;//I
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512988249));//S
				string o = EntryS;
				{
					// A missing entry (null) is not reported; only a present name outside the two
					// allowed values is.
					if (o != am.bkj(1512988249) && o != am.bkj(1512994742) && o != null) validation.ReportIncorrectEntryValue(o);//S, C
				}

				validation.Start(am.bkj(1512993850));//I
				System.Nullable<Double> d = EntryI;
				{
					// The null checks are redundant with lifted comparison, which is false for
					// null, but they keep an absent intensity from being reported.
					if (d < 0.0 && d != null) validation.ReportIncorrectEntryValue(d.ToString());
					// Allowed intensity range is 0 to 2 inclusive, so 2.0 passes and 2.5 is
					// reported.
					if (d > 2.0 && d != null) validation.ReportIncorrectEntryValue(d.ToString());
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Properties
		public string EntryS
		{
			get { return GetName(am.bkj(1512988249)); }//S
			set { SetName(am.bkj(1512988249), value); }
		}
		public System.Nullable<Double> EntryI
		{
			get { return GetReal(am.bkj(1512993850)); }//I
			set { SetReal(am.bkj(1512993850), value); }
		}

		/// <summary>
		/// Clears the Element cache.
		/// </summary>
		/// <remarks>After its associated Object has been directly rewritten through the content API, an Element may contain outdated cached properties. Likewise, after the properties of an Element have been modified directly through the content API, that Element's associated Object may be outdated. This method forces the cache to be cleared and all properties to reflect their associated object.</remarks>
		/// <exception cref="System.Exception"/>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
