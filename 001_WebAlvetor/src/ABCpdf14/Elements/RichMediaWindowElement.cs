/*
 * Wraps a dictionary atom that holds one name entry and three child elements: two dimension
 * elements and one position element. The child elements are read lazily and cached in the
 * protected fields. ClearCache drops those cached wrappers. Validate checks the entries in a fixed
 * order: it compares the type name against one expected string and then hands each child that is
 * present to that child's own Validate. GetEntryVersion uses the base answer first, and otherwise
 * maps each of the four keys this class reads to PDF17Extension3.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	///<summary>RichMediaWindow dictionary.</summary>
	public class RichMediaWindowElement : Element {
		#region Private fields (3) 

		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryWidth;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryHeight;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaPositionElement mEntryPosition;

		#endregion Private fields 

		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public RichMediaWindowElement() {
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public RichMediaWindowElement(Atom atom, IndirectObject host) : this() {
			// The overridden Assign rejects any atom that is not a dictionary, so an unsuitable
			// atom makes the constructor throw instead of returning a half-built element.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public RichMediaWindowElement(IndirectObject obj) : this() {
			// This overload also throws when assignment fails, so an element built this way is
			// always backed by an accepted atom.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With Default, neither branch runs, and Indirect keeps whatever the parameterless
			// constructor left. Only an explicit Indirect or Direct option overrides it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new element is created in the related element's host, so both belong to the same
			// document. A null relation fails here, before Create runs.
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (4) 

		/// <summary>Make this a validated clone of another element.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment must succeed and the resulting atom must also be a dictionary.
			// An array or a name atom returns false even when the base accepted it.
			if (base.Assign(atom, host) && Atom is DictAtom) {
				return true;
			}
			return false;
		}

		/// <summary>Create a clone of this element.</summary>
		public override object Clone() {
			// The current Indirect flag is passed along, so the clone makes the same direct or
			// indirect choice as this element.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answer wins. The local keys are only consulted when the base returns
			// None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}

			// Any key other than these four falls through to the final return and yields None.
			if (entry == StringTable.Get(1512978064)) return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512975010)) return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512975038)) return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512992137)) return PDFVersion.PDF17Extension3;
			return version;
		}

		/// <summary>Validate an element.</summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation) {
			try {
				// An early return here still runs the finally block, so Finish is called and
				// ValidationContext is cleared on every path.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// This is set after base.Validate returns, so the context holds for the entry
				// checks below. The finally block resets it.
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				// The pattern match fails on null, so a missing type entry is not reported. Only a
				// present value that differs from the expected string is reported.
				if ((object)EntryType is string type) {
					if (type != StringTable.Get(1513009802))
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(StringTable.Get(1512975010));
				// The width entry is optional: when it is absent, the null-conditional call skips
				// it without a report.
				EntryWidth?.Validate(validation);
				validation.Start(StringTable.Get(1512975038));
				EntryHeight?.Validate(validation);
				validation.Start(StringTable.Get(1512992137));
				EntryPosition?.Validate(validation);
			} catch (Exception e) {
				// An exception from reading an entry or validating a child is reported against
				// this element and stops the remaining checks for it, but it does not propagate.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (4) 

		/// <summary>Type entry.</summary>
		public string EntryType {
			// Unlike the child elements, this name is not cached, so every get reads the
			// dictionary again.
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064), value); }
		}

		/// <summary>Width entry.</summary>
		public RichMediaDimensionsElement EntryWidth {
			get {
				// Only a non-null result is kept, so an absent entry is looked up again on each
				// read.
				if (mEntryWidth is null)
					mEntryWidth = GetElement<RichMediaDimensionsElement>(StringTable.Get(1512975010), false, null);
				return mEntryWidth;
			}
			set {
				// The field is set to whatever SetElement returns, which keeps the cache in step
				// with the stored entry.
				mEntryWidth = SetElement<RichMediaDimensionsElement>(StringTable.Get(1512975010), false, null, value);
			}
		}

		/// <summary>Height entry.</summary>
		public RichMediaDimensionsElement EntryHeight {
			get {
				if (mEntryHeight is null)
					mEntryHeight = GetElement<RichMediaDimensionsElement>(StringTable.Get(1512975038), false, null);
				return mEntryHeight;
			}
			set {
				mEntryHeight = SetElement<RichMediaDimensionsElement>(StringTable.Get(1512975038), false, null, value);
			}
		}

		/// <summary>Position entry.</summary>
		public RichMediaPositionElement EntryPosition {
			get {
				if (mEntryPosition is null)
					mEntryPosition = GetElement<RichMediaPositionElement>(StringTable.Get(1512992137), false, null);
				return mEntryPosition;
			}
			set {
				mEntryPosition = SetElement<RichMediaPositionElement>(StringTable.Get(1512992137), false, null, value);
			}
		}

		#endregion Public properties 

		#region Internal methods (1) 

		/// <summary>Clear cached entries.</summary>
		public override void ClearCache() {
			// After this, the next read of each property rebuilds its wrapper from the dictionary
			// instead of returning an earlier one.
			base.ClearCache();
			mEntryWidth = null;
			mEntryHeight = null;
			mEntryPosition = null;
		}

		#endregion Internal methods 
	}

}
