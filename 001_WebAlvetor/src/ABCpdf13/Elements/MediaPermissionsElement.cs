/*
 * Wraps a dictionary with a Type name and a TF entry that is read and written as a string.
 * Validate checks only that Type, when present, has its one accepted name. TF is read inside its
 * key's scope with no value check, so it leads to a report only if reading it throws. Nothing is
 * cached, so ClearCache only defers to the base class.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaPermissionsElement : Element
	{
		public MediaPermissionsElement() { }
		public MediaPermissionsElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaPermissionsElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public MediaPermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <summary>
		/// Succeeds only when the base assignment succeeds and the atom is a dictionary; the
		/// constructors above throw when this returns false.
		/// </summary>
		public override bool Assign(Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Element.Clone<MediaPermissionsElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			// Both keys map to PDF10, but only when the base class returns Unknown for them.
			if (entry == am.bkj(1512978064) || entry == am.bkj(1513005640))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, which clears the context and
				// calls Finish.
				if (!validation.Start((Element)this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					var entry = this.EntryType;
					// A missing Type passes; any other present value is reported.
					if ((entry != am.bkj(1513009827)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				validation.Start(am.bkj(1513005640)); {var entry = this.EntryTF; }
			}
			catch (Exception x)
			{
				validation.ReportException((Element)this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish((Element)this);
			}
		}

		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}
		public string EntryTF {
			// Uses GetString, not GetName as Type does, so TF is stored as a string value.
			get { return GetString(am.bkj(1513005640)); }
			set { SetString(am.bkj(1513005640), value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
