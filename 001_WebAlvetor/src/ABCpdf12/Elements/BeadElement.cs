using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The <b>BeadElement</b> class represents an bead class object in PDF.
	/// </summary>
	/// <remarks>
	/// More information on possible Dictionary entries can be found in section 12.4.1 in the 
	/// PDF32000 Specification. 
	/// </remarks>
	public class BeadElement : Element
	{
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ThreadElement mEntryT;
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected BeadElement mEntryN;
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected BeadElement mEntryV;
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected PageObjectElement mEntryP;
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected RectangleElement mEntryR;

		/// <overloads>
		/// <summary>
		/// Creates an empty <b>BeadElement</b> element. This can then be 
		/// populated with the static constructor methods.
		/// </summary>
		/// <remarks>
		/// There is no indirect constructor.
		/// </remarks>
		/// <example>Only the static constructor methods are shown.</example>
		/// </overloads>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public BeadElement() // for use with static constructors
		{
			// Every constructor chains to this one, so a bead starts indirect; only
			// CreationOptions.Direct in the relation constructor can undo it.
			Indirect = true; // force indirect
		}

		/// <param name="atom">An atom.</param>
		/// <param name="host">
		/// The <b>IndirectObject</b> that owns the <b>Element</b>.
		/// </param>
		/// <exception cref="ArgumentException">
		/// The type atom does not match the type of this sub-class.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public BeadElement(Atom atom, IndirectObject host) : this()
		{
			// The type check depends on the dictionary test in Assign; a non-dictionary atom makes
			// construction throw.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// The type of the element stored in the <b>IndirectObject</b> does not match the type
		/// of this sub-class.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public BeadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <param name="relation">A required accompanying element.</param>
		/// <param name="options">Creation options.</param>
		/// <remarks>
		/// Normally <see cref="CreationOptions"/> should be left at the default. However,
		/// to force an indirect element <c>CreationOptions.Indirect</c> may be used.
		/// </remarks>
		/// <exception cref="ArgumentException">
		/// The required and accompanying element are owned by different <b>Doc</b>s.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public BeadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			// Default keeps the forced indirect setting from the parameterless constructor.
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return Element.Clone<BeadElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// T is listed as required, yet Validate reports only missing N, V, P and R; an absent
			// T is accepted without a report.
			entries.AddRange(new string[] { "T", "N", "V", "P", "R" });
		}

		/// <param name="entry">No description available.</param>
		/// <returns>No description available.</returns>
		/// <seealso cref="Element.GetEntryVersion(string)"/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var result = base.GetEntryVersion(entry);
			// The base version takes priority; the local table is consulted only when the base
			// returns the default.
			if (result != default) return result;
			switch (entry) {
				case "Type": result = PDFVersion.PDF10; break;
				case "T": result = PDFVersion.PDF10; break;
				case "N": result = PDFVersion.PDF10; break;
				case "V": result = PDFVersion.PDF10; break;
				case "P": result = PDFVersion.PDF10; break;
				// Every bead entry dates from PDF 1.0, so none of them raises the version a
				// document needs.
				case "R": result = PDFVersion.PDF10; break;
			}
			return result;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{

			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				// Type is optional: a missing value passes, and only a non-null name other than
				// Bead is reported.
				string valueType = EntryType;
				switch (valueType) {
					case "Bead": break;
					default: if (valueType != null) validation.ReportIncorrectEntryValue(valueType); break;
				}

				validation.Start("T");
				var valueT = EntryT;
				if (valueT != null) {
					// Thread, neighbour beads and page are expected to be indirect references; a
					// direct object is reported but its contents are still validated.
					if (valueT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					valueT.Validate(validation);
				}

				validation.Start("N");
				var valueN = EntryN;
				// N and V link the bead to its next and previous beads, so either one missing is
				// reported.
				if (valueN == null) validation.ReportMissingRequiredEntry();
				if (valueN != null) {
					if (valueN.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// Validating N recurses into the next bead; the Start check at the top is what
					// ends the walk around a circular chain of beads.
					valueN.Validate(validation);
				}

				validation.Start("V");
				var valueV = EntryV;
				if (valueV == null) validation.ReportMissingRequiredEntry();
				if (valueV != null) {
					if (valueV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					valueV.Validate(validation);
				}

				validation.Start("P");
				var valueP = EntryP;
				if (valueP == null) validation.ReportMissingRequiredEntry();
				if (valueP != null) {
					if (valueP.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					valueP.Validate(validation);
				}

				validation.Start("R");
				// R is read with the flag set to false, unlike the other entries, and it has no
				// indirect-object check.
				RectangleElement valueR = EntryR;
				if (valueR == null) validation.ReportMissingRequiredEntry();
				if (valueR != null) {
					valueR.Validate(validation);
				}

			}
			catch (Exception ex)
			{
				// Exceptions are reported rather than rethrown, so one broken bead does not abort
				// validation of the rest of the document.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish so that later reads of this element outside
				// validation do not report against a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}

		}

// Entries

		/// <summary>
		/// Gets or sets the value of <see cref="string" /> used at the "Type" entry.
		/// </summary>
		/// <value>The value of <see cref="string" />.</value>
		public string EntryType { get{ return GetName("Type");} set{ SetName("Type",value);} }

		/// <summary>
		/// Gets or sets the <see cref="ThreadElement" /> at the "T" entry.
		/// </summary>
		/// <value>The value of <see cref="ThreadElement" />.</value>
		public ThreadElement EntryT { get{ if (mEntryT == null) mEntryT = GetElement<ThreadElement>("T" , true, null); return mEntryT;} set{ mEntryT = SetElement<ThreadElement>("T" , true, null, value);} }

		/// <summary>
		/// Gets or sets the <see cref="BeadElement" /> at the "N" entry.
		/// </summary>
		/// <value>The value of <see cref="BeadElement" />.</value>
		public BeadElement EntryN { get{ if (mEntryN == null) mEntryN = GetElement<BeadElement>("N" , true, null); return mEntryN;} set{ mEntryN = SetElement<BeadElement>("N" , true, null, value);} }

		/// <summary>
		/// Gets or sets the <see cref="BeadElement" /> at the "V" entry.
		/// </summary>
		/// <value>The value of <see cref="BeadElement" />.</value>
		public BeadElement EntryV { get{ if (mEntryV == null) mEntryV = GetElement<BeadElement>("V" , true, null); return mEntryV;} set{ mEntryV = SetElement<BeadElement>("V" , true, null, value);} }

		/// <summary>
		/// Gets or sets the <see cref="PageObjectElement" /> at the "P" entry.
		/// </summary>
		/// <value>The value of <see cref="PageObjectElement" />.</value>
		public PageObjectElement EntryP { get{ if (mEntryP == null) mEntryP = GetElement<PageObjectElement>("P" , true, null); return mEntryP;} set{ mEntryP = SetElement<PageObjectElement>("P" , true, null, value);} }

		/// <summary>
		/// Gets or sets the <see cref="RectangleElement" /> at the "R" entry.
		/// </summary>
		/// <value>The value of <see cref="RectangleElement" />.</value>
		public RectangleElement EntryR { get{ if (mEntryR == null) mEntryR = GetElement<RectangleElement>("R" , false, null); return mEntryR;} set{ mEntryR = SetElement<RectangleElement>("R" , false, null, value);} }

		/// <inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			// All five cached entry elements are dropped together so the next read of each goes
			// back to the dictionary.
			mEntryT = null;
			mEntryN = null;
			mEntryV = null;
			mEntryP = null;
			mEntryR = null;
		}

	}  // beadelement

}  // namespace
