using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	///<summary>Element representing a PDF font.</summary>
	public class FontElement : Element
	{
		///<summary>Constructs a new <see cref="FontElement"/>.</summary>
		public FontElement()
		{
			// Fonts default to being stored in their own indirect object. The relation constructor
			// changes this only for Direct or Indirect.
			Indirect = true;
		}

		///<summary>Constructs a new <see cref="FontElement"/> from an atom and host.</summary>
		/// <param name="atom">The atom container.</param>
		/// <param name="host">The host of the PDF document where this element will be created.</param>
		public FontElement(Atom atom, IndirectObject host)
			: this()
		{
			// Only a dictionary atom is accepted. Anything else makes the constructor throw.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
		}

		/// <summary>Constructs a new <see cref="FontElement"/> from an indirect object.</summary>
		/// <param name="obj">The indirect PDF object.</param>
		public FontElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
		}

		/// <summary>Constructs a new <see cref="FontElement"/> from a close relation.</summary>
		/// <param name="relation">The close relation.</param>
		/// <param name="options"><see cref="CreationOptions.Direct"/> if the element is to be stored directly rather than in its own indirect object. <see cref="CreationOptions.Indirect"/> if stored indirectly.</param>
		public FontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == Elements.CreationOptions.Direct)
				Indirect = false;
			// The font is created in the relation's document, so the relation must not be null.
			Create(relation.Host);
		}

		#region async

		#endregion

		#region public

		///<inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type test reads the Atom that base.Assign has just set, so a refused atom has
			// already been assigned when false is returned.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<inheritdoc/>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}


		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the type key is required here, after whatever the base class requires.
			entries.AddRange(new string[] { StringTable.Get(1512978064) });
		}

		///<inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Keys the base class does not know, other than the type key, return None.
			if (res != PDFVersion.None) return res;
			if (entry == StringTable.Get(1512978064)) res = PDFVersion.PDF10;
			return res;
		}

		///<inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// A refused Start still reaches finally, so Finish always pairs with Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				if (entryType == null) validation.ReportMissingRequiredEntry();
				// A missing type is reported only as missing. A present one must match the single
				// expected name exactly.
				if (entryType != StringTable.Get(1512967825) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
			}
			catch (System.Exception e)
			{
				// Exceptions are recorded against this font and do not reach the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entries

		///<summary><c>/Type</c>.</summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064), value); }
		}

		#endregion

		#endregion

		#region ICloneable

		#endregion

		///<inheritdoc/>
		public override void ClearCache()
		{
			// This type caches no entries, so only the base cache needs clearing.
			base.ClearCache();
		}

	}

}
