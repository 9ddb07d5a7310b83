/*
 * Wraps a PDF function dictionary and reads and writes its FunctionType, Domain and Range entries
 * through typed properties. Domain and Range are cached in array wrappers that are built on first
 * read and dropped by ClearCache. Validate checks the entries in order between the Validation
 * object's Start and Finish calls, and reports a missing FunctionType or Domain.
 * GetRequiredEntries adds these three names to the required list, and GetEntryVersion maps each
 * name to its PDF version.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class FunctionElement : Element
	{
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryRange;

		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public FunctionElement() : base()
		{
		}
		public FunctionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public FunctionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		
		// create a new element
		public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the flag; any other option keeps
			// the value the base constructor left.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		// use existing reference
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The override is virtual, so the atom-and-host constructor also requires a dictionary
			// atom and throws ArgumentException for any other atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		// copy an existing element
		public override object Clone()
		{
			return Element.Clone<FunctionElement>(this, Indirect);
		}
		// get entry requirements
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1513009593)/*FunctionType*/,
				am.bkj(1513007200)/*Domain*/,
				am.bkj(1513007229)/*Range*/,
			});
		}
		// get version
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A version the base class already knows wins; only Unknown falls through to this
			// type's own names, and an unlisted name still returns Unknown.
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkj(1513009593)/*FunctionType*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513007200)/*Domain*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513007229)/*Range*/) return PDFVersion.PDF10;
			return version;
		}
		// perform validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation, and the finally block clears it,
				// so reads made outside Validate carry no context.
				ValidationContext = validation;
				// check functiontype
				validation.Start(am.bkj(1513009593)/*FunctionType*/);
				var EntryFunctionType = this.EntryFunctionType;
				// A missing entry is reported but does not stop validation, so the Domain and
				// Range checks still run.
				if (EntryFunctionType == null) validation.ReportMissingRequiredEntry();
				// check domain
				validation.Start(am.bkj(1513007200)/*Domain*/);
				var EntryDomain = this.EntryDomain;
				if (EntryDomain == null) validation.ReportMissingRequiredEntry();
				if (EntryDomain != null)
				{
					var count = EntryDomain.Count;
					try
					{
						// mEntryDomain is the same non-null wrapper that the getter just cached,
						// so it cannot be null here; the finally block detaches the context even
						// if reading an element throws.
						mEntryDomain.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++) { var Entry = EntryDomain[i]; };
					}
					finally
					{
						mEntryDomain.ValidationContext = null;
					}
				}
				// check range
				validation.Start(am.bkj(1513007229)/*Range*/);
				var EntryRange = this.EntryRange;
				if (EntryRange != null)
				{
					var count = EntryRange.Count;
					try
					{
						mEntryRange.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++) { var Entry = EntryRange[i]; };
					}
					finally
					{
						mEntryRange.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any exception is recorded against this element instead of propagating, and
				// Finish still runs in the finally block.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// entries: ////////////////////////////////////////////////////////////////
		// (required) (int) functiontype
		public int? EntryFunctionType { get { return GetNum(am.bkj(1513009593)/*FunctionType*/); } set { SetNum(am.bkj(1513009593)/*FunctionType*/, value); } }
		// (required) (number[]) domain in:[min, max]
		public IList<double> EntryDomain { get { return mEntryDomain ?? (mEntryDomain = GetAtomicArrayElement<double>(am.bkj(1513007200)/*Domain*/, false, AtomicTypes.Numbers)); } set { mEntryDomain = SetAtomicArrayElement<double>(am.bkj(1513007200)/*Domain*/, AtomicTypes.Numbers, mEntryDomain, value); } }
		// (optional) (number[]) range out:[min, max, ...]
		public IList<double> EntryRange { get { return mEntryRange ?? (mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229)/*Range*/, false, AtomicTypes.Numbers)); } set { mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229)/*Range*/, AtomicTypes.Numbers, mEntryRange, value); } }
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes the next Domain or Range read fetch the array
			// again from the dictionary.
			mEntryDomain = null;
			mEntryRange = null;
		}
	}
}
