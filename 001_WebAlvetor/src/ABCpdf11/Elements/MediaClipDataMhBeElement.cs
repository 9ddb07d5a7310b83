using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaClipDataMhBeElement : Element
	{
		/// <summary>
		/// Parameterless constructor used by the wrapping and creating constructors; it leaves the
		/// element unbound until Assign or Create runs.
		/// </summary>
		public MediaClipDataMhBeElement() : base() { }

		/// <summary>Wraps a media clip data MH/BE object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media clip data MH/BE object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaClipDataMhBeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media clip data MH/BE object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Binding succeeds only when the base binding succeeds and the wrapped atom is a
		/// dictionary; any other atom type makes Assign return false, and the wrapping constructors
		/// then throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)             { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()                                          { return Element.Clone<MediaClipDataMhBeElement>(this, Indirect); }

		/// <summary>
		/// Entries the base class already versions keep that version; this class only fills in its
		/// own entry when the base returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			if (entry == Encoding.Get_stringXYZ(1513005717)) { version = PDFVersion.PDF10; }
			return version;
		}

		/// <summary>
		/// ValidationContext is cleared and Finish is called in the finally block, so they run even
		/// when Start declines or a getter throws. An exception is reported against this element,
		/// not rethrown.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1513005717));
				// Reading the property exercises the string getter under the current validation
				// context; its value is not checked further.
				string willUseVariable___xx = EntryBU;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public string    EntryBU { get { return GetString(Encoding.Get_stringXYZ(1513005717)); } set { SetString(Encoding.Get_stringXYZ(1513005717), value); } }
        				
		public override void ClearCache() { base.ClearCache(); }
	}
}
