/*
 * Wraps a PDF dictionary as a media clip element whose entries are read and written through string
 * properties keyed by encoded names. The constructors either bind to an existing dictionary atom
 * or indirect object, or create a new object in the host of a related element. GetRequiredEntries,
 * GetEntryVersion and Validate each run the base class first and then add this type's own rules.
 * Validate starts each entry by name before reading it, so every report is filed against that
 * entry.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaClipElement : Element
	{
		public MediaClipElement() : base() { }

		/// <summary>Wraps a media clip object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaClipElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false for a non-dictionary atom, so construction ends in an exception
			// rather than returning a wrapper around the wrong kind of object.
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media clip object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaClipElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media clip object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default sets neither flag, so Indirect keeps the value the base constructor gave it;
			// relation must not be null because its Host is read.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// The dictionary test runs only after the base assignment succeeds, and both must pass.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)             { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()                                          { return Element.Clone<MediaClipElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			// Adds only the key that EntryS reads, on top of whatever the base class already
			// requires.
			entries.AddRange(new string[]{Encoding.Get_stringXYZ(1512988249)});
        }
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version the base already reports wins; otherwise the keys read by EntryType,
			// EntryS and EntryN map to PDF10, and any other key stays None.
			if (version != PDFVersion.None) return version;
			if (entry == Encoding.Get_stringXYZ(1512978064)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512988249)) { version = PDFVersion.PDF10; }
			else
			if (entry == Encoding.Get_stringXYZ(1512993842)) { version = PDFVersion.PDF10; }
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when the
				// element is skipped.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1512978064));
				string x_type = EntryType;
				// An absent entry passes; only a present value other than the single allowed name
				// is reported.
				if (!(x_type == Encoding.Get_stringXYZ(1513005701)) && x_type != null) { validation.ReportIncorrectEntryValue(x_type); }
				validation.Start(Encoding.Get_stringXYZ(1512988249));
				string x_s = EntryS;
				// A missing S is reported here, and the value test below then ignores the null.
				if (x_s == null) { validation.ReportMissingRequiredEntry(); }
				// Two names are accepted for S; any other present name is reported as an incorrect
				// value.
				if (!(x_s == Encoding.Get_stringXYZ(1513009194)) && !(x_s == Encoding.Get_stringXYZ(1513009184)) && x_s != null) { validation.ReportIncorrectEntryValue(x_s); }
				validation.Start(Encoding.Get_stringXYZ(1512993842));
				// N is only read, so a failure while fetching it reaches the catch and is reported
				// as an exception.
				string willUseVariable___x_n = EntryN;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				// Cleared in finally so the context is not left set after an exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public string    EntryType { get { return GetName(Encoding.Get_stringXYZ(1512978064)); } set { SetName(Encoding.Get_stringXYZ(1512978064), value); } }
        
		public string    EntryS { get { return GetName(Encoding.Get_stringXYZ(1512988249)); } set { SetName(Encoding.Get_stringXYZ(1512988249), value); } }
        
		public string    EntryN { get { return GetString(Encoding.Get_stringXYZ(1512993842)); } set { SetString(Encoding.Get_stringXYZ(1512993842), value); } }
        				
		public override void ClearCache() { base.ClearCache(); }
	}
}
