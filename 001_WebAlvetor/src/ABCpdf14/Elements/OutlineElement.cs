using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Element class representing the Outline (document outline) Element (/Outline).</summary>
	/// <remarks>
	/// The document's outline hierarchy allows the user to view or navigate a document's contents or get an overview.
	/// </remarks>
	public class OutlineElement : Element
	{
        /// <summary>
        /// The cached first item is hidden from the debugger, so inspecting the element does not
        /// show it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#region property data protected mEntryFirst as OutlineItemElement

		protected OutlineItemElement mEntryFirst;

		#endregion property data protected mEntryFirst as OutlineItemElement


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#region property data protected mEntryLast as OutlineItemElement

		protected OutlineItemElement mEntryLast;

		#endregion property data protected mEntryLast as OutlineItemElement

		/// <summary>Create an empty OutlineElement</summary>
		public OutlineElement() : base() { Indirect = true; }

		/// <summary>Create an OutlineElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OutlineElement</param>
		/// <param name="host">host for new OutlineElement</param>
		public OutlineElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OutlineElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OutlineElement</param>
		public OutlineElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct here is the only way to get a direct outline root, because the parameterless
			// constructor sets the element indirect.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OutlineElement to atom</summary>
		/// <param name="atom">atom to which OutlineElement will be assigned</param>
		/// <param name="host">host of atom in which OutlineElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; anything else makes the constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OutlineElement instance.</summary>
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
		/// <returns>A clone of the OutlineElement</returns>
		public override object Clone()
		{
			// The copy keeps this instance's direct or indirect form.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Overridden. Get a list of required dictionary entries.</summary>
		/// <param name="entries">list of required dictionary entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// First, Last and Count are listed as required, but Validate does not report them when
			// they are missing.
			entries.AddRange(new string[] { SRData.IntName_P_First, SRData.IntName_P_Last, SRData.IntName_P_Count });
		}

		/// <summary>
		/// Entry type
		/// </summary>
		public string EntryType { get { return GetName(SRData.IntName_P_Type); } set { SetName(SRData.IntName_P_Type, value); } }

		/// <summary>
		/// Entry first
		/// </summary>
		public OutlineItemElement EntryFirst { get { if (mEntryFirst == null) { mEntryFirst = GetElement<OutlineItemElement>(SRData.IntName_P_First, true, null); } return mEntryFirst; } set { mEntryFirst = SetElement(SRData.IntName_P_First, true, null, value); } }

		/// <summary>
		/// Entry last
		/// </summary>
		public OutlineItemElement EntryLast { get { if (mEntryLast == null) { mEntryLast = GetElement<OutlineItemElement>(SRData.IntName_P_Last, true, null); } return mEntryLast; } set { mEntryLast = SetElement(SRData.IntName_P_Last, true, null, value); } }

		/// <summary>
		/// Entry count
		/// </summary>
		public int? EntryCount { get { return GetNum(SRData.IntName_P_Count); } set { SetNum(SRData.IntName_P_Count, value); } }

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Nonzero base versions take precedence.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_Type) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_First) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_Last) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_Count) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OutlineElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start(SRData.IntName_P_Type); 
				{
					string type = EntryType;
					// A missing Type is allowed; a present one must be Outlines.
					if (type != SRData.IntName_V_Outlines && type != null) validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(SRData.IntName_P_First); OutlineItemElement first = EntryFirst;
				if (first != null)
				{
					// A First item with no Ref is direct, and it is reported because outline items
					// are expected to be indirect objects.
					if (first.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// Validating the child recurses into the item tree; Start returning false for
					// an element already being validated stops repeat visits.
					first.Validate(validation);
				}
				validation.Start(SRData.IntName_P_Last); OutlineItemElement last = EntryLast;
				if (last != null)
				{
					// The same indirect check applies to Last, which may be the same item as
					// First.
					if (last.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					last.Validate(validation);
				}
				// Count is read but its sign and size are not checked.
				validation.Start(SRData.IntName_P_Count); int? count = EntryCount;
			}
			catch (Exception ex)
			{
				// Exceptions from the child items also end up here and are reported against this
				// root.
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
			// Both cached items are dropped so later access rereads the dictionary after outside
			// changes.
			mEntryFirst = null;
			mEntryLast = null;
		}
	}
}
