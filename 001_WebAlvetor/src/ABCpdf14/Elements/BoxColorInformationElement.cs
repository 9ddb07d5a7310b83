/*
 * Wraps a PDF dictionary as an element holding four sub-entries, EntryCropBox, EntryBleedBox,
 * EntryTrimBox and EntryArtBox, each read as a BoxStyleElement and cached in its own protected
 * field on first access. Constructors either bind to an existing atom or object and throw
 * ArgumentException when Assign rejects it, or create a new dictionary in the host of a related
 * element. Validate opens a scope for each of the four entries in a fixed order and hands each
 * present child to its own Validate. ClearCache drops all four cached children, so the next getter
 * call re-reads them from the underlying dictionary.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class BoxColorInformationElement : Element
	{
		public BoxColorInformationElement()
		{
		}
		public BoxColorInformationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the base binding fails or the atom is not a DictAtom, and
			// the constructor turns that into an exception rather than leaving an unbound element.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public BoxColorInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect untouched, and only the explicit Indirect or
			// Direct option changes it before Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// IElement Members
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test only runs after base.Assign has
			// succeeded and set Atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone()
		{
			return Clone<BoxColorInformationElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A version known to the base class wins, and the local table is consulted only when
			// the base returns None; an entry unknown to both comes back as None.
			if (v != PDFVersion.None) return v;
			if (entry == am.bkj(1512991417)) v = PDFVersion.PDF10;//CropBox
			else if (entry == am.bkj(1512991371)) v = PDFVersion.PDF10;//BleedBox
			else if (entry == am.bkj(1512991386)) v = PDFVersion.PDF10;//TrimBox
			else if (entry == am.bkj(1512991380)) v = PDFVersion.PDF10;//ArtBox
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// The return sits inside the try, so the finally block still clears
				// ValidationContext and calls Finish even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// The context is set only after base.Validate has run and is reset to null in
				// finally, so it is non-null only while the entries below are checked.
				ValidationContext = validation;

				validation.Start(am.bkj(1512991417));//CropBox
				BoxStyleElement p = null;
				p = EntryCropBox;
				{
					// An absent entry yields null and is skipped without a report; a present one
					// is validated recursively under the scope just started.
					if (p != null) p.Validate(validation);
				}

				validation.Start(am.bkj(1512991371));//BleedBox
				BoxStyleElement p1 = null;
				p1 = EntryBleedBox;
				{
					if (p1 != null) p1.Validate(validation);
				}

				validation.Start(am.bkj(1512991386));//TrimBox
				BoxStyleElement p2 = null;
				p2 = EntryTrimBox;
				{
					if (p2 != null) p2.Validate(validation);
				}

				validation.Start(am.bkj(1512991380));//ArtBox
				BoxStyleElement p3 = null;
				p3 = EntryArtBox;
				{
					if (p3 != null) p3.Validate(validation);
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Properties
		public BoxStyleElement EntryCropBox
		{
			get
			{
				// Only a non-null result is cached, so while the entry is absent every get repeats
				// the lookup.
				if (mEntryCropBox == null) mEntryCropBox = GetElement<BoxStyleElement>(am.bkj(1512991417),
					false, null);//CropBox
				return mEntryCropBox;
			}
			// The cache holds whatever SetElement returns, not necessarily the passed value.
			set { mEntryCropBox = SetElement<BoxStyleElement>(am.bkj(1512991417),
					false, null, value); }//CropBox
		}
		public BoxStyleElement EntryBleedBox
		{
			get
			{
				if (mEntryBleedBox == null) mEntryBleedBox = GetElement<BoxStyleElement>(am.bkj(1512991371),
					false, null);//BleedBox
				return mEntryBleedBox;
			}
			set { mEntryBleedBox = SetElement<BoxStyleElement>(am.bkj(1512991371),
					false, null, value); }//BleedBox
		}
		public BoxStyleElement EntryTrimBox
		{
			get
			{
				if (mEntryTrimBox == null) mEntryTrimBox = GetElement<BoxStyleElement>(am.bkj(1512991386),
					false, null);//TrimBox
				return mEntryTrimBox;
			}
			set { mEntryTrimBox = SetElement<BoxStyleElement>(am.bkj(1512991386),
					false, null, value); }//TrimBox
		}
		public BoxStyleElement EntryArtBox
		{
			get
			{
				if (mEntryArtBox == null) mEntryArtBox = GetElement<BoxStyleElement>(am.bkj(1512991380),
					false, null);//ArtBox
				return mEntryArtBox;
			}
			set { mEntryArtBox = SetElement<BoxStyleElement>(am.bkj(1512991380),
					false, null, value); }//ArtBox
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryCropBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryBleedBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryTrimBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryArtBox = null;

		/// <summary>
		/// Clears the Element cache.
		/// </summary>
		/// <remarks>After its associated Object has been directly rewritten through the content API, an Element may contain outdated cached properties. Likewise, after the properties of an Element have been modified directly through the content API, that Element's associated Object may be outdated. This method forces the cache to be cleared and all properties to reflect their associated object.</remarks>
		/// <exception cref="System.Exception"/>
		public override void ClearCache()
		{
			// Nulling the fields makes the getters above fetch fresh elements on their next call.
			base.ClearCache();
			mEntryCropBox = null;
			mEntryBleedBox = null;
			mEntryTrimBox = null;
			mEntryArtBox = null;
		}
	}
}
