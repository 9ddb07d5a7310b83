/*
 * Wraps a PDF dictionary with four required entries: two names, an array of names and an array of
 * elements. The two arrays are read once and cached in protected fields until ClearCache.
 * EntryType and EntrySubtype are read fresh from the dictionary on every access.
 * GetRequiredEntries lists all four keys. When the base class returns None, GetEntryVersion maps
 * each of the four keys to PDF17Extension3. Validate checks each key in turn for presence and for
 * allowed values. While an array's items are checked, it lends the element's ValidationContext to
 * that array wrapper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class PointDataElement : Element
	{
		// members
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNames;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryXPTS;

		// construction
		public PointDataElement() : base() {}
		public PointDataElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails unless the atom is a DictAtom, and that failure becomes an
			// ArgumentException here.
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public PointDataElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect untouched. Only Indirect or Direct overrides it before
			// Create.
			if (options==CreationOptions.Indirect) this.Indirect = true;
			if (options==CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		// assignment
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<PointDataElement>(this, this.Indirect);
		}

		// conformance
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the same four keys that GetEntryVersion maps and that Validate checks
			// under required.
			entries.AddRange(new string[]{am.bkj(1512978064), am.bkj(1512964490), am.bkj(1512965828), am.bkj(1513019456)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Keys already versioned by the base class keep that version. Only the four keys below
			// get PDF17Extension3.
			if (version!=PDFVersion.None) return version;
			if (entry==am.bkj(1512978064)) version = PDFVersion.PDF17Extension3; else
			if (entry==am.bkj(1512964490)) version = PDFVersion.PDF17Extension3; else
			if (entry==am.bkj(1512965828)) version = PDFVersion.PDF17Extension3; else
			if (entry==am.bkj(1513019456)) version = PDFVersion.PDF17Extension3; else
			{
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// context
				this.ValidationContext = validation;

				// required
				{ // Type : name = "PtData"
					validation.Start(am.bkj(1512978064));
					var text = this.EntryType;
					// A missing value is reported once as missing. Because the chain below also
					// requires a non-null text, a null is not reported a second time as an
					// incorrect value.
					if (text==null) validation.ReportMissingRequiredEntry();
					// The empty statement accepts the single allowed name. Any other non-null name
					// is reported, with the value found.
					if     (text==am.bkj(1513012436)) ; else
					if (text!=null) validation.ReportIncorrectEntryValue(text);
				}
				{ // Subtype : name = "Cloud"
					validation.Start(am.bkj(1512964490));
					var text = this.EntrySubtype;
					if (text==null) validation.ReportMissingRequiredEntry();
					if     (text==am.bkj(1513009986)) ; else
					if (text!=null) validation.ReportIncorrectEntryValue(text);
				}
				{ // Names : array of names
					validation.Start(am.bkj(1512965828));
					var array = this.EntryNames;
					// As with the name entries, a missing array produces only the missing-entry
					// report, because the item loop needs a non-null array.
					if (array==null) validation.ReportMissingRequiredEntry();
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							// EntryNames returned the cached mEntryNames, so this sets the context
							// on the same wrapper that array refers to. The finally block clears
							// it even if an item check throws.
							this.mEntryNames.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var name = array[i];
								// Each name must match one of three accepted values. Null items
								// are skipped, not reported.
								if     (name==am.bkj(1513019487)) ; else
								if     (name==am.bkj(1513019477)) ; else
								if     (name==am.bkj(1513019427)) ; else
								if (name!=null) validation.ReportIncorrectEntryValue(name);
							}
						}
						finally
						{
							this.mEntryNames.ValidationContext = null;
						}
					}
				}
				{ // XPTS : array of XYZ
					validation.Start(am.bkj(1513019456));
					var array = this.EntryXPTS;
					if (array==null) validation.ReportMissingRequiredEntry();
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							// This lends the context the same way as for the names array, and the
							// finally block below withdraws it.
							this.mEntryXPTS.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var item = array[i];
								// AutodetectFactory builds the items, and each non-null item
								// validates itself against the same Validation.
								if (item!=null) item.Validate(validation);
							}
						}
						finally
						{
							this.mEntryXPTS.ValidationContext = null;
						}
					}
				}
			}
			catch (System.Exception exception)
			{
				// An exception from any entry stops the remaining checks and is recorded against
				// this element instead of propagating.
				validation.ReportException(this, exception);
			}
			finally
			{
				// This runs on the early return when Start declines the element, as well as after
				// an exception, so Finish follows every Start(this).
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entry
		public string EntryType
		{
			// Type and Subtype are not cached. Each read goes through GetName, which is why
			// ClearCache has nothing to reset for them.
			get {return this.GetName(am.bkj(1512978064));}
			set {this.SetName(am.bkj(1512978064), value);}
		}
		public string EntrySubtype
		{
			get {return this.GetName(am.bkj(1512964490));}
			set {this.SetName(am.bkj(1512964490), value);}
		}
		public IList<string> EntryNames
		{
			// AtomicTypes.Names types the items as names, which gives the string list that
			// Validate compares.
			get {if (this.mEntryNames==null) this.mEntryNames = this.GetAtomicArrayElement<string>(am.bkj(1512965828), false, AtomicTypes.Names); return this.mEntryNames;}
			// Passes the current cached wrapper with the new value, and caches the wrapper that is
			// returned.
			set {this.mEntryNames = this.SetAtomicArrayElement<string>(am.bkj(1512965828), AtomicTypes.Names, this.mEntryNames, value);}
		}
		public ArrayElement<Element> EntryXPTS
		{
			// The setter passes the same three false flags and the same factory, so reads and
			// writes build items the same way.
			get {if (this.mEntryXPTS==null) this.mEntryXPTS = this.GetArrayElement<Element>(am.bkj(1513019456), false, false, false, ElementFactories.AutodetectFactory); return this.mEntryXPTS;}
			set {this.mEntryXPTS = this.SetArrayElement<Element>(am.bkj(1513019456), false, false, false, ElementFactories.AutodetectFactory, value);}
		}

		// caching
		public override void ClearCache()
		{
			// Only the two array wrappers are cached, so only they are reset after the base cache.
			base.ClearCache();
			this.mEntryNames = null;
			this.mEntryXPTS = null;
		}
	}
}
