using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies the minimum and maximum zoom levels at which the content is visible.
	/// Element class representing the Zoom Optional Content Usage Element (/Zoom).</summary>
	public class OptionalContentUsageZoomElement : Element
	{
		/// <summary>Create an empty OptionalContentUsageZoomElement</summary>
		public OptionalContentUsageZoomElement() : base() { }

		/// <summary>Create an OptionalContentUsageZoomElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsageZoomElement</param>
		/// <param name="host">host for new OptionalContentUsageZoomElement</param>
		public OptionalContentUsageZoomElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsageZoomElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsageZoomElement</param>
		public OptionalContentUsageZoomElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default keeps the constructor's setting.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsageZoomElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsageZoomElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsageZoomElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Non-dictionary atoms are rejected, so the constructor throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsageZoomElement instance.</summary>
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
		/// <returns>A clone of the OptionalContentUsageZoomElement</returns>
		public override object Clone()
		{
			// The copy keeps this instance's direct or indirect form.
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Entry min
		/// </summary>
		public double? EntryMin { get { return GetReal(SRData.IntName_P_Min); } set { SetReal(SRData.IntName_P_Min, value); } }

		/// <summary>
		/// Entry max
		/// </summary>
		public double? EntryMax { get { return GetReal(SRData.IntName_P_Max); } set { SetReal(SRData.IntName_P_Max, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Nonzero base versions take precedence.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_Min) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_Max) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsageZoomElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				// Min and Max are read but not range-checked, and neither is reported when
				// missing; a Min above Max passes.
				validation.Start(SRData.IntName_P_Min); double? min = EntryMin;
				validation.Start(SRData.IntName_P_Max); double? max = EntryMax;
			}
			catch (Exception ex)
			{
				// Exceptions during the reads are reported, not propagated.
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
