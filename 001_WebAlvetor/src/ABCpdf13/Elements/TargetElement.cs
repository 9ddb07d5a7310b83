/*
 * Wraps a target dictionary with entries R, N, P, A and an optional nested T. R is read as a name
 * and N as a string, while P and A are kept as plain Elements only when they resolve to a number
 * or a string. T holds another TargetElement, so targets can form a chain, and Validate recurses
 * along it. Cached wrappers for P, A and T are dropped by ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.DataTypes;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	public  partial class TargetElement : Element
	{
		/// <summary>
		/// Cached wrappers for P, A and T, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT = null;

		public TargetElement() {}

		public TargetElement(Atom atom, IndirectObject host) : this()
		{
			// Throws ArgumentException when the atom cannot be assigned, for example when it is
			// not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(Helper.GetString(bin));
		}

		public TargetElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Helper.GetString(big));
		}

		/// <summary>
		/// Creates a fresh target in relation's host; Indirect or Direct override the indirect
		/// setting before Create runs.
		/// </summary>
		public TargetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionaries are accepted: the base assignment must succeed and the atom must
			// be a DictAtom.
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}

		public override object Clone()
		{
			return Element.Clone<TargetElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// R, N, P and A are reported as required on top of the base class list; T is optional.
			entries.AddRange(new string[] { Name_R, Name_N, Name_P, Name_A });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// Every entry listed maps to PDF10 when the base class returns Unspecified.
			if (entryVersion != PDFVersion.Unspecified) return entryVersion;
			switch(entry)
			{
			case Name_R:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_N:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_P:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_A:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_T:
				entryVersion = PDFVersion.PDF10;
				break;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Name_R);
				string r = EntryR;
				// R must be P or PageNumber. A null R is reported only as missing, so the inner
				// null test avoids a second report.
				if (r == null) validation.ReportMissingRequiredEntry();
				if(r != Name_P && r != Name_PageNumber)
				{
					if(r != null)
					{
						validation.ReportIncorrectEntryValue(r);
					}
				}
				validation.Start(Name_N);
				string entryN = EntryN;
				validation.Start(Name_P);
				Element entryP = EntryP;
				if (entryP != null && entryP.Atom is NumAtom)
				{
					int? z = ((NumAtom)entryP.Atom).Num;
				}
				if (entryP != null && entryP.Atom is StringAtom)
				{
					string z = ((StringAtom)entryP.Atom).Text;
				}
				validation.Start(Name_A);
				Element entryA = EntryA;
				if (entryA != null && entryA.Atom is NumAtom)
				{
					int? z = ((NumAtom)entryA.Atom).Num;
				}
				if (entryA != null && entryA.Atom is StringAtom)
				{
					string z = ((StringAtom)entryA.Atom).Text;
				}
				validation.Start(Name_T);
				// T nests another target, so validation recurses down the chain one level at a
				// time.
				TargetElement entryT = EntryT;
				if (entryT != null) entryT.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryR
		{
			get
			{
				return base.GetName(Name_R);
			}
			set
			{
				SetName(Name_R, value);
			}
		}
		public string EntryN
		{
			get
			{
				return GetString(Name_N);
			}
			set
			{
				SetString(Name_N, value);
			}
		}
		public Element EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					// P is looked up in the raw dictionary and resolved through Host. An Element
					// is made only for a number or a string, and it wraps the original atom, so a
					// reference stays a reference. Any other type leaves the cache null, so the
					// lookup repeats on the next read.
					Atom atom = DictAtom[Name_P];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is NumAtom) mEntryP = new Element(atom, Host);
						else if (resolved is StringAtom) mEntryP = new Element(atom, Host);
					}
				}
				return mEntryP;
			}
			set
			{
				// Any non-null value is stored through SetElement with AutodetectFactory whatever
				// its atom type, and null clears the entry with no factory.
				if (value != null && value.Atom is NumAtom)
				{
					mEntryP = SetElement<Element>(Name_P, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom)
				{
					mEntryP = SetElement<Element>(Name_P, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null)
				{
					mEntryP = SetElement<Element>(Name_P, false, ElementFactories.AutodetectFactory, value);
				}
				else mEntryP = SetElement<Element>(Name_P, false, null, null);
			}
		}
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					// A follows the same number-or-string rule as P.
					Atom atom = DictAtom[Name_A];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is NumAtom) mEntryA = new Element(atom, Host);
						else if (resolved is StringAtom) mEntryA = new Element(atom, Host);
					}
				}
				return mEntryA;
			}
			set
			{
				if (value != null && value.Atom is NumAtom)
				{
					mEntryA = SetElement<Element>(Name_A, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom)
				{
					mEntryA = SetElement<Element>(Name_A, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null)
				{
					mEntryA = SetElement<Element>(Name_A, false, ElementFactories.AutodetectFactory, value);
				}
				else mEntryA = SetElement<Element>(Name_A, false, null, null);
			}
		}
		public TargetElement EntryT
		{
			get
			{
				// T is cached as a TargetElement until ClearCache or the setter replaces it.
				if (mEntryT == null) mEntryT = base.GetElement<TargetElement>(Name_T, false, null);
				return mEntryT;
			}
			set
			{
				mEntryT = SetElement<TargetElement>(Name_T, false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryP = null;
			mEntryA = null;
			mEntryT = null;
		}
	}
}
