/*
 * Wraps a dictionary holding two optional media offsets, one under the key EntryB reads and one
 * under the key EntryE reads. Each is wrapped as a MediaOffsetElement on first read and cached
 * until ClearCache. The type declares no required entries and checks no values of its own.
 * Validate only recurses into whichever offsets are present, inside the usual Start and Finish
 * bracket.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaClipSectionMhBeElement : Element
	{
		/// <summary>
		/// Cache for EntryB; null forces the getter to fetch from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaOffsetElement mEntryB;

		/// <summary>
		/// Cache for EntryE, handled the same way as mEntryB.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaOffsetElement mEntryE;

		public MediaClipSectionMhBeElement() : base() { }

		/// <summary>Wraps a media clip section MH/BE object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom fails the base assignment or is not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media clip section MH/BE object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaClipSectionMhBeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media clip section MH/BE object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// relation must not be null because its Host is read.
			Create(relation.Host);
		}

		/// <summary>
		/// Requires a dictionary atom on top of the base assignment.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)             { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()                                          { return Element.Clone<MediaClipSectionMhBeElement>(this, Indirect); }

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Neither key is required; if the base gives None for the EntryE key, the result is
			// PDF10, while an unrelated key stays None.
			if (version != PDFVersion.None) return version;
			if (entry == Encoding.Get_stringXYZ(1512982751)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512994373)) { version = PDFVersion.PDF10; }
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is always paired with
				// this call.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1512982751));
				MediaOffsetElement x_B = EntryB;
				// An absent offset is skipped without any report.
				if (x_B != null) x_B.Validate(validation);
				validation.Start(Encoding.Get_stringXYZ(1512994373));
				MediaOffsetElement x_E = EntryE;
				if (x_E != null) x_E.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Both offsets resolve through AutodetectFactory, and the dictionary is read only while
		/// the cache is null.
		/// </summary>
		public MediaOffsetElement EntryB { get { if (mEntryB== null) mEntryB= GetElement<MediaOffsetElement>(Encoding.Get_stringXYZ(1512982751), false, ElementFactories.AutodetectFactory); return mEntryB; } set { mEntryB= SetElement<MediaOffsetElement>(Encoding.Get_stringXYZ(1512982751), false, ElementFactories.AutodetectFactory, value); } }
        
		public MediaOffsetElement EntryE { get { if (mEntryE== null) mEntryE= GetElement<MediaOffsetElement>(Encoding.Get_stringXYZ(1512994373), false, ElementFactories.AutodetectFactory); return mEntryE; } set { mEntryE= SetElement<MediaOffsetElement>(Encoding.Get_stringXYZ(1512994373), false, ElementFactories.AutodetectFactory, value); } }
        				
		/// <summary>
		/// Drops both cached offsets so the next read wraps the current dictionary values.
		/// </summary>
		public override void ClearCache() { base.ClearCache();mEntryB = null;mEntryE = null; }
	}
}
