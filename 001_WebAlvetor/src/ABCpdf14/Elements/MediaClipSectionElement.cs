/*
 * Extends MediaClipElement with four cached entry accessors. The central one is EntryD, a nested
 * MediaClipElement built through AutodetectFactory. Validate runs the base checks first, then
 * requires the S value that MediaClipDataElement rejects, and descends into EntryD, EntryMH and
 * EntryBE. Each getter keeps a non-null result in its field, so ClearCache has to be called when
 * the dictionary changes behind them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A section clip whose D entry is another section or the clip data; both the section kind and
	/// the data kind derive from the same base.
	/// </summary>
	public class MediaClipSectionElement : MediaClipElement
	{
		/// <summary>
		/// Cache for EntryD; it holds whichever concrete MediaClipElement subclass the factory
		/// produced.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaClipElement mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAlt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;

		public MediaClipSectionElement() : base()
		{
		}

		public MediaClipSectionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public MediaClipSectionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base call already adds the EntryS key, so after this line that key appears twice
			// in the list; the EntryD key is new.
			entries.AddRange(new[] { am.bkj(1512988249), am.bkj(1512994389) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			// Six keys map to PDF10 when the base gives None; any key listed neither here nor in
			// the base stays None.
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994389)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513005711)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513005750)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512992558)) version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate because the base's finally block resets
				// ValidationContext to null.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				{
					var value = EntryType;
					if (value != am.bkj(1513005701) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512988249));
				{
					var value = EntryS;
					if (value == null) validation.ReportMissingRequiredEntry();
					// Only the second of the two S values the base accepts passes here, which sets
					// a section apart from MediaClipDataElement.
					if (value != am.bkj(1513009184) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512994389));
				{
					var value = EntryD;
					if (value == null) validation.ReportMissingRequiredEntry();
					// The nested section or data validates its own D in turn, so the check walks the
					// whole chain.
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkj(1513005711));
				{
					var value = EntryAlt;
					if (value != null)
					{
						var mt = value.Count;
						try
						{
							// value is mEntryAlt itself, just filled by the getter; the finally
							// clears its context even if reading an item throws.
							mEntryAlt.ValidationContext = ValidationContext;
							for (var i = 0; i < mt; i++)
							{
								var item = value[i];
							}
						}
						finally
						{
							mEntryAlt.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkj(1513005750));
				{
					var value = EntryMH;
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkj(1512992558));
				{
					var value = EntryBE;
					if (value != null) value.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// An exception thrown while reading an entry here stops the remaining checks and
				// is reported against this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public MediaClipElement EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// The factory decides which MediaClipElement subclass is built; only a
					// non-null result is cached, so a missing entry is looked up on every get.
					mEntryD = GetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
			}
		}

		public IList<string> EntryAlt
		{
			get
			{
				if (mEntryAlt == null)
				{
					mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings);
				}
				return mEntryAlt;
			}
			set
			{
				// The current wrapper in mEntryAlt is passed in together with the new list.
				mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value);
			}
		}

		public Element EntryMH
		{
			get
			{
				if (mEntryMH == null)
				{
					mEntryMH = GetElement<Element>(am.bkj(1513005750), false, null);
				}
				return mEntryMH;
			}
			set
			{
				mEntryMH = SetElement<Element>(am.bkj(1513005750), false, null, value);
			}
		}

		public Element EntryBE
		{
			get
			{
				if (mEntryBE == null)
				{
					mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null);
				}
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement<Element>(am.bkj(1512992558), false, null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Only this level's four fields are cleared; each getter then reads the dictionary
			// again on its next use.
			mEntryD = null;
			mEntryAlt = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
