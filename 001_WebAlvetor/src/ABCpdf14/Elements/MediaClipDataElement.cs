/*
 * Extends MediaClipElement with seven more typed dictionary entries, each kept in a protected
 * field the first time its getter finds a non-null value. Getters read the dictionary only while
 * their field is null, so ClearCache must run after the dictionary is changed other than through
 * these setters. Validate runs the base checks first, narrows the allowed S value and descends
 * into each child element that is present. Any problem is reported to the shared Validation
 * object. GetRequiredEntries and GetEntryVersion add to the base answers rather than replace them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MediaClipDataElement : MediaClipElement
	{
		/// <summary>
		/// Cache for EntryD, typed as Element because it can hold a FileSpecificationElement, a
		/// FormXObjectElement or, after a set, any other element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPermissionsElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAlt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayersElement mEntryPL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;

		public MediaClipDataElement() : base()
		{
		}

		/// <summary>
		/// The Assign inherited from MediaClipElement accepts only dictionary atoms, so any other
		/// atom ends here in an ArgumentException.
		/// </summary>
		public MediaClipDataElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public MediaClipDataElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// CreationOptions.Default leaves Indirect as the base constructor set it; a null relation
		/// throws NullReferenceException at relation.Host.
		/// </summary>
		public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// The base call already adds the key EntryS reads, so after this line that key appears
		/// twice in the list; the EntryD key is new.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { am.bkj(1512988249), am.bkj(1512994389) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			// Cases S, D and P set PDF10 on the case match alone; every other case also needs the
			// entry to equal a second key, or the result stays None.
			switch (entry)
			{
				case "Type": if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10; break;
				case "S": version = PDFVersion.PDF10; break;
				case "D": version = PDFVersion.PDF10; break;
				case "CT": if (entry == am.bkj(1513005728)) version = PDFVersion.PDF10; break;
				case "P": version = PDFVersion.PDF10; break;
				case "Alt": if (entry == am.bkj(1513005711)) version = PDFVersion.PDF10; break;
				case "PL": if (entry == am.bkj(1513005753)) version = PDFVersion.PDF10; break;
				case "MH": if (entry == am.bkj(1513005750)) version = PDFVersion.PDF10; break;
				case "BE": if (entry == am.bkj(1512992558)) version = PDFVersion.PDF10; break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called for every
				// Start(this), accepted or not.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after base.Validate, because the base's own finally block resets
				// ValidationContext to null.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				{
					var value = EntryType;
					// A missing Type passes; only a present value other than the expected one is
					// reported.
					if (value != am.bkj(1513005701) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512988249));
				{
					var value = EntryS;
					if (value == null) validation.ReportMissingRequiredEntry();
					// The base Validate, run above, accepts either of two S values; this accepts
					// only one, so a value the base lets through can still be reported here.
					if (value != am.bkj(1513009194) && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkj(1512994389));
				{
					var value = EntryD;
					if (value == null) validation.ReportMissingRequiredEntry();
					// Validate is virtual, so a file specification or form XObject runs its own
					// checks.
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkj(1513005728));
				{
					var value = EntryCT;
				}

				validation.Start(am.bkj(1512964928));
				{
					var value = EntryP;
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
							// value is the same object as mEntryAlt, just filled by the getter,
							// and the finally clears its context even if reading an item throws.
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

				validation.Start(am.bkj(1513005753));
				{
					var value = EntryPL;
					if (value != null) value.Validate(validation);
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
				// An exception stops the remaining entry checks and is reported against this
				// element.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared in finally, so even a failed run leaves no context on this element.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// The raw atom goes through Host.Resolve so that an indirect reference is
					// followed to its object before its kind is tested.
					var atom = DictAtom[am.bkj(1512994389)];
					var resolved = Host.Resolve(atom);
					// When nothing resolves, the field stays null and the next get repeats the
					// lookup.
					if (resolved != null)
					{
						// A dictionary lacking one particular key is read as a file specification;
						// any other resolved object, including a dictionary that has that key, is
						// read as a form XObject.
						if (resolved is DictAtom && ((DictAtom)resolved)[am.bkj(1512997131)] == null) mEntryD = GetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory);
						else mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true, null);
					}
				}
				return mEntryD;
			}
			set
			{
				// The type tests run from the specific kinds to a general Element with
				// AutodetectFactory; a null value takes its own call, with the flag false and no
				// factory.
				if (value is FileSpecificationElement) mEntryD = SetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
				else if (value is FormXObjectElement) mEntryD = SetElement<FormXObjectElement>(am.bkj(1512994389), true, null, value as FormXObjectElement);
				else if (value != null) mEntryD = SetElement<Element>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, value);
				else mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
			}
		}

		public string EntryCT
		{
			get
			{
				return GetString(am.bkj(1513005728));
			}
			set
			{
				SetString(am.bkj(1513005728), value);
			}
		}

		public MediaPermissionsElement EntryP
		{
			get
			{
				// Only a non-null result is cached; while the field is null, each get reads the
				// dictionary again.
				if (mEntryP == null)
				{
					mEntryP = GetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null);
				}
				return mEntryP;
			}
			set
			{
				mEntryP = SetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null, value);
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

		public MediaPlayersElement EntryPL
		{
			get
			{
				if (mEntryPL == null)
				{
					mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false, null);
				}
				return mEntryPL;
			}
			set
			{
				mEntryPL = SetElement<MediaPlayersElement>(am.bkj(1513005753), false, null, value);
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

			// Dropping the cached wrappers makes the next get of each property read the dictionary
			// afresh.
			mEntryD = null;
			mEntryP = null;
			mEntryAlt = null;
			mEntryPL = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
