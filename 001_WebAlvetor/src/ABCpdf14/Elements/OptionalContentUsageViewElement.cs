using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies whether optional content is to be included or excluded when viewing the document.
	/// Element class representing the View Optional Content Usage Element (/View).</summary>
	public class OptionalContentUsageViewElement : Element
	{
		/// <summary>Create an empty OptionalContentUsageViewElement</summary>
		public OptionalContentUsageViewElement() : base() { }

		/// <summary>Create an OptionalContentUsageViewElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsageViewElement</param>
		/// <param name="host">host for new OptionalContentUsageViewElement</param>
		public OptionalContentUsageViewElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsageViewElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsageViewElement</param>
		public OptionalContentUsageViewElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsageViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default keeps the constructor's setting.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsageViewElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsageViewElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsageViewElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; anything else makes the constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsageViewElement instance.</summary>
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
		/// <returns>A clone of the OptionalContentUsageViewElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>Overridden. Get a list of required dictionary entries.</summary>
		/// <param name="entries">list of required dictionary entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// ViewState is required, so a missing value is reported by Validate.
			entries.AddRange(new string[] { SRData.IntName_P_ViewState });
		}

		/// <summary>
		/// Entry view state
		/// </summary>
		public string EntryViewState { get { return GetName(SRData.IntName_P_ViewState); } set { SetName(SRData.IntName_P_ViewState, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Nonzero base versions take precedence.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_ViewState) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsageViewElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start(SRData.IntName_P_ViewState); 
				{
					string name = EntryViewState;
					// A missing view state is reported once; the value check below skips null.
					if (name == null) validation.ReportMissingRequiredEntry();
					// A present view state must be On or Off.
					if (name != SRData.IntName_V_Off && name != SRData.IntName_V_On && name != null) validation.ReportIncorrectEntryValue(name);
				} 
			}
			catch (Exception ex)
			{
				// Exceptions are reported and do not propagate; Finish still runs in finally.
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
