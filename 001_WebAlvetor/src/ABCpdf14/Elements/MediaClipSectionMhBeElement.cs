/*
 * Wraps a PDF dictionary with two entries, EntryB and EntryE. Each is read as a MediaOffsetElement
 * through AutodetectFactory and kept until ClearCache. Assign accepts only dictionary atoms, so
 * the atom-based constructors throw ArgumentException otherwise. Validate descends into each
 * offset that is present and lets it report its own problems; it reports neither entry as missing.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MediaClipSectionMhBeElement : Element
	{
		/// <summary>
		/// Cache for EntryB; it stays null until a get finds a value or a set stores one.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaOffsetElement mEntryB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaOffsetElement mEntryE;

		public MediaClipSectionMhBeElement() : base()
		{
		}

		public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public MediaClipSectionMhBeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// base.Assign runs first and must succeed; the dictionary check then applies to the Atom
		/// it set.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			// The two entry keys map to PDF10 only when the base has no answer; other keys stay
			// None.
			if (entry == am.bkj(1512982751)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994373)) version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A refused Start still reaches the finally block, so Finish is always paired with
				// it.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512982751));
				{
					var value = EntryB;
					// An absent EntryB is not reported; a present one runs its own virtual
					// Validate.
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkj(1512994373));
				{
					var value = EntryE;
					if (value != null) value.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// An exception while reading either entry skips the rest and is reported against
				// this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public MediaOffsetElement EntryB
		{
			get
			{
				if (mEntryB == null)
				{
					// The factory chooses the concrete MediaOffsetElement that is built; only a
					// non-null result is cached, so a missing entry is looked up on every get.
					mEntryB = GetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory);
				}
				return mEntryB;
			}
			set
			{
				mEntryB = SetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory, value);
			}
		}

		public MediaOffsetElement EntryE
		{
			get
			{
				if (mEntryE == null)
				{
					mEntryE = GetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory);
				}
				return mEntryE;
			}
			set
			{
				mEntryE = SetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping both caches makes the next get read the dictionary again. This is needed
			// after the dictionary is edited other than through these setters.
			mEntryB = null;
			mEntryE = null;
		}
	}
}
