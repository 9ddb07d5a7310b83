using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a Collection sort element.</summary>
	public class CollectionSortElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public CollectionSortElement()
		{
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public CollectionSortElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public CollectionSortElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Clone<CollectionSortElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S is the one entry this class adds as required; Validate reports it when absent.
			entries.AddRange(new string[] { am.GetString(1512988249) });
		}
		/// <summary>Returns the version the specified entry requires.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) return v;
			if (entry == am.GetString(1512978064)) { v = PDFVersion.PDF10; }
			else if (entry == am.GetString(1512988249)) { v = PDFVersion.PDF10; }
			else if (entry == am.GetString(1512987307)) { v = PDFVersion.PDF10; }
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
				if (entryType != am.GetString(1512992212) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				//	S
				validation.Start(am.GetString(1512988249));
				var entryS = EntryS;
				if (entryS == null) validation.ReportMissingRequiredEntry();
				if (entryS != null)
				{
					// The count is taken before the context is attached, so only the per-item
					// reads below run under this element's validation context.
					int c = entryS.Count;
					try
					{
						mEntryS.ValidationContext = ValidationContext;
						// Each item is read only for its side effects; reading through the wrapper
						// lets it report bad items against the attached context.
						for (int i = 0; i < c; i++) { var item = entryS[i]; }
					}
					finally
					{
						// Cleared in finally so the cached array never keeps a context after
						// validation ends, even if an item read throws.
						mEntryS.ValidationContext = null;
					}
				}
				//	A
				validation.Start(am.GetString(1512987307));
				var entryA = EntryA;
				// A is optional, so no missing-entry report is made when it is absent.
				if (entryA != null)
				{
					int c = entryA.Count;
					try
					{
						mEntryA.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++) { var item = entryA[i]; }
					}
					finally
					{
						mEntryA.ValidationContext = null;
					}
				}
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
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryS = null;
		public IList<string> EntryS
		{
			get
			{
				if (this.mEntryS == null) this.mEntryS = GetAtomicArrayElement<string>(am.GetString(1512988249), true, AtomicTypes.Names);
				return this.mEntryS;
			}
			// The setter replaces the cached wrapper with whatever SetAtomicArrayElement returns,
			// so the cache and the dictionary stay in step.
			set { this.mEntryS = SetAtomicArrayElement<string>(am.GetString(1512988249), AtomicTypes.Names, this.mEntryS, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<bool> mEntryA = null;
		public IList<bool> EntryA
		{
			get
			{
				if (this.mEntryA == null) this.mEntryA = GetAtomicArrayElement<bool>(am.GetString(1512987307), true, AtomicTypes.Booleans);
				return this.mEntryA;
			}
			set { this.mEntryA = SetAtomicArrayElement<bool>(am.GetString(1512987307), AtomicTypes.Booleans, this.mEntryA, value); }
		}
		#region Object Model
		/// <summary>Clears any cached computations associated with this element.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached arrays forces the next access to rewrap the current dictionary
			// entries.
			mEntryS = null;
			mEntryA = null;
		}
		#endregion
	}
}
