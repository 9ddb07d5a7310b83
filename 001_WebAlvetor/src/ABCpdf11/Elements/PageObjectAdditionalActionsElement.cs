/*
 * Wraps a PDF dictionary element holding two action entries, EntryO and EntryC. Each is built
 * through ElementFactories.AutodetectFactory on first read and cached in a field until ClearCache
 * resets it. Validate recurses into each action that is present, and GetEntryVersion reports PDF12
 * for both entries.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PageObjectAdditionalActionsElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryC;
		public PageObjectAdditionalActionsElement() : base() { }
		public PageObjectAdditionalActionsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public PageObjectAdditionalActionsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// Indirect or Direct overrides the Indirect flag, and the element is created in the host
		/// of relation.
		/// </summary>
		public PageObjectAdditionalActionsElement(Element relation,CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		// Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<PageObjectAdditionalActionsElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion;
			// The base version wins when it is nonzero. Both keys of this class need PDF12, and
			// any other key returns zero.
			if ((entryVersion = base.GetEntryVersion(entry)) != 0)
			{
				return entryVersion;
			}
			if (entry == am.bkj(1512994265))
			{
				entryVersion = PDFVersion.PDF12;
			}
			else if (entry == am.bkj(1512994742))
			{
				entryVersion = PDFVersion.PDF12;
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
				validation.Start(am.bkj(1512994265));
				ActionElement entryO;
				// An absent action is skipped. A present one validates recursively with the same
				// validation object, after the step for its key has been started.
				if ((entryO = EntryO)!=null) entryO.Validate(validation);
				validation.Start(am.bkj(1512994742));
				ActionElement entryC;
				if ((entryC = EntryC)!=null) entryC.Validate(validation);
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Properties
		public ActionElement EntryO { get { if (mEntryO == null) { mEntryO = GetElement<ActionElement>(am.bkj(1512994265), false, ElementFactories.AutodetectFactory); } return mEntryO; } set { mEntryO = SetElement<ActionElement>(am.bkj(1512994265), false, ElementFactories.AutodetectFactory, value); } }
		public ActionElement EntryC { get { if (mEntryC == null) { mEntryC = GetElement<ActionElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory); } return mEntryC; } set { mEntryC = SetElement<ActionElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory, value); } }
		// Cache Mgmt
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both fields makes the next EntryO or EntryC read rebuild the action from
			// the dictionary.
			mEntryO = null;
			mEntryC = null;
		}

		// STATICS: Fields
		private static class FactoryCache
		{
			public static Factory Instance;
		}
	}
}
