/*
 * Extends the media clip wrapper with a section form that points to another clip through D and
 * carries alternate strings and two untyped sub-dictionaries. Each child wrapper is fetched lazily
 * on first read and cached in a protected field, the setters store whatever the base setter
 * returns, and ClearCache drops all four caches. Validate runs the parent's checks first and
 * narrows the accepted S value. It then requires D and recurses into each child that is present,
 * so a chain of nested sections is validated depth-first.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaClipSectionElement : MediaClipElement
	{
		/// <summary>
		/// Cache for EntryD; null means not read yet or cleared, and the getter fetches again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaClipElement mEntryD;

		/// <summary>
		/// Cache for EntryAlt; Validate also uses it to carry the validation context while items
		/// are read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>  mEntryAlt;

		/// <summary>
		/// Caches for the two untyped sub-dictionaries; both getters pass no factory.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;

		public MediaClipSectionElement() : base() { }

		/// <summary>Wraps a media clip section object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaClipSectionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media clip section object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaClipSectionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media clip section object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Assign is inherited from MediaClipElement, so every constructor here also rejects
        /// non-dictionary atoms; Clone passes the current Indirect flag on.
        /// </summary>
        public override object Clone()                                          { return Element.Clone<MediaClipSectionElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			// Adds the keys read by EntryS and EntryD after the list the base has built.
			entries.AddRange(new string[]{Encoding.Get_stringXYZ(1512988249), Encoding.Get_stringXYZ(1512994389)});
        }
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A base version wins; otherwise the six keys read by this class's properties map to
			// PDF10, and anything else stays None.
			if (version != PDFVersion.None) return version;
			if (entry == Encoding.Get_stringXYZ(1512978064)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512988249)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512994389)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1513005711)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1513005750)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512992558)) { version = PDFVersion.PDF10; }
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				// The parent's Validate clears ValidationContext in its finally block, so the
				// context is set again only after it returns.
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1512978064));
				string x_type = EntryType;
				if (!(x_type == Encoding.Get_stringXYZ(1513005701)) && x_type != null) { validation.ReportIncorrectEntryValue(x_type); }
				validation.Start(Encoding.Get_stringXYZ(1512988249));
				string x_s = EntryS;
				if (x_s == null) { validation.ReportMissingRequiredEntry(); }
				// Narrower than the parent: only one of the two names the parent accepts passes
				// here.
				if (!(x_s == Encoding.Get_stringXYZ(1513009184)) && x_s != null) { validation.ReportIncorrectEntryValue(x_s); }
				validation.Start(Encoding.Get_stringXYZ(1512994389));
				// D is required and is itself typed as a clip section or clip data, so validation
				// recurses into it. The validation.Start(this) guard is what stops it when it returns
				// false.
				MediaClipElement x_D = EntryD;
				if (x_D == null) { validation.ReportMissingRequiredEntry(); }
				if (x_D != null) x_D.Validate(validation);
				validation.Start(Encoding.Get_stringXYZ(1513005711));
				IList<string> x_Alt = EntryAlt;
				if (x_Alt != null)
				{
					int xCount = x_Alt.Count;
					try
					{
						// x_Alt is the same list the getter cached in mEntryAlt, so setting the
						// context on the field covers the reads below; items are only read, not
						// checked.
						mEntryAlt.ValidationContext = ValidationContext;
						for (int x = 0; x < xCount; x++)
						{
							string xValue = x_Alt[x];
						}
					}
					finally
					{
						mEntryAlt.ValidationContext = null;
					}
				}
				validation.Start(Encoding.Get_stringXYZ(1513005750));
				Element x_MH = EntryMH;
				// MH and BE are optional and are validated only when present.
				if (x_MH != null) x_MH.Validate(validation);
				validation.Start(Encoding.Get_stringXYZ(1512992558));
				Element x_BE = EntryBE;
				if (x_BE != null) x_BE.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
        }
		
		/// <summary>
		/// The getter reads the dictionary only while the cache is null; the setter caches what
		/// SetElement returns, so later reads see the written element.
		/// </summary>
		public MediaClipElement EntryD { get { if (mEntryD== null) mEntryD= GetElement<MediaClipElement>(Encoding.Get_stringXYZ(1512994389), false, ElementFactories.AutodetectFactory); return mEntryD; } set { mEntryD= SetElement<MediaClipElement>(Encoding.Get_stringXYZ(1512994389), false, ElementFactories.AutodetectFactory, value); } }        
		/// <summary>
		/// The setter hands the current cached list to SetAtomicArrayElement and caches the list it
		/// returns.
		/// </summary>
		public IList<string> EntryAlt      { get { if (mEntryAlt    == null) mEntryAlt    = GetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1513005711), false, AtomicTypes.Strings); return mEntryAlt; } set { mEntryAlt = SetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1513005711), AtomicTypes.Strings, mEntryAlt, value); } }

		public Element EntryMH { get { if (mEntryMH== null) mEntryMH= GetElement<Element>(Encoding.Get_stringXYZ(1513005750), false, null); return mEntryMH; } set { mEntryMH= SetElement<Element>(Encoding.Get_stringXYZ(1513005750), false, null, value); } }

		public Element EntryBE { get { if (mEntryBE== null) mEntryBE= GetElement<Element>(Encoding.Get_stringXYZ(1512992558), false, null); return mEntryBE; } set { mEntryBE= SetElement<Element>(Encoding.Get_stringXYZ(1512992558), false, null, value); } }
		
		/// <summary>
		/// Resetting all four caches makes the next read of each property rebuild its wrapper from
		/// the dictionary.
		/// </summary>
		public override void ClearCache() { base.ClearCache();mEntryD = null;mEntryAlt = null;mEntryMH = null;mEntryBE = null; }
	}
}
