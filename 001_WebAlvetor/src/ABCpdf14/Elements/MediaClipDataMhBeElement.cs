/*
 * Wraps a PDF dictionary with one string entry, EntryBU, which maps to PDF10 and is read during
 * validation. Assign accepts only dictionary atoms, so the atom-based constructors throw
 * ArgumentException for anything else.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MediaClipDataMhBeElement : Element
	{
		public MediaClipDataMhBeElement() : base()
		{
		}

		public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public MediaClipDataMhBeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// base.Assign runs first and must succeed; the dictionary test then applies to the Atom
		/// property it leaves set.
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
			// Falls back to PDF10 only for the EntryBU key, and only when the base reports None;
			// every other entry stays None.
			if (entry == am.bkj(1513005717)) version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A refused Start still reaches the finally block, so Finish always follows.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1513005717));
				{
					var value = EntryBU;
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryBU
		{
			get
			{
				return GetString(am.bkj(1513005717));
			}
			set
			{
				SetString(am.bkj(1513005717), value);
			}
		}

		/// <summary>
		/// The class holds no cached fields of its own, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
