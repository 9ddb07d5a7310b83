using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a Collection sub item element.</summary>
	public class CollectionSubItemElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public CollectionSubItemElement()
		{
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public CollectionSubItemElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public CollectionSubItemElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assigns the underlying atom and host.</summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Returns a deep copy of the element.</summary>
		public override object Clone()
		{
			return Clone<CollectionSubItemElement>(this, Indirect);
		}
		/// <summary>Returns the version the specified entry requires.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) return v;
			if (entry == am.GetString(1512978064)) { v = PDFVersion.PDF10; }
			else if (entry == am.GetString(1512994389)) { v = PDFVersion.PDF10; }
			else if (entry == am.GetString(1512964928)) { v = PDFVersion.PDF10; }
			return v;
		}
		/// <summary>Validates that the element meets basic PDF reference manual conformance.</summary>
		/// <param name="validation">Current validation object.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				//	base
				base.Validate(validation);
				ValidationContext = validation;
				//	Type
				validation.Start(am.GetString(1512978064));
				var entryType = EntryType;
				if (entryType != am.GetString(1512992098) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				//	D
				validation.Start(am.GetString(1512994389));
				var entryD = EntryD;
				if (entryD != null)
				{
					// D may hold either a number or a string; each branch reads the value only so
					// a malformed atom raises inside the try.
					if (entryD.Atom is NumAtom) { var entry = ((NumAtom)entryD.Atom).Real; }
					if (entryD.Atom is StringAtom) { var entry = ((StringAtom)entryD.Atom).Text; }
				}
				//	P
				validation.Start(am.GetString(1512964928));
				// P is read for the same reason; no value rule is applied to it.
				var entryP = EntryP;
			}
			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get { return GetName(am.GetString(1512978064)); }
			set { SetName(am.GetString(1512978064), value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryD = null;
		public Element EntryD
		{
			get
			{
				if (this.mEntryD == null)
				{
					// The raw atom is kept in the new Element, while the resolved atom is used
					// only for the type test, so a reference stays a reference.
					var atomD = DictAtom[am.GetString(1512994389)];
					var a = Host.Resolve(atomD);
					if (a != null)
					{
						// Any resolved type other than number or string leaves the cache null, so
						// the getter returns null and will retry on the next call.
						if (a is NumAtom) this.mEntryD = new Element(atomD, Host);
						else if (a is StringAtom) this.mEntryD = new Element(atomD, Host);
					}
				}
				return this.mEntryD;
			}
			set
			{
				// All three non-null branches make the same call, so the atom type of the value
				// has no effect on what is stored; null removes the entry.
				if (value != null && value.Atom is NumAtom) this.mEntryD = SetElement<Element>(am.GetString(1512994389), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) this.mEntryD = SetElement<Element>(am.GetString(1512994389), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) this.mEntryD = SetElement<Element>(am.GetString(1512994389), false, ElementFactories.AutodetectFactory, value);
				else this.mEntryD = SetElement<Element>(am.GetString(1512994389), false, null, null);
			}
		}
		public string EntryP
		{
			get { return GetString(am.GetString(1512964928)); }
			set { SetString(am.GetString(1512964928), value); }
		}
		#region Object Model
		/// <summary>Clears any cached computations associated with this element.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryD = null;
		}
		#endregion
	}
}
