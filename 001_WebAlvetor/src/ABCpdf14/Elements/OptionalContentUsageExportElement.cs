using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies whether optional content is to be included or excluded when exported to the presentation system.
	/// Element class representing the Export Optional Content Usage Element (/Export).</summary>
	public class OptionalContentUsageExportElement : Element
	{
		/// <summary>Create an empty OptionalContentUsageExportElement</summary>
		public OptionalContentUsageExportElement() : base() { }

		/// <summary>Create an OptionalContentUsageExportElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsageExportElement</param>
		/// <param name="host">host for new OptionalContentUsageExportElement</param>
		public OptionalContentUsageExportElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsageExportElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsageExportElement</param>
		public OptionalContentUsageExportElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default leaves whatever the parameterless
			// constructor set, which for this class is the base default.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsageExportElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsageExportElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsageExportElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first; any atom that is not a dictionary is then
			// rejected, so the wrapping constructor throws ArgumentException for arrays, names or
			// numbers.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsageExportElement instance.</summary>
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
		/// <returns>A clone of the OptionalContentUsageExportElement</returns>
		public override object Clone()
		{
			// The copy keeps the same direct or indirect form as this instance.
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Entry export state
		/// </summary>
		public string EntryExportState { get { return GetName(SRData.IntName_P_ExportState); } set { SetName(SRData.IntName_P_ExportState, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins, so entries the base already knows are
			// never reassigned here; zero means the entry is unknown so far.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_ExportState) { version = PDFVersion.PDF10; }

			// An entry not listed here returns zero, meaning this class does not define it.
			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsageExportElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines the element, the method returns at once, but the finally
				// block still runs Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				// The context is set only after base validation, and cleared in finally so it
				// never outlives this call, even on an exception.
				ValidationContext = validation;
				validation.Start(SRData.IntName_P_ExportState); 
				{
					string name = EntryExportState;
					// A missing export state is allowed; only a present value other than On or Off
					// is reported.
					if (name != SRData.IntName_V_Off && name != SRData.IntName_V_On && name != null) validation.ReportIncorrectEntryValue(name);
				} 
			}
			catch (Exception ex)
			{
				// Exceptions while reading entries are reported against this element instead of
				// escaping, so validation of other objects can continue.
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
