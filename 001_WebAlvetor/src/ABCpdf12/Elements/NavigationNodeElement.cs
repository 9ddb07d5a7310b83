/*
 * Wraps a navigation node with an optional type name, two optional actions, links to the next and
 * previous nodes and a duration. Validate checks the type name, then recurses into both actions
 * and both neighbour nodes with the same Validation object, so a chain of nodes is followed link
 * by link; each branch stops where a link is absent or where Start returns false for that node.
 * The four object-valued entries are cached on first read and reset by ClearCache, while the type
 * name and duration are read from the dictionary on each access.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class NavigationNodeElement : Element {
		#region Variables
		/// <summary>
		/// Cached action wrapper, built through the autodetect factory on first EntryNA access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryNA;	// Option, ACTION							_12.4.4.3_ - v1.5
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPA;	// Option, ACTION Next/Prev				_12.4.4.3_ - v1.5
		/// <summary>
		/// Cached neighbour node; it is reset together with the other cached wrappers in
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryNext;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPrev;
		#endregion

		/// <summary>
		/// No Indirect default is set here, so with Default the relation constructor keeps the base
		/// class's setting.
		/// </summary>
		public NavigationNodeElement() { }
		public NavigationNodeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882)); }
		public NavigationNodeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830)); }
		public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		/// <summary>
		/// A non-dictionary atom makes Assign return false, which makes the atom and object
		/// constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && this.Atom is DictAtom; }
		public override object Clone() { return base.Clone<NavigationNodeElement>(this, this.Indirect); }

		public override PDFVersion GetEntryVersion(string entry) {
			// Each of the six entries, including the duration, maps to PDF 1.0 when the base has
			// no version for it.
			PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.None) return ver;
			if (entry == StringTable.Get(1512978064)) return PDFVersion.PDF10; // mEntryType
			if (entry == StringTable.Get(1513011822)) return PDFVersion.PDF10; // mEntryNA
			if (entry == StringTable.Get(1513008478)) return PDFVersion.PDF10; // mEntryPA
			if (entry == StringTable.Get(1512993277)) return PDFVersion.PDF10; // mEntryNext
			if (entry == StringTable.Get(1512997266)) return PDFVersion.PDF10; // mEntryPrev
			if (entry == StringTable.Get(1513007011)) return PDFVersion.PDF10; // mEntryDur
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) { // 12.4.4,3
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(StringTable.Get(1512978064));
				{ // Optional - _12.4.4.3_ - v1.5
					string name = this.EntryType;
					// An absent type passes; a present type must equal the single accepted name or
					// it is reported with its actual value.
					if (name != StringTable.Get(1513012335) && name != null) validation.ReportIncorrectEntryValue(name);
				}
				validation.Start(StringTable.Get(1513011822));
				{ // Option, ACTION - _12.4.4.3_ - v1.5
					ActionElement action = this.EntryNA;
					// The action validates itself with the shared Validation object, so problems
					// inside it are reported under this node.
					if (action != null) action.Validate(validation);
				}
				validation.Start(StringTable.Get(1513008478));
				{ // Optional, ACTION Next/Prev - _12.4.4.3_ - v1.5
					ActionElement action = this.EntryPA;
					if (action != null) action.Validate(validation);
				}
				validation.Start(StringTable.Get(1512993277));
				{ // Optional - _12.4.4.3_ - v1.5
					NavigationNodeElement navigationNodeElement = this.EntryNext;
					// Next is followed before Prev, so from any node both directions of a linked
					// chain are reached; Start on the neighbour decides whether its checks run.
					if (navigationNodeElement != null) navigationNodeElement.Validate(validation);
				}
				validation.Start(StringTable.Get(1512997266));
				{ // Optional - _12.4.4.3_ - v1.5
					NavigationNodeElement navigationNodeElement = this.EntryPrev;
					if (navigationNodeElement != null) navigationNodeElement.Validate(validation);
				}
				validation.Start(StringTable.Get(1513007011));
				{ // Optional, NUMBER - _12.4.4.3_ - v1.5
					double? dur = this.EntryDur;
				}
			} catch (Exception ex) { validation.ReportException(this, ex);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryType { get { return GetName(StringTable.Get(1512978064)); } set { SetName(StringTable.Get(1512978064), value); } } // Optional, NAME - _12.4.4.3_ - v1.5

		/// <summary>
		/// Both actions are wrapped through the autodetect factory and cached until ClearCache; the
		/// setters replace the cache with SetElement's result.
		/// </summary>
		public ActionElement EntryNA { get { return mEntryNA ?? (mEntryNA = GetElement<ActionElement>(StringTable.Get(1513011822), false, ElementFactories.AutodetectFactory)); } set { mEntryNA = SetElement<ActionElement>(StringTable.Get(1513011822), false, ElementFactories.AutodetectFactory, value); } } // Option, ACTION - _12.4.4.3_ - v1.5
		public ActionElement EntryPA { get { return mEntryPA ?? (mEntryPA = GetElement<ActionElement>(StringTable.Get(1513008478), false, ElementFactories.AutodetectFactory)); } set { mEntryPA = SetElement<ActionElement>(StringTable.Get(1513008478), false, ElementFactories.AutodetectFactory, value); } } // Optional, ACTION Next/Prev - _12.4.4.3_ - v1.5
		/// <summary>
		/// Neighbour nodes pass no factory, unlike the two action entries.
		/// </summary>
		public NavigationNodeElement EntryNext { get { return mEntryNext ?? (mEntryNext = GetElement<NavigationNodeElement>(StringTable.Get(1512993277), false, null)); } set { mEntryNext = SetElement<NavigationNodeElement>(StringTable.Get(1512993277), false, null, value); } } // Option - _12.4.4.3_ - v1.5
		public NavigationNodeElement EntryPrev { get { return mEntryPrev ?? (mEntryPrev = GetElement<NavigationNodeElement>(StringTable.Get(1512997266), false, null)); } set { mEntryPrev = SetElement<NavigationNodeElement>(StringTable.Get(1512997266), false, null, value); } } // Option - _12.4.4.3_ - v1.5
		/// <summary>
		/// Read through GetReal on each access, so it has no cache field and needs no reset in
		/// ClearCache.
		/// </summary>
		public double? EntryDur { get { return GetReal(StringTable.Get(1513007011)); } set { SetReal(StringTable.Get(1513007011), value); } } // Optional, NUMBER - _12.4.4.3_ - v1.5

		public override void ClearCache() {
			base.ClearCache();

			// Resets all four cached wrappers so later reads build them again; the type name and
			// duration are not cached and need no reset.
			mEntryNA = null;
			mEntryPA = null;
			mEntryNext = null;
			mEntryPrev = null;
		}
	}
}
