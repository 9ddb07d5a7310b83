using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A <c>Element</c> wrapper around a PDF CIDSystemInfo.
	/// </summary>
	/// <seealso cref="CIDFontElement"/>
	/// <seealso cref="CIDFontElement.EntryCIDSystemInfo"/>
	public class CIDSystemInfoElement : Element
	{
		/// <summary>
		/// Create a new CIDSystemInfoElement.
		/// </summary>
		public CIDSystemInfoElement() : base()
		{
		}

		/// <summary>
		/// Create a new CIDSystemInfoElement from an existing atom and associated indirect object.
		/// </summary>
		/// <param name="atom">An existing atom in the indirect object</param>
		/// <param name="host">The indirect object that the atom belongs to</param>
		public CIDSystemInfoElement(Atom atom, IndirectObject host) : this()
		{
			// Assign succeeds only when the base accepts the atom and it is a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(am._("CtorBadAssign"));
		}

		/// <summary>
		/// Create a new CIDSystemInfoElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object containing the element's data</param>
		public CIDSystemInfoElement(IndirectObject obj) : this()
		{
			// An indirect object whose value cannot be assigned, for example one that is not a
			// dictionary, makes construction fail.
			if (!Assign(obj)) throw new ArgumentException(am._("CtorBadAssignObj"));
		}

		/// <summary>
		/// Create a new CIDSystemInfoElement.
		/// </summary>
		/// <remarks>
		/// If no options are specified, the element will be created using the <see cref="CreationOptions">creation options</see> 
		/// set on the element's relative.
		/// </remarks>
		/// <param name="relation">The relation in which to create the element</param>
		/// <param name="options">Optional settings to use when creating the element</param>
		public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit Indirect or Direct overrides apply; Default keeps the base class
			// setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Atom is checked after base.Assign, so a non-dictionary atom gives false even though
			// the base accepted it.
			return(base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Create a new CIDSystemInfoElement as a duplicate of an existing element.
		/// </summary>
		/// <returns>Returns the new CIDSystemInfoElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <internal />
		override internal void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
				"Registry",
				"Ordering",
				"Supplement",
			});
		}

		/// <summary>
		/// Returns the version of the PDF specification in which an entry was last changed.
		/// </summary>
		/// <param name="entry">The name of the entry</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take priority; the switch only covers the three
			// character-collection entries.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return(version);
			switch (entry)
			{
				case "Registry": version = PDFVersion.PDF10; break;
				case "Ordering": version = PDFVersion.PDF10; break;
				case "Supplement": version = PDFVersion.PDF10; break;
			}
			return(version);
		}


		/// <summary>
		/// Check a CIDSystemInfoElement for standards compliance.
		/// </summary>
		/// <param name="validation">Used to guide and report the validation process</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false skips the checks, and the finally block still calls
				// Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Registry"); 
				if (EntryRegistry == null) validation.ReportMissingRequiredEntry(); 

				validation.Start("Ordering"); 
				if (EntryOrdering == null) validation.ReportMissingRequiredEntry(); 

				validation.Start("Supplement"); 
				// Supplement is numeric, so only its absence is reported; any integer is accepted.
				if (EntrySupplement == null) validation.ReportMissingRequiredEntry(); 
			}
			catch (System.Exception e)
			{
				// Exceptions are reported against this element rather than escaping.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// Gets or sets the Registry.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the Registry.
		/// </value>
		/// <remarks>
		/// A string identifying an issuer of character collections (see ISO 32000-1:2008, 3.7.3).<br />
		/// EXAMPLE  Adobe
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.3<newline />PDFRef5 5.6.2</note>
		/// </remarks>
		public string EntryRegistry
		{
			get
			{
				return(GetString("Registry"));
			}
			set
			{
				SetString("Registry", value);
			}
		}


		/// <summary>
		/// Gets or sets the Ordering.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the Ordering.
		/// </value>
		/// <remarks>
		/// A string that uniquely names the character collection within the specified registry.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.3<newline />PDFRef5 5.6.2</note>
		/// </remarks>
		public string EntryOrdering
		{
			get
			{
				return(GetString("Ordering"));
			}
			set
			{
				SetString("Ordering", value);
			}
		}


		/// <summary>
		/// Gets or sets the Supplement.
		/// </summary>
		/// <value>
		/// A <c>System.Nullable&lt;int&gt;</c> representing the Supplement.
		/// </value>
		/// <remarks>
		/// The supplement number of the character collection.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.3<newline />PDFRef5 5.6.2</note>
		/// </remarks>
		public int? EntrySupplement
		{
			get
			{
				return(GetNum("Supplement"));
			}
			set
			{
				SetNum("Supplement", value);
			}
		}


		// Clear cache

		/// <summary>
		/// Clears the element's internal cache.
		/// </summary>
		/// <remarks>
		/// Only required if atoms are being added to or removed from the element's underlying dictionary externally.
		/// </remarks>
		public override void ClearCache()
		{
			// This class caches no entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}

	}
}
