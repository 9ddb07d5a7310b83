using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies the language for which content is applicable.
	/// Element class representing the Language Optional Content Usage Element (/Language).</summary>
	public class OptionalContentUsageLanguageElement : Element
	{
		/// <summary>Create an empty OptionalContentUsageLanguageElement</summary>
		public OptionalContentUsageLanguageElement() : base() { }

		/// <summary>Create an OptionalContentUsageLanguageElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsageLanguageElement</param>
		/// <param name="host">host for new OptionalContentUsageLanguageElement</param>
		public OptionalContentUsageLanguageElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsageLanguageElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsageLanguageElement</param>
		public OptionalContentUsageLanguageElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsageLanguageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default leaves the value set by the
			// parameterless constructor.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsageLanguageElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsageLanguageElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsageLanguageElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted, so wrapping any other atom makes the constructor
			// throw ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsageLanguageElement instance.</summary>
		/// <remarks>
		///	This method allows you to obtain an independent copy of an item. For convenience, it returns
		///	the result as an object, which means you won't need to cast it unless you are passing it to
		///	a method with a fully-specified signature.
		///	
		///	Because the copy is independent, changes made to one will have no impact on the other.
		///	
		///	If 'clone' flag is set when an item is added to a Doc object, then this method will be used
		///	to ensure that a copy of the item is added rather than the original item and avoid accidental
		///	reuse of objects which should not be shared.
		/// </remarks>
		/// <returns>A clone of the OptionalContentUsageLanguageElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>Overridden. Get a list of required dictionary entries.</summary>
		/// <param name="entries">list of required dictionary entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Lang is the only entry this class adds to the required list; Preferred is optional.
			entries.AddRange(new string[] { SRData.IntName_P_Lang });
		}

		/// <summary>
		/// Entry lang
		/// </summary>
		public string EntryLang { get { return GetString(SRData.IntName_P_Lang); } set { SetString(SRData.IntName_P_Lang, value); } }

		/// <summary>
		/// Entry preferred
		/// </summary>
		public string EntryPreferred { get { return GetName(SRData.IntName_P_Preferred); } set { SetName(SRData.IntName_P_Preferred, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero base version takes precedence; zero means the entry is not yet known.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_Lang) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_Preferred) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsageLanguageElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				// Each Start names the entry that following reports are attributed to, so a report
				// must come after the Start of its own entry.
				validation.Start(SRData.IntName_P_Lang); 
				{
					string value = EntryLang;
					// Only absence is checked here; the content of the language string is not
					// examined.
					if (value == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(SRData.IntName_P_Preferred); 
				{
					string name = EntryPreferred;
					// Preferred may be absent; a present value must be On or Off.
					if (name != SRData.IntName_V_Off && name != SRData.IntName_V_On && name != null) validation.ReportIncorrectEntryValue(name);
				} 
			}
			catch (Exception ex)
			{
				// Exceptions become validation reports instead of propagating; the finally block
				// still clears the context and calls Finish.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Clear the cache objects </summary>
		/// <remarks>Element property accessors use cache objects to access sub-elements and arrays. If underlying PDF objects are changed
		/// by some other code, this method should be called to clear the cached values.</remarks>
		public override void ClearCache()
		{
			// clear base cache
			base.ClearCache();
		}
	}
}
