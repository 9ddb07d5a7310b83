/*
 * Wraps a font dictionary atom that has one typed entry, read through EntryType, and checks that
 * entry in Validate. It follows the same constructor, Assign, version and validation pattern as
 * the descriptor element: it starts as an indirect object and rejects atoms that are not
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region FontElement
	
	public class FontElement : WebAlvetor.ABCpdf14.Elements.Element
	{
		#region constructors

		#region FontElement()
		
		public FontElement() :
			base()
		{
			Indirect = true;
		}

		#endregion

		#region FontElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public FontElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) :
			this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		#endregion

		#region FontElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
		
		public FontElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) :
			this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		#endregion

		#region FontElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options)

		public FontElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options = WebAlvetor.ABCpdf14.Elements.CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion
	
		#endregion

		#region Overrides

		#region Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Fails for non-dictionary atoms, which makes the atom/host constructor throw
			// ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Clone()
		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone(this, Indirect);
		}

		#endregion

		#region GetRequiredEntries(List<string> entries)

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The only key this class adds to the base requirements is the one EntryType reads.
			entries.AddRange(new string[] { am.bkj(1512978064)});
		}

		#endregion

		#region GetEntryVersion(string entry)
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret;
			
			ret = base.GetEntryVersion(entry);

			// The base answer wins. Otherwise only the EntryType key maps to PDF10, and any other
			// key, including null, stays None.
			if (ret != PDFVersion.None) return ret;
			if (entry == null) return ret;

			if (entry == am.bkj(1512978064)) ret = PDFVersion.PDF10;

			return ret;
		}

		#endregion

		#region Validate(Validation validation)
		
		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block still runs on this early return, so Finish(this) follows every
				// exit.
				if (!validation.Start(this)) return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));

				string entry;

				#region Type

				if ((entry = EntryType) == null) validation.ReportMissingRequiredEntry();
				if (entry != null)
				{
					// A present type with any other value is reported as incorrect, and absence
					// has already been reported as missing on the line above.
					if (entry != am.bkj(1512967825)) validation.ReportIncorrectEntryValue(entry);

				}

				#endregion

				return;
			}
			catch (Exception t)
			{
				validation.ReportException(this, t);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#endregion
		#region typed
		
		#region Type
		
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		#endregion
		#endregion
		#region Cache
		public override void ClearCache()
		{
			// This class caches no element-typed entries, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}

	#endregion
}
