using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies the page element for which content is applicable.
	/// Element class representing the Page Element Optional Content Usage Element (/PageElement).</summary>
	public class OptionalContentUsagePageElement : Element
	{
		/// <summary>Create an empty OptionalContentUsagePageElement</summary>
		public OptionalContentUsagePageElement() : base() { }

		/// <summary>Create an OptionalContentUsagePageElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsagePageElement</param>
		/// <param name="host">host for new OptionalContentUsagePageElement</param>
		public OptionalContentUsagePageElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsagePageElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsagePageElement</param>
		public OptionalContentUsagePageElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsagePageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default keeps the constructor's setting.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsagePageElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsagePageElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsagePageElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Non-dictionary atoms fail assignment, which makes the wrapping constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsagePageElement instance.</summary>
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
		/// <returns>A clone of the OptionalContentUsagePageElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>Overridden. Get a list of required dictionary entries.</summary>
		/// <param name="entries">list of required dictionary entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is required, so a missing value is reported both here and by Validate.
			entries.AddRange(new string[] { SRData.IntName_P_Subtype });
		}

		/// <summary>
		/// Entry subtype
		/// </summary>
		public string EntrySubtype { get { return GetName(SRData.IntName_P_Subtype); } set { SetName(SRData.IntName_P_Subtype, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries already known to the base class keep the base version.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_Subtype) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsagePageElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				// Start and the read share one line, so the reports below are attributed to the
				// Subtype entry.
				validation.Start(SRData.IntName_P_Subtype); string subtype = EntrySubtype;
				// A missing subtype is reported once here; the value check below skips null, so it
				// is not reported twice.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				// A present subtype must be one of the four listed names; any other name is
				// reported as an incorrect value.
				if (subtype != SRData.IntName_V_FiveDMap && subtype != SRData.IntName_V_FourDMap && subtype != SRData.IntName_V_PageThasHotspots && subtype != SRData.IntName_V_SixDMap && subtype != null) validation.ReportIncorrectEntryValue(subtype);
			}
			catch (Exception ex)
			{
				// Exceptions are turned into reports; the finally block still pairs Finish with
				// Start.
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
