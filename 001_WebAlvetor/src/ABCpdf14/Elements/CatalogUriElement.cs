/*
 * Wraps a PDF dictionary whose one known entry, Base, is read and written as a string through
 * EntryBase. The constructors either bind to an existing atom or indirect object, throwing when
 * binding fails, or create a new dictionary in another element's host. GetEntryVersion reports PDF
 * 1.0 for Base, and Validate reads Base under an active validation context.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public partial class CatalogUriElement : Element
	{
		public CatalogUriElement()
		{
		}
		public CatalogUriElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign is the override below, so an atom that is not a dictionary makes this
			// constructor throw instead of leaving an unbound element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}
		public CatalogUriElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}

		public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default changes neither branch, so Indirect keeps whatever value the
			// base class gives it.
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			// The new dictionary is created in the Host of relation, which must not be null.
			base.Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the atom type is checked only after base.Assign succeeds.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<CatalogUriElement>(this, this.Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Entries the base class knows keep its version; only otherwise does Base map to
			// PDF10, and any other entry stays None.
			if (result != PDFVersion.None)
			{
				return result;
			}

			if (entry == Entries.Base)
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, so Finish is called even when
				// Start returned false.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(Entries.Base);
				string base_ = this.EntryBase;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/**
         * The base URI that shall be used to resolve relative URI references from within the file.
         * When the file or document containing the reference is moved, the base URI changes
         * accordingly, but the absolute URI off the link generally remains unchanged.
         */
		public string EntryBase
		{
			get
			{
				return GetString(Entries.Base);
			}
			set
			{
				SetString(Entries.Base, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
