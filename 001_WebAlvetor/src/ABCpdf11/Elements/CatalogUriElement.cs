using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element object that wraps a CatalogUri atom.
	/// </summary>
	public class CatalogUriElement : Element
	{
		/// <summary>
		/// Creates an element object that wraps a <b>CatalogUri</b> atom.
		/// </summary>
		public CatalogUriElement() {}

		/// <summary>
		///	Creates an element object that references an atom and a host object.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	 
		public CatalogUriElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));}

		/// <summary>
		///	Creates an element object that references the root atom of an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>	 
		public CatalogUriElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));}
        
		/// <summary>
		///	Creates an element object configured by the passed options, derived from a parent relation.
		/// </summary>
		/// <param name="relation">A parent element.</param>	 
		/// <param name="options">An enumeration of configuration options.</param>
		public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host);}

		/// <summary>
		///	Configures this element to wrap the passed atom and host.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	
		/// <returns>True if passed atom was recognized, false otherwise.</returns> 
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom;}

		/// <summary>
		/// Creates a copy of this element and contents.
		/// </summary>
		/// <returns>A copy of this element</returns>
		public override object Clone() { return Clone<CatalogUriElement>(this, Indirect);}

		/// <summary>
		/// Gets the earliest version of PDF that supports document entry specified.
		/// <para>Use as indication of need during validation - does not guarantee presence of an entry in document</para>
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>PDFVersion</returns>
		public override Atoms.PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class already knows take its version, so a key that exists both
			// here and in a base dictionary keeps the base answer.
			PDFVersion result = base.GetEntryVersion(entry);
			// Zero means the base did not recognise the entry. Only then does this class check its
			// own keys.
			if(result != 0) return result;
			// The key read by EntryBase is reported as PDF 1.0. Any other name stays 0, meaning
			// unknown to this element.
			if(entry == am.bkj(1512992467)) result = PDFVersion.PDF10;			
			return result;
		}
		
		/// <summary>
		/// Validates the element. Any problems are reported to the Validation object passed.
		/// </summary>
		/// <param name="validation">A validation results object</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated again, for example
				// when it has already been visited. Returning here still runs the finally block,
				// so Finish is always paired with Start.
				if(!validation.Start(this)) return;	 
				base.Validate(validation);
				ValidationContext = validation;
				// Start with a key name sets the entry that later reports are attributed to.
				validation.Start(am.bkj(1512992467));
#pragma warning disable CS0219
                // Reading the property runs its getter, so a malformed entry throws inside the try
                // and is reported through ReportException. The value itself is not checked.
                string entryBase = EntryBase; 
#pragma warning restore CS0219
			}
			catch(Exception ex) {validation.ReportException(this,ex);}
			finally
			{
				// The context is cleared before Finish so this element does not keep the
				// validation object after the pass, even when an exception was reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Entry: Base
		/// <summary>
		/// Gets or sets a string entry. This entry is used to resolve relative URLs relative to the owning document.
		/// </summary>
		public string EntryBase
		{
			get {return GetString(am.bkj(1512992467));}
			set {SetString(am.bkj(1512992467),value);}
		}
		

		/// <summary>
		/// Clears cached lookup table information. Next use will recalculate.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

	}
}
