/*
 * Wraps a PDF dictionary as a collection item element and checks that its Type entry, if present,
 * is CollectionItem. Every constructor chains through the parameterless one, so defaults are set
 * before any assignment or creation. The atom and host-object constructors throw when Assign
 * rejects the input. Validate reports problems to the supplied Validation rather than throwing.
 */
using System;
using System.IO;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.PdfWrite;
using WebAlvetor.ABCpdf13.Operators;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class CollectionItemElement : Element
	{
		public CollectionItemElement() : base()
		{
			// New items default to indirect; the relation constructor can still override this,
			// because its options are applied after this() has run.
			this.Indirect = true;
			this.AnyEntryOK = true;
		}

		public CollectionItemElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionItemElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted, so a non-dictionary makes the atom and
			// host-object constructors throw ArgumentException.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<CollectionItemElement>(this, this.Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins; only when it returns zero are this
			// class's entries checked.
			if (version != 0)
				return version;

			// note: calling function relies on having nothing to fall through to here.
			if (entry == "Type") 
				return PDFVersion.PDF10; 
			// Any entry other than Type falls through and returns the zero from the base class.
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start("Type");

string entryType = this.EntryType;
switch (entryType)
{
case "CollectionItem": break;
// A missing Type is accepted; only a present value other than CollectionItem is reported.
default: if (entryType!=null)validation.ReportIncorrectEntryValue(entryType); break;
}
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// This runs even when Start returned false or an exception was reported, so the
				// context is always cleared and Finish always called.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// - V10/0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name
		///
		/// (Required)
		/// The type of PDF object that this dictionary describes; must be CollectionItem for a collection dictionary.
		/// </summary>
		public string EntryType
		{
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}
		public override void ClearCache()
		{
			base.ClearCache();

		}
	}
}
